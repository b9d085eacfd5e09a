/*
 * A singleton that lasts across scene loads and polls the current ControllerReader every frame,
 * turning its readings into calls to delegates registered per JoystickButtons or JoystickAxis
 * index. Awake sets Instance and takes a reader from ControllerReaderFactory, and a coroutine
 * replaces that reader every five seconds so controller changes are picked up. Update checks
 * sixteen buttons, then folds stick and D-pad input into four axis directions. Fast axis delegates
 * fire every frame a direction is held, and slow ones fire at most once per 0.35-second window.
 * When the reader is null, all axis state is cleared each frame.
 */
using UnityEngine;
using System.Collections;

public class GamepadController : MonoBehaviour
{
    /// <summary>
    /// Dead zone: readings whose magnitude is 0.2 or less count as centred.
    /// </summary>
    private const float MINIMUM_AXIS_VALUE = 0.2f;
    private const float TIME_TO_CHECK_FOR_CONTROLLER_CHANGE = 5f;

    /// <summary>
    /// Fired on a press; the navigator delegates for the same slot fire right after, in the same
    /// frame.
    /// </summary>
    public ButtonDelegate[] buttonDelegates;
    public ButtonDelegate[] navigatorButtonDelegates;
    public ButtonDelegate[] releaseDelegates;
    /// <summary>
    /// CheckAxis uses slot 0 for positive horizontal, 1 for negative horizontal, 2 for positive
    /// vertical and 3 for negative vertical.
    /// </summary>
    public AxisDelegate[] axisDelegates;
    /// <summary>
    /// Slow delegates fire when a direction is first held, then again each time the delayed Invoke
    /// resets its calledDelegates flag while the direction stays held.
    /// </summary>
    public AxisDelegate[] axisDelegatesSlow;
    public AxisClearedDelegate clearHorizontalAxisDelegate;
    public AxisClearedDelegate clearVerticalAxisDelegate;
    public ButtonDelegate[] backUpDelegates;
    public ButtonDelegate[] backUpReleaseDelegates;
    /// <summary>
    /// One flag per axis direction; true means the slow delegate has fired and is waiting for its
    /// reset or for the axis to centre.
    /// </summary>
    public bool[] calledDelegates;

    public static GamepadController Instance;

    private ControllerReader _controllerReader;
    /// <summary>
    /// Holds the previous frame's GetButtonDown result, not whether the button is held.
    /// </summary>
    private bool[] _buttonPressed;
    private float _pressedDelay;

    private void Awake()
    {
        // Because the object survives scene loads, the most recent Awake decides which object
        // Instance refers to.
        DontDestroyOnLoad(gameObject);
        Instance = this;
        Initialize();
    }

    private void Start()
    {
        StartCoroutine(CheckControlsChange());
    }

    private void Update()
    {
        // Clearing here stops directions and slow-delegate flags from staying latched while there
        // is no reader.
        if(_controllerReader != null)
        {
            for(int i = 0; i < 16; i++)
            {
                CheckJoystick(i);
            }
            CheckAxis();
        }
        else
        {
            ClearHorizontal();
            ClearVertical();
            ClearCalledDelegates();
        }
    }

    private IEnumerator CheckControlsChange()
    {
        while(true)
        {
            yield return new WaitForSeconds(TIME_TO_CHECK_FOR_CONTROLLER_CHANGE);
            // The reader is replaced unconditionally, possibly with null, and the button and axis
            // arrays are kept across the swap.
            _controllerReader = ControllerReaderFactory.Instance.ControllerReaderForCurrentController();
        }
    }

    private void Initialize()
    {
        _controllerReader = ControllerReaderFactory.Instance.ControllerReaderForCurrentController();
        // Update and CheckJoystick assume sixteen button slots, and CheckAxis assumes four axis
        // slots.
        _buttonPressed = new bool[16];
        buttonDelegates = new ButtonDelegate[16];
        navigatorButtonDelegates = new ButtonDelegate[16];
        releaseDelegates = new ButtonDelegate[16];
        backUpDelegates = new ButtonDelegate[16];
        backUpReleaseDelegates = new ButtonDelegate[16];
        for(int i = 0; i < 16; i++)
        {
            _buttonPressed[i] = false;
            releaseDelegates[i] = null;
            buttonDelegates[i] = null;
            backUpDelegates[i] = null;
            backUpReleaseDelegates[i] = null;
            navigatorButtonDelegates[i] = null;
        }
        axisDelegates = new AxisDelegate[4];
        axisDelegatesSlow = new AxisDelegate[4];
        for(int i = 0; i < 4; i++)
        {
            axisDelegates[i] = null;
            axisDelegatesSlow[i] = null;
        }
        calledDelegates = new bool[4];
    }

    private JoystickButtons IndexToButton(int pIndex)
    {
        return (JoystickButtons)pIndex;
    }

    private JoystickAxis IndexToAxis(int pIndex)
    {
        return (JoystickAxis)pIndex;
    }

    private void CheckJoystick(int pButtonIndex)
    {
        // Only the down-edge is read, so delegates fire only when the previous frame had no
        // down-edge for this button.
        bool isPressed = _controllerReader.GetButtonDown(pButtonIndex);
        if(!_buttonPressed[pButtonIndex])
        {
            if(isPressed)
            {
                if(buttonDelegates[pButtonIndex] != null)
                {
                    buttonDelegates[pButtonIndex](IndexToButton(pButtonIndex));
                }
                if(navigatorButtonDelegates[pButtonIndex] != null)
                {
                    navigatorButtonDelegates[pButtonIndex](IndexToButton(pButtonIndex));
                }
            }
        }
        // Release is checked on its own, whatever the press state.
        if(_controllerReader.GetButtonUp(pButtonIndex) && releaseDelegates[pButtonIndex] != null)
        {
            releaseDelegates[pButtonIndex](IndexToButton(pButtonIndex));
        }
        _buttonPressed[pButtonIndex] = isPressed;
    }

    private void CheckAxis()
    {
        float horizontalAxisValue = _controllerReader.HorizontalAxisValue();
        // A zero stick reading falls back to the D-pad slots: 13 with +1, then 12 with -1;
        // vertical uses 14 with +1, then 15 with -1.
        if(horizontalAxisValue == 0f)
        {
            horizontalAxisValue = _controllerReader.GetButtonConsideringTimeScale(13, 1f);
        }
        if(horizontalAxisValue == 0f)
        {
            horizontalAxisValue = _controllerReader.GetButtonConsideringTimeScale(12, -1f);
        }
        float verticalAxisValue = _controllerReader.VerticalAxisValue();
        if(verticalAxisValue == 0f)
        {
            verticalAxisValue = _controllerReader.GetButtonConsideringTimeScale(14, 1f);
        }
        if(verticalAxisValue == 0f)
        {
            verticalAxisValue = _controllerReader.GetButtonConsideringTimeScale(15, -1f);
        }
        // For example, -0.5 is below -0.2, so slot 1 fires; 0.15 lies inside the dead zone and
        // clears both horizontal directions.
        if(horizontalAxisValue < -MINIMUM_AXIS_VALUE)
        {
            CallDelegate(1);
        }
        else if(horizontalAxisValue > MINIMUM_AXIS_VALUE)
        {
            CallDelegate(0);
        }
        else
        {
            ClearHorizontal();
        }
        // A value above 0.2 goes to slot 2 and one below -0.2 goes to slot 3.
        if(verticalAxisValue < -MINIMUM_AXIS_VALUE)
        {
            CallDelegate(3);
        }
        else if(verticalAxisValue > MINIMUM_AXIS_VALUE)
        {
            CallDelegate(2);
        }
        else
        {
            ClearVertical();
        }
    }

    private void ClearHorizontal()
    {
        // This runs every frame the axis is centred, not only on the change, so the clear delegate
        // is called repeatedly while the axis is idle.
        if(clearHorizontalAxisDelegate != null)
        {
            clearHorizontalAxisDelegate();
        }
        calledDelegates[1] = false;
        calledDelegates[0] = false;
        // Cancelling pending resets means a later push starts a fresh 0.35-second window instead
        // of inheriting an older timer.
        CancelInvoke("ClearHorizontalPositive");
        CancelInvoke("ClearHorizontalNegative");
    }

    private void ClearVertical()
    {
        if(clearVerticalAxisDelegate != null)
        {
            clearVerticalAxisDelegate();
        }
        calledDelegates[3] = false;
        calledDelegates[2] = false;
        CancelInvoke("ClearVerticalPositive");
        CancelInvoke("ClearVerticalNegative");
    }

    /// <summary>
    /// Holding right for about a second fires axisDelegates[0] every frame and axisDelegatesSlow[0]
    /// at roughly 0, 0.35 and 0.7 seconds.
    /// </summary>
    private void CallDelegate(int buttonIndex)
    {
        if(!calledDelegates[buttonIndex])
        {
            if(axisDelegatesSlow[buttonIndex] != null)
            {
                axisDelegatesSlow[buttonIndex](IndexToAxis(buttonIndex));
            }
            calledDelegates[buttonIndex] = true;
            CallRespectiveClearFunction(buttonIndex);
        }
        if(axisDelegates[buttonIndex] != null)
        {
            axisDelegates[buttonIndex](IndexToAxis(buttonIndex));
        }
    }

    private void ClearDelegate(int index)
    {
        calledDelegates[index] = false;
    }

    private void ClearCalledDelegates()
    {
        for(int i = 0; i < 4; i++)
        {
            calledDelegates[i] = false;
        }
    }

    private void CallRespectiveClearFunction(int index)
    {
        // Unity finds Invoke targets by string, so these names must match the private Clear
        // methods below exactly.
        float delay = 0.35f;
        switch(IndexToAxis(index))
        {
            case JoystickAxis.AXIS_HORIZONTAL_POSITIVE:
                Invoke("ClearHorizontalPositive", delay);
                break;
            case JoystickAxis.AXIS_HORIZONTAL_NEGATIVE:
                Invoke("ClearHorizontalNegative", delay);
                break;
            case JoystickAxis.AXIS_VERTICAL_POSITIVE:
                Invoke("ClearVerticalPositive", delay);
                break;
            case JoystickAxis.AXIS_VERTICAL_NEGATIVE:
                Invoke("ClearVerticalNegative", delay);
                break;
        }
    }

    private void ClearHorizontalPositive()
    {
        ClearDelegate(0);
    }

    private void ClearHorizontalNegative()
    {
        ClearDelegate(1);
    }

    private void ClearVerticalPositive()
    {
        ClearDelegate(2);
    }

    private void ClearVerticalNegative()
    {
        ClearDelegate(3);
    }

    public bool AreControllersConnected()
    {
        // Returns false both when there is no reader and when the reader reports its controller
        // gone.
        return _controllerReader != null && _controllerReader.IsControllerConnected();
    }

    public void SetDelegate(JoystickButtons pIndex, ButtonDelegate pDelegate)
    {
        // += builds a multicast delegate, so adding the same handler twice makes it run twice per
        // press, and each Remove call takes one copy off.
        buttonDelegates[(int)pIndex] += pDelegate;
    }

    public void SetNavigatorDelegate(JoystickButtons pIndex, ButtonDelegate pDelegate)
    {
        navigatorButtonDelegates[(int)pIndex] += pDelegate;
    }

    public void RemoveDelegate(JoystickButtons pIndex, ButtonDelegate pDelegate)
    {
        buttonDelegates[(int)pIndex] -= pDelegate;
    }

    public void RemoveNavigatorDelegate(JoystickButtons pIndex, ButtonDelegate pDelegate)
    {
        navigatorButtonDelegates[(int)pIndex] -= pDelegate;
    }

    public void SetReleaseDelegate(JoystickButtons pIndex, ButtonDelegate pDelegate)
    {
        releaseDelegates[(int)pIndex] += pDelegate;
    }

    public void RemoveReleaseDelegate(JoystickButtons pIndex, ButtonDelegate pDelegate)
    {
        releaseDelegates[(int)pIndex] -= pDelegate;
    }

    public void SetAxisSlowDelegate(JoystickAxis pIndex, AxisDelegate pDelegate)
    {
        axisDelegatesSlow[(int)pIndex] += pDelegate;
    }

    public void RemoveAxisSlowDelegate(JoystickAxis pIndex, AxisDelegate pDelegate)
    {
        axisDelegatesSlow[(int)pIndex] -= pDelegate;
    }

    public void SetAxisDelegate(JoystickAxis pIndex, AxisDelegate pDelegate)
    {
        axisDelegates[(int)pIndex] += pDelegate;
    }

    public void RemoveAxisDelegate(JoystickAxis pIndex, AxisDelegate pDelegate)
    {
        axisDelegates[(int)pIndex] -= pDelegate;
    }

    public void SetClearHorizontalAxisDelegate(AxisClearedDelegate pDelegate)
    {
        clearHorizontalAxisDelegate += pDelegate;
    }

    public void SetClearVerticalAxisDelegate(AxisClearedDelegate pDelegate)
    {
        clearVerticalAxisDelegate += pDelegate;
    }

    public delegate void AxisClearedDelegate();
    public delegate void AxisDelegate(JoystickAxis pAxis);
    public delegate void ButtonDelegate(JoystickButtons pButton);
}
