/*
 * Decides on each app start whether to show a rate-the-app dialog, and runs that dialog. The
 * constructor clones the dialog prefab, wires its three buttons by child name and hides the clone.
 * ShouldBeDisplayed checks three things: the app-start event, at least five completed games, and a
 * once-per-week record kept in PlayerPrefs. Display shows the clone and disables all other UI
 * components until a button handler or Cleanup turns them back on. Every button hides the dialog
 * and clears MessageListener.DisplayingMessage, but only the rate and no buttons write the
 * AppRated preference.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class RateMessage: PBMessage
{
	private const string RATE_MESSAGE_PREFAB = "prefabs/message_system/pb_rate_dialog_pf";

	private PBMessageEvent 			_displayMessageEvent;
	private BELVONIAAnimatedSprite 		_rateAnimatedSprite;
	private FPLUIAnimatedButton 	_noButton;
	private FPLUIAnimatedButton 	_rateButton;
	private FPLUIAnimatedButton 	_laterButton;

	public RateMessage() : base( "RateMessage", null )
	{
		_displayImmediately = false;
		_displayMessageEvent = PBMessageEvent.APP_START;
		_messageDisplayFrequency = PBMessageDisplayFrequency.WEEKLY;

		// The loaded prefab is never shown itself; SetMessageAnimatedSprite clones it and keeps
		// only the clone.
		GameObject potentialMessagePrefab = Resources.Load( RATE_MESSAGE_PREFAB ) as GameObject;
		SetMessageAnimatedSprite( potentialMessagePrefab.GetComponent< BELVONIAAnimatedSprite >() );
	}

	#region Custom date utilities

	// number of days after friday for each day of the week

	private static Dictionary< DayOfWeek, int > _daysAfterFriday = null;
	/// <summary>
	/// Maps each weekday to the number of days since the most recent Friday, with Friday itself as
	/// 0. Subtracting the value from today lands on the start of a Friday-to-Thursday week. Built
	/// on first access and shared by all instances.
	/// </summary>
	private static Dictionary< DayOfWeek, int > DaysAfterFriday
	{
		get
		{
			if ( _daysAfterFriday == null )
			{
				_daysAfterFriday = new Dictionary< DayOfWeek, int >();
				_daysAfterFriday.Add( DayOfWeek.Friday, 0 );
				_daysAfterFriday.Add( DayOfWeek.Saturday, 1 );
				_daysAfterFriday.Add( DayOfWeek.Sunday,	2 );
				_daysAfterFriday.Add( DayOfWeek.Monday, 3 );
				_daysAfterFriday.Add( DayOfWeek.Tuesday, 4 );
				_daysAfterFriday.Add( DayOfWeek.Wednesday, 5 );
				_daysAfterFriday.Add( DayOfWeek.Thursday, 6 );
			}

			return _daysAfterFriday;
		}
	}

	#endregion

	public override void Cleanup()
	{
		// Undoes the UI lock taken in Display, then destroys the clone made in
		// SetMessageAnimatedSprite; the prefab asset is left alone.
		FPLUIComponent.AreAllComponentsDisabled = false;

		if ( _rateAnimatedSprite != null )
		{
			GameObject.Destroy( _rateAnimatedSprite.gameObject );
		}
	}


	public override void Display()
	{
		if  ( _rateAnimatedSprite != null )
		{
			_rateAnimatedSprite.IsVisible = true;
			// Locks every other UI component while the dialog is up; each button handler releases
			// the lock.
			FPLUIComponent.AreAllComponentsDisabled = true;
			_rateAnimatedSprite.GotoAndPlay( "intro" );
		}
	}

	public override bool ShouldBeDisplayed( PBMessageEvent currentEvent )
	{
		PolarBowlerUtils.PrintMessage( "RATEME: Entering should be displayed of rate me" );
		bool isRateMeMessageActive = false;
		if ( currentEvent == _displayMessageEvent )
		{
			DateTime today = DateTime.Now;
			
			
			// With fewer than five completed games the dialog never shows, but the first-time
			// record below is still written.
			bool hasCompletedFiveGames = ( PlayerPrefs.GetInt( "CompletedGames", 0 ) >= 5 );
			
			// The very first check stamps today at midnight, so week counting starts now and the
			// dialog cannot appear before the next Friday.
			if ( !PlayerPrefs.HasKey( "LastRateMessageShownDate" ) )
			{
				PlayerPrefs.SetString( "LastRateMessageShownDate", new DateTime( today.Year, today.Month, today.Day, 0, 0, 0 ).ToString() );
				Debug.Log( "RATEME: User does not have record of rate me: setting to: " + new DateTime( today.Year, today.Month, today.Day, 0, 0, 0 ).ToString() );
			}
				
			if ( hasCompletedFiveGames )
			{
				Debug.Log( "RATEME: User did complete 5 games!" );
				string dateOfLastMessage = PlayerPrefs.GetString( "LastRateMessageShownDate" );
				DateTime lastMessageDate = DateTime.Parse( dateOfLastMessage );
				
				// Gives the latest Friday at the current time of day, which is today if today is
				// Friday. Example: on a Wednesday the offset is 5, so lastFriday is five days
				// back. A record stamped this Wednesday at midnight is later than that, so nothing
				// shows until Friday.
				DateTime lastFriday = today.AddDays( -1 * DaysAfterFriday[ today.DayOfWeek ] );
				
				// Shows the dialog only if the last record is earlier than this week's Friday.
				// After showing, the record becomes today at 23:59:59, which stays later than
				// lastFriday on every check until the next Friday. This limits the dialog to once
				// per Friday-to-Thursday week.
				if ( DateTime.Compare( lastMessageDate, lastFriday ) < 0 )
				{
					isRateMeMessageActive = true;
					Debug.Log( "RATEME: Rate me message should be displayed. Last rate date: " + lastMessageDate + " Todays date: " + today.ToString() );
					PlayerPrefs.SetString( "LastRateMessageShownDate", new DateTime( today.Year, today.Month, today.Day, 23, 59, 59 ).ToString() );
				}
				else
				{
					Debug.Log( "RATEME: Rate me message should not be displayed. Last rate date: " + lastMessageDate + " Previous Fridays date: " + lastFriday.ToString() );
				}
			}

		}
		return isRateMeMessageActive;
	}

	/// <summary>
	/// Keeps a fresh clone and leaves the passed sprite as it is. Hiding comes after SetButtons,
	/// because SetButtons activates the whole hierarchy.
	/// </summary>
	public void SetMessageAnimatedSprite( BELVONIAAnimatedSprite sprite )
	{
		BELVONIAAnimatedSprite clone = GameObject.Instantiate( sprite ) as BELVONIAAnimatedSprite;
		clone.name = "rate_dialog";
		_rateAnimatedSprite = clone;
		SetButtons();
		_rateAnimatedSprite.IsVisible = false;
	}

	private void SetButtons()
	{
		if( _rateAnimatedSprite )
		{
			// Activated first because GetComponentsInChildren skips inactive children by default,
			// which would leave the buttons unwired.
			_rateAnimatedSprite.gameObject.SetActiveRecursively(true);
			FPLUIAnimatedButton[] buttons = _rateAnimatedSprite.gameObject.GetComponentsInChildren< FPLUIAnimatedButton >();

			// Buttons are matched by object name and other names are ignored. If two buttons share
			// a name, the last one found ends up in the field.
			foreach ( FPLUIAnimatedButton button in buttons )
			{
				if ( button.gameObject.name.Equals( "button_no" ) )
				{
					_noButton = button;
					_noButton.OnClick = new FPLUIAnimatedButton.OnButtonDelegate(OnNoButtonClick);
				}
				else if ( button.gameObject.name.Equals( "button_yes" ) )
				{
					_rateButton = button;
					_rateButton.OnClick = new FPLUIAnimatedButton.OnButtonDelegate(OnRateButtonClick);
				}
				else if ( button.gameObject.name.Equals( "button_later" ) )
				{
					_laterButton = button;
					_laterButton.OnClick = new FPLUIAnimatedButton.OnButtonDelegate(OnLaterButtonClick);
				}
			}
		}
	}

	private void OnRateButtonClick( FPLUIAnimatedButton sender )
	{
		// Clears the displaying flag and the UI lock before opening the store page, so the game
		// responds when the player returns.
		MessageListener.DisplayingMessage = false;
		FPLUIComponent.AreAllComponentsDisabled = false;
		Debug.Log("yes");
		PlayerPrefs.SetString( "AppRated", "true" );

		Application.OpenURL( "https://itunes.apple.com/us/app/polar-bowler-1st-frame/id000000000?ls=1&mt=8" );
		_rateAnimatedSprite.IsVisible = false;
	}

	private void OnNoButtonClick( FPLUIAnimatedButton sender )
	{
		MessageListener.DisplayingMessage = false;
		FPLUIComponent.AreAllComponentsDisabled = false;
		Debug.Log("no");
		// AppRated is stored as the text true or false.
		PlayerPrefs.SetString( "AppRated", "false");
		_rateAnimatedSprite.IsVisible = false;
	}

	private void OnLaterButtonClick( FPLUIAnimatedButton sender )
	{
		// Later leaves AppRated untouched, so only the weekly record from ShouldBeDisplayed
		// governs the next prompt.
		MessageListener.DisplayingMessage = false;
		FPLUIComponent.AreAllComponentsDisabled = false;
		Debug.Log("later");
		_rateAnimatedSprite.IsVisible = false;
	}

	public override string ToString()
	{
		return base.ToString() + string.Empty;
	}
}
