/*
 * Keeps a list of selectable components and moves a single focus among them with gamepad input.
 * SetUp registers the four axis directions and the A and B buttons with GamepadController, and
 * each direction handler picks a nearby visible component on that side by comparing screen
 * centres. Pressing A toggles a selected state on the focused component; while it is selected,
 * directions go to that component as key presses instead of moving focus, and B leaves that state.
 * Focus changes go through EnterComponent, which acts only while the navigator is enabled and
 * controllers are connected, and exits the previous component before entering the new one.
 * Destroyed or hidden components are skipped and replaced through FindNewFocus.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;


public class SelectableComponentNavigator {

	public enum ComponentKey { KEY_UP, KEY_DOWN, KEY_LEFT, KEY_RIGHT }

	/// <summary>
	/// Minimum offset along the move axis, in the units of Center, for a component to count as
	/// lying in that direction; with focus at x = 2, a component at x = 2.3 is not to the right,
	/// but one at x = 2.5 is.
	/// </summary>
	private const float SMALL_NUM = .4f;
	/// <summary>
	/// Tolerance used when narrowing candidates: the smallest offset is raised to at least this
	/// value, and anything within that plus this value again counts as tied.
	/// </summary>
	private const float DEFAULT_TIE_DIFFERENCE = 1.5f;

	private List<SelectableComponent> _components;
	/// <summary>
	/// Called by Subscribe to give a component whose Id is zero or less a new Id before it is
	/// stored.
	/// </summary>
	private SelectableComponentNavigatorManager.NewIdForSelectableComponent _newIdCallback;
	private SelectableComponent _focusedComponent;
	private float _tieDifference;
	private bool _enabled;
	/// <summary>
	/// True while the focused component is in its selected state; direction input then goes to that
	/// component through OnKeyPressed instead of moving focus.
	/// </summary>
	private bool _isComponentSelected;


	public SelectableComponentNavigator(SelectableComponentNavigatorManager.NewIdForSelectableComponent pNewIdCallback) {
		_newIdCallback = pNewIdCallback;
		SetUp();
	}

	public bool Enabled {
		get { return _enabled; }
		set {
			// Only a real change acts; _enabled is set before FindNewFocus because EnterComponent
			// ignores calls while disabled.
			if(_enabled != value) {
				_enabled = value;
				if(value) {
					FindNewFocus();
				} 
				else {
					// Disabling exits the focused component and clears the selected state but
					// keeps _focusedComponent, so it can be entered again later.
					ExitSelectedComponent();
				}
			}
		}
	}

	public bool IsComponentSelected {
		get { return _isComponentSelected; }
	}

	/// <summary>
	/// Copies every component into the other navigator's list without its Id check or callback,
	/// then exits focus here and empties this list; the other navigator's focus is not changed.
	/// </summary>
	public void RemoveComponentsAndAddToNavigator(SelectableComponentNavigator pNavigator) {
		foreach(SelectableComponent comp in _components) {
			pNavigator._components.Add(comp);
		}

		ClearSubscriptions();
	}

	/// <summary>
	/// Duplicates are detected by Id, so a component whose Id is already listed is not added again;
	/// a new component with Id zero or less gets one from the callback first. In both cases, if
	/// there is no live visible focus, the given component is offered focus.
	/// </summary>
	public void Subscribe(SelectableComponent pComponent) {
		// Check for componets repeated (with id > 0, this id is obtained with subscription)
		if(_components.Find( x => { return x.Id == pComponent.Id; } ) == null) {
			if(pComponent.Id <= 0) {
				_newIdCallback.Invoke(pComponent, this);
			}

			_components.Add(pComponent);
		}

		// ComponentIsDestroyed is tested first, so a null focus never reaches the Visible check.
		if(ComponentIsDestroyed(_focusedComponent) || !_focusedComponent.Visible) {
			EnterComponent(pComponent);
		}

	}

	public void Unsubscribe(SelectableComponent pComponent) {
		// Destroyed entries are purged on every call, even with a null argument; the given
		// component is then removed by Id, not by reference.
		_components.RemoveAll(x => {return ComponentIsDestroyed(x);});
		if(pComponent != null) {
			_components.RemoveAll((comp) => { return comp.Id == pComponent.Id; });
		}

		// Focus moves on only when it was lost or was the component just removed.
		if(ComponentIsDestroyed(_focusedComponent) || _focusedComponent == pComponent) {
			FindNewFocus();
		}
	}
	
	public bool IsSubscribed(SelectableComponent pComponent) {
		// Unlike Subscribe, this tests membership with List.Contains, i.e. equality, not Id.
		return _components.Contains(pComponent);
	}

	public void ClearSubscriptions() {
		// Exits while the focused component is still reachable; _focusedComponent itself is not
		// cleared here.
		ExitSelectedComponent();
		_components.Clear();
	}

	/// <summary>
	/// Components not in the list are ignored; EnterComponent still applies its enabled, controller
	/// and visibility checks.
	/// </summary>
	public void SetFocus(SelectableComponent pComponent) {
		// Check that the component is not destroyed and subscribed 
		if(!ComponentIsDestroyed(pComponent) && _components.Contains(pComponent)) {
			EnterComponent(pComponent);
		}
	}
	
	// private methods

	private void FindNewFocus() {
		// Takes the first live, visible component in list order other than the current focus;
		// position plays no part here.
		SelectableComponent newcomponent = _components.Find( x=> { return !ComponentIsDestroyed(x) && x != _focusedComponent && x.Visible; });
		// Find returns null when nothing matches, which ComponentIsDestroyed treats as destroyed.
		if(!ComponentIsDestroyed(newcomponent)) { 
			EnterComponent(newcomponent);
		}
		else { 
			ExitSelectedComponent(); 
			// With focus null, the direction handlers retry FindNewFocus on the next input.
			_focusedComponent = null;
		}
	}

	private void ExitSelectedComponent() {
		_isComponentSelected = false;
		// The selected flag is cleared even when there is no live component to call Exit on.
		if(!ComponentIsDestroyed(_focusedComponent)) { 
			_focusedComponent.Exit(); 
		}
	}

	// callbacks

	private void MoveRight(JoystickAxis pButton) {
		// If the navigator is not enabled, return
		if(!Enabled) {
			return;
		}

		if(ComponentIsDestroyed(_focusedComponent)) {
			FindNewFocus();
		}

		// While a component is selected, the input goes to it as a key instead of moving focus.
		if(_isComponentSelected) {
			OnKeyPressed(ComponentKey.KEY_RIGHT);
		}
		else if(_focusedComponent != null) {
			// Candidates lie right of the focus by more than SMALL_NUM; narrowing by vertical
			// offset first keeps horizontal moves on the same row, then the first component within
			// the x tolerance wins.
			List<SelectableComponent> rightComponents = _components.FindAll( comp => 
				{return !ComponentIsDestroyed(comp) && comp.Visible
					&& comp.Center.x > _focusedComponent.Center.x + SMALL_NUM; 
				} );

			if(rightComponents.Count > 0) {
				List<SelectableComponent> minimumYDifference =	ComponentsWithMinimumYDif(rightComponents);
				// Neither list can be empty: the candidate with the smallest offset always passes
				// its own filter, and the focus is already excluded by the position test.
				EnterComponent(ComponentsWithMinimumXDif(minimumYDifference)[0]);
			}
		}
	}
	
	private void MoveLeft(JoystickAxis pButton) {
		// If the navigator is not enabled, return
		if(!Enabled) {
			return;
		}

		if(ComponentIsDestroyed(_focusedComponent)) {
			FindNewFocus();
		}

		if(_isComponentSelected) {
			OnKeyPressed(ComponentKey.KEY_LEFT);
		}
		else if(_focusedComponent != null) {
			// Mirror of MoveRight with the x test reversed: candidates lie left of the focus by
			// more than SMALL_NUM.
			List<SelectableComponent> leftComponents = _components.FindAll( comp => 
				{return !ComponentIsDestroyed(comp) && comp.Visible 
					&& comp.Center.x + SMALL_NUM < _focusedComponent.Center.x; 
				} );
			
			if(leftComponents.Count > 0) {
				List<SelectableComponent> minimumYDifference =	ComponentsWithMinimumYDif(leftComponents);
				EnterComponent(ComponentsWithMinimumXDif(minimumYDifference)[0]);
			}
		}
	}
	
	private void MoveUp(JoystickAxis pButton) {
		// If the navigator is not enabled, return
		if(!Enabled) {
			return;
		}

		if(ComponentIsDestroyed(_focusedComponent)) {
			FindNewFocus();
		}

		if(_isComponentSelected) {
			OnKeyPressed(ComponentKey.KEY_UP);
		}
		else if(_focusedComponent != null) {
			// For vertical moves the order flips: keep the components closest in x, i.e. the same
			// column, then choose by y offset.
			List<SelectableComponent> upComponents = _components.FindAll( comp => 
				{return !ComponentIsDestroyed(comp) && comp.Visible  
					&& comp.Center.y > _focusedComponent.Center.y + SMALL_NUM; 
				} );
			
			if(upComponents.Count > 0) {
				List<SelectableComponent> minimumXDifference =	ComponentsWithMinimumXDif(upComponents);
				EnterComponent(ComponentsWithMinimumYDif(minimumXDifference)[0]);
			}
		}
	}
	
	private void MoveDown(JoystickAxis pButton) {
		// If the navigator is not enabled, return
		if(!Enabled) {
			return;
		}

		if(ComponentIsDestroyed(_focusedComponent)) {
			FindNewFocus();
		}

		if(_isComponentSelected) {
			OnKeyPressed(ComponentKey.KEY_DOWN);
		}
		else if(_focusedComponent != null) {
			// Mirror of MoveUp: candidates lie below the focus by more than SMALL_NUM.
			List<SelectableComponent> downComponents = _components.FindAll( comp => 
				{return !ComponentIsDestroyed(comp) && comp.Visible 
					&& comp.Center.y + SMALL_NUM < _focusedComponent.Center.y; 
				} );
			
			if(downComponents.Count > 0) {
				List<SelectableComponent> minimumXDifference =	ComponentsWithMinimumXDif(downComponents);
				EnterComponent(ComponentsWithMinimumYDif(minimumXDifference)[0]);
			}
		}
	}

	/// <summary>
	/// Directions use the slow axis delegates and A and B the navigator delegates; without a
	/// GamepadController instance nothing is registered and the navigator never receives input.
	/// </summary>
	private void SetUp()
	{
		//Create the list for Components
		_components = new List<SelectableComponent>();
		_tieDifference = DEFAULT_TIE_DIFFERENCE;
		
		EnterComponent(_focusedComponent);
		
		//Sets the controller delegates and buttons
		if(GamepadController.Instance) {
			GamepadController.Instance.SetAxisSlowDelegate(JoystickAxis.AXIS_HORIZONTAL_NEGATIVE, MoveLeft);
			GamepadController.Instance.SetAxisSlowDelegate(JoystickAxis.AXIS_HORIZONTAL_POSITIVE, MoveRight);
			GamepadController.Instance.SetAxisSlowDelegate(JoystickAxis.AXIS_VERTICAL_POSITIVE, MoveUp);
			GamepadController.Instance.SetAxisSlowDelegate(JoystickAxis.AXIS_VERTICAL_NEGATIVE, MoveDown);
			GamepadController.Instance.SetNavigatorDelegate(JoystickButtons.BUTTON_A,OnComponentSelected);
			GamepadController.Instance.SetNavigatorDelegate(JoystickButtons.BUTTON_B,OnComponentDeselected);
		}
		else
		{
			Debug.LogWarning("Gamepad controller not created. Controllers won't work");
		}
	}

	/// <summary>
	/// Does nothing while disabled, without a GamepadController, or with no controllers connected.
	/// A destroyed or hidden target makes it look for another focus instead, and re-entering the
	/// current focus is ignored so Enter is not repeated.
	/// </summary>
	private void EnterComponent(SelectableComponent component) {
		if(Enabled && GamepadController.Instance != null && GamepadController.Instance.AreControllersConnected()) {
			if(!ComponentIsDestroyed(component) && component.Visible) {
				if(_focusedComponent != component) {
					ExitSelectedComponent();
					_focusedComponent = component;
					_focusedComponent.Enter();
				}
			}
			else {
				FindNewFocus();
			}
		}
	}

	/// <summary>
	/// A toggles selection on the focused component; a lost or hidden focus is replaced instead of
	/// toggled.
	/// </summary>
	private void OnComponentSelected(JoystickButtons pButton) {
		if(Enabled) {
			if(ComponentIsDestroyed(_focusedComponent) || !_focusedComponent.Visible) {
				ExitSelectedComponent();
				FindNewFocus();
			}
			else {
				_isComponentSelected = !_isComponentSelected;
				if(_isComponentSelected) {_focusedComponent.Select();}
				else {_focusedComponent.Deselect();}

				// _isComponentSelected may have changed during Select or Deselect and if component has no selected state it must be false
				_isComponentSelected = _isComponentSelected && _focusedComponent.HasSelectedState;
			}
		}
	}
	
	/// <summary>
	/// B only leaves the selected state; unlike A, it also runs while the navigator is disabled.
	/// </summary>
	private void OnComponentDeselected(JoystickButtons pButton) {
		if(ComponentIsDestroyed(_focusedComponent) || !_focusedComponent.Visible) {
			ExitSelectedComponent();
			FindNewFocus();
		}
		else if(_isComponentSelected) {
			_isComponentSelected = false;
			_focusedComponent.Deselect();
		}
	}

	private void OnKeyPressed(ComponentKey pKey) {
		if(!ComponentIsDestroyed(_focusedComponent) && _isComponentSelected) {
			_focusedComponent.OnKeyPressed(pKey);
		}
	}

	/// <summary>
	/// Tracks the smallest absolute x offset to the focus, floored at _tieDifference, then keeps
	/// every component within that plus _tieDifference. With tie 1.5 and offsets 4, 0.5 and 3, the
	/// minimum becomes 4, then max(0.5, 1.5) = 1.5, and the filter keeps offsets up to 3, so 0.5
	/// and 3 both remain in list order. Needs a non-null focus.
	/// </summary>
	private List<SelectableComponent> ComponentsWithMinimumXDif(List<SelectableComponent> components) {
		float minXDif = Single.MaxValue;

		foreach(SelectableComponent comp in components) {
			float dif = Mathf.Abs(comp.Center.x - _focusedComponent.Center.x);
			if(minXDif >= dif) {
				minXDif = Mathf.Max(dif, _tieDifference);
			}
		}

		return components.FindAll( comp => 
		                          {return comp != _focusedComponent
			&& Mathf.Abs(comp.Center.x - _focusedComponent.Center.x) <= minXDif + _tieDifference; 
		} );
	}

	/// <summary>
	/// Same rule as ComponentsWithMinimumXDif, applied to the y offsets.
	/// </summary>
	private List<SelectableComponent> ComponentsWithMinimumYDif(List<SelectableComponent> components) {
		float minYDif = Single.MaxValue;
		
		foreach(SelectableComponent comp in components) {
			float dif = Mathf.Abs(comp.Center.y - _focusedComponent.Center.y);
			if(minYDif >= dif) {
				minYDif = Mathf.Max(dif, _tieDifference);
			}
		}
		
		return components.FindAll( comp => 
		                          {return comp != _focusedComponent
			&& Mathf.Abs(comp.Center.y - _focusedComponent.Center.y) <= minYDif + _tieDifference; 
		} );
	}

	/// <summary>
	/// Null counts as destroyed, so callers can pass a focus that may be null.
	/// </summary>
	private bool ComponentIsDestroyed(SelectableComponent pComp) {
		return pComp == null || pComp.IsDestroyed;
	}
}
