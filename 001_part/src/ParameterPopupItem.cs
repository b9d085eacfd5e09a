using UnityEngine;

/// <summary>
/// In FPLUI a scroll is an scrollable channel that containes scroll items.
/// Everytime the scroll is on cero the scroll item is populated.
/// When this occurs the scroll item is populated and then these method is called.
/// When our scroll is at false, well we'll take care of the scripting for visibility.
/// Here I will also tell the checkbox to render again
/// </summary>
public class ParameterPopupItem : FPLUIScrollItem 
{
	/// <summary>
	/// The check box.
	/// </summary>
	public FPLUICheckBox _checkBox;		//A reference for our checkbox
	
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="ParameterPopupItem"/> is visible.
	/// </summary>
	/// <value>
	/// <c>true</c> if is visible; otherwise, <c>false</c>.
	/// </value>
	public override bool IsVisible 				//Our inherited property of our base class for our item that we destroyed (or not yet create)
	{
		get
		{
			return base.IsVisible;
		}
		set
		{
			base.IsVisible = value;
			// If the scroll is rendering, give the order to update the animation of the button
			if(value) _checkBox.SetCheckboxState(_checkBox.IsChecked);
		}
	}
}
