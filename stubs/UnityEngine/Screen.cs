// Stand-in for the Unity engine: Screen, a fixed 1920x1080 window with the cursor flags as plain state.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; } = true;
		public static bool lockCursor { get; set; }
	}
}
