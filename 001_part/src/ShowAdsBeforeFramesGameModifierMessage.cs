/*
 * Carries a server-sent list of frames before which ads are shown, and activates only on app
 * start. InterpretData turns the one-based frame numbers into zero-based indexes and saves them to
 * PlayerPrefs. SendMessageToGame then hands the in-memory set to the AddSystemManager singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class ShowAdsBeforeFramesGameModifierMessage: PBGameModifierMessage
{
	private const string SHOW_ADS_KEY = "showAdsBeforeFrames";

	protected HashSet< int > _framesForAds;

	public ShowAdsBeforeFramesGameModifierMessage()
	{
	}
	
	public override bool ShouldActivateMessageAfterEvent( PBMessageEvent currentEvent )
	{
		return currentEvent == PBMessageEvent.APP_START;
	}

	public override void SendMessageToGame()
	{
		AddSystemManager addManager = AddSystemManager.Singleton;
		addManager.FramesForAds = _framesForAds;
	}

	public override void InterpretData( Hashtable data )
	{
		try
		{
			// A missing key gives null and a wrong type throws; both end in the catch below, so
			// nothing is saved.
			ArrayList framesForAds = ( ArrayList )data[ SHOW_ADS_KEY ];

			_framesForAds = new HashSet< int >();

			foreach ( object frameForAds in framesForAds )
			{
				// Server frames are one-based, so an entry of "3" becomes index 2. Duplicate
				// entries collapse into one in the set.
				_framesForAds.Add( int.Parse( frameForAds.ToString() ) - 1 );
			}

			SaveAdsBeforeFramesData( framesForAds );
		}
		catch ( Exception exception )
		{
			Debug.LogError( "ShowAdsBeforeFramesGameModifierMessage couldn't interpret data: " + data + " Details:" + exception.Message );
		}
	}


	protected void SaveAdsBeforeFramesData( ArrayList framesForAds )
	{
		try
		{
			int[] framesForAdsArray = null;

			if ( framesForAds.Count > 0 )
			{
				framesForAdsArray = new int[ framesForAds.Count ];

				int index = 0;
				foreach ( object frameForAd in framesForAds )
				{
					// Applies the same one-based to zero-based shift as InterpretData, but keeps
					// duplicates because this is an array.
					framesForAdsArray[ index ] = int.Parse( frameForAd.ToString() ) - 1;
					index ++;
				}
			}
			else
			{
				// @brief flag saved that informs that no ads should be shown
				framesForAdsArray = new int[] { Definitions.NO_ADS_SHOULD_BE_SHOWN };
			}
			
			IntegerArraySaver.SaveIntArrayToPlayerPrefsKey( Definitions.SHOW_ADS_BEFORE_FRAMES_SAVE_KEY, framesForAdsArray );
		}
		catch
		{
			Debug.LogError( "ShowAdsAfterFramesGameModifierMessage couldn't save data: " + framesForAds );
		}
	}
}
