/*
 * Debug aid that draws a 100-unit line along the object's forward axis, each frame in play mode
 * and as a gizmo in the editor. Whenever lookAt is assigned, it also turns the object to face it,
 * in edit mode too, because OnDrawGizmos runs there.
 */
using UnityEngine;

public class DrawForward : MonoBehaviour
{
	public Transform lookAt;

	void Update()
	{
		Gizmos.color = Color.black;
		Debug.DrawLine( transform.position, transform.position + ( transform.forward * 100 ) );
		if ( lookAt )
		{
			transform.LookAt( lookAt );
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.black;
		Gizmos.DrawLine( transform.position, transform.position + ( transform.forward * 100 ) );
		if ( lookAt )
		{
			transform.LookAt( lookAt );
		}
	}
}
