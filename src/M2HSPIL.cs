/*
 * Receives the Spil SDK callbacks for app settings, ads, A/B tests, tracking and in-game ads,
 * mostly by logging them, and decides when an interstitial may be shown. AdDidStart sets
 * adsStarted, which CheckShowInterstitialAd requires, and asks the static instance to cache the
 * next interstitial. CheckShowInterstitialAd spaces out ads with a timestamp in seconds kept in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class M2HSPIL : MonoBehaviour, Spil.SpilAppSettingsListener, Spil.SpilAdsListener, Spil.SpilABTestListener, Spil.SpilTrackingExtendedListener, Spil.SpilInGameAdsListener
{

	public static SpilUnity instance;
	
	// INIT
	public static M2HSPIL SP;
	void Awake()
	{
		SP = this;
	}
	void Start()
	{
		Debug.Log("starting M2HSPIL initialization");
	}

	public static void ShowChartboost()
    {
    }
	
	public static void ShowMoreGames()
    {
	}
	
	
	/// <summary>
	/// Set only by AdDidStart; until then no interstitial is offered.
	/// </summary>
	bool adsStarted=false;

	/// <summary>
	/// Returns false off mobile, before ads start, during the tutorial, or after any payment. With
	/// no saved stamp it only records the time. Later calls return true and restamp once more than
	/// minMinutesSinceLastAd minutes have passed; 5 means 300 seconds.
	/// </summary>
	public bool CheckShowInterstitialAd( int minMinutesSinceLastAd  )
	{
        if (!GameUtils.IsMobile())
            return false;

        if (!adsStarted)	return false;
		
		if(Tutorial.DoingTutorial())	return false;

		
		if(M2HIAP.hasBoughtAdRemove) //Fix for chartboost shitty asking you if you really want to close
		{
			Debug.Log("No PollChartboost because we bought adremove");
			return false;
		}
			
		long currentTime = System.DateTime.Now.Ticks / 10000000;
		long lastAdTime = long.Parse(PlayerPrefs.GetString("lastChartBoost", "0"));
		if (lastAdTime == 0)	//first time in a session
		{
			PlayerPrefs.SetString("lastChartBoost", currentTime.ToString());
			return false;
		}
		
		if (lastAdTime < currentTime - minMinutesSinceLastAd * 60 )
		{
			
			ShowChartboost();
			PlayerPrefs.SetString("lastChartBoost",currentTime.ToString());

			Debug.Log("MINEVEL: AdsNextInterstitial called");
			return true;
		}
		
		return false;
	}
	
	
	//ADS
	
	public void AppSettingsDidLoad (JsonData data)
    {
		// Just print it out
        Debug.Log("AppSettingsDidLoad:" + data.ToString());
    }

    public void AppSettingsDidFailWithError (string error)
    {
        Debug.LogError(error);
    }

    public void AppSettingsDidStartDownload ()
    {
        Debug.Log("Downloading settings");
    }

    public void AdDidStart ()
    {
        Debug.Log("started adds");
		adsStarted = true;
		MINEVELAnalyticsLayer.TrackEvent("game.started");
		// Uses the static instance, which must already be set when this callback arrives.
		instance.AdsCacheNextInterstitial();
    }

    public void AdDidFailToStart (string error)
    {
        Debug.LogError(error);
    }

    public void AdWillAppear ()
    {
        Debug.Log("will appear");
    }

    public void AdDidAppear ()
    {
        Debug.Log("appeared");
    }

    public void AdDidFailToAppear (string error)
    {
        Debug.LogError("ad fail to load");
    }

    public void AdPopupDidDismiss ()
    {
       Debug.Log("popup was dismissed");
    }

    // More games
    public void AdMoreGamesWillAppear()
    {
       Debug.Log("more games will appear");
    }

    public void AdMoreGamesDidAppear()
    {
		
       Debug.Log("more games appeared");
    }

    public void AdMoreGamesDidFailToAppear(string error)
    {
		Debug.LogError(error);
    }

    public void AdMoreGamesDidDismiss()
    {
       Debug.Log("more games was dismissed");
    }

    // AB test
    public void ABTestSessionDidStart ()
    {
		
        Debug.Log("starting abtest session");
    }

    public void ABTestSessionDidEnd ()
    {

    }

    // Ad assets
    public void AdDidLoadIngameAsset (GameObject billboard)
    {
        Debug.Log("AdDidLoadInGameAsset");
		// Parents the billboard under this object and moves it to the world origin.
		billboard.transform.parent = this.gameObject.transform;
		billboard.transform.position = new Vector3(0, 0, 0);
    }

    public void AdDidFailIngameAsset(string error)
    {
        Debug.Log("ad fail " + error);
    }

    // AB test
    public void ABTestSessionDiffReceived (JsonData diffs)
    {
		
        if (diffs.Count == 0)
        {
            Debug.Log("keep the control version");
            return;
        }
        // Each diff has a uid and a diff map from a name to an object holding new and old strings;
        // these are only logged.
        for (int i = 0, l = diffs.Count; i < l; i++)
        {
            JsonData diff = diffs[i];
            string uid = (string)diff["uid"];
            IDictionary map = (IDictionary)diff["diff"];
            foreach (string n in map.Keys) {
              string newVer = (string)diff["diff"][n]["new"];
              string oldVer = (string)diff["diff"][n]["old"];
              Debug.Log(uid + " " + newVer + " vs " + oldVer);
            }
        }
    }

    // TRACKING
    public void TrackExtendedDidStart ()
    {
        Debug.Log("starting screen");
        instance.TrackStartGestureScreen("main");

    }

    public void TrackExtendedDidStop ()
    {
        Debug.Log("stop screen");
    }

}
