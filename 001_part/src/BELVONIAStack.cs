/*
 * Keeps an undo list and a redo list of mementos. Undo and Redo move the newest entry from one
 * list to the other and call the matching hook on it, and OnStackChanged fires after every change.
 * Push and Clear call Release on each entry they discard before dropping it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BELVONIAStack 
{
	public delegate void OnStackChangedDelegate(BELVONIAStack sender);
	private OnStackChangedDelegate _onStackChanged;
	public OnStackChangedDelegate OnStackChanged
	{
		set{ _onStackChanged = value; }
		get{ return _onStackChanged; }
	}
	
	private List<BELVONIAMemento> _undoList = new List<BELVONIAMemento>();
	public List<BELVONIAMemento> UndoList
	{
		get{ return _undoList; }
	}
	
	private List<BELVONIAMemento> _redoList = new List<BELVONIAMemento>();
	public List<BELVONIAMemento> RedoList
	{
		get{ return _redoList; }
	}
	
	private int _limit = int.MaxValue;
	public int Limit
	{
		set {_limit = value;}
		get { return _limit; }
	}
		
	public void Push(BELVONIAMemento memento)
	{
		// A new step invalidates everything that could have been redone, so those mementos are
		// released first.
		Clear(_redoList);
		
		_undoList.Add(memento);
		
		NotifyStackChanged();
	}
	
	public void Undo()
	{
		if(_undoList.Count > 0)
		{
			BELVONIAMemento leaf = _undoList[_undoList.Count-1];
			// The step moves to the redo list only after its Undo returns; if Undo throws, the
			// step stays on the undo list.
			leaf.Undo();
			_undoList.Remove(leaf);
			_redoList.Add(leaf);
			
			NotifyStackChanged();
		}
	}
	
	public void Redo()
	{		
		if(_redoList.Count > 0)
		{
			BELVONIAMemento leaf = _redoList[_redoList.Count-1];
			leaf.Redo();
			_redoList.Remove(leaf);
			_undoList.Add(leaf);
			
			NotifyStackChanged();	
		}		
	}
	
	public void Clear()
	{
		Clear(_undoList);
		Clear(_redoList);
		NotifyStackChanged();
	}
	
	private void Clear(List<BELVONIAMemento> list)
	{
		foreach(BELVONIAMemento leaf in list)
		leaf.Release();
		
		list.Clear();
	}
	
	private void NotifyStackChanged()
	{
		if(_onStackChanged != null)
		_onStackChanged(this);
	}
}
