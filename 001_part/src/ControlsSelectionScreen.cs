/*
 * Pages through a set of DebugPanel prefabs and keeps one instantiated copy on screen. Next and
 * previous move an index that InstantiateCurrentPanel wraps around; it applies and destroys the old
 * copy before creating the new one. Back applies the shown panel and leaves. Reset restores
 * defaults on every panel and leaves without applying. Both exits go to boost selection in arcade
 * play and to the main menu otherwise.
 */
using UnityEngine;

public class ControlsSelectionScreen : PolarBowlerMenuScreen
{
	public FPLUIButton backButton;
	
	public FPLUIButton nextButton;
	public FPLUIButton prevButton;
	public FPLUIButton resetButton;
	
	public DebugPanel[] panels;
	/// <summary>
	/// The live copy of panels[_currentPanelIndex]. It is null before the first instantiation and
	/// when instantiation failed.
	/// </summary>
	private DebugPanel _currentPanel;
	private int _currentPanelIndex;
	
	public override void Start ()
	{
		if (backButton) {
			backButton.OnClick += OnButtonPressedDelegate;
		} else {
			Debug.Log ("The back button of the screen has not been assigneed");
		}
		
		if (nextButton) {
			nextButton.OnClick += OnButtonPressedDelegate;
		} else {
			Debug.Log ("The next button of the screen has not been assigneed");
		}
		if (prevButton) {
			prevButton.OnClick += OnButtonPressedDelegate;
		} else {
			Debug.Log ("The prev button of the screen has not been assigneed");
		}
		if (resetButton) {
			resetButton.OnClick += OnButtonPressedDelegate;
		} else {
			Debug.Log ("The reset button of the screen has not been assigneed");
		}
		
		InstantiateCurrentPanel ();
		
		base.Start ();
	}
	
	private void InstantiateCurrentPanel ()
	{
		// Wraps the index in both directions: with 3 panels, 3 becomes 0 and -1 becomes 2. With no
		// panels, nothing is created.
		if (_currentPanelIndex >= panels.Length) {
			_currentPanelIndex = 0;
		} else if (_currentPanelIndex < 0) {
			_currentPanelIndex = panels.Length - 1;
		}
		
		if (panels.Length > 0 && _currentPanelIndex < panels.Length) {
			if (_currentPanel) {
				// Changes are applied before the old copy is destroyed, so edits made on each
				// panel survive paging.
				_currentPanel.ApplyChanges();
				Destroy (_currentPanel.gameObject);
			}
			
			GameObject panelGameObject = Instantiate(panels[_currentPanelIndex].gameObject) as GameObject;
			if (panelGameObject) {
				_currentPanel = panelGameObject.GetComponent<DebugPanel> ();
			} else {
				_currentPanel = null;
				Debug.LogError("Error instantiating the panel game object");
			}
			
		}
	}
	
	public override void Exit ()
	{
		base.Exit ();
	}
	
	public void OnButtonPressedDelegate (FPLUIButton sender)
	{
		if (sender == nextButton) {
			_currentPanelIndex++;
			InstantiateCurrentPanel ();
		} else if (sender == prevButton) {
			_currentPanelIndex--;
			InstantiateCurrentPanel ();
		} else if (sender == backButton) {
			_currentPanel.ApplyChanges ();
			Destroy (_currentPanel.gameObject);
			
			if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE) {
				_menuController.Goto (MenuManager.Screens.BOOST_SELECT);
			} else {
				_menuController.Goto (MenuManager.Screens.MAIN_MENU);
			}
		} else if (sender == resetButton) {
			// Defaults are set on the prefab entries in panels, and the shown copy is destroyed
			// without ApplyChanges.
			foreach (DebugPanel panel in panels) {
				panel.SetDefaultValues();
			}
			
			Destroy (_currentPanel.gameObject);
			
			if (MenuManager.currentIngame == MenuManager.Ingames.ARCADE) {
				_menuController.Goto (MenuManager.Screens.BOOST_SELECT);
			} else {
				_menuController.Goto (MenuManager.Screens.MAIN_MENU);
			}
		}
	}
	
	public void OnManualExit ()
	{
		Destroy (_currentPanel.gameObject);
	}
}
