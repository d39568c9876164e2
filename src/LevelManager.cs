/*
 * Tracks progress for the four game levels and keeps it in PlayerPrefs. Scenes from build index 3
 * upward are game levels, so OnLevelWasLoaded maps the scene to currentLevel, and every counter
 * writes into that level's slot; menus leave currentLevel at -1. Gameplay calls HitGap, AddScore,
 * AddEventWon and CompleteShadyDealer, and each of these re-runs CheckLevelProgress. That method
 * weighs gaps, events and score into a 0 to 1 value, announces 10% steps and offers the next level
 * once the value reaches 1. LoadStuff must run before any other call, because it allocates the
 * arrays the rest index.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
	/// <summary>
	/// Sizes every per-level array, so game scene build indices 3 to 6 map to levels 0 to 3.
	/// </summary>
	public const int numLevels = 4;
	/// <summary>
	/// Index into the per-level arrays for the loaded scene, or -1 outside a game level; the
	/// guarded methods skip their work at -1, while the AddStat methods assume a valid index.
	/// </summary>
	private int currentLevel = -1;
	
	/// <summary>
	/// Set in Awake to the most recent instance, so other code reaches the manager through it.
	/// </summary>
	public static LevelManager SP;
	
	//ACTUAL STATS
	float prevProgress = 0f;
	/// <summary>
	/// Filled in the inspector, not from PlayerPrefs. It is compared with the GapTrigger count of
	/// each loaded level and serves as the divisor for gap progress.
	/// </summary>
	public int[] totalGapsPerLevel;
	/// <summary>
	/// Runtime-only arrays that LoadStuff rebuilds from PlayerPrefs instead of serializing them
	/// with the scene.
	/// </summary>
	[System.NonSerialized]public int[] gapsHitPerLevel;
	[System.NonSerialized]public bool[] shadyDealerCompleted;
	[System.NonSerialized]public int[] eventsWon;
	[System.NonSerialized]public int[] totalScore;
	
	//STATS (FROM LVL DESIGN)
	[System.NonSerialized]public int[] statsStartedLevel;
	[System.NonSerialized]public int[] statsRacersMet;
	[System.NonSerialized]public float[] statsDistanceDriven;
	[System.NonSerialized]public int[] statsEventsDone;
	[System.NonSerialized]public int[] statsCashEarned;
	[System.NonSerialized]public int[] statsHighestCombo;
	[System.NonSerialized]public int[] statsCrates;
	
	//GAPS
	public Color gapTodoColor = Color.green;
	public Color gapDoneColor = Color.white;
    public Color gapAsTargetColor = Color.blue;
	
	/// <summary>
	/// Frame of the last handled load, so a second OnLevelWasLoaded in the same frame returns
	/// early.
	/// </summary>
	int lastFrame = -1;
	//MONOBEHAVIOUR
	
	
	void Awake(){
		// Loads the saved arrays first, then runs the load handler by hand so the scene open at
		// startup gets the same setup as later loads.
		SP = this;
		LoadStuff();
		OnLevelWasLoaded(Application.loadedLevel);
	}
	
	void OnLevelWasLoaded(  int lvl ) {
		//OnLevelLoaded gets called twice in our levels BLARGH
		if(lastFrame == Time.frameCount)
			return;
		lastFrame = Time.frameCount;
		//OnLevelLoaded gets called twice in our levels BLARGH
		Debug.Log("OnLevelLoaded "+lvl);
		
		if(GUIUtils.SP != null) {
			GUIUtils.SP.ShowSteamGreenlight();
		}
		
		
		if(Application.loadedLevel >= 3) //If in a game level
		{
			// Example: build index 5 gives level 2.
			currentLevel = Application.loadedLevel - 3;
			//Mark level as played
			PlayerPrefs.SetInt("PlayedLevel"+currentLevel,1);
			
			GapTrigger[] gaps = (GapTrigger[])FindObjectsOfType(typeof(GapTrigger));
			// A mismatch only logs an error; progress still divides by the inspector total.
			if(totalGapsPerLevel[currentLevel] != gaps.Length )
				Debug.LogError("Total number of gaps in LevelManager is not the same as the actual amount of gaps in the level! (is "+totalGapsPerLevel[currentLevel]+" and should be "+gaps.Length+") App.loadedLevel="+Application.loadedLevel);
			AddStatStartedLevel();
			
			// Seeding prevProgress with the current value stops CheckLevelProgress from announcing
			// percentages earned in earlier sessions, though it can still show the next-level
			// button.
			prevProgress = GetLevelProgress();
			CheckLevelProgress();
		}
		else
		{
			currentLevel = -1;
		}
	}

	/// <summary>
	/// Allocates each per-level array and fills it from PlayerPrefs, using 0 or false for keys
	/// never written. Each key is a fixed prefix plus the level index, e.g. eventsWonInLevel2.
	/// </summary>
	public void LoadStuff(){
        gapsHitPerLevel = new int[numLevels];
		shadyDealerCompleted = new bool[numLevels];
		eventsWon = new int[numLevels];
		totalScore = new int[numLevels];
		
		//STATS (FROM LVL DESIGN)
		statsStartedLevel = new int[numLevels];
		statsRacersMet = new int[numLevels];
		statsDistanceDriven = new float[numLevels];
		statsEventsDone = new int[numLevels];
		statsCashEarned = new int[numLevels];
		statsHighestCombo = new int[numLevels];
		statsCrates = new int[numLevels];
		
		for(int i=0;i<numLevels;i++)
		{
			gapsHitPerLevel[i] = PlayerPrefs.GetInt("gapsHitInLevel"+i,0);
			shadyDealerCompleted[i] = PlayerPrefs.GetInt("shadyDealerDoneInLevel"+i,0) == 1;
			eventsWon[i] = PlayerPrefs.GetInt("eventsWonInLevel"+i,0);
			totalScore[i] = PlayerPrefs.GetInt("totalScoreInLevel"+i,0);
			statsStartedLevel[i] = PlayerPrefs.GetInt("statsStartedLevel"+i,0);
			statsRacersMet[i] = PlayerPrefs.GetInt("statsRacersMet"+i,0);
			statsDistanceDriven[i] = PlayerPrefs.GetFloat("statsDistanceDriven"+i,0);
			statsEventsDone[i] = PlayerPrefs.GetInt("statsEventsDone"+i,0);
			statsCashEarned[i] = PlayerPrefs.GetInt("statsCashEarned"+i,0);
			statsHighestCombo[i] = PlayerPrefs.GetInt("statsHighestCombo"+i,0);
			statsCrates[i] = PlayerPrefs.GetInt("statsCrates"+i,0);
		}
	}
	
	/// <summary>
	/// Writes the arrays back under the keys LoadStuff reads. The gap count is left out because
	/// HitGap writes it as soon as it changes.
	/// </summary>
	public void SaveStuff(){
		for(int i=0;i<numLevels;i++)
		{
			PlayerPrefs.SetInt("shadyDealerDoneInLevel"+i,shadyDealerCompleted[i]?1:0);
			PlayerPrefs.SetInt("eventsWonInLevel"+i,eventsWon[i]);
			PlayerPrefs.SetInt("totalScoreInLevel"+i,totalScore[i]);
			PlayerPrefs.SetInt("statsStartedLevel"+i,statsStartedLevel[i]);
			PlayerPrefs.SetInt("statsRacersMet"+i,statsRacersMet[i]);
			PlayerPrefs.SetFloat("statsDistanceDriven"+i,statsDistanceDriven[i]);
			PlayerPrefs.SetInt("statsEventsDone"+i,statsEventsDone[i]);
			PlayerPrefs.SetInt("statsCashEarned"+i,statsCashEarned[i]);
			PlayerPrefs.SetInt("statsHighestCombo"+i,statsHighestCombo[i]);
			PlayerPrefs.SetInt("statsCrates"+i,statsCrates[i]);
		}
	}
	
	//GAPS
	public void HitGap(GapTrigger trigger){
		// Hit state lives in PlayerPrefs under the trigger's gapName, so each gap counts once
		// across all sessions and repeat hits change nothing.
		if(!IsGapHit(trigger)){
			PlayerPrefs.SetInt(trigger.gapName, 1);
			gapsHitPerLevel[currentLevel]++;
			PlayerPrefs.SetInt("gapsHitInLevel"+currentLevel,gapsHitPerLevel[currentLevel]);
			trigger.SetGapColor(Color.white);
			// Passes whether every gap in every level is found, comparing the summed hit counts
			// with the summed inspector totals.
			Achievements.SP.CheckAchievement(Achievement.FIND_ALL_GAPS, GetNumGapsHit() == GetTotalNumGaps() );
			CheckLevelProgress();
		}
	}
	
	public bool IsGapHit(GapTrigger trigger){
		// A null trigger is logged with the scene name and treated as not hit.
		if(trigger == null) {
			Debug.LogError(Application.loadedLevelName + " has a null GapTrigger");
			return false;
		}
		return PlayerPrefs.GetInt(trigger.gapName, 0) == 1;
	}
	
	public int GetNumGapsHit(){
		int num = 0;
        for (int i = 0; i < numLevels; i++)
			num += gapsHitPerLevel[i];
		return num;
	}
	
	public int GetTotalNumGaps(){
		int num = 0;
        for (int i = 0; i < numLevels; i++)
			num += totalGapsPerLevel[i];
		return num;
	}
	
	//SCORE / EVENTS
	public void AddScore(int score)
	{
		if(currentLevel != -1){
			// Each score also becomes the level's highest combo when it beats the stored one.
			if(statsHighestCombo[currentLevel] < score)
				statsHighestCombo[currentLevel] = score;
			totalScore[currentLevel]+=score;
			CheckLevelProgress();
		}
	}
	
	public void CompleteShadyDealer()
	{
		if(currentLevel != -1){
			shadyDealerCompleted[currentLevel] = true;
			CheckLevelProgress();
		}
	}
	
	public void AddEventWon()
	{
		if(currentLevel != -1){
			eventsWon[currentLevel]++;
			CheckLevelProgress();
		}
	}
	
	//PROGRESS
	public void CheckLevelProgress()
	{
        // The achievement check runs on every call, before the in-game and increase conditions
        // below.
        float prog = GetLevelProgress();	Achievements.SP.CheckLevelComplete(currentLevel,prog);
		if(GameUtils.AreWeInGame())
		if( prog > prevProgress )
		{
			// Announces only when a new 10% step is crossed. Going from 0.28 to 0.31 floors 2 to 3
			// and shows 30%, while 0.28 to 0.29 shows nothing and leaves prevProgress at 0.28, so
			// small gains add up.
			int curPer10 = Mathf.FloorToInt(prog*10);
			if(curPer10 > Mathf.FloorToInt(prevProgress*10))
			{
				prevProgress = prog;
				EventGUI.SP.ShowFeedback(Language.Get("LEVEL_PROGRESS","Game") + " "+(curPer10*10)+"%" , Color.white, 3f);
			}
			if(prog == 1f)
			{
				// CompletedLevel is only read here; the analytics event fires while that key is
				// unset.
				bool alreadyFinished = PlayerPrefs.GetInt("CompletedLevel"+currentLevel,0) != 0 ;
				EventGUI.SP.ShowFeedback(Language.Get("LEVEL_COMPLETED","Game"), Color.white, 4f);
				
				if (!alreadyFinished)
				{
					MINEVELAnalyticsLayer.TrackEvent("game.level.finished", "levelnumber", Application.loadedLevel+"");
				}
			}
		}
		
		// Runs even when progress did not rise, so a finished level offers the next one on every
		// check until the next level has been played.
		if(prog >= 1f && GameUtils.AreWeInGame())
		{
			bool nextLevelPlayed = PlayerPrefs.GetInt("PlayedLevel"+(currentLevel+1),0) == 1;
			// The last level has no next level to offer.
			if(!nextLevelPlayed && currentLevel+1 != numLevels)
			{
				//Show next button
				if(!(Application.isWebPlayer && Application.loadedLevel >= 4))
				{
				EventGUI.SP.ShowFeedback(Language.Get("LEVEL_COMPLETED","Game"), Color.white, 4f);
				GameGUI.SP.ShowNextLevelButton();
			}
		}
		}
	}
	
	public float GetLevelProgress(){
		return GetLevelProgress(currentLevel);
	}
	/// <summary>
	/// Weights gaps at 30%, events won at 40% and score at 30%, each capped at its target. Example
	/// for level 0: 5 of 10 gaps gives 0.15, 1 of 2 events gives 0.2, and a score of 60000 against
	/// 50000 is capped to 0.3, for a total of 0.65.
	/// </summary>
	public float GetLevelProgress(int level){
		if(level <0 || level >= numLevels){
            Debug.LogError("I dont know anything about level " + level + " :(");
        }
		
		float part1 = 0.3f * Mathf.Clamp01((float)(gapsHitPerLevel[level])/(float)(totalGapsPerLevel[level]));
		
            float part2 = 0.4f * Mathf.Clamp01(Mathf.InverseLerp(0, GetLevelTargetEventsWon(level), Mathf.Min(GetLevelTargetEventsWon(level), eventsWon[level])));
		
            float part3 = 0.3f * Mathf.Clamp01(Mathf.InverseLerp(0, GetLevelTargetScore(level), Mathf.Min(GetLevelTargetScore(level), totalScore[level])));
		
		
        float total = (part1 + part2 + part3);
        return total;
	}
	
	
	/// <summary>
	/// Web builds lock levels 2 and 3; a web winter edition leaves only level 3 open.
	/// </summary>
	public bool IsLevelLockedForPlatform( int lvl ) 	{
		if(Application.isWebPlayer && GameUtils.buildSettings.winterEdition)
			return lvl != 3;
		
		if(Application.isWebPlayer && lvl >= 2)		return true;
		return false;
	}
	/// <summary>
	/// Apart from the web winter case, level 0 is always open, and a later level also needs the
	/// previous level at full progress: level 2 needs GetLevelProgress(1) to reach 1.
	/// </summary>
	public bool CanPlayLevel(int lvl) {
		if(Application.isWebPlayer && GameUtils.buildSettings.winterEdition) 		return lvl == 3;
		
		if(lvl < 1)	//level 0 or lower is always playable
			return true;
		
		if(IsLevelLockedForPlatform(lvl))
			return false;
		
		return GetLevelProgress(lvl-1) >= 1f;
	}
	
	/// <summary>
	/// An unknown level logs an error and falls back to a larger target.
	/// </summary>
	public int GetLevelTargetScore(int lvl) {
		if(lvl == 0) return 50000;
		if(lvl == 1) return 100000;
		if(lvl == 2) return 250000;
		if(lvl == 3) return 500000;
		
		Debug.LogError("GetLevelTargetScore unknown lvl: "+lvl);
		return 1000000;
	}
	
	public int GetLevelTargetEventsWon(int lvl) {
		if(lvl == 0) return 2;
		if(lvl == 1) return 5;
		if(lvl == 2) return 10;
		if(lvl == 3) return 20;
		Debug.LogError("GetLevelTargetEventsWon unknown lvl: "+lvl);
		return 50;
	}

	
	//STATS
	public void AddStatStartedLevel()
	{
		// The AddStat methods index currentLevel without the -1 check, so they must only be called
		// while a game level is loaded.
		statsStartedLevel[currentLevel]++;
	}
	public void AddStatRacerMet()
	{
		statsRacersMet[currentLevel]++;
	}
	public void AddStatDistanceDriven(float dist)
	{
		statsDistanceDriven[currentLevel]+= dist;
	}
	public void AddStatEventsDone()
	{
		statsEventsDone[currentLevel]++;
	}
	public void AddStatCashEarned(int cash)
	{
		statsCashEarned[currentLevel]+=cash;
	}
	public void AddStatHighestCombo(int score)
	{
		statsHighestCombo[currentLevel]=score;
	}
	public void AddStatCratePickup()
	{
		statsCrates[currentLevel]++;
	}
}
