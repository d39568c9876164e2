// Stand-in for the Unity engine: Rect, Bounds and Ray
namespace UnityEngine
{
	/// <summary>A 2D rectangle from (x, y) with width and height.</summary>
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float left, float top, float width, float height)
		{
			x = left;
			y = top;
			this.width = width;
			this.height = height;
		}

		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
	}

	/// <summary>An axis-aligned box given by its center and half size (extents).</summary>
	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 center { get; set; }
		public Vector3 extents { get; set; }
		public Vector3 size { get { return extents * 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			extents = (max - min) * 0.5f;
			center = min + extents;
		}

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public bool Intersects(Bounds bounds)
		{
			Vector3 lo = min, hi = max, olo = bounds.min, ohi = bounds.max;
			return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
		}

		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}
	}

	/// <summary>A half line; the direction is kept normalized.</summary>
	public struct Ray
	{
		Vector3 dir;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			dir = direction.normalized;
		}

		public Vector3 origin { get; set; }
		public Vector3 direction { get { return dir; } }
	}
}
