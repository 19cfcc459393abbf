// Stand-in for Unity's runtime (not a rebuilt engine): objects, components, transforms, scripts with
// their messages and coroutines, touch input, time, and the frame loop that the example drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		// Like the engine's objects, one whose scene is gone compares equal to null.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.Sync(this);
		}

		// Calls the method of that name on every enabled script of this object.
		public void SendMessage(string method, object argument = null)
		{
			foreach (var m in GetComponents<MonoBehaviour>())
				if (m.on) Engine.Call(m, method, argument);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
	}

	// A child follows its parent's position and rotation (no scale).
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		// As in the engine, a new parent keeps the world position and rotation.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				var p = position;
				var r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started, on;

		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float time;
	}

	public enum TouchPhase { Began }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		// Set by the example for one frame; the frame clears them.
		public static readonly List<Touch> touches = new List<Touch>();
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	// The frame loop: the example loads a scene through SceneManager and calls Step once a frame.
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static bool building;
		static readonly List<Routine> routines = new List<Routine>();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wake;
		}

		static List<MonoBehaviour> Scripts() { return objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList(); }

		public static void Step()
		{
			Time.time += Time.deltaTime;
			foreach (var m in Scripts())
				if (m.on && !m.started)
				{
					m.started = true;
					Call(m, "Start");
				}
			foreach (var m in Scripts()) if (m.on) Call(m, "FixedUpdate");
			Physics.Simulate();
			foreach (var m in Scripts()) if (m.on) Call(m, "Update");
			foreach (var r in routines.ToList())
				if (routines.Contains(r) && Time.time >= r.wake - 0.001f) Resume(r);
			Input.touches.Clear();
			SceneManagement.SceneManager.LoadPending();
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Step();
		}

		// The editor's scene view: OnDrawGizmos of the active scripts.
		public static void DrawGizmos()
		{
			foreach (var m in Scripts()) if (m.on) Call(m, "OnDrawGizmos");
		}

		// Runs Awake and OnEnable, or OnDisable, for the scripts whose object changed its active state.
		internal static void Sync(GameObject g)
		{
			if (building) return;
			bool active = g.activeInHierarchy;
			foreach (var m in g.GetComponents<MonoBehaviour>())
				if (active && !m.on)
				{
					m.on = true;
					if (!m.awoken)
					{
						m.awoken = true;
						Call(m, "Awake");
					}
					Call(m, "OnEnable");
				}
				else if (!active && m.on)
				{
					m.on = false;
					StopCoroutines(m);
					Call(m, "OnDisable");
				}
			foreach (var child in g.transform.children.ToList()) Sync(child.gameObject);
		}

		// The old scene's objects go (OnDisable), the new one is made and wired, then it wakes up.
		internal static void Load(Action build)
		{
			building = true;
			foreach (var m in Scripts())
				if (m.on)
				{
					m.on = false;
					Call(m, "OnDisable");
				}
			foreach (var g in objects)
			{
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			routines.Clear();
			Physics.contacts.Clear();
			build();
			building = false;
			foreach (var g in objects.ToList()) if (g.transform.parent == null) Sync(g);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Resume(r);
		}

		internal static void StopCoroutines(MonoBehaviour owner) { routines.RemoveAll(r => r.owner == owner); }

		static void Resume(Routine r)
		{
			bool more = false;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Report(r.owner, "coroutine", e); }
			if (!more) routines.Remove(r);
			else r.wake = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : Time.deltaTime);
		}

		// Like the engine, a script's exception is printed and the game goes on.
		internal static void Call(MonoBehaviour m, string method, object argument = null)
		{
			var info = m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info == null) return;
			try { info.Invoke(m, info.GetParameters().Length == 0 ? null : new[] { argument }); }
			catch (TargetInvocationException e) { Report(m, method, e.InnerException); }
		}

		static void Report(MonoBehaviour m, string where, Exception e)
		{
			Console.WriteLine(m.GetType().Name + "." + where + ": " + e.GetType().Name + ": " + e.Message);
		}
	}
}
