// Stand-in for the Unity engine: the transform hierarchy, which keeps the world pose when reparented.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform> ();

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform newParent, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3 (Div (scale.x, parentScale.x), Div (scale.y, parentScale.y), Div (scale.z, parentScale.z));
			}
			bool isActive = gameObject.activeInHierarchy;
			if (wasActive != isActive)
				Engine.ActivationChanged (gameObject, isActive);
		}

		static float Div (float a, float b)
		{
			return b == 0 ? 0 : a / b;
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		/// <summary>
		/// The stub multiplies local scales axis by axis and ignores rotations between levels,
		/// while Unity derives this from the world matrix, so the two differ under a rotated parent
		/// with non-uniform scale.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				for (Transform t = parentTransform; t != null; t = t.parentTransform)
					s = Vector3.Scale (s, t.localScale);
				return s;
			}
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation (value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null)
					t = t.parentTransform;
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get { return Matrix4x4.TRS (position, rotation, lossyScale); }
		}

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale (localScale, p);
			return parentTransform == null ? local : parentTransform.TransformPoint (local);
		}

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint (p);
			Vector3 v = Quaternion.Inverse (localRotation) * (inParent - localPosition);
			return new Vector3 (Div (v.x, localScale.x), Div (v.y, localScale.y), Div (v.z, localScale.z));
		}

		public Vector3 TransformDirection (Vector3 d)
		{
			return rotation * d;
		}

		public Vector3 InverseTransformDirection (Vector3 d)
		{
			return Quaternion.Inverse (rotation) * d;
		}

		public void Rotate (Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler (eulerAngles);
		}

		public void Rotate (float x, float y, float z)
		{
			Rotate (new Vector3 (x, y, z));
		}

		public void LookAt (Vector3 worldPosition)
		{
			LookAt (worldPosition, Vector3.up);
		}

		public void LookAt (Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0)
				rotation = Quaternion.LookRotation (dir, worldUp);
		}

		public Transform Find (string name)
		{
			Transform current = this;
			foreach (string part in name.Split ('/')) {
				Transform next = null;
				foreach (Transform child in current.children)
					if (child.gameObject.name == part && !child.destroyed) {
						next = child;
						break;
					}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild (string name)
		{
			return Find (name);
		}

		/// <summary>
		/// An out-of-range index throws the List's ArgumentOutOfRangeException here, while Unity
		/// throws a UnityException for a child out of bounds.
		/// </summary>
		public Transform GetChild (int index)
		{
			return children [index];
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToArray ().GetEnumerator ();
		}
	}
}
