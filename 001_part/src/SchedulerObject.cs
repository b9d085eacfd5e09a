/*
 * Base class for periodic actions driven by Scheduler. Subclasses implement ScheduledAction and
 * set the interval and next-call time, which Scheduler reads and advances as DateTime tick counts.
 * FinishSchedule raises an event that makes Scheduler drop the object.
 */
using System;

public abstract class SchedulerObject
{
	public event Action< SchedulerObject > ObjectScheduleFinished;

	// time info for running scheduled object
	protected long _startTime;			// Start time.
	protected long _timeForNextCall;	// Time for next call.
	protected long _actionInterval;		// Actions interval.

	public long ActionInterval
	{
		get
		{
			return _actionInterval;
		}
	}

	public long TimeForNextCall
	{
		get
		{
			return _timeForNextCall;
		}
		
		set
		{
			_timeForNextCall = value;
		}
	}

	public long StartTime
	{
		get
		{
			return _startTime;
		}

		set
		{
			_startTime = value;
		}
	}

	/**
	 * @brief Call this method to remove object from scheduled calls
	 */ 
	public virtual void FinishSchedule()
	{
		// With no subscriber, the call does nothing.
		if ( ObjectScheduleFinished != null )
		{
			ObjectScheduleFinished( this );
		}
	}

	public abstract void ScheduledAction();
}
