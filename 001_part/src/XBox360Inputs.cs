/// <summary>
/// ControllerReader button indexes named after the Xbox 360 pad.
/// </summary>
public enum XBox360Inputs
{
	X = 0,
	A = 1,
	B = 2,
	Y = 3,
	DPadLeft = 12,
	DPadRight = 13,
	DPadUp = 14,
	DPadBottom = 15
}
