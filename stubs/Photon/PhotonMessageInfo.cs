// Stand-in for the Photon multiplayer client: RPC message info and the view serialization stream
using System.Collections.Generic;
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

public class PhotonStream
{
	readonly bool write;
	readonly List<object> data = new List<object>();
	int readIndex;

	public bool isWriting
	{
		get { return write; }
	}

	// Writes the value when writing; when reading, replaces it with the next value of the stream.
	public void Serialize<T>(ref T value)
	{
		if (write)
			data.Add(value);
		else if (readIndex < data.Count)
			value = (T)data[readIndex++];
	}
}
