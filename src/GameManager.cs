/*
 * Runs a networked racing scene: it spawns the local car, then connects, joins or creates a room
 * for the loaded level, or drops to an offline room when the connection fails, is blocked, lags or
 * stays idle. Each client announces its car and its view ID by RPC, and every receiver spawns a
 * copy under that ID and keeps it in playerCars so other code can look up a car by player. The
 * master client keeps the room's freeSlots property current, and JoinGameCO reads it when picking
 * a room. spawningCarID is set only around each Instantiate so CheckMyViewID can give the new car
 * the right view ID.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameManager : Photon.MonoBehaviour
{
	/// <summary>
	/// Singleton handle, set in Awake; the menu and GUI code in this class reaches other managers
	/// the same way through their own SP fields.
	/// </summary>
	public static GameManager SP;
	private int prevAmountOfPlayers = 0;
	public VehiclePhysics currentVehicle;
	GameObject[] allPlayers;
	SpawnPoint[] spawnPoints;
	/// <summary>
	/// Static, so names of racers already met survive scene reloads and each name adds to the
	/// racers-met stat once per run.
	/// </summary>
	static List<string> otherRacerPlayerNames = new List<string> ();
	bool isAFK;
	GameObject myCar;
	/// <summary>
	/// -1 means not alone or not yet timing; a future value set on create or join adds a grace
	/// period before the alone check can fire.
	/// </summary>
	float aloneInServerSince = -1;
	/// <summary>
	/// Holds a view ID only for the duration of an Instantiate; -1 at any other time makes
	/// CheckMyViewID refuse to assign.
	/// </summary>
	int spawningCarID = -1;
	
	void Awake ()
	{
		SP = this;
		GUIUtils.DisableLoadingWheel ();
		// Only when entering the scene without a room is automatic cleanup of player objects
		// switched off; an existing room keeps its setting.
		if (PhotonNetwork.room == null)
			PhotonNetwork.autoCleanUpPlayerObjects = false;
		PhotonNetwork.isMessageQueueRunning = true;
		// Runs every second from the start, but MCUpdateFreeSlots returns at once unless this
		// client is the connected, online master client.
		InvokeRepeating ("MCUpdateFreeSlots", 1, 1);
	}
	
	public GameObject GetPlayer ()
	{
		if (currentVehicle == null)
			return null;
		return currentVehicle.gameObject;
	}
	
	IEnumerator Start ()
	{
		// Waits on the loaded player info before using the player name, so nothing below runs
		// until PlayerManager has finished loading.
		M2HSPIL.SP.CheckShowInterstitialAd (5);
		
		while (!PlayerManager.SP.hasLoadedInfo) {
			yield return 0;	
		}
		PhotonNetwork.playerName = PlayerManager.SP.playerName;
		StartCoroutine (GameGUI.SP.FadeToGame ());
		
		// A room already present at scene start gets the join handling here, before the car
		// exists; AssignNewCarViewID then skips the null car and RespawnVehicle applies
		// myCarViewID once the car is made.
		if (PhotonNetwork.room != null)
			OnJoinedRoom ();
		RespawnVehicle ();
		// Picks one of three routes: connect when allowed, go offline when not, or join a room
		// straight away when the connection already exists; then waits until a room is present.
		if (PhotonNetwork.room == null) {
			if (!PhotonNetwork.connected) {
				if (PlatformQualitySettings.mayConnect)
					GameUtils.PUNConnect ();
				else
					StartCoroutine (GoLocal ());
			} else
				JoinGame ();
			
			while (!PhotonNetwork.connected) {
				yield return 0;	
			}
			while (PhotonNetwork.room == null) {
				yield return 0;
			}
		}
		
		yield return new WaitForEndOfFrame ();
		ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable ();
		
		// Win totals carry over only when rejoining the room last saved; any other room starts
		// them at zero.
		if (PlayerManager.SP.previousRoomName == PhotonNetwork.room.name) {
			props ["totalwins"] = (float)PlayerManager.SP.previousTotalWins;
		} else {
			props ["totalwins"] = 0f;
			PlayerManager.SP.previousTotalWins = 0;
		}
		props ["plevel"] = PlayerManager.SP.GetPlayerLevel ();
		
		if (PhotonNetwork.connected)
			PhotonNetwork.SetPlayerCustomProperties (props);
		if (!PhotonNetwork.offlineMode) {
			PlayerManager.SP.previousRoomName = PhotonNetwork.room.name;
			PlayerManager.SP.previousLevelName = Application.loadedLevelName;
		}
		print ("saved room info: " + PhotonNetwork.room.name);
		
		// The first call only records a baseline; the call 30 seconds later sends one average over
		// that window.
		ReportFPS ();
		Invoke ("ReportFPS", 30);
		InvokeRepeating ("MinuteCheck", 60, 60);
		lastInput = Time.realtimeSinceStartup;
	}
	
	float lastInput = -1;
	
	/// <summary>
	/// Called every frame from Update; both checks disconnect and fall back to an offline room.
	/// </summary>
	void AFKCheck ()
	{
		if (Input.anyKey || Input.GetMouseButton (0)) {
			lastInput = Time.realtimeSinceStartup;	
			isAFK = false;
		} else {
			// After 180 seconds with no key or mouse input, disconnects once; isAFK blocks repeats
			// until input resumes, and RetryConnecting refuses while it is set.
			if (!isAFK && lastInput != -1 && lastInput < Time.realtimeSinceStartup - 180) {
				PhotonNetwork.Disconnect ();
				StartCoroutine (GoLocal ());
				isAFK = true;
			}
		}
		
		if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode) {
			if (PhotonNetwork.room.playerCount <= 1) {
				if (aloneInServerSince == -1)
					aloneInServerSince = Time.realtimeSinceStartup; else if (aloneInServerSince < Time.realtimeSinceStartup - 180) {
					aloneInServerSince = Time.realtimeSinceStartup + 120;
					Debug.Log ("Going local to reconnect after next event since we are alone!");
					PhotonNetwork.Disconnect ();
					StartCoroutine (GoLocal ());
				}
			} else
				aloneInServerSince = -1;
		}
	}
	
	int frames = -1;
	float lastFPSTime = 0;
	
	void ReportFPS ()
	{
		if (frames == -1) {
			frames = Time.frameCount;
			lastFPSTime = Time.realtimeSinceStartup;
		} else {
			// Average frames per second over the window, e.g. 1800 frames over 30 seconds gives
			// 60.
			int iFPS = (int)((Time.frameCount - frames) / (Time.realtimeSinceStartup - lastFPSTime));
			var attributes = new Dictionary<string, string>();
			attributes.Add("level", Application.loadedLevelName);
			attributes.Add("avgFPS", iFPS + "");
			// Ping is reported only when it is between 0 and 300 exclusive.
			if (PhotonNetwork.GetPing () > 0 && PhotonNetwork.GetPing () < 300)
			{
				attributes.Add("ping", PhotonNetwork.GetPing()+"");
			}
			MINEVELAnalyticsLayer.TrackEvent("quality.performance", attributes);
			
			Google.analytics.logEvent (Application.loadedLevelName, "Performance", "FPS", Application.platform + "", iFPS);
			if (PhotonNetwork.GetPing () > 0 && PhotonNetwork.GetPing () < 300)
				Google.analytics.logEvent (Application.loadedLevelName, "Performance", "Ping", Application.platform + "", PhotonNetwork.GetPing ());
			frames = Time.frameCount;
			lastFPSTime = Time.realtimeSinceStartup;
		}
	}
	
	void OnConnectedToPhoton ()
	{
		Debug.Log ("OnConnectedToPhoton");
	}
	
	public void OnConnectCustomBlock ()
	{
		Debug.Log ("OnConnectCustomBlock");
		StartCoroutine (GoLocal ());		
	}
	
	void OnConnectionFail ()
	{
		Debug.Log ("OnConnectionFail");
		StartCoroutine (GoLocal ());
	}
	
	void OnCustomAuthenticationFailed (string debugMessage)
	{
		// A message containing this token reloads scene 0 instead of going offline.
		if (debugMessage.Contains ("KILLPRELOADER"))
		{
			GUIUtils.EnableLoadingWheel ();
			Application.LoadLevel (0);
			return;
		}
		int blockTime = -1;
		if (debugMessage.Contains ("BLOCK_THIS_PLATFORM_15MIN"))
			blockTime = 15 * 60;
		else if (debugMessage.Contains ("BLOCK_THIS_PLATFORM_30MIN"))
			blockTime = 30 * 60;
		else if (debugMessage.Contains ("BLOCK_THIS_PLATFORM_1HOUR"))
			blockTime = 60 * 60;
		else if (debugMessage.Contains ("BLOCK_THIS_PLATFORM_1DAY"))
			blockTime = 24 * 60 * 60;
		else if (debugMessage.Contains ("BLOCK_THIS_PLATFORM_1WEEK"))
			blockTime = 7 * 24 * 60 * 60;
		else if (debugMessage.Contains ("BLOCK_THIS_PLATFORM_1MONTH"))
			blockTime = 30 * 24 * 60 * 60;
		if (blockTime > 0) {
			// Ticks divided by ten million is whole seconds, so the stored value is the absolute
			// time in seconds when the block ends, e.g. now plus 3600 for the one-hour token.
			long nowTime = DateTime.Now.Ticks / 10000000 + blockTime;
			PlayerPrefs.SetString ("connectBlock", nowTime.ToString ());
		}
		Debug.Log ("OnCustomAuthenticationFailed" + debugMessage);
		StartCoroutine (GoLocal ());
	}
	
	void OnFailedToConnectToPhoton ()
	{
		Debug.Log ("OnCustomAuthenticationFailed");
		StartCoroutine (GoLocal ());
	}
	
	public IEnumerator GoLocal ()
	{
		//wait so the callback chain doesn't error
		Debug.Log ("GoLocal");
		yield return new WaitForSeconds (2);
		PhotonNetwork.offlineMode = true;
		CreateNetworkGame ();
	}
	
	/// <summary>
	/// Joining is delayed five seconds after the lobby is reached.
	/// </summary>
	void OnJoinedLobby ()
	{
		Debug.Log ("OnJoinedLobby");
		Invoke ("JoinGame", 5);
	}
	
	void OnPhotonJoinRoomFailed ()
	{
		Debug.Log ("couldn't join this room, trying random room");
		// Clearing the saved room name makes the retry in JoinGameCO skip the previous-room search
		// and pick any room for this level.
		PlayerManager.SP.previousRoomName = string.Empty;
		JoinGame ();
	}
	
	void OnPhotonRandomJoinFailed ()
	{
		Debug.Log ("OnPhotonRandomJoinFailed");
		CreateNetworkGame ();
	}
	
	/// <summary>
	/// A failed create goes back to searching, which may create again, so create failures can loop
	/// through JoinGame.
	/// </summary>
	void OnPhotonCreateRoomFailed ()
	{
		Debug.Log ("OnPhotonCreateRoomFailed");
		JoinGame ();
	}
	
	public void JoinGame ()
	{
		Debug.Log ("JoinGame");
		StartCoroutine (JoinGameCO ());
	}
	
	IEnumerator JoinGameCO ()
	{
		
		// Joins are refused above 750 ms ping, and on mobile carrier data above 300 ms; both cases
		// fall back offline.
		if (PhotonNetwork.GetPing () > 750) {
			PhotonNetwork.Disconnect ();
			StartCoroutine (GoLocal ()); //too behind, we don't wanna join
			yield break;
		}
		if (GameUtils.IsMobile () && Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork && PhotonNetwork.GetPing () > 300) {
			PhotonNetwork.Disconnect ();
			StartCoroutine (GoLocal ()); //too behind for mobile
			yield break;
		}
		// Waits while connected but not yet in the lobby, so the room list read below has been
		// filled.
		while (PhotonNetwork.connectionState == ConnectionState.Connected && !PhotonNetwork.insideLobby) {
			yield return 0;	
		}
		
		// The previous room is tried only when both saved names are set and the saved level
		// matches the loaded one.
		if (PlayerManager.SP.previousRoomName != string.Empty && PlayerManager.SP.previousLevelName != string.Empty && PlayerManager.SP.previousLevelName == Application.loadedLevelName) {
			print ("trying to connect to room: " + PlayerManager.SP.previousRoomName);
			// A friend join goes to the room by name without checking the list, level or free
			// slots.
			if (MainMenu.wasFriendJoin)
			{
				PhotonNetwork.JoinRoom (PlayerManager.SP.previousRoomName);
				yield break;
			}
			foreach (RoomInfo room in PhotonNetwork.GetRoomList()) {
				// A room qualifies when its level property matches this scene, it holds fewer than
				// 8 players, and either freeSlots is above zero or the room has no freeSlots key.
				if (room.name == PlayerManager.SP.previousRoomName && room.customProperties.ContainsKey ("level") && room.customProperties ["level"] + "" == Application.loadedLevel + "" && room.playerCount < 8) {
					if (room.customProperties.ContainsKey ("freeSlots")) {
						int freeSlots = (int)room.customProperties ["freeSlots"];
						if (freeSlots > 0) {
							PhotonNetwork.JoinRoom (room);
							yield break;
						}
					} else {
						PhotonNetwork.JoinRoom (room);
						yield break;
					}
				}
			}
		}
		// Stops if a room was entered meanwhile, so a second join is not started.
		if (PhotonNetwork.room != null) 
			yield break;
		foreach (RoomInfo room in PhotonNetwork.GetRoomList()) {
			if (room.customProperties.ContainsKey ("level") && room.customProperties ["level"] + "" == Application.loadedLevel + "" && room.playerCount < 8) {
				if (room.customProperties.ContainsKey ("freeSlots")) {
					int freeSlots = (int)room.customProperties ["freeSlots"];
					if (freeSlots > 0) {
						PhotonNetwork.JoinRoom (room);
						yield break;
					}
				} else {
					PhotonNetwork.JoinRoom (room);
					yield break;
				}
			}
		}
		
		// Reached only when no listed room qualified.
		CreateNetworkGame();
	}
	
	void CreateNetworkGame ()
	{
		Debug.Log ("CreateNetworkGame couldn't find a room, creating one");
		// Does nothing when already in a room, which keeps repeated failure callbacks from
		// creating a second room.
		if (PhotonNetwork.room != null)
			return;
		ExitGames.Client.Photon.Hashtable parameters = new ExitGames.Client.Photon.Hashtable ();
		parameters ["level"] = Application.loadedLevel + "";
		parameters ["freeSlots"] = 7;
		// Creates a visible, open room for up to 10 players; listing level and freeSlots for the
		// lobby is what lets JoinGameCO read them from the room list.
		PhotonNetwork.CreateRoom (null, true, true, 10, parameters, new string[]{ "level", "freeSlots" });
	}
	
	void OnCreatedRoom ()
	{
		// A new room starts empty, so the alone timer starts 60 seconds ahead, delaying the first
		// alone check to 240 seconds.
		aloneInServerSince = Time.realtimeSinceStartup + 60;
		Debug.Log ("created room");
	}
	
	public void RetryConnecting ()
	{
		Debug.Log ("Possibly   RetryConnecting ");
		if (!isAFK && PlatformQualitySettings.mayConnect) {
			// Retries only when offline or not connected; the offline flag must be cleared before
			// connecting again.
			if (!PhotonNetwork.connected || PhotonNetwork.offlineMode) {
				PhotonNetwork.Disconnect ();
				PhotonNetwork.offlineMode = false;
				GameUtils.PUNConnect ();
				Debug.Log ("retrying connect...");
			}
		}
	}
	
	void Update ()
	{
		AFKCheck ();
		// Refreshes the cached list of objects tagged Player, which GetCarFromPlayer and
		// GetAllPlayers read.
		if (PhotonNetwork.playerList.Length != prevAmountOfPlayers)
			allPlayers = GameObject.FindGameObjectsWithTag ("Player");
		
		if (Input.GetKeyDown (KeyCode.Escape))
			GameGUI.SP.OpenMenu ();
		if (GameUtils.IsStandalone () || Application.isEditor) {
			if (Input.GetKeyDown (KeyCode.F1)) {
				var cam = GameGUI.SP.gameObject.transform.GetComponentInChildren<Camera> ();
				cam.enabled = !cam.enabled;
			}
			
			if (Input.GetKeyDown (KeyCode.F2)) {
				FollowCamera.SP.enabled = !FollowCamera.SP.enabled;
				// Keeps the two camera scripts opposite: whichever one F2 enables, the other is
				// disabled.
				CameraControl.SP.enabled = !FollowCamera.SP.enabled;
			}
		}
		if (PlayerManager.SP.hasLoadedInfo)
			PlayerManager.SP.totalPlaytime += Time.deltaTime;
	}
	
	void OnPress_Shop ()
	{
		// Menu buttons do nothing while the options popup is open.
		if (!OptionsGUI.SP.optionsOpen)
			Shop.SP.OpenShop ();
	}
	
	void OnPress_OpenMenu ()
	{
		GameGUI.SP.OpenMenu ();
	}
	
	void OnPress_CloseMenu ()
	{
		if (!OptionsGUI.SP.optionsOpen)
			GameGUI.SP.CloseMenu ();
	}
	
	void OnPress_QuitGame ()
	{
		Debug.Log ("OnPress_QuitGame");
		if (!OptionsGUI.SP.optionsOpen)
			GameGUI.SP.StartFadeOut ();
	}
	
	void QuitTheGame ()
	{
		Debug.Log ("QUITTTHEGAME");
		StartCoroutine (QuitGame ());
	}
	
	void OnPress_OpenGarage ()
	{
		if (!OptionsGUI.SP.optionsOpen) {
			if (PhotonNetwork.connected)
				PhotonNetwork.Disconnect ();
			GameGUI.SP.fadeOutGarage.gameObject.SetActive (true);
		}
	}
	
	IEnumerator OnPress_OpenNextLevel ()
	{
		if (PhotonNetwork.connected)
			PhotonNetwork.Disconnect ();
		// The short wait after disconnecting comes before the next scene index is loaded.
		yield return new WaitForSeconds (0.2f);
		Application.LoadLevel (Application.loadedLevel + 1);
	}
	
	void GoGarage ()
	{
		GUIUtils.EnableLoadingWheel ();
		Application.LoadLevel (2);
	}
	
	void OnPress_OpenOptions ()
	{
		OptionsGUI.SP.OpenOptionsPopUp ();
	}
	
	void OnPress_CloseOptions ()
	{
		GameGUI.SP.CloseOptions ();
	}
	
	void GoToGarage ()
	{
		if (PhotonNetwork.connected)
			PhotonNetwork.Disconnect ();
		PlayerManager.SP.SaveInfo ();
		
		GUIUtils.EnableLoadingWheel ();
		Application.LoadLevel (1);
	}
	
	void OnApplicationQuit ()
	{
		if (PlayerManager.SP != null) {
			PlayerManager.SP.SaveInfo ();			
		}
	}
	
	IEnumerator QuitGame ()
	{
		PlayerManager.SP.SaveInfo ();
		yield return new WaitForSeconds (0.25f);
		// Custom properties are cleared while still connected, before the disconnect.
		if (PhotonNetwork.connected)
			PhotonNetwork.SetPlayerCustomProperties (new ExitGames.Client.Photon.Hashtable ());
	
		if (PhotonNetwork.connected)	
			PhotonNetwork.Disconnect ();
		
		GUIUtils.EnableLoadingWheel ();
		Application.LoadLevel (1);
	}
	
	/// <summary>
	/// Moves the existing car to a spawn point and resets its physics and the camera, without
	/// destroying or respawning it.
	/// </summary>
	public void Rerespawnvehicle ()
	{
		if (currentVehicle == null)
		{
			Debug.LogError("Rerespawnvehicle had no vehicle");
			return;
		}
		// Default spot used when the scene has no SpawnPoint objects; the spawn point array is
		// searched once and then cached.
		Vector3 spawnPosition = new Vector3 (500, 10, 500);
		Quaternion spawnRotation = Quaternion.identity;
		if (spawnPoints == null)
			spawnPoints = (SpawnPoint[])FindObjectsOfType (typeof(SpawnPoint));
		if (spawnPoints.Length > 0) {
			int rand = GetSpawnPoint ();
			spawnPosition = spawnPoints [rand].transform.position;
			spawnRotation = spawnPoints [rand].transform.rotation;
		}
		currentVehicle.GetComponent<VehiclePhysics>().Reset();
		currentVehicle.transform.position = spawnPosition;
		currentVehicle.transform.rotation = spawnRotation;
		Camera.main.GetComponent<FollowCamera> ().ResetCamera ();
		return;
	}
	
	public void RespawnVehicle ()
	{
		// The old car loses control before it is destroyed, so only one car is controlled at a
		// time.
		if (currentVehicle) {
			
			currentVehicle.GetComponent<PlayerController> ().RemoveControl ();
			Debug.Log ("RESPAWN");
			Destroy (currentVehicle.gameObject);
		}
		
		Vector3 spawnPosition = new Vector3 (500, 10, 500);
		Quaternion spawnRotation = Quaternion.identity;
		if (spawnPoints == null)
			spawnPoints = (SpawnPoint[])FindObjectsOfType (typeof(SpawnPoint));
		if (spawnPoints.Length > 0) {
			int rand = GetSpawnPoint ();
			spawnPosition = spawnPoints [rand].transform.position;
			spawnRotation = spawnPoints [rand].transform.rotation;
		}
		// spawningCarID carries myCarViewID through Instantiate for CheckMyViewID, and is then
		// cleared; before any room join it is -1, so the ID is applied later when OnJoinedRoom
		// runs.
		spawningCarID = myCarViewID;
		GameObject car = (GameObject)Resources.Load (PlayerManager.SP.GetCarResource (PlayerManager.SP.selectedCar),typeof(GameObject));
		myCar = (GameObject)Instantiate (car, spawnPosition, spawnRotation);
		spawningCarID = -1;
		AssignNewCarViewID (myCar, myCarViewID);
		
		currentVehicle = myCar.GetComponent<VehiclePhysics> ();
		Camera.main.GetComponent<FollowCamera>().SetTarget(currentVehicle.transform);
		currentVehicle.GetComponent<PlayerController> ().AllowControl ();
		// Enables EventManager once a car exists.
		GetComponent<EventManager> ().enabled = true;
	}
	
	int GetSpawnPoint ()
	{
		return GetSpawnPointRecursiveChecked(0);
	}
	
	/// <summary>
	/// Draws up to 11 random indices, skipping occupied points; if all draws hit occupied points
	/// the last draw is returned anyway, so an occupied point can still be used.
	/// </summary>
	private int GetSpawnPointRecursiveChecked(int tryNumber)
	{
		int rand = UnityEngine.Random.Range (0, spawnPoints.Length);
		if (spawnPoints[rand].isOccupied && tryNumber < 10) {
			return GetSpawnPointRecursiveChecked(tryNumber + 1);
		}
		else {
			return rand;
		}
	}
	
	/// <summary>
	/// Gives a newly created car the view ID in spawningCarID; with no player ID yet it does
	/// nothing, and outside a spawn it logs an error unless a dealer car is spawning.
	/// </summary>
	public void CheckMyViewID (GameObject gameObject)
	{
		if (PhotonNetwork.player.ID == -1)
			return; 
		if (spawningCarID == -1){
			if (ShadyDealerStart.spawningShadyDealerCar){}
			else Debug.LogError ("spawningCarID is -1 ERROR!!!");
			return;
		}
		AssignNewCarViewID (gameObject, spawningCarID);
	}
	
	/// <summary>
	/// This client's car view ID, allocated on each room join; -1 until then.
	/// </summary>
	int myCarViewID = -1;
	
	void OnJoinedRoom ()
	{
		// A joined room already holds another client, so the alone timer gets only 30 seconds of
		// grace.
		aloneInServerSince = Time.realtimeSinceStartup + 30; //we joined, so at least another client is there obviously
		myCarViewID = PhotonNetwork.AllocateViewID ();
		// Clears this player's buffered RPCs, then re-registers the car under the new ID and
		// announces it to everyone else.
		PhotonNetwork.RemoveRPCs (PhotonNetwork.player); //I joined this server, so my RPCs are totally irrelevant
		AssignNewCarViewID (myCar, myCarViewID);
		
		if (myCarViewID < 1)
		{
			Debug.LogError ("ROBIN ERROR " + myCarViewID + " as carID but I just Joined room!");
		}
		photonView.RPC ("SetPlayerViewIDAndCar", PhotonTargets.Others, PlayerManager.SP.selectedCar, myCarViewID);
		CheckRacersMet ();
		//Send ID to all other localPlayers
	}
	
	/// <summary>
	/// Counts each non-local player name once across the run, using the static list.
	/// </summary>
	private void CheckRacersMet()
	{
		foreach (var p in PhotonNetwork.playerList) {
			if (!p.isLocal) {
				if (!otherRacerPlayerNames.Contains (p.name)) {
					otherRacerPlayerNames.Add (p.name);
					LevelManager.SP.AddStatRacerMet ();
				}
			}
		}
	}
	
	IEnumerator OnPhotonPlayerConnected (PhotonPlayer newPlayer)
	{
		MCReduceFreeSlots ();
		// Waits until OnJoinedRoom has allocated an ID before sending this car to the newcomer, so
		// the RPC never carries -1.
		if (myCarViewID == -1) {
			Debug.LogError ("ERROR ROBIN myCarViewID is " + myCarViewID);
			while (myCarViewID == -1) {
				yield return 0;
			}
		}
		if (myCarViewID < 1)
		{
			Debug.LogError ("ROBIN ERROR " + myCarViewID + " as my carID but someone just Joined room!");
		}
		// Sends only to the newcomer; existing players already got the car on join.
		photonView.RPC ("SetPlayerViewIDAndCar", newPlayer, PlayerManager.SP.selectedCar, myCarViewID);
		CheckRacersMet ();
	}
	
	void OnLeftRoom ()
	{
		//when this client leaves, remove all the other players.
		//amount of points can all go to zero to start over
		RemoveAllOtherPlayers ();	
	}
	
	/// <summary>
	/// Unregisters the view under its old ID, sets the new ID, and registers it only if no other
	/// view already holds that key; null car or ID -1 does nothing.
	/// </summary>
	void AssignNewCarViewID (GameObject carr, int viewID)
	{
		if (carr != null && viewID != -1) {
			
			var carPhotonView = carr.transform.GetComponent<PhotonView> ();
			PhotonNetwork.networkingPeer.LocalCleanPhotonView (carPhotonView); //remove to the hashtable so we can set it to a new value
			carPhotonView.viewID = viewID;
			if (!PhotonNetwork.networkingPeer.photonViewList.ContainsKey (viewID)) {// the key wasnt there, first see if no other has this key
				PhotonNetwork.networkingPeer.photonViewList.Add (viewID, carPhotonView);
			}
			
		}
	}

	
	//Receive the current ID of the other players
	//Handle loading your car under your newly alloc'd ID
	[RPC]
	void SetPlayerViewIDAndCar (int carID, int viewID, PhotonMessageInfo info)
	{
		// Ignores a repeat announcement while this sender's car still exists; a destroyed entry
		// lets a new car be made.
		if (playerCars.ContainsKey (info.sender))
		{
			if (playerCars[info.sender] != null)
				return; //we already got the car for this player, no need to add MORE cars
		}
		// View IDs are allocated in per-player blocks, so dividing by the block size must give the
		// sender's ID; with a block size of 1000, player 3 may only announce 3001 to 3999.
		if (info.sender == null || viewID < 1 || viewID / PhotonNetwork.MAX_VIEW_IDS != info.sender.ID)
			return; //view IDs are allocated per player, so the sender can only announce one of its own
		GameObject car = (GameObject)Resources.Load (PlayerManager.SP.GetCarResource (carID));
		if (car == null)
			return;
		spawningCarID = viewID;
		// Spawned far below the scene, then registered under the sender's view ID, which then
		// positions it.
		GameObject playerCar = (GameObject)Instantiate (car, new Vector3 (0, -1000, 0), Quaternion.identity);
		AssignNewCarViewID (playerCar, viewID);
		spawningCarID = -1;
		// Replaces a destroyed entry or adds a new one, keeping one car per player.
		if (playerCars.ContainsKey (info.sender))
			playerCars [info.sender] = playerCar;
		else
			playerCars.Add (info.sender, playerCar);
		allPlayers = GameObject.FindGameObjectsWithTag ("Player");
	}
	
	Dictionary<PhotonPlayer, GameObject> playerCars = new Dictionary<PhotonPlayer, GameObject> ();
	
	void OnPhotonPlayerDisconnected (PhotonPlayer otherPlayer)
	{
		//when another player leaves, remove it from the scene
		if (PhotonNetwork.isMasterClient)
			PhotonNetwork.RemoveRPCs (otherPlayer);

		RemovePlayer (otherPlayer);
	}
	
	void RemovePlayer (PhotonPlayer otherPlayer)
	{
		if (playerCars.ContainsKey (otherPlayer)) {
			if (playerCars [otherPlayer] != null)
				Destroy (playerCars [otherPlayer]);
			playerCars.Remove (otherPlayer);
		}
	}
	
	void RemoveAllOtherPlayers ()
	{
		foreach (var key in playerCars) {
			if (playerCars [key.Key] != null)
				Destroy (playerCars [key.Key]);
		}
		// Replaced by a new dictionary after the loop, since removing entries while iterating
		// would throw.
		playerCars = new Dictionary<PhotonPlayer, GameObject> ();
	}
	
	/// <summary>
	/// Looks up the car in playerCars, then the cached tagged objects, then a fresh tag search; if
	/// all fail, asks that player once to resend its car and returns null.
	/// </summary>
	public GameObject GetCarFromPlayer (PhotonPlayer player)
	{
		if (playerCars.ContainsKey (player)) {
			if (playerCars [player] != null)
				return playerCars [player];
		}
		
		foreach (var p in allPlayers) {
			if (p == null)
				continue;
			if (p.GetPhotonView () == null)
				continue;
			if (p.GetPhotonView ().owner == player)
				return p;
		}
		allPlayers = GameObject.FindGameObjectsWithTag ("Player");
		foreach (var p in allPlayers) {
			if (p != null)
				if (p.GetPhotonView ().owner == player)
					return p;
		}
		// askedForCar limits resend requests to one per player until MinuteCheck clears the list.
		if (!askedForCar.Contains (player)) {
			askedForCar.Add (player);
			photonView.RPC ("ResendCarPlz", player);
			
		}
		return null;
		
	}
	
	public GameObject[] GetAllPlayers ()
	{
		return allPlayers;
	}
	
	List<PhotonPlayer> askedForCar = new List<PhotonPlayer> ();
	
	[RPC]
	void ResendCarPlz (PhotonMessageInfo inf)
	{
		// Answers by sending this car's announcement back only to the player who asked.
		photonView.RPC ("SetPlayerViewIDAndCar", inf.sender, PlayerManager.SP.selectedCar, myCarViewID);
	}
	
	/// <summary>
	/// Each minute, looks up every remote player's car, which sends resend requests for missing
	/// cars, then clears the list so requests can repeat next minute.
	/// </summary>
	void MinuteCheck ()
	{
		foreach (var p in PhotonNetwork.playerList) {
			if (!p.isLocal) {
				
				if (GetCarFromPlayer (p) == null)
					Debug.Log ("Null carr for " + p);
			}
		}
		askedForCar = new List<PhotonPlayer> ();
	}
	
	[RPC]
	void TellMCClientHasReallyQuit ()
	{
	}
	
	void MCReduceFreeSlots ()
	{
	}
	
	float seenMaxPlayersTime = -1;
	int seenMaxPlayers = -1;
	
	void MCUpdateFreeSlots ()
	{
		if (PhotonNetwork.offlineMode || !PhotonNetwork.connected || !PhotonNetwork.isMasterClient)
			return;
		//WE COULD DO THIS IN ROOM PROPS ITSELF! MC knows this stuff. 
		
		if (PhotonNetwork.room == null)
			return;
		// Tracks the peak player count, held for 90 seconds: e.g. 6 players dropping to 4 keeps
		// freeSlots at 2 until 90 seconds after the peak was recorded, then it becomes 4.
		if (PhotonNetwork.playerList.Length > seenMaxPlayers) {
			seenMaxPlayers = PhotonNetwork.playerList.Length;
			seenMaxPlayersTime = Time.realtimeSinceStartup;
		}
		if (seenMaxPlayersTime < Time.realtimeSinceStartup - 90) {
			seenMaxPlayers = PhotonNetwork.playerList.Length;
			seenMaxPlayersTime = Time.realtimeSinceStartup;
		}
		
		// Slots are counted against 8, matching the join check, and clamped at zero, e.g. a peak
		// of 9 gives 0.
		int freeSlots = 8 - seenMaxPlayers;
		if (freeSlots < 0)
			freeSlots = 0;
		if (PhotonNetwork.room.customProperties.ContainsKey ("freeSlots")) {
			int currSlots = (int)PhotonNetwork.room.customProperties ["freeSlots"];
			// Skips the property update when the room already holds the same value, so it is sent
			// only on change.
			if (currSlots == freeSlots)
				return;
		}
		
		ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable ();
		props ["freeSlots"] = freeSlots;
		PhotonNetwork.room.SetCustomProperties (props);
	}
}
