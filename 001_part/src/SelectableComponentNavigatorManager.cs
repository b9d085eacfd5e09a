/*
 * Tracks which selectable UI components belong to which navigator, keeping navigators as a stack
 * for stacked screens. A lazily created singleton owns one enabled current navigator and the
 * disabled ones pushed beneath it, and keeps all of them in a set. New components join only the
 * current navigator, while unsubscribe, lookup and focus calls sweep every navigator. Pushing
 * disables the current navigator and starts a fresh one; popping merges the top navigator's
 * components into the one below and re-enables it. All navigators draw component ids from one
 * shared counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValdeFen;

/// <summary>
/// Manages all the selectables component in the game.
/// </summary>
public class SelectableComponentNavigatorManager
{
	#region singleton
	private static SelectableComponentNavigatorManager _instance;
	#endregion

	#region events 
	public delegate void NewIdForSelectableComponent (SelectableComponent pComponent,SelectableComponentNavigator pSender);
	#endregion

	#region private var
	private int _currentId;
	/// <summary>
	/// Holds every live navigator, current and stacked, so the sweeping methods also reach
	/// components on hidden screens.
	/// </summary>
	private HashSet<SelectableComponentNavigator> _navigators;
	/// <summary>
	/// Holds only the disabled navigators beneath the current one; the current navigator is never
	/// on this stack.
	/// </summary>
	private Stack<SelectableComponentNavigator> _navigatorsStack;
	private SelectableComponentNavigator _currentNavigator;
	#endregion
	
	#region constructor
	private SelectableComponentNavigatorManager ()
	{
		_navigators = new HashSet<SelectableComponentNavigator> ();
		_navigatorsStack = new Stack<SelectableComponentNavigator> ();
		// Creating the first navigator here sets _currentNavigator before any public call, so
		// Subscribe and IsAnyComponentSelected can use it without a check.
		CreateNewNavigator ();
	}		
	#endregion
	
	#region public properties
	/// <summary>
	/// Instance assesor
	/// </summary>
	public static SelectableComponentNavigatorManager Instance {
		get {
			if (_instance == null)
				_instance = new SelectableComponentNavigatorManager ();
			return _instance;
		}
	}		
	#endregion
	
	#region public methods
	/// <summary>
	/// Subscribe the specified pComponent to the current navigator.
	/// </summary>
	/// <param name='pComponent'>
	/// P component.
	/// </param>
	public void Subscribe (SelectableComponent pComponent)
	{		
		_currentNavigator.Subscribe (pComponent);
	}
	
	/// <summary>
	/// Unsubscribe a component from all the navigators.
	/// </summary>
	/// <param name='pComponent'>
	/// P component.
	/// </param>
	public void Unsubscribe (SelectableComponent pComponent)
	{		
		foreach (SelectableComponentNavigator navigator in _navigators) {		
			navigator.Unsubscribe (pComponent);
		}
	}	
	
	/// <summary>
	/// Determines whether any component on the current navigator is selected.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is any component selected; otherwise, <c>false</c>.
	/// </returns>
	public bool IsAnyComponentSelected ()
	{
		return _currentNavigator.IsComponentSelected;
	}
	
	/// <summary>
	/// Determines whether the component is currently subscribed.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the component is subscribed; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='pComponent'>
	/// If set to <c>true</c> p component.
	/// </param>
	public bool IsSubscribed (SelectableComponent pComponent)
	{
		foreach (SelectableComponentNavigator navigator in _navigators) {
			if (navigator.IsSubscribed (pComponent))
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Sets the focus to a component in all the navigators.
	/// </summary>
	/// <param name='pComponent'>
	/// P component.
	/// </param>
	public void SetFocus (SelectableComponent pComponent)
	{
		foreach (SelectableComponentNavigator navigator in _navigators) {
			navigator.SetFocus (pComponent);
		}
	}
	

	public void PushNewNavigator ()
	{
		_currentNavigator.Enabled = false;
		_navigatorsStack.Push (_currentNavigator);
		CreateNewNavigator ();
	}
	
	public void PopNavigator ()
	{
		// With an empty stack this does nothing, so the first navigator can never be popped and
		// one current navigator always remains.
		if (_currentNavigator != null && _navigatorsStack.Count > 0) {
			SelectableComponentNavigator oldNavigator = _navigatorsStack.Pop ();
			_navigators.Remove (_currentNavigator);
			_currentNavigator.Enabled = false;
			// The popped navigator's components move to the restored one rather than being
			// dropped, so they stay subscribed after the screen closes.
			_currentNavigator.RemoveComponentsAndAddToNavigator (oldNavigator);
			_currentNavigator = oldNavigator;
			_currentNavigator.Enabled = true;
		}
	}
	#endregion
	
	#region private methods
	private void CreateNewNavigator ()
	{
		_currentNavigator = new SelectableComponentNavigator (GetNewIdForSelectableComponent);
		_currentNavigator.Enabled = true;
		_navigators.Add (_currentNavigator);
	}
	
	/// <summary>
	/// Gets the new identifier for a selectable component.
	/// </summary>
	/// <param name='pComponent'>
	/// P component.
	/// </param>
	private void GetNewIdForSelectableComponent (SelectableComponent pComponent, SelectableComponentNavigator pSender)
	{
		// Pre-increments a counter shared by all navigators: the first component gets 1, the next
		// gets 2, and ids are not reused across navigators.
		pComponent.Id = ++_currentId;
	}		
	#endregion
}
