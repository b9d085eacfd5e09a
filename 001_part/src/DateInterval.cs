/*
 * Checks whether a date falls within an inclusive start/end range, comparing tick counts. A
 * reversed range is logged but still stored, and then no date falls inside it.
 */
using UnityEngine;

public class DateInterval
{
	private System.DateTime _startTime;
	private System.DateTime _endTime;

	public DateInterval(System.DateTime pStart, System.DateTime pEnd)
	{
		if (pStart.CompareTo(pEnd) > 0)
		{
			Debug.LogError("INVALID DATES SENT TO DATE INTERVAL. Start should be less than End");
		} 

		_startTime = pStart;
		_endTime = pEnd;
	}

	public bool IsDateInInterval(System.DateTime pDateTime)
	{
		// Both ends count as inside: a date equal to the start or the end returns true.
		if ((_startTime.Ticks > pDateTime.Ticks) || (_endTime.Ticks < pDateTime.Ticks))
		{
			return false;
		}

		return true;
	}
}
