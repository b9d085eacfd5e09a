/*
 * Scroll-list item that finds its hit-area sprite by child name when none is assigned. It exposes
 * visibility through the game object's active flag and reports that sprite's world bounds.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUIScrollItem : MonoBehaviour
{
	private const string HIT_AREA_SPRITE_NAME = "hit_area";
	
	[SerializeField]
	protected BELVONIASprite _sprite;
	
	#region Getters and setters
	public virtual bool IsVisible 
	{
		set{
			gameObject.SetActiveRecursively( value );
		}
		get{
			return gameObject.active;
		}
	}
	#endregion
	
	private void Awake()
	{
		if ( !_sprite )
		{
			Transform spriteTransform = transform.Find( HIT_AREA_SPRITE_NAME );
			
			if ( spriteTransform )
			{
				_sprite = spriteTransform.GetComponent<BELVONIASprite>();
			}
		}
	}
	
	/// <summary>
	/// Activates the whole hierarchy first, so measuring an inactive item leaves it active as a
	/// side effect.
	/// </summary>
	public virtual Bounds GetWorldBounds()
	{
		//enaable if we are going to use 
		if ( !gameObject.active )
		{
			gameObject.SetActiveRecursively( true );
		}
		
		return _sprite.GetWorldBounds();
	}
}
