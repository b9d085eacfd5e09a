/*
 * Scales this object once at Start so the background sprite covers the main camera's whole view,
 * keeping its aspect ratio.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUIResolutionController : MonoBehaviour
{
	public BELVONIASprite background;

	// Use this for initialization
	private void Start ()
	{
		if (background) {
			Vector2 leftBottom = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, 0.0f));
			Vector2 rightTop = Camera.main.ViewportToWorldPoint(new Vector3(1.0f, 1.0f));
			
			float worldLeftBorder = leftBottom.x;
			float worldBottomBorder = leftBottom.y;
			
			float worldRightBorder = rightTop.x;
			float worldTopBorder = rightTop.y;
			
			float worldWidth = worldRightBorder - worldLeftBorder;
			float worldHeight = worldTopBorder - worldBottomBorder;
				
			Bounds spriteBounds = background.GetWorldBounds();
			
			Debug.Log("worldWidth = "+worldWidth+" worldHeight = "+worldHeight);
			
			float requiredXScale = worldWidth / spriteBounds.size.x;
			float requiredYScale = worldHeight / spriteBounds.size.y;
			
			Debug.Log("requiredYScale = "+requiredYScale+" requiredXScale = "+requiredXScale);
			
			// Taking the larger ratio covers both axes and lets the other axis overflow. A 16×10
			// view and an 8×4 sprite give ratios 2 and 2.5, so 2.5 is used and an 8×4 sprite under
			// this transform grows to 20×10.
			float scale = Mathf.Max(requiredXScale, requiredYScale);
			
			Vector3 localScale = transform.localScale;
			
			localScale.x *= scale;
			localScale.y *= scale;
			
			transform.localScale = localScale;
		}
	}
}
