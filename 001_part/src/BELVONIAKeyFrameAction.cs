/// <summary>
/// Pairs a frame action kind with its target frame; Stop ignores the target frame when the sprite
/// runs it.
/// </summary>
public class BELVONIAKeyFrameAction
{
	public enum ActionTypes
	{
		Stop,
		GotoAndPlay,
		GotoAndStop
	}
	
	public ActionTypes type;
	public int goToFrame;

	public BELVONIAKeyFrameAction (ActionTypes type, int goToFrame)
	{
		this.type = type;
		this.goToFrame = goToFrame;
	}
}
