/*
 * Fills the shop's price and reward labels from M2HIAP product data and routes shop button presses
 * to purchases or panel switches. SetCash runs in Awake and reads product indices 0 to 6 as cash
 * packs, 7 and 8 as cash boosts, 9 and 10 as XP boosts, and 11 and 12 as bundles. The buy handlers
 * pass the same indices to M2HIAP.BuyPack, so each label shows the price of the product its button
 * buys. M2HIAP.SP must already be set when this Awake runs.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
    public static Shop SP;

    public int[] cashGainTier;
    public UILabel[] cashAmounts;
    public float[] cashPrizeTier;
    public UILabel[] cashPrizes;
    public int[] percentageFree;
    public UILabel[] freeLabels;

    public float xpBoostDayPrize;
    public float xpBoostWeekPrize;

    public float CashBoostDayPrize;
    public float CashBoostWeekPrize;

    public float BundleDayPrize;
    public float BundleWeekPrize;

    public UILabel xpBoostDayPrizeLabel;
    public UILabel xpBoostWeekPrizeLabel;

    public UILabel CashBoostDayPrizeLabel;
    public UILabel CashBoostWeekPrizeLabel;

    public UILabel BundleDayPrizeLabel;
    public UILabel BundleWeekPrizeLabel;

    void Awake()
    {
        SP = this;

        SetCash();
    }

    public void SetCash()
    {
        // cashPrizeTier and cashGainTier need at least 7 entries. Each label array needs at least
        // as many entries as the array it displays.
        for (int i = 0; i <= 6; i++)
        {
            cashPrizeTier[i] = M2HIAP.SP.IAPprices[i];
            cashGainTier[i] = M2HIAP.SP.GetCreditsForProduct(i);
        }

        CashBoostDayPrize = (M2HIAP.SP.IAPprices[7]);
        CashBoostWeekPrize = (M2HIAP.SP.IAPprices[8]);
        xpBoostDayPrize = (M2HIAP.SP.IAPprices[9]);
        xpBoostWeekPrize = (M2HIAP.SP.IAPprices[10]);
        BundleDayPrize = (M2HIAP.SP.IAPprices[11]);
        BundleWeekPrize = (M2HIAP.SP.IAPprices[12]);


        for (int i = 0; i < cashPrizeTier.Length; i++)
        {
            // N2 gives two decimals with group separators, so a price of 4.99 shows as 4.99
            // followed by the currency text.
            cashPrizes[i].text = cashPrizeTier[i].ToString("N2") + " " + M2HIAP.SP.IAPCurrency;
        }

        for (int i = 0; i < cashGainTier.Length; i++)
        {
            // N0 drops decimals, so 12500 shows as $12,500 in a culture that groups digits with
            // commas.
            cashAmounts[i].text = "$" + cashGainTier[i].ToString("N0");
        }

        for (int i = 0; i < percentageFree.Length; i++)
        {
            // Zero entries leave their label as it was; an entry of 20 shows as %20 FREE.
            if (percentageFree[i] != 0)
                freeLabels[i].text = "%" + percentageFree[i] + " FREE";
        }



        CashBoostDayPrizeLabel.text = CashBoostDayPrize.ToString("N2") + " " + M2HIAP.SP.IAPCurrency;
        CashBoostWeekPrizeLabel.text = CashBoostWeekPrize.ToString("N2") + " " + M2HIAP.SP.IAPCurrency;
        xpBoostDayPrizeLabel.text = xpBoostDayPrize.ToString("N2") + " " + M2HIAP.SP.IAPCurrency;
        xpBoostWeekPrizeLabel.text = xpBoostWeekPrize.ToString("N2") + " " + M2HIAP.SP.IAPCurrency;
        BundleDayPrizeLabel.text = BundleDayPrize.ToString("N2") + " " + M2HIAP.SP.IAPCurrency;
        BundleWeekPrizeLabel.text = BundleWeekPrize.ToString("N2") + " " + M2HIAP.SP.IAPCurrency;
    }

    public void OpenShop()
    {
        // Does nothing when GameUtils.HasShop returns false.
        if (!GameUtils.HasShop())
            return;
        ShopGUI.SP.OpenShopWindow();
    }

    public void CloseShop()
    {
        ShopGUI.SP.CloseShopWindow();
    }

    void OnPress_CloseShop()
    {
        CloseShop();
    }

    void OnPress_Boosters()
    {
        // Each tab press logs the opened category before switching the panel.
        MINEVELAnalyticsLayer.TrackEvent("business.store.opentab", "iapcategory", "boosters");
        ShopGUI.SP.SwitchPanel(ShopGUI.PanelState.booster);
    }

    void OnPress_Cash()
    {
        MINEVELAnalyticsLayer.TrackEvent("business.store.opentab", "iapcategory", "cash");
        ShopGUI.SP.SwitchPanel(ShopGUI.PanelState.cash);
    }

    void OnPress_Bundles()
    {
        MINEVELAnalyticsLayer.TrackEvent("business.store.opentab", "iapcategory", "bundles");
        ShopGUI.SP.SwitchPanel(ShopGUI.PanelState.bundles);
    }

    /// <summary>
    /// Tier numbers are one-based while pack indices are zero-based: tier 1 buys pack 0 and tier 7
    /// buys pack 6.
    /// </summary>
    void OnPress_CashTier1()
    {
        M2HIAP.BuyPack(0);
    }
    void OnPress_CashTier2()
    {
        M2HIAP.BuyPack(1);
    }
    void OnPress_CashTier3()
    {
        M2HIAP.BuyPack(2);
    }
    void OnPress_CashTier4()
    {
        M2HIAP.BuyPack(3);
    }
    void OnPress_CashTier5()
    {
        M2HIAP.BuyPack(4);
    }
    void OnPress_CashTier6()
    {
        M2HIAP.BuyPack(5);
    }
    void OnPress_CashTier7()
    {
        M2HIAP.BuyPack(6);
    }
    void OnPress_EarnFreeCredits()
    {
        FreeCreditsGUI.SP.OpenFreeCredits();
    }

    /// <summary>
    /// Indices 7 to 12 match the prices SetCash reads for the boost and bundle labels.
    /// </summary>
    void OnPress_CashBoostDay()
    {
        M2HIAP.BuyPack(7);
    }

    void OnPress_CashBoostWeek()
    {
        M2HIAP.BuyPack(8);
    }

    void OnPress_XPBoostDay()
    {
        M2HIAP.BuyPack(9);
    }
    void OnPress_XPBoostWeek()
    {
        M2HIAP.BuyPack(10);
    }

    void OnPress_DayBundle()
    {
        M2HIAP.BuyPack(11);
    }
    void OnPress_WeekBundle()
    {
        M2HIAP.BuyPack(12);
    }
}
