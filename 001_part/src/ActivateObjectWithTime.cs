/*
 * Sets the object's initial visibility in Start from disbaleAtBeginning. Once waitTime seconds
 * have passed, it switches visibility to the value of activate; the _done flag stops that switch
 * from repeating.
 */
using UnityEngine;

public class ActivateObjectWithTime : MonoBehaviour
{
	public bool activate;
	public float waitTime;
	public bool disbaleAtBeginning;
	
	private float _startTime;
	private bool _done;
	
	void Start ()
	{
		_done = false;
		_startTime = Time.time;
		if( disbaleAtBeginning )
		{
			PolarBowlerUtils.SetVisible( gameObject, false, false );
		}
		else
		{
			PolarBowlerUtils.SetVisible(gameObject, true, false);
		}
	}
	
	void Update ()
	{
		if( !_done  && Time.time > _startTime + waitTime )
		{
			if( activate )
			{
				PolarBowlerUtils.SetVisible( gameObject, true, false );
			}
			else
			{
				PolarBowlerUtils.SetVisible( gameObject, false, false);
			}
			_done = true;
		}
	}
}
