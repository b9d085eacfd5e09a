/*
 * Forwards the base button's click to a callback typed with this class. In Start it also
 * overwrites the rollover look with a translucent grey tint and a 10% larger x and y scale.
 */
using UnityEngine;

public class FPLUIButton : F2UUIButton
{
	public delegate void OnButtonDelegate (FPLUIButton sender);
	
	private OnButtonDelegate _onClick;
	
	public OnButtonDelegate OnClick {
		get {
			return _onClick;
		}
		set {
			_onClick = value;
		}
	}
	
	protected override void Start () {
		base.Start ();
		base.OnClick = OnClickCallback;
	
		rolloverColor = new Color(0.7f, 0.7f, 0.7f, 0.5f);
		rolloverScale = new Vector3(1.1f, 1.1f, 1.0f);
	}
	
	// Called when the button is clicked
	private void OnClickCallback(F2UUIButtonBase sender) {
		if (_onClick != null) {
			_onClick(this);
		}
	}
}
