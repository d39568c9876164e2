using UnityEngine;

/// <summary>
/// Which edition of the game this build is. This build is the plain one: none of them.
/// </summary>
public class BuildSettings
{
	public bool winterEdition;
	public bool googlePlay;
	public bool amazon;
	public bool ouya;

	public bool IsGooglePlay()
	{
		return googlePlay;
	}

	public bool IsAmazon()
	{
		return amazon;
	}

	public bool IsOuya()
	{
		return ouya;
	}
}

/// <summary>
/// Platform checks, levels from XP counters, car helpers and other small shared functions.
/// </summary>
public static class GameUtils
{
	public const string gameVersion = "1.0";
	public const int maxLevel = 10;

	public static BuildSettings buildSettings = new BuildSettings();

	/// <summary>
	/// The scene loaded before the current one (a reload of the same scene does not count), kept
	/// by LevelHistory on the persistent object. The garage goes back to it.
	/// </summary>
	public static int lastLevelLoaded = 1;

	/// <summary>
	/// -1 unknown, 0 no, 1 yes. MainMenu stores its frame rate verdict in PlayerPrefs "IsLowEnd".
	/// </summary>
	public static int isLowEnd = -1;

	public static bool IsMobile()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android
			|| Application.platform == RuntimePlatform.WP8Player || Application.platform == RuntimePlatform.BB10Player;
	}

	public static bool IsWeb()
	{
		return Application.isWebPlayer;
	}

	/// <summary>
	/// Desktop players; the editor is not one (callers test Application.isEditor beside it).
	/// </summary>
	public static bool IsStandalone()
	{
		return Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer
			|| Application.platform == RuntimePlatform.LinuxPlayer;
	}

	public static bool HasKeyboard()
	{
		return !IsMobile();
	}

	/// <summary>
	/// Cash is sold where M2HIAP can buy credits.
	/// </summary>
	public static bool HasShop()
	{
		return M2HIAP.canBuyCredits;
	}

	/// <summary>
	/// Until MainMenu has measured the frame rate, a mobile device with less than 1 GB of memory
	/// counts as low end; desktops and web players never do.
	/// </summary>
	public static bool IsLowEndDevice()
	{
		if (isLowEnd == -1)
			isLowEnd = PlayerPrefs.GetInt("IsLowEnd", -1);
		if (isLowEnd == -1)
			isLowEnd = IsMobile() && SystemInfo.systemMemorySize < 1024 ? 1 : 0;
		return isLowEnd == 1;
	}

	/// <summary>
	/// Scenes 0 to 2 are the preloader, main menu and garage; the game levels follow.
	/// </summary>
	public static bool AreWeInGame()
	{
		return Application.loadedLevel >= 3;
	}

	public static void OpenURL(string url)
	{
		Application.OpenURL(url);
	}

	public static void PUNConnect()
	{
		if (PlayerManager.SP != null)
			PhotonNetwork.playerName = PlayerManager.SP.playerName;
		// The server settings take the region of PingCloudRegions: the one picked in the options,
		// else the closest.
		PhotonNetwork.ConnectUsingSettings(gameVersion);
	}

	/// <summary>
	/// On Android, at the tenth main menu visit, asks once to rate the game in its store.
	/// </summary>
	public static void AskForReview()
	{
		if (Application.platform != RuntimePlatform.Android || PlayerPrefs.GetInt("AskedForReview", 0) == 1 || GUIUtils.SP == null)
			return;
		int visits = PlayerPrefs.GetInt("ReviewVisits", 0) + 1;
		PlayerPrefs.SetInt("ReviewVisits", visits);
		if (visits < 10)
			return;
		PlayerPrefs.SetInt("AskedForReview", 1);
		GUIUtils.SP.ShowPopupYesNo(Language.Get("REVIEW_TITLE", "MainMenu"), Language.Get("REVIEW_TEXT", "MainMenu"),
			Language.Get("REVIEW_YES", "MainMenu"), Language.Get("REVIEW_NO", "MainMenu"), delegate(bool yes)
			{
				if (yes)
					OpenURL(SocialManager.GetLinkToThisPlatformDownload());
			});
	}

	/// <summary>
	/// Level 1 at a counter of 0; going up from level L costs xpPerLevel * multiply^(L - 1), up to
	/// level 10. With 500 and 1.14: level 2 at 500, level 3 at 1070.
	/// </summary>
	public static int GetLevelFromCounter(float counter, float xpPerLevel, float multiply)
	{
		int level = 1;
		float needed = 0;
		float cost = xpPerLevel;
		while (level < maxLevel && counter >= needed + cost)
		{
			needed += cost;
			cost *= multiply;
			level++;
		}
		return level;
	}

	/// <summary>
	/// The counter at which GetLevelFromCounter reaches level 10.
	/// </summary>
	public static float GetXPForMaxLevel(float xpPerLevel, float multiply)
	{
		float needed = 0;
		float cost = xpPerLevel;
		for (int level = 1; level < maxLevel; level++)
		{
			needed += cost;
			cost *= multiply;
		}
		return needed;
	}

	public static float GetXPForMaxLevel()
	{
		return GetXPForMaxLevel(PlayerManager.XPPerLevel, PlayerManager.XPMultiplyPerLevel);
	}

	/// <summary>
	/// The mean of the car's four stat levels over 10: 0.1 for a new car, 1 for a maxed one.
	/// </summary>
	public static float GetCarLevel(CarInfo car)
	{
		float xp = PlayerManager.XPPerLevel;
		float multiply = PlayerManager.XPMultiplyPerLevel;
		int sum = GetLevelFromCounter(car.topSpeedCounter, xp, multiply) + GetLevelFromCounter(car.accelCounter, xp, multiply)
			+ GetLevelFromCounter(car.handlingCounter, xp, multiply) + GetLevelFromCounter(car.boostCounter, xp, multiply);
		return sum / (4f * maxLevel);
	}

	/// <summary>
	/// The level of the selected car.
	/// </summary>
	public static float GetCarLevel()
	{
		return GetCarLevel(PlayerManager.SP.GetCarInfo());
	}

	/// <summary>
	/// The display name from the prefab name: "vehicle_muscle_pimp" gives "Muscle Pimp".
	/// </summary>
	public static string GetVehicleName(int index)
	{
		string name = PlayerManager.SP.carPrefabNames[index];
		if (name.StartsWith("vehicle_"))
			name = name.Substring("vehicle_".Length);
		string[] words = name.Split('_');
		for (int i = 0; i < words.Length; i++)
		{
			if (words[i].Length > 0)
				words[i] = char.ToUpper(words[i][0]) + words[i].Substring(1);
		}
		return string.Join(" ", words);
	}

	/// <summary>
	/// A display copy of car index at the spawn point: it does not drive, fall or score, but keeps
	/// its components (the garage reads VehicleStatsModifier, the horn still sounds in the menu).
	/// </summary>
	public static GameObject SpawnVehicle(int index, Transform spawnPoint)
	{
		Object prefab = Resources.Load(PlayerManager.SP.GetCarResource(index), typeof(GameObject));
		GameObject car = (GameObject)Object.Instantiate(prefab, spawnPoint.position, spawnPoint.rotation);
		if (car.rigidbody != null)
			car.rigidbody.isKinematic = true;
		Behaviour[] drivers = { car.GetComponent<PlayerController>(), car.GetComponent<VehiclePhysics>(), car.GetComponent<VehicleStunting>() };
		foreach (Behaviour driver in drivers)
		{
			if (driver != null)
				driver.enabled = false;
		}
		return car;
	}

	/// <summary>
	/// 75 gives "1:15".
	/// </summary>
	public static string MinSecFormat(int seconds)
	{
		if (seconds < 0)
			seconds = 0;
		return seconds / 60 + ":" + (seconds % 60).ToString("D2");
	}

	/// <summary>
	/// The amount as "$15,000", green when the player can pay it and red when not.
	/// </summary>
	public static string GetColoredMoneyString(int amount)
	{
		return (amount <= PlayerManager.SP.cash ? "[10E31A]" : "[ff4b35]") + "$" + amount.ToString("N0");
	}
}
