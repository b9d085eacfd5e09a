using UnityEngine;
using System.Collections.Generic;

public class FPLUITabController : MonoBehaviour
{
	///<summary>
	///		Stores references to all the components that need to have 
	///		tab navigation 
	///	</summary>
	public List<FPLUIComponent> tabableComponents;
	

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		foreach (FPLUIComponent component in tabableComponents)
		{
			// If the gameobject is active, then set its TabController to self
			if (component.gameObject.active == true)
			{
				component.TabController = this;
			}
		}
	}
	
	
	/// <summary>
	/// Update this instance (part of the MonoBehaviour class).
	/// </summary>
	void Update()
	{
		
		foreach (FPLUIComponent component in tabableComponents)
		{
			if (component.gameObject.active == true)
			{
				component.OnComponentUpdate ();
			}
		}
	}
	
	
	/// <summary>
	/// FixedUpdate this instance (part of the MonoBehaviour class).
	/// </summary>
	void FixedUpdate()
	{
		foreach (FPLUIComponent component in tabableComponents)
		{
			if (component.gameObject.active == true)
			{
				component.OnComponentFixedUpdate ();
			}
		}
	}
	

	/// <summary>
	/// Raises GUI event. All tabableComponents will have OnComponentGUI
	/// called on them.
	/// </summary>
	void OnGUI()
	{
		foreach (FPLUIComponent component in tabableComponents)
		{
			if (component.gameObject.active == true)
			{
				component.OnComponentGUI ();
			}
		}
	}
}
