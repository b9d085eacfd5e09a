/*
 * Reads a controller through Moga_Input instead of Unity's input manager. Button indices become
 * KeyCodes taken from a Moga_ControllerManager component found in the scene, and the axes come
 * from fixed Moga_Input axis names. The manager is cached in a static field shared by all
 * instances and registered with Moga_Input when first found. The ControllerInputNames passed in go
 * to the base class and are not consulted by these overrides.
 */
using UnityEngine;
using System.Collections.Generic;

public class MOGAControllerReader : ControllerReader
{
    private static Moga_ControllerManager _mogaManager;
    private Dictionary<int, KeyCode> _buttonIndexToKeyCode;

    public MOGAControllerReader(ControllerInputNames pInputNames) : base(pInputNames)
    {
        MapController();
    }

    private static Moga_ControllerManager MogaManager
    {
        get
        {
            // The scene search repeats on each access until the manager is found, so one created
            // later is still picked up; registration runs when the cache fills.
            if(_mogaManager == null)
            {
                GameObject mogaManagerObject = GameObject.Find("MogaControllerManager");
                if(mogaManagerObject != null)
                {
                    _mogaManager = mogaManagerObject.GetComponent<Moga_ControllerManager>();
                }
                if(_mogaManager != null)
                {
                    Moga_Input.RegisterMogaController();
                }
            }
            return _mogaManager;
        }
    }

    public static bool IsMOGAControllerConnected()
    {
        return MogaManager != null && MogaManager.isControllerConnected();
    }

    public override bool IsControllerConnected()
    {
        return IsMOGAControllerConnected();
    }

    public override bool GetButtonDown(int pButtonIndex)
    {
        // Slots with no entry, such as 3 and 8, read as not pressed.
        return _buttonIndexToKeyCode.ContainsKey(pButtonIndex) && Moga_Input.GetKeyDown(_buttonIndexToKeyCode[pButtonIndex]);
    }

    public override bool GetButton(int pButtonIndex)
    {
        return _buttonIndexToKeyCode.ContainsKey(pButtonIndex) && Moga_Input.GetKey(_buttonIndexToKeyCode[pButtonIndex]);
    }

    public override bool GetButtonUp(int pButtonIndex)
    {
        return _buttonIndexToKeyCode.ContainsKey(pButtonIndex) && Moga_Input.GetKeyUp(_buttonIndexToKeyCode[pButtonIndex]);
    }

    public override float HorizontalAxisValue()
    {
        return Moga_Input.GetAxisRaw("P1 Horizontal");
    }

    public override float VerticalAxisValue()
    {
        // The reading is negated before returning, so a raw 0.8 yields -0.8.
        return -1f * Moga_Input.GetAxisRaw("P1 Vertical");
    }

    private void MapController()
    {
        if(MogaManager == null)
        {
            return;
        }
        // Slots 3 and 8 get no entry here.
        _buttonIndexToKeyCode = new Dictionary<int, KeyCode>();
        _buttonIndexToKeyCode.Add(0, MogaManager.p1ButtonX);
        _buttonIndexToKeyCode.Add(1, MogaManager.p1ButtonA);
        _buttonIndexToKeyCode.Add(2, MogaManager.p1ButtonB);
        _buttonIndexToKeyCode.Add(4, MogaManager.p1ButtonL1);
        _buttonIndexToKeyCode.Add(5, MogaManager.p1ButtonR1);
        _buttonIndexToKeyCode.Add(6, MogaManager.p1ButtonL2);
        _buttonIndexToKeyCode.Add(7, MogaManager.p1ButtonR2);
        _buttonIndexToKeyCode.Add(9, MogaManager.p1ButtonStart);
        _buttonIndexToKeyCode.Add(10, MogaManager.p1ButtonL3);
        _buttonIndexToKeyCode.Add(11, MogaManager.p1ButtonR3);
        _buttonIndexToKeyCode.Add(12, MogaManager.p1ButtonDPadLeft);
        _buttonIndexToKeyCode.Add(13, MogaManager.p1ButtonDPadRight);
        _buttonIndexToKeyCode.Add(15, MogaManager.p1ButtonDPadDown);
        _buttonIndexToKeyCode.Add(14, MogaManager.p1ButtonDPadUp);
    }
}
