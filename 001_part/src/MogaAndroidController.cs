/*
 * Ties connection checks and reader creation to MOGAControllerReader, and passes the button and
 * axis names built here to that reader's constructor.
 */
using UnityEngine;

public class MogaAndroidController
{
    public static bool IsConnected()
    {
        return MOGAControllerReader.IsMOGAControllerConnected();
    }

    public static ControllerReader CreateControllerReader()
    {
        return new MOGAControllerReader(CreateMOGAInputNames());
    }

    private static ControllerInputNames CreateMOGAInputNames()
    {
        string[] buttonNames = new string[16];
        string prefix = "MOGA_Button";
        buttonNames[0] = prefix + "X";
        buttonNames[1] = prefix + "A";
        buttonNames[2] = prefix + "B";
        buttonNames[3] = prefix + "Y";
        buttonNames[4] = prefix + "L1";
        buttonNames[5] = prefix + "R1";
        buttonNames[6] = prefix + "L2";
        buttonNames[7] = prefix + "R2";
        // Empty names mark slots 8 to 11 as unmapped for readers that test for null or empty
        // names.
        buttonNames[8] = string.Empty;
        buttonNames[9] = string.Empty;
        buttonNames[10] = string.Empty;
        buttonNames[11] = string.Empty;
        buttonNames[12] = "MOGA_DpadLeft";
        buttonNames[13] = "MOGA_DpadRight";
        buttonNames[14] = "MOGA_DpadUp";
        buttonNames[15] = "MOGA_DpadDown";

        string horizontal = "LeftHorizontal";
        string vertical = "LeftVertical";
        // Only the right-stick names carry a distinct prefix; the left-stick names match the other
        // controller classes.
        string rightHorizontal = "MOGA_RightHorizontal";
        string rightVertical = "MOGA_RightVertical";
        return new ControllerInputNames(buttonNames, horizontal, vertical, rightHorizontal, rightVertical);
    }
}
