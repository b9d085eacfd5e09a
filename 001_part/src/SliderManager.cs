using UnityEngine;

public class SliderManager : MonoBehaviour {

	public FPLUISlider slider;
	public FPLUIProgressBar levelBar;

	// Use this for initialization
	void Start () {
		levelBar.Progress = slider.ScrollPercentage;
	}
	
	// Update is called once per frame
	void Update () {
		levelBar.Progress = slider.ScrollPercentage;
	}
}
