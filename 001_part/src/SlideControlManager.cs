using UnityEngine;

/// <summary>
/// Manages all the controls of a slider, including the anchors. For simplicity, FPLUI has a base class named FPLUIAnchor subscribes whatever object you want.
/// In this context make this script able to have algo the anchors for the slider.
/// The scene has one prefab of a slider.
/// </summary>
public class SlideControlManager : FPLUIAnchor
{
	//==========================================================
	// VARIABLES
	//==========================================================
	
	/// <summary>
	/// The slider.
	/// </summary>
	public Slider _slider;				//Reference to the prefab of the slider
										//In the end or in the beginning the prefab will conver the whole scene
	
	//==========================================================
	// METHODS
	//==========================================================
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		//Initialization of the slider
		_slider.LogicButtonResetPosition = _slider.logicButton.transform.position;
		_slider.VisualButtonResetPosition = _slider.visualButton.transform.position;
	}
}
