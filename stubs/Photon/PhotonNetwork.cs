// Stand-in for Photon PUN's PhotonNetwork: no Photon server can be had, so the rooms live in this process.
// Connecting, creating and joining take one frame, as a server's answer would, and the local player is
// the master client of its room. The callbacks (OnJoinedLobby, OnJoinedRoom, ...) are sent by name to
// every active object, as PUN does, from a hidden "PhotonMono" object that is kept across scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }

public static class PhotonNetwork
{
	static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
	static readonly List<Action> answers = new List<Action>();
	static PhotonHandler handler;

	public static ConnectionState connectionState { get; private set; }
	public static bool connected { get { return connectionState == ConnectionState.Connected; } }
	public static PhotonPlayer player { get; } = new PhotonPlayer();
	public static Room room { get; private set; }
	/// <summary>The room's master client; in offline mode with no room the local player; else null.</summary>
	public static PhotonPlayer masterClient { get { return room != null ? room.master : offline ? player : null; } }
	/// <summary>Offline mode: connected at once, and a created room is entered at once, with no server (as PUN's).</summary>
	public static bool offlineMode
	{
		get { return offline; }
		set
		{
			if (value == offline) return;
			if (value && connectionState != ConnectionState.Disconnected) { Debug.LogError("Can't start offline mode while connected."); return; }
			offline = value;
			if (!value) { room = null; connectionState = ConnectionState.Disconnected; return; }
			connectionState = ConnectionState.Connected;
			Send("OnConnectedToMaster");
		}
	}
	static bool offline;
	public static PhotonPlayer[] playerList { get { return room != null ? room.players.ToArray() : new[] { player }; } }
	/// <summary>The server's clock: here the game's own time, as the server is in this process.</summary>
	public static double time { get { return Time.time; } }

	/// <summary>The round trip to a server in this process.</summary>
	public static int GetPing() { return 0; }

	/// <summary>
	/// gameVersion is ignored here, while PUN uses it to keep players of different versions apart.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (connectionState != ConnectionState.Disconnected) return false;
		connectionState = ConnectionState.Connecting;
		Answer(() =>
		{
			connectionState = ConnectionState.Connected;
			Send("OnJoinedLobby");
		});
		return true;
	}

	public static bool CreateRoom(string roomName)
	{
		return CreateRoom(roomName, null, null);
	}

	/// <summary>Creates the room with its options (MaxPlayers: 0 is no limit); the lobby is not kept.</summary>
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!connected || room != null) { Debug.LogError("CreateRoom failed: not connected, or already in a room."); return false; }
		if (offline)
		{
			Enter(new Room(roomName) { MaxPlayers = roomOptions?.MaxPlayers ?? 0 });
			Send("OnCreatedRoom");
			Send("OnJoinedRoom");
			return true;
		}
		Answer(() =>
		{
			// A null roomName throws here, while PUN lets the server make up a room name.
			if (rooms.ContainsKey(roomName)) { Send("OnPhotonCreateRoomFailed", new object[] { 32766, "A game with the specified id already exist." }); return; }
			rooms[roomName] = new Room(roomName) { MaxPlayers = roomOptions?.MaxPlayers ?? 0 };
			Enter(rooms[roomName]);
			Send("OnCreatedRoom");
			Send("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!connected || room != null) { Debug.LogError("JoinRoom failed: not connected, or already in a room."); return false; }
		Answer(() =>
		{
			if (!rooms.TryGetValue(roomName, out Room r) || !r.IsOpen) { Send("OnPhotonJoinRoomFailed", new object[] { 32758, "Game does not exist" }); return; }
			if (r.MaxPlayers > 0 && r.players.Count >= r.MaxPlayers) { Send("OnPhotonJoinRoomFailed", new object[] { 32765, "Game full" }); return; }
			Enter(r);
			Send("OnJoinedRoom");
		});
		return true;
	}

	/// <summary>Makes another player of the room its master client (only the master may).</summary>
	public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
	{
		if (room == null || !player.IsMasterClient || !room.players.Contains(masterClientPlayer)) return false;
		room.master = masterClientPlayer;
		Answer(() => Send("OnMasterClientSwitched", masterClientPlayer));
		return true;
	}

	public static void Disconnect()
	{
		if (connectionState == ConnectionState.Disconnected) return;
		if (offline)
		{
			offline = false;
			room = null;
			connectionState = ConnectionState.Disconnected;
			Send("OnDisconnectedFromPhoton");
			return;
		}
		bool wasInRoom = room != null;
		if (wasInRoom) room.players.Remove(player);
		room = null;
		connectionState = ConnectionState.Disconnected;
		Answer(() =>
		{
			if (wasInRoom) Send("OnLeftRoom");
			Send("OnDisconnectedFromPhoton");
		});
	}

	static void Enter(Room r)
	{
		r.players.Add(player);
		r.master = r.players[0];
		room = r;
	}

	/// <summary>Calls the named method on every active object's components (PUN's messages).</summary>
	static void Send(string message, object arg = null)
	{
		foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>().Select(m => m.gameObject).Distinct().ToList())
			if (g) g.SendMessage(message, arg);
	}

	/// <summary>Runs the server's answer on a later frame.</summary>
	static void Answer(Action a)
	{
		if (!handler)
		{
			var go = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
		answers.Add(a);
	}

	internal static void Dispatch()
	{
		List<Action> now = answers.ToList();
		answers.Clear();
		foreach (Action a in now) a();
	}
}

/// <summary>PUN's hidden component that hands the server's answers to the game each frame.</summary>
class PhotonHandler : UnityEngine.MonoBehaviour
{
	void Update() { PhotonNetwork.Dispatch(); }
}
