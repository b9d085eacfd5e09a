/*
 * Snapshots an object's world position, local position and world rotation at Start or on
 * UpdateValues, and restores them later. Reset restores only the chosen local axes and zeroes the
 * others; for example, Reset(true,false,true) with a saved (1,2,3) gives (1,0,3). Rotation is
 * always restored in world space.
 */
using UnityEngine;

public class ResetScript : MonoBehaviour {
    public Quaternion rotation;
    public Vector3 position;
    public Vector3 localPosition;
    
    void Start()
    {
        UpdateValues();
    }
    public void ResetObject()
    {
        transform.position = position;
        transform.rotation = rotation;
    }

    public void ResetToLocal()
    {
        transform.localPosition = localPosition;
        transform.rotation = rotation;
    }

    public void UpdateValues()
    {
        localPosition = transform.localPosition;
        position = transform.position;
        rotation = transform.rotation;
    }

    public void Reset(bool pX, bool pY, bool pZ)
    {
        Vector3 lVec;
        lVec = new Vector3();
        if(pX)
        {
            lVec.x = localPosition.x;
        }

        if(pY)
        {
            lVec.y = localPosition.y;
        }

        if(pZ)
        {
            lVec.z = localPosition.z;
        }
        transform.localPosition = lVec;
        transform.rotation = rotation;
    }
}
