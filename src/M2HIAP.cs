/*
 * Holds the in-app product catalogue and applies purchases. Awake fills products with store ids
 * and their cash amounts, then copies the keys into IAPNames; a key's position there is the
 * product number used everywhere else. BoughtProduct turns a store id into that number, records
 * the payment, grants the cash, then applies boosts or the sabotage by number. Cash and XP boosts
 * keep an end time in seconds in PlayerPrefs, which IsBoostActive checks against the clock and a
 * saved highest-seen time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class M2HIAP : MonoBehaviour {
	
	//Shitty I know
	public static string[] IAPNames = new string[14];//from google play console
	

	public static bool googleAndOUYAIABEnabled = false;
	
	
	/// <summary>
	/// Set by every purchase except the sabotage, so any such purchase also turns off interstitials
	/// and special offers.
	/// </summary>
	public static bool hasBoughtAdRemove{
		get{
			return PlayerPrefs.GetInt("MadeAnyPayment",0) == 1;
		}
	}
	
	/// <summary>
	/// True on the iPhone and macOS player or editor and on Amazon builds. On Google Play or OUYA
	/// builds it is true only while googleAndOUYAIABEnabled is set.
	/// </summary>
	public static bool canBuyCredits{
		get{
			return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor || (GameUtils.buildSettings.IsGooglePlay() && googleAndOUYAIABEnabled) || GameUtils.buildSettings.IsAmazon() || (GameUtils.buildSettings.IsOuya() && googleAndOUYAIABEnabled) || ( GameUtils.buildSettings.IsOuya() && googleAndOUYAIABEnabled);
		}
	}
	
	//Shortcut for numbering on macs
	string SetCase(string key)
	{
		// The macOS player uses suffixed ids: CD2cash1 becomes CD2cash1MAC, and boost ids get a
		// further 3, e.g. CD2boostxpday becomes CD2boostxpdayMAC3.
		if(Application.platform == RuntimePlatform.OSXPlayer)
		{
			key+="MAC";
			if(key.Contains("boost"))
			{	//boost get number 3
				key+="3";
			}
		}
		return key;
	}

	
	public static M2HIAP SP;


    //Earned and paid for
    public Dictionary<string, int> products;

	public string IAPCurrency = "USD";
    /// <summary>
    /// Replaced in Awake by an array as long as IAPNames.
    /// </summary>
    public float[] IAPprices = new float[14];
	void Awake()
	{
		SP = this;
		//D2 IAPs
        products = new Dictionary<string, int>();
        // Values are the cash granted; the boost and sabotage entries give 0 and take effect
        // through their product number.
        products.Add(SetCase("CD2cash1"), 30000);
        products.Add(SetCase("CD2cash2"), 67000);
        products.Add(SetCase("CD2cash3"), 200000);
        products.Add(SetCase("CD2cash4"), 500000);
        products.Add(SetCase("CD2cash5"), 1100000);
        products.Add(SetCase("CD2cash6"), 3000000);
        products.Add(SetCase("CD2cash7"), 5000000);
        //Boosts
        products.Add(SetCase("CD2boostcashday"), 0);
        products.Add(SetCase("CD2boostcashweek"), 0);
        products.Add(SetCase("CD2boostxpday"), 0);
        products.Add(SetCase("CD2boostxpweek"), 0);
        //Bundles
        products.Add(SetCase("CD2bundleday"), 200000);
        products.Add(SetCase("CD2bundleweek"), 1000000);
        //Sabotages
        products.Add(SetCase("CD2sabotageshady"), 0);

        Debug.Log(products.Count + " = count");
        List<string> keyList = new List<string>(products.Keys);
        // Product numbers are positions in this key array. The number checks in BoughtProduct
        // assume the order used here: 0 to 6 are cash, 7 to 10 the boosts, 11 and 12 the bundles,
        // and 13 the sabotage.
        IAPNames = keyList.ToArray();
        IAPprices = new float[IAPNames.Length];
	}
	/// <summary>
	/// Linear search; a name that is not found is logged and returns 0.
	/// </summary>
	public static int GetIAPNumberByName(string pname)
	{
		int num = 0;
		foreach(string name in IAPNames)
		{
			if(name == pname)
				return num;
			num++;
		}
		Debug.LogError("COULD NOT FIND IAP FOR " + pname);
		return 0;
	}

    //Event
    public static void BuyPack(int buyPack)
    {
		// Only reports the start of a purchase to analytics; buyPack must be a valid IAPNames
		// index.
		MINEVELAnalyticsLayer.TrackEvent("business.store.item.selected", "iapitem", "IAPitem"+buyPack);
        Google.analytics.logPageView("IAP/StartBuyIAP/" + buyPack);
        Google.analytics.logEvent("Other", "IAP", "IAP_Start", IAPNames[buyPack]);
    }

	void OnEnable()
	{
		
	}
	void OnDisable()
	{
		
	}

    public int GetCreditsForProduct(int nr)
    {
        // Maps the product number to its name, then the name to its cash amount.
        return products[IAPNames[nr]];
    }

	public static void BoughtProduct(string productIdentifier)	//Also called with Amazon Coins from Designer2.cs
	{
		int nr = GetIAPNumberByName(productIdentifier);
        // Sabotage purchases do not count as a payment.
        if (productIdentifier != "CD2sabotageshady" && nr != 13)
            PlayerPrefs.SetInt("MadeAnyPayment", 1);

        //Earned and paid for
        Google.analytics.logPageView("IAP/IAPBought/" + (nr+1) + "_" + productIdentifier);
        Google.analytics.logEvent("Other", "IAP", "IAP_Bought", IAPNames[nr]);
        MINEVELAnalyticsLayer.TrackEvent("business.store.item.successful", "iapitem", "IAPitem"+nr);
	
		if(!SP.products.ContainsKey( productIdentifier ))
        {
                Debug.LogError("M2HIAP error, we dont have product:" + productIdentifier);
                return;
        }

        //D2 IAPs
        int cashToGive = SP.products[productIdentifier];//Easier to maintain
        // Products worth zero cash skip both the grant and the save.
        if (cashToGive > 0)
        {
            PlayerManager.SP.GiveCash(cashToGive, true);
            PlayerManager.SP.SaveInfo();
        }
        if (nr != 13)//It had its own popup.
            GUIUtils.SP.ShowPopup(Language.Get("PURCHASE_SUC", "Shop"), Language.Get("PURCHASE_SUC3", "Shop"), Language.Get("POPUP_UNDERSTOOD", "MainMenu"));
		
        // Day products add 1 day and week products add 7 days; bundles add both boosts.
        if (nr == 7)
            AddCashBoostTime(1);
        else if (nr == 8)
            AddCashBoostTime(7);
        else if (nr == 9)
            AddXPBoostTime(1);
        else if (nr == 10)
            AddXPBoostTime(7);
        else if (nr == 11)
        {
            AddCashBoostTime(1);
            AddXPBoostTime(1);
        }
        else if (nr == 12)
        {
            AddCashBoostTime(7);
            AddXPBoostTime(7);
        }else if (nr == 13){

			ShadyDealerStart.shouldWinShadyDealer = true;
			if(ShadyDealer.SP != null)
				ShadyDealer.SP.willWin = true;
		}
			
	}

    #region Boosts

    private static void AddCashBoostTime(int days)
    {
        AddBoostTime(0, days);
    }
    public static bool IsCashBoostActive()
    {
        return IsBoostActive(0);
    }
    public static int CashBoostHoursLeft()
    {
        return BoostHoursLeft(0);
    }

    private static void AddXPBoostTime(int days)
    {
        AddBoostTime(1, days);
    }
    public static bool IsXPBoostActive()
    {
        return IsBoostActive(1);
    }
    public static int XPBoostHoursLeft()
    {
        return BoostHoursLeft(1);
    }

    /// <summary>
    /// Loaded lazily from PlayerPrefs key bID0 or bID1 on first use; index 0 is cash, 1 is XP.
    /// </summary>
    private static long[] boostUntill = new long[] { -2, -2 };  // -2 = not set, -1 = in the past, > 0 = timestamp
    private static void AddBoostTime(int boost, int days)
    {
        // DateTime ticks are 100 ns, so dividing by 10^7 gives whole seconds. The end time is
        // stored as a string because it exceeds the int range of PlayerPrefs.SetInt.
        long currentTime = System.DateTime.Now.Ticks / 10000000;
        if (boostUntill[boost] == -2)
            boostUntill[boost] = long.Parse(PlayerPrefs.GetString("bID" + boost, "-1"));
        // Extends from the current end while a boost runs, otherwise from now. With 10 hours left,
        // a 1-day purchase ends 34 hours from now.
        long newStartBoost = (boostUntill[boost] > currentTime) ? boostUntill[boost] : currentTime;
        newStartBoost += (long)days * 60 * 60 * 24;
        boostUntill[boost] = newStartBoost;
        PlayerPrefs.SetString("bID" + boost, newStartBoost.ToString());
    }

    private static bool IsBoostActive(int boost)
    {
        long currentTime = System.DateTime.Now.Ticks / 10000000;
        if (boostUntill[boost] == -2)
        {
            boostUntill[boost] = long.Parse(PlayerPrefs.GetString("bID" + boost, "-1"));

            long highestTimeSeen = long.Parse(PlayerPrefs.GetString("highestTime", "0"));
            // A saved highest time later than now means the clock went backwards, so both boosts
            // are cleared.
            if (highestTimeSeen != 0 && highestTimeSeen > currentTime)
            {
                Debug.LogError("Boost cheater, reset boosts.");
                boostUntill[0] = -1;
                boostUntill[1] = -1;
                PlayerPrefs.SetString("bID" + 0, "-1");
                PlayerPrefs.SetString("bID" + 1, "-1");
            }
            // highestTime only ever moves forward.
            if (currentTime > highestTimeSeen)
                PlayerPrefs.SetString("highestTime", currentTime.ToString());


            // An expired end time is reset to -1 in PlayerPrefs; the cached value keeps the old
            // time, which still compares as inactive.
            if (boostUntill[boost] < currentTime)
                PlayerPrefs.SetString("bID" + boost, "-1");
        }
        return currentTime < boostUntill[boost];
    }

    private static int BoostHoursLeft(int boost)
    {
        if (!IsBoostActive(boost))
            return 0;
        long currentTime = System.DateTime.Now.Ticks / 10000000;
        // Rounds partial hours up, so 5400 seconds left gives 2.
        int hoursLeft = (int)Mathf.Ceil((boostUntill[boost] - currentTime)/(60*60f));
		return hoursLeft;
    }


    #endregion

    #region Special offers

    public static bool doingSpecialOffer = false;

    /// <summary>
    /// Returns true once more than a day has passed since a nonzero lastSpecialOffer stamp. A zero
    /// stamp is only initialized, and while doingSpecialOffer is set each call restamps and returns
    /// false.
    /// </summary>
    public static bool CheckSpecialOffer()
    {
        if(hasBoughtAdRemove)
            return false;
        int minutesInADay = 1440;
        int cashOffer = minutesInADay;
        long currentTime = System.DateTime.Now.Ticks / 10000000;
        long lastOffer = long.Parse(PlayerPrefs.GetString("lastSpecialOffer", "0"));
        if (doingSpecialOffer)
        {
            PlayerPrefs.SetString("lastSpecialOffer", currentTime.ToString());
            return false;
        }
        if (lastOffer < currentTime - cashOffer * 60)
        {
            if (lastOffer == 0)	//first time in a session
            {
                PlayerPrefs.SetString("lastSpecialOffer", currentTime.ToString());
            }else{
                if(MainMenu.SP != null)
                {
                    // With cashOffer equal to minutesInADay the offset is 0, so this stores the
                    // current time.
                    PlayerPrefs.SetString("lastSpecialOffer", (currentTime - (minutesInADay - cashOffer) * 60).ToString());
                    SP.MakeSpecialOffer();
                }
                return true;
            }
        }

        return false;
    }

    public bool MakeSpecialOffer()
    {
        return false;
    }

    void OnApplicationQuit()
    {
    }

    #endregion
}
