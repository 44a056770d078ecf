// Stand-in for the Unity engine, which is not rebuilt here: only the members that the game's scripts,
// the start and the tests call, doing the engine's work in its plainest form. Engine is its own frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 operator * (float f, Vector3 a) => a * f;
		public float magnitude => (float)Math.Sqrt(Dot(this, this));
		public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
		internal static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		internal static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 MoveTowards (Vector3 from, Vector3 to, float maxDelta) {
			var d = to - from;
			return d.magnitude <= maxDelta ? to : from + d.normalized * maxDelta;
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		public static Quaternion FromToRotation (Vector3 from, Vector3 to) {
			from = from.normalized;
			var axis = Vector3.Cross(from, to.normalized);
			var w = 1 + Vector3.Dot(from, to.normalized);
			if (w < 1e-6f) { axis = Vector3.Cross(from, Math.Abs(from.x) < 0.9f ? new Vector3(1, 0, 0) : Vector3.up).normalized; w = 0; }
			var n = (float)Math.Sqrt(Vector3.Dot(axis, axis) + w * w);
			return new Quaternion(axis.x / n, axis.y / n, axis.z / n, w / n);
		}
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			var u = new Vector3(q.x, q.y, q.z);
			var t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum ForceMode { Impulse }

	public class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) { }
	}

	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;
		public static implicit operator bool (Object o) => o != null && !((o as Component)?.gameObject ?? o).destroyed;
		/// <summary>
		/// Unity's Destroy also takes a component and removes only that component. This stub casts
		/// to GameObject, so a component throws here. The removal happens in the first frame whose
		/// time has reached the delay.
		/// </summary>
		public static void Destroy (Object obj, float t = 0) => Engine.destroys.Add(((GameObject)obj, Time.time + t));
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var from = (GameObject)original;
			var copy = new GameObject(from.name + "(Clone)") { tag = from.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Only components are copied, skipping the Transform, and shallowly. Unity also clones
			// the children, but this stub makes none.
			foreach (var c in from.components.Skip(1)) copy.Add((Component)c.MemberwiseClone());
			return copy;
		}
		public static Object FindObjectOfType (Type type) => Engine.Live<Component>().FirstOrDefault(type.IsInstanceOfType);
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new();
		bool active = true;
		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		internal IEnumerable<GameObject> Tree () => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
		/// <summary>
		/// Unity sends OnDisable to behaviours that go inactive; this stub sends only OnEnable.
		/// </summary>
		public void SetActive (bool value) {
			if (value == active) return;
			var waking = Tree().Where(g => !g.activeInHierarchy).ToList();
			active = value;
			foreach (var g in waking.Where(g => g.activeInHierarchy))
				g.SendMessage("OnEnable", SendMessageOptions.DontRequireReceiver);
		}
		internal T Add<T> (T c) where T : Component {
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b && activeInHierarchy) Engine.Call(b, "OnEnable", null);
			return c;
		}
		public T AddComponent<T> () where T : Component, new() => Add(new T());
		public Component GetComponent (Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T> () where T : Component => (T)GetComponent(typeof(T));
		public void SendMessage (string method, SendMessageOptions options) => SendMessage(method, null, options);
		/// <summary>
		/// The options are ignored. Unity logs an error under RequireReceiver when no method is
		/// found, but this stub stays silent.
		/// </summary>
		public void SendMessage (string method, object value, SendMessageOptions options) {
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, method, value);
		}
		/// <summary>
		/// Only the bare name is compared. Unity also accepts a path with slashes.
		/// </summary>
		public static GameObject Find (string name) => Engine.Live<GameObject>().FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag (string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.Live<GameObject>().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public void SendMessage (string method, object value, SendMessageOptions options) => gameObject.SendMessage(method, value, options);
		public void SendMessageUpwards (string method, SendMessageOptions options) => SendMessageUpwards(method, null, options);
		public void SendMessageUpwards (string method, object value, SendMessageOptions options) {
			for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(method, value, options);
		}
	}

	public class Transform : Component, IEnumerable {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new();
		Transform parentTransform;
		/// <summary>
		/// Positions are world positions only, so moving a parent leaves its children where they
		/// are, unlike Unity.
		/// </summary>
		public Transform parent {
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}
		public Vector3 forward => rotation * Vector3.forward;
		public IEnumerator GetEnumerator () => children.ToList().GetEnumerator();
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine (IEnumerator routine) => Engine.Resume(this, routine);
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		/// <summary>
		/// The force is added straight to the velocity, as if the mass were 1. There is no gravity
		/// either.
		/// </summary>
		public void AddForce (Vector3 force, ForceMode mode) => velocity = velocity + force;
	}

	public class SphereCollider : Component {
		public float radius = 0.5f;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public struct RaycastHit {
		public Vector3 point, normal;
		public float distance;
		public Transform transform;
		public Rigidbody rigidbody => transform.gameObject.rigidbody;
	}

	public static class Physics {
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit { distance = maxDistance };
			direction = direction.normalized;
			foreach (var c in Engine.Live<SphereCollider>()) {
				var center = c.transform.position - origin;
				var along = Vector3.Dot(center, direction);
				var aside = Vector3.Dot(center, center) - along * along;
				var t = along - (float)Math.Sqrt(c.radius * c.radius - aside);
				if (aside <= c.radius * c.radius && t >= 0 && t <= hit.distance) {
					var point = origin + direction * t;
					hit = new RaycastHit { point = point, normal = (point - c.transform.position).normalized, distance = t, transform = c.transform };
				}
			}
			return hit.transform != null;
		}
	}

	public class Texture2D : Object { }

	public class GUITexture : Component {
		public Texture2D texture;
	}

	public class GUIText : Component {
		public string text;
	}

	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// The step is fixed at 0.02 s per frame times the time scale, where Unity uses the real
		/// frame time.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
		public static float time { get; internal set; }
	}

	public static class Application {
		public static string loadedLevelName = "";
		/// <summary>
		/// The scene is emptied at once and no scene is built. Unity finishes the load later and
		/// builds the named scene.
		/// </summary>
		public static void LoadLevel (string name) {
			Engine.Clear();
			loadedLevelName = name;
			Debug.Log("Level loaded: " + name);
		}
		public static void Quit () => Debug.Log("The game quits");
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory for the run and are never saved.
		/// </summary>
		static Dictionary<string, int> ints = new();
		public static int GetInt (string key) => ints.TryGetValue(key, out var value) ? value : 0;
		public static void SetInt (string key, int value) => ints[key] = value;
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine(message);
	}

	// The engine's part: the scene and its frame loop.
	public static class Engine {
		internal static List<GameObject> objects = new();
		internal static List<(GameObject obj, float time)> destroys = new();
		static List<(MonoBehaviour owner, IEnumerator routine, float time)> coroutines = new();
		static HashSet<MonoBehaviour> started = new();
		static HashSet<(SphereCollider, SphereCollider)> contacts = new();

		internal static List<T> Live<T> () where T : Object =>
			objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToList();

		internal static void Call (MonoBehaviour b, string method, object value) {
			var m = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}

		internal static void Resume (MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext())
				coroutines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime)));
		}

		public static void Frame () {
			Time.time += Time.deltaTime;
			foreach (var b in Live<MonoBehaviour>())
				if (b.gameObject.activeInHierarchy && started.Add(b)) Call(b, "Start", null);
			foreach (var b in Live<MonoBehaviour>())
				if (b.gameObject.activeInHierarchy) Call(b, "Update", null);
			foreach (var c in coroutines.Where(c => c.time <= Time.time || !c.owner.gameObject.activeInHierarchy).ToList()) {
				coroutines.Remove(c);
				if (c.owner.gameObject.activeInHierarchy) Resume(c.owner, c.routine);
			}
			// Movement and collisions are handled after Update and the coroutines. Unity runs its
			// physics step before Update.
			foreach (var r in Live<Rigidbody>())
				r.transform.position = r.transform.position + r.velocity * Time.deltaTime;
			var colliders = Live<SphereCollider>();
			foreach (var a in colliders.Where(c => c.gameObject.rigidbody)) {
				foreach (var b in colliders.Where(b => b != a)) {
					if ((a.transform.position - b.transform.position).magnitude > a.radius + b.radius) {
						contacts.Remove((a, b));
						contacts.Remove((b, a));
					}
					else if (contacts.Add((a, b)) && contacts.Add((b, a))) {
						a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject }, SendMessageOptions.DontRequireReceiver);
						b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject }, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			foreach (var d in destroys.Where(d => d.time <= Time.time).ToList()) {
				destroys.Remove(d);
				d.obj.transform.parent = null;
				foreach (var g in d.obj.Tree().ToList()) { g.destroyed = true; objects.Remove(g); }
			}
		}

		public static void Run (float seconds) {
			for (var end = Time.time + seconds; Time.time < end - 1e-4f; ) Frame();
		}

		public static void Clear () {
			foreach (var g in objects) g.destroyed = true;
			objects.Clear();
			destroys.Clear();
			coroutines.Clear();
			started.Clear();
			contacts.Clear();
		}
	}
}
