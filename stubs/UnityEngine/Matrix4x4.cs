// Stand-in for the Unity engine: Matrix4x4, a 4x4 transform matrix (mRC = row R, column C); only
// the identity and TRS, which the gizmo matrix takes.

namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m10, m20;
		public float m01, m11, m21;
		public float m02, m12, m22;
		public float m03, m13, m23, m33;

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = m.m11 = m.m22 = m.m33 = 1f;
				return m;
			}
		}

		/// <summary>Translation * rotation * scale.</summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 r = q * new Vector3(s.x, 0f, 0f);
			Vector3 u = q * new Vector3(0f, s.y, 0f);
			Vector3 f = q * new Vector3(0f, 0f, s.z);
			Matrix4x4 m = new Matrix4x4();
			m.m00 = r.x; m.m10 = r.y; m.m20 = r.z;
			m.m01 = u.x; m.m11 = u.y; m.m21 = u.z;
			m.m02 = f.x; m.m12 = f.y; m.m22 = f.z;
			m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}
	}
}
