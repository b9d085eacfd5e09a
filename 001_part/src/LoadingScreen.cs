/*
 * Waits a little over half a second after Start, then requests the bowling scene load once.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {
	
	#region Fields
	
	private float _startTime;
	private bool _loadIngame = true;
	private float _loadWaitTime = 0.5f;
	
	#endregion
	#region MonoBehaviour methods
	
	private void Start () {
		_startTime = Time.time;
	}
	
	// Update is called once per frame
	private void Update () 
	{
		// Strict comparison: with Start at 2.0, the load is requested on the first frame after
		// 2.5, and clearing _loadIngame stops later frames from requesting it again.
		if(_loadIngame && _startTime + _loadWaitTime < Time.time)
		{
			_loadIngame = false;
			Application.LoadLevel("pb_10_pin_bowling_scene");
		}
	}
	
	#endregion
}
