/*
 * Serializable pair of a sprite and a highlight intensity, editable in the inspector and read-only
 * from code; intensity defaults to 1.8.
 */
using UnityEngine;
using System;

[Serializable]
public class SelectableComponentHighlight {

	public const float DEFAULT_HIGHLIGHT = 1.8f;

	[SerializeField]
	private BELVONIASprite _sprite;

	[SerializeField]
	private float _highlightIntensity = DEFAULT_HIGHLIGHT;


	public BELVONIASprite Sprite {
		get { return _sprite; }
	}

	public float HighlightIntensity {
		get { return _highlightIntensity; }
	}
}
