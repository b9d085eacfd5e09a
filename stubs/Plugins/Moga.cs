// Stand-in for the MOGA controller plug-in: a pad that is not connected unless the host sets
// Moga_ControllerManager.Connected. While it is connected and registered, Moga_Input reads the
// engine's Input: the p1Button* fields are the KeyCodes of joystick 1's buttons 0..13 (set them with
// EngineHost.SetKey) and the axes are the engine's named axes ("P1 Horizontal", "P1 Vertical").
using UnityEngine;

public class Moga_ControllerManager : MonoBehaviour
{
	// Unity's KeyCode.Joystick1Button0.
	private const int JOYSTICK1_BUTTON0 = 350;

	public static bool Connected;

	public KeyCode p1ButtonA = (KeyCode)(JOYSTICK1_BUTTON0 + 0);
	public KeyCode p1ButtonB = (KeyCode)(JOYSTICK1_BUTTON0 + 1);
	public KeyCode p1ButtonX = (KeyCode)(JOYSTICK1_BUTTON0 + 2);
	public KeyCode p1ButtonL1 = (KeyCode)(JOYSTICK1_BUTTON0 + 3);
	public KeyCode p1ButtonR1 = (KeyCode)(JOYSTICK1_BUTTON0 + 4);
	public KeyCode p1ButtonL2 = (KeyCode)(JOYSTICK1_BUTTON0 + 5);
	public KeyCode p1ButtonR2 = (KeyCode)(JOYSTICK1_BUTTON0 + 6);
	public KeyCode p1ButtonStart = (KeyCode)(JOYSTICK1_BUTTON0 + 7);
	public KeyCode p1ButtonL3 = (KeyCode)(JOYSTICK1_BUTTON0 + 8);
	public KeyCode p1ButtonR3 = (KeyCode)(JOYSTICK1_BUTTON0 + 9);
	public KeyCode p1ButtonDPadLeft = (KeyCode)(JOYSTICK1_BUTTON0 + 10);
	public KeyCode p1ButtonDPadRight = (KeyCode)(JOYSTICK1_BUTTON0 + 11);
	public KeyCode p1ButtonDPadDown = (KeyCode)(JOYSTICK1_BUTTON0 + 12);
	public KeyCode p1ButtonDPadUp = (KeyCode)(JOYSTICK1_BUTTON0 + 13);

	public bool isControllerConnected()
	{
		return Connected;
	}
}

public static class Moga_Input
{
	private static bool _registered;

	public static void RegisterMogaController()
	{
		_registered = true;
	}

	private static bool Active
	{
		get { return _registered && Moga_ControllerManager.Connected; }
	}

	public static bool GetKey(KeyCode key)
	{
		return Active && Input.GetKey(key);
	}

	public static bool GetKeyDown(KeyCode key)
	{
		return Active && Input.GetKeyDown(key);
	}

	public static bool GetKeyUp(KeyCode key)
	{
		return Active && Input.GetKeyUp(key);
	}

	public static float GetAxisRaw(string axisName)
	{
		return Active ? Input.GetAxisRaw(axisName) : 0f;
	}
}
