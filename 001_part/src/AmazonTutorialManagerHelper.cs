/*
 * Swaps generic tutorial steps for Amazon ones: the slingshot and steering steps become Amazon
 * variants, with the gamepad version chosen when an Amazon gamepad controller reader is connected
 * at call time, and every other step is returned unchanged.
 */
using UnityEngine;

public class AmazonTutorialManagerHelper
{
	public AmazonTutorialManagerHelper ()
	{
	}
	
	public static TutorialManager.TUTORIAL_STEPS AmazonStepForTutorialStep(TutorialManager.TUTORIAL_STEPS pStep)
	{
		switch(pStep)
		{
		case TutorialManager.TUTORIAL_STEPS.PULL_BACK_STEP:
		case TutorialManager.TUTORIAL_STEPS.LEFT_RIGHT_STEP_01: {
				if ( AmazonABSControllerReader.IsAmazonGamepadControllerReaderConnected() )
				{
					return TutorialManager.TUTORIAL_STEPS.AMAZON_SLINGSHOT_GAMEPAD_STEP;
				}
				else
				{
					return TutorialManager.TUTORIAL_STEPS.AMAZON_SLINGSHOT_STEP;
				}
			}
			
		case TutorialManager.TUTORIAL_STEPS.LEFT_RIGHT_STEP_02:
		case TutorialManager.TUTORIAL_STEPS.STEER_STEP: {
				if ( AmazonABSControllerReader.IsAmazonGamepadControllerReaderConnected() )
				{
					return TutorialManager.TUTORIAL_STEPS.AMAZON_LEFT_RIGHT_GAMEPAD_STEP;
				}
				else
				{
					return TutorialManager.TUTORIAL_STEPS.AMAZON_LEFT_RIGHT_STEP;
				}
			}
			default: return pStep;
			
		}
	}
}
