/*
 * Moves its object with the pointer while the screen is pressed. A press that hits the sprite, or
 * any press when checkForTouch is off, starts a drag; releasing ends it, and on each frame in
 * between the object follows the pointer using one of two drag types. Dragging claims the shared
 * FPLUIComponent active slot, so other components report IsDisable until the drag ends. Callbacks
 * fire on start, on each moved frame and on completion, and ResetPosition returns the object to
 * the position recorded in Start.
 */
using UnityEngine;

/// <summary>
/// Draggable component of the GUI
/// </summary>
[ExecuteInEditMode]
public class FPLUIDraggable : FPLUIComponent
{
	public enum DragTypes
	{
		DragFromCenter, 
		DragFromInitialMousePosition
	}

	// Delegate to notify when the dragging is finished
	public delegate void OnDragDelegate (FPLUIDraggable sender);

	// Dragging type
	public DragTypes dragType;
	
	// Flag use to check if the Mouse Button is still pressed
	private bool _isMouseDragging;

	// Initial position of the Dragging Object
	private Vector3 _initialPosition;

	private Vector3 _initialDraggingPosition;
	private Vector3 _initialDraggingMousePosition;

	[SerializeField]
	protected BELVONIASprite _sprite;

	private OnDragDelegate _onDragComplete;

	private OnDragDelegate _onDragStarted;

	private OnDragDelegate _onDragUpdated;

	public bool checkForTouch = true;

	public BELVONIASprite Sprite {
		get {
			return _sprite;
		}
		set {
			_sprite = value;
		}
	}
	
	public Vector3 InitialPosition {
		get {
			return _initialPosition;
		}
		set {
			_initialPosition = value;
		}
	}
	
	public Vector3 InitialDraggingPosition {
		get {
			return _initialDraggingPosition;
		}
		set {
			_initialDraggingPosition = value;
		}
	}
	
	public OnDragDelegate OnDragComplete {
		get {
			return _onDragComplete;
		}
		set {
			_onDragComplete = value;
		}
	}
	
	public OnDragDelegate OnDragUpdated {
		get {
			return _onDragUpdated;
		}
		set {
			_onDragUpdated = value;
		}
	}
	
	public OnDragDelegate OnDragStarted {
		get {
			return _onDragStarted;
		}
		set {
			_onDragStarted = value;
		}
	}

	protected virtual void Awake() {
		if (!_sprite) {
			_sprite = GetComponent<BELVONIASprite>();
		}
	}

	// Use this for initialization
	protected virtual void Start ()
	{
		_initialPosition = transform.position;
	}
	
	public override void OnComponentUpdate () 	{
		base.OnComponentUpdate ();

		if (!IsDisable) {
			UpdateDragging ();
		}
	}

	protected virtual void UpdateDragging() {
		//Check if the Mouse Button has been pressed
		if (!_isMouseDragging && F2UUIUtils.IsScreenPressed ()) {
			// Hit testing uses the screen pointer position, while movement below uses
			// FPLUIUtils.GetMousePosition, whose x and y are written straight into the world
			// position.
			if (!checkForTouch || _sprite.HitTest (F2UUIUtils.GetScreenMousePosition ())) {
				StartDragging ();
			}
		}

		// Checked before the move, so on the release frame the object is not moved and
		// OnDragUpdated does not fire.
		if (_isMouseDragging && !F2UUIUtils.IsScreenPressed ()) {
			EndDragging ();
		}


		// Drag is active
		//
		if (_isMouseDragging) {
			switch (dragType) {
			case DragTypes.DragFromCenter:
				Vector2 mousePosition = FPLUIUtils.GetMousePosition ();
				transform.position = new Vector3 (mousePosition.x, mousePosition.y, transform.position.z);
				break;

			case DragTypes.DragFromInitialMousePosition:
				Vector2 mousePosition2 = FPLUIUtils.GetMousePosition ();
				// Keeps the grab offset. An object starting at (2,3) with the pointer at (1,1),
				// after the pointer moves to (4,2), gets delta (3,1) and position (5,4). z stays
				// put as long as the object's z is unchanged.
				Vector3 delta = new Vector3 (mousePosition2.x, mousePosition2.y, transform.position.z) - _initialDraggingMousePosition;
				
				transform.position = _initialDraggingPosition + delta;
				break;
			}

			if (_onDragUpdated != null) {
				_onDragUpdated (this);
			}
		}
	}

	protected virtual void StartDragging ()
	{
		_isMouseDragging = true;
		
		// Store the initial dragging position and the object initial position
		_initialDraggingPosition = transform.position;

		Vector2 mousePosition = FPLUIUtils.GetMousePosition ();
		_initialDraggingMousePosition = new Vector3 (mousePosition.x, mousePosition.y, transform.position.z);
		
		Activate ();
		
		if (_onDragStarted != null) {
			_onDragStarted (this);
		}
	}
	
	protected virtual void EndDragging ()
	{
		_isMouseDragging = false;
		
		Deactivate ();
		
		// Notify Callback
		if (_onDragComplete != null) {
			_onDragComplete (this);
		}
	}

	public virtual void ResetPosition() {
		transform.position = _initialPosition;
	}
}
