/*
 * Trails a camera behind a target. Each frame it eases toward a point height units above and
 * distance units behind, measured in the target's own frame. It then optionally slerps its
 * rotation toward the target and finally turns to look straight at it, with the target's forward
 * as up.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {

	// The target we are following
	public Transform target;
    public float destinyXRotation = 332.9909f;
    public float distance = 3.0f;
    public float height = 3.0f;

    public float damping = 5.0f;
    public bool smoothRotation = true;
    public float rotationDamping = 10.0f;

    public Transform cameraTrasnsform;

	// Update is called once per frame
	void Update () {
        Vector3 wantedPosition = target.TransformPoint(0, height, -distance);

        transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);

        if (smoothRotation)
        {
            Quaternion wantedRotation = Quaternion.LookRotation(target.position - transform.position, target.forward);
            transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
        }

        transform.LookAt(target, target.forward);
	}
}
