/*
 * Reads a controller through Unity's named input buttons and axes, using the names held in the
 * base class's _inputNames. Button queries turn a slot index into a configured name. Axis queries
 * fall back from the left stick to the right stick, and then to D-pad keys reported by
 * UnrecognizedInputHandler.
 */
using UnityEngine;

public class DefaultInputControllerReader : ControllerReader
{
    public DefaultInputControllerReader(ControllerInputNames pInputNames) : base(pInputNames)
    {
    }

    public static bool IsDefaultControllerConnected()
    {
        // Any attached joystick counts, whatever its name.
        return Input.GetJoystickNames().Length > 0;
    }

    public override bool IsControllerConnected()
    {
        return IsDefaultControllerConnected();
    }

    public override bool GetButtonDown(int pButtonIndex)
    {
        // Null or empty slot names count as unmapped and read as not pressed. The index must lie
        // within the names array, which the controller classes build with sixteen slots.
        if(_inputNames.ButtonNames[pButtonIndex] == null || _inputNames.ButtonNames[pButtonIndex] == string.Empty)
        {
            return false;
        }
        return Input.GetButtonDown(_inputNames.ButtonNames[pButtonIndex]);
    }

    public override bool GetButton(int pButtonIndex)
    {
        if(_inputNames.ButtonNames[pButtonIndex] == null || _inputNames.ButtonNames[pButtonIndex] == string.Empty)
        {
            return false;
        }
        return Input.GetButton(_inputNames.ButtonNames[pButtonIndex]);
    }

    public override bool GetButtonUp(int pButtonIndex)
    {
        if(_inputNames.ButtonNames[pButtonIndex] == null || _inputNames.ButtonNames[pButtonIndex] == string.Empty)
        {
            return false;
        }
        return Input.GetButtonUp(_inputNames.ButtonNames[pButtonIndex]);
    }

    public override float HorizontalAxisValue()
    {
        // Raw values skip Unity's smoothing. A fallback is used only when the earlier reading is
        // exactly zero; for example, left 0 and right 0.6 returns 0.6.
        float value = Input.GetAxisRaw(_inputNames.HorizontalAxisName);
        if(value == 0f)
        {
            value = Input.GetAxisRaw(_inputNames.RightHorizontalAxisName);
        }
        if(value == 0f)
        {
            // Left is checked first, so if both D-pad keys report held, the result is -1.
            if(UnrecognizedInputHandler.Instance.GetKey(UnrecognizedInputHandler.UNRECOGNIZED_KEY.DPAD_LEFT_KEY))
            {
                value = -1f;
            }
            else if(UnrecognizedInputHandler.Instance.GetKey(UnrecognizedInputHandler.UNRECOGNIZED_KEY.DPAD_RIGHT_KEY))
            {
                value = 1f;
            }
        }
        return value;
    }

    public override float VerticalAxisValue()
    {
        // This uses the same left-stick, right-stick and D-pad chain as the horizontal axis, with
        // down giving -1 and up giving +1.
        float value = Input.GetAxisRaw(_inputNames.VerticalAxisName);
        if(value == 0f)
        {
            value = Input.GetAxisRaw(_inputNames.RightVerticalAxisName);
        }
        if(value == 0f)
        {
            if(UnrecognizedInputHandler.Instance.GetKey(UnrecognizedInputHandler.UNRECOGNIZED_KEY.DPAD_DOWN_KEY))
            {
                value = -1f;
            }
            else if(UnrecognizedInputHandler.Instance.GetKey(UnrecognizedInputHandler.UNRECOGNIZED_KEY.DPAD_UP_KEY))
            {
                value = 1f;
            }
        }
        return value;
    }
}
