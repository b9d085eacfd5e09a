/*
 * Runs registered SchedulerObject actions on a wall-clock timetable. Each frame it compares
 * DateTime.Now ticks with every object's TimeForNextCall, calls ScheduledAction once for each
 * object that is due, and moves its next call forward. Objects leave the list through
 * RemoveSchedulerAction, or by raising ObjectScheduleFinished, which AddSchedulerAction subscribes
 * to.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Scheduler : MonoBehaviour
{
	private List< SchedulerObject > _objectsToCall = new List< SchedulerObject >();

	void Start()
	{
	}



	void Update()
	{
		long currentTimeTicks = DateTime.Now.Ticks;

		foreach ( SchedulerObject periodicAction in _objectsToCall.ToArray() )
		{
			long timeForNextCall = periodicAction.TimeForNextCall;

			if ( timeForNextCall <= currentTimeTicks )
			{
				periodicAction.ScheduledAction();

				// A late action runs only once. The next time moves forward by one interval more
				// than the whole intervals the call was late, so it lands after now. Example:
				// interval 10, due at 100 and run at 104, gives 110; run at 115, gives 120.
				// ActionInterval is a divisor here, so it must not be zero.
				long difference = Math.Abs( timeForNextCall - currentTimeTicks );

				long numberOfSkips = difference / periodicAction.ActionInterval;

				long timeAdvanced = ( numberOfSkips + 1 ) * periodicAction.ActionInterval;

				Debug.Log( "skip times: " + numberOfSkips );

				periodicAction.TimeForNextCall = periodicAction.TimeForNextCall + timeAdvanced;
			}
		}
	}


	public void AddSchedulerAction( SchedulerObject periodicAction )
	{
		periodicAction.ObjectScheduleFinished += OnActionFinished;
		_objectsToCall.Add( periodicAction );
	}

	public void RemoveSchedulerAction( SchedulerObject periodicAction )
	{
		
		_objectsToCall.Remove( periodicAction );
	}  


	/// <summary>
	/// Undoes both steps of AddSchedulerAction, so the object is neither called nor referenced
	/// again.
	/// </summary>
	private void OnActionFinished( SchedulerObject action )
	{
		Debug.Log( "scheduling finished for object" );
		RemoveSchedulerAction( action );
		action.ObjectScheduleFinished -= OnActionFinished;
	}

}
