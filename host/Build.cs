// The start's tools for building scenes and prefabs from plain objects.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class Build
	{
		/// <summary>
		/// The game's own assembly, which bounds the reflection in Fill and Make: the base-type
		/// walk stops at the first type outside it, and only components of game types are filled in
		/// turn.
		/// </summary>
		static readonly Assembly game = typeof(GameManager).Assembly;

		/// <summary>
		/// Passing false to SetParent keeps the new object's local transform at identity under the
		/// parent. A null parent leaves the object at the scene root, and a null tag leaves the
		/// default tag.
		/// </summary>
		public static GameObject Object (string name, Transform parent = null, string tag = null)
		{
			GameObject go = new GameObject (name);
			if (parent != null)
				go.transform.SetParent (parent, false);
			if (tag != null)
				go.tag = tag;
			return go;
		}

		public static GameObject Object (string name, Transform parent, Vector3 localPosition)
		{
			GameObject go = Object (name, parent);
			go.transform.localPosition = localPosition;
			return go;
		}

		/// <summary>
		/// Each helper below starts from this: a new object of the given name under parent,
		/// carrying one new component T.
		/// </summary>
		public static T Child<T> (Transform parent, string name) where T : Component
		{
			return Object (name, parent).AddComponent<T> ();
		}

		public static UILabel Label (Transform parent, string name, string text = "")
		{
			UILabel label = Child<UILabel> (parent, name);
			label.text = text;
			return label;
		}

		public static UIButtonMessage Button (Transform parent, string name, GameObject target, string functionName)
		{
			UIButtonMessage button = Child<UIButtonMessage> (parent, name);
			button.target = target;
			button.functionName = functionName;
			return button;
		}

		// A hidden panel that fades in when the game shows it, then sends function to receiver.
		public static UIPanel Fader (Transform parent, string name, GameObject receiver, string function)
		{
			UIPanel panel = Child<UIPanel> (parent, name);
			// With alpha 0 and the object inactive, nothing shows. Once the object is activated,
			// the tween raises alpha from 0 to 1 over 0.5 seconds and then calls function on
			// receiver.
			panel.alpha = 0;
			TweenAlpha fade = panel.gameObject.AddComponent<TweenAlpha> ();
			fade.from = 0;
			fade.to = 1;
			fade.duration = 0.5f;
			fade.eventReceiver = receiver;
			fade.callWhenFinished = function;
			panel.gameObject.SetActive (false);
			return panel;
		}

		public static BoxCollider Box (GameObject go, Vector3 size, bool trigger = false)
		{
			BoxCollider box = go.AddComponent<BoxCollider> ();
			box.size = size;
			box.isTrigger = trigger;
			return box;
		}

		// Fills every unassigned reference field of a game component with a new child named after
		// the field (with a component of the field's type), and the children's own fields in turn.
		public static T Fill<T> (T component, int depth = 2) where T : Component
		{
			// Starting at the runtime type and stepping through base types, DeclaredOnly visits
			// each public instance field once, at the level that declares it.
			for (Type t = component.GetType (); t != null && t.Assembly == game; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					// A field is kept if it holds a value, unless that value is a
					// UnityEngine.Object that converts to false. Such a field is filled like an
					// empty one.
					if (f.GetValue (component) != null && !(f.GetValue (component) is UnityEngine.Object && !(UnityEngine.Object)f.GetValue (component)))
						continue;
					// When Make returns null, for example for a string or an array type, the field
					// keeps its current value.
					object value = Make (f.FieldType, f.Name, component.transform, depth);
					if (value != null)
						f.SetValue (component, value);
				}
			return component;
		}

		static object Make (Type type, string name, Transform parent, int depth)
		{
			// For example, a Transform field named lights becomes a new child object lights under
			// the component's transform, and the field receives that child's transform.
			if (type == typeof(GameObject))
				return Object (name, parent);
			if (type == typeof(Transform))
				return Object (name, parent).transform;
			if (type == typeof(AudioClip))
				return AudioClip.Create (name, 1);
			if (type == typeof(Material))
				return new Material ((Shader)null) { name = name };
			// Abstract component types are skipped and yield null.
			if (typeof(Component).IsAssignableFrom (type) && !type.IsAbstract) {
				Component c = Object (name, parent).AddComponent (type);
				// Depth limits the nesting. Fill at depth 2 creates children and fills them at
				// depth 1. Those create grandchildren and fill them at depth 0. The objects made
				// at depth 0 are created, but their own fields stay unassigned.
				if (depth > 0 && type.Assembly == game)
					Fill (c, depth - 1);
				return c;
			}
			return null;
		}
	}
}
