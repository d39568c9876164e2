/*
 * Runs the car selection screen. It waits for player data, then shows the car at
 * PlayerManager.SP.selectedCar. After every browse, purchase or max-out, SpawnCar rebuilds the
 * model and refreshes the GarageGUI stats, name and unlock panel. Arrow keys and swipes wrap the
 * index through carPrefabNames. The selection held on entry is kept in origSelectedCar, so
 * BackToMain discards browsing while SelectCar saves the browsed choice before loading
 * lastLevelLoaded.
 */
using System.Collections;
using UnityEngine;

public class Garage : MonoBehaviour {

	public Transform carSpawnPoint ;
	GameObject spawnedCar ;

	public AudioClip unlockSound ;
	public AudioClip lvlMaxSound ;
	public AudioClip notEnough ;
	public AudioClip swipeSound ;

	/// <summary>
	/// Read once in Start to open the screen on car index 29, then cleared so later visits start on
	/// the saved selection.
	/// </summary>
	public static bool openNewsVan ;

	/// <summary>
	/// Selection at entry. BackToMain restores it, and OnPress_Unlock moves it to a newly bought
	/// car so backing out keeps the purchase selected.
	/// </summary>
	int origSelectedCar ;
	
	public static Garage SP = null;
	void Awake(){
		SP = this;
		GUIUtils.DisableLoadingWheel() ;
	}
	
	IEnumerator Start () {
		// PlayerManager data must be loaded before selectedCar and car info are read, so this
		// polls once per frame.
		while( ! PlayerManager.SP.hasLoadedInfo )
			yield return 0 ;
		origSelectedCar = PlayerManager.SP.selectedCar ;
		if( openNewsVan ){
			openNewsVan = false ;
			PlayerManager.SP.selectedCar = 29 ;
		}
		SpawnCar() ;
		M2HSPIL.SP.CheckShowInterstitialAd(5) ;
	}
	
	void Update(){
		if( Input.GetKeyDown( KeyCode.RightArrow ) ){
			OnPress_NextCar() ;
		}
		if( Input.GetKeyDown( KeyCode.LeftArrow ) ){
			OnPress_PrevCar() ;
		}
	}
	
	/// <summary>
	/// A rightward swipe steps back, while the right arrow key steps forward.
	/// </summary>
	void OnSwipeRight(){
		OnPress_PrevCar() ;
		if( PlayerManager.SP.enableSFX )
			audio.PlayOneShot( swipeSound ) ;
	}
	
	void OnSwipeLeft(){
		OnPress_NextCar() ;
		if( PlayerManager.SP.enableSFX )
			audio.PlayOneShot( swipeSound ) ;
	}
	
	void OnPress_NextCar(){
		PlayerManager.SP.selectedCar++ ;
		// Wraps past the last car: with 30 names, index 29 becomes 30 and then 0.
		if( PlayerManager.SP.selectedCar == PlayerManager.SP.carPrefabNames.Length )
			PlayerManager.SP.selectedCar -= PlayerManager.SP.carPrefabNames.Length ;
		
		SpawnCar() ;
	}
	
	void OnPress_PrevCar(){
		PlayerManager.SP.selectedCar-- ;
		// Wraps below zero: index 0 becomes -1, then Length-1.
		if( PlayerManager.SP.selectedCar < 0 )
			PlayerManager.SP.selectedCar += PlayerManager.SP.carPrefabNames.Length ;
		
		SpawnCar() ;
	}
	
	public void SpawnCar(){
		
		// Only one car model exists at a time, so the previous one is destroyed before spawning.
		if( spawnedCar )
			Destroy( spawnedCar ) ;
		
		spawnedCar = GameUtils.SpawnVehicle( PlayerManager.SP.selectedCar, carSpawnPoint ) ;
		
		CarInfo info = PlayerManager.SP.GetCarInfo() ;
		// Each stat level is derived from its own XP counter using the shared per-level XP
		// constants.
		int speedLvl = GameUtils.GetLevelFromCounter( info.topSpeedCounter, PlayerManager.XPPerLevel, PlayerManager.XPMultiplyPerLevel ) ;
		int accelLvl = GameUtils.GetLevelFromCounter( info.accelCounter, PlayerManager.XPPerLevel, PlayerManager.XPMultiplyPerLevel ) ;
		int boostLvl = GameUtils.GetLevelFromCounter( info.boostCounter, PlayerManager.XPPerLevel, PlayerManager.XPMultiplyPerLevel ) ;
		int handlingLvl = GameUtils.GetLevelFromCounter( info.handlingCounter, PlayerManager.XPPerLevel, PlayerManager.XPMultiplyPerLevel ) ;
		float carLvl = GameUtils.GetCarLevel() ;
		
		GarageGUI.SP.SetCarStats( carLvl, speedLvl, accelLvl, boostLvl, handlingLvl ) ;
		GarageGUI.SP.SetBaseStats( spawnedCar.GetComponent<VehicleStatsModifier>().baseVehicleMass ) ;
		
		string vehicleName = GameUtils.GetVehicleName( PlayerManager.SP.selectedCar ) ;
		// The label is 1-based: index 4 shows as 5. followed by the name.
		GarageGUI.SP.SetVehicleName( (PlayerManager.SP.selectedCar+1) + ". " + vehicleName ) ;
		
		GarageGUI.SP.SetUnlockInfo( info ) ;
		
		// Locked cars appear as a black silhouette: every material of every child renderer is
		// recolored and switched to the Diffuse shader.
		if( !info.unlocked ){
			foreach( Renderer renderer in spawnedCar.GetComponentsInChildren<Renderer>() ){
				foreach( Material material in renderer.materials ){
					material.color = Color.black ;
					material.shader = Shader.Find( "Diffuse" ) ;
				}
			}
		}
	}
	
	void OnPress_BackToMain(){
		GarageGUI.SP.fadeOutBack.gameObject.SetActive( true ) ;
	}
	
	void BackToMain(){
		// Discards browsing by restoring the car selected on entry before the previous scene
		// loads.
		PlayerManager.SP.selectedCar = origSelectedCar ;
		GUIUtils.EnableLoadingWheel() ;
		Application.LoadLevel( GameUtils.lastLevelLoaded ) ;
	}
	
	void OnPress_SelectCar(){
		// A car can only be taken out when it is owned and either purchasable or the player level
		// meets the car's requirement, as GarageGUI shows the select button; otherwise the press
		// does nothing.
		if( PlayerManager.SP.GetCarInfo().unlocked && ( PlayerManager.SP.GetCarInfo().canBePurchased || PlayerManager.SP.GetPlayerLevel() >= PlayerManager.SP.GetCarInfo().levelNeeded ) ){
			
			// Advances the tutorial once, and a second time if that step lands on GarageBought.
			Tutorial.NextTut() ;
			if( Tutorial.state == TutorialState.GarageBought )
				Tutorial.NextTut() ;
			
			GarageGUI.SP.fadeOutPlay.gameObject.SetActive( true ) ;
		}
	}
	
	void OnPress_Amazon()
	{
		GameUtils.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.example.crashdrive2");
	}
	
	void OnPress_Google()
	{
		GameUtils.OpenURL("https://play.google.com/store/apps/details?id=com.example.crashdrive2") ;
	}
	
	void OnPress_iPhone()
	{
		GameUtils.OpenURL("https://itunes.apple.com/us/app/crash-drive-3d-2/id000000000?ls=1&mt=8") ;
	}
	
	void SelectCar(){
		// Saves first so the browsed selection persists, unlike BackToMain, which restores
		// origSelectedCar.
		PlayerManager.SP.SaveInfo() ;
		GUIUtils.EnableLoadingWheel() ;
		Application.LoadLevel( GameUtils.lastLevelLoaded ) ;
	}
	
	void OnPress_Unlock(){
		
		if( Tutorial.state == TutorialState.Garage )
			Tutorial.NextTut() ;
		
		CarInfo info = PlayerManager.SP.GetCarInfo() ;
		// The else branch runs both when cash is short and when the car is already unlocked,
		// playing the failure sound and opening the shop.
		if( !info.unlocked && info.cost <= PlayerManager.SP.cash ){
			MINEVELAnalyticsLayer.TrackEvent( "game.boughtcar", "carID", PlayerManager.SP.selectedCar+string.Empty ) ;
			origSelectedCar = PlayerManager.SP.selectedCar ;
			
			// Cash is taken, the car is flagged unlocked and progress is saved before SpawnCar, so
			// the respawn shows full colors and the unlocked state in the GUI.
			PlayerManager.SP.GiveCash( - info.cost ) ;
			info.unlocked = true ;
			PlayerManager.SP.SaveInfo() ;
			SpawnCar() ;
			
			GarageGUI.SP.UpdateCash() ;
			
			Achievements.SP.CheckUnlockedCars() ;
			if( PlayerManager.SP.enableSFX )
				audio.PlayOneShot( unlockSound ) ;
		}else{
			if( PlayerManager.SP.enableSFX )
				audio.PlayOneShot( notEnough ) ;
			
			Shop.SP.OpenShop() ;
		}
	}
	
	void OnPress_Shop(){
		Debug.Log( Application.levelCount ) ;
		Shop.SP.OpenShop() ;
	}
	
	void OnPress_MaxCar(){
		
		CarInfo info = PlayerManager.SP.GetCarInfo() ;
		// On success, all four stat counters are set to the max-level XP, then progress is saved
		// and the car respawned so the GUI shows the new levels.
		if( info.buyMaxLevelCost > PlayerManager.SP.cash ){
			if( PlayerManager.SP.enableSFX )
				audio.PlayOneShot( notEnough ) ;
			
			Shop.SP.OpenShop() ;
			
		}else{
			if( PlayerManager.SP.enableSFX )
				audio.PlayOneShot( lvlMaxSound ) ;
			
			MINEVELAnalyticsLayer.TrackEvent( "game.maxxedcar", "carID", PlayerManager.SP.selectedCar+string.Empty ) ;
			
			PlayerManager.SP.GiveCash( - info.buyMaxLevelCost ) ;
			GarageGUI.SP.UpdateCash() ;
			info.handlingCounter = GameUtils.GetXPForMaxLevel() ;
			info.boostCounter    = GameUtils.GetXPForMaxLevel() ;
			info.accelCounter    = GameUtils.GetXPForMaxLevel() ;
			info.topSpeedCounter = GameUtils.GetXPForMaxLevel() ;
			
			Achievements.SP.CheckMaxedOutCars() ;
			
			PlayerManager.SP.SaveInfo() ;
			SpawnCar() ;
		}
	}
	
	void OnPress_ShareFacebook()
	{
		SocialManager.SP.DoFacebookShare() ;
	}
	
	void OnPress_ShareTwitter()
	{
		SocialManager.SP.DoTwitterShare() ;
	}
}
