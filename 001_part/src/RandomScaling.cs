/*
 * Keeps an object pulsing between random uniform scales. Every physics step eases the scale toward
 * a random target in [minScale, maxScale] and picks a new target on arrival. The object is shown
 * or hidden depending on whether its x scale is below 0.4.
 */
using UnityEngine;

public class RandomScaling : MonoBehaviour {
    public float maxScale;
    public float minScale;
    public float speed;

    private Vector3 _targetScale;
    private bool _startScaling;

    // Use this for initialization
    void Start () {
        StartScaling();
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        if (_startScaling)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, _targetScale, Time.fixedDeltaTime * speed);
            // Arrival means being within 1% of the current scale's length.
            if (PolarBowlerUtils.EqualVectors(transform.localScale, _targetScale, 0.01f))
            {
                StartScaling();
            }
        }

        // Hidden through its renderers, so the object stays active and keeps scaling.
        foreach (Renderer scaledRenderer in GetComponentsInChildren<Renderer>())
        {
            scaledRenderer.enabled = transform.localScale.x >= 0.4f;
        }
    }

    public void StartScaling()
    {
        _startScaling = true;
        float scale = Random.Range(minScale,maxScale);
        _targetScale = new Vector3(scale,scale,scale);
    }
}
