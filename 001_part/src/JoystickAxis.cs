/// <summary>
/// Half-axes of the stick or D-pad, valued as the GamepadController axis slots.
/// </summary>
public enum JoystickAxis
{
	AXIS_HORIZONTAL_POSITIVE = 0,
	AXIS_HORIZONTAL_NEGATIVE = 1,
	AXIS_VERTICAL_POSITIVE = 2,
	AXIS_VERTICAL_NEGATIVE = 3
}
