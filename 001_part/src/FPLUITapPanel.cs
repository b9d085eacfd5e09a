/*
 * A checkbox group that, after each selection, stops its own animated sprite on the label named
 * after the selected checkbox's GameObject.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUITapPanel : FPLUICheckBoxGroup
{
    [SerializeField]
    protected BELVONIAAnimatedSprite _panelsAnimatedSprite;
    
    protected override void Start()
    {
        base.Start();
        if (!_panelsAnimatedSprite)
        {
            _panelsAnimatedSprite = GetComponent<BELVONIAAnimatedSprite>();
        }
    }

    protected override void SetSelectedCheckBox(FPLUICheckBox checkBox)
    {
        base.SetSelectedCheckBox(checkBox);

        _panelsAnimatedSprite.GotoAndStop(checkBox.name);
    }
}
