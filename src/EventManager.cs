using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The in-level event cycle: waits, lets the master client start an event on every client,
/// keeps the scoreboard and ranking, pays and counts the result. Also keeps the pickup crates.
/// </summary>
public class EventManager : Photon.MonoBehaviour
{
	public static EventManager SP;

	[System.NonSerialized] public BaseEvent currentEvent;
	[System.NonSerialized] public int ranking;
	[System.NonSerialized] public PhotonPlayer markPlayerAsYellow;

	public float firstEventDelay = 20;
	public float timeBetweenEvents = 30; // from an event's end to the next start, results included
	public float resultShowTime = 8;
	public int maxCrates = 3;
	public float crateRespawnTime = 60;

	// An event travels by RPC as its index here; the master client runs them in turn.
	static readonly System.Type[] eventTypes = { typeof(Event_Collect), typeof(Event_FindTheGap), typeof(Event_Race), typeof(Event_KingOfTheCrown) };
	int nextEventIndex;
	int currentEventIndex;
	float nextEventTime;
	float removeTime;
	float nextScoreboardTime;
	bool eventDone;

	Transform[] crateSpots = new Transform[0];
	Dictionary<GameObject, Transform> crates = new Dictionary<GameObject, Transform>();

	void Awake()
	{
		SP = this;
	}

	void Start()
	{
		nextEventTime = Time.time + firstEventDelay;
		EventGUI.SP.EnableScoreboard(true);
		EventGUI.SP.SetScoreTabText(Language.Get("SCORETAB_WINS", "Game"));
		// Crate spots are the children of the level object named CrateSpots.
		GameObject spotsParent = GameObject.Find("CrateSpots");
		if (spotsParent != null)
		{
			List<Transform> spots = new List<Transform>();
			foreach (Transform t in spotsParent.transform)
				spots.Add(t);
			crateSpots = spots.ToArray();
		}
		for (int i = 0; i < maxCrates; i++)
			SpawnCrate();
	}

	void Update()
	{
		if (currentEvent != null)
		{
			if (currentEvent.enabled)
				RefreshScoreboard(false);
			else if (!eventDone)
				EndEvent();
			else if (Time.time >= removeTime)
				RemoveEvent(true);
			return;
		}
		// The shady dealer race owns the event text while it runs.
		if (ShadyDealerStart.nowRacing)
			return;
		RefreshScoreboard(false);
		EventGUI.SP.SetEventText(Language.Get("NEXT_EVENT", "Game") + ": ", Mathf.Max(0, Mathf.CeilToInt(nextEventTime - Time.time)));
		if (PhotonNetwork.isMasterClient && PhotonNetwork.room != null && Time.time >= nextEventTime && GameManager.SP.GetPlayer() != null)
		{
			photonView.RPC("StartEvent", PhotonTargets.All, PickEvent(), -1f);
		}
	}

	int PickEvent()
	{
		for (int tries = 0; tries < eventTypes.Length; tries++)
		{
			int index = nextEventIndex;
			nextEventIndex = (nextEventIndex + 1) % eventTypes.Length;
			if (CanHold(eventTypes[index]))
				return index;
		}
		return 0;
	}

	bool CanHold(System.Type type)
	{
		if (type == typeof(Event_FindTheGap))
			return FindObjectsOfType(typeof(GapTrigger)).Length > 0;
		if (type == typeof(Event_Race))
			return Event_Race.FindFirstCheckpoint() != null;
		return true;
	}

	[RPC]
	void StartEvent(int index, float timeLeft)
	{
		if (ShadyDealerStart.nowRacing || GameManager.SP.GetPlayer() == null)
			return;
		if (currentEvent != null)
		{
			if (currentEvent.enabled)
				return;
			if (!eventDone)
				EndEvent();
			RemoveEvent(false);
		}
		ranking = 0;
		currentEventIndex = index;
		EventGUI.SP.SetEventAnnouncement(string.Empty);
		EventGUI.SP.EnableScoreboard(true);
		currentEvent = (BaseEvent)gameObject.AddComponent(eventTypes[index]);
		if (timeLeft > 0)
			currentEvent.timeLeft = timeLeft;
		RefreshScoreboard(true);
	}

	// A player joining during an event gets it too; its start request then fetches the setup.
	void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		if (PhotonNetwork.isMasterClient && currentEvent != null && currentEvent.enabled)
			photonView.RPC("StartEvent", newPlayer, currentEventIndex, currentEvent.timeLeft);
	}

	void EndEvent()
	{
		eventDone = true;
		removeTime = Time.time + resultShowTime;
		nextEventTime = Time.time + timeBetweenEvents;
		RefreshScoreboard(true);

		if (ranking == 1 && currentEvent.currentScore > 0 && (!currentEvent.IsSingleplayer() || currentEvent.WonSingleplayer()))
		{
			LevelManager.SP.AddEventWon();
			PlayerManager.SP.lifeTimeWins++;
			PlayerManager.SP.previousTotalWins++;
			ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable();
			props["totalwins"] = (float)PlayerManager.SP.previousTotalWins;
			if (PhotonNetwork.connected)
				PhotonNetwork.SetPlayerCustomProperties(props);
			Achievements.SP.CheckEventsWon(PlayerManager.SP.lifeTimeWins);
		}
		LevelManager.SP.AddStatEventsDone();
		PlayerManager.SP.totalMatches++;
		int reward = currentEvent.currentScore > 0 ? currentEvent.GetPlayerReward() : 0;
		if (reward > 0)
			PlayerManager.SP.GiveCash(reward);
		PlayerManager.SP.SaveInfo();
	}

	void RemoveEvent(bool retryConnecting)
	{
		Destroy(currentEvent);
		currentEvent = null;
		markPlayerAsYellow = null;
		eventDone = false;
		EventGUI.SP.SetEventAnnouncement(string.Empty);
		EventGUI.SP.SetEventText(string.Empty);
		EventGUI.SP.SetScoreTabText(Language.Get("SCORETAB_WINS", "Game"));
		RefreshScoreboard(true);
		if (retryConnecting)
			GameManager.SP.RetryConnecting();
	}

	/// <summary>
	/// Debug key (editor only): ends the running event now, or starts the next one now.
	/// </summary>
	public void SkipEvent()
	{
		if (!Application.isEditor)
			return;
		if (currentEvent != null)
		{
			if (currentEvent.enabled && currentEvent.timeLeft > 0.1f)
			{
				currentEvent.useTimeLimit = true;
				currentEvent.timeLeft = 0.1f;
			}
		}
		else if (nextEventTime > Time.time)
			nextEventTime = Time.time;
	}

	/// <summary>
	/// Stops the event without reward or count, e.g. when the shady dealer race starts.
	/// </summary>
	public void ForceEventStop()
	{
		if (currentEvent == null)
			return;
		if (currentEvent.enabled)
		{
			currentEvent.singlePlayerGoal = -1;
			currentEvent.EventEnd(null);
			currentEvent.enabled = false;
		}
		RemoveEvent(false);
		nextEventTime = Time.time + timeBetweenEvents;
	}

	/// <summary>
	/// Puts the local car at a race start, standing still and without control until the caller
	/// gives it back.
	/// </summary>
	public void RespawnVehicleRace(Vector3 position, Quaternion rotation)
	{
		GameObject car = GameManager.SP.GetPlayer();
		if (car == null)
			return;
		car.GetComponent<VehiclePhysics>().Reset();
		car.transform.position = position;
		car.transform.rotation = rotation;
		if (car.rigidbody != null)
		{
			car.rigidbody.velocity = Vector3.zero;
			car.rigidbody.angularVelocity = Vector3.zero;
		}
		car.GetComponent<PlayerController>().RemoveControl();
		Camera.main.GetComponent<FollowCamera>().ResetCamera();
	}

	// During an event the players' "score" property, between events their "totalwins".
	float GetValue(PhotonPlayer p, string key)
	{
		if (p.isLocal && currentEvent != null)
			return currentEvent.currentScore;
		if (p.customProperties.ContainsKey(key) && p.customProperties[key] != null)
			return System.Convert.ToSingle(p.customProperties[key]);
		return -1;
	}

	void RefreshScoreboard(bool force)
	{
		string key = currentEvent != null ? "score" : "totalwins";
		List<PhotonPlayer> players = new List<PhotonPlayer>(PhotonNetwork.playerList);
		players.Sort(delegate(PhotonPlayer a, PhotonPlayer b)
		{
			int c = GetValue(b, key).CompareTo(GetValue(a, key));
			return c != 0 ? c : a.ID.CompareTo(b.ID);
		});
		int[] rankings = new int[players.Count];
		for (int i = 0; i < players.Count; i++)
		{
			int rank = 1;
			foreach (PhotonPlayer other in players)
				if (GetValue(other, key) > GetValue(players[i], key))
					rank++;
			// A row whose property is missing stays blank (EventGUI reads the property itself).
			rankings[i] = players[i].customProperties.ContainsKey(key) && players[i].customProperties[key] != null ? rank : 0;
		}
		if (currentEvent != null)
		{
			ranking = 1;
			foreach (PhotonPlayer other in players)
				if (!other.isLocal && GetValue(other, key) > currentEvent.currentScore)
					ranking++;
		}
		if (!force && Time.time < nextScoreboardTime)
			return;
		nextScoreboardTime = Time.time + 0.5f;
		EventGUI.SP.UpdateScoreboard(players.ToArray(), rankings);
	}

	void SpawnCrate()
	{
		if (crates.Count >= crateSpots.Length)
			return;
		Object prefab = Resources.Load("PickupCrate");
		if (prefab == null)
			return;
		List<Transform> free = new List<Transform>();
		foreach (Transform spot in crateSpots)
			if (!crates.ContainsValue(spot))
				free.Add(spot);
		Transform chosen = free[UnityEngine.Random.Range(0, free.Count)];
		GameObject crate = (GameObject)Instantiate(prefab, chosen.position, Quaternion.identity);
		crates.Add(crate, chosen);
	}

	/// <summary>
	/// Takes back a crate that was picked up (PickupCrate pays the $500) or timed out; another
	/// one drops at a free spot later.
	/// </summary>
	public void CollectPickup(GameObject crate)
	{
		if (!crates.ContainsKey(crate))
			return;
		crates.Remove(crate);
		Destroy(crate);
		StartCoroutine(RespawnCrate());
	}

	IEnumerator RespawnCrate()
	{
		yield return new WaitForSeconds(crateRespawnTime);
		SpawnCrate();
	}
}
