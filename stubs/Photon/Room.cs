// Stand-in for Photon PUN's Room, RoomOptions, TypedLobby, PhotonPlayer and ExitGames.Client.Photon.Hashtable: a room of this
// process with its players and custom properties.
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon
{
	/// <summary>Photon's Hashtable: a missing key reads as null.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { return TryGetValue(key, out object v) ? v : null; }
			set { base[key] = value; }
		}

		/// <summary>Sets the given values; a null value removes its key.</summary>
		internal void Merge(Hashtable changes)
		{
			foreach (KeyValuePair<object, object> p in changes)
				if (p.Value == null) Remove(p.Key); else base[p.Key] = p.Value;
		}
	}
}

public class Room
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal PhotonPlayer master;

	internal Room(string name) { Name = name; }

	public string Name { get; private set; }
	public string name { get { return Name; } }
	public bool IsOpen { get; set; } = true;
	public bool IsVisible { get; set; } = true;
	public byte MaxPlayers { get; set; }
	public Hashtable CustomProperties { get; } = new Hashtable();

	public void SetCustomProperties(Hashtable propertiesToSet) { CustomProperties.Merge(propertiesToSet); }
}

public class PhotonPlayer
{
	public string NickName { get; set; } = "";
	public Hashtable CustomProperties { get; } = new Hashtable();
	public bool IsMasterClient { get { return PhotonNetwork.masterClient == this; } }

	public void SetCustomProperties(Hashtable propertiesToSet) { CustomProperties.Merge(propertiesToSet); }
}

/// <summary>The options a room is created with.</summary>
public class RoomOptions
{
	public byte MaxPlayers { get; set; }
}

/// <summary>The lobby a room is listed in.</summary>
public class TypedLobby { }
