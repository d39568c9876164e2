// Stand-in for the Unity engine: the base of every engine object, with Unity's null semantics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";
		static int nextInstanceID = 1;
		[NonSerialized] int instanceID = nextInstanceID++;

		/// <summary>
		/// Readable after Destroy here; Unity throws a MissingReferenceException when a destroyed
		/// object's name is read.
		/// </summary>
		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull (Object o)
		{
			return ReferenceEquals (o, null) || o.destroyed;
		}

		public static implicit operator bool (Object o)
		{
			return !IsNull (o);
		}

		public static bool operator == (Object a, Object b)
		{
			bool aNull = IsNull (a), bNull = IsNull (b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object other)
		{
			Object o = other as Object;
			if (ReferenceEquals (other, null) || !ReferenceEquals (o, null))
				return this == o;
			return false;
		}

		public override int GetHashCode ()
		{
			return instanceID;
		}

		public static Object Instantiate (Object original)
		{
			return Cloner.Clone (original, null, null);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone (original, position, rotation);
		}

		public static void Destroy (Object obj)
		{
			Destroy (obj, 0);
		}

		public static void Destroy (Object obj, float t)
		{
			if (IsNull (obj))
				return;
			Engine.QueueDestroy (obj, t);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> found = new List<Object> ();
			foreach (GameObject go in Engine.LiveObjects ()) {
				if (!go.activeInHierarchy)
					continue;
				if (type.IsAssignableFrom (typeof(GameObject)))
					found.Add (go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType (c) && !c.destroyed)
						found.Add (c);
			}
			Type elementType = typeof(Object).IsAssignableFrom (type) ? type : typeof(Object);
			Array result = Array.CreateInstance (elementType, found.Count);
			for (int i = 0; i < found.Count; i++)
				result.SetValue (found [i], i);
			return (Object[])result;
		}
	}
}
