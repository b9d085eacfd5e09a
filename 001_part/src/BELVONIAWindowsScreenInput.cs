/// <summary>
/// Touch source for a desktop window (named by the caller): the mouse stands for touch 0.
/// </summary>
public class BELVONIAWindowsScreenInput : F2UScreenInput
{
	public BELVONIAWindowsScreenInput(string pWindowName)
	{
	}
}
