/*
 * Drives the level-select panel, whose main entry is ShowLevel: it slides the play button, toggles
 * lock overlays and shows either a completion panel or a stats panel, depending on whether the
 * level is playable and how far its progress has reached. While the panel is enabled, it refreshes
 * per-level online player counts every four seconds by summing the players in Photon rooms whose
 * "level" property matches. It shows the friend-join object only outside the tutorial and when
 * connected and inside the lobby. On disable, a selection that is not playable falls back to the
 * nearest lower playable level. Awake must run before ShowLevel, because it records the play
 * button's resting x.
 */
using UnityEngine;

public class LevelSelectGUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awoken instance.
    /// </summary>
    public static LevelSelectGUI SP;

    public GameObject GOlevelLocked;
    public GameObject GOlevelCompletion;
    public GameObject GOlevelStats;

    public GameObject playButton;

    public GameObject lockedGrey;

    public GameObject levelPlatformLocked;

    public UISlider levelCompletionSlider;

    public UILabel completionRingsFound;
    public UILabel completionEvents;
    public UILabel completionScore;
    public UILabel percentProgress;

    public UILabel completeThis;

    public GameObject progressLabel;
    public GameObject progressBar;
    public GameObject progressPercent;

    //Level stats panel
    public UILabel stats1;
    public UILabel stats1data;
    public UILabel stats2;
    public UILabel stats2data;
    public UILabel stats3;
    public UILabel stats3data;

    public GameObject friendJoinGO;
    public UILabel[] onlinePlayerLabels;

    /// <summary>
    /// ShowLevel tweens the button back to this x for playable levels, or 750 units to the right of
    /// it otherwise, to push it out of view.
    /// </summary>
    private float playButtonXStart = 1;

    void Awake()
    {
        SP = this;

        playButtonXStart = playButton.transform.localPosition.x;
    }

    void OnEnable()
    {
        MainMenuGUI.SP.SelectLevel(PlayerManager.SP.selectedLevel, true);

        // Polls at once and then every 4 seconds; OnDisable cancels it, so repeats do not pile up
        // when the panel is enabled again.
        InvokeRepeating("UpdateOnline", 0f, 4f);

        SetFriendJoin();
    }

    /// <summary>
    /// Photon callbacks re-check friend-join visibility whenever the lobby or connection state
    /// changes.
    /// </summary>
    void OnJoinedLobby()
    {
        SetFriendJoin();
    }

    void OnDisconnectedFromPhoton()
    {
        SetFriendJoin();
    }

    void SetFriendJoin()
    {
        if (Tutorial.DoingTutorial())
        {
            friendJoinGO.SetActive(false);
            return;
        }

        friendJoinGO.SetActive(PhotonNetwork.connected && PhotonNetwork.insideLobby);
    }

    void OnDisable()
    {
        CancelInvoke("UpdateOnline");
        if (!LevelManager.SP.CanPlayLevel(PlayerManager.SP.selectedLevel))
        {
            // Scans downward from the level below the selection for the nearest playable one. For
            // example, if 5 is selected, 4 and 3 are locked and 2 is playable, 2 is stored. If
            // none is playable, the loop ends with lvl at -1, and that value is stored.
            int lvl = PlayerManager.SP.selectedLevel - 1;

            for (; lvl >= 0; lvl--)
            {
                if (LevelManager.SP.CanPlayLevel(lvl))
                {
                    break;
                }
            }

            MainMenuGUI.SP.NextLevel(); //To return the little car to the right position

            PlayerManager.SP.selectedLevel = lvl;
        }
    }

    void UpdateOnline()
    {
        // Label t shows the count for level t + 3, so the first label reports level 3.
        for (int t = 0; t < onlinePlayerLabels.Length; t++)
        {
            onlinePlayerLabels[t].text = OnlinePlayers(t + 3) + " " + Language.Get("PLAYERSONLINE", "MainMenu");
        }
    }

    string OnlinePlayers(int level)
    {
        if (!PhotonNetwork.connected || PhotonNetwork.offlineMode)
        {
            return "-";
        }

        int p = 0;
        foreach (RoomInfo info in PhotonNetwork.GetRoomList())
        {
            if (info.customProperties.ContainsKey("level"))
            {
                // Both sides are turned into strings, so the match works whatever type the room
                // property holds; an int 4 and level 4 both become "4".
                if (info.customProperties["level"] + string.Empty == level + string.Empty)
                {
                    p += info.playerCount;
                }
            }
        }

        return p.ToString();
    }

    public void ShowLevel(int lvl)
    {
        bool unlocked = LevelManager.SP.CanPlayLevel(lvl);
        bool lockForPlatform = LevelManager.SP.IsLevelLockedForPlatform(lvl);
        float perc = LevelManager.SP.GetLevelProgress(lvl);

        // The cast truncates, so 0.999 shows as 99%.
        percentProgress.text = (int)(perc * 100) + "%";

        if (unlocked)
        {
            TweenPosition.Begin(playButton.gameObject, 0.25f, new Vector3(playButtonXStart, playButton.transform.localPosition.y, 0)).method = UITweener.Method.EaseOut;
        }
        else
        {
            TweenPosition.Begin(playButton.gameObject, 0.25f, new Vector3(playButtonXStart + 750, playButton.transform.localPosition.y, 0)).method = UITweener.Method.EaseOut;
        }

        // Playable unfinished levels get the completion panel and finished ones the stats panel;
        // locked levels get neither.
        GOlevelCompletion.SetActive(unlocked && perc < 1);
        GOlevelStats.SetActive(unlocked && perc >= 1);

        levelPlatformLocked.SetActive(lockForPlatform);

        // The generic lock overlay hides when the platform lock shows, so the two never overlap.
        GOlevelLocked.SetActive(!unlocked && !lockForPlatform);
        levelCompletionSlider.sliderValue = perc;

        lockedGrey.SetActive(!unlocked);

        if (!unlocked)
        {
            progressLabel.SetActive(false);
            progressBar.SetActive(false);
            progressPercent.SetActive(false);
            return;
        }

        progressLabel.SetActive(perc < 1);
        progressBar.SetActive(perc < 1);
        progressPercent.SetActive(perc < 1);

        if (perc < 1)
        {
            //Completion

            //completionRings
            int maxV;
            int value = 0;
            float p;

            maxV = LevelManager.SP.totalGapsPerLevel[lvl];
            value = LevelManager.SP.gapsHitPerLevel[lvl];
            completionRingsFound.text = value + "/" + maxV;
            p = ((float)value / maxV);
            // Red stays at 255 up to half and then falls, while green climbs to 255. For example,
            // p = 0.75 gives red (int)(255*0.25*2) = 127 and green 255. The colour is only set
            // when p is above 0.5; otherwise the label's colour is left unchanged.
            int cR = p <= 0.5f ? 255 : (int)(255 * (1 - p) * 2);
            int cG = p <= 0.5f ? (int)(p * 2 * 255) : 255;
            if (p > 0.5f)
            {
                completionRingsFound.color = new Color(cR / 255f, cG / 255f, 0, 1);
            }

            //Events
            maxV = LevelManager.SP.GetLevelTargetEventsWon(lvl);
            value = LevelManager.SP.eventsWon[lvl];
            completionEvents.text = value + "/" + maxV;
            p = ((float)value / maxV);
            cR = p <= 0.5f ? 255 : (int)(255 * (1 - p) * 2);
            cG = p <= 0.5f ? (int)(p * 2 * 255) : 255;
            if (p > 0.5f)
            {
                completionEvents.color = new Color(cR / 255f, cG / 255f, 0, 1);
            }

            //Score
            maxV = LevelManager.SP.GetLevelTargetScore(lvl);
            value = LevelManager.SP.totalScore[lvl];
            completionScore.text = value.ToString("N0") + "/" + maxV.ToString("N0");
            p = ((float)value / maxV);
            cR = p <= 0.5f ? 255 : (int)(255 * (1 - p) * 2);
            cG = p <= 0.5f ? (int)(p * 2 * 255) : 255;
            if (p > 0.5f)
            {
                completionScore.color = new Color(cR / 255f, cG / 255f, 0, 1);
            }

            // The prompt to complete this level appears only when a later level exists.
            if (lvl + 1 < GameInfo.levelCount)
                completeThis.text = Language.Get("LEVEL_COMPLETETHIS", "MainMenu");
            else
                completeThis.text = string.Empty;
        }
        else
        {
            //Stats
            stats1data.text = LevelManager.SP.statsStartedLevel[lvl].ToString("N0") + "\n" + LevelManager.SP.statsRacersMet[lvl].ToString("N0") + "\n" + LevelManager.SP.statsDistanceDriven[lvl].ToString("N0") + "KM";
            stats2data.text = LevelManager.SP.statsEventsDone[lvl].ToString("N0") + "\n" + LevelManager.SP.eventsWon[lvl].ToString("N0") + "\n" + LevelManager.SP.totalScore[lvl].ToString("N0");
            stats3data.text = LevelManager.SP.statsCashEarned[lvl].ToString("N0") + "\n" + LevelManager.SP.statsHighestCombo[lvl].ToString("N0") + "\n" + LevelManager.SP.statsCrates[lvl].ToString("N0");
        }
    }
}
