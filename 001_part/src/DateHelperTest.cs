/*
 * Self-check for DateHelper.GetNearestFutureDate. Test runs three base/target pairs through every
 * repeating interval and logs an error for each result that differs from the expected value,
 * compared to the second. A passing run logs nothing.
 */
using System;
using UnityEngine;

public class DateHelperTest
{
	public DateHelperTest()
	{
	}

	/// <summary>
	/// Compares field by field down to seconds, so sub-second parts and DateTimeKind are ignored.
	/// </summary>
	static void TestCase(DateTime pFrom, DateTime pTo, DateHelper.DateInterval pInterval, DateTime pExpected)
	{
		DateTime result = DateHelper.GetNearestFutureDate(pFrom, pTo, pInterval);

		if (result.Year != pExpected.Year ||
		    result.Month != pExpected.Month ||
		    result.Day != pExpected.Day ||
		    result.Hour != pExpected.Hour ||
		    result.Minute != pExpected.Minute ||
		    result.Second != pExpected.Second)
		{
			Debug.LogError("From : " + pFrom + " To: " + pTo + " Interval: " + pInterval + " Expected: " + pExpected + " Received " + result);
		}
	}

	/// <summary>
	/// Combines the date part of the first argument with the clock time of the second, the same way
	/// GetNearestFutureDate builds its results.
	/// </summary>
	static DateTime CreateDateTime(DateTime pYearMonthDay, DateTime pHoursMinutesSeconds)
	{
		return new DateTime(pYearMonthDay.Year, pYearMonthDay.Month, pYearMonthDay.Day, pHoursMinutesSeconds.Hour, pHoursMinutesSeconds.Minute, pHoursMinutesSeconds.Second);
	}

	public static void Test()
	{
		DateTime from = new DateTime(2012, 4, 6, 1, 2, 3);
		DateTime to = new DateTime(2000, 6, 7, 8, 9, 10);
		
		// First pair: the base is a Friday at 01:02:03 and the target a Wednesday at 08:09:10.
		// Daily keeps the base day because 08:09:10 is later. Weekly walks five days to Wednesday.
		// Monthly stays in the base month because the target's day number is one higher. Yearly
		// lands later in the base year.
		TestCase(from, to, DateHelper.DateInterval.DAILY, CreateDateTime(from, to));
		TestCase(from, to, DateHelper.DateInterval.WEEKLY, CreateDateTime(new DateTime(from.Year, from.Month, from.AddDays(5).Day), to));
		TestCase(from, to, DateHelper.DateInterval.MONTHLY, CreateDateTime(new DateTime(from.Year, from.Month, to.Day), to));
		TestCase(from, to, DateHelper.DateInterval.YEARLY, CreateDateTime(new DateTime(from.Year, to.Month, to.Day), to));
		
		from = new DateTime(2012, 5, 31, 10, 10, 10);
		to = new DateTime(2011, 4, 8, 3, 4, 5);
		
		// Second pair: the target time 03:04:05 is earlier than the base's 10:10:10, so daily
		// moves to the next day. The target weekday is Friday and the base is a Thursday, so
		// weekly also lands one day later. Day 8 is not later than day 31, so monthly goes to the
		// 8th of the next month. The yearly copy in the base year falls before the base, so it
		// moves one year on.
		TestCase(from, to, DateHelper.DateInterval.DAILY, CreateDateTime(from.AddDays(1), to));
		TestCase(from, to, DateHelper.DateInterval.WEEKLY, CreateDateTime(from.AddDays(1), to));
		TestCase(from, to, DateHelper.DateInterval.MONTHLY, CreateDateTime(new DateTime(2012, 6, 8), to));
		TestCase(from, to, DateHelper.DateInterval.YEARLY, CreateDateTime(new DateTime(2013, 4, 8), to));
		
		from = new DateTime(2013, 11, 30, 5, 6, 8);
		to = new DateTime(2012, 3, 31, 5, 6, 7);
		
		// Third pair puts the target on the same weekday, one second before the base's clock time,
		// to test the wrap cases. Daily and weekly add 1 and 7 days. Day 31 clamps to 30 in the
		// base's 30-day month, then moves one month on. Yearly adds a year.
		TestCase(from, to, DateHelper.DateInterval.DAILY, CreateDateTime(from.AddDays(1), to));
		TestCase(from, to, DateHelper.DateInterval.WEEKLY, CreateDateTime(from.AddDays(7), to));
		TestCase(from, to, DateHelper.DateInterval.MONTHLY, CreateDateTime(new DateTime(2013, 12, 30), to));
		TestCase(from, to, DateHelper.DateInterval.YEARLY, CreateDateTime(new DateTime(2014, 3, 31), to));
	}



}
