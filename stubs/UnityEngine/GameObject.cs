// Stand-in for the Unity engine: game objects, their components, activation and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool activeFlag = true;
		internal bool keepOnLoad;
		internal bool isPrefab;
		/// <summary>
		/// A plain field: any string is kept here, where Unity's tag setter throws for a tag not
		/// defined in the tag manager.
		/// </summary>
		public string tag = "Untagged";

		public GameObject () : this ("New Game Object")
		{
		}

		public GameObject (string name)
		{
			this.name = name;
			isPrefab = Engine.buildingPrefab > 0;
			AddComponentInternal (new Transform ());
			Engine.Register (this);
		}

		public Transform transform
		{
			get { return (Transform)components [0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || isPrefab)
					return false;
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.activeFlag)
						return false;
				return true;
			}
		}

		public void SetActive (bool value)
		{
			if (activeFlag == value)
				return;
			bool wasActive = activeInHierarchy;
			activeFlag = value;
			bool isActive = activeInHierarchy;
			if (wasActive != isActive)
				Engine.ActivationChanged (this, isActive);
		}

		internal Component AddComponentInternal (Component c)
		{
			c.owner = this;
			components.Add (c);
			return c;
		}

		public Component AddComponent (Type type)
		{
			Component c = AddComponentInternal ((Component)Activator.CreateInstance (type));
			Engine.ComponentAdded (c);
			return c;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType (c) && !c.destroyed)
					return c;
			return null;
		}

		public T GetComponent<T> () where T : Component
		{
			return GetComponent (typeof(T)) as T;
		}

		public T[] GetComponents<T> () where T : Component
		{
			return (T[])ToArray<Component> (Collect (typeof(T), false, false), typeof(T));
		}

		public Component GetComponentInChildren (Type type)
		{
			List<Component> found = Collect (type, true, false);
			return found.Count > 0 ? found [0] : null;
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			return GetComponentInChildren (typeof(T)) as T;
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false) where T : Component
		{
			return (T[])ToArray<Component> (Collect (typeof(T), true, includeInactive), typeof(T));
		}

		public T GetComponentInParent<T> () where T : Component
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T> ();
				if (c != null)
					return c;
			}
			return null;
		}

		internal List<Component> Collect (Type type, bool children, bool includeInactive)
		{
			List<Component> found = new List<Component> ();
			CollectInto (found, type, children, includeInactive, true);
			return found;
		}

		void CollectInto (List<Component> found, Type type, bool children, bool includeInactive, bool first)
		{
			if (children && !includeInactive && !activeInHierarchy && !(isPrefab && activeFlag))
				return;
			foreach (Component c in components)
				if (type.IsInstanceOfType (c) && !c.destroyed)
					found.Add (c);
			if (children)
				foreach (Transform child in transform.children.ToArray ())
					child.gameObject.CollectInto (found, type, true, includeInactive, false);
		}

		static Component[] ToArray<T> (List<Component> list, Type type)
		{
			Array result = Array.CreateInstance (type, list.Count);
			for (int i = 0; i < list.Count; i++)
				result.SetValue (list [i], i);
			return (Component[])result;
		}

		public void SendMessage (string methodName, object value)
		{
			SendMessage (methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage (string methodName, SendMessageOptions options)
		{
			SendMessage (methodName, null, options);
		}

		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.Send (this, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError ("no behaviour on " + name + " takes " + methodName);
		}

		public static GameObject Find (string name)
		{
			if (name.Contains ("/")) {
				string path = name.TrimStart ('/');
				string rootName = path.Split ('/') [0];
				foreach (GameObject go in Engine.LiveObjects ())
					if (go.transform.parent == null && go.name == rootName && go.activeInHierarchy) {
						Transform found = path == rootName ? go.transform : go.transform.Find (path.Substring (rootName.Length + 1));
						if (found != null && found.gameObject.activeInHierarchy)
							return found.gameObject;
					}
				return null;
			}
			foreach (GameObject go in Engine.LiveObjects ())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		/// <summary>
		/// Any tag is accepted here, and an unknown one gives an empty array; Unity throws a
		/// UnityException for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			List<GameObject> found = new List<GameObject> ();
			foreach (GameObject go in Engine.LiveObjects ())
				if (go.tag == tag && go.activeInHierarchy)
					found.Add (go);
			return found.ToArray ();
		}

		/// <summary>
		/// An undefined tag gives null here, where Unity throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag)
		{
			GameObject[] found = FindGameObjectsWithTag (tag);
			return found.Length > 0 ? found [0] : null;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }

		public Collider collider { get { return GetComponent<Collider> (); } }

		public Renderer renderer { get { return GetComponent<Renderer> (); } }

		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		public GUIText guiText { get { return GetComponent<GUIText> (); } }
	}

	// Delivers a message to every behaviour of an object that has a method of that name.
	static class Messages
	{
		static Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo> ();

		internal static MethodInfo Find (Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (cache.TryGetValue (key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters ().Length <= 1 && !m.IsGenericMethod) {
						found = m;
						break;
					}
			cache [key] = found;
			return found;
		}

		internal static object Invoke (Component target, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters ();
			object[] args = ps.Length == 0 ? null : new object[] { value };
			try {
				object result = m.Invoke (target, args);
				MonoBehaviour mb = target as MonoBehaviour;
				if (result is System.Collections.IEnumerator && mb != null)
					return mb.StartCoroutine ((System.Collections.IEnumerator)result);
				return result;
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
				return null;
			} catch (ArgumentException e) {
				Debug.LogException (e);
				return null;
			}
		}

		internal static bool Send (GameObject go, string name, object value, bool includeDisabled)
		{
			if (!go.activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || (!includeDisabled && !mb.enabled))
					continue;
				MethodInfo m = Find (c.GetType (), name);
				if (m == null)
					continue;
				received = true;
				Invoke (c, m, value);
			}
			return received;
		}
	}
}
