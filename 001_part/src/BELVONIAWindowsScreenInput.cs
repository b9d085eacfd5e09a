/// <summary>
/// Touch source for the desktop window named at construction: the mouse stands for touch 0.
/// </summary>
public class BELVONIAWindowsScreenInput : F2UScreenInput
{
	private string _windowName;

	public BELVONIAWindowsScreenInput(string pWindowName)
	{
		_windowName = pWindowName;
	}
}
