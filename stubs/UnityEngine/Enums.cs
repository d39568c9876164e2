// Stand-in for the Unity engine: platform, log, touch and network enums, and the Touch struct.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WiiPlayer = 6,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		PS3 = 9,
		XBOX360 = 10,
		Android = 11,
		NaCl = 12,
		LinuxPlayer = 13,
		FlashPlayer = 15,
		MetroPlayerX86 = 18,
		MetroPlayerX64 = 19,
		MetroPlayerARM = 20,
		WP8Player = 21,
		BB10Player = 22,
		BlackBerryPlayer = 22,
		TizenPlayer = 23,
		PSP2 = 24,
		PS4 = 25,
		PSMPlayer = 26,
		XboxOne = 27,
		SamsungTVPlayer = 28,
		WiiU = 30
	}

	public enum LogType
	{
		Error = 0,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	/// <summary>
	/// Unity also has Moved, Ended and Canceled, with Moved ahead of Stationary, so Stationary's
	/// number differs here.
	/// </summary>
	public enum TouchPhase
	{
		Began,
		Stationary
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum NetworkReachability
	{
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}
}
