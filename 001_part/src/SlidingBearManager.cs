/*
 * Holds a sprite reference for the inspector. Its static helper sets a layer on an object and all
 * descendants, inactive ones included.
 */
using UnityEngine;

public class SlidingBearManager : MonoBehaviour {

    public BELVONIAAnimatedSprite slidingBear;
    
    // Use this for initialization
    void Start ()
    {
    
    }
    
    public static void SetLayerRecursively(GameObject go, int layerNumber)
    {
        foreach(Transform trans in go.GetComponentsInChildren<Transform>(true))
        {
            trans.gameObject.layer=layerNumber;
        }
    }

    // Update is called once per frame
    void Update () {
	}
}
