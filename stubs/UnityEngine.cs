// Stand-in for the Unity engine (UnityEngine), which can't be had here: a plain replacement with
// only the members that the scripts, the example and the tests call. Engine, at the end, is the
// host side: it steps frames as Unity would and clears the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 up { get { return new Vector2(0, 1); } }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator *(Vector2 a, float f) { return new Vector2(a.x * f, a.y * f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	// Rotation is kept as Transform.eulerAngles; this only stands for "no rotation".
	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Bounds {
		public Vector3 size;
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color {
		public float r, g, b;
		public static Color red { get { return new Color { r = 1 }; } }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGB({0}, {1}, {2})", r, g, b); }
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
	}

	public static class Random {
		static System.Random source = new System.Random();
		public static void InitState(int seed) { source = new System.Random(seed); }
		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * source.Next(0x1000001) / 0x1000000; }
		// The maximum is excluded.
		public static int Range(int min, int max) { return source.Next(min, max); }
	}

	public class Object {
		public virtual string name { get; set; }

		// Clones the object with its children and components; references inside the copy are
		// pointed at their copies, as Unity does.
		public static T Instantiate<T>(T original) where T : Object {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Clone(original as GameObject ?? (original as Component).gameObject, null, map).name += "(Clone)";
			foreach (MonoBehaviour copy in map.Values.OfType<MonoBehaviour>()) {
				foreach (FieldInfo field in copy.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (field.GetValue(copy) is Object value && map.ContainsKey(value)) {
						field.SetValue(copy, map[value]);
					}
				}
			}
			return (T) map[original];
		}

		static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = (GameObject) original.MemberwiseClone();
			copy.components = new List<Component>();
			map[original] = copy;
			Engine.objects.Add(copy);
			foreach (Component component in original.components) {
				Component made = (Component) component.MemberwiseClone();
				made.gameObject = copy;
				copy.components.Add(made);
				map[component] = made;
			}
			copy.transform.children = new List<Transform>();
			copy.transform.parent = parent;
			foreach (Transform child in original.transform.children) {
				Clone(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		/// <summary>
		/// Only a GameObject is removed here, at once, and its children stay in the scene; Unity
		/// also destroys a component passed to it, and destroys an object with its children at the
		/// end of the frame.
		/// </summary>
		public static void DestroyObject(Object obj) {
			Engine.objects.Remove(obj as GameObject);
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public int layer;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform) components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Only a flag changes here: no OnEnable or OnDisable is sent, as Unity would send.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		/// <summary>
		/// Unity sends Awake to a new component at once; here nothing runs until the next Step
		/// sends Start.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// A name that no behaviour has is ignored here, while Unity's default logs an error for a
		/// message with no receiver.
		/// </summary>
		public void SendMessage(string methodName) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) {
				Engine.Send(behaviour, methodName);
			}
		}

		public static GameObject Find(string name) {
			// This matches the whole name only; Unity also takes a path with slashes.
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	// Position is the parent's position plus localPosition; rotation and scale don't carry over.
	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition, eulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			// The local position is kept, so the world position moves; Unity's parent setter keeps
			// the world position instead.
			set {
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
		/// <summary>
		/// Adds straight to localPosition; Unity moves along the object's own rotated axes by
		/// default.
		/// </summary>
		public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
		/// <summary>
		/// Angles add up without limit here; Unity keeps rotation as a quaternion and reads
		/// eulerAngles back within 0 to 360.
		/// </summary>
		public void Rotate(float x, float y, float z) { eulerAngles += new Vector3(x, y, z); }
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void Invoke(string methodName, float time) {
			Engine.invokes.Add(Tuple.Create(this, methodName, Time.time + time));
		}

		// Runs to the first yield now; the engine resumes it once each frame.
		public void StartCoroutine(IEnumerator routine) {
			if (routine.MoveNext()) Engine.coroutines.Add(routine);
		}
	}

	public class WaitForEndOfFrame { }

	public class Camera : Component {
		public float orthographicSize = 5;

		/// <summary>
		/// Found by the name Main Camera, where Unity picks the first enabled camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main {
			get {
				GameObject found = GameObject.Find("Main Camera");
				return found == null ? null : found.GetComponent<Camera>();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
	}

	public static class Screen {
		public static int width = 1080, height = 1920;
	}

	public static class Time {
		public static float time, timeScale = 1;
		/// <summary>
		/// A fixed 0.02 seconds scaled by timeScale, where Unity measures the real frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f * timeScale; } }
	}

	// The host holds buttons and sets the ones pressed in the coming frame (buttons and keys alike).
	public static class Input {
		public static Vector3 mousePosition;
		public static readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();
		/// <summary>
		/// Unknown button names read as up here; Unity throws for a button not set up in the Input
		/// Manager.
		/// </summary>
		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return pressed.Contains(buttonName); }
		public static bool GetKeyDown(string name) { return pressed.Contains(name); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { Log("DrawRay from " + start + " by " + dir + " in " + color); }
	}

	public static class Application {
		public static string dataPath = Path.GetFullPath("Assets");
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	// A blank placeholder: nothing is drawn, only its bounds are kept.
	public class Sprite {
		public Bounds bounds;
		public Sprite(float width, float height) { bounds.size = new Vector3(width, height, 0); }
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity;
		/// <summary>
		/// Velocity never moves the body, and no gravity or mass applies, unlike Unity's physics.
		/// </summary>
		public void AddForce(Vector2 force) { velocity += force * Time.deltaTime; }
		public void AddTorque(float torque) { angularVelocity += torque * Time.deltaTime; }
	}

	public class Animator : Component {
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		// A new dictionary on each change, so that copies made by Instantiate don't share it.
		public void SetBool(string name, bool value) { bools = new Dictionary<string, bool>(bools) { [name] = value }; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
	}

	// A box of size times localScale around the object's position.
	public class Collider2D : Component {
		public Vector2 size = new Vector2(1, 1);
		public bool isTrigger;

		// How far along the ray it first meets the box, or -1 if not within max.
		internal float Cross(Vector2 origin, Vector2 direction, float max) {
			Vector3 c = transform.position, s = transform.localScale;
			float[] o = { origin.x, origin.y }, d = { direction.x, direction.y };
			float[] lo = { c.x - size.x * s.x / 2, c.y - size.y * s.y / 2 }, hi = { c.x + size.x * s.x / 2, c.y + size.y * s.y / 2 };
			float near = 0, far = max;
			for (int i = 0; i < 2; i++) {
				if (d[i] == 0) {
					if (o[i] < lo[i] || o[i] > hi[i]) return -1;
					continue;
				}
				float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			return near <= far ? near : -1;
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Physics2D {
		public static bool raycastsHitTriggers;

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach (Collider2D c in Engine.Active<Collider2D>()) {
				float t = c.Cross(origin, direction, distance);
				if (t >= 0 && t < nearest && (layerMask & 1 << c.gameObject.layer) != 0 && (raycastsHitTriggers || !c.isTrigger)) {
					nearest = t;
					hit.collider = c;
				}
			}
			return hit;
		}
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object {
		readonly int width, height;
		readonly byte[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		// Nothing is rendered, so the screen it reads is blank (black).
		public void ReadPixels(Rect source, int destX, int destY) {
			for (int y = 0; y < source.height; y++) {
				Array.Clear(pixels, ((destY + y) * width + destX) * 3, (int) source.width * 3);
			}
		}

		public void Apply() { }

		public byte[] EncodeToPNG() {
			using (MemoryStream png = new MemoryStream()) {
				new StbImageWriteSharp.ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, png);
				return png.ToArray();
			}
		}
	}

	// The host side: Unity's part, for the example and the tests.
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();

		public static List<T> Active<T>() {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
		}

		// Each frame runs fixedSteps physics steps; Unity runs none or several when frame and physics rates differ.
		public static void Step(int frames = 1, int fixedSteps = 1) {
			for (int n = 0; n < frames; n++) {
				Time.time += Time.deltaTime;
				foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => !b.started)) {
					b.started = true;
					Send(b, "Start");
				}
				for (int f = 0; f < fixedSteps; f++) Call("FixedUpdate");
				Camera camera = Camera.main;
				if (camera != null) {
					Vector2 pointer = camera.ScreenToWorldPoint(Input.mousePosition);
					foreach (Collider2D c in Active<Collider2D>().Where(c => c.Cross(pointer, new Vector2(), 0) >= 0)) {
						c.gameObject.SendMessage("OnMouseOver");
					}
				}
				Call("Update");
				foreach (Tuple<MonoBehaviour, string, float> due in invokes.Where(i => i.Item3 <= Time.time).ToList()) {
					invokes.Remove(due);
					Send(due.Item1, due.Item2);
				}
				// Each yield waits one frame here, whatever it returns, a WaitForEndOfFrame
				// included; Unity resumes that one after rendering.
				foreach (IEnumerator routine in coroutines.ToList()) {
					if (!routine.MoveNext()) coroutines.Remove(routine);
				}
				Call("LateUpdate");
				Input.pressed.Clear();
			}
		}

		static void Call(string methodName) {
			foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => b.started)) {
				Send(b, methodName);
			}
		}

		internal static void Send(object target, string methodName) {
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		// Unloads the scene, and resets what the stand-ins keep between scenes.
		public static void Clear() {
			Call("OnDestroy");
			objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			Input.held.Clear();
			Input.pressed.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Physics2D.raycastsHitTriggers = false;
			PathologicalGames.PoolManager.Pools.Clear();
			EventDispatcher.singletons.Clear();
			GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
			Chartboost.CBBinding.impressionShowing = false;
		}
	}
}
