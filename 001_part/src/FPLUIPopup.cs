/*
 * Drives a popup through Hidden, Showing, Shown and Hiding by playing labelled animations on an
 * animated sprite and polling each frame for the animation to stop. Showing pauses every playing
 * sound channel and sets the global FPLUIComponent disable. Hiding, disabling or destroying a
 * popup that is not Hidden resumes them. The shown and hidden callbacks are one-shot: each is
 * cleared after it fires.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUIPopup : MonoBehaviour
{
	public delegate void OnPopupDelegate (FPLUIPopup sender);
	
	public enum PopupState
	{
		Hidden,
		Shown,
		Hiding,
		Showing
	}
	
	protected const string SHOW_LABEL = "show";
	protected const string SHOWN_LABEL = "shown";
	protected const string HIDE_LABEL = "hide";
	protected const string HIDDEN_LABEL = "hidden";
	
	#region Private vars
	
	[SerializeField]
	protected BELVONIAAnimatedSprite _popupAnimatedSprite;
	
	private OnPopupDelegate _onPopupShown;

	private OnPopupDelegate _onPopupHidden;
	
	private PopupState _state;

	public OnPopupDelegate OnPopupShown {
		get {
			return _onPopupShown;
		}
		set {
			_onPopupShown = value;
		}
	}

	public OnPopupDelegate OnPopupHidden {
		get {
			return _onPopupHidden;
		}
		set {
			_onPopupHidden = value;
		}
	}
	
	public PopupState State {
		get {
			return _state;
		}
	}
	
	// Use this for initialization
	protected virtual void Start ()
	{
		if (!_popupAnimatedSprite)
		{
			_popupAnimatedSprite = GetComponent<BELVONIAAnimatedSprite>();
		}
		
		if (_popupAnimatedSprite && _state == PopupState.Hidden) {
			// Prefers a static hidden label and falls back to the hide animation when the sprite
			// has none.
			if (_popupAnimatedSprite.Labels.ContainsKey(HIDDEN_LABEL)) {
				_popupAnimatedSprite.GotoAndPlay(HIDDEN_LABEL);
			}
			else {
				_popupAnimatedSprite.GotoAndPlay(HIDE_LABEL);
			}
		}
	}
	
	// Update is called once per frame
	protected virtual void Update ()
	{
		CheckForAnimationState ();
	}
	
	#endregion


	protected virtual void CheckForAnimationState() {
		switch (_state) {
			case PopupState.Showing :
				if (!_popupAnimatedSprite.IsPlaying)
				{
					_state = PopupState.Shown;
					NotifyShown();
				}
				break;
				
			case PopupState.Hiding:
				if (!_popupAnimatedSprite.IsPlaying)
				{
					_state = PopupState.Hidden;
					NotifyHidden();

				}
				break;
		}
	}

	protected void NotifyShown() {
		if (_onPopupShown != null) {
			_onPopupShown(this);
			// Cleared after firing, so a later show needs a fresh callback.
			_onPopupShown = null;
		}
	}
	
	protected void NotifyHidden() { 
		if (_onPopupHidden != null) {
			_onPopupHidden(this);
			_onPopupHidden = null;
			// The shown callback is dropped too, but only when a hidden callback was set.
			_onPopupShown = null;
		}
	}
	
	public virtual void Show()
	{
		Show(false);
	}
	
	public virtual void Show(bool immediate)
	{
		_popupAnimatedSprite.GotoAndPlay(immediate ? SHOWN_LABEL : SHOW_LABEL, true);
		
		// Pause runs for both immediate and animated shows, so UI components are disabled while
		// the popup is on screen.
		Pause();
		_state = immediate ? PopupState.Shown : PopupState.Showing;

		if (immediate) {
			NotifyShown();
		}
	}
	
	public virtual void Hide()
	{
		// A popup still animating in is hidden at once and notified, and a Shown popup plays the
		// hide animation. Hidden or Hiding popups are left alone.
		if (_state == PopupState.Showing) {
			Hide(true);
			NotifyHidden();
		} else if(_state == PopupState.Shown){
			Hide(false);
		}
	}
	
	public virtual void Hide(bool immediate)
	{
		_popupAnimatedSprite.GotoAndPlay(immediate ? HIDDEN_LABEL : HIDE_LABEL);
		Resume();

		_state = immediate ? PopupState.Hidden : PopupState.Hiding;

		if (immediate) {
			NotifyHidden();
		}
	}

	protected virtual void Pause() {
		if (BELVONIASoundManager.Instance) {
			BELVONIASoundManager.Instance.PauseAllPlayingChannels();
		}
		
		FPLUIComponent.AreAllComponentsDisabled = true;
	}

	protected virtual void Resume() {
		if (BELVONIASoundManager.Instance) {
			BELVONIASoundManager.Instance.ResumeAllChannels();
		}
		
		FPLUIComponent.AreAllComponentsDisabled = false;
	}

	protected virtual void OnDisable()
	{
		if (_state != PopupState.Hidden) {
			Resume ();
		}
	}

	protected virtual void OnDestroy()
	{
		if (_state != PopupState.Hidden) {
			Resume ();
		}
	}
}
