/// <summary>
/// Gamepad buttons, valued as the ControllerReader button indexes.
/// </summary>
public enum JoystickButtons
{
	BUTTON_X = 0,
	BUTTON_A = 1,
	BUTTON_B = 2,
	BUTTON_Y = 3
}
