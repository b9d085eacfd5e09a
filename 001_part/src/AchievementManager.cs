using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class manages all operations relevant to the player's achievements,
/// such as loading achievement information from file, saving the progress
/// to the web, retrieving the progress from the web, reading and writing
/// from the local file system, etc.
/// </summary>
public class AchievementManager
{	        
	#region private constants
	
	// the name of the files
    private const string ACHIEVEMENTS_DESCRIPTION_FILE = "Xmls/Achievement_data";	
	private const string ACHIEVEMENTS_SAVE_FILE = "UserAchievementData.xml";			
		
	#endregion
	
	#region private static members
		
	/// the single instance of this manager
	private static AchievementManager _instance = null;		

	
	#endregion
	
	#region private members

	/// the table that contains the information about all the available achievements, 
	/// as they are defined in the Achievement_data xml
	private Dictionary<string, AchievementData> _achievementsTable = null;
    
	/// the list containing the player's achievement progress
    private Dictionary<string, AchievementData> _playerAchievements = null;

	// synchronization related members
	private List<AchievementData> _reportPendingAchievements;
	
	private string _currentAchievementBeingReported;
	
	/// loads achievements from the xml or fake
	private bool _loadFromGameCenter = false;

	
	#endregion

#region private constructor

	// there should be only one instance of this object
    private AchievementManager()
    {
	}

	#endregion


	#region public properties

	/// should we use the gamecenter to get and send achievement data
	public bool UseGameCenter {
		get { return _loadFromGameCenter; }
		set { _loadFromGameCenter = value; }
	}
	
	/// the list of all the possible achievements. This does not include the player's progress,
	/// use the PlayerAchievements property for that.
	public List<AchievementData> AchievementsList {
		get {
			if ( null == _achievementsTable ) {
				// prefabs are not loaded automatically at the beginning. we need to load
				// explicitely 
				LoadAllAchievements();
			}
			return new List<AchievementData>( _achievementsTable.Values );
		}
	}
	
	/// the list containing the player's achievement progress. It also contains the
	/// details describing each achievement
    public Dictionary<string, AchievementData> PlayerAchievements {
		get{
			if ( null == _playerAchievements ) {
				LoadAllAchievements();
				LoadPlayerData();
			}
			return _playerAchievements;
		}
	}
	
	/// returns the instance for this object
	public static AchievementManager Instance
	{
		get {
			if(null == _instance) {
				_instance = new AchievementManager();
			}
			return _instance;
		}
	}

	#endregion
	
	#region Public Methods
		
    /// Load all the achievements from the resource folder
	public void LoadAllAchievements()
	{
		if ( _loadFromGameCenter ) {
			LoadAllAchievementsFromWeb();			
		}
		else {
			LoadAllAchievementsFromXml();
		}
	}

	// Loads the achievement data from an xml.
	private Dictionary<string, AchievementData> LoadDataFromXML( FPLXML xmlData )
	{
		Dictionary<string, AchievementData> achievementTable =
				new Dictionary<string, AchievementData>();
		List<BELVONIATag> achievementTagList = 
				xmlData.Children["AchievementData"].ChildrenList["Achievement"];
        foreach ( BELVONIATag achievementTag in achievementTagList ) {
            AchievementData newAchievement = AchievementData.CreateWithTag( achievementTag );

			if ( null != newAchievement ) {
                achievementTable.Add( newAchievement.Id, newAchievement );
			}
		}

		return achievementTable;
	}

	// Retrieves the list of all achievements from an XML file
    private void LoadAllAchievementsFromXml()
	{
        TextAsset achievementXmlObject =
                    Resources.Load( ACHIEVEMENTS_DESCRIPTION_FILE ) as TextAsset;
        FPLXML achievementXml = new FPLXML( achievementXmlObject );

		// create the achievements table		
		_achievementsTable = LoadDataFromXML( achievementXml );

        // If not found the file with the progress of achievements, we create one with empty progress
        if ( !PlayerPrefs.HasKey( ACHIEVEMENTS_SAVE_FILE ) ) {
            CreateAchievementData();
        }
    }
	
    // Loads a fixed set of placeholder achievements
	private void LoadAllAchievementsFromWeb()
	{
		_achievementsTable = new Dictionary<string, AchievementData>();
		
		AchievementData achievement1 = new AchievementData("ach1", "Achievement 1");
		achievement1.Description = "description 1";
		AchievementData achievement2 = new AchievementData("ach2", "Achievement 2");
		achievement2.Description = "description 2";
		
		_achievementsTable.Add("ach1", achievement1);
		_achievementsTable.Add("ach2", achievement2);
	}
	
	// Creates the saved player achievement data from the achievements table
	private void CreateAchievementData()
	{
		FPLXML xmlWithData = new FPLXML();
		BELVONIATag achievementTag = new BELVONIATag( "AchievementData" );
		List<BELVONIATag> childrenList = new List<BELVONIATag>();
		foreach ( KeyValuePair<string, AchievementData> achievementItem in _achievementsTable ) {
			BELVONIATag thisAchievementTag = achievementItem.Value.ConvertToTag();
			childrenList.Add( thisAchievementTag );
		}
                    
		achievementTag.ChildrenList[ "Achievement" ] = childrenList;
       
		xmlWithData.AddChild( achievementTag );
       
        xmlWithData.SavePreferences( ACHIEVEMENTS_SAVE_FILE );
	}

	/// Loads the player's data from the last time he has saved it.
	public void LoadPlayerData()
	{
        FPLXML playerData;
		if ( PlayerPrefs.HasKey( ACHIEVEMENTS_SAVE_FILE ) ) {
			playerData = new FPLXML();
            playerData.LoadFromPreferences( ACHIEVEMENTS_SAVE_FILE );
		}
		else {
            TextAsset achievementXmlObject =
                    Resources.Load( ACHIEVEMENTS_DESCRIPTION_FILE ) as TextAsset;
            playerData = new FPLXML( achievementXmlObject );
		}
		
		_playerAchievements = LoadDataFromXML( playerData );
	}

	/// Updates on the web whatever progress the player has made since he last uploaded
	/// his data.
	public void SynchronizePlayerData()
	{
		_reportPendingAchievements = new List<AchievementData>();

		if ( IsWebReportingAvailable() ) {
			foreach ( KeyValuePair<string, AchievementData> achievementItem in _playerAchievements ) {
				if (     ( false     == achievementItem.Value.Reported )
					  && ( 0         <  achievementItem.Value.Progress ) ) {
					_reportPendingAchievements.Add( achievementItem.Value );
				}
			}
		}
		
		StartSynchronization();
	}
	
	/// when synchronizing the player data, this methods starts synchronization
	private void StartSynchronization()
	{
		if ( 0  < _reportPendingAchievements.Count  ) {
			AchievementData achievementToReport = _reportPendingAchievements[0];
			_reportPendingAchievements.RemoveAt( 0 );
			ReportAchievementInSequence( achievementToReport );
		}
	}
	
	/// Reset/clear all the achievements on the player account, both on the web and on the local device	
	public void ResetAchievements()
	{
		if ( IsWebReportingAvailable() ) {
			GameCenterWrapperFactory
				.GetInstanceForCurrentDevice()
					.ResetOnlineAchievements( ResetOnlineAchievementsFinished );
		}
		else {
			ResetOnlineAchievementsFinished( false );
		}
	}
	
	private void ResetOnlineAchievementsFinished( bool success )
	{
		if ( success ) {
			if ( PlayerPrefs.HasKey( ACHIEVEMENTS_SAVE_FILE ) ) {
				// delete the saved file
				PlayerPrefs.DeleteKey( ACHIEVEMENTS_SAVE_FILE );
			}
			// the progress in memory goes too, so the next save does not write it back
			LoadPlayerData();
		}
		else {
			Debug.Log( "Could not reset online achievements!" );
		}
	}

    /// Saves all the progress in the player's game data
	public void SavePlayerData()
	{		
		FPLXML xmlWithData = new FPLXML();
		BELVONIATag newTag = new BELVONIATag( "AchievementData" );
		List<BELVONIATag> allTags = new List<BELVONIATag>();
		foreach ( KeyValuePair<string, AchievementData> achievementItem in _playerAchievements ) {
			BELVONIATag thisAchievementTag = achievementItem.Value.ConvertToTag();
			allTags.Add( thisAchievementTag );
		}
                    
		newTag.ChildrenList[ "Achievement" ] = allTags;
       
		xmlWithData.AddChild( newTag );
		
		if ( Debug.isDebugBuild ) {
			Debug.Log("Player data saved: " + xmlWithData.GetStringXML());
		}
       
        xmlWithData.SavePreferences( ACHIEVEMENTS_SAVE_FILE );
	}

	/// returns the player's progress for an achievement, or -1 if it is not known
	public int GetAchievementProgress( string achievementID )
	{
		int progress = -1;
				
		if ( ( null != _playerAchievements ) &&  _playerAchievements.ContainsKey( achievementID ) ) {
			progress = _playerAchievements[ achievementID ].Progress;
		}
		
		return progress;
	}

    /// Register an achievement and saves its progress to device. If achievements are currently
    /// available to receive reports, it notifies the Gamecenter of the values.
	/// returns true if the progress was accepted and saved, false otherwise
	public bool RegisterAchievementProgress( string achievementID, int newProgressValue )
	{
		bool progressSaved = false;
		
		// we need both the player's data and the details of the achievements
		if ( ( null != _playerAchievements ) && ( null != _achievementsTable ) ) {
			if ( _achievementsTable.ContainsKey( achievementID ) ) {
				if ( !_playerAchievements.ContainsKey( achievementID ) ) {
					// the achievement is not in the player achievement list, we create it, and add it
					AchievementData achievement = new AchievementData( _achievementsTable[ achievementID ] );
					_playerAchievements[ achievementID ] = achievement;
				}
				newProgressValue = Mathf.Min( 100, newProgressValue );
				if ( _playerAchievements[ achievementID ].Progress < newProgressValue ) {
					_playerAchievements[ achievementID ].Progress = newProgressValue;
					_playerAchievements[ achievementID ].Reported = false;
                    SavePlayerData();
					
					// if the achievement is completed, we show the banner
					if ( 100 <= _playerAchievements[ achievementID ].Progress ) {
						AchievementOverlayController.ShowAchievementBanner( _playerAchievements[ achievementID ] );
						AnalyticsTracking.Singleton.AchievementsEvent(achievementID);
					}
					
					if ( Debug.isDebugBuild ) {
						Debug.Log( "Achievement progress saved for " + achievementID );
					}
					
					progressSaved = true;
					
					// Send to GameCenter
					ReportAchievementProgressToWeb( achievementID, newProgressValue );
				}
			}
			else {
				if ( Debug.isDebugBuild ) {
					Debug.LogWarning( "Achievement " + achievementID + " doesn't exist" );
				}
			}
		} else {
			if ( Debug.isDebugBuild ) {
				Debug.LogWarning( "Warning: Call to register achievement ignored. The player achievements haven't been loaded" );
			}
		}
				
		return progressSaved;
	}
		
	
	#endregion Public methods functions
	
	
	#region private functions

	// debug purposes
	private void PrintAchievementData()
	{
		string printData = string.Empty;
		
		foreach ( KeyValuePair<string, AchievementData> achievementItem in _achievementsTable ) {
			printData += achievementItem.Key + "->" + achievementItem.Value + "\n";
		}
		
		Debug.Log( printData );
	}
	
	// Registers an achievement in the Gamecenter
	private void ReportAchievementProgressToWeb(string achievementId, int progress)
	{
		_currentAchievementBeingReported = achievementId;
		if (IsWebReportingAvailable()) {
			GameCenterWrapperFactory
				.GetInstanceForCurrentDevice()
					.RegisterAchievementProgressToServer(
							achievementId, progress, delegate( bool success ) {
								_currentAchievementBeingReported = achievementId;
								ReportAchievementComplete( success );
							} );
		}
		else {
			ReportAchievementComplete( false );
		}
	}
	
	/// checks to see if the progress of an achievement can be sent to the web
	/// the player needs to be authenticated
	public bool IsWebReportingAvailable()
	{
		return GameCenterWrapperFactory
				.GetInstanceForCurrentDevice()
					.IsPlayerAuthenticated();
	}
	
	/// results in pushing an achievement progress to the Gamecenter
	private void ReportAchievementInSequence( AchievementData achievement )
	{
		_currentAchievementBeingReported = achievement.Id;
		
		GameCenterWrapperFactory
			.GetInstanceForCurrentDevice()
				.RegisterAchievementProgressToServer(
						achievement.Id,
						achievement.Progress,
						delegate( bool success ) {
							_currentAchievementBeingReported = achievement.Id;
							ReportAchievementInSequenceComplete( success );
						} );
	}
	
	/// marks the achievement as reported and saves the player data
	private void FinishAchievementReport( string achievementId )
	{
		if ( _playerAchievements.ContainsKey( achievementId ) ) {
			_playerAchievements[ achievementId ].Reported = true;
			SavePlayerData();
		}
		else {
			Debug.LogWarning( "Received invalid id: " + achievementId );
		}
	}
	
	/// callback method invoked when the web report finished (either failed or succeeded)
	private void ReportAchievementComplete( bool success )
	{
		if ( !success ) {
			// report failed.
			Debug.Log( "report failed: " + _currentAchievementBeingReported );
		}
		else {
			FinishAchievementReport( _currentAchievementBeingReported );
			Debug.Log( "report complete: " + _currentAchievementBeingReported );
		}
	}
	
	/// sequential version of achievement reporting, looks for additional reports to send
	private void ReportAchievementInSequenceComplete( bool success )
	{
		if ( !success ) {
			// report failed.
			Debug.Log( "report failed" );
			
			// move on
			if ( 0 == _reportPendingAchievements.Count ) {
				// nothing else to wait
				Debug.Log( "Pending reports finished abnormally" );
			}
			else {
				AchievementData achievementToReport = _reportPendingAchievements[0];
				_reportPendingAchievements.RemoveAt( 0 );
				ReportAchievementInSequence( achievementToReport );
			}
		}
		else {
			FinishAchievementReport( _currentAchievementBeingReported );
			if ( 0 == _reportPendingAchievements.Count ) {
				Debug.Log( "Pending reports finished successfully" );
			}
			else {
				AchievementData achievementToReport = _reportPendingAchievements[0];
				_reportPendingAchievements.RemoveAt( 0 );
				ReportAchievementInSequence( achievementToReport );
			}
		}
	}
	
	#endregion
}
