// Stand-in for the Photon multiplayer client: cloud regions and the remembered region choice
using System;
using UnityEngine;

public enum CloudServerRegion
{
	EU,
	US,
	Asia,
	Japan
}

public static class PingCloudRegions
{
	const string PrefsKey = "PUNCloudBestRegion";
	static bool loaded;
	static CloudServerRegion region = CloudServerRegion.US;

	// No region can be pinged here, so the choice is the one remembered by OverrideRegion, else US.
	public static CloudServerRegion closestRegion
	{
		get
		{
			if (!loaded)
			{
				loaded = true;
				CloudServerRegion saved;
				if (Enum.TryParse(PlayerPrefs.GetString(PrefsKey, string.Empty), out saved))
					region = saved;
			}
			return region;
		}
		set
		{
			loaded = true;
			region = value;
		}
	}

	public static void OverrideRegion(CloudServerRegion newRegion)
	{
		PlayerPrefs.SetString(PrefsKey, newRegion.ToString());
	}
}
