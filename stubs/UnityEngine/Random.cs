// Stand-in for the Unity engine: Random, one shared generator reseeded by seed
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int seedValue = Environment.TickCount;
		static System.Random generator = new System.Random(seedValue);

		public static int seed
		{
			get { return seedValue; }
			set
			{
				seedValue = value;
				generator = new System.Random(value);
			}
		}

		/// <summary>0..1, both ends included.</summary>
		public static float value { get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); } }

		/// <summary>min..max, both ends included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// <summary>min..max-1; min when equal; when max is less than min, max+1..min.</summary>
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			if (min < max)
				return (int)(min + (long)(generator.NextDouble() * ((long)max - min)));
			return (int)(min - (long)(generator.NextDouble() * ((long)min - max)));
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = insideUnitSphere;
					if (v.sqrMagnitude > 1e-4f)
						return v.normalized;
				}
			}
		}
	}
}
