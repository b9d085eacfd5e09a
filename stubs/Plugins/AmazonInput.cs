// Stand-in for the Fire TV input plug-in (AmazonInputHandler, AmazonInputBinding): neither the
// gamepad nor the remote is connected unless the host sets AmazonInputBinding.ControllerConnected or
// RemoteConnected. While one is, each AmazonKeys value reads the engine's named button
// "Amazon <key>" (e.g. "Amazon DpadCenter", set with EngineHost.SetButton) and the sticks read the
// engine's axes "LeftHorizontal", "LeftVertical", "RightHorizontal", "RightVertical".
using UnityEngine;

public class AmazonInputBinding
{
	public static bool ControllerConnected;
	public static bool RemoteConnected;

	private static readonly AmazonInputBinding _instance = new AmazonInputBinding();

	public static AmazonInputBinding Instance
	{
		get { return _instance; }
	}

	public bool IsControllerConnected()
	{
		return ControllerConnected;
	}

	public bool IsRemoteConnected()
	{
		return RemoteConnected;
	}
}

public class AmazonInputHandler
{
	public enum AmazonKeys { A, B, X, Y, DpadCenter, DpadUp, DpadDown, DpadLeft, DpadRight, Back, Menu, Forward, Rewind }

	private static readonly AmazonInputHandler _instance = new AmazonInputHandler();

	public static AmazonInputHandler Instance
	{
		get { return _instance; }
	}

	private static bool Active
	{
		get { return AmazonInputBinding.ControllerConnected || AmazonInputBinding.RemoteConnected; }
	}

	public bool GetKey(AmazonKeys key)
	{
		return Active && Input.GetButton("Amazon " + key);
	}

	public bool GetKeyDown(AmazonKeys key)
	{
		return Active && Input.GetButtonDown("Amazon " + key);
	}

	public bool GetKeyUp(AmazonKeys key)
	{
		return Active && Input.GetButtonUp("Amazon " + key);
	}

	public float GetAxisHorizontal()
	{
		return Active ? Input.GetAxisRaw("LeftHorizontal") : 0f;
	}

	public float GetAxisVertical()
	{
		return Active ? Input.GetAxisRaw("LeftVertical") : 0f;
	}

	public float GetAxisHorizontalRight()
	{
		return Active ? Input.GetAxisRaw("RightHorizontal") : 0f;
	}

	public float GetAxisVerticalRight()
	{
		return Active ? Input.GetAxisRaw("RightVertical") : 0f;
	}
}
