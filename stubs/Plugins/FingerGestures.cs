// Stand-in for the FingerGestures touch-gesture plug-in: static finger events raised from the
// engine's mouse, read as finger 0. The first subscription creates a "FingerGestures" object whose
// Update polls the mouse each frame: press -> OnFingerDown; moving more than DragThreshold pixels
// while pressed -> OnFingerDragBegin, then OnFingerDragMove whenever the position changes;
// release -> OnFingerDragEnd (if dragging) and OnFingerUp with the seconds held.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
	public delegate void FingerDragBeginEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 startPos);
	public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);
	public delegate void FingerDragEndEventHandler(int fingerIndex, Vector2 fingerPos);

	public const float DragThreshold = 5f;

	private static FingerGestures _instance;
	private static FingerDownEventHandler _onFingerDown;
	private static FingerUpEventHandler _onFingerUp;
	private static FingerDragBeginEventHandler _onFingerDragBegin;
	private static FingerDragMoveEventHandler _onFingerDragMove;
	private static FingerDragEndEventHandler _onFingerDragEnd;

	private bool _down;
	private bool _dragging;
	private Vector3 _startPos;
	private Vector3 _lastPos;
	private float _downTime;

	public static event FingerDownEventHandler OnFingerDown { add { Ensure(); _onFingerDown += value; } remove { _onFingerDown -= value; } }
	public static event FingerUpEventHandler OnFingerUp { add { Ensure(); _onFingerUp += value; } remove { _onFingerUp -= value; } }
	public static event FingerDragBeginEventHandler OnFingerDragBegin { add { Ensure(); _onFingerDragBegin += value; } remove { _onFingerDragBegin -= value; } }
	public static event FingerDragMoveEventHandler OnFingerDragMove { add { Ensure(); _onFingerDragMove += value; } remove { _onFingerDragMove -= value; } }
	public static event FingerDragEndEventHandler OnFingerDragEnd { add { Ensure(); _onFingerDragEnd += value; } remove { _onFingerDragEnd -= value; } }

	// A fresh start of the plug-ins (PluginStandIns.Register) drops the handlers of the objects from before.
	public static void Clear()
	{
		_onFingerDown = null;
		_onFingerUp = null;
		_onFingerDragBegin = null;
		_onFingerDragMove = null;
		_onFingerDragEnd = null;
	}

	private static void Ensure()
	{
		if (_instance == null)
		{
			GameObject updater = new GameObject("FingerGestures");
			DontDestroyOnLoad(updater);
			_instance = updater.AddComponent<FingerGestures>();
		}
	}

	private void Update()
	{
		Vector3 pos = Input.mousePosition;
		pos.z = 0;
		if (!_down && Input.GetMouseButton(0))
		{
			_down = true;
			_dragging = false;
			_startPos = pos;
			_lastPos = pos;
			_downTime = Time.time;
			if (_onFingerDown != null) _onFingerDown(0, pos);
		}
		else if (_down && Input.GetMouseButton(0))
		{
			if (!_dragging && (pos - _startPos).magnitude > DragThreshold)
			{
				_dragging = true;
				_lastPos = pos;
				if (_onFingerDragBegin != null) _onFingerDragBegin(0, pos, _startPos);
			}
			else if (_dragging && pos != _lastPos)
			{
				Vector3 delta = pos - _lastPos;
				_lastPos = pos;
				if (_onFingerDragMove != null) _onFingerDragMove(0, pos, delta);
			}
		}
		else if (_down)
		{
			_down = false;
			if (_dragging && _onFingerDragEnd != null) _onFingerDragEnd(0, pos);
			_dragging = false;
			if (_onFingerUp != null) _onFingerUp(0, pos, Time.time - _downTime);
		}
	}
}
