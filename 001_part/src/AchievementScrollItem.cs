/*
 * Lays out one row of the achievement scroll list. Each instance spawns achievement objects from a
 * prefab at slots given by the horizontal position transforms, then fills in their text and icon.
 * SetAchievementInfoAtPosition is the entry point: it checks the slot index, then
 * CreateAchievementWithIndex instantiates the prefab, stores its SingleAchievement in the lazily
 * sized Achievements array and parents it under this row. The accessors log an error when an
 * inspector field is unassigned, but they still return the null.
 */
using System;
using UnityEngine;

public class AchievementScrollItem : MonoBehaviour {

	public GameObject achievementPrefab;
	public Transform[] achievementHorizontalPositions;
	
	protected GameObject AchievementPrefab {
		get {
			if (achievementPrefab == null) {
				Debug.LogError("Achievement Prefab is null in AchievementScrollItem!");
			}
			return achievementPrefab;
		}
	}
	
	protected Transform[] AchievementHorizontalPositions { 
		get {
			if (achievementHorizontalPositions == null) {
				Debug.LogError("achievementHorizontalPositions is null in AchievementScrollItem!");
			}
			return achievementHorizontalPositions;
		}
	}
	
	/// <summary>
	/// Returns the world position of slot pIndex. If the index is out of range or the slot
	/// transform is unassigned, it logs and returns Vector3.zero, so that achievement is placed at
	/// the origin.
	/// </summary>
	protected Vector3 PositionForAchievementWithIndex(int pIndex) {
		Vector3 result = Vector3.zero;
		if (pIndex >=0 && pIndex < AchievementHorizontalPositions.Length) {
			if (AchievementHorizontalPositions[pIndex] == null) {
				Debug.LogError("achievementHorizontalPositions element with index: "+pIndex+" is null in AchievementScrollItem!");
			} else {
				result = AchievementHorizontalPositions[pIndex].position;
			}
		} else {
			Debug.LogError("Invalid index : "+pIndex+" received in AchievementScrollItem");
		}
		return result;
	}
	
	protected SingleAchievement[] _achievements;
	
	/// <summary>
	/// Sized on first access to the number of horizontal positions, giving one entry per slot; a
	/// later change to that array's length is not reflected here.
	/// </summary>
	protected SingleAchievement[] Achievements {
		get {
			if (_achievements == null) {
				_achievements = new SingleAchievement[AchievementHorizontalPositions.Length];
			}
			return _achievements;
	
		}
	}
	
	/// <summary>
	/// Callers must pass an in-range index, because Achievements[pIndex] is indexed without a
	/// check. A second call for the same slot replaces the stored entry without destroying the
	/// earlier object. If GetComponent finds nothing, the slot holds null and null is returned.
	/// </summary>
	protected SingleAchievement CreateAchievementWithIndex(int pIndex, string name) {
		Vector3 position = PositionForAchievementWithIndex(pIndex);
		GameObject achievementGameObject = Instantiate(AchievementPrefab) as GameObject;
		if (achievementGameObject != null) {
			Achievements[pIndex] = achievementGameObject.GetComponent<SingleAchievement>();
			if (Achievements[pIndex] == null) {
				Debug.LogError("Couldn't get SingleAchievement script from game object with index: "+pIndex+" in AchievementScrollItem");
			} else {
				achievementGameObject.transform.position = position;
				achievementGameObject.transform.parent = this.transform;
				achievementGameObject.name = name;
			}
		} else {
			Debug.LogError("Couldn't instantiate Game Object with the AchievementPrefab in AchievementScrollItem");
		}
		return Achievements[pIndex];
	}
	
	/// <summary>
	/// The range check here guards the unchecked array access in CreateAchievementWithIndex. Points
	/// may be an empty string, as AchievementScrollManager passes.
	/// </summary>
	public void SetAchievementInfoAtPosition(int pIndex, string gameObjectName, string title, string description, string progress, string points, string iconId) {
		if (pIndex >=0 && pIndex < AchievementHorizontalPositions.Length) {
			SingleAchievement achievement = CreateAchievementWithIndex(pIndex, gameObjectName);
			achievement.TitleText = title;
			achievement.DescriptionText = description;
			achievement.ProgressText = progress;
			achievement.PointsText = points;
			achievement.SetImage(iconId);
		} else {
			Debug.LogError("Invalid index received at SetAchievementInfoAtPosition in AchievementScrollItem");
		}
	}
}
