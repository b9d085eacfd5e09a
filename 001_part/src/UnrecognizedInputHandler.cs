using UnityEngine;

/// <summary>
/// Reads the D-pad keys that the Android controller readers do not map to axes.
/// </summary>
public class UnrecognizedInputHandler
{
	public enum UNRECOGNIZED_KEY
	{
		DPAD_LEFT_KEY,
		DPAD_RIGHT_KEY,
		DPAD_UP_KEY,
		DPAD_DOWN_KEY
	}

	// Engine key names of the D-pad keys, in UNRECOGNIZED_KEY order.
	private static readonly string[] KEY_NAMES = { "left", "right", "up", "down" };

	private static UnrecognizedInputHandler _instance;

	public static UnrecognizedInputHandler Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new UnrecognizedInputHandler();
			}
			return _instance;
		}
	}

	public bool GetKey(UNRECOGNIZED_KEY pKey)
	{
		return Input.GetKey(KEY_NAMES[(int)pKey]);
	}
}
