// Stand-in for the AdColony SDK: rewarded videos are never available, so no reward is ever paid.
using UnityEngine;

public static class AdColony
{
	public delegate void VideoFinishedDelegate ();
	public delegate void V4VCResultDelegate (bool success, string name, int amount);

	// Kept but never called: no video ever plays.
	public static VideoFinishedDelegate OnVideoFinished;
	public static V4VCResultDelegate OnV4VCResult;

	public static bool IsV4VCAvailable (string zoneID)
	{
		return false;
	}

	public static int GetV4VCAmount ()
	{
		return 0;
	}

	public static int GetV4VCAmount (string zoneID)
	{
		return 0;
	}

	public static bool OfferV4VC (bool postPopup, string zoneID)
	{
		Debug.Log ("AdColony: no video to offer in zone '" + zoneID + "'");
		return false;
	}

	public static bool ShowV4VC (bool postPopup, string zoneID)
	{
		Debug.Log ("AdColony: no video to show in zone '" + zoneID + "'");
		return false;
	}
}
