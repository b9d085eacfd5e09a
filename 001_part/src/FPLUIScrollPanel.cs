using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stacks its scroll items top-down inside the hit area sprite, scrolls them vertically by
/// dragging inside it and hides the items whose centre lies outside it.
/// </summary>
public class FPLUIScrollPanel : MonoBehaviour
{
	private const string HIT_AREA_SPRITE_NAME = "hit_area";

	[SerializeField]
	protected BELVONIASprite _hitArea;

	/// <summary>
	/// World-space gap left between two items.
	/// </summary>
	public float itemSpacing = 0f;

	private List<FPLUIScrollItem> _scrollItems = new List<FPLUIScrollItem>();

	/// <summary>
	/// Distance from the top of the list to each item's centre, and the list's whole height.
	/// </summary>
	private List<float> _itemOffsets = new List<float>();
	private float _contentHeight;

	private float _scrollOffset;
	private bool _isDragging;
	private float _dragStartMouseY;
	private float _dragStartScrollOffset;

	public List<FPLUIScrollItem> ScrollItems
	{
		get { return _scrollItems; }
		set
		{
			_scrollItems = value;
			_itemOffsets.Clear();
			_contentHeight = 0f;
			foreach (FPLUIScrollItem item in _scrollItems)
			{
				float height = item.GetWorldBounds().size.y;
				_itemOffsets.Add(_contentHeight + height / 2f);
				_contentHeight += height + itemSpacing;
			}
			_contentHeight = Mathf.Max(0f, _contentHeight - itemSpacing);
			SetScrollOffset(0f);
		}
	}

	private float MaxScrollOffset
	{
		get { return Mathf.Max(0f, _contentHeight - _hitArea.GetWorldBounds().size.y); }
	}

	private void Awake()
	{
		if (!_hitArea)
		{
			_hitArea = transform.Find(HIT_AREA_SPRITE_NAME).GetComponent<BELVONIASprite>();
		}
	}

	private void Update()
	{
		bool pressed = F2UUIUtils.IsScreenPressed();
		if (!_isDragging && pressed && _hitArea.HitTest(F2UUIUtils.GetScreenMousePosition()))
		{
			_isDragging = true;
			_dragStartMouseY = FPLUIUtils.GetMousePosition().y;
			_dragStartScrollOffset = _scrollOffset;
		}
		else if (_isDragging && !pressed)
		{
			_isDragging = false;
		}

		if (_isDragging)
		{
			// Dragging up moves the list up, showing the items further down
			SetScrollOffset(_dragStartScrollOffset + FPLUIUtils.GetMousePosition().y - _dragStartMouseY);
		}
	}

	private void SetScrollOffset(float pOffset)
	{
		_scrollOffset = Mathf.Clamp(pOffset, 0f, MaxScrollOffset);

		Bounds view = _hitArea.GetWorldBounds();
		float top = FPLUIUtils.GetMaxY(view);
		for (int i = 0; i < _scrollItems.Count; i++)
		{
			Transform itemTransform = _scrollItems[i].transform;
			float y = top - _itemOffsets[i] + _scrollOffset;
			itemTransform.position = new Vector3(itemTransform.position.x, y, itemTransform.position.z);
			_scrollItems[i].IsVisible = y <= top && y >= FPLUIUtils.GetMinY(view);
		}
	}
}
