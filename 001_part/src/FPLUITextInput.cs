/*
 * Text input drawn with Unity's immediate-mode GUI over a sprite. Each OnComponentGUI call
 * converts the sprite's world bounds into a screen rect and draws a text field, text area or
 * password field there. The drawn result is written back through Text, which fires OnTextChanged
 * only when the string actually changes. A custom GUISkin is built in Awake only when cursorColor
 * is not white, and it is applied just for the duration of the draw.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUITextInput : FPLUIComponent
{
	public delegate void OnTextChangedDelegate( FPLUITextInput sender );

	public enum Types
	{ 
		TextField,
		TextArea,
		PassWordField
	}
	
	public Types inputType;
	
	[SerializeField]
	protected BELVONIASprite _sprite;
	
	public int maxLength = 100;
	
	public string charMask = "*";
		
	private OnTextChangedDelegate _onTextChanged;
	
	[SerializeField]
	protected string _text = "Enter text here";
	
	public GUIStyle style = new GUIStyle();
	
	public Color cursorColor = Color.white;
	
	private GUISkin _guiSkin; 
		
	public OnTextChangedDelegate OnTextChanged
	{ 
		get { return _onTextChanged; } 
		set { _onTextChanged = value; }
	}
	
	public BELVONIASprite Sprite
	{ 
		get { return _sprite; } 
		set { _sprite = value; }
	}
	
	public string Text
	{ 
		get { return _text; } 
		set 
		{ 
			if ( _text != value )
			{
				_text = value;
				if ( _onTextChanged != null ) 
				{
					_onTextChanged( this );
				}
			}
		}
	}
	
	/// <summary>
	/// Disabled either by its own flag, or by the shared all-components switch unless
	/// ignoreAllComponentsDisable is set.
	/// </summary>
	public override bool IsDisable 
	{
		get { 
			return _isDisable || ( FPLUIComponent._areAllComponentsDisabled && !ignoreAllComponentsDisable ); 
		}

		set { _isDisable = value; }
	}
	
	
	private void Awake()
	{
		if ( !_sprite )
		{
			_sprite = GetComponent<BELVONIASprite>();
		}
		
		//set a new gui skin if cursororcolor is different from white
		if ( cursorColor != Color.white )
		{
			// Created once. Its only setting is the cursor color, and it is applied only while
			// this field is drawn.
			_guiSkin = ScriptableObject.CreateInstance<GUISkin>();
			_guiSkin.settings.cursorColor = cursorColor;
		}
	}
	

	public override void OnComponentGUI()
	{
		// Nothing is drawn while the input is disabled or while the sprite has no texture.
		if ( IsDisable == false && _sprite.Texture != null )
		{
			//calculate rect
			Bounds localBoundaries = _sprite.GetLocalBounds();
			Vector3 scale = localBoundaries.size;
			
			scale.Scale( _sprite.transform.lossyScale );
			
			// Top-left corner in world space: x minus half the width, y plus half the height. For
			// example, center (2,1) with size (4,2) gives (0,2).
			Vector2 position = new Vector2( _sprite.transform.position.x - scale.x/2, _sprite.transform.position.y + scale.y /2 );
			Vector3 screenPosition = FPLUIUtils.WorldPointToScreenPoint( position );
			Vector3 screenSize = FPLUIUtils.WorldSizeToScreenSize( scale );
			Rect rect = new Rect( screenPosition.x, screenPosition.y, screenSize.x, screenSize.y );
			
			//set skin
			if ( _guiSkin != null )
				GUI.skin = _guiSkin;
			
			//render gui 
			switch ( inputType )
			{
			case Types.TextField:
				Text = GUI.TextField( rect, _text, maxLength, style );
				break;
				
			case Types.TextArea:
				Text = GUI.TextArea( rect, _text, maxLength, style );
				break;
				
			case Types.PassWordField:
				// Uses the first character of charMask as the mask, or '*' when charMask is empty.
				Text = GUI.PasswordField( rect, _text, (charMask.Length>0)?charMask[0]:'*', maxLength, style);
				break;
			}
			
			//rement skin the skin or else the gui will not be render on the canvas ( javascript assets )
			if ( GUI.skin != null )
				GUI.skin = null;
		}
	}
	
}
