/*
 * Drives the main menu scene. After player data loads, it grants or withholds a daily return
 * reward, shows the selected car and level, samples the frame rate to flag low-end devices and
 * posts the player level to the leaderboards. Two fields gate input: state switches between the
 * main view and level select, while popUpState blocks most buttons until the open popup is closed.
 * Scenes load by build index once they are streamable. Joining a friend goes through Photon: a
 * friend search, a wait for the friend-list callback, a room match, then OnJoinedRoom loads that
 * room's level.
 */
using System.Collections;
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	/// <summary>
	/// Main or LevelSelect; arrow keys and swipes change level only in LevelSelect.
	/// </summary>
	public MainMenuState state ;
	
	/// <summary>
	/// None unless a popup is open. Each open handler sets its value and each close handler resets
	/// it to None.
	/// </summary>
	public PopUpState popUpState ;
	
	/// <summary>
	/// Cleared in Awake and set true when a friend's room is joined from this menu.
	/// </summary>
	public static bool wasFriendJoin ;
	
	public Transform carSpawnPoint ;
	public GameObject spawnedVehicle ;
	
	public static MainMenu SP = null;
	
	public GameObject[] levels ;
	
	bool didAchievements ;
	bool didLeaderboards ;
	
	public GameObject quitButton ;
	
	/// <summary>
	/// Cash granted by the welcome-back reward and shown in its popup.
	/// </summary>
	int reward = 500 ;
	
	int mainMenuJoin = -1 ;
	
	void Awake(){
		wasFriendJoin = false ;
		SP = this;
		GUIUtils.DisableLoadingWheel() ;
		
		// Quitting is removed on web and iPhone players by destroying the button.
		if( Application.isWebPlayer || Application.platform == RuntimePlatform.IPhonePlayer )
			Destroy( quitButton ) ;
		
		// Player objects are not removed automatically when their owner leaves unless a room is
		// already joined. Scene sync makes clients follow levels loaded through
		// PhotonNetwork.LoadLevel.
		if( PhotonNetwork.room == null )
			PhotonNetwork.autoCleanUpPlayerObjects = false ;
		PhotonNetwork.automaticallySyncScene = true ;
	}
	
	IEnumerator Start () {
		M2HSPIL.SP.CheckShowInterstitialAd(5) ;
		GameUtils.AskForReview() ;
		
		// Everything below reads PlayerManager data, so it waits for loading to finish.
		while( ! PlayerManager.SP.hasLoadedInfo )
			yield return 0 ;
		
		CheckWelcomeBackReward() ;
		
		spawnedVehicle = GameUtils.SpawnVehicle( PlayerManager.SP.selectedCar, carSpawnPoint ) ;
		
		MainMenuGUI.SP.SetPlayerLevel( PlayerManager.SP.GetPlayerLevelFloat() ) ;
		
		MainMenuGUI.SP.SelectLevel( PlayerManager.SP.selectedLevel, true ) ;
		SwitchLevel() ;
		
		Achievements.SP.CheckMaxedOutCars() ;
		Achievements.SP.CheckUnlockedCars() ;
		// IsLowEnd is -1 when never measured. Sampling runs unless an earlier run marked the
		// device as not low-end (0).
		if( PlayerPrefs.GetInt( "IsLowEnd", -1 ) != 0 ){
			// The first call only records a baseline; the calls at 2 and 5 seconds each measure
			// the average since the previous call.
			Invoke( "CheckFPS", 1 ) ;
			Invoke( "CheckFPS", 2 ) ;
			Invoke( "CheckFPS", 5 ) ;
		}
		MINEVELLeaderBoards.SP.RetrieveHighscores() ;
		// The player level is posted scaled by 1000 and truncated: level 3.456 posts 3456.
		MINEVELLeaderBoards.SP.PostHighScore( string.Empty, (int) (PlayerManager.SP.GetPlayerLevelFloat()*1000f) ) ;
	}
	
	/// <summary>
	/// -1 marks that no baseline has been taken yet.
	/// </summary>
	int frames = -1 ;
	float lastFPSTime ;
	
	void CheckFPS(){
		if( frames == -1 ){
			frames = Time.frameCount ;
			lastFPSTime = Time.realtimeSinceStartup ;
			return ;
		}
		
		// Frames since the last sample divided by elapsed real time: 58 frames in 2.9 seconds
		// gives 20, which counts as low-end.
		int avgFPS = (int) ( (float) (Time.frameCount-frames) / ( Time.realtimeSinceStartup - lastFPSTime ) ) ;
		Debug.Log( avgFPS + " avg FPS systemMemorySize=" + SystemInfo.systemMemorySize + "  graphmem=" + SystemInfo.graphicsMemorySize + "  pixelfullrate=" + SystemInfo.graphicsPixelFillrate + "  sysModelme=" + SystemInfo.deviceModel ) ;
		if( avgFPS <= 25 ){
			// A device once recorded as 0 is never moved to 1, so one good reading outweighs later
			// slow ones.
			if( PlayerPrefs.GetInt("IsLowEnd", -1) != 0 ){
				PlayerPrefs.SetInt("IsLowEnd", 1) ;
				GameUtils.isLowEnd = 1 ;
			}
		}else{
			PlayerPrefs.SetInt("IsLowEnd", 0) ;
			GameUtils.isLowEnd = 0 ;
		}
		frames = Time.frameCount ;
		lastFPSTime = Time.realtimeSinceStartup ;
	}
	
	void Update(){
		if( state == MainMenuState.LevelSelect ){
			if( Input.GetKeyDown( KeyCode.RightArrow ) ){
				OnPress_NextLevel() ;
			}
			if( Input.GetKeyDown( KeyCode.LeftArrow ) ){
				OnPress_PrevLevel() ;
			}
		}
	}
	
	void OnSwipeRight(){
		if( state == MainMenuState.LevelSelect )
			OnPress_PrevLevel() ;
	}
	
	void OnSwipeLeft(){
		if( state == MainMenuState.LevelSelect )
			OnPress_NextLevel() ;
	}
	
	void OnPress_NewsVan(){
		MINEVELAnalyticsLayer.TrackEvent("game.socialmedia", "newsvanclicked", "newsvanclicked");
		// Makes the garage open on car index 29 instead of the saved selection.
		Garage.openNewsVan = true ;
		OnPress_Garage() ;
	}
	
	void SetAchievements(){
		// Rows are built once per scene; later opens reuse them.
		if( !didAchievements ){
			int totalAchievs = Achievements.SP.GetTotalAchievements () ;
			int itemCount = 0 ;
			
			for( int i = 0 ; i < totalAchievs ; i++ ){
				Achievement achiev = (Achievement) i ;
				
				// On the web player these eight achievements are skipped. itemCount advances only
				// for shown ones, so the GUI rows stay contiguous.
				if( Application.isWebPlayer && ( achiev == Achievement.COMPLETED_LEVEL_3 || achiev == Achievement.COMPLETED_LEVEL_4 || achiev == Achievement.COLLECT_30_CARS || achiev == Achievement.FULLY_LEVEL_30_CARS || achiev == Achievement.FULLY_LEVEL_20_CARS || achiev == Achievement.COLLECT_20_CARS || achiev == Achievement.GET_SPECIAL_CARS || achiev == Achievement.SHOT_PLAYER ) )
					continue ;
				
				MainMenuGUI.SP.SetAchievement( 
											  Achievements.SP.GetAchievTitle( achiev, "_TITLE" ), 
											  Achievements.SP.GetAchievTitle( achiev, "_EARNED" ), 
											  Achievements.SP.GetAchievTitle( achiev, string.Empty ), 
											  Achievements.GotAchievement( achiev ),
											  itemCount ) ;
				
				itemCount++ ;
			}
			
			// Subtracts the eight skipped achievements so the title counts only visible ones.
			if( Application.isWebPlayer )
				totalAchievs -= 8 ;
			MainMenuGUI.SP.SetAchievementTitle( Achievements.SP.GetUnlockedAchievments(), totalAchievs ) ;
			
			didAchievements = true ;
		}
	}
	
	IEnumerator SetLeaderboards(){
		MainMenuGUI.SP.SwitchLeaderboards( "World" ) ;
		
		if( !didLeaderboards ){
			
			// Rows fill only once the leaderboard data is ready; the popup shows the World tab
			// meanwhile.
			while( !MINEVELLeaderBoards.SP.highscoresReady )
				yield return 0 ;
			
			// Ranks run from 1 to numberOfItems, and each list fills only as many rows as it has
			// entries: 3 world entries give rows 1 to 3.
			for( int i = 1 ; i <= MINEVELLeaderBoards.SP.numberOfItems ; i++ ){
				
				if( i <= MINEVELLeaderBoards.SP.worldItems.Count )
					MainMenuGUI.SP.SetLeaderboards( i + ".  " + MINEVELLeaderBoards.SP.worldItems[i-1].name, i-1, MINEVELLeaderBoards.SP.worldItems[i-1].score, "World" ) ;
				
				if( i <= MINEVELLeaderBoards.SP.friendsItems.Count )
					MainMenuGUI.SP.SetLeaderboards( i + ".  " + MINEVELLeaderBoards.SP.friendsItems[i-1].name, i-1, MINEVELLeaderBoards.SP.friendsItems[i-1].score, "Friends" ) ;
			}
			
			didLeaderboards = true ;
			MainMenuGUI.SP.SwitchLeaderboards( "World" ) ;
		}
		yield return 0 ;
	}
	
	/// ONCLICKS ///////////////////////////////////////////////////////////
	
	void OnPress_Play(){
		if( state == MainMenuState.Main && popUpState == PopUpState.None ){
			state = MainMenuState.LevelSelect ;
			LevelSelectGUI.SP.enabled = true ;
			MainMenuGUI.SP.TransitionToLevelSelect() ;
		}
	}
	
	void OnPress_PlayLevel(){
		// Needs a playable level and no open popup; the actual load happens when PlayLevel runs.
		if( LevelManager.SP.CanPlayLevel( PlayerManager.SP.selectedLevel ) && popUpState == PopUpState.None ){
			Tutorial.NextTut() ;
			MainMenuGUI.SP.PlayFade() ;
		}
	}
	
	void PlayLevel(){
		// The scene index is offset from this scene: with selectedLevel 1 it loads the scene three
		// indices after the current one.
		StartCoroutine( DoPlayLevel(Application.loadedLevel+PlayerManager.SP.selectedLevel+2) ) ;
	}
	
	IEnumerator DoPlayLevel( int l ){
		MINEVELAnalyticsLayer.TrackEvent( "game.level.started", "levelnumber", l+string.Empty ) ;
		// A streamed build may not have the scene yet, so the load waits until it is available.
		while( !Application.CanStreamedLevelBeLoaded( l ) )
			yield return 0 ;
		GUIUtils.EnableLoadingWheel() ;
        Application.LoadLevel( l ) ;
	}
	
	void OnPress_Garage(){
		if( popUpState == PopUpState.None ){
			Tutorial.NextTut() ;
			MainMenuGUI.SP.GarageFade() ;
		}
	}
	
	void OnPress_MINEVELSite(){
		GameUtils.OpenURL("http://www.studio.example") ;
	}
	
	void OnPress_AddToSite(){
		
		//// analytics - get current domain name
		string CurDom = Application.absoluteURL;
		
		//// strip the player file from the page URL when present
		if (Application.srcValue != string.Empty) CurDom = CurDom.Replace(Application.srcValue, string.Empty);
		
		//// append analytics
		string analyticsQuery = "?utm_medium=brandedgames_external&utm_campaign=crashdrive2&utm_source=" + CurDom + "&utm_content=add_to_your_site";
		
		//// inject appropriate vanity URL
		if (GameUtils.buildSettings.winterEdition) {
			GameUtils.OpenURL ("http://publishers.portal.example/games/crash-drive-2-christmas/" + analyticsQuery);
		} else {
			GameUtils.OpenURL ("http://publishers.portal.example/games/crash-drive-2/" + analyticsQuery);
		}
	}
	
	IEnumerator GoGarage(){
		while( !Application.CanStreamedLevelBeLoaded(2) )
			yield return 0 ;
		GUIUtils.EnableLoadingWheel() ;
        Application.LoadLevel( 2 ) ;
	}
	
	void OnPress_Shop(){
		if( popUpState == PopUpState.None )
			Shop.SP.OpenShop() ;
	}
	
	void OnPress_OpenOptions(){
		if( popUpState == PopUpState.None ){
			OptionsGUI.SP.OpenOptionsPopUp() ;
			popUpState = PopUpState.Options ;
		}
	}
	
	void OnPress_OpenLeaderboards(){
		if( popUpState == PopUpState.None ){
			MainMenuGUI.SP.OpenLeaderboardsPopUp() ;
			StartCoroutine( SetLeaderboards() ) ;
			popUpState = PopUpState.Leaderboards ;
		}
	}
	
	void OnPress_OpenMoreGames(){
		if( popUpState == PopUpState.None ){
			if( Application.isWebPlayer )
				GameUtils.OpenURL( Branding.GetA10URL() ) ;
			else if( GameUtils.IsMobile() )
				M2HSPIL.ShowMoreGames() ;
			else
				GameUtils.OpenURL( "http://crashdrive2.studio.example/links.php?link=" + Application.platform ) ;
		}
	}
	
	void OnPress_OpenAchievements(){
		if( popUpState == PopUpState.None ){
			MainMenuGUI.SP.OpenAchievementsPopUp() ;
			SetAchievements() ;
			popUpState = PopUpState.Achievements ;
		}
	}
	
	void OnPress_OpenCredits(){
		if( popUpState == PopUpState.None ){
			MainMenuGUI.SP.OpenCreditsPopUp() ;
			popUpState = PopUpState.Credits ;
		}
	}
	
	void OnPress_CloseLeaderboards(){
		popUpState = PopUpState.None ;
		MainMenuGUI.SP.CloseLeaderboardsPopUp() ;
	}
	
	void OnPress_CloseAchievements(){
		popUpState = PopUpState.None ;
		MainMenuGUI.SP.CloseAchievementsPopUp() ;
	}
	
	void OnPress_CloseCredits(){
		popUpState = PopUpState.None ;
		MainMenuGUI.SP.CloseCreditsPopUp() ;
	}
	
	void OnPress_QuitGame(){
		if( popUpState == PopUpState.None )
			Application.Quit() ;
	}
	
	void OnPress_SetWorldLeaderboard(){
		MainMenuGUI.SP.SwitchLeaderboards( "World" ) ;
	}
	
	void OnPress_SetFriendsLeaderboard(){
		MainMenuGUI.SP.SwitchLeaderboards( "Friends" ) ;
	}
	
	void OnPress_SetLocalLeaderboard(){
		MainMenuGUI.SP.SwitchLeaderboards( "Local" ) ;
	}
	
	void OnPress_BackToMain(){
		if( state == MainMenuState.LevelSelect && popUpState == PopUpState.None ){
			LevelSelectGUI.SP.enabled = false ;
			state = MainMenuState.Main ;
			MainMenuGUI.SP.TransitionBackToMain() ;
		}
	}
	
	void OnPress_PrevLevel(){
		if( popUpState == PopUpState.None ){
			// Both directions call NextLevel on the GUI; only the second SelectLevel argument
			// differs, false going back and true going forward.
			MainMenuGUI.SP.NextLevel() ;
			PlayerManager.SP.selectedLevel-- ;
			// Wraps from 0 to the last level.
			if( PlayerManager.SP.selectedLevel < 0 )
				PlayerManager.SP.selectedLevel = GameInfo.levelCount-1 ;
			MainMenuGUI.SP.SelectLevel( PlayerManager.SP.selectedLevel, false ) ;
		}
	}
	
	void OnPress_NextLevel(){
		if( popUpState == PopUpState.None ){
			MainMenuGUI.SP.NextLevel() ;
			PlayerManager.SP.selectedLevel++ ;
			// Wraps forward: with 4 levels, 3 becomes 4 and then 0.
			PlayerManager.SP.selectedLevel %= GameInfo.levelCount ;
			MainMenuGUI.SP.SelectLevel( PlayerManager.SP.selectedLevel, true ) ;
		}
	}
	
	void SwitchLevel(){
		// Only indices 0 to 3 activate an entry; any other value leaves every entry in levels
		// hidden.
		DisableAllLevels() ;
		if( PlayerManager.SP.selectedLevel == 0 ){
			levels[0].SetActive( true ) ;
		}else if( PlayerManager.SP.selectedLevel == 1 ){
			levels[1].SetActive( true ) ;
		}else if( PlayerManager.SP.selectedLevel == 2 ){
			levels[2].SetActive( true ) ;
		}else if( PlayerManager.SP.selectedLevel == 3 ){
			levels[3].SetActive( true ) ;
		}
	}
	
	void DisableAllLevels(){
		foreach( GameObject level in levels )
			level.SetActive( false ) ;
	}
	
	void OnPress_WelcomeContinue(){
		// Records in PlayerPrefs that the welcome screen has been dismissed.
		PlayerPrefs.SetInt( "FirstTime", 1 ) ;
		MainMenuGUI.SP.CloseWelcome() ;
	}
	
	void OnPress_OpenFreeCredits(){
		if( popUpState == PopUpState.None ){
			FreeCreditsGUI.SP.OpenFreeCredits() ;
			popUpState = PopUpState.FreeCredits ;
		}
	}
	
	void OnPress_CloseFreeCredits(){
		FreeCreditsGUI.SP.CloseFreeCredits() ;
		popUpState = PopUpState.None ;
	}
	
	void OnPress_OpenFriendJoin(){
		if( popUpState == PopUpState.None ){
			MainMenuGUI.SP.OpenFriendJoin() ;
			popUpState = PopUpState.FriendJoin ;
		}
	}
	
	void OnPress_CloseFriendJoin(){
		MainMenuGUI.SP.CloseFriendJoin() ;
		popUpState = PopUpState.None ;
	}
	
	bool waitingForFriendList = true ;
	IEnumerator OnPress_FriendJoin(){
		
		waitingForFriendList = true ;
		
		string pName = MainMenuGUI.SP.friendNameInput.text ;
		// The result arrives through OnUpdatedFriendList, which clears waitingForFriendList and
		// ends the wait below; a refused request sends none.
		if( !PhotonNetwork.FindFriends(new string[]{pName}) )
			waitingForFriendList = false ;
		
		while( waitingForFriendList )
			yield return 0 ;
		
		if( PhotonNetwork.Friends != null ){
			foreach( FriendInfo info in PhotonNetwork.Friends ){
				if( info.Name == pName && info.IsInRoom ){
					
					Debug.Log("OnPress_FriendJoin Found player "+pName+" in room "+info.Room + "  checking if correct room..") ;
					
					foreach( RoomInfo room in PhotonNetwork.GetRoomList() ){
						
						// A room qualifies only when its name matches the friend's room, its level
						// property equals selectedLevel+3 as text and it has a free slot.
						if( room.name == info.Room && room.customProperties.ContainsKey("level") && (room.customProperties["level"]+string.Empty) == (PlayerManager.SP.selectedLevel+3)+string.Empty && room.playerCount < room.maxPlayers ){
							
							Debug.Log("OnPress_FriendJoin joining friends room") ;
							
							// Scene sync is turned off before joining, and the room's level is
							// kept in mainMenuJoin.
							PhotonNetwork.automaticallySyncScene = false ;
							mainMenuJoin = int.Parse( room.customProperties["level"]+string.Empty ) ;
							wasFriendJoin = true ;
							PhotonNetwork.JoinRoom(room) ;
							// Ends the coroutine; OnJoinedRoom continues once the join completes.
							yield break ;
						}
					}
				}
			}
		}
		
		// Reached when the search is refused, the friend is not in a room or no room qualifies.
		Debug.Log("OnPress_FriendJoin Could not join friend :(") ;
		MainMenuGUI.SP.SetFriendNotFound( pName ) ;
	}
	
	void OnUpdatedFriendList(){
		waitingForFriendList = false ;
	}
	
	IEnumerator OnJoinedRoom()
	{
		// Pausing the message queue keeps incoming network messages from being handled until the
		// level loads.
		PhotonNetwork.isMessageQueueRunning = false ;
		
		// Closing first resets popUpState to None, which OnPress_PlayLevel requires before it
		// starts the fade.
		OnPress_CloseFriendJoin() ;
		OnPress_PlayLevel() ;
		
		yield return new WaitForSeconds(0.25f) ;
		
		GUIUtils.EnableLoadingWheel() ;
		// The level number comes from the joined room's properties, not from the local selection.
		int levelNr = int.Parse( PhotonNetwork.room.customProperties["level"]+string.Empty ) ;
		while( !Application.CanStreamedLevelBeLoaded( levelNr ) )
			yield return 0 ;
		
		PhotonNetwork.LoadLevel( levelNr ) ;
	}
	
	public void CheckWelcomeBackReward(){
		
		// Counts whole days since a fixed reference date: 1,000,000 seconds gives day 11.
		System.TimeSpan oTimeSpan = System.DateTime.UtcNow - new System.DateTime(2013,1,1) ;
		int secondsSinceEpoch = (int) (oTimeSpan.TotalSeconds);
		int dayOfTheYear = secondsSinceEpoch / 86400 ;
		
		int lastDay = int.Parse(dayOfTheYear+string.Empty) ;
		int lastStoredDay = PlayerPrefs.GetInt( "lastDay", 0 ) ;
		
		// Today is stored before comparing, so the next launch compares against today and a reward
		// comes at most once per day change.
		PlayerPrefs.SetInt( "lastDay", lastDay ) ;
		
		// Nothing stored yet, or a repeat launch on the same day, gives nothing.
		if( lastStoredDay <= 0 ){
			
		}else if( lastStoredDay > lastDay ){ // TIME PARADOX
			// A stored day later than today zeroes cash unless hasBoughtAdRemove is set.
			if( !M2HIAP.hasBoughtAdRemove )
				PlayerManager.SP.GiveCash( -PlayerManager.SP.cash ) ;
			PlayerManager.SP.SaveInfo() ;
		}else if( lastStoredDay == lastDay ){
			
		}else{
			// Any later day, even after several skipped days, gives the single fixed reward, then
			// shows the popup one second later.
			PlayerManager.SP.GiveCash( reward ) ;
			PlayerManager.SP.SaveInfo() ;
			Invoke( "DoWelcomePopup", 1 ) ;
		}
	}
	
	void DoWelcomePopup(){
		// The reward amount is appended to the localized text after a dollar sign.
		GUIUtils.SP.ShowPopup( 
			Language.Get("WELCOMEBACK_TITLE", "MainMenu"), 
			Language.Get("WELCOMEBACK_TEXT", "MainMenu")+"\n$"+reward, 
			Language.Get("POPUP_CLOSEOK", "MainMenu") ) ;
		
	}
}
