/*
 * Marks the object in the scene view with a solid cyan sphere of radius 0.25.
 */
using UnityEngine;

public class LookTarget : MonoBehaviour
{
    void  OnDrawGizmos (){
    
        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere(transform.position, 0.25f);
    
    }

}
