/*
 * Drives an animated-sprite button through a five-state machine and lets a selectable-component
 * navigator highlight and click it. Start finds the animated sprite and its "hit_area" child
 * sprite, builds the states and then subscribes to the navigator. Each OnComponentUpdate steps the
 * machine and then applies highlight colours. Enter and Exit scale the button and flip the
 * selection flags that HandleColor reads; HandleColor tints the sprites once when selection starts
 * and gives the saved colours back once after it ends. Select raises OnClick directly rather than
 * going through the state machine.
 */
using UnityEngine;
using System;


[ExecuteInEditMode]
[RequireComponent(typeof(BELVONIAAnimatedSprite))]
public class F2UUIAnimatedButton : F2UUIButtonBase, SelectableComponent
{
    public const string HIT_AREA_SPRITE_NAME = "hit_area";
    
    public const string IDLE_LABEL_NAME = "idle";
    public const string DOWN_LABEL_NAME = "down";
    public const string UP_LABEL_NAME = "up";
    public const string OVER_LABEL_NAME = "over";
    public const string RELEASED_LABEL_NAME = "released";
    public const string PRESS_LABEL_NAME = "press";
    public const string PRESSED_LABEL_NAME = "pressed";
    public const string DISABLED_LABEL_NAME = "disabled";

    public bool waitForAnimation = true;

    private const float INCREASE_SCALE_FACTOR = 1.1f;

    public KeyCode shortCut;
    [SerializeField]
    protected BELVONIAAnimatedSprite _animatedSprite;
    /// <summary>
    /// Enter saves the scale here before enlarging it, so Exit can restore the exact value instead
    /// of dividing it back.
    /// </summary>
    protected Vector3 _normalButtonScale = new Vector3(1f, 1f, 1f);
    /// <summary>
    /// When this is null or empty, only Sprite is tinted, with DEFAULT_HIGHLIGHT. Otherwise each
    /// entry is tinted with its own intensity, and its index lines up with _previousColors.
    /// </summary>
    public SelectableComponentHighlight[] _highlightSprites;
    /// <summary>
    /// These colours are captured when a selection starts and compared each frame to decide whether
    /// the tint still needs applying or restoring.
    /// </summary>
    private Color[] _previousColors;
    public bool _shouldSubscribeToNavigator = true;
    private bool _isSelected = false;
    /// <summary>
    /// HandleColor copies _isSelected into this at the end of each update, so it holds the previous
    /// frame's selection. Enter also sets it, which keeps the saved colours through an Exit and
    /// Enter that happen before the next update.
    /// </summary>
    private bool _wasSelected = false;
    /// <summary>
    /// Set in OnDestroy and reported through IsDestroyed.
    /// </summary>
    private bool _wasDestroyed = false;

    #region Properties
    public BELVONIAAnimatedSprite AnimatedSprite
    {
        get { return _animatedSprite; }
        set { _animatedSprite = value; }
    }
    #endregion

    #region Unity Functions
    protected virtual void Start()
    {
        if (!_animatedSprite)
        {
            _animatedSprite = GetComponent<BELVONIAAnimatedSprite>();
        }

        if (_animatedSprite)
        {
            FPLUIUtils.SetAllAnimationsResetWhenBecameVisibleRecursively(_animatedSprite.transform, false);
        }

        // _sprite backs Sprite, Center and Visible, so navigation uses the hit area's screen
        // bounds whenever no sprite was assigned.
        if (_animatedSprite && !_sprite)
        {
            _sprite = _animatedSprite.GetChildSpriteByName(HIT_AREA_SPRITE_NAME);
        }

        InitializeFSM();
        if (_shouldSubscribeToNavigator)
        {
            SelectableComponentNavigatorManager.Instance.Subscribe(this);
        }
    }
    protected override void OnDestroy()
    {
        // This is set before unsubscribing, so IsDestroyed already reads true for the rest of the
        // teardown.
        _wasDestroyed = true;
        SelectableComponentNavigatorManager.Instance.Unsubscribe(this);
        base.OnDestroy();
    }    

    /// <summary>
    /// Each transition pairs a target state with a condition method on its source state. Every
    /// state except disabled has a route to disabled, whose only exit is idle, and only pressed
    /// leads to the notify-event state. The machine starts in idle.
    /// </summary>
    private void InitializeFSM()
    {
        F2UUIAnimatedButtonIdleState idleState = new F2UUIAnimatedButtonIdleState(this);
        F2UUIAnimatedButtonRolloverState rolloverState = new F2UUIAnimatedButtonRolloverState(this);
        F2UUIAnimatedButtonPressedState pressedState = new F2UUIAnimatedButtonPressedState(this);
        F2UUIAnimatedButtonNotifyEventState notifyEventState = new F2UUIAnimatedButtonNotifyEventState(this);
        F2UUIAnimatedButtonDisabledState disabledState = new F2UUIAnimatedButtonDisabledState(this);

        idleState.Transitions.Add(
            new F2UTransition(
                disabledState,
                idleState.GoToDisabledState
            )
        );
        idleState.Transitions.Add(
            new F2UTransition(
                pressedState,
                idleState.GoToPressedState
            )
        );
        idleState.Transitions.Add(
            new F2UTransition(
                rolloverState,
                idleState.GoToRolloverState
            )
        );

        rolloverState.Transitions.Add(
            new F2UTransition(
                disabledState,
                rolloverState.GoToDisabledState
            )
        );
        rolloverState.Transitions.Add(
            new F2UTransition(
                pressedState,
                rolloverState.GoToPressedState
            )
        );
        rolloverState.Transitions.Add(
            new F2UTransition(
                idleState,
                rolloverState.GoToIdleState
            )
        );

        pressedState.Transitions.Add(
            new F2UTransition(
                disabledState,
                pressedState.GoToDisabledState
            )
        );
        pressedState.Transitions.Add(
            new F2UTransition(
                notifyEventState,
                pressedState.GoToNotifyEventState
            )
        );
        pressedState.Transitions.Add(
            new F2UTransition(
                idleState,
                pressedState.GoToIdleState
            )
        );
        pressedState.Transitions.Add(
            new F2UTransition(
                rolloverState,
                pressedState.GoToRolloverState
            )
        );


        notifyEventState.Transitions.Add(
            new F2UTransition(
                disabledState,
                notifyEventState.GoToDisabledState
            )
        );
        notifyEventState.Transitions.Add(
            new F2UTransition(
                rolloverState,
                notifyEventState.GoToRolloverState
            )
        );
        notifyEventState.Transitions.Add(
            new F2UTransition(
                idleState,
                notifyEventState.GoToIdleState
            )
        );

        disabledState.Transitions.Add(
            new F2UTransition(
                idleState,
                disabledState.GoToIdleState
            )
        );

        _fsm.CurrentState = idleState;
    }

    public override void OnComponentUpdate()
    {
        base.OnComponentUpdate();

        // The machine steps before HandleColor, so the colour comparison sees whatever colours the
        // current state left this frame.
        _fsm.Update();

        HandleColor();
    }
    #endregion

    #region SelectableComponent
    public long Id
    {
        get;
        set;
    }
    public Vector2 Center
    {
        get
        {
            return this.Sprite.GetUnityScreenBounds().center;
        }
    }
    public bool Visible
    {
        get
        {
            // A button whose hit area sprite was never found counts as not visible, and so does
            // one on an inactive object or with the component disabled.
            return gameObject != null && Sprite != null && gameObject.active && enabled;
        }
    }
    public bool HasSelectedState
    {
        get { return false; }
    }
    public bool IsDestroyed
    {
        get
        {
            return _wasDestroyed;
        }
    }
    public void Enter()
    {
        // Repeated Enter calls while selected do nothing, so the scale is enlarged only once.
        if (!_isSelected)
        {
            // If an Exit and Enter happen before HandleColor runs, the sprites still carry the
            // brightened tint. Skipping the capture here keeps that tint from becoming the saved
            // default.
            if (!_wasSelected)
            {
                _previousColors = GetDefaultColors();
            }
            _normalButtonScale = transform.localScale;
            // For example, a scale of (2, 2, 1) becomes (2.2, 2.2, 1.1).
            transform.localScale = _normalButtonScale * INCREASE_SCALE_FACTOR;
            _isSelected = true;
            _wasSelected = true;
        }
    }
    public void Exit()
    {
        if (_isSelected)
        {
            // Restores the scale saved by Enter. An Exit without a prior Enter changes nothing.
            transform.localScale = _normalButtonScale;
            _isSelected = false;
        }
    }

    public void Select()
    {
        // The click fires only with a handler present, the component enabled and the button not
        // disabled; no pressed or notify state is involved.
        if ((null != OnClick) && enabled && (false == _isDisable))
        {
            OnClick(this);
        }
    }

    public void Deselect()
    {

    }
    public void OnKeyPressed(SelectableComponentNavigator.ComponentKey pKey)
    {

    }
    private Color[] GetDefaultColors()
    {
        if (_highlightSprites == null || _highlightSprites.Length == 0)
        {
            // A single slot at index 0 matches the index HandleColor passes for Sprite.
            return new Color[] { Sprite.Color };
        }
        Color[] colors = new Color[_highlightSprites.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            // Entries with no sprite keep a default Color slot. HandleColorForSingleSprite returns
            // early for them, so that slot is never read.
            if (_highlightSprites[i].Sprite != null)
            {
                colors[i] = _highlightSprites[i].Sprite.Color;
            }
        }
        return colors;
    }
    private void HandleColor()
    {
        if (_highlightSprites == null || _highlightSprites.Length == 0)
        {
            HandleColorForSingleSprite(Sprite, SelectableComponentHighlight.DEFAULT_HIGHLIGHT, 0);
        }
        else
        {
            int index = 0;
            foreach (SelectableComponentHighlight uiHighlights in _highlightSprites)
            {
                HandleColorForSingleSprite(uiHighlights.Sprite, uiHighlights.HighlightIntensity, index);
                index++;
            }
        }
        // The saved colours are given back once after the exit; then the button's states set its colours again.
        _wasSelected = _isSelected;
    }
    private void HandleColorForSingleSprite(BELVONIASprite pSprite, float pBrightness, int pIndex)
    {
        // Sprites that are missing, disabled or have no texture are left untouched.
        if (pSprite == null || !pSprite.enabled || pSprite.Texture == null)
        {
            return;
        }
        if (_isSelected && !IsDisable)
        {
            // The equality check makes the tint apply once. For example, a saved colour of (1, 1,
            // 1, 1) at brightness 0.8 becomes (0.8, 0.8, 0.8, 0.8), alpha included, and no longer
            // matches on the next frame. If a state repaints the sprite while it is selected, the
            // tint is not applied on top.
            if (pSprite.Color == _previousColors[pIndex])
            {
                pSprite.Color = pSprite.Color * pBrightness;
            }
        }
        else
        {
            // This runs only on the first update after selection ends, and only for sprites whose
            // colour differs from the saved one.
            if (_wasSelected && pSprite.Color != _previousColors[pIndex])
            {
                pSprite.Color = _previousColors[pIndex];
            }
        }
    }
    #endregion
}
