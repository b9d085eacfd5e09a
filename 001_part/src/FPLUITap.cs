/*
 * Tap button driven by OnComponentUpdate. A press on the sprite activates it; a release over the
 * sprite raises OnTap, while a release elsewhere only deactivates. It also subscribes to the
 * navigator manager as a selectable component: Enter enlarges it and marks it selected,
 * HandleColor tints it brighter while selected, Exit shrinks it back, and Select fires OnTap.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUITap : FPLUIComponent, SelectableComponent
{
	public delegate void OnTapDelegate( FPLUITap sender );
	
	private const float INCREASE_SCALE_FACTOR = 1.1f;
	
	public bool thowEventOnPress;
	
	[SerializeField]
	protected BELVONIASprite _sprite;	
	
	protected bool _isPressed;
	private OnTapDelegate _onTap;
	
	private Color _previousColor;
	private Color _selectedColor;
	
	private bool _isSelected;
	private bool _wasSelected;
	private bool _wasDestroyed;

	#region events getter and setter
	public virtual OnTapDelegate OnTap
	{ 
		get{ return _onTap; } 
		set{ _onTap = value; }
	}
	#endregion
	#region sprite getter and setter	
	public virtual BELVONIASprite Sprite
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
	
	protected virtual void Start()
	{		
		_previousColor = Sprite.Color;
		// Captures the sprite color at Start as the unselected color, plus a copy 1.8 times
		// brighter for selection. For example, (0.5,0.5,0.5,1) gives (0.9,0.9,0.9,1.8).
		_selectedColor = Sprite.Color * 1.8f;
		SelectableComponentNavigatorManager.Instance.Subscribe( this );
	}
	
	protected override void OnDestroy()
	{
		// Set before unsubscribing, so IsDestroyed reports true from this point on.
		_wasDestroyed = true;
		SelectableComponentNavigatorManager.Instance.Unsubscribe( this );
		
		base.OnDestroy();
	}
	
	public override void OnComponentUpdate ()
	{
		base.OnComponentUpdate ();
		
		if( IsDisable == false && _sprite )
		{
			//previously the sprite was pressed
			if ( _isPressed == true )
			{
				// While held, only the press state is re-read. The release test below decides
				// between a tap and a cancel.
				_isPressed = F2UUIUtils.IsScreenPressed();
				
				//in case the sprite was released
				if( _isPressed == false )
				{
					if ( _sprite.HitTest( F2UUIUtils.GetScreenMousePosition() ) )
					{
						NotifyEvent( true );
					}
					else
					{
						Deactivate();
					}
				}

			}
			else
			{
				//check if the sprite is pressed
				_isPressed = F2UUIUtils.IsScreenPressed() && _sprite.HitTest( F2UUIUtils.GetScreenMousePosition() );
				
				if ( _isPressed == true )
				{
					Activate();
				}
			}
			
			// With thowEventOnPress set, OnTap fires on every update while the press is held, not
			// just once.
			if ( _isPressed && thowEventOnPress )
			{
				NotifyEvent( false );
			}
		}
		
		HandleColor();
	}
	
	/// <summary>
	/// Also clears _isPressed, so the next update starts from an unpressed state.
	/// </summary>
	public override void Deactivate ()
	{
		base.Deactivate ();
		_isPressed = false;
	}
	
	protected virtual void NotifyEvent( bool deactivate )
	{
		if ( deactivate )
		{
			Deactivate();
		}
		
		if ( _onTap != null )
		{
			_onTap( this );
		}
	}

	#region SelectableComponent implementation
	public long Id {get; set;}
	public Vector2 Center 
	{
		get
		{
			return Sprite.GetUnityScreenBounds().center;
		}	
	}
	public bool Visible 
	{
		get
		{
			return (gameObject != null) && Sprite!=null && gameObject.active && enabled;
		}
	}
	public bool IsDestroyed
	{
		get
		{
			return _wasDestroyed;
		}
	}
	public bool HasSelectedState
	{
		get
		{
			return false;
		}
	}
	
	public void Enter ()
	{
		// Enter multiplies and Exit divides by the same factor, so a matching pair restores the
		// scale. For example, 1 becomes 1.1 and then returns to 1.
		transform.localScale = transform.localScale * INCREASE_SCALE_FACTOR;
		
		_wasSelected = true;
		_isSelected = true;
	}
	
	public void Exit ()
	{
		_isSelected = false;
		transform.localScale = transform.localScale / INCREASE_SCALE_FACTOR;
	}
	
	public void Select()
	{
		// Checks the raw _isDisable field rather than the IsDisable property, then fires OnTap
		// without deactivating.
		if ( !_isDisable && enabled )
		{
			NotifyEvent( false );
		}
	}
	
	public void Deselect (){}
	
	public void OnKeyPressed (SelectableComponentNavigator.ComponentKey pKey){}

	#endregion
	
	/// <summary>
	/// Applies the selected tint while selected and not disabled. Otherwise it restores the
	/// captured color, but only after a first Enter, so a tap that was never selected keeps any
	/// color set elsewhere.
	/// </summary>
	private void HandleColor()
	{
		if ( _isSelected && !IsDisable )
		{
			if ( Sprite.Color != _selectedColor )
			{
				Sprite.Color = _selectedColor;
			}
		}
		else if ( Sprite.Color != _previousColor && _wasSelected )
		{
			Sprite.Color = _previousColor;
		}
	}
}
