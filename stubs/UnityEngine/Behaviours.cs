// Stand-in for the Unity engine: MonoBehaviour, coroutines, Invoke, Time and the engine core (messages, frame loop, destroy, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float waitUntil;
		internal int lastFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal sealed class InvokeEntry { public string name; public float at; }

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.stack.Push(routine);
			co.lastFrame = Time._frame;
			coroutines.Add(co);
			Engine.Step(this, co);
			return co;
		}
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; coroutines.Clear(); }

		public void Invoke(string methodName, float time) { invokes.Add(new InvokeEntry { name = methodName, at = Time.time + time }); }
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.name == methodName); }
	}

	public static class Time
	{
		internal static float _time, _delta, _fixedDelta = 0.02f, _scale = 1f, _levelStart, _fixedAccum;
		internal static int _frame;
		internal static bool inFixed;
		public static float time { get { return _time; } }
		// Inside FixedUpdate deltaTime reads the fixed step, as in Unity.
		public static float deltaTime { get { return inFixed ? _fixedDelta : _delta; } }
		public static float fixedDeltaTime { get { return _fixedDelta; } set { _fixedDelta = value; } }
		public static float timeScale { get { return _scale; } set { _scale = value; } }
		public static float timeSinceLevelLoad { get { return _time - _levelStart; } }
	}

	// The engine core behind the host API: object lists, message dispatch, the frame loop's phases.
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static string pendingLevel;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		// The most-derived declaration(s) of a message, any access level, walking the type chain.
		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] ms = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == name && m.GetParameters().Length <= 1);
				if (ms.Length > 0) { found = ms; break; }
			}
			return byName[name] = found;
		}

		// Calls the message on b; true when b has such a method. Exceptions are logged, as Unity does.
		internal static bool Call(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
		{
			if (name == "Reset") return false;
			MethodInfo[] ms = Methods(b.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo m = null;
			foreach (MethodInfo c in ms)
			{
				ParameterInfo[] ps = c.GetParameters();
				if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { m = c; break; }
				if (ps.Length == 0 && m == null) m = c;
			}
			if (m == null) { Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + ": wrong parameters"); return true; }
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { arg } : null);
				if (r is IEnumerator && !b.destroyed) b.StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			return true;
		}
		internal static void LogException(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		internal static bool Send(GameObject g, string name, object value)
		{
			bool found = false;
			if (!g.activeInHierarchy) return false;
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed) found |= Call((MonoBehaviour)c, name, value, value != null);
			return found;
		}

		// Awake on first activation; OnEnable/OnDisable when the active-and-enabled state changes.
		internal static void Refresh(MonoBehaviour b)
		{
			if (b.destroyed || b.go.asset) return;
			bool act = b.go.activeInHierarchy;
			if (act && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
				if (b.destroyed) return;
			}
			bool want = act && b._enabled;
			if (want && !b.live) { b.live = true; Call(b, "OnEnable"); }
			else if (!want && b.live)
			{
				b.live = false;
				Call(b, "OnDisable");
				if (!act) b.StopAllCoroutines();
			}
		}
		internal static void RefreshTree(GameObject g)
		{
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour) Refresh((MonoBehaviour)c);
			foreach (Transform t in g.transform.children.ToArray()) RefreshTree(t.go);
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			if (o is GameObject)
			{
				GameObject g = (GameObject)o;
				foreach (Component c in g.comps.ToArray()) if (!(c is Transform)) DestroyNow(c);
				foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.go);
				g.transform.SetParentRaw(null);
				objects.Remove(g);
				g.transform.destroyed = true;
				g.destroyed = true;
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component)
			{
				Component c = (Component)o;
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
				{
					if (b.live) { b.live = false; Call(b, "OnDisable"); }
					if (b.awoken) Call(b, "OnDestroy");
					b.StopAllCoroutines();
					b.invokes.Clear();
					behaviours.Remove(b);
				}
				c.go.comps.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion rotation)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src == null)
			{
				Object a = original.CloneAsset();
				a.name = original.name + "(Clone)";
				return a;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(src, map);
			foreach (KeyValuePair<Object, Object> p in map)
			{
				Component s = p.Key as Component;
				if (s == null) continue;
				((Component)p.Value).CopyFrom(s, map);
				if (s is Behaviour) ((Behaviour)p.Value)._enabled = ((Behaviour)s)._enabled;
			}
			clone.name = src.name + "(Clone)";
			clone.transform.localPosition_ = position ?? src.transform.position;
			clone.transform.localRotation_ = position.HasValue ? rotation : src.transform.rotation;
			RefreshTree(clone);
			return original is Component ? map[original] : clone;
		}
		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name, false);
			g.tag = src.tag; g.layer = src.layer; g.activeSelf_ = src.activeSelf_;
			map[src] = g;
			map[src.transform] = g.transform;
			foreach (Component c in src.comps) if (!(c is Transform) && !c.destroyed) map[c] = g.AddRaw(c.GetType());
			foreach (Transform t in src.transform.children) CloneTree(t.go, map).transform.SetParentRaw(g.transform);
			return g;
		}
		internal static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			Object m;
			if (o != null && map.TryGetValue(o, out m)) return m;
			if (v is Array && v.GetType().GetElementType() != null && !v.GetType().GetElementType().IsValueType)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(Remap(e, map));
				return l;
			}
			return v;
		}
		// Unity serializes public or [SerializeField] fields of serializable types (not readonly, not [NonSerialized]).
		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsStatic) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			return IsSerializable(f.FieldType);
		}
		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
			if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}

		// Runs a coroutine until its next yield.
		internal static void Step(MonoBehaviour b, Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0) { co.done = true; break; }
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e); co.done = true; break; }
				if (!moved) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				co.wait = y;
				if (y is WaitForSeconds) co.waitUntil = Time._time + ((WaitForSeconds)y).seconds;
				return;
			}
			b.coroutines.Remove(co);
		}
		static bool Ready(Coroutine co)
		{
			if (co.wait is WaitForSeconds) return Time._time >= co.waitUntil;
			if (co.wait is WWW) return ((WWW)co.wait).isDone;
			if (co.wait is Coroutine) return ((Coroutine)co.wait).done;
			// Any other yielded value, null included, resumes in the next frame's coroutine pass
			// after Update; unlike Unity, yield instructions such as WaitForFixedUpdate or
			// WaitForEndOfFrame get no timing of their own.
			return true;
		}

		static void ForLive(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.live && b.started && !b.destroyed) { GUI.drawing = b.go; Call(b, message); }
			GUI.drawing = null;
		}
		static void RunStarts()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.live && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
		}

		internal static void Frame(float dt)
		{
			Input.Latch();
			WWW.Poll();
			Time._frame++;
			Time._delta = dt * Time._scale;
			Time._time += Time._delta;
			RunStarts();
			Time._fixedAccum += Time._delta;
			// Every whole fixed step in the accumulated time runs, however long the frame was;
			// Unity bounds a frame's catch-up with Time.maximumDeltaTime.
			while (Time._fixedDelta > 0 && Time._fixedAccum >= Time._fixedDelta)
			{
				Time._fixedAccum -= Time._fixedDelta;
				Time.inFixed = true;
				try { ForLive("FixedUpdate"); Physics.Step(Time._fixedDelta); }
				finally { Time.inFixed = false; }
			}
			RunStarts();
			ForLive("Update");
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				foreach (MonoBehaviour.InvokeEntry i in b.invokes.ToArray())
				{
					if (b.destroyed || Time._time < i.at || !b.invokes.Contains(i)) continue;
					b.invokes.Remove(i);
					if (!Call(b, i.name)) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + i.name + " couldn't be called.");
				}
				foreach (Coroutine co in b.coroutines.ToArray())
					if (!b.destroyed && !co.done && co.lastFrame != Time._frame && b.go.activeInHierarchy && Ready(co)) { co.lastFrame = Time._frame; Step(b, co); }
			}
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.comps.ToArray())
					{
						if (c is Animation) ((Animation)c).Advance(Time._delta);
						else if (c is AudioSource) ((AudioSource)c).Advance(dt);
					}
			ForLive("LateUpdate");
			// OnGUI runs once per frame here; Unity calls it several times per frame, once for
			// each GUI event such as layout and repaint.
			ForLive("OnGUI");
			for (int i = 0; i < pendingDestroy.Count; i++)
				if (pendingDestroy[i].Value <= Time._time) { Object o = pendingDestroy[i].Key; pendingDestroy.RemoveAt(i--); DestroyNow(o); }
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; LoadLevel(l); }
		}

		internal static void LoadLevel(string name)
		{
			int index = EngineHost.scenes.FindIndex(s => s.Key == name);
			if (index < 0) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.dontDestroy) DestroyNow(g);
			Application.loadedLevelName = name;
			Application.loadedLevel = index;
			Time._levelStart = Time._time;
			try { EngineHost.scenes[index].Value(); }
			catch (Exception e) { LogException(e); }
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.live && !b.destroyed) Call(b, "OnLevelWasLoaded", index, true);
		}

		internal static void Clear()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
			objects.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			pendingLevel = null;
			Time._time = Time._delta = Time._levelStart = Time._fixedAccum = 0;
			Time._frame = 0;
			Time._scale = 1f;
			Time._fixedDelta = 0.02f;
		}
	}
}
