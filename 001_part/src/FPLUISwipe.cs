/*
 * Swipe detector driven by OnComponentUpdate. A press on the sprite records the start position and
 * activates the component, and the gesture is judged when the press ends or the pointer leaves the
 * sprite while held. CheckSwipe compares the travel against swipeDistance for the chosen axis. A
 * match invokes OnSwipe, and in either case the press state is cleared and the component
 * deactivated.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUISwipe : FPLUIComponent 
{
	public delegate void OnSwipeDeletage( FPLUISwipe sender );
	
	public enum SwipeAxes
	{ 
		Horizontal,
		Vertical,
		Both
	}
	
	[SerializeField]
	protected BELVONIASprite _sprite;	
	
	protected bool _isPressed;
	//used for last swipe calculations
	private bool _startSwipe;
	/// <summary>
	/// Screen position where tracking began, compared with the end position by CheckSwipe.
	/// _startSwipe keeps it from being overwritten while tracking.
	/// </summary>
	private Vector3 _swipeStartPosition; 
	

	public float swipeDistance;
	public SwipeAxes swipeAxis;

	private OnSwipeDeletage _onSwipe;
	
	public OnSwipeDeletage OnSwipe
	{ 
		get{ return _onSwipe; } 
		set{ _onSwipe = value; }
	}
	
	#region sprite getter and setter	
	public BELVONIASprite Sprite
	{ 
		get{ return _sprite; } 
		set{ _sprite = value; }
	}	
	#endregion
	
	protected virtual void Awake()
	{
		if ( !_sprite )
		{
			_sprite = GetComponent<BELVONIASprite>(); 
		}		
	}
	
	public override void OnComponentUpdate ()
	{
		base.OnComponentUpdate ();
		
		if( IsDisable == false && _sprite)
		{
			if ( _isPressed == false )
			{
				_isPressed =  F2UUIUtils.IsScreenPressed() && _sprite.HitTest( F2UUIUtils.GetScreenMousePosition() );
				
				if ( _isPressed == true && !_startSwipe)
				{
					_startSwipe = true;
					_swipeStartPosition = F2UUIUtils.GetScreenMousePosition();
					Activate();
				}				
			}
			else
			{
				// While held, only the screen press matters here. Leaving the sprite is handled in
				// the held branch below.
				_isPressed = F2UUIUtils.IsScreenPressed();
				
				if( _isPressed == false )
				{
					if(_startSwipe)
					{
						if(CheckSwipe(F2UUIUtils.GetScreenMousePosition()))
						{
							OnSwipeEvent();
						}
						else
						{
							ResetSwipe();
						}
						_startSwipe = false;
					}
				}
				else
				{
					if (_startSwipe)
					{
						if(!_sprite.HitTest( F2UUIUtils.GetScreenMousePosition() ))
						{
							if(CheckSwipe(F2UUIUtils.GetScreenMousePosition()))
							{
								OnSwipeEvent();
							}
							else
							{
								ResetSwipe();
							}
							_startSwipe = false;
						}
					}
					else
					{
						// Pressed but not tracking: tracking restarts from the current position
						// once the pointer is over the sprite, without calling Activate again.
						if (_sprite.HitTest( F2UUIUtils.GetScreenMousePosition() ))
						{
							_startSwipe = true;
							_swipeStartPosition = F2UUIUtils.GetScreenMousePosition();
						}
					}
				}
			}		
		}
	}
	
	protected virtual void OnSwipeEvent()
	{
		if ( _onSwipe != null )
		{
			_onSwipe( this );
		}
		
		ResetSwipe();
	}
	
	/// <summary>
	/// Example with Horizontal and swipeDistance 100: start (10,50) and end (130,80) give delta 120
	/// &gt; 100 and cross travel 30 &lt; 60, so it counts as a swipe. Vertical tests only the Y
	/// travel. Both uses straight-line distance, and because swipeAux stays 0 there, its second
	/// test holds whenever swipeDistance is positive.
	/// </summary>
	protected virtual bool CheckSwipe(Vector3 pLastSwipePosition)
	{
		float swipeDelta = 0;
		float swipeAux = 0;
		bool result = false;
		
		switch (swipeAxis) 
		{
		case SwipeAxes.Horizontal:
			//calculamos variacion de x
			swipeDelta = Mathf.Abs(_swipeStartPosition.x - pLastSwipePosition.x);
			swipeAux = Mathf.Abs(_swipeStartPosition.y - pLastSwipePosition.y);
		
			Debug.Log("Distance: " + swipeDelta);
			if(swipeDelta > swipeDistance && swipeAux < swipeDistance * 0.6f)
 			{
				result = true;
			}
			
			break;
		case SwipeAxes.Vertical:
			//calculamos variacion de Y
			swipeDelta = Mathf.Abs(_swipeStartPosition.y - pLastSwipePosition.y);
			swipeAux = Mathf.Abs(_swipeStartPosition.x - pLastSwipePosition.x);
		
			if(swipeDelta > swipeDistance)
 			{
				result = true;
			}
			break;
			
		case SwipeAxes.Both:
			
			swipeDelta = Vector3.Distance(_swipeStartPosition, pLastSwipePosition);
			if(swipeDelta > swipeDistance && swipeAux < swipeDistance * 0.6f)
			{
				result = true;
			}
			
			break;
		}
		
		return result;
	}
	
	/// <summary>
	/// Clears the press and deactivates. Callers clear _startSwipe themselves after judging.
	/// </summary>
	protected virtual void ResetSwipe()
	{
		_isPressed = false;
		Deactivate();
	}
	
}
