/*
 * Calendar helpers for repeating events. SecondsInInterval measures one interval's length from a
 * given date, and GetNearestFutureDate rolls a past date forward to its next occurrence at or
 * after a base date. GetDateIntervalFromString maps text to an interval, and
 * GetSecondsBetweenDates gives a signed difference. Month and year lengths come from DateTime
 * arithmetic, so they depend on the start date.
 */
using System;

public class DateHelper
{
	public enum DateInterval
	{
		ONCE,
		DAILY,
		WEEKLY,
		MONTHLY,
		YEARLY
	}

	public enum Month
	{
		NotSet = 0,		// To catch uninitialised entries.
		January = 1,
		February = 2,
		March = 3,
		April = 4,
		May = 5,
		June = 6,
		July = 7, 
		August = 8,
		September = 9,
		October = 10,
		November = 11,
		December = 12
	}

	public DateHelper()
	{
	}


	/**
	 * @param pCurrentDate - date to be be started testing
	 * @param pInterval - searched interval
	 * @result Returns the seconds in the interval from the current date. -1 if the interval is ONCE
	 * 	
	 */
	public static long SecondsInInterval(DateTime pCurrentDate, DateInterval pInterval)
	{

		// ONCE keeps the -1 result. Daily and weekly give 86,400 and 604,800 seconds. Monthly
		// depends on the start, because AddMonths counts calendar months: from the 15th of a
		// 30-day month it gives 2,592,000.
		long difference = -1;
		DateTime endDate = new DateTime();
		if (pInterval != DateInterval.ONCE)
		{
			if (pInterval == DateInterval.DAILY)
			{
				endDate = pCurrentDate.AddDays(1.0); 
			}
			else if (pInterval == DateInterval.WEEKLY)
			{
				endDate = pCurrentDate.AddDays(7.0);
			}
			else if (pInterval == DateInterval.MONTHLY)
			{
				endDate = pCurrentDate.AddMonths(1);
			}
			else if (pInterval == DateInterval.YEARLY)
			{
				endDate = pCurrentDate.AddYears(1);
			}

			difference = (long)(endDate - pCurrentDate).TotalSeconds;
		}

		return difference;
	}

	public static DateTime GetNearestFutureDate(DateTime pBaseDate, DateTime pMoveDate, DateInterval pDistance)
	{
		// A pMoveDate at or after pBaseDate is returned unchanged, and so is any date with the
		// ONCE interval.
		DateTime result = pMoveDate;

		if (pMoveDate < pBaseDate)
		{
			if (pDistance == DateInterval.DAILY)
			{
				// Daily keeps only the clock time: it tries that time on the base day, then on the
				// next day if the time has already passed. Seconds are the finest unit kept.
				result = new DateTime(pBaseDate.Year, pBaseDate.Month, pBaseDate.Day, pMoveDate.Hour, pMoveDate.Minute, pMoveDate.Second);

				if (result < pBaseDate)
				{
					result = result.AddDays(1);
				}
			}
			else if (pDistance == DateInterval.WEEKLY)
			{
				// Walks forward at most six days to the first day, on or after the base, with the
				// target's weekday. If that is the base day and the time has already passed, the
				// +7 below moves it to the next week.
				DateTime firstMatchingDay = pBaseDate;
				while (firstMatchingDay.DayOfWeek != pMoveDate.DayOfWeek)
				{
					firstMatchingDay = firstMatchingDay.AddDays(1);
				}

				result = new DateTime(firstMatchingDay.Year, firstMatchingDay.Month, firstMatchingDay.Day, pMoveDate.Hour, pMoveDate.Minute, pMoveDate.Second);
				
				if (result < pBaseDate)
				{
					result = result.AddDays(7);
				}
			}
			else if (pDistance == DateInterval.MONTHLY)
			{
				// A target day on or after the base day stays in the base month, clamped to that
				// month's length; for example, day 31 becomes day 30 in a 30-day month. Otherwise
				// the next month is used with the same clamp. If the result is still before the
				// base, AddMonths(1) keeps the clamped day.
				if (pMoveDate.Day >= pBaseDate.Day)
				{
					result = new DateTime(pBaseDate.Year, pBaseDate.Month, Math.Min(pMoveDate.Day, DateTime.DaysInMonth(pBaseDate.Year, pBaseDate.Month)),
					                      pMoveDate.Hour, pMoveDate.Minute, pMoveDate.Second);
				}
				else
				{
					DateTime nextMonth = pBaseDate.AddMonths(1);
					result = new DateTime(nextMonth.Year, nextMonth.Month, Math.Min(pMoveDate.Day, DateTime.DaysInMonth(nextMonth.Year, nextMonth.Month)),
					                      pMoveDate.Hour, pMoveDate.Minute, pMoveDate.Second);
				}

				if (result < pBaseDate)
				{
					result = result.AddMonths(1);
				}
			}
			else if (pDistance == DateInterval.YEARLY)
			{
				// Moves the target into the base year, where AddYears maps a leap day to February
				// 28 in non-leap years. If that falls before the base, it adds a year.
				result = pMoveDate.AddYears(pBaseDate.Year - pMoveDate.Year);
				if (pBaseDate > result)
				{
					result = result.AddYears(1);
				}
			}
		}

		return result;
	}

	public static DateHelper.DateInterval GetDateIntervalFromString(string calendarUnitString)
	{
		// Matching is exact and case-sensitive; "yearly", any other text and null all give YEARLY.
		DateHelper.DateInterval calendarUnit = DateHelper.DateInterval.YEARLY;

		switch (calendarUnitString)
		{
		case "daily":
			calendarUnit = DateHelper.DateInterval.DAILY;
			break;

		case "weekly":
			calendarUnit = DateHelper.DateInterval.WEEKLY;
			break;
			
		case "monthly":
			calendarUnit = DateHelper.DateInterval.MONTHLY;
			break;
			
		case "once":
			calendarUnit = DateHelper.DateInterval.ONCE;
			break;
			
		default:
			break;
		}

		return calendarUnit;
	}

	public static long GetSecondsBetweenDates( DateTime pFrom, DateTime pTo )
	{
		// The sign follows pFrom minus pTo, so the result is positive when pFrom is later;
		// fractional seconds are cut toward zero.
		return (long)(pFrom - pTo).TotalSeconds;
	}


}
