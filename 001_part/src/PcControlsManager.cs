/// <summary>
/// Which PC control scheme the player is using.
/// </summary>
public static class PcControlsManager
{
	public enum CONTROLS_TYPE
	{
		DEVICE_TYPE,
		KEY_TYPE,
		MOUSE_TYPE
	}

	public static CONTROLS_TYPE CurrentType { get; set; }
}
