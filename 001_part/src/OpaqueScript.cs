/*
 * Fades an object's material from its starting colour to black as it passes the end of the lane.
 * Each fixed step after its z passes the start reference, the colour is blended by how far the
 * object has travelled toward the end reference.
 */
using UnityEngine;

public class OpaqueScript : MonoBehaviour {

    protected EndLaneReferences _endLaneReferences;
    protected Material _material;
    protected Color _initialColor;

	// Use this for initialization
    void Start()
    {
        GameObject endLaneReferencesObject = GameObject.FindGameObjectWithTag(Definitions.END_LANE_REFERENCES);
        if (endLaneReferencesObject)
        {
            _endLaneReferences = endLaneReferencesObject.GetComponent<EndLaneReferences>();
        }

        _material = gameObject.renderer.material;
        _initialColor = _material.color;
    }

    void FixedUpdate()
    {
        if (_endLaneReferences && _endLaneReferences.startReference && _endLaneReferences.endReference && _material)
        {
            if (transform.position.z > _endLaneReferences.startReference.position.z)
            {
                // Example: start z 100, end z 120 and object z 110 give t 0.5, halfway to black.
                // Color.Lerp clamps t, so past the end reference the colour stays black.
                float t = (transform.position.z - _endLaneReferences.startReference.position.z) / (_endLaneReferences.endReference.position.z - _endLaneReferences.startReference.position.z);
                Color targetColor = Color.Lerp(_initialColor, Color.black, t);
                _material.color = targetColor;
            }
        }
    }
}
