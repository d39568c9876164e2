// Stand-in for the Photon multiplayer client: PhotonNetwork (connection, rooms, players, offline mode)
using System;
using IEnumerator = System.Collections.IEnumerator;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public enum ConnectionState
{
	Disconnected,
	Connecting,
	Connected
}

// There is no server here: a connect attempt fails after a short wait, as with no server in reach.
// Offline mode works in full with a local room that holds only the local player.
public static class PhotonNetwork
{
	public const int MAX_VIEW_IDS = 1000;
	const float ConnectFailDelay = 1f;

	public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();
	public static bool isMessageQueueRunning = true;
	public static bool automaticallySyncScene;
	public static List<FriendInfo> Friends;

	static readonly PhotonPlayer localPlayer = new PhotonPlayer(true, -1, string.Empty);
	static ConnectionState state = ConnectionState.Disconnected;
	static int connectAttempt;
	static bool isOfflineMode;
	static Room currentRoom;
	static bool autoCleanUp = true;
	static int lastUsedViewSubId;
	static readonly List<int> allocatedViewIds = new List<int>();
	static bool loadingLevelAndPausedNetwork;

	internal static PhotonPlayer masterClient;

	public static bool offlineMode
	{
		get { return isOfflineMode; }
		set
		{
			if (value == isOfflineMode)
				return;
			if (value && connected)
			{
				Debug.LogError("offline mode: disconnect first");
				return;
			}
			// Ends a pending connect attempt.
			state = ConnectionState.Disconnected;
			connectAttempt++;
			if (!value)
				LeaveRoomLocally(false);
			isOfflineMode = value;
			if (value)
				SendMonoMessage("OnConnectedToPhoton");
		}
	}

	public static bool connected
	{
		get { return isOfflineMode || state == ConnectionState.Connected; }
	}

	public static ConnectionState connectionState
	{
		get { return isOfflineMode ? ConnectionState.Connected : state; }
	}

	// The lobby is on the server; offline mode has none.
	public static bool insideLobby
	{
		get { return !isOfflineMode && state == ConnectionState.Connected && currentRoom == null; }
	}

	public static Room room
	{
		get { return currentRoom; }
	}

	public static PhotonPlayer player
	{
		get { return localPlayer; }
	}

	public static string playerName
	{
		get { return localPlayer.name; }
		set { localPlayer.name = value; }
	}

	// The local player is the only one this client knows.
	public static PhotonPlayer[] playerList
	{
		get { return new PhotonPlayer[] { localPlayer }; }
	}

	public static PhotonPlayer[] otherPlayers
	{
		get { return new PhotonPlayer[0]; }
	}

	public static bool isMasterClient
	{
		get { return isOfflineMode || masterClient == localPlayer; }
	}

	public static bool autoCleanUpPlayerObjects
	{
		get { return autoCleanUp; }
		set
		{
			if (currentRoom != null)
				Debug.LogError("autoCleanUpPlayerObjects: set it outside a room");
			else
				autoCleanUp = value;
		}
	}

	public static double time
	{
		get { return Time.time; }
	}

	// No round trip has been measured: nothing was ever exchanged with a server.
	public static int GetPing()
	{
		return 0;
	}

	// Connects to the cloud in the region of PingCloudRegions.
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (state != ConnectionState.Disconnected)
		{
			Debug.LogWarning("connect: already " + state);
			return false;
		}
		if (isOfflineMode)
		{
			offlineMode = false;
			Debug.LogWarning("connect: offline mode is off now");
		}
		state = ConnectionState.Connecting;
		PhotonHandler.Run(FailConnect(++connectAttempt, PingCloudRegions.closestRegion));
		return true;
	}

	static IEnumerator FailConnect(int attempt, CloudServerRegion region)
	{
		yield return new WaitForSeconds(ConnectFailDelay);
		if (attempt != connectAttempt || state != ConnectionState.Connecting)
			yield break;
		state = ConnectionState.Disconnected;
		Debug.LogWarning("connect: no " + region + " cloud server can be reached");
		SendMonoMessage("OnFailedToConnectToPhoton");
	}

	public static void Disconnect()
	{
		if (isOfflineMode)
		{
			isOfflineMode = false;
			LeaveRoomLocally(true);
			SendMonoMessage("OnDisconnectedFromPhoton");
			return;
		}
		if (state == ConnectionState.Disconnected)
			return;
		state = ConnectionState.Disconnected;
		connectAttempt++;
		SendMonoMessage("OnDisconnectedFromPhoton");
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
	{
		if (!CanCallRoomOperation("CreateRoom"))
			return false;
		if (string.IsNullOrEmpty(roomName))
			roomName = Guid.NewGuid().ToString();
		currentRoom = new Room(roomName, isVisible, isOpen, maxPlayers, customRoomProperties);
		localPlayer.ID = 1;
		masterClient = localPlayer;
		SendMonoMessage("OnCreatedRoom");
		SendMonoMessage("OnJoinedRoom");
		return true;
	}

	// Offline, the only room is one's own, so no other room can be found to join.
	public static bool JoinRoom(string roomName)
	{
		if (!CanCallRoomOperation("JoinRoom"))
			return false;
		Debug.LogWarning("JoinRoom: no room " + roomName);
		SendMonoMessage("OnPhotonJoinRoomFailed");
		return true;
	}

	public static bool JoinRoom(RoomInfo listedRoom)
	{
		return JoinRoom(listedRoom.name);
	}

	static bool CanCallRoomOperation(string operation)
	{
		if (!isOfflineMode)
		{
			Debug.LogError(operation + ": not connected");
			return false;
		}
		if (currentRoom != null)
		{
			Debug.LogError(operation + ": already in a room");
			return false;
		}
		return true;
	}

	static void LeaveRoomLocally(bool sendCallback)
	{
		if (currentRoom == null)
			return;
		currentRoom = null;
		masterClient = null;
		localPlayer.ID = -1;
		lastUsedViewSubId = 0;
		allocatedViewIds.Clear();
		if (sendCallback)
			SendMonoMessage("OnLeftRoom");
	}

	// The lobby's room list; there is no lobby here.
	public static RoomInfo[] GetRoomList()
	{
		return new RoomInfo[0];
	}

	// Nobody can be found online without a server: each friend is listed as offline.
	public static bool FindFriends(string[] friendsToFind)
	{
		Friends = new List<FriendInfo>();
		foreach (string friend in friendsToFind)
			Friends.Add(new FriendInfo { Name = friend });
		SendMonoMessage("OnUpdatedFriendList");
		return true;
	}

	// A null table removes every property of the local player.
	public static void SetPlayerCustomProperties(Hashtable customProperties)
	{
		if (customProperties == null)
		{
			customProperties = new Hashtable();
			foreach (object key in localPlayer.customProperties.Keys)
				customProperties[key] = null;
		}
		localPlayer.SetCustomProperties(customProperties);
	}

	// The server keeps buffered RPCs for players joining later; there is no such buffer here.
	public static void RemoveRPCs(PhotonPlayer targetPlayer)
	{
		if (!targetPlayer.isLocal && !isMasterClient)
			Debug.LogError("RemoveRPCs of another player: master client only");
	}

	// Takes the next free view ID of the local player's block (ID * MAX_VIEW_IDS + 1 and up).
	public static int AllocateViewID()
	{
		int subId = lastUsedViewSubId;
		for (int i = 1; i < MAX_VIEW_IDS; i++)
		{
			subId = (subId + 1) % MAX_VIEW_IDS;
			if (subId == 0)
				continue;
			int id = localPlayer.ID * MAX_VIEW_IDS + subId;
			if (!networkingPeer.photonViewList.ContainsKey(id) && !allocatedViewIds.Contains(id))
			{
				lastUsedViewSubId = subId;
				allocatedViewIds.Add(id);
				return id;
			}
		}
		throw new Exception("no free view ID left for player " + localPlayer.ID);
	}

	// Pauses the message queue until the level has loaded; a master client syncing scenes
	// publishes the level in the room.
	public static void LoadLevel(int levelNumber)
	{
		if (automaticallySyncScene && isMasterClient && currentRoom != null)
		{
			Hashtable props = new Hashtable();
			props["curScn"] = levelNumber;
			currentRoom.SetCustomProperties(props);
		}
		isMessageQueueRunning = false;
		loadingLevelAndPausedNetwork = true;
		PhotonHandler.Ensure();
		Application.LoadLevel(levelNumber);
	}

	internal static void NewSceneLoaded()
	{
		if (loadingLevelAndPausedNetwork)
		{
			loadingLevelAndPausedNetwork = false;
			isMessageQueueRunning = true;
		}
	}

	// RPCs need a connection (or offline mode) and a room.
	internal static bool CanSendRpc(string methodName)
	{
		if (!connected)
		{
			Debug.LogError("RPC " + methodName + " not sent: not connected");
			return false;
		}
		if (currentRoom == null)
		{
			Debug.LogWarning("RPC " + methodName + " not sent: not in a room");
			return false;
		}
		return true;
	}

	// Sends a callback once to every active GameObject that has a behaviour.
	internal static void SendMonoMessage(string methodName, object argument = null)
	{
		HashSet<GameObject> objects = new HashSet<GameObject>();
		foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			MonoBehaviour behaviour = (MonoBehaviour)found;
			if (behaviour != null)
				objects.Add(behaviour.gameObject);
		}
		foreach (GameObject go in objects)
		{
			if (go != null)
				go.SendMessage(methodName, argument, SendMessageOptions.DontRequireReceiver);
		}
	}
}
