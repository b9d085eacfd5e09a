/*
 * Reports whether the controller behind AmazonABSControllerReader is present and builds that
 * reader. The reader gets its names from AmazonABSControllerReader.GetInputNames, not from the
 * private method below.
 */
using UnityEngine;

public class ASBController
{
    public static bool IsConnected()
    {
        return AmazonABSControllerReader.ShouldUseAmazonABSControllerReader();
    }

    public static ControllerReader CreateControllerReader()
    {
        return new AmazonABSControllerReader(AmazonABSControllerReader.GetInputNames());
    }

    private static ControllerInputNames GetInputNames()
    {
        // All sixteen button slots stay null; only the four axis names are set.
        string[] buttonNames = new string[16];
        string horizontal = "LeftHorizontal";
        string vertical = "LeftVertical";
        string rightHorizontal = "RightHorizontal";
        string rightVertical = "RightVertical";
        return new ControllerInputNames(buttonNames, horizontal, vertical, rightHorizontal, rightVertical);
    }
}
