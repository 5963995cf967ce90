/*
 * Stand-in for the Unity engine, which no registry serves: only the members that src/, the example
 * start and the other stand-ins call. Engine.Frame runs one frame at the fixed Time.deltaTime:
 * Awake (on every active object first), Start, Update, coroutines, rigidbodies, trigger contacts
 * of overlapping box colliders and LateUpdate, called by name as Unity does. PlayerPrefs are kept
 * in a file. Sound, particles and screenshots have no device or renderer: they print what they
 * would play or show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; } = "";

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool deadA = ReferenceEquals(a, null) || a.destroyed, deadB = ReferenceEquals(b, null) || b.destroyed;
			return deadA || deadB ? deadA && deadB : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Clones the hierarchy with its components; references inside it point at the clones.
		/// </summary>
		public static GameObject Instantiate(GameObject original)
		{
			// Unity runs Awake on an active copy during Instantiate. Here Copy resets awakeCalled,
			// so Awake waits for the next Engine.Frame.
			var map = new Dictionary<Object, Object>();
			var copy = original.Clone(map);
			foreach (var c in map.Values.OfType<Component>())
			{
				for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out var n))
							f.SetValue(c, n);
						else if (f.GetValue(c) is Object[] arr)
						{
							var items = (Object[])arr.Clone();
							for (int i = 0; i < items.Length; i++)
							{
								if (items[i] is Object x && map.TryGetValue(x, out var m))
									items[i] = m;
							}
							f.SetValue(c, items);
						}
					}
				}
			}
			return copy;
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = Instantiate(original);
			copy.transform.position = position;
			copy.transform.localRotation = rotation;
			return copy;
		}

		/// <summary>
		/// Unity destroys at the end of the frame, and the object compares unequal to null until
		/// then. Here removal and the destroyed mark happen at once, and no OnDestroy is sent.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject go)
			{
				foreach (var child in go.transform.children.ToList())
					Destroy(child.gameObject);
				go.transform.SetParent(null);
				Engine.objects.Remove(go);
				go.components.ForEach(c => c.destroyed = true);
			}
			else if (o is Component c)
			{
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public string tag = "Untagged";
		public GameObject gameObject => this;
		bool active = true;

		public GameObject(string name = "New Game Object", params Type[] types)
		{
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform);
			foreach (var t in types.Where(t => t != typeof(RectTransform)))
				AddComponent(t);
			Engine.objects.Add(this);
		}

		GameObject(GameObject from)
		{
			name = from.name;
			tag = from.tag;
			active = from.active;
			Engine.objects.Add(this);
		}

		internal GameObject Clone(Dictionary<Object, Object> map)
		{
			var go = new GameObject(this);
			map[this] = go;
			foreach (var c in components)
				map[c] = go.Attach(c.Copy());
			go.transform = (Transform)map[transform];
			foreach (var child in transform.children)
				child.gameObject.Clone(map).transform.SetParent(go.transform, false);
			return go;
		}

		Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Unity sends OnEnable or OnDisable and stops coroutines at once. This only sets the flag;
		/// Engine.Frame stops an inactive object's coroutines on its next run.
		/// </summary>
		public void SetActive(bool value) => active = value;

		/// <summary>
		/// In Unity, an added MonoBehaviour on an active object gets Awake during AddComponent.
		/// Here it waits for the next Engine.Frame.
		/// </summary>
		public Component AddComponent(Type t) => Attach((Component)Activator.CreateInstance(t));
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
		public T GetComponentInParent<T>() where T : Component => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();
		public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();
		/// <summary>
		/// Unity skips inactive children unless includeInactive is passed. This returns components
		/// from inactive children too, and so does GetComponentInChildren.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component =>
			components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent => parentTransform;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Unity's Find also takes a slash-separated path. This matches only a direct child's name.
		/// </summary>
		public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
		public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;
		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
			set
			{
				var s = parent == null ? Vector3.one : parent.lossyScale;
				var p = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
				localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}

		/// <summary>
		/// relativeTo is ignored. Unity turns about world axes for Space.World; this always turns
		/// about local axes.
		/// </summary>
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			localRotation = localRotation * Quaternion.Euler(x, y, z);
		}

		/// <summary>
		/// With worldPositionStays, Unity keeps world rotation and scale as well. This keeps only
		/// the position.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			var pos = position;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			if (worldPositionStays)
				position = pos;
		}

		internal override Component Copy()
		{
			var t = (Transform)base.Copy();
			t.parentTransform = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>The rectangle in screen units, relative to position.</summary>
		public Rect rect;
	}

	public static class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rt, Vector3 point) => rt.rect.Contains(point - rt.position);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awakeCalled, startCalled;
		List<(IEnumerator routine, float at)> routines = new List<(IEnumerator, float)>();

		/// <summary>Runs the routine at once up to its first yield, as Unity does.</summary>
		public void StartCoroutine(IEnumerator routine) => Step(routine);

		void Step(IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add((routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
		}

		internal void StepRoutines()
		{
			var due = routines.Where(r => Time.time > r.at).ToList();
			routines.RemoveAll(due.Contains);
			due.ForEach(r => Step(r.routine));
		}

		internal void StopRoutines() => routines.Clear();

		internal override Component Copy()
		{
			var b = (MonoBehaviour)base.Copy();
			b.awakeCalled = b.startCalled = false;
			b.routines = new List<(IEnumerator, float)>();
			return b;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>The host's frame loop, which Unity itself runs.</summary>
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

		static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

		static void Call(MonoBehaviour b, string method, params object[] args)
		{
			try
			{
				b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		public static void Frame()
		{
			Time.time += Time.deltaTime;
			var all = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (var b in all.Where(b => !b.gameObject.activeInHierarchy))
				b.StopRoutines();
			var live = all.Where(b => b.gameObject.activeInHierarchy).ToList();
			foreach (var b in live.Where(b => !b.awakeCalled))
			{
				b.awakeCalled = true;
				Call(b, "Awake");
			}
			foreach (var b in live.Where(b => !b.startCalled && Runs(b)).ToList())
			{
				b.startCalled = true;
				Call(b, "Start");
			}
			foreach (var b in live.Where(b => b.startCalled && Runs(b)).ToList())
				Call(b, "Update");
			foreach (var b in live.Where(b => !b.destroyed && b.gameObject.activeInHierarchy))
				b.StepRoutines();
			Physics();
			foreach (var b in live.Where(b => b.startCalled && Runs(b)).ToList())
				Call(b, "LateUpdate");
			Input.wasHeld = Input.held;
			Input.keys.Clear();
		}

		static void Physics()
		{
			var active = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
			// Unity also applies gravity and resolves collisions. Here a non-kinematic body only
			// moves by its velocity, and nothing slows or stops it.
			foreach (var rb in active.OfType<Rigidbody>().Where(r => !r.isKinematic))
				rb.transform.position += rb.velocity * Time.deltaTime;
			var cols = active.OfType<BoxCollider>().ToList();
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < cols.Count; i++)
			{
				for (int j = i + 1; j < cols.Count; j++)
				{
					var (a, b) = (cols[i], cols[j]);
					// A trigger contact needs a trigger and a rigidbody on either side.
					if (!(a.isTrigger || b.isTrigger) || (a.attachedRigidbody == null && b.attachedRigidbody == null) || !a.Overlaps(b))
						continue;
					now.Add((a, b));
					if (contacts.Contains((a, b)))
						continue;
					Send(a, b);
					Send(b, a);
				}
			}
			contacts = now;
		}

		static void Send(BoxCollider to, BoxCollider other)
		{
			foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().Where(Runs).ToList())
				Call(b, "OnTriggerEnter", other);
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal bool Overlaps(BoxCollider other)
		{
			var (c1, e1) = Box();
			var (c2, e2) = other.Box();
			return Math.Abs(c1.x - c2.x) <= e1.x + e2.x && Math.Abs(c1.y - c2.y) <= e1.y + e2.y && Math.Abs(c1.z - c2.z) <= e1.z + e2.z;
		}

		(Vector3, Vector3) Box()
		{
			var e = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			return (transform.position + Vector3.Scale(transform.lossyScale, center), new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z)));
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public float mass = 1;
		public Vector3 velocity;

		/// <summary>
		/// Pushes the body away from position, lowered by upwardsModifier, as a force over one
		/// step; a radius of 0 gives the full force at any distance.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0)
		{
			var dir = transform.position - explosionPosition + Vector3.up * upwardsModifier;
			float fall = explosionRadius > 0 ? Math.Max(0, 1 - dir.magnitude / explosionRadius) : 1;
			velocity += dir.normalized * (explosionForce * fall / mass * Time.deltaTime);
		}
	}

	public class Renderer : Component
	{
		public Material[] materials = { new Material() };
		/// <summary>
		/// Unity's material getter gives the renderer its own copy on first use. This returns the
		/// stored material, shared with anything else that holds it.
		/// </summary>
		public Material material { get => materials[0]; set => materials = new[] { value }; }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class Material : Object
	{
		public Color color = Color.white;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public bool HasProperty(string property) => floats.ContainsKey(property);
		public void SetFloat(string property, float value) => floats[property] = value;
		/// <summary>
		/// Unity returns 0 for a property the material lacks. This throws for a name never set, and
		/// HasProperty knows only names given to SetFloat.
		/// </summary>
		public float GetFloat(string property) => floats[property];
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public class Camera : Behaviour
	{
		public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault();
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}

	public class ParticleSystem : Component
	{
		public void Play() => Debug.Log("particles: " + name);
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public void Play() => Debug.Log($"music: {clip?.name} at volume {volume}");
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) => Debug.Log($"sound: {clip?.name} at volume {volume}");
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public static class ScreenCapture
	{
		// A blank 1x1 PNG: there is no renderer to take the picture from.
		static readonly byte[] blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(filename, blank);
			Debug.Log("screenshot: " + filename + " (blank placeholder)");
		}
	}

	public class AnimationCurve
	{
		float t0, v0, t1, v1;

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
			new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };

		public float Evaluate(float time)
		{
			float s = Math.Clamp((time - t0) / (t1 - t0), 0, 1);
			return v0 + (v1 - v0) * s * s * (3 - 2 * s);
		}
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float time;
	}

	/// <summary>The host sets held, mousePosition and keys before each frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool held;
		internal static bool wasHeld;
		public static HashSet<string> keys = new HashSet<string>();
		/// <summary>
		/// The button number is ignored: every button reads the one held flag, where Unity tracks
		/// each mouse button separately.
		/// </summary>
		public static bool GetMouseButton(int button) => held;
		public static bool GetMouseButtonUp(int button) => wasHeld && !held;
		public static bool GetKeyDown(string key) => keys.Contains(key);
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static void InitState(int seed) => rng = new System.Random(seed);
		public static int Range(int min, int max) => rng.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>Kept in a JSON file at path, so that values last from one start to the next.</summary>
	public static class PlayerPrefs
	{
		static string file = "PlayerPrefs.json";
		static Dictionary<string, string> prefs;

		public static string path { get => file; set { file = value; prefs = null; } }
		static Dictionary<string, string> Prefs => prefs ??= File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

		static void Set(string key, string value)
		{
			Prefs[key] = value;
			File.WriteAllText(file, JsonSerializer.Serialize(Prefs));
		}

		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static string GetString(string key) => Prefs.GetValueOrDefault(key, "");
		public static void SetString(string key, string value) => Set(key, value);
		public static int GetInt(string key, int defaultValue = 0) => HasKey(key) ? int.Parse(Prefs[key], CultureInfo.InvariantCulture) : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
		public static float GetFloat(string key) => HasKey(key) ? float.Parse(Prefs[key], CultureInfo.InvariantCulture) : 0;
		public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

		public static void DeleteAll()
		{
			Prefs.Clear();
			File.Delete(file);
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	public enum Space { World, Self }

	public class ContextMenu : Attribute
	{
		public string menuItem;
		public ContextMenu(string itemName) { menuItem = itemName; }
	}
}
