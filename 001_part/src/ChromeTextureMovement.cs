/*
 * Plays a repeating shine sweep on a material texture. After a random pause, the offset eases from
 * initOffset toward endOffset on each physics step. Once its x comes within 0.01 of limitOffset,
 * it snaps back and a new pause is drawn.
 */
using UnityEngine;

public class ChromeTextureMovement : MonoBehaviour
{
	public Vector2 initOffset;			// Starting Offset
	public Vector2 endOffset;			// Ending Offset
	public float velocity;				// Speed
	public float maxWaitTime;			// Maximum waiting time to animate
	public float minWaitTime;			// Minimum waiting time to animate
	public float limitOffset;			// Limit Offset
	public string textureToMove = "_MainTex";

	private float _currentTime;			// Current time
	private Material _mat;				// Material
	private Vector2 _currentOffset;		// Current Offset

	void Start ()
	{
		_currentOffset = initOffset;
		// Absolute time at which the next sweep may start, between minWaitTime and maxWaitTime
		// seconds from now.
		_currentTime = Time.time + Random.Range(minWaitTime, maxWaitTime);
		_mat = gameObject.renderer.material;
	}
	
	void FixedUpdate ( )
	{
		// Check current time with Time.
		if( _currentTime < Time.time )
		{
			// Move Offset based in time delta time and velocity.
			_currentOffset = Vector2.Lerp( _currentOffset, endOffset, Time.deltaTime*velocity );

			// Without the property the offset keeps easing, but nothing is drawn and the reset
			// check is skipped.
			if ( _mat.HasProperty( textureToMove ) )
			{
				// set offset in the texture.
				_mat.SetTextureOffset( textureToMove, _currentOffset );

				// Check limit offset based in the current.
				if( limitOffset - _currentOffset.x < 0.01f )
				{
					// Reached when x is within 0.01 of limitOffset or past it. The lerp only
					// approaches endOffset and never reaches it, so when travelling toward larger
					// x this needs limitOffset below endOffset.x + 0.01; otherwise the sweep never
					// restarts.
					_currentOffset = initOffset;
					_currentTime = Time.time + Random.Range( minWaitTime, maxWaitTime );
				}
			}
		}
	}
}
