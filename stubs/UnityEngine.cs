// Stand-in for the UnityEngine engine, which is not rebuilt: only the members the game's scripts call,
// run frame by frame (Awake, OnEnable, Start, Update, coroutines, OnGUI, scene loading), plus Host, the
// host side that play and the tests use. Nothing is drawn or heard: pictures are named textures, sounds
// print a line. Transforms keep no hierarchy maths or rotation: local and world positions are one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public enum KeyCode { None, Tab, F2, U }
	public enum SystemLanguage { English, Polish }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public struct Vector2
	{
		public float x, y;
		public static implicit operator Vector2(Vector3 v) { return new Vector2 { x = v.x, y = v.y }; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", x, y, z); }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
	}

	public static class Random
	{
		public static int Range(int min, int max) { return System.Random.Shared.Next(min, max); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Every frame lasts exactly 1 / targetFrameRate seconds, or 1/30 while that is unset,
		/// whereas Unity measures the real time the last frame took.
		/// </summary>
		public static float deltaTime { get { return Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 30; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string streamingAssetsPath { get { return "Assets/StreamingAssets"; } }
		public static SystemLanguage systemLanguage
		{
			// Only English or Polish is returned, picked from the process's UI culture; Unity
			// reports the device language from a far longer list.
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "pl" ? SystemLanguage.Polish : SystemLanguage.English; }
		}
		public static void LoadLevel(string name) { Host.pending = name; }
		public static void LoadLevel(int index) { Host.pending = Host.names[index]; }
		public static void Quit() { Host.quit = true; }
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static ScreenOrientation orientation;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static DeviceOrientation deviceOrientation;
		internal static KeyCode down;
		public static bool GetKeyDown(KeyCode key) { return key == down; }
	}

	/// <summary>Kept in Library/PlayerPrefs.txt (under the current directory), read at first use.</summary>
	public static class PlayerPrefs
	{
		const string file = "Library/PlayerPrefs.txt";
		internal static Dictionary<string, string> data;

		static Dictionary<string, string> Data
		{
			get
			{
				if (data == null)
					data = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				return data;
			}
		}
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static string GetString(string key) { string v; return Data.TryGetValue(key, out v) ? v : ""; }
		public static int GetInt(string key) { int v; return int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
		public static void SetString(string key, string value) { Data[key] = value; }
		public static void SetInt(string key, int value) { Data[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, JsonSerializer.Serialize(Data));
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }
		public override string ToString() { return name; }
		internal Object Copy() { return (Object)MemberwiseClone(); }
		/// <summary>
		/// Only a GameObject is accepted here; Unity also takes a component and then keeps its
		/// whole GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
		/// <summary>
		/// The object and its children go at once, and a component cannot be passed. Unity destroys
		/// at the end of the current frame and can remove a single component.
		/// </summary>
		public static void Destroy(Object target) { ((GameObject)target).Destroy(); }
		/// <summary>
		/// Rotation is ignored and the original must be a GameObject, while Unity also clones from
		/// a component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return ((GameObject)original).Clone(position); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition { get { return position; } set { position = value; } }
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}
		/// <summary>
		/// Does nothing, unlike Unity, which turns the transform to face the point.
		/// </summary>
		public void LookAt(Vector3 target) { }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class GameObject : Object
	{
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.objects.Add(this);
		}
		public bool activeSelf { get { return active; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T AddComponent<T>() where T : Component, new()
		{
			// Awake and OnEnable wait until Host enables the object, whereas Unity runs them
			// during AddComponent on an active object.
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		/// <summary>
		/// Switching an object off calls no OnDisable, which Unity would call.
		/// </summary>
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value && !Host.building) Host.Enable(this);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) received |= Host.Call((MonoBehaviour)c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		internal void Destroy()
		{
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			Host.objects.Remove(this);
			foreach (Transform t in transform.children.ToArray()) t.gameObject.Destroy();
		}

		/// <summary>Copies the object and its components; references to its own parts point to the copy's.</summary>
		internal GameObject Clone(Vector3 position)
		{
			GameObject g = new GameObject(name + "(Clone)") { active = active };
			g.transform.position = position;
			g.transform.localScale = transform.localScale;
			Dictionary<object, object> map = new Dictionary<object, object> { { this, g }, { transform, g.transform } };
			foreach (Component c in components)
			{
				Component k = (Component)c.Copy();
				k.gameObject = g;
				map[c] = k;
				g.components.Add(k);
			}
			foreach (Component k in g.components)
			{
				if (k is Renderer) ((Renderer)k).material = new Material(((Renderer)k).material);
				if (k is MonoBehaviour) ((MonoBehaviour)k).awoken = ((MonoBehaviour)k).started = false;
				for (Type t = k.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(k);
						if (v != null && map.ContainsKey(v)) f.SetValue(k, map[v]);
					}
			}
			if (g.active) Host.Enable(g);
			return g;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
		}
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		Color[] pixels;
		int width;

		public Texture2D(int width, int height)
		{
			this.width = width;
			pixels = new Color[width * height];
		}
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void Apply() { }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object
	{
		public float length;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		float end = -1;

		public bool isPlaying { get { return Time.time < end; } }
		public void Play()
		{
			end = Time.time + clip.length;
			Debug.Log("sound: " + clip.name + " (" + clip.length.ToString(CultureInfo.InvariantCulture) + " s)");
		}
	}

	/// <summary>Loads Assets/Resources/PATH.txt as a TextAsset.</summary>
	public static class Resources
	{
		/// <summary>
		/// Only .txt files under Assets/Resources load, and always as a TextAsset; anything else
		/// gives null, whereas Unity loads any asset type from a Resources folder.
		/// </summary>
		public static Object Load(string path)
		{
			string file = "Assets/Resources/" + path + ".txt";
			return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
		}
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>Reads a picture at once; its texture is named by its path under StreamingAssets.</summary>
	public class WWW : IDisposable
	{
		public Texture2D texture;
		public string error;

		/// <summary>
		/// The argument is read as a plain file path, at once, and only the path is kept as the
		/// texture's name, not its pixels. Unity's WWW fetches a URL in the background.
		/// </summary>
		public WWW(string url)
		{
			if (File.Exists(url))
				texture = new Texture2D(1, 1) { name = Path.GetRelativePath(Application.streamingAssetsPath, url).Replace('\\', '/') };
			else
				Debug.LogError(error = "WWW: cannot read " + url);
		}
		public void Dispose() { }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class GUI
	{
		/// <summary>
		/// Only the texture is remembered; the position is ignored.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { Host.overlay = image; }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;

		internal void Step()
		{
			frame = Host.frame;
			try { done = !routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); done = true; }
			wait = done ? null : routine.Current;
			if (wait is WaitForSeconds) until = Time.time + ((WaitForSeconds)wait).seconds;
		}

		internal bool Ready
		{
			get
			{
				if (frame >= Host.frame) return false;
				if (wait is Coroutine) return ((Coroutine)wait).done;
				return !(wait is WaitForSeconds) || Time.time >= until - 0.0001f;
			}
		}
	}

	/// <summary>
	/// The host side, no Unity member: registers how each scene is built (in build order), loads scenes,
	/// runs frames and feeds input (Key; Input, Screen and Application fields are set directly).
	/// </summary>
	public static class Host
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static string scene;
		public static bool quit;
		public static Texture overlay;
		internal static List<string> names = new List<string>();
		internal static string pending;
		internal static bool building;
		internal static int frame;
		static List<Action> builders = new List<Action>();
		static List<Coroutine> routines = new List<Coroutine>();

		/// <summary>Starts afresh: no scenes, objects or coroutines, time 0, default input and screen, prefs read again.</summary>
		public static void Reset()
		{
			objects.Clear(); names.Clear(); builders.Clear(); routines.Clear();
			scene = pending = null;
			quit = false;
			overlay = null;
			frame = 0;
			Time.time = 0;
			Application.targetFrameRate = -1;
			PlayerPrefs.data = null;
			Input.mousePosition = Vector3.zero;
			Input.deviceOrientation = DeviceOrientation.Unknown;
			Input.down = KeyCode.None;
			Screen.width = 1024;
			Screen.height = 768;
			Screen.orientation = ScreenOrientation.Unknown;
		}

		public static void Register(string name, Action build)
		{
			names.Add(name);
			builders.Add(build);
		}

		public static void Load(string name)
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.kept) g.Destroy();
			scene = name;
			Console.WriteLine("scene: " + name);
			int level = names.IndexOf(name), first = objects.Count;
			building = true;
			builders[level]();
			building = false;
			foreach (GameObject g in objects.GetRange(first, objects.Count - first))
				if (g.active) Enable(g);
			foreach (GameObject g in objects.ToArray())
				g.SendMessage("OnLevelWasLoaded", level, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>A key down for the next frame.</summary>
		public static void Key(KeyCode key) { Input.down = key; }

		public static void Frame()
		{
			frame++;
			Time.time += Time.deltaTime;
			overlay = null;
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour b in all)
				if (b.awoken && !b.started && Live(b))
				{
					b.started = true;
					Call(b, "Start", null);
				}
			foreach (MonoBehaviour b in all)
				if (b.started && Live(b)) Call(b, "Update", null);
			foreach (Coroutine c in routines.ToArray())
				if (Live(c.owner) && c.Ready) c.Step();
			routines.RemoveAll(c => c.done || c.owner.gameObject.destroyed);
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Live(b)) Call(b, "OnGUI", null);
			Input.down = KeyCode.None;
			if (pending != null)
			{
				string next = pending;
				pending = null;
				Load(next);
			}
		}

		/// <summary>Runs the frames of that many seconds of game time, or until the game quits.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.deltaTime);
			for (int i = 0; i < frames && !quit; i++) Frame();
		}

		static bool Live(MonoBehaviour b) { return b.gameObject.active && !b.gameObject.destroyed; }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				foreach (Component c in g.components)
					if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
			return all;
		}

		internal static void Enable(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null) continue;
				if (!b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake", null);
				}
				Call(b, "OnEnable", null);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			routines.Add(c);
			c.Step();
			return c;
		}

		/// <summary>
		/// Calls the behaviour's method of that name, taking no parameter or (with a value) one, to which
		/// the value is converted; one that returns IEnumerator runs as a coroutine. Errors are logged.
		/// </summary>
		internal static bool Call(MonoBehaviour b, string name, object value)
		{
			foreach (MethodInfo m in b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				ParameterInfo[] p = m.GetParameters();
				if (m.Name != name || p.Length > (value == null ? 0 : 1)) continue;
				try
				{
					object r = m.Invoke(b, p.Length == 0 ? null : new[] { Convert.ChangeType(value, p[0].ParameterType, CultureInfo.InvariantCulture) });
					if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
				}
				catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
				return true;
			}
			return false;
		}
	}
}
