// Stand-in for the Photon multiplayer client: rooms (listed and joined) and friend entries
using ExitGames.Client.Photon;

public class RoomInfo
{
	protected RoomInfo(string name, Hashtable properties)
	{
		this.name = name;
		customProperties = new Hashtable();
		if (properties != null)
			customProperties.Merge(properties);
		open = true;
		visible = true;
	}

	public string name { get; private set; }

	public virtual int playerCount
	{
		// Always 0 in this stub, even for the joined room, whereas Photon gives the room's player
		// count.
		get { return 0; }
	}

	public int maxPlayers { get; protected set; }

	public bool open { get; protected set; }

	public bool visible { get; protected set; }

	public Hashtable customProperties { get; private set; }
}

public class Room : RoomInfo
{
	internal Room(string name, bool isVisible, bool isOpen, int maxPlayers, Hashtable properties) : base(name, properties)
	{
		visible = isVisible;
		open = isOpen;
		this.maxPlayers = maxPlayers;
	}

	// Merges the given properties; a null value removes the key.
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet != null)
			customProperties.Merge(propertiesToSet);
	}
}

public class FriendInfo
{
	public string Name { get; internal set; }

	public bool IsOnline { get; internal set; }

	public string Room { get; internal set; }

	public bool IsInRoom
	{
		get { return IsOnline && !string.IsNullOrEmpty(Room); }
	}
}
