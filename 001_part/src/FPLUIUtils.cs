/*
 * Static helpers shared by the UI components. They convert between screen and world coordinates
 * through Camera.main and give min/max edges of Bounds. Factories create sprite and
 * animated-sprite objects at a fixed depth, plus a text object. The LoadDynamicScene overloads
 * replace a container's children with a newly loaded animated sprite after releasing all textures
 * and fonts. Helpers that use Camera.main throw when the scene has no main camera.
 */
using UnityEngine;
using System;

public class FPLUIUtils
{
	
	#region constants

	private const float SCREEN_TO_WORLD = 0.003125f;

	public const float DEFAULT_OBJECTS_Z = -1.1234567f;
	
	#endregion
	
	#region members

	private  static System.Type[] BELVONIA_TEXT_COMPONENTS = new System.Type[]{ typeof(MeshRenderer), typeof(TextMesh) };
	private  static System.Type[] BELVONIA_ANIMATED_SPRITE_COMPONENTS = new System.Type[]{ typeof(BELVONIAAnimatedSprite) };
	private  static System.Type[] BELVONIA_SPRITE_COMPONENTS = new System.Type[]{ typeof(BELVONIASprite) };
	
	#endregion
	
	#region public methods
	
	public static Vector2 ScreenPositionToWorldPosition( Vector2 screenPosition )
	{
		// Scales both axes by SCREEN_TO_WORLD. For example, screen (640,320) becomes world (2,1).
		return new Vector2( screenPosition.x * SCREEN_TO_WORLD, screenPosition.y * SCREEN_TO_WORLD  );
	}
	
	
	public static Vector2 WorldPointToScreenPoint( Vector2 worldPoint )
	{
		// Y is negated and z set to 0 before projection, so a world point (1,2) is projected as
		// (1,-2,0).
		Vector3 worldPointES = new Vector3( worldPoint.x, -worldPoint.y, 0 );
		
		return (Vector2)Camera.main.WorldToScreenPoint( worldPointES );
	}

	
	public static Vector2 WorldSizeToScreenSize( Vector2 worldSize )
	{
		// Projects the size as if it were a point, then subtracts half the screen with integer
		// division. The result is a pixel size only when the world origin projects to the screen
		// center. For example, on an 800x600 screen a size projecting to (500,400) gives
		// (100,100).
		Vector3 screenSize = Camera.main.WorldToScreenPoint( worldSize );
		
		return new Vector2( screenSize.x - Screen.width/2, screenSize.y - Screen.height/2 );
	}
	
	
	public static Vector2 GetMousePosition()
	{
		// Uses Camera.main's ScreenToWorldPoint without the y negation that
		// WorldPointToScreenPoint applies.
		return (Vector2) Camera.main.ScreenToWorldPoint( F2UUIUtils.GetScreenMousePosition() );
	}
	

	public static float GetMaxX( Bounds bounds )
	{
		// Edges come from the center and half the size. For example, center x 3 with size x 4
		// gives max 5 and min 1; the Y versions work the same way.
		return ( bounds.center.x + bounds.size.x/2 );
	}
	
	public static float GetMaxY( Bounds bounds )
	{
		return ( bounds.center.y + bounds.size.y/2 );
	}
	
	
	public static float GetMinX( Bounds bounds )
	{
		return ( bounds.center.x - bounds.size.x/2 );
	}
	
	public static float GetMinY( Bounds bounds )
	{
		return ( bounds.center.y - bounds.size.y/2 );
	}
		

	public static void DestroyAllChildren( Transform transform )
	{
		// Always destroys child 0 with DestroyImmediate, which removes it at once so the count
		// drops each pass. A deferred Destroy would leave the count unchanged and the loop would
		// never end.
		while ( transform.GetChildCount() > 0 )
		{
			UnityEngine.Object.DestroyImmediate( transform.GetChild(0).gameObject );
		}
	}
	
	
	public static void ChangeSpriteMaterial( BELVONIASprite sprite, string materialName )
	{
		//load material
		Material material = (Material)Resources.Load( materialName );
		
		// Resources.Load gives null for a missing path, so this logs an error and leaves the
		// sprite unchanged.
		if ( material )
		{
			//assign material properties
			sprite.TextureIndex = 0;
			// TextureIndex is reset to 0 before the texture is swapped.
			sprite.Texture = BELVONIATexture.GetTextureFromMaterial( material );
		}
		else
		{
			Debug.LogError( "Error: Materia not found at " + materialName );
		}
	}
	
	
	public static FPLUITap InitializeTap( BELVONIASprite buttonObject, FPLUITap.OnTapDelegate onTapDelegate )
	{
		FPLUITap button = (FPLUITap) buttonObject.gameObject.AddComponent( typeof( FPLUITap ) );		
		// Combines the delegate onto OnTap through the property's getter and setter.
		button.OnTap += onTapDelegate;
		
		return button;
	}
	
	
	/// <summary>
	/// Creates the object with a MeshRenderer and a TextMesh. Unlike the sprite factories, it
	/// leaves the position at its default.
	/// </summary>
	private static TextMesh GetNewBELVONIAText()
	{
		//create empty game object
		GameObject textGameObject = new GameObject( "BELVONIAText", BELVONIA_TEXT_COMPONENTS );
		
		//returns the TextMesh component
		return textGameObject.GetComponent<TextMesh>();
	}
	
	
	public static BELVONIAAnimatedSprite GetNewBELVONIAAnimatedSprite()
	{
		//create empty game object
		GameObject animationGameObject;
		
		// The object initializer places the new object at x and y 0 and at DEFAULT_OBJECTS_Z
		// depth.
		animationGameObject = new GameObject( "BELVONIAAnimatedSprite", BELVONIA_ANIMATED_SPRITE_COMPONENTS ) { transform = { position = new Vector3( 0, 0, DEFAULT_OBJECTS_Z ) } };
		
		//returns the AnimatedSprite component
		return animationGameObject.GetComponent<BELVONIAAnimatedSprite>();
	}
	
	
	public static BELVONIASprite GetNewBELVONIASprite()
	{
		//create empty game object
		GameObject spriteGameObject;
		
		spriteGameObject = new GameObject( "BELVONIASprite", BELVONIA_SPRITE_COMPONENTS ) { transform = { position = new Vector3( 0, 0, DEFAULT_OBJECTS_Z ) } };
		
		//returns the Sprite component
		return spriteGameObject.GetComponent<BELVONIASprite>();		
	}
	
	
	/// <summary>
	/// Children are destroyed before textures and fonts are released. Only then is the new animated
	/// sprite created, parented to the container and filled from the text asset by
	/// BELVONIAAnimatedSpriteReader.
	/// </summary>
	public static BELVONIAAnimatedSprite LoadDynamicScene( Transform container, TextAsset animationTextAsset )
	{
		//destroy all children
		DestroyAllChildren( container );
		
		//release all views
		BELVONIATexture.ReleaseAllTextures();
		BELVONIAFont.ReleaseAllFonts();
		
		//create new animatedsprite object
		BELVONIAAnimatedSprite animatedSprite = GetNewBELVONIAAnimatedSprite();
		animatedSprite.transform.parent = container;
		
		//add the animatedsprite scene to animatedsprite object
		BELVONIAAnimatedSpriteReader.LoadAnimatedSprite( animatedSprite, animationTextAsset );
		
		//returns the animated sprite object
		return animatedSprite;		
	}

	
	public static BELVONIAAnimatedSprite LoadDynamicScene( Transform container, string animationPrefabPath )
	{
		//destroy all children
		DestroyAllChildren( container );
		
		//release all views
		BELVONIATexture.ReleaseAllTextures();
		BELVONIAFont.ReleaseAllFonts();
		
		//load animatedsprite prefab
		BELVONIAAnimatedSprite animatedSprite = (BELVONIAAnimatedSprite) Resources.Load( animationPrefabPath, typeof( BELVONIAAnimatedSprite ) );

		//create new animatedsprite object
		BELVONIAAnimatedSprite animatedSpriteInstance = (BELVONIAAnimatedSprite) UnityEngine.Object.Instantiate( animatedSprite );
		animatedSpriteInstance.transform.parent = container;

		//returns the animated sprite object
		return animatedSpriteInstance;		
	}
	
	
	public static void SetAllAnimationsResetWhenBecameVisibleRecursively( Transform parent, bool reset )
	{
		// Passing true includes inactive children, and the search also covers the parent itself.
		BELVONIAAnimatedSprite[] animations = parent.GetComponentsInChildren<BELVONIAAnimatedSprite>(true);
		foreach ( BELVONIAAnimatedSprite animation in animations )
		{
			animation.resetAnimationWhenBecameVisible = reset;
		}
	}
	#endregion
	
}
