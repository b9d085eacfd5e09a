/*
 * Forwards the base button's click to OnClick, a callback typed with this class. Start takes over
 * the base OnClick, so anything assigned there earlier is replaced.
 */
using UnityEngine;

public class FPLUIAnimatedButton : F2UUIAnimatedButton
{
	public delegate void OnButtonDelegate (FPLUIAnimatedButton sender);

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
	}
	
	// Called when the button is clicked
	private void OnClickCallback(F2UUIButtonBase sender) {
		if (_onClick != null) {
			_onClick(this);
		}
	}
}
