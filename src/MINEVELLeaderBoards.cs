/*
 * Exposes itself through the static SP reference, set in Awake. Scores are posted by evaluating
 * JavaScript in the hosting web page, which calls the Kongregate stats API.
 */
using UnityEngine;
using System.Collections.Generic;

public class MINEVELLeaderBoards : MonoBehaviour
{
    public static MINEVELLeaderBoards SP = null;
 
    [System.NonSerialized]
    public List<LeaderboardsItem> worldItems;

    [System.NonSerialized]
    public List<LeaderboardsItem> friendsItems;

    [System.NonSerialized]
    public int numberOfItems = 100;

    public bool highscoresReady = false;
    

    void Awake()
    {
        //make this a singleton for easy acess..
        SP = this;
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public void RetrieveHighscores()
    {
    }
	
    public void PostHighScore(string name, int score)
    {
        // The score is concatenated straight into the script text, e.g. 12 gives
        // kongregate.stats.submit("playerlevel",12); the name argument is not sent.
        Application.ExternalEval("kongregate.stats.submit(\"playerlevel\"," + score + ");");
    }
}
