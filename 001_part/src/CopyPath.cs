/*
 * At Start, adds a new SinglePath here, copies the referenced path's settings into it, and starts
 * it toward the end.
 */
using UnityEngine;

public class CopyPath : MonoBehaviour {

    public SinglePath path;

    // Use this for initialization
	void Start () {
        AddPath(path);
	}

    public void AddPath(SinglePath pPath)
    {
        SinglePath lNewPath = gameObject.AddComponent<SinglePath>();
        lNewPath.CopyComponent(pPath);
        lNewPath.moveToEnd();
    }
}
