// Stand-in for the Spil SDK: the listener interfaces and SpilUnity; no ad is ever shown or reported loaded,
// so no listener callback is ever made and the interfaces hold none.
using UnityEngine;

namespace Spil
{
	public interface SpilAppSettingsListener
	{
	}

	public interface SpilAdsListener
	{
	}

	public interface SpilABTestListener
	{
	}

	public interface SpilTrackingExtendedListener
	{
	}

	public interface SpilInGameAdsListener
	{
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
