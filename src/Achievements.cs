/*
 * Tracks achievements, saves each as a PlayerPrefs flag, and shows a localized popup the first
 * time one is earned. Gameplay code calls the Check methods with current stats. Each threshold
 * test goes through CheckAchievement, which acts only when the flag is unset and the condition
 * holds. GetAchievement then stores the flag, fills the labels, plays the sound, restarts the
 * popup coroutine and recounts the totals. The earned and total counts are cached fields,
 * refreshed by RecalculateAchievementTotals at Awake and after each new achievement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Achievements : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; it is null until then, and the last instance to wake replaces any earlier one.
    /// </summary>
    public static Achievements SP;

    public Transform popupObject;
    public UILabel popupText;
    public UILabel titleText;

    /// <summary>
    /// GetGPAchieve matches these values to Achievement by position, not by name, so reordering
    /// either enum changes the mapping.
    /// </summary>
    public enum GooglePlayAchievement
    {
        CgkIscy0hacREAIQAA,
        CgkIscy0hacREAIQAQ,
        CgkIscy0hacREAIQAg,
        CgkIscy0hacREAIQAw,
        CgkIscy0hacREAIQBA,
        CgkIscy0hacREAIQBQ,
        CgkIscy0hacREAIQBg,
        CgkIscy0hacREAIQBw,
        CgkIscy0hacREAIQCA,
        CgkIscy0hacREAIQCQ,
        CgkIscy0hacREAIQCg,
        CgkIscy0hacREAIQCw,
        CgkIscy0hacREAIQDA,
        CgkIscy0hacREAIQDQ,
        CgkIscy0hacREAIQDg,
        CgkIscy0hacREAIQDw,
        CgkIscy0hacREAIQEA,
        CgkIscy0hacREAIQEQ,
        CgkIscy0hacREAIQEg,
        CgkIscy0hacREAIQEw,
        CgkIscy0hacREAIQFA,
        CgkIscy0hacREAIQFQ,
        CgkIscy0hacREAIQFg,
        CgkIscy0hacREAIQFw,
        CgkIscy0hacREAIQGA,
        CgkIscy0hacREAIQGQ,
        CgkIscy0hacREAIQGg,
        CgkIscy0hacREAIQGw,
        CgkIscy0hacREAIQHA,
        CgkIscy0hacREAIQHQ,
        CgkIscy0hacREAIQHg,
        CgkIscy0hacREAIQHw
    }

    public Dictionary<Achievement, string> achieveTitles = new Dictionary<Achievement, string>();

    private int gotAchievements;
    private int totalAchievements;

    private void Awake()
    {
        SP = this;

        RecalculateAchievementTotals();
    }

    /// <summary>
    /// Walks every Achievement value, counting all of them and those with a saved flag, and reports
    /// each earned one again. Resetting to zero first keeps repeated calls from adding onto old
    /// counts.
    /// </summary>
    private void RecalculateAchievementTotals()
    {
        gotAchievements = 0;
        totalAchievements = 0;

        foreach (Achievement ach in Enum.GetValues(typeof(Achievement)))
        {
            totalAchievements++;

            if (GotAchievement(ach))
            {
                gotAchievements++;

                ReportAchievement(ach.ToString(), 100);
            }
        }
    }

    /// <summary>
    /// Builds the localization key from the enum name plus a suffix, so COMPLETED_LEVEL_1 with
    /// "_TITLE" looks up "COMPLETED_LEVEL_1_TITLE" in the Achievements table.
    /// </summary>
    public string GetAchievTitle(Achievement achievement, string extra)
    {
        return Language.Get(achievement.ToString() + extra, "Achievements");
    }

    public int GetUnlockedAchievments()
    {
        return gotAchievements;
    }

    public int GetTotalAchievements()
    {
        return totalAchievements;
    }

    /// <summary>
    /// On the web player 8 is taken off the full count; other platforms get the full count.
    /// </summary>
    public int GetTotalAvailableAchievements()
    {
        int total = GetTotalAchievements();
        if (Application.isWebPlayer)
            total -= 8;
        return total;
    }

    /// <summary>
    /// Tests one finished combo trick by trick. Each trick type feeds only its own achievement, and
    /// the flip-pair and score checks run once after the loop.
    /// </summary>
    public void CheckCombo(Combo combo, int trickMultiplier)
    {
        int numFlips = 0;
        foreach (Trick trick in combo.tricks)
        {
            // Each spin unit is 180 degrees with a quarter unit added first, so 5.75 gives (5.75 +
            // 0.25) * 180 = 1080 and is the smallest amount that earns SPIN_1080. Airtime needs at
            // least 6 and drift at least 500.
            if (trick.trickType == TrickType.Airtime)
                CheckAchievement(Achievement.AIRTIME_6_SEC, trick.amount >= 6);
            else if (trick.trickType == TrickType.Spin)
                CheckAchievement(Achievement.SPIN_1080, (trick.amount + 0.25f) * 180f >= 1080);
            else if (trick.trickType == TrickType.Drift)
                CheckAchievement(Achievement.DRIFT_500M, trick.amount >= 500);
            else if (trick.trickType == TrickType.Frontflip)
            {
                // Rounds to the nearest whole flip, so 2.5 becomes 3 and earns the triple, while
                // 2.4 becomes (int)2.9 = 2.
                int round = (int)(trick.amount + 0.5f);
                CheckAchievement(Achievement.TRIPLE_FRONTFLIP, round >= 3);
                // Every front or back flip trick with at least one rounded flip adds one to
                // numFlips.
                if (round > 0)
                    numFlips++;
            }
            else if (trick.trickType == TrickType.Backflip)
            {
                int round = (int)(trick.amount + 0.5f);
                CheckAchievement(Achievement.TRIPLE_BACKFLIP, round >= 3);
                if (round > 0)
                    numFlips++;
            }
        }

        // Needs exactly two counted flip tricks in the combo; a third one makes this test fail.
        CheckAchievement(Achievement.FRONT_AND_BACKFLIP, numFlips == 2);
        // The score is scaled by the multiplier before the threshold, so 2500 * 4 = 10000
        // qualifies.
        CheckAchievement(Achievement.HIGH_COMBO_SCORE, combo.score * trickMultiplier >= 10000);
    }

    /// <summary>
    /// Each tier is checked on its own, so a jump from 9 to 100 wins earns all three at once.
    /// </summary>
    public void CheckEventsWon(int totalWins)
    {
        CheckAchievement(Achievement.WIN_10_EVENTS, totalWins >= 10);
        CheckAchievement(Achievement.WIN_50_EVENTS, totalWins >= 50);
        CheckAchievement(Achievement.WIN_100_EVENTS, totalWins >= 100);
    }

    public void CheckMaxedOutCars()
    {
        int total = PlayerManager.SP.GetNumMaxedCars();
        CheckAchievement(Achievement.FULLY_LEVEL_CAR, total >= 1);
        CheckAchievement(Achievement.FULLY_LEVEL_5_CARS, total >= 5);
        CheckAchievement(Achievement.FULLY_LEVEL_10_CARS, total >= 10);
        CheckAchievement(Achievement.FULLY_LEVEL_20_CARS, total >= 20);
        CheckAchievement(Achievement.FULLY_LEVEL_30_CARS, total >= 30);
    }

    public void CheckUnlockedCars()
    {
        int total = PlayerManager.SP.GetNumUnlockedCars();
        CheckAchievement(Achievement.COLLECT_5_CARS, total >= 5);
        CheckAchievement(Achievement.COLLECT_10_CARS, total >= 10);
        CheckAchievement(Achievement.COLLECT_20_CARS, total >= 20);
        CheckAchievement(Achievement.COLLECT_30_CARS, total >= 30);
        bool allSpecialCarsUnlocked = true;
        // Cars at indices 25 through 29 inclusive must all be unlocked, so cars needs at least 30
        // entries.
        for (int i = 25; i <= 29; i++)
        {
            if (!PlayerManager.SP.cars[i].unlocked)
                allSpecialCarsUnlocked = false;
        }
        CheckAchievement(Achievement.GET_SPECIAL_CARS, allSpecialCarsUnlocked);
    }

    public void CheckLevelComplete(int level, float levelProgress)
    {
        // Uses an exact float comparison, so only a progress of exactly 1 counts. Level is
        // zero-based: level 0 completes COMPLETED_LEVEL_1.
        if (levelProgress == 1f)
        {
            CheckAchievement(Achievement.COMPLETED_LEVEL_1, level == 0);
            CheckAchievement(Achievement.COMPLETED_LEVEL_2, level == 1);
            CheckAchievement(Achievement.COMPLETED_LEVEL_3, level == 2);
            CheckAchievement(Achievement.COMPLETED_LEVEL_4, level == 3);
        }
    }

    /// <summary>
    /// Does nothing once the flag is saved, so GetAchievement and its popup run at most once per
    /// achievement until the PlayerPrefs key is cleared.
    /// </summary>
    public void CheckAchievement(Achievement achievement, bool condition)
    {
        if (!GotAchievement(achievement))
        {
            if (condition)
                GetAchievement(achievement);
        }
    }

    /// <summary>
    /// Earned state lives under "ACH_" plus the enum name and is stored as 1. Renaming an enum
    /// member moves it to a new key, where it reads as not earned.
    /// </summary>
    public static bool GotAchievement(Achievement achievement)
    {
        return PlayerPrefs.GetInt("ACH_" + achievement.ToString(), 0) == 1;
    }

    private void GetAchievement(Achievement achievement)
    {
        // The flag is saved before anything else, so any check made while the popup runs already
        // sees the achievement as earned.
        PlayerPrefs.SetInt("ACH_" + achievement.ToString(), 1);

        string popup = GetAchievTitle(achievement, "_EARNED");
        string title = GetAchievTitle(achievement, "_TITLE");

        if (PlayerManager.SP.enableSFX)
            audio.Play();

        Debug.Log("ACHIEVEMENT!: " + achievement.ToString() + "  " + popup);
        popupText.text = popup;
        titleText.text = title;

        //popup
        StopCoroutine("ShowPopup");
        // Stopping by name first cancels a running popup, so a second achievement restarts the
        // 5-second display rather than being hidden early by the older coroutine.
        StartCoroutine("ShowPopup");
        ReportAchievement(achievement.ToString(), 100);

        // Recounts so that GetUnlockedAchievments reflects the new flag.
        RecalculateAchievementTotals();
    }

    /// <summary>
    /// Resets the popup to y -215 each time and plays its tween forward. After 5 seconds it plays
    /// the tween backward to hide it.
    /// </summary>
    private System.Collections.IEnumerator ShowPopup()
    {
        popupObject.transform.localPosition = new Vector3(0, -215, 0);
        popupObject.GetComponent<TweenPosition>().Play(true);

        yield return new WaitForSeconds(5);

        popupObject.GetComponent<TweenPosition>().Play(false);
    }

    #region Save Achievement Progress

    private void ReportAchievement(string title, int progress)
    {
        try
        {
        }
        catch (Exception ex)
        {
            Debug.Log(" EXceptSam " + ex);
        }
    }

    /// <summary>
    /// Returns the position of the Achievement value whose name equals title. With no match, the
    /// index equals the number of Achievement values.
    /// </summary>
    private GooglePlayAchievement GetGPAchieve(string title)
    {
        int index = 0;
        foreach (Achievement ach in Enum.GetValues(typeof(Achievement)))
        {
            if (ach.ToString() == title) break;
            ++index;
        }

        return (GooglePlayAchievement)index;
    }

    #endregion
}
