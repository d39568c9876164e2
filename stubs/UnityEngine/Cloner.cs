// Stand-in for the Unity engine: Instantiate's deep copy of an object tree with its components,
// remapping references inside the copied tree, as Unity's serialization copies them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject;
			Component sourceComponent = original as Component;
			if (sourceComponent != null)
				source = sourceComponent.gameObject;
			// Any other Object, such as a clip or material, comes back as the original itself,
			// unlike Unity, which returns a new copy of it.
			if (source == null)
				return original;
			Dictionary<object, object> map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			List<(Component, Component)> pairs = new List<(Component, Component)> ();
			GameObject copy = CopyTree (source, null, map, pairs);
			copy.name = source.name + "(Clone)";
			foreach ((Component from, Component to) in pairs)
				CopyFields (from, to, from.GetType (), map, 0);
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			List<Component> created = new List<Component> ();
			foreach ((Component from, Component to) in pairs)
				created.Add (to);
			Engine.Wake (created);
			return sourceComponent != null ? (Object)map [sourceComponent] : copy;
		}

		static GameObject CopyTree (GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject copy = new GameObject (source.name);
			copy.tag = source.tag;
			copy.activeFlag = source.activeFlag;
			map [source] = copy;
			foreach (Component c in source.components) {
				if (c.destroyed)
					continue;
				Component to = c is Transform ? copy.transform : copy.AddComponentInternal ((Component)Activator.CreateInstance (c.GetType ()));
				if (c is Behaviour)
					((Behaviour)to).SetEnabledSilently (((Behaviour)c).enabled);
				map [c] = to;
				pairs.Add ((c, to));
			}
			if (parent != null) {
				Transform t = copy.transform;
				t.parent = parent;
			}
			foreach (Transform child in source.transform.children.ToArray ())
				CopyTree (child.gameObject, copy.transform, map, pairs);
			return copy;
		}

		static void CopyFields (object from, object to, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsDefined (typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral)
						continue;
					bool serialized = t.Assembly == engine || f.IsPublic || f.IsDefined (typeof(SerializeField), false);
					if (!serialized || f.IsDefined (typeof(CompilerGeneratedAttribute), false) && t.Assembly != engine)
						continue;
					object value = f.GetValue (from);
					object copied;
					if (CopyValue (value, f.FieldType, t.Assembly == engine, map, depth, out copied))
						f.SetValue (to, copied);
				}
		}

		static bool CopyValue (object value, Type declared, bool engineOwned, Dictionary<object, object> map, int depth, out object copied)
		{
			copied = value;
			if (value == null)
				return true;
			Type type = value.GetType ();
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
				return true;
			Object o = value as Object;
			if (o != null) {
				object mapped;
				if (map.TryGetValue (o, out mapped))
					copied = mapped;
				return true;
			}
			if (depth > 8)
				return engineOwned;
			if (type.IsArray) {
				Array source = (Array)value;
				Array array = Array.CreateInstance (type.GetElementType (), source.Length);
				for (int i = 0; i < source.Length; i++) {
					object element;
					CopyValue (source.GetValue (i), type.GetElementType (), engineOwned, map, depth + 1, out element);
					array.SetValue (element, i);
				}
				copied = array;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition () == typeof(List<>)) {
				IList source = (IList)value;
				IList list = (IList)Activator.CreateInstance (type);
				foreach (object item in source) {
					object element;
					CopyValue (item, type.GetGenericArguments () [0], engineOwned, map, depth + 1, out element);
					list.Add (element);
				}
				copied = list;
				return true;
			}
			if (type.IsValueType)
				return true;
			if (type.IsDefined (typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom (type) && !typeof(IEnumerable).IsAssignableFrom (type)) {
				object instance = type.GetConstructor (Type.EmptyTypes) != null ? Activator.CreateInstance (type) : RuntimeHelpers.GetUninitializedObject (type);
				CopyFields (value, instance, type, map, depth + 1);
				copied = instance;
				return true;
			}
			// Unity does not serialize other references: the copy keeps its own, unless the engine owns the field.
			return engineOwned;
		}
	}

	// Marks a private field that Instantiate copies, as Unity serializes it.
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
