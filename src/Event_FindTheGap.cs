/*
 * Race to drive through one target gap. The master sends a seed through SelectGap, clients that
 * started later get it by raising the start-request flag, and every client colours the gap that
 * seed selects. The first client to hit it sends GameOver to the master. The master scores the
 * winner, relays GameOver to the others and ends the event. Elapsed seconds in timer feed the
 * single-player goal and the reward.
 */
using UnityEngine;

public class Event_FindTheGap : BaseEvent
{

    GapTrigger targetTrigger;
    Color origColor;
    float timer;
    int seedToUse;

    public override void EventStart()
    {
        EventGUI.SP.SetScoreTabText(Language.Get("SCORETAB_FINDTHEGAP", "Game"));
        // The multiplayer limit is 180 s. In single player the goal replaces it below.
        timeLeft = 180;
        if (PhotonNetwork.isMasterClient)
        {
            seedToUse = UnityEngine.Random.seed;
            photonView.RPC("SelectGap", PhotonNetwork.player, seedToUse);
        }
        else
        {
            TriggerStartRequestFlag();
        }
        // Here the goal is in seconds. It starts at 120, each win cuts 5 seconds and each loss
        // adds 15, capped back at 120.
        SetupSingleplayer(120, -5, Language.Get("EVENT_LOST_SINGLEPLAYER_GAP","Game"));

        if (IsSingleplayer())
            timeLeft = singlePlayerGoal;
    }

    [RPC]
    void SelectGap(int seed, PhotonMessageInfo info)
    {
        RemoveStartRequestFlag();
        UnityEngine.Random.seed = seed;
        GapTrigger[] gaps = (GapTrigger[])FindObjectsOfType(typeof(GapTrigger));
        // Integer Range excludes the upper bound, so any gap can be chosen. At least one
        // GapTrigger must exist.
        targetTrigger = gaps[UnityEngine.Random.Range(0, gaps.Length)];
        Renderer gapRenderer = targetTrigger.transform.GetComponentInChildren<MeshRenderer>();
        // The colour is kept so GameOver can restore it.
        origColor = gapRenderer.material.color;
        targetTrigger.SetGapColor(LevelManager.SP.gapAsTargetColor);
    }

    public void GapHit(GapTrigger trigger)
    {

        // Only the target gap counts, and only while connected, because the result goes through
        // the master.
        if (trigger == targetTrigger && PhotonNetwork.connected)
        {
            photonView.RPC("GameOver", PhotonTargets.MasterClient, PhotonNetwork.player);
        }
    }

    [RPC]
    void GameOver(PhotonPlayer winner, PhotonMessageInfo info)
    {
        // After the first EventEnd disables the component, later GameOver calls are ignored. So
        // only the first winner the master receives counts.
        if (enabled)
        {
            if (PhotonNetwork.player == winner)
            {
                // 1000 marks the winner, and FormatScore shows the winner label for any nonzero
                // score.
                currentScore += 1000;
                Achievements.SP.CheckAchievement(Achievement.FIND_THE_GAP, true);
            }
            if (PhotonNetwork.isMasterClient)
            {
                // Only the master relays. Clients receiving the relay are not master, so they do
                // not send it again.
                photonView.RPC("GameOver", PhotonTargets.Others, winner);
            }
            if (targetTrigger != null)
                targetTrigger.SetGapColor(origColor);
            EventEnd(winner);

        }
    }

    public override void EventUpdate()
    {
        foreach (PhotonPlayer player in PhotonNetwork.otherPlayers)
        {
            if (CheckSendStartRequest(player))
            {
                photonView.RPC("SelectGap", player, seedToUse);
            }
        }
        if (IsSingleplayer())
            EventGUI.SP.SetEventText(Language.Get("EVENTINFO_GAP_SP", "Game") + " " + Language.Get("TIME_LEFT", "Game") + ": ", (int)timeLeft);
        else
            EventGUI.SP.SetEventText(Language.Get("EVENTINFO_GAP", "Game"));
        // timer counts seconds since start and stops once the component is disabled.
        timer += Time.deltaTime;
    }

    public override void EventEnd(PhotonPlayer winner)
    {
        EventGUI.SP.SetEventText(Language.Get("EVENT_DONE", "Game"));
        // A loss passes int.MaxValue, which can never be at or under the goal, so it always fails.
        // A win passes whole seconds, so 97 beats a goal of 120.
        CheckSPWin(currentScore > 0 ? (int)timer : int.MaxValue);
        // Called directly because disabling the component stops Update, which normally sends the
        // score.
        SyncScore();
        enabled = false;
        if (targetTrigger != null)
        {
            if (LevelManager.SP.IsGapHit(targetTrigger))
            {
                targetTrigger.SetGapColor(LevelManager.SP.gapDoneColor);
            }
            else
            {
                targetTrigger.SetGapColor(LevelManager.SP.gapTodoColor);
            }
        }
        if (currentScore == 0)
        {
            // A null winner comes from the timeout in BaseEvent.Update.
            if (winner != null)
                EventGUI.SP.SetEventAnnouncement(winner.name + string.Empty + Language.Get("EVENT_OTHERWON", "Game"));
            else
                EventGUI.SP.SetEventAnnouncement(Language.Get("EVENT_LOST", "Game"));
            AudioManager.SP.PlaySound("event-done"); // event sound -- LOST
        }
        else
        {
            EventGUI.SP.SetEventAnnouncement(Language.Get("EVENT_WON", "Game"));
            AudioManager.SP.PlaySound("eventwon");   // event sound -- WON
        }
    }

    public override Vector3 GetIndicatorTarget()
    {
        if (enabled && targetTrigger)
            return targetTrigger.transform.position;
        return Vector3.zero;
    }

    public override string FormatScore(float score)
    {
        if (score == 0 )
            return string.Empty;
        return Language.Get("EVENT_WINNER", "Game"); ;
    }

    public override int GetPlayerReward()
    {
        int time = (int)timer;
        if (time < 50)
        {
            // The reward depends only on elapsed time. 0–9 seconds give 5000, 23 give 3000, 40–49
            // give 1000, and 50 or more give nothing.
            int points = 5 - time / 10;
            return points * 1000;
        }
        else
            return 0;
    }
}
