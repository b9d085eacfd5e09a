using System;
using UnityEngine;

/// <summary>
/// This points to any object 3D/2D that can have an animation.
/// Animations are an array of data. That data points to the position of the object in the scene, its scale and so on.
/// </summary>
public class BELVONIAAnimatedObject : MonoBehaviour 
{
	/// <summary>
	/// The custom tag.
	/// </summary>
	public object customTag;
	
	/// <summary>
	/// If it's true then the knacanimation stops composing the position of our element. Useful for debug and editing animation
	/// </summary>
	protected bool _isPositionUpdateDisabled; 		
	/// <summary>
	/// If it's true then the knacanimation stops composing the color of our element. Useful for debug and editing animation
	/// </summary>
	protected bool _isColorUpdateDisabled;
	/// <summary>
	/// If it's true then the knacanimation stops composing the timeline of our element. Useful for debug and editing animation
	/// </summary>
	protected bool _isTimelineUpdateDisabled;
	/// <summary>
	/// If it's true then the knacanimation stops composing the scale of our element. Useful for debug and editing animation
	/// </summary>
	protected bool _isScaleUpdateDisabled;
	
	/// <summary>
	/// Sets the transformations for our BELVONIAAnimatedObject.
	/// </summary>
	/// <value>
	/// The transformations.
	/// </value>
	public virtual BELVONIATransformData Transformations
	{
		set
		{		
			Vector3 position = (Vector3)value.position;				// worldspace is `value`'s units and shouldn't be converted
			position.z = transform.localPosition.z; 				// Keep z,
			if (position != transform.localPosition && !_isPositionUpdateDisabled) transform.localPosition = position; // set x,y if neccessary
			
			Vector3 scale = new Vector3(value.scale.x, value.scale.y, 1.0f);
			if (scale != transform.localScale && !_isScaleUpdateDisabled) transform.localScale = scale;
			
			Quaternion rotation = Quaternion.Euler(0.0f, 0.0f, -value.rotation);
			if (rotation != transform.localRotation) transform.localRotation = rotation;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="BELVONIAAnimatedObject"/> is visible.
	/// </summary>
	/// <value>
	/// <c>true</c> if is visible; otherwise, <c>false</c>.
	/// </value>
	public virtual bool IsVisible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			//Visibility. Possible use: Object pool
			gameObject.SetActive(value);
		}
	}
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="BELVONIAAnimatedObject"/> is position update disabled.
	/// </summary>
	/// <value>
	/// <c>true</c> if is position update disabled; otherwise, <c>false</c>.
	/// </value>
	public virtual bool IsPositionUpdateDisabled
	{
		get
		{
			return _isPositionUpdateDisabled;
		}
		set
		{
			_isPositionUpdateDisabled = value;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="BELVONIAAnimatedObject"/> is color update disabled.
	/// </summary>
	/// <value>
	/// <c>true</c> if is color update disabled; otherwise, <c>false</c>.
	/// </value>
	public virtual bool IsColorUpdateDisabled
	{
		get
		{
			return _isColorUpdateDisabled;
		}
		set
		{
			_isColorUpdateDisabled = value;
		}
	}
	
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="BELVONIAAnimatedObject"/> is timeline update disabled.
	/// </summary>
	/// <value>
	/// <c>true</c> if is timeline update disabled; otherwise, <c>false</c>.
	/// </value>
	public virtual bool IsTimelineUpdateDisabled
	{
		get
		{
			return _isTimelineUpdateDisabled;
		}
		set
		{
			_isTimelineUpdateDisabled = value;
		}
	}
	
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="BELVONIAAnimatedObject"/> is scale update disabled.
	/// </summary>
	/// <value>
	/// <c>true</c> if is scale update disabled; otherwise, <c>false</c>.
	/// </value>
	public virtual bool IsScaleUpdateDisabled
	{
		get
		{
			return _isScaleUpdateDisabled;
		}
		set
		{
			_isScaleUpdateDisabled = value;
		}
	}
}
