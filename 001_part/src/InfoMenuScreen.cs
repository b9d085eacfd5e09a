/*
 * Runs the info screen: it shows the localized credits and the build version, wires the back,
 * privacy and social-link buttons, and returns to the options screen from the back button, the
 * Escape key or gamepad B. Start subscribes the handlers, fills the texts and then sets
 * _startFinished, which Update needs before it reacts to Escape. On the AmazonTV target the three
 * link buttons are hidden and stripped of their handlers, both in Start and on every Update, and
 * the credits are laid out in a single text. The gamepad delegate added in Start is removed again
 * in OnDisable.
 */
using UnityEngine;

public class InfoMenuScreen : PolarBowlerMenuScreen {

	#region Constants

	private const string CREDITS_TEXT = "CreditsText";
    private const string PRIVACY_TEXT = "PrivacyText";
    private const string THANKS_TEXT = "ThanksCreditsText";
    private const string UNITY_TEXT = "BuiltWithUnityText";

    private const string URL_FACEBOOK = "https://www.facebook.com/PolarBowlerGame";
    private const string URL_TWITTER = "https://twitter.com/PolarBowler";
    private const string URL_PRIVACITY = "http://www.publisher.example/legal/privacy";
	
	/// <summary>
	/// Three newlines, placed between each pair of localized blocks that are joined into one text.
	/// </summary>
	private const string NEW_LINE_SEPARATOR = "\n\n\n";

	#endregion

    #region Editor fields
	
	public FPLUIButton backButton;
    public FPLUIButton privacityButton;
    public FPLUIButton facebookButton;
    public FPLUIButton twitterButton;
	
	public BELVONIAText creditsText;
	public BELVONIAText thanksText;
	public BELVONIAText unityText;
	
	public BELVONIAText versionText;
    
    #endregion

	#region Fields
	
	/// <summary>
	/// Set at the end of Start; until then Update ignores Escape, so it can't act before the
	/// handlers and texts exist.
	/// </summary>
	private bool _startFinished = false;

	#endregion

	#region MonoBehaviour methods

    public override void Start() {

        // Each button is optional here; a missing one simply gets no handler.
        if(this.backButton != null) {

            this.backButton.OnClick  += LoadOptionsScreen;
        }
        
		if(this.facebookButton != null) {
			
			this.facebookButton.OnClick += OpenFacebookLink;
		}
		
        if(this.privacityButton != null) {
			
			this.privacityButton.OnClick += OpenPrivacityLink;
		}
		
		if(this.twitterButton != null) {
			
			this.twitterButton.OnClick += OpenTwitterLink;
		}

		_startFinished = true;

		UpdateText();

		// Runs after the subscriptions above, so on AmazonTV it clears the handlers that were just
		// added.
		this.DeactivateButtonsForAmazon();

		// Setup gamepad
		GamepadController.Instance.SetDelegate (JoystickButtons.BUTTON_B, LoadOptionsScreen);
	}
	
    public override void Update() {

		if(_startFinished)
		{
            if(Input.GetKeyUp(KeyCode.Escape)){

                // Escape only acts while the back button is shown, enabled and not disabled, so it
                // matches what a click could do.
                if (this.backButton.gameObject.active && this.backButton.enabled && !this.backButton.IsDisable) {

                    this.LoadOptionsScreen(backButton);
                }
			}
		}
		
		// Repeated every frame, so on AmazonTV the link buttons stay hidden and have no handlers
		// even if something reactivates them.
		this.DeactivateButtonsForAmazon();
		
        MenuManager.ToggleFullScreen();
    }

	#endregion
	
	#region Private methods

	private void DeactivateButtonsForAmazon()
	{
		// Check if we are in an amazon build
        if(BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.AmazonTV)
		{
			// If yes, deactivate all the buttons and remove its CallBacks
			this.twitterButton.gameObject.SetActive(false);
			this.facebookButton.gameObject.SetActive(false);
			this.privacityButton.gameObject.SetActive(false);
			
			// Assigning null drops every subscriber, not just the ones Start added.
			this.twitterButton.OnClick = null;
			this.facebookButton.OnClick = null;
			this.privacityButton.OnClick = null;
		}
	}

	private void UpdateText()
	{
		string credits = BELVONIALocalizer.LocalizeText(CREDITS_TEXT);
		
		// Check if we are in an amazon build
		if(BuildDefinitions.CurrentTargetPlatform != BuildDefinitions.TargetPlatform.AmazonTV)
		{
			// If no, show intire credits text. (Including the privacy legal text)
			credits = credits + NEW_LINE_SEPARATOR + BELVONIALocalizer.LocalizeText(PRIVACY_TEXT);
						
			this.creditsText.Text = credits;
			this.thanksText.Text = BELVONIALocalizer.LocalizeText(THANKS_TEXT);
        	this.unityText.Text = BELVONIALocalizer.LocalizeText(UNITY_TEXT);
		}
        else
		{
			// If yes, do not show privacy legal text.
			credits = "\n\n\n\n\n\n\n\n\n";

			credits = credits + NEW_LINE_SEPARATOR + BELVONIALocalizer.LocalizeText(CREDITS_TEXT);
			credits = credits + NEW_LINE_SEPARATOR + BELVONIALocalizer.LocalizeText(THANKS_TEXT);
        	credits = credits + NEW_LINE_SEPARATOR + BELVONIALocalizer.LocalizeText(UNITY_TEXT);
						
			this.creditsText.Text = credits;
		}
		
		this.versionText.Text = "V" + F2UBuildSettings.Instance.Version;
	}

	#endregion

	#region Unity methods

	void OnDisable() {

		GamepadController.Instance.RemoveDelegate (JoystickButtons.BUTTON_B, LoadOptionsScreen);
	}

	#endregion

	#region Events handling

	/// <summary>
	/// Adapter for the gamepad B delegate: forwards to the button handler with a null sender, which
	/// that handler never reads.
	/// </summary>
	private void LoadOptionsScreen(JoystickButtons pButton) {

		LoadOptionsScreen ((FPLUIButton)null);
	}

    // Generates a MenuChangeRequest for the options screen
    private void LoadOptionsScreen(FPLUIButton sender) {
        
        BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);

        // A paused game opens the in-game options variant; otherwise the regular options screen
        // for the current platform opens.
        if ( this._menuController.GamePaused ) {
            _menuController.Goto( OptionsMenuScreenFactory.OptionsIngameScreenForCurrentPlatform() );
        } else {
            _menuController.Goto( OptionsMenuScreenFactory.OptionsScreenForCurrentPlatform() );
        }
    }
    
    private void OpenFacebookLink(FPLUIButton sender) {
        
        Debug.Log ("Open Facebook");
        Application.OpenURL(URL_FACEBOOK);
    }

    private void OpenPrivacityLink(FPLUIButton sender) {
        Debug.Log ("Open Privacity");
        Application.OpenURL(URL_PRIVACITY);
    }

    private void OpenTwitterLink(FPLUIButton sender) {
        Debug.Log ("Open Twitter");
        Application.OpenURL(URL_TWITTER);
    }

    #endregion


}
