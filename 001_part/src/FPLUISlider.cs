/*
 * Slider whose thumb follows a press that starts inside the hit area and stays clamped to that
 * area, inset by half the thumb's size. SetScrollPosition keeps the thumb position and
 * ScrollPercentage in step, pushes the value into any attached horizontal or vertical scrollable,
 * and fires OnSliderScroll. Dragging claims the shared FPLUIComponent active slot. The slider also
 * registers with the selectable-component navigator, shows a glow on enter, and answers key
 * presses by stepping its value.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class FPLUISlider : FPLUIComponent, SelectableComponent
{
	#region Private consts
	private const string HIT_AREA_SPRITE_NAME = "hit_area";
	private const string SCROLL_SPRITE_NAME = "scroll_sprite";
	private const string DISABLED_LABEL_NAME = "disabled";
	private const string IDLE_LABEL_NAME = "idle";
	private const string SCROLLING_LABEL_NAME = "scrolling";
	private const float INCREASE_SCALE_FACTOR = 1.2f;
    private const float INCREMENT_SPEED = 3f;
	#endregion
	
	#region Public Enums
	
	public enum Orientation {
		Vertical,
		Horizontal
	}
	#endregion
	
	#region Public delegates
	
	public delegate void OnSliderScrollDelegate (FPLUISlider sender);
	#endregion
	
	#region Private vars
	
	[SerializeField]
	protected float _scrollPercentage = 0.5f;
	
	public Orientation orientation;
	
	private bool _isDragging;

	[SerializeField]
	protected BELVONIASprite _hitArea;
	
	[SerializeField]
	protected BELVONIASprite _scrollSprite;

	[SerializeField]
	protected BELVONIAAnimatedSprite _scrollAnimatedSprite;
	
	[SerializeField]
	protected BELVONIAAnimatedSprite _animatedSprite;
	
	private OnSliderScrollDelegate _onSliderScroll;

	private FPLIVerticalScrollable _verticalScrollable;

	private FPLIHorizontalScrollable _horizontalScrollable;

	private bool _wasDestroyed = false;

	#endregion
	
	#region Getters/setters
	
	public OnSliderScrollDelegate OnSliderScroll {
		get {
			return _onSliderScroll;
		}
		set {
			_onSliderScroll = value;
		}
	}

	public float ScrollPercentage {
		get {
			return _scrollPercentage;
		}
		set {
			Vector3 scrollPosition = _scrollAnimatedSprite.transform.position;

			switch (orientation) {
				case Orientation.Vertical :
					// Mathf.Lerp clamps its factor to 0–1, so values outside that range pin the
					// thumb to one end.
					scrollPosition.y = Mathf.Lerp(GetMinY(), GetMaxY(), value);
					break;
				case Orientation.Horizontal :
					scrollPosition.x = Mathf.Lerp(GetMinX(), GetMaxX(), value);
					break;
			}
			
			SetScrollPosition(scrollPosition);
		}
	}
	
	public override bool IsDisable {
		get {
			return base.IsDisable;
		}
		set {
			if (_isDisable != value) {
				// Unlike the base setter, this one only swaps between the disabled and idle
				// animations when the value changes, and it does not deactivate an active slider.
				_animatedSprite.GotoAndPlay(value ? DISABLED_LABEL_NAME : IDLE_LABEL_NAME);
				_isDisable = value;
			}
		}
	}

	public FPLIVerticalScrollable VerticalScrollable {
		get {
			return _verticalScrollable;
		}
		set {
			_verticalScrollable = value;
			
			if (value != null && value.IsVerticalScrollEnabled) {
				// Vertical values are inverted because slider 0 is the bottom of the track.
				// Setting the percentage also writes it back to the scrollable through
				// UpdateScrollable.
				ScrollPercentage = 1.0f - value.VerticalScrollPercentage;
			}
		}
	}
	
	public FPLIHorizontalScrollable HorizontalScrollable {
		get {
			return _horizontalScrollable;
		}
		set {
			_horizontalScrollable = value;
			
			if (value != null && value.IsHorizontalScrollEnabled) {
				ScrollPercentage = value.HorizontalScrollPercentage;
			}
		}
	}
	
	#endregion
	
	#region Public methods

	protected virtual void Awake()
	{
		if (!_animatedSprite)
		{
			_animatedSprite = GetComponent<BELVONIAAnimatedSprite>();
		}
		
		if (_animatedSprite && !_hitArea) {
			// Missing references are found by child name under the slider's animated sprite, and
			// then the thumb sprite is taken from under the scroll sprite.
			_hitArea = (BELVONIASprite)_animatedSprite.GetChildByName(HIT_AREA_SPRITE_NAME);
		}
		
		if (_animatedSprite && !_scrollAnimatedSprite) {
			_scrollAnimatedSprite = (BELVONIAAnimatedSprite)_animatedSprite.GetChildByName(SCROLL_SPRITE_NAME);
		}

		if (_scrollAnimatedSprite && !_scrollSprite) {
			_scrollSprite = _scrollAnimatedSprite.GetComponentInChildren<BELVONIASprite>();
		}

		if (_scrollAnimatedSprite) {
			_scrollAnimatedSprite.IsPositionUpdateDisabled = true;
		}

		SelectableComponentNavigatorManager.Instance.Subscribe(this);
	}

	protected override void OnDestroy()
	{
		// Set before unsubscribing so IsDestroyed already reports true.
		_wasDestroyed = true;

		SelectableComponentNavigatorManager.Instance.Unsubscribe(this);
		base.OnDestroy();
	}
	
	#endregion
	public override void OnComponentUpdate () {
		base.OnComponentUpdate ();
		
		if (!IsDisable) {
			
			// Once started, a drag lasts while the screen stays pressed, even if the pointer
			// leaves the hit area; release gives up the active slot.
			if (_isDragging) {
				_isDragging = F2UUIUtils.IsScreenPressed();
				
				if (!_isDragging) {
					Deactivate ();
				}
			}
			else {
				// A drag only starts from a press that lands in the hit area.
				_isDragging = F2UUIUtils.IsScreenPressed() && _hitArea.HitTest(F2UUIUtils.GetScreenMousePosition()); 
				
				if (_isDragging) {
					Activate ();
				}
			}
			
			if (_isDragging) {
				SetScrollPosition ((Vector3)FPLUIUtils.GetMousePosition ());
			}
		}
	}
	
	private void SetScrollPosition (Vector3 position) {
		// Both axes are clamped, but only the one matching the orientation is used; the other
		// keeps the thumb's current value.
		float clampedXPosition = Mathf.Min (Mathf.Max(position.x, GetMinX()), GetMaxX());
		float clampedYPosition = Mathf.Min (Mathf.Max(position.y, GetMinY()), GetMaxY());
		
		position = orientation == Orientation.Vertical ? 
				    new Vector3 (_scrollAnimatedSprite.transform.position.x,
				    	clampedYPosition,
				    	_scrollAnimatedSprite.transform.position.z) :
				    new Vector3 (clampedXPosition,
				    	_scrollAnimatedSprite.transform.position.y,
				    	_scrollAnimatedSprite.transform.position.z);
		
		_scrollAnimatedSprite.transform.position = position;
		
		// Example: a hit area spanning x 0 to 10 with a thumb 2 wide gives a track of 1 to 9, so a
		// clamped x of 5 yields (5 − 1) / 8 = 0.5.
		_scrollPercentage = orientation == Orientation.Vertical ? (position.y - GetMinY ()) / (GetMaxY () - GetMinY ()) : (position.x - GetMinX ()) / (GetMaxX () -GetMinX ());
		
		UpdateScrollable();
		
		if (_onSliderScroll != null) {
			_onSliderScroll (this);		
		}
	}
	
	private void UpdateScrollable() {
		if(_horizontalScrollable != null && _horizontalScrollable.IsHorizontalScrollEnabled) {	
			_horizontalScrollable.HorizontalScrollPercentage = _scrollPercentage;
		}
		
		if(_verticalScrollable != null && _verticalScrollable.IsVerticalScrollEnabled) {	
			// Inverted so the top of a vertical slider maps to scrollable value 0.
			_verticalScrollable.VerticalScrollPercentage = 1.0f - _scrollPercentage;
		}
	}
	
	public override void Activate ()
	{
		base.Activate ();
	}

	public override void Deactivate ()
	{
		base.Deactivate ();
	}

	#region Private methods

	private float GetMaxX () {
		Bounds scrollBounds = _scrollSprite.GetWorldBounds ();
		// Track ends are the hit area edges pulled in by half the thumb's size, so a thumb centred
		// on its position stays inside the hit area.
		return FPLUIUtils.GetMaxX (_hitArea.GetWorldBounds ()) - scrollBounds.size.x / 2.0f;
	}
	
	private float GetMaxY () {
		Bounds scrollBounds = _scrollSprite.GetWorldBounds ();
		return FPLUIUtils.GetMaxY (_hitArea.GetWorldBounds ()) - scrollBounds.size.y / 2.0f;
	}
	
	private float GetMinX () {
		Bounds scrollBounds = _scrollSprite.GetWorldBounds ();

		return FPLUIUtils.GetMinX (_hitArea.GetWorldBounds ()) + scrollBounds.size.x / 2.0f;

	}
	
	private float GetMinY () {
		Bounds scrollBounds = _scrollSprite.GetWorldBounds ();
		return FPLUIUtils.GetMinY (_hitArea.GetWorldBounds ()) + scrollBounds.size.y / 2.0f;
	}
	
	#endregion


	#region SelectableComponent implementation

	public long Id {
		get;
		set;
	}

	public Vector2 Center {
		get {
			// Navigator position is the centre of the hit area in screen space.
			return _hitArea.GetUnityScreenBounds().center;
		}
	}
	
	public bool Visible {
		get {
			return this.gameObject != null && _hitArea != null && this.gameObject.active && this.enabled;
		}
	}

	public bool HasSelectedState {
		get {
			return true;
		}
	}
	
	public bool IsDestroyed {
		get {
			return _wasDestroyed;
		}
	}
	
	public void Enter () {
		_scrollAnimatedSprite.GotoAndPlay("glow");
	}

	public void Exit () {
		_scrollAnimatedSprite.GotoAndPlay(IDLE_LABEL_NAME);
	}

	public void Select () {

	}

	public void Deselect () {

	}

    public void OnKeyPressed(SelectableComponentNavigator.ComponentKey pKey)
    {
        if(!IsDisable && this.enabled) {
            // Steps scale with frame time, and 0.05 is used when deltaTime is 0.001 or less, as
            // when time is paused. At 60 fps one press moves about 3 × 0.0167 ≈ 0.05; with the
            // fallback it moves 0.15.
            var increment = Time.deltaTime <= 0.001f ? 0.05f : Time.deltaTime;

            // Right and up raise the value and left and down lower it; keys across the orientation
            // are ignored.
            if(orientation == Orientation.Horizontal) {
                if(pKey == SelectableComponentNavigator.ComponentKey.KEY_RIGHT) {
                    this.ScrollPercentage += INCREMENT_SPEED*increment;
                } else if(pKey == SelectableComponentNavigator.ComponentKey.KEY_LEFT) {
                    this.ScrollPercentage -= INCREMENT_SPEED*increment;
                }
            } else if(orientation == Orientation.Vertical) {
                if(pKey == SelectableComponentNavigator.ComponentKey.KEY_UP) {
                    this.ScrollPercentage += INCREMENT_SPEED*increment;
                } else if(pKey == SelectableComponentNavigator.ComponentKey.KEY_DOWN) {
                    this.ScrollPercentage -= INCREMENT_SPEED*increment;
                }
            }
        }
    }

	#endregion
}
