// Stand-in for the Photon multiplayer client: the peer's view table and the helper object that runs its timed work
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NetworkingPeer
{
	public Dictionary<int, PhotonView> photonViewList = new Dictionary<int, PhotonView>();

	// Views with ID 0 are not registered; a view taking a registered ID replaces the old entry.
	internal void RegisterPhotonView(PhotonView view)
	{
		int id = view.viewID;
		if (id == 0)
			return;
		PhotonView held;
		if (photonViewList.TryGetValue(id, out held) && held != null && (object)held != view)
			Debug.LogWarning("view ID " + id + " taken again: the newer view replaces the older one");
		photonViewList[id] = view;
	}

	// Removes the view's entry when it is this view's own.
	public void LocalCleanPhotonView(PhotonView view)
	{
		PhotonView held;
		if (photonViewList.TryGetValue(view.viewID, out held) && (object)held == view)
			photonViewList.Remove(view.viewID);
	}

	// Drops entries whose views were destroyed.
	internal void RemoveDestroyedViews()
	{
		List<int> dead = new List<int>();
		foreach (KeyValuePair<int, PhotonView> entry in photonViewList)
		{
			if (entry.Value == null)
				dead.Add(entry.Key);
		}
		foreach (int id in dead)
			photonViewList.Remove(id);
	}
}

// Kept across scene loads: runs the client's delayed work on the engine's clock.
class PhotonHandler : MonoBehaviour
{
	static PhotonHandler instance;

	internal static void Ensure()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("PhotonMono");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<PhotonHandler>();
		}
	}

	internal static void Run(IEnumerator routine)
	{
		Ensure();
		instance.StartCoroutine(routine);
	}

	void OnLevelWasLoaded(int level)
	{
		PhotonNetwork.networkingPeer.RemoveDestroyedViews();
		PhotonNetwork.NewSceneLoaded();
	}
}
