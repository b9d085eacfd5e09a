/// <summary>
/// Runs the F2U state machine: each Update takes the first transition of the current state whose
/// condition holds, calling OnExit on the old state and OnEnter on the new one.
/// </summary>
public class F2UFSM
{
	private F2UState _currentState;

	public F2UState CurrentState
	{
		get { return _currentState; }
		set { _currentState = value; }
	}

	public void Update()
	{
		if (_currentState == null)
		{
			return;
		}

		foreach (F2UTransition transition in _currentState.Transitions)
		{
			if (transition.IsTriggered())
			{
				_currentState.OnExit();
				_currentState = transition.TargetState;
				_currentState.OnEnter();
				return;
			}
		}
	}
}
