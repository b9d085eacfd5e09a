/*
 * Runs the crate-opening screen. Each crate is spawned from a prefab with a prize picked by a
 * weighted random roll, broken open over three taps (or automatically on one target platform), and
 * its prize is added to the player's inventory before a tween moves it to an end point. Initialize
 * spawns the first crate. Update gates taps by time, spawns the next crate once the previous tween
 * has finished and its delay has passed, and consumes the amount flag. The static numberOfCrates
 * counter, raised in Initialize and lowered on each final tap, decides whether another crate
 * follows or the play button appears, and a promo button can open a brand campaign or an error
 * popup.
 */
using System;
using UnityEngine;

public class CrateSelector : PolarBowlerMenuScreen
{
    // Constants
    protected const int _maxCrateState = 3;
    private const float CRATE_FINAL_POSITION = 2.613549f;
    private const string CRATER_CAMERA_NAME = "CraterCamera";
    private const string CLOSE_BTN_TXT = "CloseButtonText";
    private const float NO_CONTROLS_WAIT_TIME = 0.5f;
    private const float CONTROLS_WAIT_TIME = 1.4f;

    // Variables
    public static bool _isWaitForTap = true;
    /// <summary>
    /// Set by OnCompleteAnimation when crates remain; Update consumes it once, hiding the promo
    /// button and clearing the flag.
    /// </summary>
    public static bool _updateCrateAmount = false;
    /// <summary>
    /// Static count of crates still to open; Initialize adds one and each final tap in CrateTapped
    /// subtracts one.
    /// </summary>
    public static int numberOfCrates;

    // Inspector
    public BELVONIAText closeButtonLabel;
    public BELVONIAText freeCrateLabel;
    public BELVONIAText numberOfCrateText;
    public BELVONIAText titleLabel;
    public FPLUITap CrateTap;
    public BELVONIAAnimatedSprite Crate;
    public BELVONIAText CrateText;
    public FPLUIAnimatedButton PlayButton;
    public FPLUIAnimatedButton promoCrateButton;
    public BELVONIAAnimatedSprite numberOfCratesAnimation;
    public Renderer textPanelContainer;
    public GameObject cratePrefab;
    public GameObject endAnimationPoint;

    // Protected
    protected int _currentCrateState;
    /// <summary>
    /// Cumulative upper bounds in percent, built by DetermineProbabilityRangeOfPrizes and read by
    /// GetRandomPrize.
    /// </summary>
    protected float[] _rangeOfProbability;
    protected int _randomPrizeIndex;
    /// <summary>
    /// Set only in Initialize, so the tap delay counts from when the screen opens, not from each
    /// new crate.
    /// </summary>
    protected float _startTime;
    protected float _waitTimeForNextCrate = 2.0f;
    /// <summary>
    /// Becomes true once the delay has passed and is never reset, so later crates accept taps at
    /// once.
    /// </summary>
    protected bool _activateTapAction;
    protected GameObject _cameraParent;
    protected Camera _craterCamera;
    protected Crate currentCrate;
    protected float _timeForNextCrate;
    /// <summary>
    /// Set when the prize tween completes; it stops the auto-break loop and, together with
    /// _timeForNextCrate, lets Update replace the crate.
    /// </summary>
    protected bool _currentCrateDestroyed;

    // Properties
    protected float WaitTimeToAllowTap
    {
        get
        {
            // On the auto-break platform the crate waits 1.4 s before breaking by itself;
            // elsewhere taps are accepted after 0.5 s, both measured from _startTime.
            if (ShouldBreakCrateWithoutTap())
            {
                return CONTROLS_WAIT_TIME;    
            }
            else
            {
                return NO_CONTROLS_WAIT_TIME;
            }
        }
    }

    /// <summary>
    /// Controls the crates auto tap and also the last one touch that starts the animation.
    /// </summary>
    public override void Initialize()
    {
        promoCrateButton.OnClick += OnPromoCrateButtonPressed;
        promoCrateButton.gameObject.SetActiveRecursively(false);
        BrandBoostManager.Singleton.CheckForCampaign();
        _startTime = Time.time;
        base.Initialize();
        PlayButton.gameObject.SetActiveRecursively(false);
        PlayButton.OnClick += PlayButtonPressed;
        CrateTap.OnTap += CrateTapped;
        // Adds this screen's crate to the static total; a count that stays above zero after a
        // final tap makes OnCompleteAnimation schedule another crate instead of showing the play
        // button.
        numberOfCrates++;
        CreateCrates();
        // Needs an object tagged CraterCamera in the scene; AdjustCameraViewPort reads its Camera.
        AdjustCameraViewPort();
        ManageTitleText();
    }

    private void ManageTitleText()
    {
        // On the auto-break platform no tap prompt applies, so the title is cleared.
        if (ShouldBreakCrateWithoutTap())
        {
            titleLabel.Text = string.Empty;
        }
    }

    private void FixedUpdate()
    {
        // Polls the campaign every physics step; while none is available the screen sprite is held
        // on its idle frame and the close label is reapplied, undoing the promo layout CrateTapped
        // may have set.
        BrandBoostManager.Singleton.CheckForCampaign();
        if (!BrandBoostManager.campaignAvailable)
        {
            GetComponent<BELVONIAAnimatedSprite>().GotoAndStop("idle");
            closeButtonLabel.Text = BELVONIALocalizer.LocalizeText(CLOSE_BTN_TXT);
        }
    }

    /// <summary>
    /// Controls the cration handling since it allows numerous crates.
    /// Controls waiting for prizes.
    /// </summary>
    public override void Update()
    {
        // Once the delay has passed and the prize has not been revealed yet, taps are enabled.
        if (_startTime + WaitTimeToAllowTap < Time.time && !_currentCrateDestroyed)
        {
            _activateTapAction = true;

            // Hack to break crate without tap for devices that doesn't have touch screen
            if (ShouldBreakCrateWithoutTap())
            {
                // Three calls walk the state 0→1→2→3: the first two advance the crate, the third
                // breaks it; calls on later frames find state 3 and do nothing until CreateCrates
                // resets it.
                for (int i = 0; i < _maxCrateState; ++i)
                {
                    CrateTapped(null);
                }
            }
        }

        // The next crate comes only after OnCompleteAnimation has cleared _isWaitForTap and the 2
        // s delay has elapsed; for example, a tween ending at t=10 gives a new crate on the first
        // frame after t=12.
        if (numberOfCrates > 0 && _currentCrateDestroyed && Time.time > _timeForNextCrate && !_isWaitForTap)
        {
            GetComponent<BELVONIAAnimatedSprite>().GotoAndStop("idle");
            CrateSelector._isWaitForTap = true;
            _currentCrateDestroyed = false;
            // The old crate is removed at once, before CreateCrates overwrites the currentCrate
            // reference to it.
            DestroyImmediate(currentCrate.gameObject);
            CreateCrates();
            PlayButton.gameObject.SetActiveRecursively(false);
        }

        if (CrateSelector._updateCrateAmount == true)
        {
            promoCrateButton.gameObject.SetActiveRecursively(false);
            CrateSelector._updateCrateAmount = false;
            if (numberOfCrates > 1)
            {
                PolarBowlerUtils.PrintMessage("Show amount of crates");
            }
        }
    }

    /// <summary>
    /// Creates a random Crater in the scene.
    /// Unity auto instantiate the components of the crate from the published prefab, but we need to instantiate it also to
    /// know what prize was related to the crate.
    /// </summary>
    protected virtual void CreateCrates()
    {
        // We're hiding the button always, since we only use it on the last crate.
        PlayButton.gameObject.SetActiveRecursively(false);
        promoCrateButton.gameObject.SetActiveRecursively(false);

        // Each crate is a fresh prefab instance; its state restarts at 0 so the next tap plays the
        // first break animation.
        GameObject tempObj = (GameObject)Instantiate(cratePrefab);
        _currentCrateState = 0;
        currentCrate = tempObj.GetComponent<Crate>();

        // Create probability range to get reward
        DetermineProbabilityRangeOfPrizes();

        // Get the reward for this crate.
        if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.CRATE_STEP)
        {
            // During the crate tutorial step the first prize is always given instead of a roll.
            _randomPrizeIndex = 0;
        }
        else
        {
            _randomPrizeIndex = GetRandomPrize();
        }

        if (currentCrate.prizeAnimation)
        {
            // Indexes below the boost count are treated as boosts and counted as collected when
            // the crate is created, before it is opened.
            if (_randomPrizeIndex < BoostManager.Singleton.GetAmountOfBoosts())
            {
                RegularGameplayManager.Singleton.NumberOfBoostCollected++;
            }
            CratePrizeManager.GetPrizeByIndex(_randomPrizeIndex).SetPrizeTexture(currentCrate.prizeAnimation);
            // The prize texture is set now, but its animation stays off until the first tap
            // enables it.
            currentCrate.prizeAnimation.enabled = false;
        }

        if (currentCrate.destroyEffect)
        {
            // The break effect, text panel and prize text stay hidden until the final tap and the
            // tween callback reveal them.
            currentCrate.destroyEffect.SetActiveRecursively(false);
        }
        if (textPanelContainer)
        {
            textPanelContainer.enabled = false;
        }
        CrateText.renderer.enabled = false;
    }

    /// <summary>
    /// This method corrects the bold black line artifacts that apears in the right side of the center screen crate area.
    /// Since it's the orientation we use, we're limiting the camera area, so we calcutale this offsets and proportion computations
    /// to ensure that the crate area will fit perfectly any resolution and aspect ratio.
    /// </summary>
    protected void AdjustCameraViewPort()
    {
        Debug.Log("Entering camera view port");
        // The lookup is by tag, not by name; if no object carries the tag, GetComponent is called
        // on null and throws.
        _cameraParent = GameObject.FindGameObjectWithTag(CRATER_CAMERA_NAME);
        _craterCamera = _cameraParent.GetComponent<Camera>();
        if (_craterCamera != null)
        {
            // Worked example: a 1920×1080 screen gives proportion 1080/1920 = 0.5625, so the left
            // edge becomes (CRATER_RECT_LEFT_OFFSET − 0.001) / 0.5625 and the width
            // CRATER_RECT_WIDTH_PROPORTION × 0.5625, while top and height stay fixed.
            float proportion = (((float)Screen.height) / (float)Screen.width);
            Debug.Log("CRATER RECT: screen height:" + Screen.height + " screen width: " + Screen.width + " proportion: " + proportion);
            _craterCamera.rect = new Rect((Definitions.CRATER_RECT_LEFT_OFFSET / proportion) - (0.001f / proportion),
                                          Definitions.CRATER_RECT_TOP_COORDINATE,
                                          Definitions.CRATER_RECT_WIDTH_PROPORTION * proportion,
                                          Definitions.CRATER_RECT_HEIGHT);

            Debug.Log("COORDINATES: " + (Definitions.CRATER_RECT_LEFT_OFFSET / proportion - 0.001f / proportion) + " , " + Definitions.CRATER_RECT_TOP_COORDINATE
                      + " , " + Definitions.CRATER_RECT_WIDTH_PROPORTION * proportion + " , " + Definitions.CRATER_RECT_HEIGHT);
        }
    }

    /// <summary>
    /// The sender is not used, which lets the auto-break loop in Update call this with null.
    /// </summary>
    protected virtual void CrateTapped(FPLUITap sender)
    {
        Debug.Log("Tap to activate");
        // Taps that arrive before Update enables them are ignored.
        if (_activateTapAction)
        { 
            Debug.Log("Tap allowed");
            switch (_currentCrateState)
            {
                // The first tap also enables the prize animation that CreateCrates left off.
                case 0:
                    currentCrate.craterAnimation.CrossFade("1Tap_anim");
                    currentCrate.prizeAnimation.enabled = true;
                    BELVONIASoundManager.Instance.PlaySFX(Definitions.UNLOCK_BOX_TAP);
                    Handheld.Vibrate();
                    break;
                case 1:
                    currentCrate.craterAnimation.CrossFade("2Tap_anim");
                    BELVONIASoundManager.Instance.PlaySFX(Definitions.UNLOCK_BOX_TAP_2);
                    Handheld.Vibrate();
                    break;
            }
            // Final tap: the state advances to 3, so any later tap falls through both branches and
            // does nothing.
            if (_currentCrateState == _maxCrateState - 1)
            {
                Handheld.Vibrate();
                // Animation to tell the player that he won something
                _currentCrateState++;
                currentCrate.craterAnimation.CrossFade("3Tap_anim");
                if (currentCrate.destroyEffect)
                {
                    currentCrate.destroyEffect.SetActiveRecursively(true);
                }
                if (textPanelContainer)
                {
                    textPanelContainer.enabled = true;
                }
                // Lowering the static count here decides, in OnCompleteAnimation, whether another
                // crate follows.
                numberOfCrates--;
                // Adds the prize to the inventory immediately and starts the tween whose callback
                // reveals the prize text.
                MovePrizeAnimation();
                BELVONIASoundManager.Instance.PlaySFX(Definitions.UNLOCK_BOX_TAP);
                // The promo layout appears only with a promo button assigned, a campaign
                // available, a game type other than "mp" and the tutorial finished; FixedUpdate
                // reverts it if the campaign disappears.
                if (promoCrateButton && BrandBoostManager.campaignAvailable && !RegularGameplayManager.Singleton.GameType.Equals("mp")
                                                                             && TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP)
                {
                    GetComponent<BELVONIAAnimatedSprite>().GotoAndStop("close");
                    closeButtonLabel.gameObject.SetActiveRecursively(true);
                    freeCrateLabel.gameObject.SetActiveRecursively(true);
                    closeButtonLabel.Text = BELVONIALocalizer.LocalizeText(CLOSE_BTN_TXT);
                }
            }
            else if (_currentCrateState < _maxCrateState)
            {
                // Non-final taps move the crate sprite to the frame matching the new state.
                _currentCrateState++;
                Crate.GotoAndPlay(_currentCrateState);
            }
        }
    }

    /// <summary>
    /// Resumes the game.
    /// </summary>
    private void PlayButtonPressed(FPLUIAnimatedButton sender)
    {
        EnableButtons(false);
        BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
        // Closing the crate screen during the crate tutorial step moves the tutorial on to the
        // boost step.
        if (TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.CRATE_STEP)
        {
            TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.BOOST_STEP;
        }
        // Function called when the player wants to close the crate.
        Destroy(currentCrate.gameObject);
        // Hands control back to the gameplay manager once the crate object has been destroyed.
        RegularGameplayManager.Singleton.CrateSceneEnded();
    }

    private void OnPromoCrateButtonPressed(FPLUIAnimatedButton sender)
    {
        PBPopup popup = null;

        // Buttons stay disabled until OnBrandBoostFinished or OnPopupWillClose re-enables them.
        EnableButtons(false);

        BrandBoostManager.Singleton.IsLoadedFromHud = false;
        if (PolarBowlerUtils.InternetConnectionAvailable())
        {
            if (BrandBoostManager.campaignAvailable == true)
            {
                BrandBoostManager.Singleton.OnBrandBoostFinished += OnBrandBoostFinished;
                BrandBoostManager.Singleton.ShowBrandBoost();
            }
            else
            {
                // Online with no campaign gives a retry popup; offline gives a no-connection
                // popup.
                popup = new PBPopup("Connection Lost", "Please try again");
            }
        }
        else
        {
            popup = new PBPopup("No Internet Connection", "Please try again later");
        }

        if (popup != null)
        {
            // Sends the crate camera behind so the popup shows in front; OnPopupWillClose restores
            // depth 1.
            _craterCamera.depth = -1.0f;
            popup.PlayCloseAnimation = false;
            popup.OnPopupWillHide += OnPopupWillClose;
            popup.Show();
        }
    }

    private void OnBrandBoostFinished(BrandBoostManager pSender)
    {
        EnableButtons(true);
        // Unsubscribes itself, so each promo press registers exactly one handler.
        pSender.OnBrandBoostFinished -= OnBrandBoostFinished;
    }

    /// <summary>
    /// Assigns the prize to the GUI element.
    /// </summary>
    private void CreatePrize()
    {
        CrateText.renderer.enabled = true;
        CrateText.Text = CratePrizeManager.GetPrizeByIndex(_randomPrizeIndex).CratePrizeMessage();
    }

    /// <summary>
    /// Gets a random prize, based on a probability range that was created for every prize.
    /// Returns the index of the selected prize.
    /// </summary>
    private int GetRandomPrize()
    {
        // Rolls in [0, 100] and takes the first bound above the roll: with bounds {25, 100.001}, a
        // roll of 30 gives index 1. Because the last bound exceeds 100, a prize is always found
        // when at least one prize exists.
        float randomValues = UnityEngine.Random.Range(0.0f, 100.0f);
        int selectedPrizeIndex = -1;
        for (int i = 0; i < _rangeOfProbability.Length && selectedPrizeIndex == -1; ++i)
        {
            if (randomValues < _rangeOfProbability[i])
            {
                selectedPrizeIndex = i;
            }
        }
        return selectedPrizeIndex;
    }

    /// <summary>
    /// Get the proabability range of each prize.
    /// </summary>
    private void DetermineProbabilityRangeOfPrizes()
    {
        // Weights are turned into percentages and accumulated: weights 1 and 3 give a total of 4
        // and bounds 25 and 100, and the last bound is then forced to 100.001.
        int amountOfPrizes = CratePrizeManager.GetAmountOfPrizes();
        float[] probabilityArray = new float[amountOfPrizes];
        float totalProbability = 0.0f;
        CratePrize currentPrize = null;
        for (int i = 0; i < CratePrizeManager.GetAmountOfPrizes(); ++i)
        {
            currentPrize = CratePrizeManager.GetPrizeByIndex(i);
            probabilityArray[i] = currentPrize.ProbabilityOfAppearance;
            totalProbability += probabilityArray[i];
        }

        _rangeOfProbability = new float[amountOfPrizes];
        _rangeOfProbability[0] = (100.0f * probabilityArray[0]) / totalProbability;
        for (int i = 1; i < amountOfPrizes; ++i)
        {
            _rangeOfProbability[i] = _rangeOfProbability[i - 1] + ((100.0f * probabilityArray[i]) / totalProbability);
        }

        // Just to be sure, put 0.001 upper the highest bound.
        _rangeOfProbability[amountOfPrizes - 1] = 100.001f;
    }

    /// <summary>
    /// met to move the animation to demonstrate the prize
    /// </summary>
    protected void MovePrizeAnimation()
    {
        // The prize is granted as soon as the crate breaks, before the tween runs or the text
        // appears.
        CratePrizeManager.GetPrizeByIndex(_randomPrizeIndex).AddToPlayerInventory(RegularGameplayManager.Singleton.CurrentPlayer);
        // After 1 s, iTween sends OnCompleteAnimation to this game object by name, so renaming
        // that method stops the sequence.
        iTween.MoveTo(currentCrate.prizeContainer.gameObject, iTween.Hash("position", endAnimationPoint.transform.position, "time", 1f, "oncomplete", "OnCompleteAnimation", "oncompletetarget", gameObject));
    }

    private void OnCompleteAnimation()
    {
        CreatePrize();
        _currentCrateDestroyed = true;
        // If crates remain, the next one is scheduled 2 s later through the static flags;
        // otherwise tapping is switched off and the play button is shown.
        if (numberOfCrates > 0)
        {
            _timeForNextCrate = Time.time + _waitTimeForNextCrate;
            CrateSelector._isWaitForTap = false;
            CrateSelector._updateCrateAmount = true;
            _currentCrateDestroyed = true;
        }
        else
        {
            CrateTap.gameObject.SetActiveRecursively(false);
            PlayButton.gameObject.SetActiveRecursively(true);
        }
    }

    private void OnPopupWillClose(PBPopup pSender)
    {
        _craterCamera.depth = 1.0f;
        EnableButtons(true);
    }

    private void EnableButtons(bool pEnable)
    {
        promoCrateButton.IsDisable = !pEnable;
        PlayButton.IsDisable = !pEnable;
    }

    /// <summary>
    /// Hack to break crate without tap since Amazon build doesn't have touch screen
    /// </summary>
    private bool ShouldBreakCrateWithoutTap()
    {
        bool lShouldBreakCrate = false;
        // True only for one target platform value; every other build needs real taps.
        if (BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.AmazonTV)
        {
            lShouldBreakCrate = true;
        }
        return lShouldBreakCrate;
    }
}
