// Stand-in for the Unity engine: Camera projection and state-only rendering (Renderer, Material, Shader, Mesh, Texture2D with real PNG encoding, GUI, Gizmos).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, orthographicSize = 5f, depth, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public bool isOrthoGraphic;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.objects)
				{
					if (g.tag != "MainCamera" || !g.activeInHierarchy) continue;
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float aspect { get { Rect p = pixelRect; return p.height == 0 ? 1f : p.width / p.height; } }
		float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 l = Quaternion.Inverse(t.rotation) * (position - t.position);
			float hy = isOrthoGraphic ? orthographicSize : l.z * TanHalf;
			if (hy == 0) hy = 1e-6f;
			return new Vector3(l.x / (hy * aspect) * 0.5f + 0.5f, l.y / hy * 0.5f + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hy = isOrthoGraphic ? orthographicSize : v.z * TanHalf;
			Vector3 l = new Vector3((v.x - 0.5f) * 2f * hy * aspect, (v.y - 0.5f) * 2f * hy, v.z);
			return transform.position + transform.rotation * l;
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 o = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(o, isOrthoGraphic ? transform.forward : o - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}

	public class Renderer : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool castShadows = true, receiveShadows = true;
		Material _shared;
		bool _instanced;
		public Material sharedMaterial { get { return _shared; } set { _shared = value; _instanced = false; } }
		// As Unity: reading `material` gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (_shared == null) _shared = new Material((Shader)null);
				if (!_instanced && _shared != null) { _shared = new Material(_shared); _shared.name += " (Instance)"; }
				_instanced = true;
				return _shared;
			}
			set { _shared = value; _instanced = true; }
		}
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				Mesh m = f != null ? f.sharedMesh : null;
				if (m == null) return Physics.Box(transform, Vector3.zero, Vector3.one);
				Bounds lb = m.bounds;
				return Physics.Box(transform, lb.center, lb.size);
			}
		}
		internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
		{
			base.CopyFrom(src, map);
			_instanced = false;
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		internal readonly List<Vector3> positions = new List<Vector3>();
		public void SetVertexCount(int count) { while (positions.Count < count) positions.Add(Vector3.zero); if (positions.Count > count) positions.RemoveRange(count, positions.Count - count); }
		public void SetPosition(int index, Vector3 position) { if (index >= positions.Count) SetVertexCount(index + 1); positions[index] = position; }
		internal override void CopyFrom(Component src, Dictionary<Object, Object> map) { base.CopyFrom(src, map); positions.Clear(); positions.AddRange(((LineRenderer)src).positions); }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		/// <summary>
		/// Any name gives a shader, created and cached on first use; Unity returns null for a
		/// shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		int _queue = -1;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Material(Shader shader) { this.shader = shader; name = ""; }
		public Material(Material source)
		{
			shader = source.shader; color = source.color; mainTexture = source.mainTexture; _queue = source._queue;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			name = source.name;
		}
		// -1 means the shader's queue (Geometry, 2000).
		public int renderQueue { get { return _queue < 0 ? 2000 : _queue; } set { _queue = value; } }
		/// <summary>
		/// The answer depends only on the name, never on the shader: exactly "_Color" and
		/// "_MainTex" are reported as present; Unity checks the properties the material's shader
		/// actually declares.
		/// </summary>
		public bool HasProperty(string propertyName) { return propertyName == "_Color" || propertyName == "_MainTex"; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		internal override Object CloneAsset() { return new Material(this); }
	}

	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		Color[] _colors = new Color[0];
		int[] _triangles = new int[0];
		public Bounds bounds;
		// As Unity, the arrays are handed out and taken in as copies.
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); RecalculateBounds(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = (Color[])value.Clone(); } }
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])value.Clone(); } }
		public void Clear() { _vertices = new Vector3[0]; _uv = new Vector2[0]; _colors = new Color[0]; _triangles = new int[0]; bounds = new Bounds(); }
		public void RecalculateBounds()
		{
			if (_vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(_vertices[0], Vector3.zero);
			foreach (Vector3 v in _vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		Mesh _mesh;
		bool _instanced;
		public Mesh sharedMesh { get { return _mesh; } set { _mesh = value; _instanced = false; } }
		public Mesh mesh
		{
			get
			{
				if (_mesh == null) _mesh = new Mesh();
				else if (!_instanced) _mesh = (Mesh)Object.Instantiate(_mesh);
				_instanced = true;
				return _mesh;
			}
			set { _mesh = value; _instanced = true; }
		}
		internal override void CopyFrom(Component src, Dictionary<Object, Object> map) { base.CopyFrom(src, map); _instanced = false; }
	}

	public class Texture : Object
	{
		internal int _width = 2, _height = 2;
		public virtual int width { get { return _width; } set { _width = value; } }
		public virtual int height { get { return _height; } set { _height = value; } }
	}

	public class Texture2D : Texture
	{
		Color[] _pixels;
		public TextureFormat format;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		/// <summary>
		/// The mipmap argument is ignored and the format is only stored, so pixels are always kept
		/// as Color values; Unity allocates the texture in the requested format, with or without
		/// mipmaps.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Resize(width, height);
		}
		public bool Resize(int width, int height) { _width = width; _height = height; _pixels = new Color[width * height]; return true; }
		public Color[] GetPixels() { return (Color[])_pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, _pixels, Math.Min(colors.Length, _pixels.Length)); }
		/// <summary>
		/// Both Apply overloads do nothing; Unity uploads the changed pixels to the GPU, and the
		/// second overload can also rebuild mipmaps and free the readable copy.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		internal override Object CloneAsset() { Texture2D t = (Texture2D)base.CloneAsset(); t._pixels = (Color[])_pixels.Clone(); return t; }

		// Width and height from a PNG or JPEG header; the pixels stay blank. False when the data is neither.
		internal bool LoadHeader(byte[] data)
		{
			int w = 0, h = 0;
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				w = BigEndian(data, 16); h = BigEndian(data, 20);
			}
			else if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 9 < data.Length; )
				{
					if (data[i] != 0xFF) { i++; continue; }
					int marker = data[i + 1], len = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3) { h = (data[i + 5] << 8) | data[i + 6]; w = (data[i + 7] << 8) | data[i + 8]; break; }
					i += 2 + len;
				}
			}
			if (w <= 0 || h <= 0) return false;
			Resize(w, h);
			return true;
		}
		static int BigEndian(byte[] d, int o) { return (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3]; }

		// A real PNG (RGBA, 8 bit); Unity's rows run bottom-up, PNG rows top-down.
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = _height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < _width; x++)
					{
						Color c = _pixels[y * _width + x];
						z.WriteByte(Byte(c.r)); z.WriteByte(Byte(c.g)); z.WriteByte(Byte(c.b)); z.WriteByte(Byte(c.a));
					}
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			PutInt(ihdr, 0, _width); PutInt(ihdr, 4, _height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static byte Byte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }
		static void PutInt(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			PutInt(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
			foreach (byte b in data) crc = Crc(crc, b);
			byte[] tail = new byte[4];
			PutInt(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}
		static uint Crc(uint crc, byte b)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			return crc;
		}
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text = "";
	}

	public class TextMesh : Component
	{
		public string text = "";
		public TextAnchor anchor;
	}

	public class GUIStyle { }

	public sealed class GUISettings
	{
		public Color cursorColor = Color.white;
	}

	public sealed class GUISkin : ScriptableObject
	{
		readonly GUISettings _settings = new GUISettings();
		public GUISettings settings { get { return _settings; } }
	}

	// Immediate-mode GUI: buttons are never pressed; a field keeps its text unless the host typed into the object
	// whose OnGUI draws it (EngineHost.Type): then it returns the typed text, once.
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		internal static GameObject drawing;
		internal static readonly Dictionary<GameObject, string> typed = new Dictionary<GameObject, string>();
		public static bool Button(Rect position, string text) { return false; }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return Typed(text); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style) { return Typed(password); }
		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { return Typed(text); }
		static string Typed(string text)
		{
			string t;
			if (drawing == null || !typed.TryGetValue(drawing, out t)) return text;
			typed.Remove(drawing);
			return t;
		}
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		/// <summary>
		/// All Gizmos drawing calls are empty in this stub; Unity draws them in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
