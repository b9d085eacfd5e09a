/*
 * Destroys its own game object once timeToDestroy seconds have passed since Start, checking on
 * each physics step.
 */
using UnityEngine;

public class AutoDestruct : MonoBehaviour
{
	public float timeToDestroy;
	private float _startTime;
	void Start ()
	{
		_startTime = Time.time;
	}
	
	void FixedUpdate()
	{
		if( (_startTime + timeToDestroy) < Time.time )
		{
			Destroy(gameObject);
		}
	}
}
