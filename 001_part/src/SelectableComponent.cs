using UnityEngine;

/// <summary>
/// A UI widget the gamepad navigator can focus, move between and select.
/// </summary>
public interface SelectableComponent
{
	long Id { get; set; }
	Vector2 Center { get; }
	bool Visible { get; }
	bool HasSelectedState { get; }
	bool IsDestroyed { get; }
	void Enter();
	void Exit();
	void Select();
	void Deselect();
	void OnKeyPressed(SelectableComponentNavigator.ComponentKey pKey);
}
