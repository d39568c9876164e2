// Stand-in for the Spil SDK: the listener interfaces and SpilUnity; no ad is ever shown or reported loaded.
// The SDK's two callbacks that take a LitJson.JsonData (AppSettingsDidLoad, ABTestSessionDiffReceived) are
// left out of the interfaces, as this assembly does not reference LitJson.
using UnityEngine;

namespace Spil
{
	public interface SpilAppSettingsListener
	{
		void AppSettingsDidFailWithError (string error);
		void AppSettingsDidStartDownload ();
	}

	public interface SpilAdsListener
	{
		void AdDidStart ();
		void AdDidFailToStart (string error);
		void AdWillAppear ();
		void AdDidAppear ();
		void AdDidFailToAppear (string error);
		void AdPopupDidDismiss ();
		void AdMoreGamesWillAppear ();
		void AdMoreGamesDidAppear ();
		void AdMoreGamesDidFailToAppear (string error);
		void AdMoreGamesDidDismiss ();
	}

	public interface SpilABTestListener
	{
		void ABTestSessionDidStart ();
		void ABTestSessionDidEnd ();
	}

	public interface SpilTrackingExtendedListener
	{
		void TrackExtendedDidStart ();
		void TrackExtendedDidStop ();
	}

	public interface SpilInGameAdsListener
	{
		void AdDidLoadIngameAsset (GameObject billboard);
		void AdDidFailIngameAsset (string error);
	}
}

public class SpilUnity : MonoBehaviour
{
	// Nothing is cached, so no interstitial ever becomes available.
	public void AdsCacheNextInterstitial ()
	{
		Debug.Log ("Spil: no interstitial to cache (no ad service here)");
	}

	public void TrackStartGestureScreen (string screen)
	{
		Debug.Log ("Spil: would track screen " + screen);
	}
}
