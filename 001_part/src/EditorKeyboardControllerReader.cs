/*
 * Passes each slot's name straight to Unity's key queries, so every non-empty name must be a valid
 * key name. Axis values are always zero, which leaves direction input to the button slots.
 */
using UnityEngine;

public class EditorKeyboardControllerReader : ControllerReader
{
    public EditorKeyboardControllerReader(ControllerInputNames pInputNames) : base(pInputNames)
    {
    }

    public override bool IsControllerConnected()
    {
        return EditorKeyboardController.IsConnected();
    }

    public override bool GetButtonDown(int pButtonIndex)
    {
        // Null or empty names read as not pressed; any other name goes to Input.GetKeyDown as a
        // key name.
        if(_inputNames.ButtonNames[pButtonIndex] == null || _inputNames.ButtonNames[pButtonIndex] == string.Empty)
        {
            return false;
        }
        return Input.GetKeyDown(_inputNames.ButtonNames[pButtonIndex]);
    }

    public override bool GetButton(int pButtonIndex)
    {
        if(_inputNames.ButtonNames[pButtonIndex] == null || _inputNames.ButtonNames[pButtonIndex] == string.Empty)
        {
            return false;
        }
        return Input.GetKey(_inputNames.ButtonNames[pButtonIndex]);
    }

    public override bool GetButtonUp(int pButtonIndex)
    {
        if(_inputNames.ButtonNames[pButtonIndex] == null || _inputNames.ButtonNames[pButtonIndex] == string.Empty)
        {
            return false;
        }
        return Input.GetKeyUp(_inputNames.ButtonNames[pButtonIndex]);
    }

    public override float HorizontalAxisValue()
    {
        // Zero here makes GamepadController fall back to buttons 12 to 15 for direction.
        return 0f;
    }

    public override float VerticalAxisValue()
    {
        return 0f;
    }
}
