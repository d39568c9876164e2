/*
 * Runs a king-of-the-hill event over Photon RPCs. The master client picks the crown's start spot
 * and sends it to itself; other clients raise a start request, which the master answers in
 * EventUpdate with the spot and the current holder. Each frame the crown follows the holder's car,
 * or else waits at its spot. The local holder scores seconds, while a nearby non-holder asks the
 * master for the crown, and the master broadcasts the change. The holder, crownSpot and lastChange
 * are kept on every client by the CrownTaken and CrownDropped RPCs, and both are ignored once the
 * event is disabled.
 */
using UnityEngine;

/// <summary>
/// The crown waits at a spot; whoever drives to it (or to its holder) takes it, and the holder
/// scores a point per second. Falling out of the level drops it back at its spot.
/// </summary>
public class Event_KingOfTheCrown : BaseEvent
{
    /// <summary>
    /// A claim needs the local car within 8 units of crownSpot, which is the holder's car position
    /// while someone holds it.
    /// </summary>
    const float takeDistance = 8;
    const float takeCooldown = 3; // seconds after a change before the crown can move again
    PhotonPlayer holder;
    Vector3 startSpot;
    Vector3 crownSpot;
    GameObject crownObject;
    /// <summary>
    /// Starting at -100 lets the first claim pass both the cooldown and the once-a-second claim
    /// check right away.
    /// </summary>
    float lastChange = -100;
    float lastClaim = -100;

    public override void EventStart()
    {
        EventGUI.SP.SetScoreTabText(Language.Get("SCORETAB_CROWN", "Game"));
        timeLeft = 120;
        if (PhotonNetwork.isMasterClient)
        {
            startSpot = PickStartSpot();
            // The master sends the setup to itself, so it creates the crown in the same way as
            // every other client.
            photonView.RPC("SetupCrown", PhotonNetwork.player, startSpot);
        }
        else
        {
            TriggerStartRequestFlag();
        }
        SetupSingleplayer(45, 5, Language.Get("EVENT_LOST_SINGLEPLAYER", "Game"));
    }

    // The spawn point farthest from the master's car, so nobody starts with the crown.
    Vector3 PickStartSpot()
    {
        // This is the fallback when the level has no SpawnPoint. Because best starts at -1, the
        // first spawn point found always replaces it.
        Vector3 spot = new Vector3(500, 10, 500);
        // This assumes the master has a car. EventManager.StartEvent returns early when GetPlayer
        // is null.
        Vector3 carPos = GameManager.SP.GetPlayer().transform.position;
        float best = -1;
        foreach (SpawnPoint sp in (SpawnPoint[])FindObjectsOfType(typeof(SpawnPoint)))
        {
            float dist = Vector3.Distance(sp.transform.position, carPos);
            if (dist > best)
            {
                best = dist;
                spot = sp.transform.position;
            }
        }
        return spot;
    }

    [RPC]
    void SetupCrown(Vector3 spot, PhotonMessageInfo info)
    {
        RemoveStartRequestFlag();
        startSpot = crownSpot = spot;
        // The master can answer a start request more than once, so a second SetupCrown must not
        // create a second crown.
        if (crownObject == null)
        {
            crownObject = (GameObject)Instantiate(Resources.Load("Crown"));
        }
    }

    public override void EventUpdate()
    {
        foreach (PhotonPlayer player in PhotonNetwork.otherPlayers)
        {
            if (CheckSendStartRequest(player))
            {
                photonView.RPC("SetupCrown", player, startSpot);
                if (holder != null)
                    photonView.RPC("CrownTaken", player, holder);
            }
        }
        if (crownObject == null)
            return;

        GameObject myCar = GameManager.SP.GetPlayer();
        GameObject holderCar = null;
        // If the holder's car is not found, crownSpot keeps its last value and the crown stays
        // there.
        if (holder != null)
            holderCar = holder.isLocal ? myCar : GameManager.SP.GetCarFromPlayer(holder);
        if (holderCar != null)
            crownSpot = holderCar.transform.position;
        crownObject.transform.position = crownSpot + Vector3.up * 2;

        if (holder == PhotonNetwork.player)
        {
            // The score is in seconds held. FormatScore shows it as min:sec, and GetPlayerReward
            // pays for each full 20 seconds.
            currentScore += Time.deltaTime;
        }
        else if (myCar != null && Time.time > lastChange + takeCooldown && Time.time > lastClaim + 1
            && Vector3.Distance(myCar.transform.position, crownSpot) < takeDistance)
        {
            // lastClaim limits this client to one claim request per second while it waits for the
            // master's answer.
            lastClaim = Time.time;
            photonView.RPC("ClaimCrown", PhotonTargets.MasterClient, PhotonNetwork.player);
        }

        string text;
        if (IsSingleplayer())
            text = Language.Get("EVENTINFO_CROWN_SP", "Game") + " " + singlePlayerGoal + " " + Language.Get("EVENTINFO_CROWN_SP2", "Game");
        else if (holder == PhotonNetwork.player)
            text = Language.Get("EVENTINFO_CROWN_HOLD", "Game");
        else if (holder != null)
            text = holder.name + " " + Language.Get("EVENTINFO_CROWN_OTHER", "Game");
        else
            text = Language.Get("EVENTINFO_CROWN", "Game");
        EventGUI.SP.SetEventText(text + " " + Language.Get("TIME_LEFT", "Game") + ": ", (int)timeLeft);
    }

    // The master client decides who gets the crown, so two claims cannot both win.
    [RPC]
    void ClaimCrown(PhotonPlayer claimer, PhotonMessageInfo info)
    {
        // The cooldown is checked again here because several claims can reach the master. Once
        // CrownTaken has set lastChange, any claim in the next 3 seconds is refused.
        if (enabled && PhotonNetwork.isMasterClient && claimer != holder && Time.time > lastChange + takeCooldown)
        {
            photonView.RPC("CrownTaken", PhotonTargets.All, claimer);
        }
    }

    [RPC]
    void CrownTaken(PhotonPlayer newHolder, PhotonMessageInfo info)
    {
        if (!enabled)
            return;
        holder = newHolder;
        lastChange = Time.time;
        EventManager.SP.markPlayerAsYellow = holder;
        if (holder == PhotonNetwork.player)
        {
            EventGUI.SP.ShowFeedback(Language.Get("CROWN_TAKEN", "Game"), Color.yellow, 1);
            AudioManager.SP.PlaySound("coin-pickup");
        }
        else
            EventGUI.SP.ShowFeedback(holder.name + " " + Language.Get("CROWN_OTHER_TOOK", "Game"), Color.white, 1);
    }

    public void WeGotRespawned()
    {
        if (enabled && holder == PhotonNetwork.player)
        {
            // Only the holder broadcasts the drop, so each respawn sends a single CrownDropped.
            photonView.RPC("CrownDropped", PhotonTargets.All);
        }
    }

    [RPC]
    void CrownDropped(PhotonMessageInfo info)
    {
        if (!enabled)
            return;
        if (holder == PhotonNetwork.player)
            EventGUI.SP.ShowFeedback(Language.Get("CROWN_LOST", "Game"), Color.red, 1);
        holder = null;
        EventManager.SP.markPlayerAsYellow = null;
        // The crown goes back to the start spot, and because lastChange is reset, nobody can take
        // it for takeCooldown seconds.
        crownSpot = startSpot;
        lastChange = Time.time;
    }

    public override void EventEnd(PhotonPlayer winner)
    {
        // Disabling first makes any CrownTaken or CrownDropped that arrives late return without
        // doing anything.
        enabled = false;
        CheckSPWin((int)currentScore);
        holder = null;
        EventManager.SP.markPlayerAsYellow = null;
        if (crownObject != null)
            Destroy(crownObject);
        EventGUI.SP.SetEventText(Language.Get("EVENT_DONE", "Game"));
        EventGUI.SP.SetEventAnnouncement(Language.Get("EVENT_FINALSCORE", "Game") + ": " + FormatScore(currentScore));
        if (EventManager.SP.ranking == 1 && currentScore > 0 && (!IsSingleplayer() || WonSingleplayer()))
            AudioManager.SP.PlaySound("eventwon");      // event sound -- WON
        else
            AudioManager.SP.PlaySound("event-done");    // event sound -- LOST
    }

    public override string FormatScore(float score)
    {
        return GameUtils.MinSecFormat((int)score);
    }

    public override int GetPlayerReward()
    {
        // Integer division pays 1000 per full 20 seconds: 65 seconds gives 3 × 1000 = 3000, and 19
        // seconds gives 0.
        return ((int)currentScore / 20) * 1000;
    }
}
