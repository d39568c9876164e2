// Stand-in for the Photon multiplayer client: a player (the local one is the only one here)
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	public readonly bool isLocal;

	public PhotonPlayer(bool isLocal, int id, string name)
	{
		this.isLocal = isLocal;
		ID = id;
		this.name = name;
		customProperties = new Hashtable();
	}

	public int ID { get; internal set; }

	public string name { get; internal set; }

	public Hashtable customProperties { get; private set; }

	public bool isMasterClient
	{
		get { return PhotonNetwork.masterClient == this; }
	}

	// Merges the given properties; a null value removes the key.
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet != null)
			customProperties.Merge(propertiesToSet);
	}

	// Finds a player of the current player list by ID.
	public static PhotonPlayer Find(int id)
	{
		foreach (PhotonPlayer p in PhotonNetwork.playerList)
		{
			if (p.ID == id)
				return p;
		}
		return null;
	}

	public override string ToString()
	{
		return name + " (" + ID + ")";
	}
}
