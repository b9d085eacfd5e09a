/*
 * Schedules its own game object's destruction destroyTime seconds after Start, using the delay
 * argument of Destroy.
 */
using UnityEngine;

public class DestroyableObject : MonoBehaviour
{
	public float destroyTime;
	void Start()
	{
		Destroy(gameObject, destroyTime);
	}

}
