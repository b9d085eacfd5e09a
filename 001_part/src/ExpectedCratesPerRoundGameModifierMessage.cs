/*
 * Game-modifier message that reads an expected crates-per-round count from server data and saves
 * it to PlayerPrefs. It activates only on app start and sends nothing to the game directly.
 */
using System;
using System.Collections;
using UnityEngine;

public class ExpectedCratesPerRoundGameModifierMessage : PBGameModifierMessage
{
	private const string EXPECTED_CRATES_KEY = "expected-crates";
	private	int _expectedCrates;
	
	/// <summary>
	/// Determines whether the app should display message after event.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance should display message after event; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='currentEvent'>
	/// If set to <c>true</c> current event.
	/// </param>
	public override bool ShouldActivateMessageAfterEvent (PBMessage.PBMessageEvent currentEvent)
	{
		//This message can be activated as the game starts, and after cashing in.
		//Cashin events happem inside the game so this flag is ignored.
		return currentEvent == PBMessage.PBMessageEvent.APP_START;
	}
	
	/// <summary>
	/// Send the modified value to the game.
	/// </summary>
	public override void SendMessageToGame ()
	{
		//This class does not send message because the cashin events are triggered from the game itself
	}
	
	/// <summary>
	/// Interprets the received expected crates from server.
	/// </summary>
	/// <param name='data'>
	/// Data.
	/// </param>
	public override void InterpretData (Hashtable data)
	{	
		try 
		{
			// The value goes through ToString so that a number decoded as any type can be parsed.
			// For example, 3 gives 3, while 2.5 or a missing key throws and is caught below,
			// leaving the previously saved value untouched.
			_expectedCrates = int.Parse(data[EXPECTED_CRATES_KEY].ToString());
			Debug.Log("Got crate expected: " + _expectedCrates);
			SaveExpectedCrates();
		}
		catch(Exception exception) 
		{
			Debug.LogError("ExpectedCratesPerRoundGameModifierMessage couldn't interpret data: " + data + 
						   " Details:" + exception.Message);
		}
	}
	
	protected void SaveExpectedCrates ()
	{
		try 
		{
			// Stored under a Definitions key; EXPECTED_CRATES_KEY names only the server field.
			PlayerPrefs.SetInt(Definitions.CRATES_PER_ROUND_SAVE_KEY, _expectedCrates);
		}
		catch 
		{
			Debug.LogError("CrateProbabilityGameModifierMessage couldn't save data.");
		}

	}
}
