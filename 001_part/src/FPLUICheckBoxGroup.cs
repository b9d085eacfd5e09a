/*
 * Makes a list of checkboxes act as a radio group, with exactly one box checked. Start selects the
 * first box and routes every box's state callback here. Checking a box selects it and unchecks the
 * rest, and unchecking the selected box checks it again. OnSelectedCheckBoxChanged fires after
 * each selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class FPLUICheckBoxGroup : MonoBehaviour
{
    public delegate void OnSelectedCheckBoxChangedDelegate(FPLUICheckBoxGroup sender);
    #region Public Fields
    public List<FPLUICheckBox> _checkBoxes = new List<FPLUICheckBox>();

    private FPLUICheckBox _selectedCheckBox;

    private OnSelectedCheckBoxChangedDelegate _onSelectedCheckBoxChanged;
    #endregion

    #region Properties
    public FPLUICheckBox SelectedCheckBox
    {
        get { return _selectedCheckBox; }
        set
        {
            SetSelectedCheckBox(value);
        }
    }
    public OnSelectedCheckBoxChangedDelegate OnSelectedCheckBoxChanged
    {
        get { return _onSelectedCheckBoxChanged; }
        set { _onSelectedCheckBoxChanged = value; }
    }
    #endregion

    #region Public Functions
    public void AssignCheckBoxesDelegates()
    {
        if (_checkBoxes.Count > 0)
        {
            // The first box is selected before the callbacks are assigned, so the initial
            // IsChecked changes do not call back into the group.
            SelectedCheckBox = _checkBoxes[0];
            foreach (FPLUICheckBox checkbox in _checkBoxes)
            {
                // Assignment replaces any handler already on the box.
                checkbox.OnCheckBoxStateChanged = new FPLUICheckBox.OnCheckBoxStateChangedDelegate(OnCheckBoxStateChanged);
            }
        }
    }
    #endregion

    #region Protected Functions
    protected virtual void Start()
    {
        AssignCheckBoxesDelegates();
    }
    protected virtual void OnCheckBoxStateChanged(FPLUICheckBox sender)
    {
        if (sender.IsChecked)
        {
            SelectedCheckBox = sender;
        }
        else if (sender == _selectedCheckBox)
        {
            // Checking the box again re-enters this method with IsChecked true, so the box is
            // selected again and the group event fires.
            sender.IsChecked = true;
        }
    }
    protected virtual void SetSelectedCheckBox(FPLUICheckBox checkBox)
    {
        if (_checkBoxes.Contains(checkBox))
        {
            // _selectedCheckBox is set before the others are unchecked, so their callbacks, which
            // arrive with IsChecked false and a box that is not the selected one, do nothing.
            _selectedCheckBox = checkBox;
            _selectedCheckBox.IsChecked = true;

            foreach (FPLUICheckBox checkboxItem in _checkBoxes)
            {
                if (checkboxItem != _selectedCheckBox)
                {
                    checkboxItem.IsChecked = false;
                }
            }

            if (_onSelectedCheckBoxChanged != null)
            {
                _onSelectedCheckBoxChanged(this);
            }
        }
        else
        {
            Debug.LogWarning("Selecting a check box that doesn't belong to this group: " + gameObject.name);
        }
    }
    #endregion
}
