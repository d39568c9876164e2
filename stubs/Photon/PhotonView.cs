// Stand-in for the Photon multiplayer client: PhotonView (view IDs, ownership, RPCs to this client)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
	// viewID = ownerId * MAX_VIEW_IDS + subId; owner 0 is a scene view.
	public int ownerId;
	public int subId;
	public Component observed;

	public int viewID
	{
		get { return ownerId * PhotonNetwork.MAX_VIEW_IDS + subId; }
		set
		{
			ownerId = value / PhotonNetwork.MAX_VIEW_IDS;
			subId = value % PhotonNetwork.MAX_VIEW_IDS;
		}
	}

	public bool isSceneView
	{
		get { return ownerId == 0; }
	}

	public PhotonPlayer owner
	{
		get { return PhotonPlayer.Find(ownerId); }
	}

	public bool isMine
	{
		get { return ownerId == PhotonNetwork.player.ID || (isSceneView && PhotonNetwork.isMasterClient); }
	}

	public static PhotonView Get(Component component)
	{
		return component.GetComponent<PhotonView>();
	}

	void Awake()
	{
		PhotonNetwork.networkingPeer.RegisterPhotonView(this);
	}

	void OnDestroy()
	{
		PhotonNetwork.networkingPeer.LocalCleanPhotonView(this);
	}

	// The target is the game's PhotonTargets enum (All, Others, MasterClient, AllBuffered,
	// OthersBuffered), read by name since that enum is defined in the game's code. There are no
	// other clients, so only this client's share of the targets is run.
	public void RPC<TTargets>(string methodName, TTargets target, params object[] parameters) where TTargets : struct, Enum
	{
		if (!PhotonNetwork.CanSendRpc(methodName))
			return;
		string name = target.ToString();
		bool toSelf = name == "MasterClient" ? PhotonNetwork.isMasterClient : !name.StartsWith("Others");
		if (toSelf)
			ExecuteRpc(methodName, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		if (!PhotonNetwork.CanSendRpc(methodName))
			return;
		if (targetPlayer == null)
			Debug.LogError("RPC " + methodName + " has no target player");
		else if (targetPlayer.isLocal)
			ExecuteRpc(methodName, parameters);
	}

	// Calls every [RPC] method of that name on the behaviours of this object whose parameters take
	// the arguments, adding a PhotonMessageInfo where the last parameter wants one. A method that
	// returns IEnumerator runs as a coroutine.
	void ExecuteRpc(string methodName, object[] args)
	{
		if (args == null)
			args = new object[0];
		PhotonMessageInfo info = new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this);
		HashSet<MethodInfo> called = new HashSet<MethodInfo>();
		foreach (UnityEngine.MonoBehaviour behaviour in GetComponents<UnityEngine.MonoBehaviour>())
		{
			if (behaviour == null)
				continue;
			for (Type t = behaviour.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name != methodName || !method.IsDefined(typeof(UnityEngine.RPC), true))
						continue;
					object[] callArgs = MatchArguments(method.GetParameters(), args, info);
					if (callArgs == null || !called.Add(method.GetBaseDefinition()))
						continue;
					IEnumerator routine = method.Invoke(behaviour, callArgs) as IEnumerator;
					if (routine != null)
						behaviour.StartCoroutine(routine);
				}
			}
		}
		if (called.Count == 0)
			Debug.LogError("view " + viewID + " has no [RPC] method " + methodName);
	}

	static object[] MatchArguments(ParameterInfo[] parameters, object[] args, PhotonMessageInfo info)
	{
		bool addInfo = parameters.Length == args.Length + 1 && parameters[args.Length].ParameterType == typeof(PhotonMessageInfo);
		if (parameters.Length != args.Length && !addInfo)
			return null;
		for (int i = 0; i < args.Length; i++)
		{
			Type type = parameters[i].ParameterType;
			if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i]))
				return null;
		}
		object[] callArgs = new object[parameters.Length];
		args.CopyTo(callArgs, 0);
		if (addInfo)
			callArgs[args.Length] = info;
		return callArgs;
	}
}

public static class Extensions
{
	public static PhotonView GetPhotonView(this GameObject go)
	{
		return go.GetComponent<PhotonView>();
	}
}
