/*
 * Plays one short scene with the bear between throws, then hands control back to the gameplay
 * manager. Start picks the next clip from a rotating static index, skips the celebratory clips
 * after a bad shot or a gutter ball, and plays the clip on every Animation that owns it. The
 * screen ends once: on a click, Return, Space or gamepad A, or when the clip's wait time runs out.
 * Ending starts the bear's return scene. Meanwhile FixedUpdate fires the drink or towel sound once
 * after a fixed step count, and Exit rearms those counters.
 */
using UnityEngine;

public class CutSceneScreen : PolarBowlerMenuScreen
{

    /// <summary>
    /// Counted in FixedUpdate steps, not seconds: at Unity's default 0.02 s step, 60 steps is 1.2 s
    /// and DRINK_TIME's 100 is 2 s.
    /// </summary>
    private const float TOWEL_TIME = 60f;
    private const float DRINK_TIME = 100f;
    //===============Cut Scenes Anims================
    const string PUMP_FIST_ANIM = "cut_scene_pump_fist_anim";
    const string GUN_FINGERS_ANIM = "cut_scene_gunfingers_anim";
    const string SPORTS_DRINK_ANIM = "cut_scene_sportdrink_anim";
    const string TOWEL_ANIM = "cut_scene_towel_anim";
    const string SANDWICH_ANIM = "cut_scene_eatingsandwich_anim";
    //===============================================

    public string[] animationsName;
    /// <summary>
    /// Parallel to animationsName: a clip's wait time is read at the same index, so this array
    /// needs at least as many entries.
    /// </summary>
    public float[] waitTimes;
    public Animation[] animations;
    public Texture player1Texture, player2Texture;
    public Renderer bearRenderer;
    public GameObject bearBottle, penguinBottle;
    
    private string _selectedAnimation;
    private bool _didFinishScreen, _canPlayTowelSFX, _canPlayDrinkSFX,
                    _canCountTowelTimer = true, _canCountDrinkTimer = true;
    private int _towelTimer = 0, _drinkTimer = 0;
    private float _waitTime = 4.5f, _initialTime;
    private RegularCharacter _regularChar;
    private Color[] _colorArray;
    /// <summary>
    /// Static so the bottle colour keeps alternating from one cut scene to the next.
    /// </summary>
    private static int _currentBottleColorIndex;
    private Color[] ColorArray
    {
        get
        {
            if (_colorArray == null)
            {
                _colorArray = new Color[AMOUNT_OF_COLORS];
                _colorArray[0] = Color.blue;
                _colorArray[1] = Color.green;
            }

            return _colorArray;
        }
    }
    /// <summary>
    /// Must match the length of ColorArray, because HandleBottleScene wraps the index with it.
    /// </summary>
    private const int AMOUNT_OF_COLORS = 2;
	public override void Start ()
	{
		ScoreboardManager.Singleton.DisableScoreBoard ();
		RegularGameplayManager.Singleton.MyPinManager.PlayPinAnimation ();
		
		if (bearRenderer && player1Texture && player2Texture) {
			if (RegularGameplayManager.Singleton.CurrentPlayerIndex == 0) {
				bearRenderer.material.mainTexture = player1Texture;
			} else {
				bearRenderer.material.mainTexture = player2Texture;
			}
		}
		
		base.Start ();
		
		_regularChar = GameObject.FindGameObjectWithTag (Definitions.PLAYER_TAG).GetComponent<RegularCharacter> ();
		FollowBall followBall = GameObject.FindGameObjectWithTag (Definitions.MAIN_CAMERA).GetComponent<FollowBall> ();
        followBall.IngameCamera.enabled = false;
        _initialTime = Time.time;
        // The static index modulo the name count picks the clip, so with 5 names an index of 7
        // plays animationsName[2].
        _selectedAnimation = animationsName[_currentAnimationIndex % animationsName.Length];
        // After a bad shot or a gutter ball, skip the celebration animations
        RoundScore.SHOOT_PERFORMANCE performance = RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.GetLastShootPerformance();
        if (performance == RoundScore.SHOOT_PERFORMANCE.BAD_SHOOT || _regularChar.isInGutter)
        {
            // Steps past the three celebratory clips until a different one comes up; each step
            // also advances the shared index.
            while (_selectedAnimation == GUN_FINGERS_ANIM || _selectedAnimation == PUMP_FIST_ANIM || _selectedAnimation == SANDWICH_ANIM)
            {
                _currentAnimationIndex++;
                _selectedAnimation = animationsName[_currentAnimationIndex % animationsName.Length];
            }
        }
        // Read after any skipping, so the wait time matches the clip actually chosen.
        _waitTime = waitTimes[_currentAnimationIndex % animationsName.Length];
        // Advancing here makes the next cut scene start with the following clip.
        _currentAnimationIndex++;
        _didFinishScreen = false;
        if (_selectedAnimation == SPORTS_DRINK_ANIM)
        {
            HandleBottleScene();
        }
        foreach (Animation myAnimation in animations)
        {
            // Only animations that hold the chosen clip play it; every other animated object is
            // deactivated for this scene.
            if (myAnimation.GetClip(_selectedAnimation))
            {
                myAnimation.Play(_selectedAnimation);
            }
            else
            {
                myAnimation.gameObject.SetActiveRecursively(false);
            }
        }
        GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_A, OnJoystickButtonPressed);
    }

    void OnJoystickButtonPressed(JoystickButtons pButton)
    {
        EndAnimation();
    }
    public override void Update()
    {
        // Once the screen has finished, input and the timer are ignored, while fullscreen toggling
        // and the base update still run every frame.
        if (!_didFinishScreen)
        {
            if (Input.GetMouseButtonDown(0))
            {
                EndAnimation();
            }
            else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
            {
                EndAnimation();
            }
            else if( (_waitTime + _initialTime) < Time.time)
            {
                EndAnimation();
            }
        }
		MenuManager.ToggleFullScreen();
        base.Update();
        
    }
    private void EndAnimation()
    {
        // Several triggers can call this, so the flag lets StartBearReturnScene run only once per
        // showing.
        if (!this._didFinishScreen)
        {
            OnAnimationEnded();
            this._didFinishScreen = true;
        }
    }
    public void FixedUpdate()
    {

        if (_selectedAnimation == SPORTS_DRINK_ANIM)
        {
            if (_canCountDrinkTimer)
            {
                // Counts up to DRINK_TIME once and then stops, so the drink sound plays a single
                // time per showing until Exit resets the counters.
                _drinkTimer++;
                if (_drinkTimer == DRINK_TIME)
                {
                    _canPlayDrinkSFX = true;
                    _drinkTimer = 0;
                    _canCountDrinkTimer = false;
                }
            }
            if (_canPlayDrinkSFX == true)
            {
                BELVONIASoundManager.Instance.PlaySFX(Definitions.DRINK);
                _canPlayDrinkSFX = false;
            }
        }
        else if (_selectedAnimation == TOWEL_ANIM)
        {
            if (_canCountTowelTimer)
            {
                _towelTimer++;
                if (_towelTimer == TOWEL_TIME)
                {
                    _canPlayTowelSFX = true;
                    _towelTimer = 0;
                    _canCountTowelTimer = false;
                }
            }
            if (_canPlayTowelSFX == true)
            {
                BELVONIASoundManager.Instance.PlaySFX(Definitions.TOWEL);
                _canPlayTowelSFX = false;
            }

        }
    }

    public void OnAnimationEnded()
    {
        RegularGameplayManager.Singleton.StartBearReturnScene();
    }

    public override void Exit()
    {
        base.Exit();
        // Rearms the one-shot sound counters for the next time this screen is shown.
        resetTimersInfo();
    }

    private void resetTimersInfo()
    {
        this._canPlayTowelSFX = false;
        this._canPlayDrinkSFX = false;
        this._towelTimer = 0;
        this._drinkTimer = 0;
        this._canCountTowelTimer = true;
        this._canCountDrinkTimer = true;
    }

    private void HandleBottleScene()
    {
        // Both bottles share one colour, taken from ColorArray by the static index: blue, then
        // green on the next drink scene, then blue again.
        bearBottle.renderer.material.color = ColorArray[_currentBottleColorIndex];
        penguinBottle.renderer.material.color = bearBottle.renderer.material.color;
        _currentBottleColorIndex = (_currentBottleColorIndex + 1) % AMOUNT_OF_COLORS;
    }

    private static int _currentAnimationIndex = 0;
}
