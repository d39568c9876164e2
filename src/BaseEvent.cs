/*
 * Base for timed events. Awake gives the player control and runs the subclass's EventStart. Update
 * runs EventUpdate, counts timeLeft down, ends the event at zero and then pushes currentScore to
 * the Photon player properties. Subclasses use the requestStartRPC flag so the master client
 * answers each other client once. A single-player goal is stored per event type in PlayerPrefs and
 * moves after every win or loss.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class BaseEvent : Photon.MonoBehaviour
{
    public float currentScore = 0;
    /// <summary>
    /// Starts at -1, so even a score of 0 differs and is sent once.
    /// </summary>
    float prevScore = -1;
    float lastUpdateSent = 0;
    public bool useTimeLimit = true;
    public float timeLeft = 120;
    /// <summary>
    /// Stays -1 unless SetupSingleplayer runs in a room with at most one player, and IsSingleplayer
    /// only tests that it is above zero.
    /// </summary>
    public int singlePlayerGoal = -1;
    int singlePlayerScore = -1;
    int goalSPincrease = -1;
    public string singlePfailedText = string.Empty;

    /// <summary>
    /// Players the master client has already answered, so CheckSendStartRequest returns true only
    /// once per player.
    /// </summary>
    List<PhotonPlayer> peopleWeSentStartRequestsTo = new List<PhotonPlayer>();    

    public virtual void EventUpdate() { }
    public virtual void EventFixedUpdate() { }
    public virtual void EventStart() { }
    public virtual void EventEnd(PhotonPlayer winner) { }

    void Awake()
    {
        GameManager.SP.GetPlayer().GetComponent<PlayerController>().AllowControl();
        EventGUI.SP.SetScoreTabText(Language.Get("SCORETAB_SCORE", "Game"));
        // EventStart runs from Awake, so subclass setup is done before the first Update.
        EventStart();
    }

    public void SetupSingleplayer(int defaultTarget, int targetChange, string failedText)
    {
        if (PhotonNetwork.room != null && PhotonNetwork.room.playerCount <= 1)
        {
            singlePfailedText = failedText;
            // The goal is saved per concrete event type, because GetEventName returns the runtime
            // class name.
            singlePlayerGoal = PlayerPrefs.GetInt("eventSP" + GetEventName(), defaultTarget);
            // The stored goal is never easier than defaultTarget. With default 150 and change 25,
            // a saved 125 is raised back to 150. With a negative change the goal is capped at the
            // default instead.
            if (targetChange > 0)
            {
                if (singlePlayerGoal < defaultTarget)
                    singlePlayerGoal = defaultTarget;
            }
            else
            {
                if (singlePlayerGoal > defaultTarget)
                    singlePlayerGoal = defaultTarget;
            }
            goalSPincrease = targetChange;
        }
    }

    public bool IsSingleplayer()
    {
        return singlePlayerGoal > 0;
    }

    public bool WonSingleplayer()
    {
        // A positive step means higher scores win. Otherwise the score must be at or under the
        // goal, as with a time.
        if (goalSPincrease > 0)
            return singlePlayerScore >= singlePlayerGoal;
        else
            return singlePlayerScore <= singlePlayerGoal;
    }

    public void CheckSPWin(int score)
    {
        singlePlayerScore = score;
        if (!IsSingleplayer())
            return;
        // A win saves the goal one step further and a loss saves it three steps back. With goal
        // 200 and step 25 that is 225 or 125, and 125 is clamped on the next SetupSingleplayer.
        if (WonSingleplayer())
        {
            PlayerPrefs.SetInt("eventSP" + GetEventName(), singlePlayerGoal + goalSPincrease);
        }
        else
        {
            PlayerPrefs.SetInt("eventSP" + GetEventName(), singlePlayerGoal - goalSPincrease * 3);
        }
    }

    public string GetEventName()
    {
        return (this.GetType().ToString());
    }

    public void TriggerStartRequestFlag()
    {
        Hashtable hash = new Hashtable();
        hash["requestStartRPC"] = true;
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.SetPlayerCustomProperties(hash);
        }
    }

    public void RemoveStartRequestFlag()
    {
        Hashtable hash = new Hashtable();
        // Writing null for the key clears the flag, so the master's CheckSendStartRequest no
        // longer sees it.
        hash["requestStartRPC"] = null;
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.SetPlayerCustomProperties(hash);
        }
    }

    public bool CheckSendStartRequest(PhotonPlayer player)
    {
        // Only the master answers, and only for a player not yet answered who still carries the
        // flag.
        if (PhotonNetwork.isMasterClient)
            if(!peopleWeSentStartRequestsTo.Contains(player))
                if (player.customProperties["requestStartRPC"] != null)
                {
                    peopleWeSentStartRequestsTo.Add(player);
                    return true;
                }
        return false;
    }

    void Update()
    {
        EventUpdate();
        if (useTimeLimit)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
            {
                timeLeft = 0;
                // A null winner marks a timeout. Disabling the component stops later Update and
                // FixedUpdate calls, so this end runs once.
                EventEnd(null);
                enabled = false;
            }
        }
        SyncScore();
    }

    void FixedUpdate()
    {
        EventFixedUpdate();
    }

    public void SyncScore()
    {
        // Sends only a changed score, at most every 0.25 s. A change inside that window stays
        // pending, because prevScore still differs, and goes out on a later frame.
        if (prevScore != currentScore)
            if(Time.time - lastUpdateSent > 0.25f)
            {
                prevScore = currentScore;
                lastUpdateSent = Time.time;
                Hashtable hash = new Hashtable();
                hash["score"] = currentScore;
                if (PhotonNetwork.connected)
                {
                    PhotonNetwork.SetPlayerCustomProperties(hash);
                }
            }
    }

    public virtual Vector3 GetIndicatorTarget()
    {
        return Vector3.zero;
    }

    public virtual string FormatScore(float score)
    {
        // A fractional score keeps two decimals, so 12.5 gives "12.50". Whole numbers show none,
        // so 1500 gives "1,500" in cultures with comma separators.
        if (score != Mathf.Floor(score)) // if score is not integer
            return score.ToString("N2");
        else
            return score.ToString("N0");
    }

    public virtual int GetPlayerReward()
    {
        return 0;
    }

}
