using UnityEngine;

/// <summary>
/// This script will synchronize the text alpha with current sprite alpha
/// so all the alpha animations in the flash movie clip can be kept in Unity
/// </summary>
[ExecuteInEditMode]
public class BELVONIATextTransparencySynchronizer : MonoBehaviour
{
	public BELVONIASprite sprite;
	
	[SerializeField]
	private BELVONIAText _text;
	
	void Awake()
	{
		if(_text == null)
		{
			_text = GetComponent<BELVONIAText>();
		}
	}
	
	void OnBecameVisible()
	{
		UpdateTextColor();
	}
	
	void FixedUpdate()
	{
		UpdateTextColor();
	}
	
	void UpdateTextColor()
	{
		if(sprite)
		{
			if(sprite.Color.a != _text.Color.a)
			{
				Color c = _text.Color;
				c.a = sprite.Color.a;
				_text.Color = c;
			}
		}
	}
}
