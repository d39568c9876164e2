/*
 * Singleton player profile: cash, selected car and level, one CarInfo per car prefab, lifetime
 * stats and sound settings, all kept in PlayerPrefs under fixed keys. Awake sizes the car array
 * and Start calls ReloadInfo, which rebuilds every CarInfo from stored flags plus derived costs
 * and level requirements. GiveCash credits money and, for gains, checks which cars have become
 * purchasable and updates any open GUIs. The player level is derived from how far the unlocked
 * cars are levelled. SaveInfo writes everything back, and also has LevelManager save its data
 * before flushing.
 */
using UnityEngine;
using System.Collections;

public class PlayerManager : MonoBehaviour {
	
	public static PlayerManager SP;
	
	//show car prefabs.
	public string[] carPrefabNames;
	
	public int numCars;
	public int numAvailableCars;
	
	public CarInfo[] cars;
	
	
	// player stuff
	public string playerName;
	public int cash;
	public int selectedCar;
	public int selectedLevel;
	public string previousLevelName = string.Empty;
	public string previousRoomName = string.Empty;
	public bool hasLoadedInfo = false;
	public int previousTotalWins;
	
	[System.NonSerialized]
	public static float XPPerLevel = 500;
	[System.NonSerialized]
	public static float XPMultiplyPerLevel = 1.14f;
	
	//STATS:
	public int totalCashEarned;
	public int lifeTimeWins;
	public float totalPlaytime;
	public int totalScore;
	public float totalDistance;
	public int totalHorns;
	public int totalCrashes;
	public int totalMatches;
	public float totalDriftDistance;
	
	public bool enableSFX;
	public bool enableMusic;
	
	/// <summary>
	/// Compares against the name derived from the current device, so renaming the device changes
	/// the result.
	/// </summary>
	public bool isUsingDefaultName { get { return playerName == GetDefaultName(); } }
	
	void Awake(){
		SP = this;
		
		numCars = carPrefabNames.Length;
		numAvailableCars = numCars;
		
		// Only the array is allocated here; LoadPrefs creates each entry, so GetCarInfo needs
		// ReloadInfo to have run first.
		cars = new CarInfo[numCars];
	}
	
	void Start(){
		// On first launch, one of cars 0 to 2 is picked, because the upper bound of the int Range
		// is exclusive. It is written to "selectedCar", so the ReloadInfo below reads the same
		// value back.
		if(PlayerPrefs.GetInt("firstStartup",0) == 0){
			PlayerPrefs.SetInt("firstStartup",1);
			int randomCar = UnityEngine.Random.Range(0,3);
			PlayerPrefs.SetInt("selectedCar", randomCar );
			selectedCar = randomCar;
		}
		
		ReloadInfo();
	}
	
	public string GetCarResource( int carNum ){
		return "Vehicles/" + carPrefabNames[carNum];
	}
	
	public CarInfo GetCarInfo(){
		return cars[selectedCar];
	}
	
	public void ReloadInfo(){
		// A Unity coroutine runs up to its first yield inside StartCoroutine, so every field is
		// loaded by the time this returns.
		StartCoroutine ( LoadPrefs());
	}
	
	public void SaveInfo(){
		StartCoroutine(SavePrefs());
	}
	
	/// <summary>
	/// Replaces every CarInfo with a fresh one, so any in-memory car changes not yet saved by
	/// SavePrefs are lost.
	/// </summary>
	IEnumerator LoadPrefs(){
		
		playerName = PlayerPrefs.GetString("playerName", GetDefaultName() );
		cash = PlayerPrefs.GetInt("cash",15000);
		selectedCar = PlayerPrefs.GetInt("selectedCar",0);
		selectedLevel = PlayerPrefs.GetInt("selectedLevel",0);
		
		// The winter edition on the web player always starts on level 3, whatever was saved.
		if(Application.isWebPlayer && GameUtils.buildSettings.winterEdition){
			selectedLevel = 3;
		}
		
		enableSFX = PlayerPrefs.GetInt("sfx",1) == 1 ? true : false;
		enableMusic = PlayerPrefs.GetInt("music",1) == 1 ? true : false;
		
		
		
		
		numAvailableCars = 0;
		for(int i=0;i<numCars;i++){
			cars[i] = new CarInfo();
			cars[i].carNR = i;
			cars[i].unlocked = PlayerPrefs.GetInt("car"+i+"unlocked",0 ) == 1 ? true : false;
			cars[i].canBePurchased = PlayerPrefs.GetInt("car"+i+"purchasepossible",0 ) == 1 ? true : false;
			// Unsaved cars default to "just unlocked", but a car that is already unlocked is never
			// flagged.
			cars[i].wasJustUnlocked = PlayerPrefs.GetInt("car"+i+"wasJustUnlocked",1 ) == 1 && !cars[i].unlocked ? true : false;
			
			cars[i].topSpeedCounter = PlayerPrefs.GetFloat("car"+i+"topspeedcounter",0 );
			cars[i].accelCounter =    PlayerPrefs.GetFloat("car"+i+"accelCounter",0 );
			cars[i].handlingCounter = PlayerPrefs.GetFloat("car"+i+"handlingCounter",0 );
			cars[i].boostCounter =    PlayerPrefs.GetFloat("car"+i+"boostCounter",0 );
			
			// Cost rises 2500 per index: car 3 costs 20000 and car 10 costs 37500.
			cars[i].cost = (i-1) * 2500 + 15000;
			// Truncated: car 3 needs level 2 (2.6) and car 20 needs level 17 (17.39).
			cars[i].levelNeeded = (int)(i/1.15f);
			
			// On the web player, requirements above 7 drop by one, and by one more if still above
			// 13. For example, car 20 goes from 17 to 16 to 15.
			if(Application.isWebPlayer){
				if( cars[i].levelNeeded > 7){
					cars[i].levelNeeded -= 1;
				}
				if( cars[i].levelNeeded > 13){
					cars[i].levelNeeded -= 1;
				}
			}
			
			// The first three cars override the formula above with a flat 5000.
			if(i==0 || i==1 || i ==2){
				cars[i].cost = 5000;
			}
						
			// Special-unlock cars are matched by prefab name, and their level requirement is
			// cleared because they are unlocked some other way.
			if(carPrefabNames[i] == "vehicle_news_van"){
				cars[i].specialUnlockType = CarSpecialUnlockType.socialmedia;
				cars[i].levelNeeded = 0;
			}
			else if(carPrefabNames[i] == "vehicle_snow_plow" || carPrefabNames[i] == "vehicle_muscle_pimp" || carPrefabNames[i] == "vehicle_jeep" || carPrefabNames[i] == "vehicle_tank"){
				cars[i].specialUnlockType = CarSpecialUnlockType.shadydealer;
				cars[i].levelNeeded = 0;
			}
			
			// Every special-unlock car, plus a fixed set of indexes, is hidden on the web player.
			cars[i].lockedOnWeb = cars[i].specialUnlockType != CarSpecialUnlockType.none || i == 7 || i == 15 || i == 23  || i == 24
				|| i == 17 || i == 13 || i == 21 || i == 22;
			
			// Off the web player all cars count as available; on it, only those not locked there
			// count.
			if(!Application.isWebPlayer || (Application.isWebPlayer && !cars[i].lockedOnWeb)){
				numAvailableCars++;
			}
				
		}
		
		// With no stored total, lifetime earnings start equal to the current cash.
		totalCashEarned = PlayerPrefs.GetInt("totalCash",cash);
		lifeTimeWins = PlayerPrefs.GetInt("lifeTimeWins",0);
		totalPlaytime = PlayerPrefs.GetFloat("playTime",0);
		totalScore = PlayerPrefs.GetInt("totalScore",0);
		totalDistance = PlayerPrefs.GetFloat("totalDistance",0);
		totalHorns = PlayerPrefs.GetInt("totalHorns",0);
		totalCrashes = PlayerPrefs.GetInt("totalCrashes",0);
		totalMatches = PlayerPrefs.GetInt("totalMatches",0);
		totalDriftDistance = PlayerPrefs.GetFloat("totalDriftDistance",0);
		

		
		hasLoadedInfo = true;
		
		yield return true;
	}
	
	/// <summary>
	/// Writes the same keys LoadPrefs reads, including the derived car flags. LevelManager saves
	/// its data before PlayerPrefs.Save flushes everything.
	/// </summary>
	IEnumerator SavePrefs(){
		PlayerPrefs.SetString("playerName", playerName );
		PlayerPrefs.SetInt("cash", cash );
		PlayerPrefs.SetInt("selectedCar", selectedCar );
		PlayerPrefs.SetInt("selectedLevel", selectedLevel );
		PlayerPrefs.SetInt("sfx",enableSFX ? 1 : 0 );
		PlayerPrefs.SetInt("music",enableMusic ? 1 : 0);
		
		for(int i=0;i<numCars;i++){
			PlayerPrefs.SetInt("car"+i+"unlocked",cars[i].unlocked ? 1 : 0);
			PlayerPrefs.SetInt("car"+i+"purchasepossible",cars[i].canBePurchased ? 1 : 0);
			PlayerPrefs.SetInt("car"+i+"wasJustUnlocked",cars[i].wasJustUnlocked ? 1 : 0);
			
			PlayerPrefs.SetFloat("car"+i+"topspeedcounter",cars[i].topSpeedCounter);
			PlayerPrefs.SetFloat("car"+i+"accelCounter",cars[i].accelCounter);
			PlayerPrefs.SetFloat("car"+i+"handlingCounter",cars[i].handlingCounter);
			PlayerPrefs.SetFloat("car"+i+"boostCounter",cars[i].boostCounter);
		}
		
		PlayerPrefs.SetInt("totalCash",totalCashEarned );
		PlayerPrefs.SetInt("lifeTimeWins",lifeTimeWins );
		PlayerPrefs.SetFloat("playTime",totalPlaytime );
		PlayerPrefs.SetInt("totalScore",totalScore);
		PlayerPrefs.SetFloat("totalDistance",totalDistance);
		PlayerPrefs.SetInt("totalHorns",totalHorns);
		PlayerPrefs.SetInt("totalCrashes",totalCrashes);
		PlayerPrefs.SetInt("totalMatches",totalMatches);
		PlayerPrefs.SetFloat("totalDriftDistance",totalDriftDistance);
		
		
		LevelManager.SP.SaveStuff();
		
		PlayerPrefs.Save();
		
		yield return true;
	}
	
	/// <summary>
	/// Device names longer than 12 characters are cut to their first 12.
	/// </summary>
	public string GetDefaultName(){
		string rtnName = SystemInfo.deviceName;
		if(rtnName.Length > 12){
			rtnName = rtnName.Substring(0,12);
		}
		return rtnName;
	}
	
	public void GiveCash(int newCash){
		GiveCash(newCash,false);
	}
	
	/// <summary>
	/// A positive amount is doubled while the cash boost is active, unless ignoreCashBoost is set:
	/// with the boost, 300 becomes 600.
	/// </summary>
	public void GiveCash(int newCash, bool ignoreCashBoost){
        if ( ignoreCashBoost == false && M2HIAP.IsCashBoostActive() && newCash > 0 )
        {
            newCash *= 2;
        }
		
		cash += newCash;
		// Negative amounts only lower cash; they skip the earnings stats, the unlock checks and
		// all feedback.
		if(newCash > 0){
            totalCashEarned += newCash;
            
            CheckIfWeCanBuyNewCars();
			
			if(GarageGUI.SP != null){
				GarageGUI.SP.UpdateCash();
			}
			if(ShopGUI.SP != null){
				ShopGUI.SP.UpdateCash();
			}
			
			if(GameUtils.AreWeInGame()){
				GameGUI.SP.AddCashFeedback( newCash );
				
				// The threshold applies after any doubling, so a boosted 300 still plays the
				// sound.
				if(newCash >= 500){
					AudioManager.SP.PlaySound("cash_earned",Camera.main.transform,false,1,true );
				}
				
				LevelManager.SP.AddStatCashEarned(newCash);
			}	
		}
	}
	
	void Update(){
		
		if(Input.GetKeyDown (KeyCode.F5)){
			// The screenshot is taken at twice the screen resolution, and the file is named only
			// by the current minute and second.
			Application.CaptureScreenshot("CD2Screenshot_"+System.DateTime.Now.Minute+"_"+ System.DateTime.Now.Second +".png",2);
			Debug.Log ("CD2Screenshot_)");
		}
		
	}
	
	/// <summary>
	/// Only during a game, this marks as purchasable each car that is not yet unlocked or
	/// purchasable, that the player can afford and whose level requirement is met. Only cars
	/// without a special unlock type get through, and web-locked cars are skipped on the web
	/// player. The newly purchasable cars are then announced.
	/// </summary>
	public void CheckIfWeCanBuyNewCars(){
		if(GameUtils.AreWeInGame()){
			System.Collections.Generic.List<int> newUnlockedCars = new System.Collections.Generic.List<int>();
			for(int i=0;i<cars.Length;i++){
				CarInfo car = cars[i];
				if(!car.unlocked && !car.canBePurchased && cash >= car.cost && GetPlayerLevel() >= car.levelNeeded ){
					if(car.specialUnlockType == CarSpecialUnlockType.none || car.canBePurchased){
						if(!Application.isWebPlayer || !car.lockedOnWeb){
							car.canBePurchased = true;
							newUnlockedCars.Add(i);
						}
					}
				}
			}//end for
			
			if(newUnlockedCars.Count > 0){
				string newCarsText = Language.Get("CAR_AVAILABLE","Game") + " ";
				
				foreach(int newCar in newUnlockedCars){
					newCarsText += "[39ea21]" + GameUtils.GetVehicleName(newCar) + ", ";
				}
				// Cuts the trailing ", " so that two cars read as "A, B".
				newCarsText = newCarsText.Remove(newCarsText.Length -2);
				
				EventGUI.SP.ShowFeedback(newCarsText,Color.white,5);
				GameGUI.SP.ShowGarageButton(newUnlockedCars.Count);
			}
			
		}
	}
	
	/// <summary>
	/// Changes no state; it only announces, during a game, cars still flagged as just unlocked that
	/// meet the level requirement. There is no cash condition. A special car qualifies once it is
	/// purchasable, for example the social media car after a share.
	/// </summary>
	public void CheckIfWeUnlockedNewCars(){
		if(GameUtils.AreWeInGame()){
			System.Collections.Generic.List<int> newUnlockedCars = new System.Collections.Generic.List<int>();
				for(int i=0;i<cars.Length;i++){
				CarInfo car = cars[i];
				if(!car.unlocked && car.wasJustUnlocked && GetPlayerLevel() >= car.levelNeeded ){
					if(car.specialUnlockType == CarSpecialUnlockType.none || car.canBePurchased){
						if(!Application.isWebPlayer || !car.lockedOnWeb){
							newUnlockedCars.Add(i);
						}
					}
				}
			}//end for
			
			if(newUnlockedCars.Count > 0){
				string newCarsText = Language.Get("CAR_UNLOCKED","Game") + " ";
				
				foreach(int newCar in newUnlockedCars){
					newCarsText += "[39ea21]" + GameUtils.GetVehicleName(newCar) + ", ";
				}
				newCarsText = newCarsText.Remove(newCarsText.Length -2);
				
				EventGUI.SP.ShowFeedback(newCarsText,Color.white,5);
				GameGUI.SP.ShowGarageButton(newUnlockedCars.Count);
			}
		}
	}
	
	public int GetPlayerLevel(){
		return (int)GetPlayerLevelFloat();
	}
	
	/// <summary>
	/// Starts at 1 and adds each unlocked car's level mapped from 0.1 to 1 onto 0 to 1, clamped.
	/// Three unlocked cars at 1, 1 and 0.55 give 3.5, which GetPlayerLevel truncates to 3.
	/// </summary>
	public float GetPlayerLevelFloat(){
		float rtnLevel = 1;
		foreach(CarInfo car in cars){
			if(car.unlocked){
				rtnLevel += Mathf.InverseLerp(0.1f,1,GameUtils.GetCarLevel(car));
			}
		}
		return rtnLevel;
	}
	
	/// <summary>
	/// Averages three fractions equally: car levelling, achievements unlocked out of the total, and
	/// the mean progress over the levels that are not locked on this platform.
	/// </summary>
	public float GetGameProgress(){
		float carLevels = 0;
		foreach(CarInfo car in cars){
			carLevels += GameUtils.GetCarLevel(car) -0.1f;
		}
		// Each car can contribute at most 0.9, from 0.1 to 1, so ten available cars all at level 1
		// give 9 / 9 = 1. The sum covers every car, while the divisor counts only the available
		// ones.
		float carProgress = carLevels / ((float)GetNumAvailableCars() * 0.9f);
		
		float achievementProgress = (float)Achievements.SP.GetUnlockedAchievments() / (float)Achievements.SP.GetTotalAvailableAchievements();
		
		int numLevels = 0;
		float levelProgress = 0;
		for(int i=0;i<LevelManager.numLevels;i++){
			bool isLocked = LevelManager.SP.IsLevelLockedForPlatform(i);
			if(!isLocked){
				levelProgress += LevelManager.SP.GetLevelProgress(i);
				numLevels++;
			}
		}
		float levelsAvarage = levelProgress / (float)numLevels;
		
		
		float finalProgress = (carProgress + achievementProgress + levelsAvarage ) / 3;
		
		return finalProgress;
	}
	
	public int GetNumAvailableCars(){
		return numAvailableCars;
	}
	
	public int GetNumUnlockedCars(){
		int numUnlocked = 0;
		for(int i=0;i<numCars;i++){
			if(cars[i].unlocked){ numUnlocked++; }
		}
		return numUnlocked;
	}
	
	public int GetNumMaxedCars(){
		int numMaxed = 0;
		for(int i=0;i<numCars;i++){
			// Counts only cars whose level is exactly 1.
			if(GameUtils.GetCarLevel(cars[i]) == 1){ numMaxed++; }
		}
		return numMaxed;
	}
	
	public int GetTotalCashEarned(){
		return totalCashEarned;
	}
	
	public int GetLifetimeWins(){
		return lifeTimeWins;
	}
	
	public string GetPlayTime(){
		// Total seconds formatted as hours and zero-padded minutes: 3725 s gives "1:02".
		int hours = Mathf.FloorToInt(totalPlaytime / 3600 );
		int minutes = Mathf.FloorToInt((totalPlaytime - hours*3600) / 60);
		return hours + ":" + minutes.ToString("D2");
	}
	
	public int GetTotalScore(){
		return totalScore;
	}
	
	public int GetTotalDistance(){
		// Stored distance divided by 1000 and floored: 2500 gives 2.
		return Mathf.FloorToInt( totalDistance / 1000);
	}
	
	public int GetTotalHorns(){
		return totalHorns;
	}
	
	public int GetTotalCrashes(){
		return totalCrashes;
	}
	
	public int GetTotalMatches(){
		return totalMatches;
	}
	
	public int GetTotalDriftDistance(){
		return Mathf.FloorToInt( totalDriftDistance);
	}
	
}
