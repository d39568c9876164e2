// Stand-in for the Unity engine: QualitySettings and RenderSettings as plain state.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level = 3;

		public static int GetQualityLevel ()
		{
			return level;
		}

		public static void SetQualityLevel (int index)
		{
			level = Mathf.Clamp (index, 0, names.Length - 1);
		}
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = new Color (0.5f, 0.5f, 0.5f, 1f);
	}
}
