/*
 * Groups the names a ControllerReader is built with: an array of button names plus horizontal and
 * vertical axis names for two sticks, all fixed by the constructor because the setters are
 * private.
 */
using UnityEngine;

public class ControllerInputNames
{
    public ControllerInputNames(string[] pButtonNames, string hAxis, string vAxis, string rightHAxis, string rightVAxis)
    {
        ButtonNames = pButtonNames;
        HorizontalAxisName = hAxis;
        VerticalAxisName = vAxis;
        RightHorizontalAxisName = rightHAxis;
        RightVerticalAxisName = rightVAxis;
    }

    public string[] ButtonNames {get; private set;}
    public string HorizontalAxisName {get; private set;}
    public string VerticalAxisName {get; private set;}
    public string RightHorizontalAxisName {get; private set;}
    public string RightVerticalAxisName {get; private set;}
}
