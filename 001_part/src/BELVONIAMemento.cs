/*
 * Undo step stored by BELVONIAStack; subclasses override its three empty hooks.
 */
using UnityEngine;

public class BELVONIAMemento 
{
	public virtual void Undo()
	{
	}
	
	public virtual void Redo()
	{		
	}
	
	public virtual void Release()
	{
	}
}
