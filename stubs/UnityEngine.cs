// Stand-in for Unity's engine (UnityEngine), which can't be had here. It keeps objects, components,
// activation, frames, coroutines, PlayerPrefs (in a file) and sounds that only keep time; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Destroys a GameObject with its children and components; it leaves its parent at once.
		/// </summary>
		public static void Destroy (Object obj)
		{
			// The cast means only a GameObject can be destroyed here, and it is gone at once.
			// Unity also destroys single components, and it delays destruction until the end of
			// the frame.
			GameObject go = (GameObject)obj;
			go.transform.parent = null;
			foreach (GameObject child in go.Tree ()) {
				child.destroyed = true;
				GameObject.all.Remove (child);
				foreach (Component c in child.components) {
					c.destroyed = true;
					Application.routines.RemoveAll (r => ReferenceEquals (r.owner, c));
				}
			}
		}

		/// <summary>
		/// Copies a GameObject with its children and components; references inside the copied tree
		/// point at the copies. The copy is active.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = Copy ((GameObject)(Object)original, null, map);
			foreach (Component c in map.Values.OfType<Component> ()) {
				for (Type t = c.GetType (); t != typeof (Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = f.GetValue (c) as Object;
						if ((object)value != null && map.ContainsKey (value)) {
							f.SetValue (c, map[value]);
						}
					}
				}
			}
			// The copy is made active even from an inactive original, unlike Unity, where the
			// clone keeps the original's active state.
			copy.self = true;
			copy.Refresh ();
			return (T)(Object)copy;
		}

		static GameObject Copy (GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject (original.name);
			go.layer = original.layer;
			go.self = parent != null && original.self;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localScale = original.transform.localScale;
			go.transform.parent = parent;
			map[original] = go;
			map[original.transform] = go.transform;
			foreach (Component c in original.components) {
				Component clone = (Component)c.MemberwiseClone ();
				clone.go = go;
				MonoBehaviour m = clone as MonoBehaviour;
				if (m != null) {
					m.awoken = m.enabledNow = m.started = false;
				}
				go.components.Add (clone);
				map[c] = clone;
			}
			foreach (Transform child in original.transform) {
				Copy (child.gameObject, go.transform, map);
			}
			return go;
		}

		public static T[] FindObjectsOfType<T> () where T : Component
		{
			return GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToArray ();
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject {
			get { return go; }
		}

		public Transform transform {
			get { return go.transform; }
		}

		public T GetComponent<T> () where T : Component
		{
			return go.GetComponent<T> ();
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Transform _parent;
		internal List<Transform> children = new List<Transform> ();

		public Transform parent {
			get { return _parent; }
			set
			{
				if (_parent != null) {
					_parent.children.Remove (this);
				}
				// localPosition and localScale stay as they were, unlike Unity, which by default
				// changes them so the object keeps its world position.
				_parent = value;
				if (value != null) {
					value.children.Add (this);
				}
				go.Refresh ();
			}
		}

		/// <summary>
		/// Walks a copy of the children, so a loop may destroy them.
		/// </summary>
		public IEnumerator GetEnumerator ()
		{
			return children.ToArray ().GetEnumerator ();
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		internal bool self = true;
		public int layer;

		public Transform transform { get; private set; }

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform ();
			transform.go = this;
			all.Add (this);
		}

		public bool activeSelf {
			get { return self; }
		}

		public bool activeInHierarchy {
			get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			self = value;
			Refresh ();
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.go = this;
			c.name = name;
			components.Add (c);
			Refresh ();
			return c;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Calls the instance methods of that name on this object's behaviours.
		/// </summary>
		public void SendMessage (string method)
		{
			// A message that no behaviour answers passes silently, unlike Unity, which by default
			// logs an error for a missing receiver.
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour> ().ToArray ()) {
				m.Call (method);
			}
		}

		public static GameObject Find (string name)
		{
			return all.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}

		internal IEnumerable<GameObject> Tree ()
		{
			return new[] { this }.Concat (transform.children.ToArray ().SelectMany (t => t.gameObject.Tree ()));
		}

		/// <summary>
		/// Awake the first time a behaviour is active in the hierarchy, OnEnable each time it becomes
		/// so; going inactive ends its coroutines.
		/// </summary>
		internal void Refresh ()
		{
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour> ().ToArray ()) {
				if (activeInHierarchy && !m.enabledNow) {
					m.enabledNow = true;
					if (!m.awoken) {
						m.awoken = true;
						m.Call ("Awake");
					}
					if (m.enabledNow) {
						m.Call ("OnEnable");
					}
				} else if (!activeInHierarchy && m.enabledNow) {
					// Nothing gets OnDisable here, unlike Unity, which calls it when a behaviour
					// goes inactive.
					m.enabledNow = false;
					Application.routines.RemoveAll (r => ReferenceEquals (r.owner, m));
				}
			}
			foreach (Transform child in transform) {
				child.gameObject.Refresh ();
			}
		}
	}

	public class MonoBehaviour : Component
	{
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		internal bool awoken, enabledNow, started;

		/// <summary>
		/// Runs to the first yield; the rest runs in the frames that follow.
		/// </summary>
		public void StartCoroutine (IEnumerator routine)
		{
			Application.Resume (new Routine { owner = this, body = routine });
		}

		internal void Call (string method)
		{
			string key = GetType ().FullName + "." + method;
			if (!methods.ContainsKey (key)) {
				methods[key] = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			}
			try {
				if (methods[key] != null && !destroyed) {
					methods[key].Invoke (this, null);
				}
			} catch (TargetInvocationException e) {
				// As in the engine, an exception is logged and the frame goes on.
				Console.Error.WriteLine (e.InnerException);
			}
		}
	}

	class Routine
	{
		public MonoBehaviour owner;
		public IEnumerator body;
		public int frame;
		public double at;
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Application
	{
		internal static List<Routine> routines = new List<Routine> ();
		static int frame;
		static double time;

		internal static double Time {
			get { return time; }
		}

		static IEnumerable<MonoBehaviour> Behaviours ()
		{
			return GameObject.all.ToArray ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToArray ();
		}

		internal static void Resume (Routine r)
		{
			routines.Remove (r);
			if (!r.body.MoveNext () || r.owner.destroyed || !r.owner.enabledNow) {
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.frame = frame;
			r.at = wait == null ? 0 : time + wait.seconds;
			routines.Add (r);
		}

		/// <summary>
		/// One frame: pending Starts (also of behaviours those Starts make), every active Update,
		/// then the coroutines that are due.
		/// </summary>
		public static void Step (float seconds)
		{
			frame++;
			time += seconds;
			UnityEngine.Time.deltaTime = seconds;
			foreach (AudioSource source in GameObject.all.SelectMany (g => g.components.OfType<AudioSource> ()).Where (s => s.isPlaying)) {
				source.time += seconds;
			}
			bool started = true;
			while (started) {
				started = false;
				foreach (MonoBehaviour m in Behaviours ().Where (b => b.enabledNow && !b.started)) {
					m.started = started = true;
					m.Call ("Start");
				}
			}
			foreach (MonoBehaviour m in Behaviours ().Where (b => b.enabledNow)) {
				m.Call ("Update");
			}
			foreach (Routine r in routines.Where (r => r.frame < frame && time >= r.at).ToArray ()) {
				if (routines.Contains (r)) {
					Resume (r);
				}
			}
		}

		/// <summary>
		/// OnApplicationQuit to every live behaviour, then PlayerPrefs are saved.
		/// </summary>
		public static void Quit ()
		{
			foreach (MonoBehaviour m in Behaviours ()) {
				m.Call ("OnApplicationQuit");
			}
			PlayerPrefs.Save ();
		}
	}

	public static class Time
	{
		public static float deltaTime;

		public static float time {
			get { return (float)Application.Time; }
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are writable fields so the host can set the size; Unity's Screen.width and height
		/// are read-only.
		/// </summary>
		public static int width = 640;
		public static int height = 960;
	}

	public static class Mathf
	{
		public static float Pow (float f, float p)
		{
			return (float)Math.Pow (f, p);
		}

		public static int Max (int a, int b)
		{
			return Math.Max (a, b);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one = new Vector3 (1, 1, 1);

		public static Vector3 operator * (Vector3 v, float f)
		{
			return new Vector3 (v.x * f, v.y * f, v.z * f);
		}

		public static Vector3 operator / (Vector3 v, float f)
		{
			return new Vector3 (v.x / f, v.y / f, v.z / f);
		}

		public override string ToString ()
		{
			// Prints whole numbers plainly, unlike Unity, which formats with a fixed count of
			// decimals; the tests match this form.
			return string.Format ("({0}, {1}, {2})", x, y, z);
		}
	}

	public struct Color
	{
		public float r, g, b;

		public Color (float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
		}

		public static Color white = new Color (1, 1, 1);

		public override string ToString ()
		{
			// Has no alpha and no RGBA prefix, unlike Unity's Color.
			return string.Format ("({0}, {1}, {2})", r, g, b);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	/// <summary>
	/// The renderer is not rebuilt, so the pixels read stay blank.
	/// </summary>
	public class Texture2D : Texture
	{
		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels (Rect source, int destX, int destY)
		{
		}

		public void Apply ()
		{
		}
	}

	public class ExecuteInEditModeAttribute : Attribute
	{
	}

	/// <summary>
	/// Keeps the address; nothing is fetched.
	/// </summary>
	public class WWW
	{
		public string url;

		public WWW (string url)
		{
			this.url = url;
		}
	}

	/// <summary>
	/// Kept in the file PLAYERPREFS_FILE names (else PlayerPrefs.txt), one key=value a line; read on
	/// first use, written by Save.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static string FileName {
			get { return Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; }
		}

		static Dictionary<string, string> Prefs {
			get
			{
				if (prefs == null) {
					prefs = new Dictionary<string, string> ();
					if (File.Exists (FileName)) {
						foreach (string[] pair in File.ReadAllLines (FileName).Select (l => l.Split ('=', 2)).Where (p => p.Length == 2)) {
							prefs[pair[0]] = pair[1];
						}
					}
				}
				return prefs;
			}
		}

		public static int GetInt (string key, int defaultValue)
		{
			int value;
			return Prefs.ContainsKey (key) && int.TryParse (Prefs[key], out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			Prefs[key] = value.ToString ();
		}

		public static string GetString (string key, string defaultValue)
		{
			return Prefs.ContainsKey (key) ? Prefs[key] : defaultValue;
		}

		public static void SetString (string key, string value)
		{
			Prefs[key] = value;
		}

		public static void Save ()
		{
			File.WriteAllLines (FileName, Prefs.Select (p => p.Key + "=" + p.Value));
		}
	}

	public class AudioClip : Object
	{
		public float length;

		/// <summary>
		/// A blank sound of that many samples.
		/// </summary>
		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>
	/// Plays nothing aloud: game time moves it through its clip.
	/// </summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1, minDistance, maxDistance, time;
		public bool loop;
		bool playing;

		public bool isPlaying {
			// The loop flag is ignored, so a looping clip stops at its end, unlike Unity, which
			// keeps looping it.
			get { return playing && time < clip.length; }
		}

		public void Play ()
		{
			if (time >= clip.length) {
				time = 0;
			}
			playing = true;
		}
	}
}
