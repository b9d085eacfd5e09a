/*
 * Abstract gamepad reader: each subclass reports whether its controller is present and answers
 * button and axis queries by button index.
 */
using UnityEngine;

public abstract class ControllerReader
{
    protected ControllerInputNames _inputNames;

    public ControllerReader(ControllerInputNames pInputNames)
    {
        _inputNames = pInputNames;
    }

    public abstract bool IsControllerConnected();

    #region Input
    public float GetButtonConsideringTimeScale(int pButtonIndex, float pActiveValue)
    {
        // While time is paused, only the press frame counts, so a held button yields pActiveValue
        // once instead of every frame; otherwise it yields pActiveValue for as long as the button
        // is held.
        if (Time.timeScale == 0.0f)
        {
            return GetButtonDown(pButtonIndex) ? pActiveValue : 0.0f;            
        }  
        return GetButton(pButtonIndex) ? pActiveValue : 0.0f;            
    }
    public abstract bool GetButtonDown(int pButtonIndex);
    public abstract bool GetButton(int pButtonIndex);
    public abstract bool GetButtonUp(int pButtonIndex);
    public abstract float HorizontalAxisValue();
    public abstract float VerticalAxisValue();
    #endregion
}
