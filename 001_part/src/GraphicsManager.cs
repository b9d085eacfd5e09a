/*
 * Each Start resets the shared static quality to HIGH for every reader of currentQuality.
 */
using UnityEngine;

public class GraphicsManager : MonoBehaviour {
	public enum CURRENT_QUALITY{HIGH, LOW}
	public static CURRENT_QUALITY currentQuality;
	public GameObject[] highQualityObjects;
	// Use this for initialization
	void Start () {
		currentQuality = CURRENT_QUALITY.HIGH;

	}	
}
