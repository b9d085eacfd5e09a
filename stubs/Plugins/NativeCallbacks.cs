// Stand-in for the native (Java / store SDK) side of the plug-ins calling back into the game: a
// message posted here is delivered in a later frame through EngineHost.UnitySendMessage, the same
// entry a real native library uses. A hidden "NativeCallbacks" object's Update does the delivery.
using System.Collections.Generic;
using UnityEngine;

public class NativeCallbacks : MonoBehaviour
{
	private struct Pending
	{
		public int due;
		public string objectName;
		public string method;
		public string arg;
	}

	private static NativeCallbacks _pump;
	private static readonly List<Pending> _queue = new List<Pending>();
	private static int _tick;

	public static void Post(string objectName, string method, string arg)
	{
		if (_pump == null)
		{
			GameObject pumpObject = new GameObject("NativeCallbacks");
			DontDestroyOnLoad(pumpObject);
			_pump = pumpObject.AddComponent<NativeCallbacks>();
			// A missing pump means the world was reset; answers meant for the old one are dropped.
			_queue.Clear();
		}
		_queue.Add(new Pending { due = _tick + 1, objectName = objectName, method = method, arg = arg });
	}

	private void Update()
	{
		_tick++;
		List<Pending> ready = _queue.FindAll(p => p.due < _tick);
		_queue.RemoveAll(p => p.due < _tick);
		foreach (Pending p in ready)
		{
			EngineHost.UnitySendMessage(p.objectName, p.method, p.arg);
		}
	}
}
