/*
 * Pins the flagged world axes to where the object stood at Start. Each frame, flagged axes are
 * overwritten with their starting values, so only the free axes move.
 */
using UnityEngine;

public class StaticAxis : MonoBehaviour {

    Vector3 initialPosition;

    public bool staticX, staticY, staticZ;

    void Start()
    {
        initialPosition = this.transform.position;
    }

	void Update () {
        // Get object position
        Vector3 lPos = this.transform.position;

        if (staticX)
            lPos.x = initialPosition.x;

        if (staticY)
            lPos.y = initialPosition.y;

        if (staticZ)
            lPos.z = initialPosition.z;

        // save the final position
        this.transform.position = lPos;
	}
}
