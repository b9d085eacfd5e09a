/*
 * Shows which controller button triggers a UI component. The factory picks a label for the
 * configured id, and the label's animation name is played on the sprite. The label is set when the
 * component is enabled, checked again at Start, and re-checked every five seconds while the object
 * is active, so connecting a different controller changes it.
 */
using UnityEngine;
using System.Collections;





public class UIComponentControllerLabel : MonoBehaviour {

    public enum AvailableLabels
    {
        None,
        A,
        X,
        Menu,
        FastForward,
        Rewind
    }

    [SerializeField]
    private BELVONIAAnimatedSprite   _animatedSprite;

    [SerializeField]
    private FPLUIComponent      _component;

    [SerializeField]
    private string              _componentId;

    private AvailableLabels     _currentLabel;

    public AvailableLabels CurrentLabel {
        get {
            return _currentLabel;   
        }
    }

    private void Awake() {
        _currentLabel = AvailableLabels.None;
    }
    private void Start ()
    {
        UpdateLabel(false);
    }
    private void OnEnable() {
        // On the first activation OnEnable runs before Start. This forced call therefore plays the
        // initial animation even when the label is None, and Start's unforced call only acts if
        // the label has changed since.
        UpdateLabel(true);
        StartCoroutine(RefreshLabel());
    }
	private void UpdateLabel(bool pForce) {
        AvailableLabels lNewLabel = UIComponentControllerLabelFactory.LabelForComponentWithId(_componentId);

        if((lNewLabel != _currentLabel) || (pForce)) {
            _currentLabel = lNewLabel;
            _animatedSprite.GotoAndPlay(StringForLabel(_currentLabel));    
        }
    }
    private IEnumerator RefreshLabel() {
        while(true) {
            yield return new WaitForSeconds(5);
            UpdateLabel(false);
        }
    }

    private string StringForLabel(AvailableLabels pLabel) {
        switch(pLabel) {
            case AvailableLabels.A:
                return "a";
            case AvailableLabels.X:
                return "x";
            case AvailableLabels.Menu:
                return "pause";
            case AvailableLabels.FastForward:
                return "fast_forward";
            case AvailableLabels.Rewind:
                return "rewind";
            default:
                // None and any other value play the "off" animation.
                return "off";
        }
    }
}
