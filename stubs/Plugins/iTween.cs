// Stand-in for the iTween tweening plug-in: a component that the static calls add to the tweened
// object. Each tween runs in the engine's frame loop (Update, scaled Time.deltaTime), eases its
// 0..1 progress, writes position / rotation or sends the interpolated value, and sends its
// "onupdate" / "oncomplete" messages by name (default target: the tweened object). Looping tweens
// send "oncomplete" at the end of every cycle. Paths are Catmull-Rom curves through the points,
// walked by fraction of their length.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, linear
	}

	public enum LoopType { none, loop, pingPong }

	private enum Kind { Move, Rotate, Value }

	private static readonly List<iTween> _running = new List<iTween>();

	private Kind _kind;
	private Hashtable _args;
	private Vector3 _from;
	private Vector3 _to;
	private float _time;
	private float _elapsed;
	private bool _reverse;
	private bool _stopped;
	private EaseType _ease = EaseType.easeOutExpo;
	private LoopType _loop = LoopType.none;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.position;
		Vector3 to = args.Contains("position") ? (Vector3)args["position"] : Components(args, from);
		Launch(target, args, Kind.Move, from, to);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.rotation.eulerAngles;
		Vector3 to = args.Contains("rotation") ? (Vector3)args["rotation"] : Components(args, from);
		Launch(target, args, Kind.Rotate, from, ShortestEuler(from, to));
	}

	public static void RotateAdd(GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.rotation.eulerAngles;
		Launch(target, args, Kind.Rotate, from, from + (Vector3)args["amount"]);
	}

	public static void LookTo(GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.rotation.eulerAngles;
		Vector3 to = Quaternion.LookRotation((Vector3)args["looktarget"] - target.transform.position, Vector3.up).eulerAngles;
		if (args.Contains("axis"))
		{
			// Only the named axes turn; the others keep their current angle.
			string axis = (string)args["axis"];
			to = new Vector3(axis.Contains("x") ? to.x : from.x, axis.Contains("y") ? to.y : from.y, axis.Contains("z") ? to.z : from.z);
		}
		Launch(target, args, Kind.Rotate, from, ShortestEuler(from, to));
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Value, new Vector3(Convert.ToSingle(args["from"]), 0, 0), new Vector3(Convert.ToSingle(args["to"]), 0, 0));
	}

	public static void Stop()
	{
		foreach (iTween tween in _running.ToArray())
		{
			tween.Halt();
		}
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in _running.ToArray())
		{
			if (tween.gameObject == target)
			{
				tween.Halt();
			}
		}
	}

	public static void PutOnPath(GameObject target, Transform[] path, float percent)
	{
		target.transform.position = PointOnPath(path, percent);
	}

	public static void PutOnPath(Transform target, Transform[] path, float percent)
	{
		target.position = PointOnPath(path, percent);
	}

	public static Vector3 PointOnPath(Transform[] path, float percent)
	{
		int count = path.Length;
		if (count == 1)
		{
			return path[0].position;
		}
		float[] lengths = new float[count - 1];
		float total = 0;
		for (int i = 0; i < count - 1; i++)
		{
			lengths[i] = Vector3.Distance(path[i].position, path[i + 1].position);
			total += lengths[i];
		}
		// Finds the segment holding that fraction of the length, then the spot inside it.
		float distance = Mathf.Clamp(percent, 0, 1) * total;
		int segment = 0;
		while (segment < count - 2 && distance > lengths[segment])
		{
			distance -= lengths[segment];
			segment++;
		}
		float t = lengths[segment] > 0 ? Mathf.Clamp(distance / lengths[segment], 0, 1) : 0;
		Vector3 p1 = path[segment].position;
		Vector3 p2 = path[segment + 1].position;
		// The ends are extended by mirroring their neighbours, so the curve passes every point.
		Vector3 p0 = segment > 0 ? path[segment - 1].position : p1 + (p1 - p2);
		Vector3 p3 = segment + 2 < count ? path[segment + 2].position : p2 + (p2 - p1);
		return 0.5f * ((2 * p1) + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
	}

	public static void DrawPath(Transform[] path, Color color)
	{
		Gizmos.color = color;
		Vector3 previous = PointOnPath(path, 0);
		for (int i = 1; i <= 20 * path.Length; i++)
		{
			Vector3 point = PointOnPath(path, i / (20f * path.Length));
			Gizmos.DrawLine(previous, point);
			previous = point;
		}
	}

	private static Vector3 Components(Hashtable args, Vector3 current)
	{
		return new Vector3(args.Contains("x") ? Convert.ToSingle(args["x"]) : current.x,
			args.Contains("y") ? Convert.ToSingle(args["y"]) : current.y,
			args.Contains("z") ? Convert.ToSingle(args["z"]) : current.z);
	}

	// Moves each target angle within 180 degrees of the start so the turn takes the short way.
	private static Vector3 ShortestEuler(Vector3 from, Vector3 to)
	{
		for (int i = 0; i < 3; i++)
		{
			float delta = (to[i] - from[i]) % 360f;
			if (delta > 180f) delta -= 360f;
			if (delta < -180f) delta += 360f;
			to[i] = from[i] + delta;
		}
		return to;
	}

	private static void Launch(GameObject target, Hashtable args, Kind kind, Vector3 from, Vector3 to)
	{
		// Tweens destroyed with their objects (a scene load or a host reset) are forgotten first.
		_running.RemoveAll(t => t == null);
		// A new move or rotation replaces one of the same kind still running on that object.
		if (kind != Kind.Value)
		{
			foreach (iTween other in _running.ToArray())
			{
				if (other.gameObject == target && other._kind == kind)
				{
					other.Halt();
				}
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween._kind = kind;
		tween._args = args;
		tween._from = from;
		tween._to = to;
		tween._time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		if (args.Contains("easetype"))
		{
			object ease = args["easetype"];
			tween._ease = ease is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)ease, true) : (EaseType)ease;
		}
		if (args.Contains("looptype"))
		{
			object loop = args["looptype"];
			tween._loop = loop is string ? (LoopType)Enum.Parse(typeof(LoopType), (string)loop, true) : (LoopType)loop;
		}
		_running.Add(tween);
	}

	private void Halt()
	{
		_stopped = true;
		_running.Remove(this);
		Destroy(this);
	}

	private void Update()
	{
		if (_stopped)
		{
			return;
		}
		_elapsed += Time.deltaTime;
		bool cycleDone = _elapsed >= _time;
		float progress = cycleDone ? 1f : _elapsed / _time;
		Apply(Ease(_ease, _reverse ? 1f - progress : progress));
		if (!cycleDone)
		{
			return;
		}
		Send("oncomplete", "oncompletetarget", _args["oncompleteparams"]);
		if (_stopped)
		{
			return;
		}
		if (_loop == LoopType.none)
		{
			Halt();
		}
		else
		{
			_elapsed = _time > 0 ? _elapsed - _time : 0;
			_reverse = _loop == LoopType.pingPong && !_reverse;
		}
	}

	private void Apply(float t)
	{
		Vector3 value = _from + (_to - _from) * t;
		if (_kind == Kind.Move)
		{
			transform.position = value;
		}
		else if (_kind == Kind.Rotate)
		{
			transform.rotation = Quaternion.Euler(value);
		}
		else
		{
			Send("onupdate", "onupdatetarget", value.x);
		}
	}

	private void Send(string messageKey, string targetKey, object value)
	{
		string message = _args[messageKey] as string;
		if (message == null)
		{
			return;
		}
		GameObject target = _args.Contains(targetKey) ? (GameObject)_args[targetKey] : gameObject;
		target.SendMessage(message, value);
	}

	private void OnDestroy()
	{
		_running.Remove(this);
	}

	// In curves per family; Out and InOut are built from them by mirroring.
	private static float Ease(EaseType type, float t)
	{
		if (type == EaseType.linear)
		{
			return t;
		}
		int family = (int)type / 3;
		int variant = (int)type % 3;
		if (variant == 0)
		{
			return EaseIn(family, t);
		}
		if (variant == 1)
		{
			return 1f - EaseIn(family, 1f - t);
		}
		return t < 0.5f ? EaseIn(family, 2f * t) / 2f : 1f - EaseIn(family, 2f - 2f * t) / 2f;
	}

	private static float EaseIn(int family, float t)
	{
		if (family == 4)
		{
			return 1f - (float)Math.Cos(t * Math.PI / 2);
		}
		if (family == 5)
		{
			return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
		}
		return (float)Math.Pow(t, family + 2);
	}
}
