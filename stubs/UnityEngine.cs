// Stand-in for the Unity engine (UnityEngine), not Unity's code: only the members that the game's
// scripts and the start call, written from those callers. The frame loop and the host's side are in
// Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public string name { get; set; }

		internal virtual bool alive { get { return !destroyed; } }

		// A destroyed object equals null and converts to false.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && o.alive; }
		public static bool operator ==(Object a, Object b) { return (!a && !b) || (a && ReferenceEquals(a, b)); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)(Object)Host.Copy(original as GameObject, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			// Only a live GameObject is queued here; a component passed in is left alone in this
			// stub, whereas Unity's Destroy removes a component from its object.
			if (obj is GameObject go && go) Host.destroyQueue.Add(go);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool self = true;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Host.objects.Add(this);
		}

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy); } }

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (activeInHierarchy) Host.Wake(new List<Component> { c });
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return null;
		}

		/// <summary>OnEnable and OnDisable follow each object whose activity in the hierarchy changes.</summary>
		public void SetActive(bool value)
		{
			List<GameObject> tree = Host.Tree(this);
			List<bool> was = tree.ConvertAll(g => g.activeInHierarchy);
			self = value;
			for (int i = 0; i < tree.Count; i++)
			{
				if (tree[i].activeInHierarchy == was[i]) continue;
				if (was[i]) Host.Call(tree[i].components, "OnDisable", null, true);
				else Host.Wake(tree[i].components);
			}
		}

		public void SendMessage(string methodName, object value)
		{
			Host.Call(components, methodName, value, false);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.objects.FindAll(g => g.alive && g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } }
		internal override bool alive { get { return !destroyed && (owner is null || owner.alive); } }

		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>Calls the named method, private ones too, after the given seconds of scaled time.</summary>
		public void Invoke(string methodName, float time) { Host.invokes.Add((this, Time.time + time, methodName)); }

		/// <summary>Runs at once up to the first yield, then goes on once a frame after the updates.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) Host.coroutines.Add((this, routine, Host.frameCount));
		}
	}

	/// <summary>Holds the world position. Children move with their parent; the z angle is the only rotation.</summary>
	public class Transform : Component
	{
		internal Vector3 pos;
		internal float angle;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return pos; }
			set { Move(value - pos); }
		}

		void Move(Vector3 delta)
		{
			pos = pos + delta;
			foreach (Transform child in children) child.Move(delta);
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(0, 0, angle); }
			set { angle = value.z; }
		}

		public Transform parent
		{
			get { return parentT; }
			set
			{
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
			}
		}

		/// <summary>
		/// Only the z argument turns the object in this stub; the x and y angles are ignored,
		/// unlike Unity, which rotates about all three axes.
		/// </summary>
		public void Rotate(float x, float y, float z) { angle += z; }

		public Vector3 up
		{
			get
			{
				double r = angle * Math.PI / 180;
				return new Vector3((float)-Math.Sin(r), (float)Math.Cos(r), 0);
			}
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	/// <summary>Only the z angle, in degrees: the one axis that the game turns.</summary>
	public struct Quaternion
	{
		internal float z;
		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { z = z }; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public static class Mathf
	{
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static void InitState(int seed) { generator = new System.Random(seed); }
		/// <summary>The max is left out.</summary>
		public static int Range(int min, int max) { return min < max ? generator.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime, unscaledDeltaTime;
		/// <summary>Scaled seconds since the start.</summary>
		public static float time;
	}

	public enum KeyCode { Escape, Z, X, C, V, LeftArrow, RightArrow }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Host.pressed.Contains(key); }
		/// <summary>
		/// Reads the same set of pressed keys as GetKeyDown, so in this stub a held key and a new
		/// press look alike; in Unity, GetKeyDown is true only in the frame the key goes down,
		/// while GetKey stays true while it is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return Host.pressed.Contains(key); }
	}

	public class Camera : Behaviour { public float orthographicSize; }
	public class Rigidbody2D : Component { public float gravityScale = 1; }
	public class SpriteRenderer : Component { public Color color = Color.white; public Sprite sprite; }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public bool mute;

		/// <summary>A clip played while time stands still is cut at once, so nothing is heard.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (Time.timeScale != 0) Host.Print("sound " + clip.name);
		}
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
	}

	public class Collider2D : Behaviour { public bool isTrigger; }
	public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }
	public class Collision2D { }

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);

		/// <summary>The first live, active box collider that holds the point, on a layer in the mask.</summary>
		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			foreach (GameObject go in Host.objects)
			{
				if (!go.alive || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				BoxCollider2D box = go.GetComponent<BoxCollider2D>();
				Vector3 c = go.transform.pos;
				// Only box colliders are tested, as rectangles aligned to the axes around the
				// object's position, ignoring its rotation; Unity's OverlapPoint tests every 2D
				// collider shape with its full transform.
				if (!(box is null) && Math.Abs(point.x - c.x) <= box.size.x / 2 && Math.Abs(point.y - c.y) <= box.size.y / 2)
					return box;
			}
			return null;
		}
	}

	public static class Application
	{
		public static void Quit()
		{
			Host.Print("Application.Quit");
			Host.quitting = true;
		}

		public static void OpenURL(string url) { Host.Print("Application.OpenURL " + url); }
	}

	public static class Social
	{
		public static void ShowLeaderboardUI() { Host.Print("Social.ShowLeaderboardUI"); }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Host.Print("Social.ReportScore " + score + " " + board);
			callback(true);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Host.Print("Social.ReportProgress " + achievementID + " " + progress);
			callback(true);
		}
	}

	/// <summary>Held in memory, and kept in the file that the host names, as key=value lines.</summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		internal static string file;

		public static int GetInt(string key) { return values.TryGetValue(key, out string v) ? int.Parse(v) : 0; }
		public static float GetFloat(string key) { return values.TryGetValue(key, out string v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : 0; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }

		public static void Save()
		{
			if (file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values) lines.Add(pair.Key + "=" + pair.Value);
			System.IO.File.WriteAllLines(file, lines);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
