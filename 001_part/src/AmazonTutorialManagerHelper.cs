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
		case TutorialManager.TUTORIAL_STEPS.INTRO:
		case TutorialManager.TUTORIAL_STEPS.LEFT_RIGHT_STEP_01: {
				if ( AmazonABSControllerReader.IsAmazonGamepadControllerReaderConnected() )
				{
					return TutorialManager.TUTORIAL_STEPS.AMAZON_CONTROLLER_LEFT_RIGHT_STEP_01;
				}
				else
				{
					return TutorialManager.TUTORIAL_STEPS.AMAZON_TOUCH_LEFT_RIGHT_STEP_01;
				}
			}
			
		case TutorialManager.TUTORIAL_STEPS.LEFT_RIGHT_STEP_02:
		case TutorialManager.TUTORIAL_STEPS.STEER_STEP: {
				if ( AmazonABSControllerReader.IsAmazonGamepadControllerReaderConnected() )
				{
					return TutorialManager.TUTORIAL_STEPS.AMAZON_CONTROLLER_LEFT_RIGHT_STEP_02;
				}
				else
				{
					return TutorialManager.TUTORIAL_STEPS.AMAZON_TOUCH_LEFT_RIGHT_STEP_02;
				}
			}
			default: return pStep;
			
		}
	}
}
