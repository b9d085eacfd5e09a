/*
 * Keeps the current four-way digital direction as a set of flags, changed only by callbacks
 * registered with GamepadController one frame after Start. Each press callback sets its direction
 * and clears the opposite one, so Up and Down, or Left and Right, are not both set by presses. The
 * clear callbacks remove every bit of the Horizontal or Vertical mask, and IsPressed lets callers
 * test the flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DigitalInputManager : MonoBehaviour
{

    private DigitalInputDirection _currentBaseDirection;
    public DigitalInputDirection currentDirection
    {
        get { return _currentBaseDirection; }
    }

    void Start()
    {
        StartCoroutine(SubscribeToInput());
    }
    
    IEnumerator SubscribeToInput()
    {
        // Waiting one frame means GamepadController.Instance is first read on the frame after
        // Start.
        yield return null;
        GamepadController.Instance.SetAxisDelegate(JoystickAxis.AXIS_HORIZONTAL_POSITIVE, KeyRightPressed);
        GamepadController.Instance.SetAxisDelegate(JoystickAxis.AXIS_HORIZONTAL_NEGATIVE, KeyLeftPressed);
        GamepadController.Instance.SetAxisDelegate(JoystickAxis.AXIS_VERTICAL_POSITIVE, KeyUpPressed);
        GamepadController.Instance.SetAxisDelegate(JoystickAxis.AXIS_VERTICAL_NEGATIVE, KeyDownPressed);
        GamepadController.Instance.SetClearHorizontalAxisDelegate(ClearHorizontalKeys);
        GamepadController.Instance.SetClearVerticalAxisDelegate(ClearVerticalKeys);
    }

    public bool IsPressed(DigitalInputDirection pDirection)
    {
        // True if any requested flag is set, so asking for Up|Left returns true while only Left is
        // held.
        return (pDirection & _currentBaseDirection) != 0;
    }

    void KeyUpPressed(JoystickAxis pAxis)
    {
        _currentBaseDirection &= ~DigitalInputDirection.Down; // Clear oppsite key
        _currentBaseDirection |= DigitalInputDirection.Up; // Set new key
    }

    void KeyDownPressed(JoystickAxis pAxis)
    {
        _currentBaseDirection &= ~DigitalInputDirection.Up; // Clear oppsite key
        _currentBaseDirection |= DigitalInputDirection.Down; // Set new key
    }

    void KeyLeftPressed(JoystickAxis pAxis)
    {
        _currentBaseDirection &= ~DigitalInputDirection.Right; // Clear oppsite key
        _currentBaseDirection |= DigitalInputDirection.Left; // Set new key
    }

    void KeyRightPressed(JoystickAxis pAxis)
    {
        _currentBaseDirection &= ~DigitalInputDirection.Left; // Clear oppsite key
        _currentBaseDirection |= DigitalInputDirection.Right; // Set new key
    }

    void ClearHorizontalKeys()
    {
        // Removes every bit in the Horizontal mask at once.
        _currentBaseDirection &= ~DigitalInputDirection.Horizontal;
    }

    void ClearVerticalKeys()
    {
        _currentBaseDirection &= ~DigitalInputDirection.Vertical;
    }
}
