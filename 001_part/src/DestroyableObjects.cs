/*
 * Destroys its GameObject once a collision's relative speed exceeds ten units per second.
 */
using UnityEngine;

public class DestroyableObjects : MonoBehaviour {
    private float _forcePower = 10f;

    private void OnCollisionEnter ( Collision pCol )
    {
        if ( pCol.relativeVelocity.magnitude > _forcePower )
        {
            Destroy ( gameObject );
        }
    }
}
