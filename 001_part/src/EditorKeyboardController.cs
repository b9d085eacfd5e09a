/*
 * Supplies a keyboard-driven reader whose sixteen button slots hold Unity key names, so the same
 * button indices can be tested from the keyboard.
 */
using UnityEngine;

public class EditorKeyboardController
{
    public static bool IsConnected()
    {
        // Evaluates to false in every case, including inside the editor.
        return Application.isEditor && false;
    }

    public static ControllerReader CreateControllerReader()
    {
        return new EditorKeyboardControllerReader(CreateEditorKeyboardInputNames());
    }

    private static ControllerInputNames CreateEditorKeyboardInputNames()
    {
        string[] buttonNames = new string[16];
        string prefix = string.Empty;
        buttonNames[0] = prefix + "x";
        buttonNames[1] = prefix + "a";
        buttonNames[2] = prefix + "b";
        buttonNames[3] = prefix + "y";
        buttonNames[4] = prefix + "1";
        buttonNames[5] = prefix + "2";
        buttonNames[6] = prefix + "3";
        buttonNames[7] = prefix + "4";
        buttonNames[8] = prefix + "b";
        buttonNames[9] = prefix + "e";
        buttonNames[10] = prefix + "l";
        buttonNames[11] = prefix + "r";
        // Slots 12 to 15 use arrow-key names, matching the indices GamepadController reads as
        // direction fallbacks: 12 left, 13 right, 14 up, 15 down.
        buttonNames[12] = "left";
        buttonNames[13] = "right";
        buttonNames[14] = "up";
        buttonNames[15] = "down";

        string horizontal = "left";
        string vertical = "up";
        string rightHorizontal = "right";
        string rightVertical = "down";
        return new ControllerInputNames(buttonNames, horizontal, vertical, rightHorizontal, rightVertical);
    }
}
