/*
 * Coin-collection event. The master takes a random seed and sends it through the SpawnCoins RPC to
 * every client, itself included, so all of them build the same 150 coin positions and colours.
 * Clients that started later raise the start-request flag, and the master's EventUpdate replies
 * with the same seed. Coins then appear one per frame, and GrabCoin adds their points while the
 * event runs. EventEnd checks the single-player goal and removes the coins.
 */
using UnityEngine;

public class Event_Collect : BaseEvent
{
    /// <summary>
    /// Holds both the coin count and, as EventUpdate counts it down, the index of the next coin to
    /// spawn.
    /// </summary>
    int numberOfCoins = 150;
    Vector3[] spawnPositions;
    CoinType[] coinTypes;
    bool readyToSpawn;
    int seedToUse;

    public override void EventStart()
    {
        timeLeft = 120;
        if (PhotonNetwork.isMasterClient)
        {
            seedToUse = UnityEngine.Random.seed;
            // The master sends the RPC to itself, so it spawns coins through the same path as the
            // other clients.
            photonView.RPC("SpawnCoins", PhotonNetwork.player, seedToUse);
        }
        else
        {
            TriggerStartRequestFlag();
        }
        // In single player the goal starts at 150 points and rises by 25 after each win.
        SetupSingleplayer(150, 25, Language.Get("EVENT_LOST_SINGLEPLAYER","Game"));
    }

    [RPC]
    void SpawnCoins(int seed, PhotonMessageInfo info)
    {
        RemoveStartRequestFlag();
        // Seeding Unity's generator with the shared seed makes the Range and value calls below
        // return the same sequence on every client.
        UnityEngine.Random.seed = seed;
        Vector3 middlePos = new Vector3(750, 300, 750);
        spawnPositions = new Vector3[numberOfCoins];
        coinTypes = new CoinType[numberOfCoins];
        for (int i = 0; i < numberOfCoins; i++)
        {
            // Integer Range excludes its upper bound, so x and z fall in 150..1349 and y in
            // 275..324.
            Vector3 pos = middlePos + new Vector3(UnityEngine.Random.Range(-600, 600), UnityEngine.Random.Range(-25, 25), UnityEngine.Random.Range(-600, 600));
            spawnPositions[i] = pos;
            CoinType destType = CoinType.Yellow;
            // Three quarters of the coins stay yellow. Of the rest a quarter turn red, about 6.25%
            // red and 18.75% blue overall.
            if(UnityEngine.Random.value < 0.25f)
            {
                if (UnityEngine.Random.value < 0.25f)
                    destType = CoinType.Red;
                else
                    destType = CoinType.Blue;
            }
            coinTypes[i] = destType;
        }
        // EventUpdate spawns nothing until this is set, so it never reads the arrays before they
        // are filled.
        readyToSpawn = true;
    }

    public override void EventUpdate()
    {
        foreach (PhotonPlayer player in PhotonNetwork.otherPlayers)
        {
            if (CheckSendStartRequest(player))
            {
                photonView.RPC("SpawnCoins", player, seedToUse);
            }
        }

        if (numberOfCoins > 0 && readyToSpawn)
        {
            // One coin spawns per frame, from the last index down. After 150 frames the count
            // reaches zero and spawning stops.
            numberOfCoins--;
            GameObject go = (GameObject)Instantiate(Resources.Load("Coin"), spawnPositions[numberOfCoins], Quaternion.identity);
            go.GetComponent<Coin>().SetCoinType(coinTypes[numberOfCoins]);
        }

        if(singlePlayerGoal > 0)
        {
            EventGUI.SP.SetEventText(Language.Get("EVENTINFO_COLLECT_SP","Game") + " " + singlePlayerGoal+ " " + Language.Get("EVENTINFO_COLLECT_SP2","Game")
            + " " + Language.Get("TIME_LEFT","Game") + ": ", (int)timeLeft);
        }
        else
        {
            EventGUI.SP.SetEventText(Language.Get("EVENTINFO_COLLECT", "Game") + " " + Language.Get("TIME_LEFT", "Game") + ": ", (int)timeLeft);
        }

    }



    public override void EventEnd(PhotonPlayer winner)
    {
        // Only whole points count toward the goal, and this call also saves the next goal.
        CheckSPWin((int)currentScore);

        Coin[] coins = (Coin[])FindObjectsOfType(typeof(Coin));
        foreach (Coin c in coins)
        {
            Destroy(c.gameObject);
        }
        EventGUI.SP.SetEventText(Language.Get("EVENT_DONE","Game"));
        EventGUI.SP.SetEventAnnouncement(Language.Get("EVENT_FINALSCORE","Game") + ": " + currentScore);
        // The win sound needs first place and, in single player, the goal reached as well.
        if (EventManager.SP.ranking == 1 && (!IsSingleplayer() || WonSingleplayer()))
            AudioManager.SP.PlaySound("eventwon");      // event sound -- WON
        else
            AudioManager.SP.PlaySound("event-done");    // event sound -- LOST
    }

    public void GrabCoin(CoinType type)
    {
        // enabled turns false when time runs out, so coins touched after the end add nothing.
        if (enabled) // I need to grab it locally
        {
            int score = 0;
            if (type == CoinType.Yellow)
            {
                score = 10;
                EventGUI.SP.ShowFeedback(Language.Get("COLLECT_COIN","Game") + " +10", Color.yellow, 0.75f);
            }
            if (type == CoinType.Blue)
            {
                score = 25;
                EventGUI.SP.ShowFeedback(Language.Get("COLLECT_BLUECOIN", "Game") + " +25", Color.blue, 0.75f);
            }
            else if (type == CoinType.Red)
            {
                score = 50;
                EventGUI.SP.ShowFeedback(Language.Get("COLLECT_REDCOIN", "Game") + " +50", Color.red, 0.75f);
            }

            currentScore += score;
        }
    }

    public override int GetPlayerReward()
    {
        // Integer division counts whole hundreds: 470 points gives 4, so the reward is 4000.
        int points = (int)currentScore / 100;
        return points * 1000;
    }


}
