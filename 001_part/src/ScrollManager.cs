/*
 * Horizontal carousel of frame items swiped inside dragArea. Items sit itemsDistance apart and are
 * scaled by their distance from referencePoint. Dragging shifts every item by the mouse delta; on
 * release a fast flick glides with decaying speed, then CheckFramesPosition parents the items to
 * itemsContainer, which Update eases onto the reference point so the hit frame settles there.
 * Items go back under this transform when a snap finishes or a new drag starts, and the first or
 * last item is clamped to the reference at either end.
 */
using UnityEngine;

public class ScrollManager : MonoBehaviour {
	public Transform[] items;
	public GameObject dragObject;
	public GameObject referencePoint;
	public BELVONIASprite dragArea;
	
	private bool _isDragging;
	private Vector2 _startDragPosition;
	private Vector2 _lastPosition;
	private bool _isItemsLoaded;
	private bool _isMoving;
	private Vector2 _endDragPosition;
	private Vector2 _startDragPositionForVelocity;
	private float _velocity;
	private bool _isMovingWithVelocity;
	private float _startTime;
	private float _endTime;
	private int _currentHit;
	public Transform itemsContainer;
	
	private float itemsDistance = .3f; //The actual distance between items
	private float _inertiaDuration = .8f; //Duration of Velocity effect
	private bool _moveWithLerp;
	
	/// <summary>
	/// Always allocates 10 slots and copies pItems into them in order; more than 10 items throws.
	/// Nothing in Update runs until this sets _isItemsLoaded.
	/// </summary>
	public void SetItemsScroll(FrameScoreManager[] pItems){
		items = new Transform[10];
		for(int i = 0; i < pItems.Length; i++){
			items[i] = pItems[i].transform;
		}
		dragObject = items[0].gameObject;
		
		OrderItems();
		
		foreach(Transform item in items){
			CalculateScale(item);
		}
		
		_isItemsLoaded = true;
	}
	
	private void Update(){
		
		// Leaving the drag area while dragging ends the drag as a release would.
		if(_isDragging == true && !dragArea.HitTest(Input.mousePosition)){
			_isDragging = false;
			_endDragPosition = FPLUIUtils.GetMousePosition();
			_endTime = Time.time;
			_isMovingWithVelocity = true;
			// Speed is horizontal travel per second; 0.6 units in 0.2 s gives 3, and equal times
			// give 0 to avoid dividing by zero.
			_velocity = _endTime != _startTime ? Mathf.Abs(_startDragPositionForVelocity.x - _endDragPosition.x) / Mathf.Abs(_endTime - _startTime) : 0f;
			// On the release frame Time.time equals _endTime, so t is 0 and this tests the raw
			// speed: below 0.9 the items snap at once instead of gliding.
			if(Mathf.Lerp(_velocity, 0, (Time.time - _endTime) / _inertiaDuration) < .9f){
				_isMovingWithVelocity = false;
				_isMoving = true;
				CheckFramesPosition();
			}
		}
		
		if(_isItemsLoaded == true && dragArea.HitTest(Input.mousePosition)){
			if(Input.GetMouseButtonDown(0)){
				foreach(Transform item in items){
					// Items leave the container so that dragging moves them directly and not
					// through it.
					item.parent = transform;
				}
				iTween.Stop();
				_startDragPosition = FPLUIUtils.GetMousePosition();
				_isDragging = true;
				_startDragPositionForVelocity = FPLUIUtils.GetMousePosition();
				_isMovingWithVelocity = false;
				_startTime = Time.time;
				_moveWithLerp = false;
			}
			
			if(Input.GetMouseButtonUp(0)){
				_isDragging = false;
				_endDragPosition = FPLUIUtils.GetMousePosition();
				_endTime = Time.time;
				_isMovingWithVelocity = true;
				_velocity = _endTime != _startTime ? Mathf.Abs(_startDragPositionForVelocity.x - _endDragPosition.x) / Mathf.Abs(_endTime - _startTime) : 0f;
				if(Mathf.Lerp(_velocity, 0, (Time.time - _endTime) / _inertiaDuration) < .9f){
					_isMovingWithVelocity = false;
					_isMoving = true;
					CheckFramesPosition();
				}
			}
			
			if(_isDragging == true){
				// Only the mouse x is used; y and z come from dragObject so items stay on their
				// row.
				_lastPosition = new Vector3(FPLUIUtils.GetMousePosition().x,dragObject.transform.position.y, dragObject.transform.position.z);
				moveAllItems(_lastPosition);
			}
		}
		
		if(_isMovingWithVelocity == true){
			if(_velocity != 0){
				// Lerp clamps t at 1, so speed reaches 0 at 0.8 s; with t compared against 0.8,
				// speed is zeroed once 0.64 s have passed, and the next frame snaps.
				float t = (Time.time - _endTime) / _inertiaDuration;
				float value = Mathf.Lerp(_velocity, 0, t);
				moveAllItemsWithVelocity(value * Time.deltaTime / 2);
				if(t >= _inertiaDuration){
					_velocity = 0f;
				}
			}else{
				_isMovingWithVelocity = false;
				CheckFramesPosition();
			}
		}
		
		if(_isItemsLoaded == true){
			if(items[items.Length - 1] != null){
				// The last item passing left of the reference means scrolling past the end, so it
				// is pinned there and the rest respaced.
				if(items[items.Length - 1].position.x < referencePoint.transform.position.x){
					_isDragging = false;
					StopItems(true);
				}
			}
		}
		
		if(_isItemsLoaded == true){
			if(items[0] != null){
				if(items[0].position.x > referencePoint.transform.position.x){
					_isDragging = false;
					StopItems(false);
				}
			}
		}
		
		if(_isMoving == true){
			foreach(Transform item in items){
				CalculateScale(item);
			}
		}
		
		if(_moveWithLerp == true){
			// Each frame closes 10% of the remaining gap, e.g. 0.3 becomes 0.27; within 0.01 the
			// snap ends and items are detached.
			itemsContainer.transform.position = Vector3.Lerp(itemsContainer.transform.position, new Vector3(referencePoint.transform.position.x,
					itemsContainer.transform.position.y,
					itemsContainer.transform.position.z), .1f);
			if(Mathf.Abs(itemsContainer.transform.position.x - referencePoint.transform.position.x) < 0.01f){
				_moveWithLerp = false;
				_isMoving = false;
				for(int i = 0; i < items.Length; i++){
					items[i].parent = transform;
				}
			}
		}
		
	}
	
	private void moveAllItems(Vector3 pPosition){
		// The start point is refreshed after each move, so the offset is the mouse travel since
		// the last frame.
		float offset = pPosition.x - _startDragPosition.x;
		foreach(Transform item in items){
			item.transform.position = new Vector3(item.transform.position.x + offset,
					item.transform.position.y,
					item.transform.position.z);
			CalculateScale(item);
		}
		_startDragPosition = FPLUIUtils.GetMousePosition();
	}
	
	private void moveAllItemsWithVelocity(float offset){
		foreach(Transform item in items){
			// Direction comes from the whole drag: a drag ending right of its start keeps items
			// moving right.
			if(_startDragPositionForVelocity.x - FPLUIUtils.GetMousePosition().x < 0){
				item.transform.position = new Vector3(item.transform.position.x + offset,
					item.transform.position.y,
					item.transform.position.z);
				CalculateScale(item);
			}else{
				item.transform.position = new Vector3(item.transform.position.x - offset,
					item.transform.position.y,
					item.transform.position.z);
				CalculateScale(item);
			}
		}
	}
	
	public void ResetScales(){
		foreach(Transform item in items){
			CalculateScale(item);
		}
	}
	
	private void CalculateScale(Transform item){
		if(item){
			var itemX = item.position.x;
			var distance = Mathf.Abs(itemX - referencePoint.transform.position.x);
			var value = 0f;		
			// Scale is 1 minus twice the distance: 0.1 away gives 0.8, a neighbour at 0.3 gives
			// 0.4, and beyond 0.5 it is 0 and the item is deactivated.
			value =  1- (distance*2);
			if(value < 0){
				value = 0;
				item.gameObject.SetActiveRecursively(false);
			}else{
				item.gameObject.SetActiveRecursively(true);
			}
			item.localScale = new Vector3(value,value,item.localScale.z);
		}
	}
	
	private void OrderItems(){
		// items[0] keeps its place; each later item sits itemsDistance to the right of the one
		// before it.
		for(int i = 0; i < items.Length; i++){
			if(i != 0){
				items[i].position = new Vector3(items[i - 1].position.x + itemsDistance,
					items[i].position.y,
					items[i].position.z);
			}
		}
	}
	
	private void StopItems(bool isFinalScroll){
		// One end is pinned to the reference and the other items are respaced outward from it.
		if(isFinalScroll){
			items[items.Length - 1].position = new Vector3(referencePoint.transform.position.x,
					items[items.Length - 1].position.y,
					items[items.Length - 1].position.z);
			
				for(int i = items.Length - 1 ; i >= 0; i--){
					if(i != items.Length - 1){
						items[i].position = new Vector3(items[i + 1].position.x - itemsDistance,
						items[i].position.y,
						items[i].position.z);
					}
				}
		}else{
			items[0].position = new Vector3(referencePoint.transform.position.x,
					items[0].position.y,
					items[0].position.z);
				for(int i = 0 ; i < items.Length; i++){
					if(i != 0){
						items[i].position = new Vector3(items[i - 1].position.x + itemsDistance,
						items[i].position.y,
						items[i].position.z);
					}
				}	
		}
	}
	
	private void CheckFramesPosition(){
		for(int i = 0; i < items.Length; i++){
			// The last hit wins; with no hit, _currentHit keeps its earlier value, starting at 0.
			if(referencePoint.GetComponent<BELVONIASprite>().HitTest(items[i].FindChild("main_container").GetComponent<BELVONIASprite>()) == true){
				_currentHit = i;
			}
		}
		// The container is placed on the chosen item before parenting, so moving it to the
		// reference centres that item.
		itemsContainer.position = items[_currentHit].transform.position;

		for(int i = 0; i < items.Length; i++){
				items[i].parent = itemsContainer;
		}
				
		_moveWithLerp = true;
		_isMoving = true;
	}
	
	public void MoveToCurrentFrame(int pCurrentFrame){
		// Frame 10 maps to index 9, the last slot.
		if(pCurrentFrame == 10){
			pCurrentFrame = 9;
		}
		
		itemsContainer.position = items[pCurrentFrame].transform.position;

		for(int i = 0; i < items.Length; i++){
				items[i].parent = itemsContainer;
		}
				
		_moveWithLerp = true;
		_isMoving = true;
	}
	
	public void ResetItems(){
		for(int i = 0; i < items.Length; i++){
				// Detaches every item from the container so later moves do not carry them.
				items[i].parent = transform;
		}
	}
}
