/*
 * ConnectToServer records whether this is a reconnect. If already connected it calls OnJoinedLobby
 * directly, and otherwise it connects and lets Photon call OnJoinedLobby. That step writes the
 * player's properties and then either rejoins roomReconnectName, creates a room as master, or
 * joins SessionUpdate's room. Photon answers with OnJoinedRoom or OnPhotonJoinRoomFailed. Because
 * these callbacks read isMaster and roomReconnectName, both must be set before ConnectToServer is
 * called.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using Facebook.Unity;
using Hashtable = ExitGames.Client.Photon.Hashtable;

// Takes the player into a Photon room before GameScene: the master creates it after "Play", a friend
// joins it from an invite, and a player back from a broken game joins the room he left
// (GetDataPlayer's RoomProcess). In the room the master sees who is in it, kicks, and invites friends.
public class RoomMatching : Photon.MonoBehaviour {

	public static RoomMatching instance;

	public bool isMaster;
	public string roomReconnectName;
	public int maxPlayer = 4;

	public List<RankObject> playerInRoomList = new List<RankObject>();
	public List<InviteMultiplayerObject> inviteFriendList = new List<InviteMultiplayerObject>();

	bool isReconnect;

	void Awake() {
		instance = this;
		GlobalSettings.isOnline = false;	// back in the menu out of a room: offline until a room is joined
	}

	public void ConnectToServer(bool reconnect) {
		// Kept in a field because OnJoinedLobby and OnJoinedRoom run later as callbacks and need
		// it.
		isReconnect = reconnect;
		if(PhotonNetwork.connected) {
			OnJoinedLobby();
		} else {
			// Clients only meet players who connected with the same version string, "1.0".
			PhotonNetwork.ConnectUsingSettings("1.0");
		}
	}

	public void OnJoinedLobby() {
		// Properties are set before joining, so GameScene and other clients find them on the
		// player once inside the room.
		SetPlayerProperties();
		if(isReconnect) {
			PhotonNetwork.JoinRoom(roomReconnectName);
		} else if(isMaster) {
			// The name joins the user ID with the current tick count, so two rooms made by the
			// same user get different names. MaxPlayers is a byte, so maxPlayer must stay between
			// 0 and 255.
			PhotonNetwork.CreateRoom(InfoManager.instance.myPlayer.userID + "_" + System.DateTime.Now.Ticks, new RoomOptions() { MaxPlayers = (byte)maxPlayer }, null);
		} else {
			PhotonNetwork.JoinRoom(SessionUpdate.instance.roomName);
		}
	}

	public void OnJoinedRoom() {
		Debug.Log("Joined room : " + PhotonNetwork.room.Name);
		GlobalSettings.isOnline = true;
		// Only a freshly created master room gets the starting properties, so a reconnecting
		// master leaves the stored game state alone.
		if(isMaster && !isReconnect)
			PhotonNetwork.room.SetCustomProperties(NewRoomProperties());
		UIInfo uiInfo = InfoManager.instance.uiInfo;
		uiInfo.DeactiveLoadingScreen();
		// A reconnecting player skips the invite panel and goes on through InfoManager.ButtonPlay.
		if(isReconnect) {
			InfoManager.instance.ButtonPlay();
			return;
		}
		uiInfo.panel_InviteMultiplayer.SetActive(true);
		uiInfo.buttonPlay.SetActive(isMaster);
		uiInfo.buttonOpenInviteInGame.SetActive(isMaster);
		RefreshPlayerInRoom();
		if(isMaster)
			GetFriendInGame();
	}

	public void OnPhotonJoinRoomFailed(object[] codeAndMsg) {
		Debug.Log("Join room fail");
		GlobalSettings.isOnline = false;
		PhotonNetwork.Disconnect();
		InfoManager.instance.uiInfo.DeactiveLoadingScreen();
		MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("RoomNotFound"), null, true, false);
	}

	// the friends who can be invited to the room
	public void GetFriendInGame() {
		CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
		dataOption.fieldName.Add("id");
		dataOption.fieldName.Add("facebookid");
		dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
		// The Facebook ID is sent only while FB.IsLoggedIn.
		dataOption.fieldParam.Add(FB.IsLoggedIn ? SaveDataOnDevice.GetFacebookID() : string.Empty);
		CallWWWManager.Instance.CallWWW("GetFriendInGame", Callback_GetFriendInGame, dataOption);
	}

	public void Callback_GetFriendInGame(Result result) {
		if(result.error != null) {
			Debug.Log(result.error);
			return;
		}
		UIInfo uiInfo = InfoManager.instance.uiInfo;
		// Old entries are destroyed before the reply is parsed. An error reply therefore leaves
		// the previous list in place, while a "Nothing return form www" reply leaves it empty.
		for(int i = 0; i < inviteFriendList.Count; i++) {
			Destroy(inviteFriendList[i].gameObject);
		}
		inviteFriendList.Clear();
		if(result.text == "Nothing return form www")
			return;

		string[] splitText = result.text.Split('|');
		for(int i = 0; i < splitText.Length; i++) {
			// Pieces of five characters or fewer are skipped, such as an empty piece after a
			// trailing '|'.
			if(splitText[i].Length <= 5)
				continue;
			Dictionary<string, object> dict = Json.Deserialize(splitText[i]) as Dictionary<string, object>;
			// Friends already in this room get no invite entry.
			if(IsInRoom(dict["UserID"].ToString()))
				continue;
			GameObject obj = (GameObject)Instantiate(uiInfo.inviteMultiPlayPref, Vector3.zero, Quaternion.identity);
			obj.transform.SetParent(uiInfo.gridScrollInviteFriendInGame);
			obj.transform.localScale = new Vector3(1, 1, 1);
			InviteMultiplayerObject inviteObj = obj.GetComponent<InviteMultiplayerObject>();
			inviteObj.userID = dict["UserID"].ToString();
			inviteObj.text_PlayerName.text = dict["PlayerName"].ToString();
			inviteFriendList.Add(inviteObj);
		}
	}

	// only the master sends a player out of the room: the player kicked leaves it
	public void CallKickPlayer(string userID) {
		if(!PhotonNetwork.player.IsMasterClient || userID == InfoManager.instance.myPlayer.userID)
			return;
		// The kick goes to All, and each client's GetKickFromRoom compares the ID with its own, so
		// only the named player leaves.
		photonView.RPC("GetKickFromRoom", PhotonTargets.All, userID);
	}

	[PunRPC]
	public void GetKickFromRoom(string userID) {
		// Every client receives the kick, and all but the named player return here.
		if(userID != InfoManager.instance.myPlayer.userID)
			return;
		GlobalSettings.isOnline = false;
		PhotonNetwork.Disconnect();
		InfoManager.instance.uiInfo.panel_InviteMultiplayer.SetActive(false);
		MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("KickFromRoom"), null, true, false);
	}

	bool IsInRoom(string userID) {
		for(int i = 0; i < PhotonNetwork.playerList.Length; i++) {
			// Each player in the room must carry a UserID property, because ToString is called on
			// it.
			if(PhotonNetwork.playerList[i].CustomProperties["UserID"].ToString() == userID)
				return true;
		}
		return false;
	}

	void RefreshPlayerInRoom() {
		UIInfo uiInfo = InfoManager.instance.uiInfo;
		for(int i = 0; i < playerInRoomList.Count; i++) {
			Destroy(playerInRoomList[i].gameObject);
		}
		playerInRoomList.Clear();
		if(PhotonNetwork.room == null)
			return;
		for(int i = 0; i < PhotonNetwork.playerList.Length; i++) {
			PhotonPlayer player = PhotonNetwork.playerList[i];
			// Ranks start at 1 and follow the order of PhotonNetwork.playerList. The score
			// argument is 0, and the player's level is written into point instead.
			RankObject rankObject = uiInfo.CreateRankObjectFriend(i + 1, player.NickName, 0, uiInfo.rootScrollMultiplayerList.transform);
			rankObject.userID = player.CustomProperties["UserID"].ToString();
			rankObject.point.text = "Lv " + player.CustomProperties["PlayerLv"].ToString();
			playerInRoomList.Add(rankObject);
		}
	}

	// what GameScene reads of each player
	void SetPlayerProperties() {
		InfoManager.PlayerData myPlayer = InfoManager.instance.myPlayer;
		PhotonNetwork.player.NickName = myPlayer.playerName;
		Hashtable properties = new Hashtable();
		properties["UserID"] = myPlayer.userID;
		properties["PlayerLv"] = myPlayer.level.ToString();
		properties["Gold"] = myPlayer.gold.ToString();
		properties["Gem"] = myPlayer.gem.ToString();
		properties["HeroID"] = myPlayer.heroID;
		properties["HeroLevel"] = myPlayer.heroLevel.ToString();
		properties["DiceID"] = myPlayer.diceID;
		properties["DiceLevel"] = myPlayer.diceLevel.ToString();
		properties["PetID"] = myPlayer.petID;
		properties["PetLevel"] = myPlayer.petLevel.ToString();
		properties["CardID_1"] = myPlayer.cardID_1;
		properties["CardID_1_UniqueSlot"] = myPlayer.cardUniqueSlot_1;
		properties["CardID_2"] = myPlayer.cardID_2;
		properties["CardID_2_UniqueSlot"] = myPlayer.cardUniqueSlot_2;
		properties["ItemID_1"] = myPlayer.itemID_1;
		properties["ItemID_2"] = myPlayer.itemID_2;
		properties["ItemID_3"] = myPlayer.itemID_3;
		properties["Item_1_Level"] = myPlayer.item_1_Level.ToString();
		properties["Item_2_Level"] = myPlayer.item_2_Level.ToString();
		properties["Item_3_Level"] = myPlayer.item_3_Level.ToString();
		// Levels are stored as strings, the same form OfflineModule writes for its offline room.
		PhotonNetwork.player.SetCustomProperties(properties);
	}

	// what GameScene reads of the room before anyone writes it
	Hashtable NewRoomProperties() {
		Hashtable properties = new Hashtable();
		properties["ThisGame"] = string.Empty;
		properties["contReconnect"] = 0;
		properties["nowMasterIndex"] = 0;
		// Each seat, numbered from 0, gets its own keys. With maxPlayer 4 these are PlayerStatus0
		// to PlayerStatus3, PlayerFinishWait0 to 3 and countKick0 to 3, with the status flags
		// stored as the string "false".
		for(int i = 0; i < maxPlayer; i++) {
			properties["PlayerStatus" + i] = "false";
			properties["PlayerFinishWait" + i] = "false";
			properties["countKick" + i] = 0;
		}
		return properties;
	}
}
