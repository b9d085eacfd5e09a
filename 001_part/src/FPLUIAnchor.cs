/*
 * Pins this object to an edge or corner of the main camera's view. The viewport corners (0,0) and
 * (1,1) are turned into world borders, and the transform is placed half the sprite's size in from
 * the chosen border, pushed further inward by anchorOffset. Placement runs once in Start, which
 * also runs in the editor. It runs again every frame only when isProblematicButton is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUIAnchor : BELVONIAAnimatedObject
{	
	public enum UIAnchor
	{
		None,
		Left,
		Right,
		Top,
		Bottom,
		LeftTop,
		LeftButtom,
		RightTop,
		RightButtom
	}

	[SerializeField]
	protected BELVONIASprite _sprite;
	
	// Anchor
	public UIAnchor anchor;
	public Vector2 anchorOffset;
	
	public bool isProblematicButton;
	
	#region Public methods
	// Use this for initialization
	protected virtual void Start ()
	{
		// Falls back to a sprite on the same object; with none, UpdateAnchor does nothing and the
		// object is never moved.
		if (_sprite == null)
		{
			_sprite = GetComponent<BELVONIASprite>();
		}
		
		UpdateAnchor ();
	}
	#endregion

	protected virtual void Update()
	{
		if(isProblematicButton)
		{
			UpdateAnchor();
		}
	}
	
	#region Private methods
	public void UpdateAnchor ()
	{
		if (_sprite && anchor != UIAnchor.None)
		{
			Bounds bounds = _sprite.GetWorldBounds ();
			Vector2 leftBottom = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, 0.0f));
			Vector2 rightTop = Camera.main.ViewportToWorldPoint(new Vector3(1.0f, 1.0f));
			
			float worldLeftBorder = leftBottom.x;
			float worldBottomBorder = leftBottom.y;
			float worldRightBorder = rightTop.x;
			float worldTopBorder = rightTop.y;		
			
			// The four tests are independent, so a corner anchor such as LeftTop moves both x and
			// y, while Left alone keeps the current y.
			if (anchor == UIAnchor.Left || anchor == UIAnchor.LeftButtom || anchor == UIAnchor.LeftTop)
			{
				AnchorLeft (worldLeftBorder, bounds.size.x);
			}
			
			if (anchor == UIAnchor.Right || anchor == UIAnchor.RightButtom || anchor == UIAnchor.RightTop)
			{
				AnchorRight (worldRightBorder, bounds.size.x);
			}
			
			if (anchor == UIAnchor.Top || anchor == UIAnchor.LeftTop || anchor == UIAnchor.RightTop)
			{
				AnchorTop (worldTopBorder, bounds.size.y);
			}
			
			if (anchor == UIAnchor.Bottom || anchor == UIAnchor.LeftButtom || anchor == UIAnchor.RightButtom)
			{
				AnchorBottom (worldBottomBorder, bounds.size.y);
			}
		}
	}
		
	private void AnchorLeft (float leftBorder, float width)
	{
		// Example: left border -5, sprite width 2 and offset 0.5 give x = -5 + 1 + 0.5 = -3.5. On
		// the right and top the offset is subtracted, so a positive offset moves inward on every
		// side.
		float leftPosition = leftBorder + width / 2 + anchorOffset.x;
		transform.position = new Vector3 (leftPosition, transform.position.y, transform.position.z);
	}
	
	private void AnchorRight (float rightBorder, float width)
	{
		float rightPosition = rightBorder - width / 2 - anchorOffset.x;
		transform.position = new Vector3 (rightPosition, transform.position.y, transform.position.z);
	}
	
	private void AnchorTop (float topBorder, float height)
	{
		float topPosition = topBorder - height / 2 - anchorOffset.y;
		transform.position = new Vector3 (transform.position.x, topPosition, transform.position.z);
	}
	
	private void AnchorBottom (float bottomBorder, float height)
	{
		float bottomPosition = bottomBorder + height / 2 + anchorOffset.y;
		transform.position = new Vector3 (transform.position.x, bottomPosition, transform.position.z);
	}
	#endregion
}
