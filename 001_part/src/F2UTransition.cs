using System;

/// <summary>
/// An edge of the F2U state machine: go to TargetState when Condition returns true.
/// </summary>
public class F2UTransition
{
	private F2UState _targetState;
	private Func<bool> _condition;

	public F2UTransition(F2UState pTargetState, Func<bool> pCondition)
	{
		_targetState = pTargetState;
		_condition = pCondition;
	}

	public F2UState TargetState
	{
		get { return _targetState; }
	}

	public bool IsTriggered()
	{
		return _condition();
	}
}
