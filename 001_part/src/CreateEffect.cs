/*
 * Spawns one copy of the effect prefab after waitTime seconds, places it at the target's position
 * and makes it a sibling of this object by giving it the same parent. The _done flag limits this
 * to a single spawn.
 */
using UnityEngine;

public class CreateEffect : MonoBehaviour
{
	public Transform target;
	public GameObject effect;
	public float waitTime;
	
	private GameObject _loadedObject;
	private float _startTime;
	private bool _done = false;
	
	// Use this for initialization
	void Start ()
	{
		_startTime = Time.time;
	}
	
	void Update ()
	{
		if(!_done && Time.time > _startTime+waitTime)
		{
			_loadedObject = ( (GameObject) Instantiate( effect ) );
			_loadedObject.transform.position = target.transform.position;
			_loadedObject.transform.parent = gameObject.transform.parent;
			_done = true;
		}
	}
}
