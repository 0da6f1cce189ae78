// Stand-in for the Unity engine (namespace UnityEngine): the members that src/ and example/ call,
// with the engine behaviour the scripts rely on. It is no renderer: positions add up along the
// parent chain (rotation and scale are not carried down), Euler angles stand for rotations, sounds
// and art are plain objects. Host holds what Unity's player does: scenes, prefabs, frames, input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aLive = a, bLive = b;
			return aLive && bLive ? ReferenceEquals(a, b) : aLive == bLive;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// With no delay, the object goes at once here, running OnDisable and OnDestroy inside this
		/// call, unlike Unity, which destroys it after the current frame's updates.
		/// </summary>
		public static void Destroy(Object obj, float t = 0)
		{
			if (!obj) return;
			if (t > 0) Engine.delayed.Add((obj, Engine.time + t));
			else Engine.DestroyNow(obj);
		}
		/// <summary>
		/// Here the whole tree of obj's root is kept, unlike Unity, which keeps only root objects
		/// and warns for a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			go.transform.root.gameObject.keep = true;
		}
		/// <summary>
		/// Only a GameObject can be copied here, unlike Unity, which also copies a component's
		/// GameObject and returns the copy's component.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object { return (T)(Object)Engine.Clone(original as GameObject); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject go = Engine.Clone(original as GameObject);
			go.transform.position = position;
			go.transform.rotation = rotation;
			return (T)(Object)go;
		}
		public static Object FindObjectOfType(Type type)
		{
			return Engine.live.SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool asset, keep, active = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name = "New Game Object", params Type[] types)
		{
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.go = this;
			components.Add(transform);
			Engine.live.Add(this);
			foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			if (!value) foreach (MonoBehaviour m in GetComponentsInChildren<MonoBehaviour>()) if (m.awoken && m.enabled) Engine.Call(m, "OnDisable");
			active = value;
			if (value) foreach (MonoBehaviour m in GetComponentsInChildren<MonoBehaviour>()) Engine.Wake(m);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy) return new T[0];
			return components.OfType<T>().Concat(transform.children.ToArray().SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (Engine.pending != null) Engine.pending.Add(c); else Engine.Wake(c);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.Send(GetComponents<MonoBehaviour>(), methodName, value, options, this);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.Send(GetComponentsInChildren<MonoBehaviour>(), methodName, value, options, this);
		}

		/// <summary>
		/// Only a plain name is matched here, unlike Unity, which also accepts a path through
		/// parents separated by '/'.
		/// </summary>
		public static GameObject Find(string name) { return Engine.live.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.live.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		internal Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Returns nothing here, unlike Unity, which returns a Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Routine r = new Engine.Routine { owner = this, steps = routine };
			Engine.routines.Add(r);
			r.Advance();
		}
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.repeats.Add(new Engine.Repeat { owner = this, method = methodName, next = Engine.time + time, rate = repeatRate });
		}
		public void CancelInvoke(string methodName) { Engine.repeats.RemoveAll(r => r.owner == this && r.method == methodName); }
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 world = position;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			if (worldPositionStays) position = world;
		}
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public void Rotate(float x, float y, float z) { localEulerAngles = localEulerAngles + new Vector3(x, y, z); }
		public void SetAsFirstSibling()
		{
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform.children.Insert(0, this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		/// <summary>
		/// anchoredPosition is just localPosition here, unlike Unity, which measures it from the
		/// anchors and pivot.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
	}

	/// <summary>What Unity's player does around the scripts: scenes, prefabs, frames and input.</summary>
	public static class Host
	{
		public static Vector3 mousePosition;
		public static bool mouseButton;
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		/// <summary>A scene: build makes the objects its scene file would hold; they wake after it.</summary>
		public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

		/// <summary>Takes go's tree out of the scene as a prefab asset, loadable by its name.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.asset = true;
				Engine.live.Remove(t.gameObject);
			}
			Engine.resources[go.name] = go;
			return go;
		}

		/// <summary>One frame: Start, Update, coroutines, invokes, timed destroys, rendering, then a requested scene load.</summary>
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Engine.time += deltaTime;
			Engine.frame++;
			Engine.mouseDown = mouseButton && !Engine.mouseHeld;
			Engine.mouseUp = !mouseButton && Engine.mouseHeld;
			Engine.mouseHeld = mouseButton;
			List<MonoBehaviour> scripts = Engine.live.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour m in scripts)
			{
				if (Engine.Runs(m) && !m.started)
				{
					m.started = true;
					Engine.Call(m, "Start");
				}
			}
			foreach (MonoBehaviour m in scripts) if (Engine.Runs(m) && m.started) Engine.Call(m, "Update");
			foreach (Engine.Routine r in Engine.routines.ToArray()) r.Tick();
			foreach (Engine.Repeat r in Engine.repeats.ToArray())
			{
				if (!r.owner) Engine.repeats.Remove(r);
				else if (Engine.time >= r.next && Engine.Runs(r.owner))
				{
					r.next += r.rate;
					Engine.Call(r.owner, r.method);
				}
			}
			foreach (var d in Engine.delayed.ToArray())
			{
				if (Engine.time >= d.Item2 - 1e-4)
				{
					Engine.delayed.Remove(d);
					Engine.DestroyNow(d.Item1);
				}
			}
			foreach (GameObject g in Engine.live.Where(g => g.activeInHierarchy && g.GetComponent<Renderer>() != null).ToList())
			{
				foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>()) if (Engine.Runs(m)) Engine.Call(m, "OnWillRenderObject");
			}
			if (Engine.nextScene != null)
			{
				string scene = Engine.nextScene;
				Engine.nextScene = null;
				Engine.Load(scene);
			}
			Engine.mouseDown = Engine.mouseUp = false;
		}
	}

	static class Engine
	{
		internal static List<GameObject> live = new List<GameObject>();
		internal static List<Component> pending;
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Repeat> repeats = new List<Repeat>();
		internal static List<(Object, double)> delayed = new List<(Object, double)>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static string nextScene;
		internal static double time;
		internal static int frame;
		internal static bool mouseDown, mouseUp, mouseHeld;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Routine
		{
			internal MonoBehaviour owner;
			internal IEnumerator steps;
			object wait;
			int yieldFrame;
			double until;

			internal void Advance()
			{
				if (!steps.MoveNext())
				{
					routines.Remove(this);
					return;
				}
				wait = steps.Current;
				yieldFrame = frame;
				if (wait is WaitForSeconds w) until = time + w.seconds - 1e-4;
			}
			internal void Tick()
			{
				// Anything yielded besides WWW and WaitForSeconds, a nested enumerator included,
				// only waits for a later frame here, unlike Unity, which runs a yielded enumerator
				// to its end first.
				if (!owner || !owner.gameObject.activeInHierarchy) routines.Remove(this);
				else if (wait is WWW www ? www.isDone : wait is WaitForSeconds ? time >= until : frame > yieldFrame) Advance();
			}
		}

		internal class Repeat
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double next;
			internal float rate;
		}

		internal static bool Runs(MonoBehaviour m) { return m && m.awoken && m.enabled && m.gameObject.activeInHierarchy; }

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			}
			return methods[(type, name)] = found;
		}

		/// <summary>Calls a message by name on c, as Unity does: private ones and base classes' included.</summary>
		internal static bool Call(Component c, string name, object value = null)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			object result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			if (result is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			return true;
		}

		internal static void Send(MonoBehaviour[] targets, string name, object value, SendMessageOptions options, GameObject to)
		{
			bool received = false;
			foreach (MonoBehaviour m in targets) if (m) received |= Call(m, name, value);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver! (" + to.name + ")");
		}

		internal static void Wake(Component c)
		{
			if (!c || c.gameObject.asset || !c.gameObject.activeInHierarchy) return;
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			if (c && (!(c is Behaviour b) || b.enabled)) Call(c, "OnEnable");
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToArray()) DestroyNow(c);
				g.destroyed = true;
				live.Remove(g);
				g.transform.parentTransform?.children.Remove(g.transform);
				return;
			}
			if (obj is Component comp && comp.awoken)
			{
				if (comp.gameObject.activeInHierarchy && (!(comp is Behaviour b) || b.enabled)) Call(comp, "OnDisable");
				Call(comp, "OnDestroy");
			}
			obj.destroyed = true;
			if (obj is Component gone && !(obj is Transform)) gone.gameObject.components.Remove(gone);
		}

		internal static void Load(string name)
		{
			foreach (GameObject g in live.ToArray()) if (g && g.transform.parent == null && !g.keep) DestroyNow(g);
			Application.loadedLevelName = name;
			pending = new List<Component>();
			scenes[name]();
			List<Component> woken = pending;
			pending = null;
			foreach (Component c in woken) Wake(c);
		}

		/// <summary>Copies a whole tree; fields that point inside it point at the copies.</summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> copies = new List<Component>();
			GameObject root = CloneTree(original, null, map, copies);
			root.name = original.name + "(Clone)";
			foreach (Component c in copies)
			{
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(c);
						if (v is Object o && map.TryGetValue(o, out Object copy)) f.SetValue(c, copy);
						else if (v is Object[] array) f.SetValue(c, RemapArray(array, map));
						else if (v is UI.Button.ButtonClickedEvent) f.SetValue(c, new UI.Button.ButtonClickedEvent());
					}
				}
			}
			foreach (Component c in copies) Wake(c);
			return root;
		}

		static Array RemapArray(Object[] array, Dictionary<Object, Object> map)
		{
			Array copy = (Array)array.Clone();
			for (int i = 0; i < array.Length; i++) if (array[i] != null && map.TryGetValue(array[i], out Object o)) copy.SetValue(o, i);
			return copy;
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
		{
			GameObject g = new GameObject(s.name, s.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			g.tag = s.tag;
			g.active = s.active;
			if (parent != null) g.transform.SetParent(parent, false);
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localScale = s.transform.localScale;
			g.transform.localRotation = s.transform.localRotation;
			if (s.transform is RectTransform rs) ((RectTransform)g.transform).sizeDelta = rs.sizeDelta;
			map[s] = g;
			map[s.transform] = g.transform;
			foreach (Component c in s.components.Where(c => !(c is Transform)))
			{
				// Every field is copied as it stands, private ones too, and a list or other
				// reference is shared. Unity instead copies only serialized fields, deeply, and
				// leaves the rest at their initial values.
				Component n = c.Copy();
				n.go = g;
				n.awoken = n.started = false;
				g.components.Add(n);
				map[c] = n;
				copies.Add(n);
			}
			foreach (Transform child in s.transform.children) CloneTree(child.gameObject, g.transform, map, copies);
			return g;
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
	}

	/// <summary>Stands for a rotation by its Euler angles.</summary>
	public struct Quaternion
	{
		Vector3 angles;
		public Vector3 eulerAngles { get { return angles; } }
		public static Quaternion Euler(Vector3 euler) { return new Quaternion { angles = euler }; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Clamp01(float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return min >= max ? min : random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float deltaTime;
		public static int frameCount { get { return Engine.frame; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>
		/// Ignored here; only the deltaTime passed to Host.Step sets the pace.
		/// </summary>
		public static int targetFrameRate;
		public static string loadedLevelName;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static void LoadLevel(string name) { Engine.nextScene = name; }
		/// <summary>
		/// Loads at the end of the current Step, like LoadLevel, and returns nothing, unlike Unity,
		/// which returns an AsyncOperation.
		/// </summary>
		public static void LoadLevelAsync(string name) { Engine.nextScene = name; }
		/// <summary>
		/// Only logs here; Unity opens the address in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	/// <summary>Kept in PlayerPrefs.json in the working folder, written on every change.</summary>
	public static class PlayerPrefs
	{
		const string File = "PlayerPrefs.json";
		static Dictionary<string, string> prefs = System.IO.File.Exists(File)
			? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();

		public static int GetInt(string key) { return prefs.TryGetValue("i:" + key, out string v) ? int.Parse(v) : 0; }
		public static string GetString(string key) { return prefs.TryGetValue("s:" + key, out string v) ? v : ""; }
		public static void SetInt(string key, int value) { Set("i:" + key, value.ToString()); }
		public static void SetString(string key, string value) { Set("s:" + key, value); }
		public static void DeleteAll()
		{
			prefs.Clear();
			Save();
		}
		static void Set(string key, string value)
		{
			prefs[key] = value;
			Save();
		}
		static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs)); }
	}

	public static class Resources
	{
		/// <summary>
		/// Only prefabs filed by Host.Prefab are found, by their object name, unlike Unity, which
		/// loads assets by path from Resources folders.
		/// </summary>
		public static Object Load(string path) { return Engine.resources.TryGetValue(path, out Object o) ? o : null; }
	}

	public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow }

	public static class Input
	{
		public static Vector3 mousePosition { get { return Host.mousePosition; } }
		/// <summary>
		/// Only button 0 is tracked and any other number gives false here, while Unity also reports
		/// the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.mouseUp; }
		public static bool GetKey(KeyCode key) { return Host.keys.Contains(key); }
	}

	public static class Handheld
	{
		/// <summary>
		/// Only logs here; Unity vibrates the device.
		/// </summary>
		public static void Vibrate() { Debug.Log("Vibrate"); }
	}

	public static class GUILayout
	{
		public static void Box(string text) { Debug.Log("GUILayout.Box: " + text); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A real GET of url (http, or file:), in the background; isDone when it has ended.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		readonly Task<byte[]> download;
		AssetBundle bundle;
		public string url;

		public WWW(string url)
		{
			this.url = url;
			download = Task.Run(async () => url.StartsWith("file:") ? System.IO.File.ReadAllBytes(new Uri(url).LocalPath) : await http.GetByteArrayAsync(url));
		}
		public bool isDone { get { return download.IsCompleted; } }
		public string error { get { return isDone && download.IsFaulted ? download.Exception.InnerException.Message : null; } }
		public byte[] bytes { get { return isDone && !download.IsFaulted ? download.Result : null; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// The bundle made here holds no assets and ignores the downloaded bytes, unlike Unity,
		/// which loads a bundle from them.
		/// </summary>
		public AssetBundle assetBundle { get { return bytes == null ? null : bundle ?? (bundle = new AssetBundle { name = url }); } }
		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	public class Sprite : Object { }
	public class Texture2D : Object { }
	public class Camera : Behaviour { }
	public class AudioSource : Behaviour
	{
		public float volume = 1;
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Material() { }
		public Material(Material source)
		{
			colors = new Dictionary<string, Color>(source.colors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : new Vector2(0, 0); }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial = new Material();
		bool own;
		/// <summary>The first access makes this renderer's own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (!own) sharedMaterial = new Material(sharedMaterial);
				own = true;
				return sharedMaterial;
			}
		}
		public Material[] materials { get { return new[] { material }; } }
	}

	/// <summary>Holds maxParticles particles of startSize; nothing emits or moves them.</summary>
	public class ParticleSystem : Component
	{
		/// <summary>
		/// Starts at 10 here; Unity's default for a new particle system is 1000.
		/// </summary>
		public int maxParticles = 10;
		public float startSize = 1;
		Particle[] alive;

		public struct Particle
		{
			public float size;
		}

		public int GetParticles(Particle[] particles)
		{
			if (alive == null) alive = Enumerable.Repeat(new Particle { size = startSize }, maxParticles).ToArray();
			int count = Math.Min(particles.Length, alive.Length);
			Array.Copy(alive, particles, count);
			return count;
		}
		public void SetParticles(Particle[] particles, int size) { alive = particles.Take(size).ToArray(); }
	}
}
