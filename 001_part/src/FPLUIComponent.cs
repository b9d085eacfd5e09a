/*
 * Base for UI components that share one global activation slot. Static flags let Activate give the
 * slot to only one component at a time, and let a popup or other caller disable all components at
 * once. Unity's Update, FixedUpdate and OnGUI reach the OnComponent hooks only when no tab
 * controller is assigned; otherwise FPLUITabController calls them. Activation is released on
 * deactivate, disable or destroy, so the slot does not stay taken.
 */
using UnityEngine;

public class FPLUIComponent : MonoBehaviour
{
	public delegate void OnComponentDelegate (FPLUIComponent sender);
	
	public object customTag;
	
	public bool ignoreAllComponentsDisable;
	
	protected static bool _isAComponentActive = false;
	
	protected bool _isDisable;
	
	protected bool _isActive;
	
	protected static bool _areAllComponentsDisabled = false;

	private OnComponentDelegate _onActivated;
	
	private OnComponentDelegate _onDeactivated;

	private FPLUITabController _tabController;

	public FPLUITabController TabController {
		get { 
			return _tabController;
		}
		set { 
			_tabController = value;
		}
	}

	public static bool AreAllComponentsDisabled {
		get {
			return _areAllComponentsDisabled;
		}
		set {
			_areAllComponentsDisabled = value;
		}
	}
	
	public virtual bool IsDisable {
		get {
			// Disabled when self-disabled, when the global switch is on and this component does
			// not ignore it, or when another component holds the active slot (this one is not
			// active while the shared flag is set).
			return _isDisable || (_areAllComponentsDisabled && !ignoreAllComponentsDisable) || !_isActive && _isAComponentActive;
		}
		
		set {
			_isDisable = value;
			
			// Disabling an active component gives up the shared slot right away.
			if (value && _isActive) {
				Deactivate ();
			}
			
		}
	}
	
	public virtual bool IsSelfDisabled {
		get {
			return _isDisable;
		}
	}
	
	public bool IsActive {
		get {
			return _isActive;
		}
	}
	
	public virtual bool IsInactive {
		get {
			return _isDisable || (_areAllComponentsDisabled && !ignoreAllComponentsDisable) || !_isActive && _isAComponentActive;
		}
	}

	public OnComponentDelegate OnActivated {
		get {
			return _onActivated;
		}
		set {
			_onActivated = value;
		}
	}
	
	public OnComponentDelegate OnDeactivated {
		get {
			return _onDeactivated;
		}
		set {
			_onDeactivated = value;
		}
	}
	
	private void Update () {
		if(_tabController == null)
			OnComponentUpdate ();
	}
	
	protected virtual void FixedUpdate () {
		if(_tabController == null)
			OnComponentFixedUpdate ();
	}
	
	protected virtual void OnGUI () {
		if(_tabController == null)
			OnComponentGUI ();
	}
	
	public virtual void OnComponentUpdate () {
		CheckForDeactivation ();
	}
	
	public virtual void OnComponentFixedUpdate () {
	}
	
	public virtual void OnComponentGUI () {
	}

	protected virtual void CheckForDeactivation () {
		// Lets a component that was active when the global disable was switched on release its
		// slot on its next update.
		if (_isActive && _areAllComponentsDisabled && !ignoreAllComponentsDisable) {
			Deactivate ();
		}
	}

	public virtual void Activate () {
		if (!_isAComponentActive) {
			_isActive = true;
			_isAComponentActive = true;
			if (_onActivated != null) {
				_onActivated(this);
			}
		}
	}
	
	public virtual void Deactivate () {
		if (_isActive) {
			_isActive = false;
			_isAComponentActive = false;
			if (_onDeactivated != null) {
				_onDeactivated(this);
			}
		}
	}
	
	protected virtual void OnDisable () {
		if (_isActive) {
			Deactivate ();
		}
	}
	
	protected virtual void OnDestroy () {
		if (_isActive) {
			Deactivate ();
		}
	}
}
