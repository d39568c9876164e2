/*
 * Runs a two-lap race along a chain of RaceCheckpoint objects. EventStart lines up the local car
 * on a grid at the first checkpoint with no control, and the Countdown coroutine gives control
 * back after three seconds. CheckpointEnter moves the target checkpoint along the chain and counts
 * a lap each time the first checkpoint is passed. The first client to finish publishes its lap
 * count, then tells the master client with RaceOver, and the master relays that to the others so
 * every client ends with the same winner. The timer runs only between the start and the finish and
 * is used for the singleplayer check.
 */
using UnityEngine;
using System.Collections;

public class Event_Race : BaseEvent
{
    const int numberOfLaps = 2;
    const int countdownTime = 3;
    RaceCheckpoint firstCheckpoint;
    RaceCheckpoint nextCheckpoint;
    bool started;
    bool finished;
    float timer;

    public static RaceCheckpoint FindFirstCheckpoint()
    {
        RaceCheckpoint[] checkpoints = (RaceCheckpoint[])FindObjectsOfType(typeof(RaceCheckpoint));
        foreach (RaceCheckpoint cp in checkpoints)
            if (cp.firstCheckpoint && cp.nextCheckpoint != null)
                return cp;
        return null;
    }

    public override void EventStart()
    {
        EventGUI.SP.SetScoreTabText(Language.Get("SCORETAB_LAPS", "Game"));
        timeLeft = 180;
        SetupSingleplayer(120, -5, Language.Get("EVENT_LOST_SINGLEPLAYER", "Game"));
        // In singleplayer the time limit is the goal plus the countdown, so the three seconds
        // spent waiting do not use up the goal time.
        if (IsSingleplayer())
            timeLeft = singlePlayerGoal + countdownTime;

        // This assumes a usable first checkpoint exists. EventManager.CanHold only picks the race
        // when FindFirstCheckpoint is not null.
        firstCheckpoint = FindFirstCheckpoint();
        firstCheckpoint.SetAllColors(0);
        nextCheckpoint = firstCheckpoint.nextCheckpoint;
        nextCheckpoint.SetColor(1);

        // The grid: rows of four at the first checkpoint, facing the second one.
        int index = Mathf.Max(0, System.Array.IndexOf(PhotonNetwork.playerList, PhotonNetwork.player));
        Vector3 dir = nextCheckpoint.transform.position - firstCheckpoint.transform.position;
        dir.y = 0;
        Quaternion rot = dir.sqrMagnitude > 0 ? Quaternion.LookRotation(dir) : firstCheckpoint.transform.rotation;
        // Columns fall at -6, -2, 2 and 6 units across, with rows 8 units apart. For example,
        // index 5 gives (1 - 1.5) × 4 = -2 across and -(5 / 4) × 8 = -8 back.
        Vector3 pos = firstCheckpoint.transform.position + rot * new Vector3((index % 4 - 1.5f) * 4, 0, -(index / 4) * 8);
        EventManager.SP.RespawnVehicleRace(pos, rot);
        StartCoroutine(Countdown());
    }

    IEnumerator Countdown()
    {
        for (int i = countdownTime; i > 0; i--)
        {
            EventGUI.SP.SetEventAnnouncement(i + string.Empty);
            yield return new WaitForSeconds(1);
            // If the event ends during the countdown, the coroutine stops, and EventEnd gives the
            // car its control back instead.
            if (!enabled)
                yield break;
        }
        EventGUI.SP.SetEventAnnouncement(string.Empty);
        started = true;
        GameManager.SP.GetPlayer().GetComponent<PlayerController>().AllowControl();
    }

    public void CheckpointEnter(RaceCheckpoint checkpoint)
    {
        // Only the highlighted next checkpoint counts, so skipping one or passing one twice
        // changes nothing.
        if (!enabled || !started || finished || checkpoint != nextCheckpoint)
            return;
        checkpoint.SetColor(0);
        // The race starts aiming at the second checkpoint, so a lap is only counted when the car
        // comes back around to the first one.
        if (checkpoint.firstCheckpoint)
        {
            currentScore += 1;
            if (currentScore >= numberOfLaps)
            {
                finished = true;
                firstCheckpoint.SetAllColors(-1);
                // The lap count goes out before the result, so every client ranks the winner first.
                ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable();
                hash["score"] = currentScore;
                if (PhotonNetwork.connected)
                {
                    PhotonNetwork.SetPlayerCustomProperties(hash);
                    // The master also receives this when it is the winner. Offline there is no
                    // master, so the race ends locally.
                    photonView.RPC("RaceOver", PhotonTargets.MasterClient, PhotonNetwork.player);
                }
                else
                    EventEnd(PhotonNetwork.player);
                return;
            }
            EventGUI.SP.ShowFeedback(Language.Get("RACE_LAP", "Game") + " " + (int)currentScore + "/" + numberOfLaps, Color.green, 1);
        }
        nextCheckpoint = checkpoint.nextCheckpoint;
        nextCheckpoint.SetColor(1);
    }

    [RPC]
    void RaceOver(PhotonPlayer winner, PhotonMessageInfo info)
    {
        if (enabled)
        {
            if (PhotonNetwork.isMasterClient)
            {
                // Only the master relays, so a client that receives the relay ends the race
                // without sending it again.
                photonView.RPC("RaceOver", PhotonTargets.Others, winner);
            }
            EventEnd(winner);
        }
    }

    public override void EventUpdate()
    {
        if (started && !finished)
            timer += Time.deltaTime;
        // The lap shown is capped at numberOfLaps: a score of 2 shows "2/2", not "3/2".
        string lap = " " + Mathf.Min((int)currentScore + 1, numberOfLaps) + "/" + numberOfLaps + " ";
        if (IsSingleplayer())
            EventGUI.SP.SetEventText(Language.Get("EVENTINFO_RACE_SP", "Game") + lap + Language.Get("TIME_LEFT", "Game") + ": ", (int)timeLeft);
        else
            EventGUI.SP.SetEventText(Language.Get("EVENTINFO_RACE", "Game") + lap + Language.Get("TIME_LEFT", "Game") + ": ", (int)timeLeft);
    }

    public override void EventEnd(PhotonPlayer winner)
    {
        enabled = false;
        // An end during the countdown gives the car back.
        if (!started && GameManager.SP.GetPlayer() != null)
            GameManager.SP.GetPlayer().GetComponent<PlayerController>().AllowControl();
        // An unfinished race passes int.MaxValue as its time.
        CheckSPWin(finished ? (int)timer : int.MaxValue);
        if (firstCheckpoint != null)
            firstCheckpoint.SetAllColors(-1);
        EventGUI.SP.SetEventText(Language.Get("EVENT_DONE", "Game"));
        if (finished)
        {
            EventGUI.SP.SetEventAnnouncement(Language.Get("EVENT_WON", "Game") + " " + GameUtils.MinSecFormat((int)timer));
            AudioManager.SP.PlaySound("eventwon");   // event sound -- WON
        }
        else
        {
            if (winner != null)
                EventGUI.SP.SetEventAnnouncement(winner.name + string.Empty + Language.Get("EVENT_OTHERWON", "Game"));
            else
                EventGUI.SP.SetEventAnnouncement(Language.Get("EVENT_FINALSCORE", "Game") + ": " + currentScore);
            // Without a winner this is the time limit running out, and a multiplayer player
            // leading with at least one lap still hears the winning sound.
            if (winner == null && !IsSingleplayer() && EventManager.SP.ranking == 1 && currentScore > 0)
                AudioManager.SP.PlaySound("eventwon");   // event sound -- WON
            else
                AudioManager.SP.PlaySound("event-done"); // event sound -- LOST
        }
    }

    public override int GetPlayerReward()
    {
        // Each lap pays 1000, and finishing adds another 1000, so a finished two-lap race pays
        // 3000.
        return (int)currentScore * 1000 + (finished ? 1000 : 0);
    }
}
