// Stand-in for the Unity engine (not to be had here): objects, components, scripts and the
// frame loop that runs them as the engine would. Engine.Frame is the host's one entry point.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) && Dead(b) || ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (!Dead(obj)) Engine.toDestroy.Add(obj);
		}

		/// <summary>Clones an object with its children and components, field values copied.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = go.Clone(null);
			return original is GameObject ? copy : copy.GetComponent(original.GetType());
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes here, whereas Unity also calls OnEnable or OnDisable on the
		/// object's scripts when it is shown or hidden.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform) && transform != null) return transform;
			// Unity runs Awake, and OnEnable, on a script as soon as it is added to an active
			// object; this stub never calls either one, so a script first runs at its Start in the
			// next frame.
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

		/// <summary>This object first, then its children in order; inactive ones left out.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			if (activeInHierarchy) Collect(found);
			return found.ToArray();
		}
		void Collect<T>(List<T> found)
		{
			found.AddRange(components.Where(c => !c.destroyed).OfType<T>());
			foreach (Transform child in transform)
				if (child.gameObject.activeSelf) child.gameObject.Collect(found);
		}

		public static GameObject Find(string name) =>
			Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		/// <summary>
		/// A tag that no object carries gives null here, unlike Unity, which throws for a tag that
		/// is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) =>
			Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

		internal GameObject Clone(Transform parent)
		{
			var copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, active = active };
			copy.transform.CopyFrom(transform, parent);
			foreach (Component c in components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				// Every instance field is copied here, private and unserialized ones too, and
				// references keep pointing at the originals; Unity copies only serialized fields
				// and points references inside the cloned hierarchy at the clones.
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(n, f.GetValue(c));
				n.gameObject = copy;
				n.started = false;
				copy.components.Add(n);
			}
			foreach (Transform child in transform) child.gameObject.Clone(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		internal bool started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Func<bool> waiting;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, routine = routine };
			Engine.Step(co);
			if (!co.done) Engine.coroutines.Add(co);
			return co;
		}

		public Coroutine StartCoroutine(string methodName) =>
			StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Engine.Flags).Invoke(this, null));
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum Space { World, Self }

	/// <summary>
	/// The engine's frame loop. The host sets the input for a frame, then calls Frame(dt).
	/// Order: Start (once, before the first Update), FixedUpdate and the trigger check, Update,
	/// coroutines, LateUpdate, end-of-frame destroys.
	/// </summary>
	public static class Engine
	{
		internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Clears the world and the engine's state, for a new scene.</summary>
		public static void Reset()
		{
			objects.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			Physics.overlaps.Clear();
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.Reset();
			RenderSettings.ambientIntensity = 1;
			AudioListener.volume = 1;
			Application.screenshots.Clear();
			SceneManagement.SceneManager.Reset();
		}

		/// <summary>Runs one frame of dt seconds of real time.</summary>
		public static void Frame(float dt = 1f / 60f)
		{
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Scripts().Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			if (Time.timeScale > 0)
			{
				// FixedUpdate runs once per frame here, while Unity runs it on its own fixed time
				// step, which can mean zero or several calls in one frame.
				foreach (MonoBehaviour b in Scripts()) Call(b, "FixedUpdate");
				Physics.CheckTriggers();
			}
			foreach (MonoBehaviour b in Scripts()) Call(b, "Update");
			foreach (Coroutine co in coroutines.ToList())
			{
				if (!co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				if (co.waiting != null && !co.waiting()) continue;
				Step(co);
				if (co.done) coroutines.Remove(co);
			}
			foreach (MonoBehaviour b in Scripts()) Call(b, "LateUpdate");
			foreach (Object o in toDestroy)
			{
				// Destroyed scripts get no OnDisable or OnDestroy call here, unlike in Unity.
				o.destroyed = true;
				if (o is GameObject go)
				{
					go.transform.Detach();
					foreach (Transform t in go.Descendants()) { t.gameObject.destroyed = true; t.gameObject.components.ForEach(c => c.destroyed = true); }
				}
				else if (o is Component c) c.gameObject.components.Remove(c);
			}
			objects.RemoveAll(o => o.destroyed);
			toDestroy.Clear();
			SceneManagement.SceneManager.Update();
			Input.EndFrame();
		}

		/// <summary>Runs frames of dt for the given seconds of real time.</summary>
		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt);
		}

		/// <summary>The object's transform and those of all its children, inactive ones included.</summary>
		static IEnumerable<Transform> Descendants(this GameObject go)
		{
			yield return go.transform;
			foreach (Transform child in go.transform)
				foreach (Transform t in child.gameObject.Descendants()) yield return t;
		}

		internal static List<MonoBehaviour> Scripts() =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
				.Where(b => b.enabled && !b.destroyed).ToList();

		internal static void Call(Component b, string name, params object[] args)
		{
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			var key = (b.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo m))
				methods[key] = m = b.GetType().GetMethod(name, Flags, null, args.Select(a => a is Collider ? typeof(Collider) : a.GetType()).ToArray(), null);
			if (m == null) return;
			try { m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		/// <summary>Runs the coroutine to its next yield: null waits a frame, WaitForSeconds game time, an AsyncOperation until done.</summary>
		internal static void Step(Coroutine co)
		{
			if (!co.routine.MoveNext()) { co.done = true; return; }
			object y = co.routine.Current;
			// Anything else yielded waits just one frame here, a Coroutine or a nested IEnumerator
			// included, whereas Unity waits until a yielded coroutine has finished.
			if (y is WaitForSeconds w) { float end = Time.time + w.seconds; co.waiting = () => Time.time >= end; }
			else if (y is AsyncOperation op) co.waiting = () => op.isDone;
			else co.waiting = null;
		}
	}
}
