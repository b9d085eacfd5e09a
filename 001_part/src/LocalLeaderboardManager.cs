/*
 * Keeps a top-three table of scores, each paired with a short date string, and persists it as XML
 * in PlayerPrefs under the key given to the constructor. TopScores loads the table lazily on first
 * access and pads it with NO_SCORE_REGISTERED, so it holds MAX_TOP_SCORES entries. SaveScore
 * inserts a score in descending order and drops the last entry, and DeleteScores resets all three
 * entries. Both then write the whole table back through SaveScoresToFile.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LocalLeaderBoardManager {

	public const int NO_SCORE_REGISTERED = -1;

	protected const int MAX_TOP_SCORES = 3;
	
	protected const string LEADERBOARDS_SAVE_FILE_SCORE_ATTRIBUTE = "Score";
	protected const string LEADERBOARDS_SAVE_FILE_DATE_ATTRIBUTE = "Date";

	/// <summary>
	/// Null until TopScores is first read. SaveScoresToFile reads this field directly, so it writes
	/// an empty score list while the field is still null.
	/// </summary>
	protected List<Pair<int, string>> _topScores = null;
	public List<Pair<int, string>> TopScores {
		get {
			if (_topScores == null) {
				List<Pair<int, string>> scoresFromFile = LoadLocalLeaderboards();
				_topScores = new List<Pair<int, string>>();
				for (int i = 0; i < MAX_TOP_SCORES; i++) {
					// Saved entries beyond the third are ignored, and missing ones are filled with
					// -1 and today's date.
					if (i < scoresFromFile.Count) {
						_topScores.Add(new Pair<int, string>(scoresFromFile[i].First, scoresFromFile[i].Second));
					} else {
						_topScores.Add(new Pair<int, string>(NO_SCORE_REGISTERED, DateTime.Now.ToShortDateString()));
					}
				}
			}
			return _topScores;
		}
	}

	protected string _leaderBoardsSaveFile;
	protected string _rootNode;
	protected string _leaderBoardsScoresNode;
	
	#region Public Interface
	public LocalLeaderBoardManager(string pLeaderboardSaveFile, string pRootNode, string pScoresNode) {
		_leaderBoardsSaveFile = pLeaderboardSaveFile;
		_rootNode = pRootNode;
		_leaderBoardsScoresNode = pScoresNode;
	}
	
	/// <summary>
	/// Inserts before the first entry that is not above score, which keeps descending order and
	/// places a new score ahead of an equal older one. With 300, 150, -1, saving 200 gives 300,
	/// 200, 150, and saving 100 gives 300, 150, 100. A score below all three is not kept, but the
	/// table is still written back.
	/// </summary>
	public void SaveScore(int score) {
		bool saved = false;
		for (int i = 0; i < TopScores.Count && !saved; i++) {
			if (TopScores[i].First <= score) {
				TopScores.Insert(i, new Pair<int, string>(score, DateTime.Now.ToShortDateString()));
				TopScores.RemoveAt(TopScores.Count - 1);
				saved = true;
			}
		}

		// Logs the scores as a warning, separated by spaces, for example "300 200 150 ".
		string topScoresText = string.Empty;
		for (int i = 0; i < TopScores.Count; i++) {
			topScoresText += TopScores[i].First + " ";
		}
		Debug.LogWarning(topScoresText);
		SaveScoresToFile();
	}
	
	public void DeleteScores() {
		for (int i = 0; i < MAX_TOP_SCORES; i++) {
			TopScores[i] = new Pair<int, string>(NO_SCORE_REGISTERED, DateTime.Now.ToShortDateString());
		}
		SaveScoresToFile();
	}
	#endregion
	
	/// <summary>
	/// With no saved key, it builds the root and scores nodes in memory, so LoadDataFromXML reads
	/// the same nesting as saved data.
	/// </summary>
	protected List<Pair<int, string>> LoadLocalLeaderboards() {
		FPLXML xml = null;
		if (PlayerPrefs.HasKey(_leaderBoardsSaveFile)) {
			xml = new FPLXML();
			xml.LoadFromPreferences(_leaderBoardsSaveFile);
		} else {
			xml = new FPLXML();
			BELVONIATag rootTag = new BELVONIATag(_rootNode);
			BELVONIATag scoresTag = new BELVONIATag(_leaderBoardsScoresNode);
			rootTag.AddChild(scoresTag);
			xml.AddChild(rootTag);
		}

		if (Debug.isDebugBuild) {
			Debug.Log("Scores loaded: " + xml.GetStringXML());
		}

		return LoadDataFromXML(xml);
	}

	protected List<Pair<int, string>> LoadDataFromXML(FPLXML xmlData){
		// Each tag under the scores node becomes one pair. A tag without a Score attribute yields
		// -1 and today's date.
		List<BELVONIATag> scoresTag = xmlData.Children[_rootNode].ChildrenList[_leaderBoardsScoresNode];
		List<Pair<int, string>> scores = new List<Pair<int, string>>();
		foreach(BELVONIATag scoreTag in scoresTag) {
			int score = scoreTag.Attributes.ContainsKey(LEADERBOARDS_SAVE_FILE_SCORE_ATTRIBUTE) ?  scoreTag.GetIntAttribute(LEADERBOARDS_SAVE_FILE_SCORE_ATTRIBUTE) : NO_SCORE_REGISTERED;
			string date = scoreTag.Attributes.ContainsKey(LEADERBOARDS_SAVE_FILE_SCORE_ATTRIBUTE) ?  scoreTag.GetStringAttribute(LEADERBOARDS_SAVE_FILE_DATE_ATTRIBUTE) : DateTime.Now.ToShortDateString();
			scores.Add(new Pair<int, string>(score, date));
		}
		return scores;
	}

	protected void SaveScoresToFile(){
		FPLXML xml = new FPLXML();
		BELVONIATag root = new BELVONIATag(_rootNode);
		List<BELVONIATag> scoresData = new List<BELVONIATag>();
		
		
		if(_topScores != null){
			foreach(Pair<int, string> pair in _topScores){
				// Each entry is written as a tag named Score that holds Score and Date attributes,
				// all under the scores node of the root.
				BELVONIATag savedScore = ConvertToTag(LEADERBOARDS_SAVE_FILE_SCORE_ATTRIBUTE, pair.First, pair.Second);
				scoresData.Add(savedScore);
			}
		}
		
		root.ChildrenList[_leaderBoardsScoresNode] = scoresData;
		xml.AddChild(root);
		
		Debug.Log("Player scores saved: " + xml.GetStringXML());
		xml.SavePreferences(_leaderBoardsSaveFile);
		
	}
	
	protected BELVONIATag ConvertToTag(string tagType, int score, string date){
		BELVONIATag tag = new BELVONIATag(tagType);
		
		tag.Attributes[LEADERBOARDS_SAVE_FILE_SCORE_ATTRIBUTE] = score.ToString();
		tag.Attributes[LEADERBOARDS_SAVE_FILE_DATE_ATTRIBUTE] = date;
		return tag;
	}

}
