/*
 * Chooses a component's button label from the kind of controller the reader reports. A gamepad
 * gets face buttons: A for boosts and bumper, X for crates. A remote gets media keys: fast forward
 * and rewind. With no controller, with an unknown id, or for pause, the result is None. The
 * gamepad check runs first, so if both kinds are connected the gamepad label wins.
 */
using UnityEngine;

public class UIComponentControllerLabelFactory : MonoBehaviour {
    /// <summary>
    /// These ids are matched exactly against the _componentId strings set on
    /// UIComponentControllerLabel.
    /// </summary>
    public const string PAUSE_ID        = "pause";
    public const string USE_BOOSTS_ID   = "boosts";
    public const string BUY_CRATES_ID   = "buy_crates";
    public const string BUMPER_ID       = "bumper";

    public static UIComponentControllerLabel.AvailableLabels LabelForComponentWithId(string pId) {
        if(pId == PAUSE_ID) {
            return LabelForPause();
        } else if(pId == USE_BOOSTS_ID) {
            return LabelForBoosts();
        } else if(pId == BUY_CRATES_ID) {
            return LabelForCrates();
        } else if(pId == BUMPER_ID) {
            return LabelForBumper();
        }

        return UIComponentControllerLabel.AvailableLabels.None;
    }

    private static UIComponentControllerLabel.AvailableLabels LabelForPause() {
        // Pause never shows a label, whichever controller is connected.
        return UIComponentControllerLabel.AvailableLabels.None; 
    }

    private static UIComponentControllerLabel.AvailableLabels LabelForBoosts() {
        if(AmazonABSControllerReader.IsAmazonGamepadControllerReaderConnected()) {
            return UIComponentControllerLabel.AvailableLabels.A;
        } else if(AmazonABSControllerReader.IsAmazonRemoteControllerReaderConnected()) {
            return UIComponentControllerLabel.AvailableLabels.FastForward;
        }

        return UIComponentControllerLabel.AvailableLabels.None;
    }

    /// <summary>
    /// Uses the same mapping as boosts.
    /// </summary>
    private static UIComponentControllerLabel.AvailableLabels LabelForBumper() {
        if(AmazonABSControllerReader.IsAmazonGamepadControllerReaderConnected()) {
            return UIComponentControllerLabel.AvailableLabels.A;
        } else if(AmazonABSControllerReader.IsAmazonRemoteControllerReaderConnected()) {
            return UIComponentControllerLabel.AvailableLabels.FastForward;
        }

        return UIComponentControllerLabel.AvailableLabels.None;
    }

    private static UIComponentControllerLabel.AvailableLabels LabelForCrates() {
        if(AmazonABSControllerReader.IsAmazonGamepadControllerReaderConnected()) {
            return UIComponentControllerLabel.AvailableLabels.X;
        } else if(AmazonABSControllerReader.IsAmazonRemoteControllerReaderConnected()) {
            return UIComponentControllerLabel.AvailableLabels.Rewind;
        }

        return UIComponentControllerLabel.AvailableLabels.None;
    }
}
