/*
 * Shows a 0–1 progress value as a frame of an animated sprite, applying the serialized value again
 * in Start so the frame matches it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUIProgressBar : MonoBehaviour
{
	#region EditorVariables

	[SerializeField]
	protected float progress;

	[SerializeField]
	protected BELVONIAAnimatedSprite _animatedSprite;
	#endregion
	
	#region SettersAndGetters

	/// <summary>
	/// Gets or sets the progress.
	/// </summary>
	/// <value>
	/// The progress.
	/// </value>
	public float Progress {
		get {
			return progress;
		}
		set {
			value = Mathf.Clamp(value, 0.0f, 1.0f);

			progress = value;
			// Frame is floor(TotalFrames × progress): with 20 frames, 0.37 gives frame 7 and 1.0
			// gives frame 20.
			_animatedSprite.GotoAndStop((Mathf.FloorToInt(_animatedSprite.TotalFrames*value)), true);
		}
	}

	#endregion

	// Use this for initialization
	private void Awake()
	{
		if (!_animatedSprite) {
			_animatedSprite = GetComponent<BELVONIAAnimatedSprite>();
			_animatedSprite.resetAnimationWhenBecameVisible = false;
		}
	}

	private void Start () {
		Progress = progress;
	}
}
