// Stand-in for the Unity engine: Camera, a perspective projection from its transform.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		// The first enabled, active camera tagged MainCamera, or null.
		public static Camera main
		{
			get
			{
				foreach (Camera c in (Camera[])Object.FindObjectsOfType (typeof(Camera)))
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		float tanHalfFov { get { return Mathf.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// x and y from 0 to 1 across the view, z the distance in front of the camera.
		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			Vector3 p = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			float h = p.z * tanHalfFov;
			return new Vector3 (0.5f + 0.5f * p.x / (h * aspect), 0.5f + 0.5f * p.y / h, p.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 v = WorldToViewportPoint (position);
			return new Vector3 (v.x * Screen.width, v.y * Screen.height, v.z);
		}

		// The ray from the near plane through the pixel.
		public Ray ScreenPointToRay (Vector3 position)
		{
			float t = tanHalfFov;
			Vector3 local = new Vector3 ((position.x / Screen.width * 2f - 1f) * t * aspect, (position.y / Screen.height * 2f - 1f) * t, 1f);
			Vector3 dir = transform.rotation * local;
			return new Ray (transform.position + dir * nearClipPlane, dir);
		}
	}
}
