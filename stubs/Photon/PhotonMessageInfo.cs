// Stand-in for the Photon multiplayer client: RPC message info and the view serialization stream
using UnityEngine;

public class PhotonMessageInfo
{
	public PhotonPlayer sender;
	public PhotonView photonView;
	public readonly double timestamp;

	public PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
	{
		this.sender = sender;
		this.timestamp = timestamp;
		photonView = view;
	}
}

// With no server no view state is ever sent or received: the stream is always an empty one being read.
public class PhotonStream
{
	public bool isWriting
	{
		get { return false; }
	}

	public void Serialize<T>(ref T value)
	{
	}
}
