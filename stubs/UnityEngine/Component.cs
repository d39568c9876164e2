// Stand-in for the Unity engine: components, behaviours and MonoBehaviour with coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		[NonSerialized] internal bool awoken;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner == null ? null : owner.transform; } }

		public override string name
		{
			get { return owner == null ? base.name : owner.name; }
			set { if (owner != null) owner.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public T GetComponent<T> () where T : Component { return owner.GetComponent<T> (); }

		public T[] GetComponents<T> () where T : Component { return owner.GetComponents<T> (); }

		public T GetComponentInChildren<T> () where T : Component { return owner.GetComponentInChildren<T> (); }

		public T[] GetComponentsInChildren<T> (bool includeInactive = false) where T : Component { return owner.GetComponentsInChildren<T> (includeInactive); }

		public Rigidbody rigidbody { get { return owner.rigidbody; } }

		public Collider collider { get { return owner.collider; } }

		public Renderer renderer { get { return owner.renderer; } }

		public AudioSource audio { get { return owner.audio; } }

		public GUIText guiText { get { return owner.guiText; } }
	}

	public class Behaviour : Component
	{
		[NonSerialized] bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				Engine.EnabledChanged (this);
			}
		}

		// Copies the flag without callbacks, as a prefab copy carries it.
		internal void SetEnabledSilently (bool value)
		{
			enabledFlag = value;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			// The routine's first step runs here even when the object is inactive, where Unity
			// logs an error and starts nothing; later steps stop once the object is inactive.
			return Engine.StartCoroutine (this, routine, null);
		}

		public Coroutine StartCoroutine (string methodName, object value = null)
		{
			System.Reflection.MethodInfo m = Messages.Find (GetType (), methodName);
			if (m == null) {
				Debug.LogError ("no method " + methodName + " to run as a coroutine");
				return null;
			}
			object[] args = m.GetParameters ().Length == 0 ? null : new object[] { value };
			return Engine.StartCoroutine (this, (IEnumerator)m.Invoke (this, args), methodName);
		}

		public void StopCoroutine (string methodName)
		{
			Engine.StopCoroutines (this, methodName);
		}

		public void Invoke (string methodName, float time)
		{
			Engine.AddInvoke (this, methodName, time, -1);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Engine.AddInvoke (this, methodName, time, repeatRate);
		}

		public void CancelInvoke (string methodName)
		{
			Engine.CancelInvoke (this, methodName);
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal float resumeTime;
		internal int resumeFrame;
		internal bool atEndOfFrame;
		internal Coroutine waitingFor;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
