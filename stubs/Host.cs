// Stand-in for the Unity engine's player loop, not Unity's code: the host side that runs the
// scripts' life cycle, copies prefabs and sends trigger messages. The start and the tests drive it
// with Frame, Press and Reset; what a player would see or hear of the host is printed to Output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, float due, string method)> invokes = new List<(MonoBehaviour, float, string)>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> nextPressed = new HashSet<KeyCode>();
		static readonly Dictionary<Rigidbody2D, List<BoxCollider2D>> touching = new Dictionary<Rigidbody2D, List<BoxCollider2D>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int frameCount;
		internal static bool quitting;

		/// <summary>The lines printed since the host last cleared them.</summary>
		public static readonly List<string> Output = new List<string>();
		/// <summary>The outcome of every ad shown from now on.</summary>
		public static ShowResult AdResult = ShowResult.Finished;
		public static bool Quitting { get { return quitting; } }

		internal static void Print(string line) { Output.Add(line); }

		/// <summary>PlayerPrefs are read from this file, and saved to it.</summary>
		public static void UsePrefsFile(string path)
		{
			PlayerPrefs.file = path;
			if (!System.IO.File.Exists(path)) return;
			foreach (string line in System.IO.File.ReadAllLines(path))
			{
				int at = line.IndexOf('=');
				if (at > 0) PlayerPrefs.values[line.Substring(0, at)] = line.Substring(at + 1);
			}
		}

		/// <summary>Holds the key down for the next frame.</summary>
		public static void Press(KeyCode key) { nextPressed.Add(key); }

		/// <summary>An empty scene, with default time, input, gravity, prefs and ads.</summary>
		public static void Reset()
		{
			objects.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			coroutines.Clear();
			pressed.Clear();
			nextPressed.Clear();
			touching.Clear();
			Output.Clear();
			frameCount = 0;
			quitting = false;
			Time.timeScale = 1;
			Time.deltaTime = Time.unscaledDeltaTime = Time.time = 0;
			Physics2D.gravity = new Vector2(0, -9.81f);
			PlayerPrefs.values.Clear();
			PlayerPrefs.file = null;
			Advertisement.initialized = Advertisement.isShowing = false;
			AdResult = ShowResult.Finished;
		}

		/// <summary>Start, Update, the due Invokes, the coroutines, LateUpdate, triggers, then the destroys.</summary>
		public static void Frame(float seconds)
		{
			frameCount++;
			pressed.Clear();
			pressed.UnionWith(nextPressed);
			nextPressed.Clear();
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;

			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb) live.Add(mb);
			foreach (MonoBehaviour mb in live)
				if (Runs(mb) && !mb.started)
				{
					mb.started = true;
					Call(mb, "Start", null);
				}
			foreach (MonoBehaviour mb in live)
				if (Runs(mb)) Call(mb, "Update", null);
			foreach (var due in invokes.FindAll(i => i.due <= Time.time))
			{
				invokes.Remove(due);
				if (due.owner) Call(due.owner, due.method, null);
			}
			foreach (var co in coroutines.ToArray())
				if (co.frame < frameCount && (!co.owner || !co.routine.MoveNext())) coroutines.Remove(co);
			foreach (MonoBehaviour mb in live)
				if (Runs(mb)) Call(mb, "LateUpdate", null);
			// Trigger messages come after LateUpdate and no FixedUpdate is called. In Unity, the
			// physics step and its trigger messages come before Update.
			Triggers();

			foreach (GameObject go in destroyQueue)
				foreach (GameObject dead in Tree(go))
				{
					dead.destroyed = true;
					dead.transform.parent = null;
				}
			destroyQueue.Clear();
			objects.RemoveAll(g => g.destroyed);
		}

		static bool Runs(MonoBehaviour mb) { return mb.alive && mb.enabled && mb.gameObject.activeInHierarchy; }

		/// <summary>Each active body's collider against the trigger boxes it newly overlaps, or has left.</summary>
		static void Triggers()
		{
			foreach (GameObject go in objects.ToArray())
			{
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				BoxCollider2D box = go.GetComponent<BoxCollider2D>();
				if (body is null || box is null || !go.alive || !go.activeInHierarchy) continue;
				List<BoxCollider2D> now = new List<BoxCollider2D>();
				foreach (GameObject other in objects)
				{
					BoxCollider2D t = other.GetComponent<BoxCollider2D>();
					if (other.alive && other.activeInHierarchy && !(t is null) && t.isTrigger && Overlap(box, t)) now.Add(t);
				}
				touching.TryGetValue(body, out List<BoxCollider2D> before);
				touching[body] = now;
				foreach (BoxCollider2D t in now)
					if (before == null || !before.Contains(t)) Touch(box, t, "OnTriggerEnter2D");
				if (before != null)
					foreach (BoxCollider2D t in before)
						if (!now.Contains(t) && t.alive) Touch(box, t, "OnTriggerExit2D");
			}
		}

		static void Touch(Collider2D a, Collider2D b, string message)
		{
			a.gameObject.SendMessage(message, b);
			b.gameObject.SendMessage(message, a);
		}

		static bool Overlap(BoxCollider2D a, BoxCollider2D b)
		{
			Vector3 p = a.transform.pos, q = b.transform.pos;
			// The test uses only positions and box sizes, ignoring rotation, scale and collider
			// offset, and strict less-than means edge contact does not count. Unity's physics
			// takes a rotated or scaled collider into account.
			return Math.Abs(p.x - q.x) < (a.size.x + b.size.x) / 2 && Math.Abs(p.y - q.y) < (a.size.y + b.size.y) / 2;
		}

		/// <summary>The object and all below it, parents first.</summary>
		internal static List<GameObject> Tree(GameObject go)
		{
			List<GameObject> tree = new List<GameObject> { go };
			foreach (Transform child in go.transform.children.ToArray()) tree.AddRange(Tree(child.gameObject));
			return tree;
		}

		/// <summary>Awake on first activation, then OnEnable for each enabled behaviour.</summary>
		internal static void Wake(List<Component> components)
		{
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour mb)) continue;
				if (!mb.awoken)
				{
					mb.awoken = true;
					Call(mb, "Awake", null);
				}
				if (mb.enabled) Call(mb, "OnEnable", null);
			}
		}

		internal static void Call(List<Component> components, string name, object value, bool enabledOnly)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && (mb.enabled || !enabledOnly)) Call(mb, name, value);
		}

		static void Call(MonoBehaviour mb, string name, object value)
		{
			Type type = mb.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo method))
			{
				method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[(type, name)] = method;
			}
			if (method == null) return;
			object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
			method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		/// <summary>
		/// Copies the whole hierarchy with each component's public and [SerializeField] fields; a
		/// reference inside the copied hierarchy points at its copy. The copy is active and awakes at once.
		/// </summary>
		internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = Clone(original, null, position - original.transform.pos, map);
			root.name = original.name + "(Clone)";
			// The clone is always made active. In Unity, instantiating an inactive original gives
			// an inactive clone.
			root.self = true;
			root.transform.angle = rotation.z;
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
							field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
			}
			foreach (GameObject go in Tree(root))
				if (go.activeInHierarchy) Wake(go.components);
			return root;
		}

		static GameObject Clone(GameObject original, Transform parent, Vector3 offset, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.self = original.self;
			copy.transform.pos = original.transform.pos + offset;
			copy.transform.angle = original.transform.angle;
			copy.transform.parent = parent;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in original.transform.children)
				Clone(child.gameObject, copy.transform, offset, map);
			return copy;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			// References to objects outside the copied hierarchy, such as other prefabs, are kept
			// as they are. Arrays get a new copy with each element remapped.
			if (value is Object o) return map.TryGetValue(o, out object copy) ? copy : o;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}
}
