// Stand-in for the Unity engine, a host program that is not rebuilt: only the members that src/
// calls, plus the few that the start (example/Main.cs) needs to build the scene and run frames.
// Nothing is drawn; GUI records what OnGUI would draw.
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
		bool destroyed;

		static public implicit operator bool(Object o) { return o != null && !o.destroyed; }

		/// <summary>
		/// Destroy acts at once here and leaves a GameObject's children in place; Unity delays
		/// destruction to the end of the frame's update and destroys the children too.
		/// </summary>
		static public void Destroy(Object o)
		{
			o.destroyed = true;
			if (o is GameObject go)
			{
				GameObject.all.Remove(go);
				go.components.ForEach(c => c.destroyed = true);
			}
			else if (o is Component c)
				c.gameObject.components.Remove(c);
		}
	}

	public class GameObject : Object
	{
		static public List<GameObject> all = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool active = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			all.Add(this);
		}

		public Renderer renderer { get { return components.OfType<Renderer>().FirstOrDefault(); } }
		public Collider collider { get { return components.OfType<Collider>().FirstOrDefault(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		/// <summary>
		/// Only the object's own active flag counts here; in Unity a child of an inactive parent is
		/// inactive too and is not found.
		/// </summary>
		static public GameObject Find(string name) { return all.Find(g => g.active && g.name == name); }
		static public GameObject[] FindGameObjectsWithTag(string tag) { return all.FindAll(g => g.active && g.tag == tag).ToArray(); }

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (GameObject child in all.FindAll(g => g.transform.parent == transform))
				child.SetActiveRecursively(state);
		}

		public void SendMessage(string methodName)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				b.Call(methodName);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
	}

	public class Transform : Component
	{
		public Transform parent;
		Vector3 local;
		public Vector3 position
		{
			// Positions add only the parent's offset here; Unity also applies the parent's
			// rotation and scale.
			get { return parent == null ? local : parent.position + local; }
			set { local = parent == null ? value : value - parent.position; }
		}
	}

	public class Renderer : Component
	{
		public Material material;
		public bool enabled = true;
	}

	public class Collider : Component { }
	public class Material : Object { }
	public class Texture2D : Object { }
	public class GUISkin : Object { }

	public class TextAsset : Object
	{
		public string text;
		public TextAsset(string text) { this.text = text; }
	}

	public class Coroutine
	{
		public MonoBehaviour owner;
		public IEnumerator routine;
		public float wake;

		public bool Step()
		{
			if (!routine.MoveNext())
				return false;
			WaitForSeconds w = routine.Current as WaitForSeconds;
			wake = Time.time + (w == null ? 0 : w.seconds);
			return true;
		}
	}

	public class MonoBehaviour : Component
	{
		static List<Coroutine> coroutines = new List<Coroutine>();
		bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			if (c.Step())
				coroutines.Add(c);
			return c;
		}

		// Unity calls its messages by name, private ones too.
		public void Call(string name)
		{
			MethodInfo m = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(this, null);
		}

		static List<MonoBehaviour> Live() { return GameObject.all.Where(g => g.active).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList(); }

		// One frame: Start for new behaviours, Update, the coroutines that are due, then OnGUI; the
		// input set for this frame is cleared after it.
		static public void RunFrame()
		{
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Live())
				if (!b.started)
				{
					b.started = true;
					b.Call("Start");
				}
			foreach (MonoBehaviour b in Live())
				b.Call("Update");
			foreach (Coroutine c in coroutines.ToList())
				if (c.wake <= Time.time && (!c.owner || !c.Step()))
					coroutines.Remove(c);
			GUI.drawn.Clear();
			GUI.seen.Clear();
			foreach (MonoBehaviour b in Live())
				b.Call("OnGUI");
			Input.touches = new Touch[0];
			Input.keyDown = Input.keyUp = Input.key = null;
			Input.button = null;
			Input.axes.Clear();
			GUI.click = null;
			GUI.slider = null;
		}
	}

	public class Time
	{
		/// <summary>
		/// Every frame lasts exactly 0.125 seconds here, unlike Unity, where deltaTime follows real
		/// frame times.
		/// </summary>
		static public float time, deltaTime = 0.125f;
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Camera : Component
	{
		static public Camera main;
		public float orthographicSize;

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float scale = Screen.height / 2 / orthographicSize;
			return new Vector3((p.x - transform.position.x) * scale + Screen.width / 2, (p.y - transform.position.y) * scale + Screen.height / 2, 0);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			float scale = orthographicSize * 2 / Screen.height;
			return new Ray { origin = new Vector3((p.x - Screen.width / 2) * scale + transform.position.x, (p.y - Screen.height / 2) * scale + transform.position.y, 0) };
		}
	}

	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public class Physics
	{
		// Looks straight into the screen: hits the collider nearest the ray, within 10 units.
		static public bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float nearest = 10;
			foreach (GameObject go in GameObject.all)
			{
				float distance = Vector2.Distance(go.transform.position, ray.origin);
				if (go.active && go.collider && distance < nearest)
				{
					nearest = distance;
					hit.collider = go.collider;
				}
			}
			return hit.collider;
		}
	}

	public enum KeyCode { Mouse0, Escape }
	public enum TouchPhase { Began, Moved }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public class Input
	{
		static public Vector3 mousePosition;
		static public Touch[] touches = new Touch[0];
		static public KeyCode? keyDown, keyUp, key;
		static public string button;
		static public Dictionary<string, float> axes = new Dictionary<string, float>();

		static public int touchCount { get { return touches.Length; } }
		static public bool GetKeyDown(KeyCode k) { return keyDown == k; }
		static public bool GetKeyUp(KeyCode k) { return keyUp == k; }
		static public bool GetKey(KeyCode k) { return key == k; }
		static public bool GetButton(string name) { return button == name; }
		static public float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
	}

	public class Screen
	{
		static public int width = 960, height = 640;
	}

	public enum RuntimePlatform { WindowsPlayer, IPhonePlayer, Android }

	public class Application
	{
		static public RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		static public void OpenURL(string url) { Console.WriteLine("open URL " + url); }

		static public void Quit()
		{
			Console.WriteLine("quit");
			Environment.Exit(0);
		}
	}

	public class Debug
	{
		static public void Log(object message) { Console.WriteLine(message); }
	}

	// Kept in prefs.txt in the working folder, one key=value a line.
	public class PlayerPrefs
	{
		static Dictionary<string, string> prefs = File.Exists("prefs.txt") ? File.ReadAllLines("prefs.txt").Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

		static public string GetString(string key, string defaultValue) { return prefs.TryGetValue(key, out string v) ? v : defaultValue; }
		static public int GetInt(string key, int defaultValue) { return int.Parse(GetString(key, "" + defaultValue)); }
		static public void SetInt(string key, int value) { SetString(key, "" + value); }

		static public void SetString(string key, string value)
		{
			prefs[key] = value;
			File.WriteAllLines("prefs.txt", prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	// Records each control, label and picture drawn in a frame; the start sets the pending click
	// and slider value for one frame.
	public class GUI
	{
		static public Matrix4x4 matrix;
		static public GUISkin skin;
		static public List<string> drawn = new List<string>(), seen = new List<string>();
		static public string click;
		static public float? slider;

		static public bool Record(string name)
		{
			if (name == "")
				return false;
			seen.Add(name);
			int n = seen.Count(s => s == name);
			drawn.Add(n > 1 ? name + " " + n : name);
			// Unity's controls react to the mouse; here a control counts as clicked only when its
			// recorded name, with a count suffix for repeats such as radio 2, equals the pending
			// click.
			return drawn.Last() == click;
		}

		static public bool Button(Rect r, string text, string style) { return Record(text == "" ? style : text); }
		static public bool Toggle(Rect r, bool value, string text, string style) { return Record(text == "" ? style : text) != value; }
		static public void Label(Rect r, string text, string style = null) { Record(text); }
		static public float HorizontalSlider(Rect r, float value, float min, float max) { return slider.HasValue ? Math.Clamp(slider.Value, min, max) : value; }
		static public void DrawTexture(Rect r, Texture2D image) { Record(image.name); }
		static public void BeginGroup(Rect r, Texture2D image) { Record(image.name); }
		static public void EndGroup() { }
	}

	public class GUILayoutOption { }

	public class GUILayout
	{
		static public bool Button(string text, object style = null) { return GUI.Record(text); }
		static public GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		static public void Space(float pixels) { }
		static public void BeginArea(Rect r) { }
		static public void EndArea() { }
		static public void BeginHorizontal() { }
		static public void EndHorizontal() { }
		static public void BeginVertical() { }
		static public void EndVertical() { }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		static public Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		static public Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		static public Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		static public implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		static public implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		static public float Distance(Vector2 a, Vector2 b) { return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
	}

	public struct Vector3
	{
		public float x, y, z;
		static public Vector3 zero;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		static public Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		static public Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Quaternion
	{
		static public Quaternion identity;
	}

	public struct Matrix4x4
	{
		/// <summary>
		/// TRS ignores its arguments and gives an all-zero matrix, and Quaternion.identity is all
		/// zero too, unlike Unity's built matrix and identity rotation.
		/// </summary>
		static public Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4(); }
	}
}
