// Stand-in for the Unity engine: the host-side API (not Unity API) that a host program or a test uses to drive the engine.
//
// Lifetime and scenes
//   Reset(string persistentDataPath, string resourcesPath)  destroys every object silently (no messages), clears time, input,
//       pending loads/destroys/requests and LogLines, sets the paths and reloads PlayerPrefs from persistentDataPath/playerprefs.txt.
//       Registrations (scenes, resources, Java classes) and settings (Platform, Language, screen, LocalUser...) are kept.
//   RegisterScene(string name, Action build)  Application.LoadLevel(name) destroys the objects not kept by DontDestroyOnLoad and calls build.
//   LoadScene(string name)                    loads a registered scene at once (what Application.LoadLevel does at the end of a frame).
//   RegisterResource(string path, Object asset)  Resources.Load(path) returns it; a GameObject asset is taken out of the scene
//       (build prefabs with CreatePrefab so no Awake runs). Resources.Load(path, typeof(SomeComponent)) returns that component of it.
//   CreatePrefab(string name)                 a GameObject that is an asset (not in the scene, no messages); children made with
//       CreatePrefab and parented to it belong to it. Object.Instantiate clones it into the scene.
//   CreateClip(string name, float length), CreateAudioClip(string name, float length)  clips with a length in seconds.
// Frames
//   Frame()  one frame: input latched, finished WWW marked done, Start, FixedUpdate + physics steps (as many as fit), Update,
//       Invoke, coroutines, animation/audio, LateUpdate, OnGUI, due destroys, pending level load.
//   RunFrames(int n), RunSeconds(float seconds); FrameTime (seconds per frame, default 1/30).
//   WaitForRequests(int timeoutMs)  blocks until the running WWW requests finish (they still report done at the next Frame()).
//   SetApplicationPaused(bool paused)  sends OnApplicationPause(paused) to the live behaviours.
// Settings: Platform, Language, SetScreen(int w, int h), InternetReachability, IsEditor, DebugBuild, DeviceModel, OperatingSystem,
//   SetLayerName(int layer, string name), SetRandomSeed(int seed).
// Input (read by the game from the next Frame() on): SetKey(KeyCode, bool), SetKey(string, bool), SetMousePosition(Vector3),
//   SetMouseButton(int, bool), SetAxis(string, float), SetButton(string, bool), JoystickNames, Acceleration, DeviceOrientation;
//   Type(GameObject field, string text): the next GUI.TextField (TextArea, PasswordField) that object's OnGUI draws returns text.
// Java: RegisterJavaClass(string className, Func<string, object[], object> callStatic)  AndroidJavaClass/Object calls on that class
//   go to callStatic(method, args) (a constructor is "<init>"); UnitySendMessage(string gameObjectName, string methodName, string arg).
// Social: LocalUser (ILocalUser, default: not authenticated, Authenticate answers false).
// Output: LogLines (every Debug line; warnings start with "Warning: ", errors with "Error: "), EchoLog (also write them to the
//   console, default true), OpenedUrls (Application.OpenURL), QuitRequested (Application.Quit).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, Func<string, object[], object>> javaClasses = new Dictionary<string, Func<string, object[], object>>();
		internal static string persistentDataPath, resourcesPath;

		public static float FrameTime = 1f / 30f;
		public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;
		public static SystemLanguage Language = SystemLanguage.English;
		public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool IsEditor, DebugBuild, QuitRequested, EchoLog = true;
		public static string DeviceModel = "PC", OperatingSystem = Environment.OSVersion.ToString();
		public static ILocalUser LocalUser = new GuestUser();
		public static readonly List<string> LogLines = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();

		sealed class GuestUser : ILocalUser
		{
			public bool authenticated { get { return false; } }
			public string userName { get { return ""; } }
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
		}

		public static void Reset(string persistentDataPath, string resourcesPath)
		{
			Engine.Clear();
			Input.Clear();
			Physics.Clear();
			WWW.Clear();
			lock (LogLines) LogLines.Clear();
			OpenedUrls.Clear();
			QuitRequested = false;
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
			EngineHost.persistentDataPath = persistentDataPath;
			EngineHost.resourcesPath = resourcesPath;
			PlayerPrefs.LoadFrom(persistentDataPath);
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes.RemoveAll(s => s.Key == name);
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}
		public static void LoadScene(string name) { Engine.pendingLevel = null; Engine.LoadLevel(name); }

		public static void RegisterResource(string path, Object asset)
		{
			if (asset is GameObject) MakeAsset((GameObject)asset);
			resources[path] = asset;
		}
		static void MakeAsset(GameObject g)
		{
			g.asset = true;
			Engine.objects.Remove(g);
			foreach (Component c in g.comps) if (c is MonoBehaviour) Engine.behaviours.Remove((MonoBehaviour)c);
			foreach (Transform t in g.transform.children) MakeAsset(t.go);
		}
		public static GameObject CreatePrefab(string name) { return new GameObject(name, true); }
		public static AnimationClip CreateClip(string name, float length) { return new AnimationClip { name = name, _length = length }; }
		public static AudioClip CreateAudioClip(string name, float length) { return new AudioClip { name = name, _length = length }; }

		public static void Frame() { Engine.Frame(FrameTime); }
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void RunSeconds(float seconds) { for (float t = 0; t < seconds - 1e-6f; t += FrameTime) Frame(); }
		public static bool WaitForRequests(int timeoutMs) { return WWW.WaitAll(timeoutMs); }
		public static void SetApplicationPaused(bool paused)
		{
			foreach (MonoBehaviour b in Engine.behaviours.ToArray()) if (b.live && !b.destroyed) Engine.Call(b, "OnApplicationPause", paused, true);
		}

		public static void SetScreen(int width, int height) { Screen._width = width; Screen._height = height; }
		public static void SetLayerName(int layer, string name) { LayerMask.names[layer] = name; }
		public static void SetRandomSeed(int seed) { Random.seed = seed; }

		public static void SetKey(KeyCode key, bool down) { SetKey(Input.Name(key), down); }
		public static void SetKey(string name, bool down) { Set(Input.Key(name), down); }
		public static void SetMouseButton(int button, bool down) { SetKey("mouse " + button, down); }
		public static void SetButton(string name, bool down) { Set("b:" + name, down); }
		static void Set(string id, bool down) { if (down) Input.cur.Add(id); else Input.cur.Remove(id); }
		public static void SetMousePosition(Vector3 position) { Input.mouse = position; }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void Type(GameObject field, string text) { GUI.typed[field] = text; }
		public static string[] JoystickNames { get { return Input.joysticks; } set { Input.joysticks = value ?? new string[0]; } }
		public static Vector3 Acceleration { get { return Input.accel; } set { Input.accel = value; } }
		public static DeviceOrientation DeviceOrientation { get { return Input.orientation; } set { Input.orientation = value; } }

		public static void RegisterJavaClass(string className, Func<string, object[], object> callStatic) { javaClasses[className] = callStatic; }
		internal static object CallJava(string className, string method, object[] args)
		{
			Func<string, object[], object> f;
			if (javaClasses.TryGetValue(className, out f)) return f(method, args ?? new object[0]);
			Debug.Log("AndroidJavaClass " + className + " is not available here: " + method + " ignored");
			return null;
		}
		public static void UnitySendMessage(string gameObjectName, string methodName, string arg)
		{
			GameObject g = GameObject.Find(gameObjectName);
			if (g == null) { Debug.Log("UnitySendMessage: no GameObject named " + gameObjectName); return; }
			g.SendMessage(methodName, arg);
		}
	}
}
