/*
 * Detects a specific controller by the name of the first joystick Unity reports, and builds a
 * DefaultInputControllerReader with its button and axis names.
 */
using UnityEngine;

public class OUYAController
{
    public static bool IsConnected()
    {
        // Only the first joystick is compared, and the match must be exact, including case. The
        // length test comes first, so an empty list returns false instead of indexing past the
        // end.
        return Input.GetJoystickNames().Length > 0 && Input.GetJoystickNames()[0] == "OUYA Game Controller";
    }

    public static ControllerReader CreateControllerReader()
    {
        return new DefaultInputControllerReader(CreateOUYAInputNames());
    }

    private static ControllerInputNames CreateOUYAInputNames()
    {
        string[] buttonNames = new string[16];
        string prefix = "OUYA_Button";
        buttonNames[0] = prefix + "X";
        buttonNames[1] = prefix + "A";
        buttonNames[2] = prefix + "B";
        buttonNames[3] = prefix + "Y";
        buttonNames[4] = prefix + "L1";
        buttonNames[5] = prefix + "R1";
        buttonNames[6] = prefix + "L2";
        buttonNames[7] = prefix + "R2";
        // Slot 8 is empty, so it always reads as not pressed.
        buttonNames[8] = string.Empty;
        buttonNames[9] = prefix + "Start";
        buttonNames[10] = prefix + "L3";
        buttonNames[11] = prefix + "R3";
        buttonNames[12] = "OUYA_DpadLeft";
        buttonNames[13] = "OUYA_DpadRight";
        buttonNames[14] = "OUYA_DpadUp";
        buttonNames[15] = "OUYA_DpadDown";

        string horizontal = "LeftHorizontal";
        string vertical = "LeftVertical";
        string rightHorizontal = "OUYA_RightHorizontal";
        string rightVertical = "OUYA_RightVertical";
        return new ControllerInputNames(buttonNames, horizontal, vertical, rightHorizontal, rightVertical);
    }
}
