/*
 * Owns the loading animation instance: it loads the prefab from Resources, instantiates it as a
 * child of this object and keeps its BELVONIAAnimatedSprite. LoadingText is mirrored into the first
 * BELVONIAText under the animation. Loading is lazy and happens on the first ScreenAnimation access or
 * in Start, whichever comes first, so a caller that adds this component can use the animation in
 * the same frame.
 */
using UnityEngine;

/// <summary>
/// A screen that has a loading animation on it. Illustrates to user the game is doing something.
/// </summary>
public class ActivityIndicatorScreen : MonoBehaviour
{
	private const string ANIMATION_PREFAB_LOCATION = "prefabs/ui/pb_loading_animation";

	// animation that descibes the loading
	private BELVONIAAnimatedSprite _animation = null;
	
	// text displayed under the loading animation
	private string _loadingText;

	public string LoadingText
	{
		get
		{
			return _loadingText;	
		}
		
		set
		{
			_loadingText = value;

			// Before the animation exists, the text is only stored; LoadAnimation copies it into
			// the text field once it loads.
			if ( _animation != null )
			{
				BELVONIAText textComponent = ( _animation.gameObject.GetComponentInChildren< BELVONIAText >() );
				if ( textComponent != null )
				{
					textComponent.Text = _loadingText;
				}
			}
		}
	}


	public BELVONIAAnimatedSprite ScreenAnimation
	{
		get
		{
			// If loading fails, this stays null and every later access retries the load.
			if ( _animation == null )
			{
				LoadAnimation();
			}
			
			return _animation;
		}
	}


	void Start()
	{
		if ( _animation == null )
		{
			LoadAnimation();
		}
	}

	private void LoadAnimation()
	{
		GameObject animationAsset = Resources.Load( ANIMATION_PREFAB_LOCATION ) as GameObject;
		if ( !animationAsset )
		{
			Debug.LogError( "Error on the loading activity indicator prefab" );
			return;
		}
		
		GameObject loadAnimationObject = Instantiate( animationAsset ) as GameObject;

		if ( !loadAnimationObject )
		{
			Debug.LogError( "Error on the creating activity indicator prefab") ;
			return;
		}
		loadAnimationObject.name = "loading_animation";
		// Parented under this object, so activating, deactivating or destroying the screen applies
		// to the animation as well.
		loadAnimationObject.transform.parent = transform;


		_animation = loadAnimationObject.GetComponent< BELVONIAAnimatedSprite >();
		if( !_animation )
		{
			Debug.LogError( "Error extracting BELVONIAAnimatedSprite component" );
		}
		
		BELVONIAText loadingTextField = loadAnimationObject.GetComponentInChildren< BELVONIAText >();
		loadingTextField.Text = _loadingText;
	}
}
