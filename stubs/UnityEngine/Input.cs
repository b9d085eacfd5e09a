// Stand-in for the Unity engine: Input (state set by the host through EngineHost, edges latched once per frame) and KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
	}

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public static class Input
	{
		// Host-set state (cur) and the snapshots of this frame and the previous one.
		internal static readonly HashSet<string> cur = new HashSet<string>();
		static HashSet<string> now = new HashSet<string>(), prev = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector3 mouse;
		internal static string[] joysticks = new string[0];
		internal static Vector3 accel;
		internal static DeviceOrientation orientation = DeviceOrientation.Unknown;

		static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>
		{
			{ "backspace", KeyCode.Backspace }, { "tab", KeyCode.Tab }, { "return", KeyCode.Return }, { "escape", KeyCode.Escape },
			{ "space", KeyCode.Space }, { "delete", KeyCode.Delete }, { "enter", KeyCode.KeypadEnter }, { "up", KeyCode.UpArrow },
			{ "down", KeyCode.DownArrow }, { "right", KeyCode.RightArrow }, { "left", KeyCode.LeftArrow }, { "menu", KeyCode.Menu },
			{ "right shift", KeyCode.RightShift }, { "left shift", KeyCode.LeftShift }, { "right ctrl", KeyCode.RightControl },
			{ "left ctrl", KeyCode.LeftControl }, { "right alt", KeyCode.RightAlt }, { "left alt", KeyCode.LeftAlt },
		};
		// Key names as Unity spells them ("a", "left", "joystick button 0"); KeyCodes and names share one state.
		internal static string Name(KeyCode k)
		{
			if (k >= KeyCode.A && k <= KeyCode.Z) return ((char)k).ToString();
			if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return ((char)k).ToString();
			if (k >= KeyCode.JoystickButton0 && k <= KeyCode.JoystickButton19) return "joystick button " + (k - KeyCode.JoystickButton0);
			if (k >= KeyCode.Mouse0 && k <= KeyCode.Mouse2) return "mouse " + (k - KeyCode.Mouse0);
			foreach (KeyValuePair<string, KeyCode> p in names) if (p.Value == k) return p.Key;
			return k.ToString().ToLowerInvariant();
		}
		internal static string Key(string name) { return "k:" + name.ToLowerInvariant(); }

		internal static void Latch()
		{
			HashSet<string> t = prev; prev = now; now = t;
			now.Clear();
			now.UnionWith(cur);
		}
		internal static void Clear()
		{
			cur.Clear(); now.Clear(); prev.Clear(); axes.Clear();
			mouse = accel = Vector3.zero;
			joysticks = new string[0];
			orientation = DeviceOrientation.Unknown;
		}

		public static bool GetKey(KeyCode key) { return now.Contains(Key(Name(key))); }
		/// <summary>
		/// A key name that Unity does not know simply reads as not held here, whereas Unity throws
		/// an ArgumentException for an unknown key name.
		/// </summary>
		public static bool GetKey(string name) { return now.Contains(Key(name)); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
		public static bool GetKeyDown(string name) { return now.Contains(Key(name)) && !prev.Contains(Key(name)); }
		public static bool GetKeyUp(KeyCode key) { return GetKeyUp(Name(key)); }
		public static bool GetKeyUp(string name) { return !now.Contains(Key(name)) && prev.Contains(Key(name)); }
		public static bool GetMouseButton(int button) { return GetKey("mouse " + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse " + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp("mouse " + button); }
		/// <summary>
		/// Any button name works in this stub and reads as not pressed unless the host set it,
		/// whereas Unity throws an ArgumentException for a button not defined in the Input Manager.
		/// </summary>
		public static bool GetButton(string buttonName) { return now.Contains("b:" + buttonName); }
		public static bool GetButtonDown(string buttonName) { return now.Contains("b:" + buttonName) && !prev.Contains("b:" + buttonName); }
		public static bool GetButtonUp(string buttonName) { return !now.Contains("b:" + buttonName) && prev.Contains("b:" + buttonName); }
		/// <summary>
		/// The axis value is exactly what the host set, with no smoothing, and an axis never set
		/// gives 0, whereas Unity smooths axes and throws an ArgumentException for an axis not set
		/// up in the Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		/// <summary>
		/// Gives the same value as GetAxis because this stub has no smoothing, while in Unity only
		/// GetAxisRaw skips the smoothing.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }
		public static Vector3 mousePosition { get { return mouse; } }
		public static Vector3 acceleration { get { return accel; } }
		public static DeviceOrientation deviceOrientation { get { return orientation; } }
	}
}
