/*
 * Describes a controller read through Unity's input manager on iOS. It counts as connected only
 * when Unity lists a joystick and the app runs as an iPhone player, and it is read by a
 * DefaultInputControllerReader over prefixed names.
 */
using UnityEngine;

public class MogaIOSController
{
    public static bool IsConnected()
    {
        // The joystick name is not checked, so any controller listed on that platform matches.
        return Input.GetJoystickNames().Length > 0 && Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static ControllerReader CreateControllerReader()
    {
        return new DefaultInputControllerReader(CreateInputNames());
    }

    private static ControllerInputNames CreateInputNames()
    {
        string[] buttonNames = new string[16];
        string prefix = "MOGAiOS_Button";
        buttonNames[0] = prefix + "X";
        buttonNames[1] = prefix + "A";
        buttonNames[2] = prefix + "B";
        buttonNames[3] = prefix + "Y";
        buttonNames[4] = prefix + "L1";
        buttonNames[5] = prefix + "R1";
        buttonNames[6] = prefix + "L2";
        buttonNames[7] = prefix + "R2";
        buttonNames[8] = prefix + "Back";
        buttonNames[9] = prefix + "Start";
        // Slots 10 and 11 are empty, so DefaultInputControllerReader always reports them as not
        // pressed.
        buttonNames[10] = string.Empty;
        buttonNames[11] = string.Empty;
        buttonNames[12] = prefix + "Left";
        buttonNames[13] = prefix + "Right";
        buttonNames[14] = prefix + "Up";
        buttonNames[15] = prefix + "Down";

        // These are the same axis entries the generic controller uses.
        string horizontal = "LeftHorizontal";
        string vertical = "LeftVertical";
        string rightHorizontal = "RightHorizontal";
        string rightVertical = "RightVertical";
        return new ControllerInputNames(buttonNames, horizontal, vertical, rightHorizontal, rightVertical);
    }
}
