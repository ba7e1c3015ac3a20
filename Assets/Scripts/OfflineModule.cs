using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class OfflineModule : MonoBehaviour {
	public static OfflineModule myInstant;
	public int maxPlayer = 4;		//	seats in an offline game
	public int nowPlayer = 1;		//	seats taken by people; InGameAI's bots take the others

	void Awake () {
		myInstant = this;
	}

	//	The offline room (Photon's offline mode): entering it calls GameMainScrip.OnJoinedRoom, which loads the scene
	//	again, so the mode read at the start is saved for the scene that takes the room. In the room, the player's
	//	seat is what RoomMatching would have put in his properties, read here from his record on the server;
	//	GameMainScrip's own player set-up then reads it and fills the other seats with InGameAI's bots.
	public void SetPlayer(){
		if(PhotonNetwork.room == null){
			PlayerPrefs.SetInt("mainMode", (int)GameMainScrip.myInstant.thisGame.mainMode);
			PhotonNetwork.offlineMode = true;
			PhotonNetwork.CreateRoom("Offline");
			return;
		}
		StartCoroutine(IESetPlayer());
	}

	IEnumerator IESetPlayer(){
		// A player who already carries a UserID skips the server call and keeps his current
		// properties.
		if(PhotonNetwork.player.CustomProperties["UserID"] == null){
			CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
			dataOption.fieldName.Add("userid");
			dataOption.fieldName.Add("facebookid");
			dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
			dataOption.fieldParam.Add(string.Empty);
			yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("GetDataPlayer", Callback_GetDataPlayer, dataOption));
		}
		// Reached only after the call's coroutine ends. On error the callback stops this coroutine
		// first, so set-up never starts without the record.
		GameMainScrip.myInstant.SendMessage("masterSetUpPlayer");
	}

	void Callback_GetDataPlayer(Result result){
		if(result.error != null){
			Debug.Log(result.error);
			PhotonNetwork.player.SetCustomProperties(new Hashtable(){ { "UserID", SaveDataOnDevice.GetUDID() } });
			StopAllCoroutines();	//	no seat without the record: the connection wait times out with its message
			return;
		}
		// The reply is '|'-separated: field 0 is the player's JSON, and fields 6 to 16 hold card
		// IDs, the hero, dice, pet and item levels, and the item IDs.
		string[] data = result.text.Split('|');
		Dictionary<string, object> dict = Json.Deserialize(data[0]) as Dictionary<string, object>;
		PhotonNetwork.player.NickName = dict["PlayerName"].ToString();
		Hashtable properties = new Hashtable();
		properties["UserID"] = dict["UserID"].ToString();
		properties["PlayerLv"] = dict["LV"].ToString();
		properties["Gold"] = dict["Gold"].ToString();
		properties["Gem"] = dict["Gem"].ToString();
		properties["HeroID"] = dict["HeroID"].ToString();
		// An empty level field falls back to level 1.
		properties["HeroLevel"] = data[8] != "" ? data[8] : "1";
		properties["DiceID"] = dict["DiceID"].ToString();
		properties["DiceLevel"] = data[9] != "" ? data[9] : "1";
		properties["PetID"] = dict["PetID"].ToString();
		properties["PetLevel"] = data[10] != "" ? data[10] : "1";
		properties["CardID_1"] = data[6];
		properties["CardID_1_UniqueSlot"] = dict["CardID_1"].ToString();
		properties["CardID_2"] = data[7];
		properties["CardID_2_UniqueSlot"] = dict["CardID_2"].ToString();
		// Item i reads its level from field 10+i and its ID from field 13+i; item 2 uses fields 12
		// and 15. An empty item level becomes 0.
		for(int i = 1; i <= 3; i++){
			properties["ItemID_" + i] = data[13 + i];
			properties["Item_" + i + "_Level"] = data[10 + i] != "" ? data[10 + i] : "0";
		}
		PhotonNetwork.player.SetCustomProperties(properties);
	}
}
