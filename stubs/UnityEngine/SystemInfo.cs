// Stand-in for the Unity engine: SystemInfo, plain values describing this machine (no graphics device).
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceName { get; set; } = Environment.MachineName;
		public static string deviceModel { get; set; } = ReadModel ();
		public static int systemMemorySize { get; set; } = (int)(GC.GetGCMemoryInfo ().TotalAvailableMemoryBytes / (1024 * 1024));
		public static int graphicsMemorySize { get; set; }
		public static int graphicsPixelFillrate { get; set; } = -1;

		static string ReadModel ()
		{
			try {
				return File.ReadAllText ("/sys/devices/virtual/dmi/id/product_name").Trim ();
			} catch (Exception) {
				return "PC";
			}
		}
	}
}
