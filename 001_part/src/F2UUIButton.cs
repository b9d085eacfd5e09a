/*
 * Drives a single-sprite button through a five-state machine and lets a selectable-component
 * navigator highlight, enlarge and click it. Start falls back to a sprite on the same object,
 * builds the states and subscribes to the navigator. Each OnComponentUpdate steps the machine and
 * then applies highlight colours. Selection scaling multiplies the current scale by 1.1 on Enter
 * and divides by 1.1 on Exit, without storing the original. The sound and colour fields hold
 * settings; this class's own code reads only onClickSound, through HasSound.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class F2UUIButton : F2UUIButtonBase, SelectableComponent
{
    public static readonly Color DEFAULT_PRESSED_COLOR = new Color(0.7f, 0.7f, 0.7f, 0.5f);
    public static readonly Color DEFAULT_DISABLED_COLOR = new Color(0.3f, 0.3f, 0.3f, 0.5f);
    public static readonly Color DEFAULT_ROLLOVER_COLOR = new Color(0.7f, 0.7f, 0.7f, 0.5f);

    public bool waitForSound = true;

    private const float INCREASE_SCALE_FACTOR = 1.1f;
    public KeyCode shortCut;
    public String soundGroupName = "DefaultSoundGroup";
    public BELVONIASoundChannel.Priorities soundPriority = BELVONIASoundChannel.Priorities.Normal;
    public string onClickSound = String.Empty;
    public Color pressedColor = DEFAULT_PRESSED_COLOR;
    public Color disableColor = DEFAULT_DISABLED_COLOR;
    public Color rolloverColor = DEFAULT_ROLLOVER_COLOR;
    public Vector3 rolloverScale = Vector3.one;
    public Color pressedTextColor = BELVONIASprite.DEFAULT_SPRITE_COLOR;
    public Color disableTextColor = BELVONIASprite.DEFAULT_SPRITE_COLOR;
    public SelectableComponentHighlight[] _highlightSprites;
    private Color[] _previousColors;
    public bool enableTextTransformations;
    public bool _shouldSubscribeToNavigator = true;
    private bool _isSelected = false;
    private bool _wasSelected = false;
    private bool _wasDestroyed = false;

    #region Properties
    public bool HasSound
    {
        // True for any onClickSound other than null or an empty string.
        get { return !String.IsNullOrEmpty(onClickSound); }
    }
    #endregion
    
    #region Unity Functions
    protected virtual void Start()
    {
        if (!_sprite)
        {
            // There is no RequireComponent on this class, so _sprite can stay null, and Visible
            // then reports false.
            _sprite = GetComponent<BELVONIASprite>();
        }
        InitializeFSM();
        if (_shouldSubscribeToNavigator)
        {
            SelectableComponentNavigatorManager.Instance.Subscribe(this);
        }
    }
    protected override void OnDestroy()
    {
        _wasDestroyed = true;
        SelectableComponentNavigatorManager.Instance.Unsubscribe(this);
        base.OnDestroy();
    }
    
    

    /// <summary>
    /// Transitions pair a target state with a condition method on the source state. Disabled can
    /// only return to idle, the notify-event state is reached only from pressed, and the machine
    /// starts in idle.
    /// </summary>
    private void InitializeFSM()
    {
        F2UUIButtonIdleState idleState = new F2UUIButtonIdleState(this);
        F2UUIButtonRolloverState rolloverState = new F2UUIButtonRolloverState(this);
        F2UUIButtonPressedState pressedState = new F2UUIButtonPressedState(this);
        F2UUIButtonNotifyEventState notifyEventState = new F2UUIButtonNotifyEventState(this);
        F2UUIButtonDisabledState disabledState = new F2UUIButtonDisabledState(this);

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

        // The machine runs before HandleColor, so the colour comparison sees the colours the
        // current state set this frame.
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
            // Requires the object, a sprite, an active object and an enabled component;
            // HandleColorForSingleSprite also uses this as a condition.
            return gameObject != null && Sprite != null && gameObject.active && enabled;
        }
    }
    public bool IsDestroyed
    {
        get
        {
            return _wasDestroyed;
        }
    }
    public bool HasSelectedState
    {
        get { return false; }
    }
    public void Enter()
    {
        if (!_isSelected)
        {
            // Colours are saved only if the previous update was not selected. That way a
            // brightened tint left over from a quick Exit and Enter is never captured as the
            // default.
            if (!_wasSelected)
            {
                _previousColors = GetDefaultColors();
            }
            // For example, a scale of 2 becomes 2.2 here and returns to 2 after Exit's division,
            // within float rounding.
            transform.localScale = transform.localScale * INCREASE_SCALE_FACTOR;
            _isSelected = true;
            _wasSelected = true;
        }
    }

    public void IncreaseScale()
    {
        // This enlarges the button only when GamepadController reports connected controllers. It
        // does not set _isSelected, so Exit's division does not apply to it.
        if (GamepadController.Instance.AreControllersConnected())
        {
            transform.localScale = transform.localScale * INCREASE_SCALE_FACTOR;
        }
    }
    
    public void Exit()
    {
        if (_isSelected)
        {
            // The scale is divided only while selected, but the flag is cleared in every case.
            transform.localScale = transform.localScale / INCREASE_SCALE_FACTOR;
        }
        _isSelected = false;
    }

    public void Select()
    {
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
            return new Color[] { Sprite.Color };
        }
        // Slots whose highlight entry has no sprite stay at default Color and are never read,
        // because HandleColorForSingleSprite returns early for a null sprite.
        Color[] colors = new Color[_highlightSprites.Length];
        for (int i = 0; i < colors.Length; i++)
        {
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
        if (pSprite == null || !pSprite.enabled || pSprite.Texture == null)
        {
            return;
        }
        // The tint requires selection and Visible, and does not look at the disabled flag. A saved
        // colour of (1, 1, 1, 1) at brightness 0.8 becomes (0.8, 0.8, 0.8, 0.8), alpha included,
        // and stops matching, so the tint is applied only once.
        if (_isSelected && this.Visible)
        {
            if (pSprite.Color == _previousColors[pIndex])
            {
                pSprite.Color = pSprite.Color * pBrightness;
            }
        }
        else
        {
            // On the update after deselection, sprites that no longer show their saved colour get
            // it back.
            if (_wasSelected && pSprite.Color != _previousColors[pIndex])
            {
                pSprite.Color = _previousColors[pIndex];
            }
        }
    }
    #endregion
}
