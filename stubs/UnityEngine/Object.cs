// A plain stand-in for the Unity engine: objects, components, transforms and the scene's frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal virtual bool destroyed { get { return false; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object obj && this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return Engine.Copy(go);
			// A Component given here is cloned alone, keeping the same gameObject; Unity instead
			// copies the component's whole GameObject and returns the copy's matching component.
			return (Object)original.MemberwiseClone();
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab;
		internal bool dead;
		internal override bool destroyed { get { return dead; } }
		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T t) found.Add(t);
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			// No Awake runs here, unlike Unity, which calls a new MonoBehaviour's Awake at once on
			// an active object; in this stub it waits for Engine.AwakeAll or Copy.
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects) if (go.name == name && Engine.InScene(go)) return go;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool destroyed { get { return gameObject.destroyed; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		// Copies this component's state from the original of an Instantiate; map points references
		// inside the copied hierarchy at their copies. Scripts keep what Unity serializes: public fields.
		internal virtual void CopyFrom(Component from, Func<object, object> map)
		{
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Copies every public field whatever its type and no private one, sharing
					// lists and arrays with the original; Unity copies serialized fields, private
					// ones marked SerializeField included, and gives the copy its own arrays and
					// lists.
					if (f.IsPublic || t.Namespace == "UnityEngine") f.SetValue(this, map(f.GetValue(from)));
				}
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set {
				if (!(parentTransform is null)) parentTransform.children.Remove(this);
				parentTransform = value;
				if (!(value is null)) value.children.Add(this);
			}
		}

		public Vector3 lossyScale {
			get { return parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		/// <summary>
		/// Ignores rotation: world position is the parent's position plus the local position times
		/// the parent's world scale, and eulerAngles simply add, where Unity rotates both by the
		/// parents' rotation.
		/// </summary>
		public Vector3 position {
			get { return parentTransform is null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set {
				if (parentTransform is null) { localPosition = value; return; }
				Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		public Vector3 eulerAngles {
			get { return parentTransform is null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parentTransform is null ? value : value - parentTransform.eulerAngles; }
		}

		public Transform Find(string childName)
		{
			foreach (Transform c in children) if (c.gameObject.name == childName) return c;
			return null;
		}

		// The path of names from the root, for the screen print.
		public string path { get { return parentTransform is null ? gameObject.name : parentTransform.path + "/" + gameObject.name; } }

		internal override void CopyFrom(Component from, Func<object, object> map)
		{
			Transform t = (Transform)from;
			localPosition = t.localPosition;
			localEulerAngles = t.localEulerAngles;
			localScale = t.localScale;
			if (!(t.parentTransform is null)) parent = (Transform)map(t.parentTransform);
		}
	}

	/// <summary>
	/// The engine's part that the host drives: the scene's objects, Awake, Start, Update and the
	/// end-of-frame step.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly HashSet<Component> awoken = new HashSet<Component>();

		/// <summary>Builds the scene's objects; Application.LoadLevel runs it again.</summary>
		public static Action SceneBuilder;
		internal static bool reload;
		public static bool QuitRequested;

		internal static GameObject Root(GameObject go)
		{
			while (!(go.transform.parent is null)) go = go.transform.parent.gameObject;
			return go;
		}

		internal static bool InScene(GameObject go) { return !go.destroyed && !Root(go).prefab; }

		/// <summary>Takes an object and its children out of the scene: a template that Instantiate copies.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.prefab = true;
			return go;
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in objects.ToArray()) if (InScene(go)) yield return go;
		}

		static void Call(Component c, string method)
		{
			(Type, string) key = (c.GetType(), method);
			if (!methods.TryGetValue(key, out MethodInfo m)) {
				m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				methods[key] = m;
			}
			if (m == null) return;
			try {
				m.Invoke(c, null);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		/// <summary>Runs Awake on each component of the scene that has not had it.</summary>
		public static void AwakeAll()
		{
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components.ToArray())
					if (awoken.Add(c)) Call(c, "Awake");
		}

		/// <summary>Ends the scene and builds it again.</summary>
		public static void LoadScene()
		{
			foreach (GameObject go in objects) go.dead = true;
			objects.Clear();
			awoken.Clear();
			reload = false;
			SceneBuilder();
			AwakeAll();
		}

		internal static GameObject Copy(GameObject original)
		{
			List<GameObject> olds = new List<GameObject>();
			Collect(original, olds);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> news = new List<GameObject>();
			foreach (GameObject old in olds) {
				GameObject go = new GameObject(old == original ? old.name + "(Clone)" : old.name);
				map[old] = go;
				map[old.transform] = go.transform;
				for (int i = 1; i < old.components.Count; i++) {
					Component c = (Component)Activator.CreateInstance(old.components[i].GetType());
					c.gameObject = go;
					go.components.Add(c);
					map[old.components[i]] = c;
				}
				news.Add(go);
			}
			Func<object, object> remap = o => o != null && map.TryGetValue(o, out object n) ? n : o;
			for (int i = 0; i < olds.Count; i++)
				for (int j = 0; j < olds[i].components.Count; j++)
					news[i].components[j].CopyFrom(olds[i].components[j], remap);
			GameObject copy = news[0];
			copy.transform.parent = null;
			foreach (GameObject go in news)
				foreach (Component c in go.components)
					if (awoken.Add(c)) Call(c, "Awake");
			return copy;
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform c in go.transform.children.ToArray()) Collect(c.gameObject, list);
		}

		/// <summary>
		/// One frame: Start of every component not yet started, Update of each, then the end-of-frame
		/// step (Animator triggers, Animation clips, sounds); a LoadLevel asked for in it happens last.
		/// </summary>
		public static void Frame()
		{
			bool any = true;
			while (any) {
				any = false;
				foreach (GameObject go in SceneObjects())
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && !mb.started) {
							mb.started = true;
							any = true;
							Call(mb, "Start");
						}
			}
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.enabled && !go.destroyed) Call(mb, "Update");
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components)
					if (c is Animator an) an.EndOfFrame();
					else if (c is Animation anim) anim.EndOfFrame();
					else if (c is AudioSource au) au.EndOfFrame();
			Input.EndFrame();
			if (reload) LoadScene();
		}
	}
}
