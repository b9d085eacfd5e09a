using System.Collections.Generic;

/// <summary>
/// This is the class that read the animation made. 
/// Animation is composed by an array of elements. Each element contains transformations (details before) and a texture mesh (this is the texture of the object).
/// A timeline ask the BELVONIAAnimatedObject (by the interface) to change its position, transformation and also changes it meshtexture.
/// </summary>
public class BELVONIAAnimatedObjectTimeline
{
	/// <summary>
	/// The animated object.
	/// </summary>
	private BELVONIAAnimatedObject _animatedObject;
	/// <summary>
	/// The sprite.
	/// </summary>
	private BELVONIASprite _sprite;
	/// <summary>
	/// The current key frame.
	/// </summary>
	private BELVONIAKeyFrame _currentKeyFrame;
	/// <summary>
	/// The next key frame.
	/// </summary>
	private BELVONIAKeyFrame _nextKeyFrame;
	/// <summary>
	/// The current frame.
	/// </summary>
	private int _currentFrame;
	/// <summary>
	/// The keyframes.
	/// </summary>
	private Dictionary<int, BELVONIAKeyFrame> _keyframes = new Dictionary<int, BELVONIAKeyFrame>();
	
	/// <summary>
	/// Initializes a new instance of the <see cref="BELVONIAAnimatedObjectTimeline"/> class.
	/// </summary>
	/// <param name='animatedObject'>
	/// Animated object.
	/// </param>
	public BELVONIAAnimatedObjectTimeline(BELVONIAAnimatedObject animatedObject)
	{
		_animatedObject = animatedObject;
		_sprite = animatedObject as BELVONIASprite;
	}

	/// <summary>
	/// Gets the animated object.
	/// </summary>
	/// <value>
	/// The animated object.
	/// </value>
	public BELVONIAAnimatedObject AnimatedObject
	{
		get
		{
			return _animatedObject;
		}
	}

	/// <summary>
	/// Gets the sprite.
	/// </summary>
	/// <value>
	/// The sprite.
	/// </value>
	public BELVONIASprite Sprite
	{
		get
		{
			return _sprite;
		}
	}

	/// <summary>
	/// Gets or sets the current key frame.
	/// </summary>
	/// <value>
	/// The current key frame.
	/// </value>
	public BELVONIAKeyFrame CurrentKeyFrame
	{
    	get 
		{ 
			return _currentKeyFrame; 
		}
    	set 
		{ 
			SetCurrentKeyFrame(value); 
		}
	}

	/// <summary>
	/// Gets or sets the key frames.
	/// </summary>
	/// <value>
	/// The key frames.
	/// </value>
	public Dictionary<int, BELVONIAKeyFrame> Keyframes
	{
    	get 
		{ 
			return _keyframes; 
		}
    	set 
		{ 
			_keyframes = value; 
		}
	}

	/// <summary>
	/// Sets the current key frame.
	/// </summary>
	/// <param name='keyFrame'>
	/// Key frame.
	/// </param>
	private void SetCurrentKeyFrame(BELVONIAKeyFrame keyFrame)
	{
		_currentKeyFrame = keyFrame;
		_animatedObject.IsVisible = _currentKeyFrame != null;
		if(_animatedObject.IsVisible)
		{				
			_animatedObject.Transformations = _currentKeyFrame.transformData;
			_nextKeyFrame = FindKeyFrame(_currentKeyFrame.frame + _currentKeyFrame.length);
			if(_sprite && !_sprite.IsTextureIndexUpdateDisabled) _sprite.TextureIndex = _currentKeyFrame.textureIndex;				
		}
	}
	
	/// <summary>
	/// Finds the key frame.
	/// </summary>
	/// <returns>
	/// The key frame.
	/// </returns>
	/// <param name='frame'>
	/// Frame.
	/// </param>
	public BELVONIAKeyFrame FindKeyFrame(int frame)
	{
		if(_keyframes.ContainsKey(frame))
			return _keyframes[frame];
			
		foreach (KeyValuePair<int, BELVONIAKeyFrame> entry in _keyframes)
		{
			if(entry.Value.frame > frame) break;
			if(entry.Value.frame + entry.Value.length > frame) return entry.Value;
		}
		
		return null;
	}

	/// <summary>
	/// Sets which position should be used at the scene for the object
	/// </summary>
	/// <param name='frame'>
	/// Frame.
	/// </param>
	/// <param name='force'>
	/// Force.
	/// </param>
	public void GotoFrame(int frame, bool force)
	{					
		if(!_animatedObject.IsTimelineUpdateDisabled){
			_currentFrame = frame;
			if(_currentKeyFrame == null){
				CurrentKeyFrame = FindKeyFrame(frame);
			}
			else{						
				if(force ||  _currentFrame<_currentKeyFrame.frame || _currentFrame>_currentKeyFrame.frame+_currentKeyFrame.length-1){
					CurrentKeyFrame = FindKeyFrame(frame);			
				}
				ApplyTween();							
			}
		}
	}
	
	/// <summary>
	/// Gets the length.
	/// </summary>
	/// <returns>
	/// The length.
	/// </returns>
	public int GetLength()
	{
		int length = 0;
		foreach (KeyValuePair<int, BELVONIAKeyFrame> entry in _keyframes)
		{
			length = entry.Value.frame + entry.Value.length - 1;
		}
		return length;
		
	}

	/// <summary>
	/// Moves to the next frame
	/// </summary>
	private void GotoNextFrame()
	{						
		_currentFrame++;
		GotoFrame(_currentFrame, false);
	}
	
	/// <summary>
	/// Moves between keyframes by transformations through Interpolation
	/// </summary>
	private void ApplyTween()
	{
		if(_currentKeyFrame!=null && _currentKeyFrame.tween && _nextKeyFrame != null){
			int subFrame = _currentFrame-_currentKeyFrame.frame;
			float interpolation = (float)subFrame/(float)_currentKeyFrame.length;
			BELVONIATransformData transformData = _currentKeyFrame.transformData.Interpolate(_nextKeyFrame.transformData, interpolation);
			_animatedObject.Transformations = transformData;
		}
	}
}
