/*
 * Builds and runs a panel of one-time reward rows, each with an action button. Opening the panel
 * rebuilds the rows from scratch unless they are already built; which rows appear depends on the
 * platform checks. A button press sends its handler name to this object; the handler logs an
 * analytics event and calls GetFreeCredits, which may open a link and, on first use per row ID,
 * stores a claimed flag in PlayerPrefs. Five seconds later the coroutine rebuilds the list so the
 * row shows as done, then grants and saves the cash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FreeCreditsGUI : MonoBehaviour
{
	/// <summary>
	/// Static handle set in Awake, so other code reaches the most recently woken instance.
	/// </summary>
	public static FreeCreditsGUI SP;
	
	public GameObject freeCreditsPanel;
	public GameObject freeCreditsEntry;
	public Transform freeCreditsAnchor;
	/// <summary>
	/// Guards the rebuild; DelayedReward clears it so the next rebuild shows updated claim states.
	/// </summary>
	private bool didFreeCredits = false;
	
	private int reward_Youtube = 1000;
	private int reward_Twitter = 1000;
	private int reward_Facebook = 1000;
	private int reward_Ad = 100;

	void Awake()
	{
		SP = this;
	}
	
	public void OpenFreeCredits()
	{
		freeCreditsPanel.SetActive(true);
                
		SetFreeCredits();
	}

	public void CloseFreeCredits()
	{
		freeCreditsPanel.SetActive(false);

		if (Application.loadedLevel == 1)
		{
			MainMenu.SP.popUpState = PopUpState.None;
		}
	}
	
	/// <summary>
	/// Creates one row under the anchor. A row is shown as claimed when PlayerPrefs key
	/// "freeRew"+ID is 1; it then shows the done text and a color-tagged title instead of
	/// "+reward". Rows stack by index: y = -0.0797 - 164.18*i, so i = 2 gives about -328.45.
	/// </summary>
	public void SetFreeCredits(string ID, int reward, string text, string action, string icon, string function, int i, GameObject target)
	{
		bool hasReward = PlayerPrefs.GetInt("freeRew"+ID, 0) == 1;
				
		GameObject freeCredit = (GameObject)Instantiate(freeCreditsEntry);
		freeCredit.transform.parent = freeCreditsAnchor;
		freeCredit.transform.localScale = new Vector3(1f, 1f, 1f);
		freeCredit.transform.localPosition = new Vector3(-158.4962f, -0.07965088f + ((-164.1846f) * i), -342.708f);
		freeCredit.transform.Find("action").GetComponent<UILabel>().text = action;
		freeCredit.transform.Find("cashreward").GetComponent<UILabel>().text = hasReward ? "\n" + Language.Get("CREDITS_DONE", "MainMenu") : "\n+" + reward.ToString("N0");
		freeCredit.transform.Find("title").GetComponent<UILabel>().text = (hasReward ? "[00FF00]" : string.Empty) + text + "\n";
		freeCredit.transform.Find("button").GetComponent<UIButtonMessage>().functionName = function;
		freeCredit.transform.Find("button").GetComponent<UIButtonMessage>().target = target;
		freeCredit.transform.Find("icon").GetComponent<UISprite>().spriteName = icon;
	}
	
	private void SetFreeCredits()
	{
		if (didFreeCredits == false)
		{
			int freeIndex = 0;

			//kill all the old anchor children
			if (freeCreditsAnchor.childCount > 0)
			{
				List<GameObject> destroyChildren = new List<GameObject>();
				foreach(Transform anchorChild in freeCreditsAnchor)
				{
					destroyChildren.Add(anchorChild.gameObject);
				}
				
				for (int i = destroyChildren.Count-1; i >= 0; i--)
				{
					Destroy(destroyChildren[i]);
				}
			}

			// freeIndex is only advanced for rows actually added, so skipped rows leave no gaps.
			if(GameUtils.IsMobile())
			{
				//free VIDEO ad - Mobile only
				if(MINEVELAdcolony.SP.HaveVideo())
				{
                    SetFreeCredits("0", MINEVELAdcolony.SP.GetRewardAmount(), Language.Get("MAINMENU_FREECREDITS_WATCHVIDEO","MainMenu"), Language.Get("MAINMENU_FREECREDITS_WATCH", "MainMenu"), "videoAd_icon", "OnPress_WatchVideoAd", freeIndex++, this.gameObject);
				}            	

				//free ad - Mobile only
				SetFreeCredits("1", reward_Ad, Language.Get("MAINMENU_FREECREDITS_WATCHAD","MainMenu"), Language.Get("MAINMENU_FREECREDITS_WATCH", "MainMenu"), "Ad_icon", "OnPress_WatchAd", freeIndex++, this.gameObject);		
			}
			
			SetFreeCredits("2", reward_Facebook, Language.Get("MAINMENU_FREECREDITS_FB_MINEVEL","MainMenu"), Language.Get("MAINMENU_FREECREDITS_LIKE", "MainMenu"), "fb_icon", "OnPress_WatchLikeMINEVEL", freeIndex++, this.gameObject);

			// Rows with IDs 3 and 6 appear only when the build is not standalone.
			if (GameUtils.IsStandalone() == false)
			{
				SetFreeCredits("3", reward_Facebook, Language.Get("MAINMENU_FREECREDITS_FB_EVTENIX","MainMenu"), Language.Get("MAINMENU_FREECREDITS_LIKE", "MainMenu"), "fb_icon", "OnPress_WatchLikeEVTENIX", freeIndex++, this.gameObject);
			}

			//free tweet
			SetFreeCredits("4", reward_Twitter, Language.Get("MAINMENU_FREECREDITS_TWTR_MINEVEL","MainMenu"), Language.Get("MAINMENU_FREECREDITS_FOLLOW", "MainMenu"), "twitter_icon", "OnPress_WatchFollowMINEVEL", freeIndex++, this.gameObject);

			//subscribe to youtube user
			SetFreeCredits("5", reward_Youtube, Language.Get("MAINMENU_FREECREDITS_YOUTUBE_MINEVEL","MainMenu"), Language.Get("MAINMENU_FREECREDITS_SUBSCRIBE", "MainMenu"), "youtube_icon", "OnPress_WatchSubscribeMINEVEL", freeIndex++, this.gameObject);

			if (GameUtils.IsStandalone() == false)
			{
				SetFreeCredits("6", reward_Youtube, Language.Get("MAINMENU_FREECREDITS_YOUTUBE_EVTENIX","MainMenu"), Language.Get("MAINMENU_FREECREDITS_SUBSCRIBE", "MainMenu"), "youtube_icon", "OnPress_WatchSubscribeEVTENIX", freeIndex++, this.gameObject);
			}

			didFreeCredits = true;
		}
	}
	
	/// <summary>
	/// Each handler passes the same ID its row was built with, so the claimed flag matches the row.
	/// </summary>
	private void OnPress_WatchSubscribeEVTENIX()
	{
		MINEVELAnalyticsLayer.TrackEvent("game.freecreditssocial", "socialcategory", "youtubeEVTENIX");
		GetFreeCredits("6", "http://video.example/publisher", reward_Youtube);
	}

	private void OnPress_WatchSubscribeMINEVEL()
	{
		MINEVELAnalyticsLayer.TrackEvent("game.freecreditssocial", "socialcategory", "youtubeMINEVEL");
		GetFreeCredits("5", "http://video.example/studio", reward_Youtube);
	}
	
	private void OnPress_WatchFollowMINEVEL()
	{
		MINEVELAnalyticsLayer.TrackEvent("game.freecreditssocial", "socialcategory", "twitterMINEVEL");
		GetFreeCredits("4", "https://social.example/studio", reward_Twitter);
	}
	
	private void OnPress_WatchLikeEVTENIX()
	{
		MINEVELAnalyticsLayer.TrackEvent("game.freecreditssocial", "socialcategory", "facebookEVTENIX");
		GetFreeCredits("3", "https://friends.example/publisher", reward_Facebook);
	}
	
	private void OnPress_WatchLikeMINEVEL()
	{
		MINEVELAnalyticsLayer.TrackEvent("game.freecreditssocial", "socialcategory", "facebookMINEVEL");
		GetFreeCredits("2", "https://friends.example/studio", reward_Facebook);
	}

	private void OnPress_WatchAd()
	{
		MINEVELAnalyticsLayer.TrackEvent("game.freecreditssocial", "socialcategory", "watchadforfreecredits");
		// The "NotAnUrl" value tells GetFreeCredits to open no link.
		GetFreeCredits("1", "NotAnUrl", reward_Ad);
        M2HSPIL.ShowChartboost();
	}

	private void OnPress_WatchVideoAd()
	{
		// Marks no row as claimed and starts no delayed reward here.
		MINEVELAnalyticsLayer.TrackEvent("game.freecreditssocial", "socialcategory", "adcolony");
		MINEVELAdcolony.SP.StartVideo();
	}
	
	/// <summary>
	/// The link opens on every press, but the reward is granted only once per ID: the flag is set
	/// before the delay, so repeated presses add nothing.
	/// </summary>
	private void GetFreeCredits(string ID, string url, int reward)
	{
        if (url != "NotAnUrl")
        {
		    GameUtils.OpenURL(url);
        }
			
		if(PlayerPrefs.GetInt("freeRew" + ID, 0) == 0)
		{
			PlayerPrefs.SetInt("freeRew" + ID, 1);
			this.StartCoroutine(DelayedReward(reward));
		}
	}
	
	/// <summary>
	/// The rebuild runs before the cash is given, so the row already shows as done.
	/// </summary>
	private IEnumerator DelayedReward(int reward)
    {
        yield return new WaitForSeconds(5.0f);
		didFreeCredits = false;
		SetFreeCredits();
        PlayerManager.SP.GiveCash(reward, true);
        PlayerManager.SP.SaveInfo();
    }
}
