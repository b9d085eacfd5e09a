using UnityEngine;

/// <summary>
/// Touch source of the F2U UI: the mouse stands for touch 0.
/// </summary>
public class F2UScreenInput
{
	public virtual bool IsScreenTouchPressed(int input)
	{
		return input == 0 && Input.GetMouseButton(0);
	}

	public virtual Vector3 GetScreenTouchPosition(int input)
	{
		return input == 0 ? Input.mousePosition : Vector3.zero;
	}
}
