/*
 * Inspector data for one level: shot count, star score limits, scene placement and level number.
 */
using UnityEngine;

public class LevelProperties : MonoBehaviour 
{
	public int numberShoots;

	public float oneStarLimit = 3;
	public float twoStarLimit = 10;
	public float threeStarLimit = 15;

	public Vector3 sceneRotation;

	public Vector3 scenePosition;

	public int levelNumber;
}
