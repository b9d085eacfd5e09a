// Stand-in for the Unity engine: Application, Screen, SystemInfo, Debug, Resources, TextAsset, PlayerPrefs, WWW, Social, Android Java bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	// The service behind Social's reports; the host sets Social.Active to a sign-in stand-in.
	public interface ISocialPlatform
	{
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
		Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		Unknown, Hungarian = Hugarian
	}

	public static class Application
	{
		public static bool isEditor { get { return EngineHost.IsEditor; } }
		public static bool isLoadingLevel { get { return Engine.pendingLevel != null; } }
		public static NetworkReachability internetReachability { get { return EngineHost.InternetReachability; } }
		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static string persistentDataPath { get { return EngineHost.persistentDataPath; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.Language; } }
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		// As Unity, the load happens at the end of the current frame.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		/// <summary>
		/// The URL is only recorded in EngineHost.OpenedUrls and logged; Unity opens it in the
		/// system browser or handler.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// This only raises EngineHost.QuitRequested and returns; a Unity player shuts down.
		/// </summary>
		public static void Quit() { EngineHost.QuitRequested = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1024 by 768 unless the host changes these fields; Unity reports the
		/// real window or display size.
		/// </summary>
		internal static int _width = 1024, _height = 768;
		public static int width { get { return _width; } }
		public static int height { get { return _height; } }
		/// <summary>
		/// These are plain fields, so assigning them only stores the value; in Unity, setting
		/// fullScreen or orientation changes the display.
		/// </summary>
		public static bool fullScreen = true;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return EngineHost.DeviceModel; } }
		public static string operatingSystem { get { return EngineHost.OperatingSystem; } }
	}

	public static class Handheld
	{
		/// <summary>
		/// Empty body: nothing happens, whereas Unity vibrates a handheld device.
		/// </summary>
		public static void Vibrate() { }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return EngineHost.DebugBuild; } }
		static void Write(string level, object message)
		{
			string line = level + (message == null ? "Null" : message.ToString());
			lock (EngineHost.LogLines) EngineHost.LogLines.Add(line);
			if (EngineHost.EchoLog) Console.WriteLine(line);
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Error: ", exception); }
		/// <summary>
		/// Both draw calls do nothing in this stub; Unity draws the line or ray in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public class TextAsset : Object
	{
		internal byte[] _bytes;
		public byte[] bytes { get { return _bytes; } }
		// Decoded as UTF-8 (a byte-order mark is dropped).
		public string text { get { return new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF'); } }
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
		static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };

		public static Object Load(string path)
		{
			Object o;
			if (EngineHost.resources.TryGetValue(path, out o)) return o;
			return LoadText(path);
		}
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (EngineHost.resources.TryGetValue(path, out o))
			{
				if (typeof(Component).IsAssignableFrom(systemTypeInstance) && o is GameObject) return ((GameObject)o).GetComponent(systemTypeInstance);
				return systemTypeInstance.IsInstanceOfType(o) ? o : null;
			}
			if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object)) return LoadText(path);
			// A texture, audio clip, material or game object is returned even when no file is
			// found at the path; Unity's Resources.Load returns null for a path with no asset.
			if (systemTypeInstance == typeof(Texture) || systemTypeInstance == typeof(Texture2D))
			{
				Texture2D t = new Texture2D(2, 2) { name = Path.GetFileName(path) };
				string f = Find(path, imageExtensions);
				if (f != null) t.LoadHeader(File.ReadAllBytes(f));
				return t;
			}
			if (systemTypeInstance == typeof(AudioClip)) return new AudioClip { name = Path.GetFileName(path), _length = 1f };
			if (systemTypeInstance == typeof(Material)) return new Material(Shader.Find("Diffuse")) { name = Path.GetFileName(path) };
			if (systemTypeInstance == typeof(GameObject)) return new GameObject(Path.GetFileName(path), true);
			return null;
		}
		/// <summary>
		/// Empty and returns nothing; Unity unloads unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static TextAsset LoadText(string path)
		{
			string f = Find(path, textExtensions);
			return f == null ? null : new TextAsset { name = Path.GetFileName(path), _bytes = File.ReadAllBytes(f) };
		}
		static string Find(string path, string[] extensions)
		{
			if (EngineHost.resourcesPath == null) return null;
			string full = Path.Combine(EngineHost.resourcesPath, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, name + ".*"))
				if (Path.GetFileNameWithoutExtension(f) == name && Array.IndexOf(extensions, Path.GetExtension(f).ToLowerInvariant()) >= 0) return f;
			return null;
		}
	}

	// Kept in memory and written to playerprefs.txt under persistentDataPath on Save() and on every change.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string file;

		internal static void LoadFrom(string directory)
		{
			prefs.Clear();
			file = directory == null ? null : Path.Combine(directory, "playerprefs.txt");
			if (file == null || !File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i") prefs[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (p[0] == "f") prefs[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else prefs[key] = v;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static void Save()
		{
			if (file == null) return;
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> p in prefs)
			{
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string v = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				b.Append(type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, b.ToString(), Encoding.UTF8);
		}
		static void Set(string key, object value) { prefs[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { if (prefs.Remove(key)) Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
	}

	public sealed class WWWForm
	{
		readonly StringBuilder _body = new StringBuilder();
		public void AddField(string fieldName, string value)
		{
			if (_body.Length > 0) _body.Append('&');
			_body.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(_body.ToString()); } }
	}

	// Real HTTP (HttpClient) and file:// requests on a background task; isDone turns true at the start of a later frame.
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static readonly List<WWW> pending = new List<WWW>();
		readonly string _url;
		Task<KeyValuePair<byte[], string>> _task;
		byte[] _bytes;
		string _error;
		bool _done;

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		public WWW(string url, byte[] postData)
		{
			_url = url;
			_task = Task.Run(() => Fetch(url, postData));
			lock (pending) pending.Add(this);
		}

		static async Task<KeyValuePair<byte[], string>> Fetch(string url, byte[] postData)
		{
			try
			{
				if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
				{
					string path = new Uri(url).LocalPath;
					return File.Exists(path) ? new KeyValuePair<byte[], string>(File.ReadAllBytes(path), null)
						: new KeyValuePair<byte[], string>(new byte[0], "Couldn't open file " + path);
				}
				HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				using (HttpResponseMessage res = await http.SendAsync(req).ConfigureAwait(false))
				{
					byte[] body = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					return new KeyValuePair<byte[], string>(body, res.IsSuccessStatusCode ? null : (int)res.StatusCode + " " + res.ReasonPhrase);
				}
			}
			catch (Exception e) { return new KeyValuePair<byte[], string>(new byte[0], e.InnerException != null ? e.InnerException.Message : e.Message); }
		}

		internal static void Poll()
		{
			lock (pending)
				foreach (WWW w in pending.ToArray())
				{
					if (!w._task.IsCompleted) continue;
					w._bytes = w._task.Result.Key;
					w._error = w._task.Result.Value;
					w._done = true;
					pending.Remove(w);
				}
		}
		internal static bool WaitAll(int timeoutMs)
		{
			Task[] tasks;
			lock (pending) tasks = pending.ConvertAll(w => (Task)w._task).ToArray();
			return Task.WaitAll(tasks, timeoutMs);
		}
		internal static void Clear() { lock (pending) pending.Clear(); }

		public string url { get { return _url; } }
		public bool isDone { get { return _done; } }
		/// <summary>
		/// Progress jumps straight from 0 to 1 when the request finishes; Unity reports fractional
		/// progress while downloading.
		/// </summary>
		public float progress { get { return _done ? 1f : 0f; } }
		public string error { get { return _error; } }
		public byte[] bytes { get { return _done ? _bytes : new byte[0]; } }
		public string text { get { return _done ? new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF') : ""; } }
		public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; } }
		// Not an image: Unity shows a small "?" image, here an 8x8 blank texture.
		public void LoadImageIntoTexture(Texture2D tex) { if (!tex.LoadHeader(bytes)) tex.Resize(8, 8); }
		public void Dispose() { lock (pending) pending.Remove(this); }

		// As Unity: UTF-8, reserved and unsafe characters as lowercase %xx, space as '+'.
		public static string EscapeURL(string s)
		{
			if (s == null) return null;
			const string forbidden = " @&;:<>=?\"'/\\!#%+$,{}|^[]`";
			StringBuilder b = new StringBuilder();
			foreach (byte c in Encoding.UTF8.GetBytes(s))
			{
				if (c == ' ') b.Append('+');
				else if (c < 32 || c > 126 || forbidden.IndexOf((char)c) >= 0) b.Append('%').Append(c.ToString("x2"));
				else b.Append((char)c);
			}
			return b.ToString();
		}
	}

	public static class Social
	{
		public static ILocalUser localUser { get { return EngineHost.LocalUser; } }
		public static ISocialPlatform Active;
		public static void ReportScore(long score, string board, Action<bool> callback) { if (Active != null) Active.ReportScore(score, board, callback); else if (callback != null) callback(false); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (Active != null) Active.ReportProgress(achievementID, progress, callback); else if (callback != null) callback(false); }
		public static void ShowAchievementsUI() { if (Active != null) Active.ShowAchievementsUI(); }
	}

	// Calls go to the class registered with EngineHost.RegisterJavaClass; unknown classes log and do nothing.
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		internal AndroidJavaObject(string className, bool isClass) { this.className = className; }
		public AndroidJavaObject(string className, params object[] args) { this.className = className; EngineHost.CallJava(className, "<init>", args); }
		public void CallStatic(string methodName, params object[] args) { EngineHost.CallJava(className, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { object r = EngineHost.CallJava(className, methodName, args); return r is T ? (T)r : default(T); }
		public void Call(string methodName, params object[] args) { EngineHost.CallJava(className, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { object r = EngineHost.CallJava(className, methodName, args); return r is T ? (T)r : default(T); }
		/// <summary>
		/// Empty: nothing is released, unlike Unity, which frees the underlying Java reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
