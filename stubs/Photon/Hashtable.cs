// Stand-in for the Photon multiplayer client: the Hashtable of custom properties
namespace ExitGames.Client.Photon
{
	public class Hashtable : System.Collections.Hashtable
	{
		// Writes each entry of changes into this table; a null value removes its key.
		internal void Merge(System.Collections.IDictionary changes)
		{
			foreach (System.Collections.DictionaryEntry entry in changes)
			{
				if (entry.Value == null)
					Remove(entry.Key);
				else
					this[entry.Key] = entry.Value;
			}
		}
	}
}
