/*
 * Reads a TV platform's remote and gamepad through AmazonInputHandler and presents them as a
 * ControllerReader indexed by XBox360Inputs values. The constructor builds a table from each
 * button index to a list of platform keys. The GetButton family reports a button active when any
 * key in its list is, so one logical button can come from the gamepad or the remote. Axis reads
 * prefer the left stick and fall back to the right, and static checks decide whether the reader
 * applies to the current build and which devices report a connection.
 */
using System.Collections.Generic;
using UnityEngine;

public class AmazonABSControllerReader : ControllerReader
{
    /// <summary>
    /// Filled once in the constructor; indexes without an entry always read as not pressed.
    /// </summary>
    private Dictionary<int, List<AmazonInputHandler.AmazonKeys>> _buttonIndexToKeyCode;

    public AmazonABSControllerReader(ControllerInputNames pInputNames)
        : base(pInputNames)
    {
        _buttonIndexToKeyCode = new Dictionary<int, List<AmazonInputHandler.AmazonKeys>>();
        MapController();
    }

    public static bool ShouldUseAmazonABSControllerReader()
    {
        // True only for the AmazonTV build target outside the editor.
        return BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.AmazonTV && !Application.isEditor;
    }

    public static bool IsAmazonGamepadControllerReaderConnected()
    {
        return BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.AmazonTV && AmazonInputBinding.Instance.IsControllerConnected();
    }

    public static bool IsAmazonRemoteControllerReaderConnected()
    {
        return BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.AmazonTV && AmazonInputBinding.Instance.IsRemoteConnected();
    }

    public static ControllerInputNames GetInputNames()
    {
        // All 16 button names stay null, since buttons are read through the key table rather than
        // by name; only the axis names are set.
        var buttonNames = new string[16];
        var horizontalAxis = "LeftHorizontal";
        var verticalAxis = "LeftVertical";
        var rightHorizontalAxis = "RightHorizontal";
        var rightVerticalAxis = "RightVertical";
        return new ControllerInputNames(buttonNames, horizontalAxis, verticalAxis, rightHorizontalAxis, rightVerticalAxis);
    }

    public override bool IsControllerConnected()
    {
        // Reports connected whenever the platform check passes, without asking the input binding
        // whether a device is attached.
        return ShouldUseAmazonABSControllerReader();
    }

    #region Inputs
    public override bool GetButtonDown(int pButtonIndex)
    {
        if (!_buttonIndexToKeyCode.ContainsKey(pButtonIndex))
        {
            return false;
        }
        // Any mapped key counts, so the gamepad's A, the remote's DpadCenter or Forward each make
        // button A report down.
        foreach (AmazonInputHandler.AmazonKeys key in _buttonIndexToKeyCode[pButtonIndex])
        {
            if (AmazonInputHandler.Instance.GetKeyDown(key))
            {
                return true;
            }
        }
        return false;
    }

    public override bool GetButton(int pButtonIndex)
    {
        if (!_buttonIndexToKeyCode.ContainsKey(pButtonIndex))
        {
            return false;
        }
        foreach (AmazonInputHandler.AmazonKeys key in _buttonIndexToKeyCode[pButtonIndex])
        {
            if (AmazonInputHandler.Instance.GetKey(key))
            {
                return true;
            }
        }
        return false;
    }

    public override bool GetButtonUp(int pButtonIndex)
    {
        if (!_buttonIndexToKeyCode.ContainsKey(pButtonIndex))
        {
            return false;
        }
        foreach (AmazonInputHandler.AmazonKeys key in _buttonIndexToKeyCode[pButtonIndex])
        {
            if (AmazonInputHandler.Instance.GetKeyUp(key))
            {
                return true;
            }
        }
        return false;
    }

    public override float HorizontalAxisValue()
    {
        var x = AmazonInputHandler.Instance.GetAxisHorizontal();
        // A left-stick value of exactly 0 falls back to the right stick, so either stick steers;
        // when both move, the left one wins.
        if (x == 0)
        {
            x = AmazonInputHandler.Instance.GetAxisHorizontalRight();
        }
        return x;
    }

    public override float VerticalAxisValue()
    {
        var y = AmazonInputHandler.Instance.GetAxisVertical();
        if (y == 0)
        {
            y = AmazonInputHandler.Instance.GetAxisVerticalRight();
        }
        return y;
    }
    #endregion

    #region Private
    private void MapController()
    {
        // Dictionary.Add throws on a repeated index, so each index appears once; B also collects
        // Back and Menu, and X also takes Rewind.
        _buttonIndexToKeyCode.Add((int)XBox360Inputs.A, ListWithKeys(AmazonInputHandler.AmazonKeys.A, AmazonInputHandler.AmazonKeys.DpadCenter, AmazonInputHandler.AmazonKeys.Forward));
        _buttonIndexToKeyCode.Add((int)XBox360Inputs.B, ListWithKeys(AmazonInputHandler.AmazonKeys.Back, AmazonInputHandler.AmazonKeys.Menu, AmazonInputHandler.AmazonKeys.B));
        _buttonIndexToKeyCode.Add((int)XBox360Inputs.X, ListWithKeys(AmazonInputHandler.AmazonKeys.X, AmazonInputHandler.AmazonKeys.Rewind));
        _buttonIndexToKeyCode.Add((int)XBox360Inputs.Y, ListWithKeys(AmazonInputHandler.AmazonKeys.Y));
        _buttonIndexToKeyCode.Add((int)XBox360Inputs.DPadLeft, ListWithKeys(AmazonInputHandler.AmazonKeys.DpadLeft));
        _buttonIndexToKeyCode.Add((int)XBox360Inputs.DPadRight, ListWithKeys(AmazonInputHandler.AmazonKeys.DpadRight));
        _buttonIndexToKeyCode.Add((int)XBox360Inputs.DPadBottom, ListWithKeys(AmazonInputHandler.AmazonKeys.DpadDown));
        _buttonIndexToKeyCode.Add((int)XBox360Inputs.DPadUp, ListWithKeys(AmazonInputHandler.AmazonKeys.DpadUp));
    }

    /// <summary>
    /// The first key is a separate parameter so every list holds at least one key.
    /// </summary>
    private List<AmazonInputHandler.AmazonKeys> ListWithKeys(AmazonInputHandler.AmazonKeys key, params AmazonInputHandler.AmazonKeys[] other)
    {
        var result = new List<AmazonInputHandler.AmazonKeys>();
        result.Add(key);
        foreach (var otherKey in other)
        {
            result.Add(otherKey);
        }
        return result;
    }
    #endregion
}
