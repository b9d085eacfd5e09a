using System;

/// <summary>
/// The digital directions currently held, as bits.
/// </summary>
[Flags]
public enum DigitalInputDirection
{
	None = 0,
	Left = 1,
	Right = 2,
	Up = 4,
	Down = 8,
	Horizontal = Left | Right,
	Vertical = Up | Down
}
