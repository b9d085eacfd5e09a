/*
 * Stores a 2D pose with colour, easing settings and pivot for one keyframe, and blends two poses
 * by a time factor. Interpolate optionally remaps time through a Bézier ease, then lerps position,
 * scale and colour and takes the shorter turn for rotation; the result carries no easing and a
 * zero pivot.
 */
using UnityEngine;

public class BELVONIATransformData
{
	public Vector2 position;
	public Vector2 scale;
	public float rotation;
	public Color color;
	
	public bool ease;
	public Vector2 bezierP1;
	public Vector2 bezierP2;
	public Vector2 pivot;
	
	public BELVONIATransformData(Vector2 position, Vector2 scale, float rotation, Color color) : this(position, scale, rotation, color, false, Vector2.zero, Vector2.zero, Vector2.zero)
	{
		
	}
	
	public BELVONIATransformData(Vector2 position, Vector2 scale, float rotation, Color color, bool ease, Vector2 bezierP1, Vector2 bezierP2, Vector2 pivot) : base()
	{
		this.position = position;
		this.scale = scale;
		this.rotation = rotation;
		this.color = color;
		this.ease = ease;
		this.bezierP1 = bezierP1;
		this.bezierP2 = bezierP2;
		this.pivot = pivot;
	}

	public BELVONIATransformData Interpolate(BELVONIATransformData other, float time)
	{
		if(ease)
		{
			time = EaseTime(time);
		}
		
		Vector2 newPosition = CalculateNewPosition(other, time);
		float newRotation = CalculateNewRotation(other, time);
		Vector2 newScale = Vector2.Lerp(scale, other.scale, time);
		Color newColor = Color.Lerp(color, other.color, time);
		
		return new BELVONIATransformData(newPosition, newScale, newRotation, newColor);
	}
	
	private float CalculateNewRotation(BELVONIATransformData other, float time)
	{
		// Compares the plain difference with the target shifted by ±360 and lerps toward the
		// closest; from 350 to 10 it lerps 350 to 370, turning 20 degrees.
		if(Mathf.Abs(other.rotation - 360 - rotation) < Mathf.Abs(other.rotation - rotation))
		{
			return Mathf.Lerp(rotation, other.rotation - 360, time);
		}
		else if(Mathf.Abs(other.rotation - rotation) < Mathf.Abs(other.rotation + 360 - rotation))
		{
			return Mathf.Lerp(rotation, other.rotation, time);
		}
		else
		{
			return Mathf.Lerp(rotation, other.rotation + 360, time);
		}
	}
	
	private Vector2 CalculateNewPosition(BELVONIATransformData other, float time)
	{
		return Vector2.Lerp(position, other.position, time);
	}
	
	private float EaseTime(float time)
	{
		return Bezier(time);
	}
	
	private float Bezier(float t)
	{
		// Cubic Bézier in power form that uses only the control points' y values, with its ends
		// fixed at 0 and 1; P1.y 0 and P2.y 1 give 3t²−2t³, so 0.5 maps to 0.5.
		float a = 3*bezierP1.y; 
		float b = 3*(bezierP2.y-bezierP1.y) - a;
		float c = 1 - a - b;
		return (c)*t*t*t + (b)*t*t + (a)*t;
	}
}
