using System.Collections.Generic;

/// <summary>
/// A state of the F2U state machine: its outgoing transitions, checked in order by F2UFSM.Update.
/// </summary>
public class F2UState
{
	private List<F2UTransition> _transitions = new List<F2UTransition>();

	public List<F2UTransition> Transitions
	{
		get { return _transitions; }
	}

	public virtual void OnEnter()
	{
	}

	public virtual void OnExit()
	{
	}
}
