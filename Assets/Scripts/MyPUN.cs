/*
 * Every send names its handler as a string, so renaming a handler means renaming the string in its
 * send too. The target decides who runs it: All includes the sender, MasterClient reaches only the
 * current master, and Others reaches everyone but the sender. The handlers do no work themselves.
 * Each one calls a scene object through its static instance field, and starts a coroutine on that
 * object where the receiver returns IEnumerator. Players are identified by their "UserID" custom
 * property, not by Photon actor numbers.
 */
using UnityEngine;
using System.Collections;

//	The game's Photon messages: each send is an RPC through this object's photonView,
//	and each RPC below hands its values to the handler of the same name.
public class MyPUN : Photon.MonoBehaviour {
	public static MyPUN myInstant;

	void Awake () {
		// Each Awake overwrites myInstant, so callers reach the most recently woken MyPUN.
		myInstant = this;
	}

	//---------- Master
	public bool isMasterPlayerID(string playerID){
		// Compares playerID with the "UserID" custom property of the current master client.
		return getMasterID() == playerID;
	}

	public string getMasterID(){
		if(PhotonNetwork.masterClient == null){
			return string.Empty;
		}
		// UserID is the custom property that RoomMatching or OfflineModule writes onto each
		// player.
		return PhotonNetwork.masterClient.CustomProperties["UserID"].ToString();
	}

	public void setMasterToPlayerID(string playerID){
		// Every player is checked, and SetMasterClient is called for each one whose UserID
		// matches, because the loop does not stop at the first match.
		foreach(PhotonPlayer tempPlayer in PhotonNetwork.playerList){
			if(tempPlayer.CustomProperties["UserID"].ToString() == playerID){
				PhotonNetwork.SetMasterClient(tempPlayer);
			}
		}
	}

	public void gotoMainMenu(){
		// The client disconnects before MainScene loads, so the menu starts outside any room.
		PhotonNetwork.Disconnect();
		Application.LoadLevel("MainScene");
	}

	public IEnumerator IEDisconnectDelay(float delayFloat){
		// WaitForSeconds uses scaled time, so a Time.timeScale of 0 holds the return to the menu
		// back.
		yield return new WaitForSeconds(delayFloat);
		gotoMainMenu();
	}

	//---------- Sends
	public void masterSendThisGameToAllPlayer(string packString){
		// With All as the target, the master's own client also runs allGetThisGameFromMaster and
		// takes in the pack the same way every other client does.
		photonView.RPC("allGetThisGameFromMaster", PhotonTargets.All, packString);
	}

	public void masterSendReconnectToAll(string packString){
		photonView.RPC("allGetReconnect", PhotonTargets.All, packString);
	}

	public void SendReadyReconnect(string playerID){
		// Only the master client runs GetReadyReconnect. The other clients never see this message.
		photonView.RPC("GetReadyReconnect", PhotonTargets.MasterClient, playerID);
	}

	public void sendReadyAndEventing(int playerIndex){
		photonView.RPC("allGetPlayerRedayAndEventing", PhotonTargets.All, playerIndex);
	}

	public void sendLeaveToAllPlayer(string playerID){
		photonView.RPC("allGetLeavePlayer", PhotonTargets.All, playerID);
	}

	public void sendKickPlayerToAllPlayer(int playerIndex){
		photonView.RPC("allGetKickPlayer", PhotonTargets.All, playerIndex);
	}

	public void masterSendStartWhoFirstToAllPlayer(string packString){
		photonView.RPC("IEAllGetStartWhoPlayFirst", PhotonTargets.All, packString);
	}

	public void sendSelectCardWhoFirstToMasterPlayer(int selectInt, string playerID){
		// Only the master runs masterGetSelectFirstCard. The send below carries a turn number to
		// every client except the sender.
		photonView.RPC("masterGetSelectFirstCard", PhotonTargets.MasterClient, selectInt, playerID);
	}

	public void sendSelectCardWhoFirstToOtherPlayer(int selectInt, int turnInt, string playerID){
		// With Others as the target, the sending client does not get otherGetSelectCard.
		photonView.RPC("otherGetSelectCard", PhotonTargets.Others, selectInt, turnInt, playerID);
	}

	public void sendSelectCardLuckyDrawToAllPlayer(int selectInt){
		photonView.RPC("allGetSelectCardLuckyDraw", PhotonTargets.All, selectInt);
	}

	public void sendDiceWithPowerToAllPlayer(int playerIndex, float gaugeFloat){
		photonView.RPC("allGetRollDiceWithPower", PhotonTargets.All, playerIndex, gaugeFloat);
	}

	public void sendAutoPlayToAllPlayer(string playerID, bool autoPlayBool){
		photonView.RPC("allGetSetAutoPlay", PhotonTargets.All, playerID, autoPlayBool);
	}

	public void sendUseActiveCardToAllPlayer(int userID, int cardID){
		photonView.RPC("AllGetUsedCard", PhotonTargets.All, userID, cardID);
	}

	public void sendSelectCard(int id){
		photonView.RPC("GetSelectChestCard", PhotonTargets.All, id);
	}

	public void sendRedrawAction(){
		photonView.RPC("GetRedrawCardAction", PhotonTargets.All);
	}

	public void sendConfirmCardAction(){
		photonView.RPC("GetConfirmCardAction", PhotonTargets.All);
	}

	public void sendSelectSupply(int id){
		photonView.RPC("GetSelectSupplyCard", PhotonTargets.All, id);
	}

	public void sendEmotionToOtherPlayer(int playerIndex, int emoInt){
		// Others leaves out the sender, while SendResultEmo below uses All and so reaches the
		// sender too.
		photonView.RPC("OtherGetEmotion", PhotonTargets.Others, playerIndex, emoInt);
	}

	public void SendResultEmo(int playerIndex, int emoInt){
		photonView.RPC("GetEmotion", PhotonTargets.All, playerIndex, emoInt);
	}

	//---------- Handlers
	[PunRPC]
	void allGetThisGameFromMaster(string packString){
		// The coroutine belongs to GameMainScrip's object, so it stops if that object is disabled
		// or destroyed, whatever happens to MyPUN.
		GameMainScrip.myInstant.StartCoroutine(GameMainScrip.myInstant.allGetThisGameFromMaster(packString));
	}

	[PunRPC]
	void allGetReconnect(string packString){
		GameMainScrip.myInstant.StartCoroutine(GameMainScrip.myInstant.allGetReconnect(packString));
	}

	[PunRPC]
	void GetReadyReconnect(string playerID){
		GameMainScrip.myInstant.GetReadyReconnect(playerID);
	}

	[PunRPC]
	void allGetPlayerRedayAndEventing(int playerIndex){
		GameMainScrip.myInstant.allGetPlayerRedayAndEventing(playerIndex);
	}

	[PunRPC]
	void allGetLeavePlayer(string playerID){
		GameMainScrip.myInstant.allGetLeavePlayer(playerID);
	}

	[PunRPC]
	void allGetKickPlayer(int playerIndex){
		GameMainScrip.myInstant.allGetKickPlayer(playerIndex);
	}

	[PunRPC]
	void IEAllGetStartWhoPlayFirst(string packString){
		// This coroutine runs on GameUiController, under the same lifetime rule as the
		// GameMainScrip coroutines above.
		GameUiController.myInstant.StartCoroutine(GameUiController.myInstant.IEAllGetStartWhoPlayFirst(packString));
	}

	[PunRPC]
	void masterGetSelectFirstCard(int selectInt, string playerID){
		GameUiController.myInstant.masterGetSelectFirstCard(selectInt, playerID);
	}

	[PunRPC]
	void otherGetSelectCard(int selectInt, int turnInt, string playerID){
		GameUiController.myInstant.otherGetSelectCard(selectInt, turnInt, playerID);
	}

	[PunRPC]
	void allGetSelectCardLuckyDraw(int selectInt){
		GameUiController.myInstant.allGetSelectCardLuckyDraw(selectInt);
	}

	[PunRPC]
	void allGetRollDiceWithPower(int playerIndex, float gaugeFloat){
		DiceControlGauge.myInstant.allGetRollDiceWithPower(playerIndex, gaugeFloat);
	}

	[PunRPC]
	void allGetSetAutoPlay(string playerID, bool autoPlayBool){
		InGameAutoPlay.myInstant.allGetSetAutoPlay(playerID, autoPlayBool);
	}

	[PunRPC]
	void AllGetUsedCard(int userID, int cardID){
		// The used card is played out as a coroutine on InGameActiveCard's object.
		InGameActiveCard.myInstant.StartCoroutine(InGameActiveCard.myInstant.AllGetUsedCard(userID, cardID));
	}

	[PunRPC]
	void GetSelectChestCard(int id){
		InGameChestDraw.myInstant.GetSelectCard(id);
	}

	[PunRPC]
	void GetRedrawCardAction(){
		InGameChestDraw.myInstant.GetRedrawCardAction();
	}

	[PunRPC]
	void GetConfirmCardAction(){
		InGameChestDraw.myInstant.GetConfirmCardAction();
	}

	[PunRPC]
	void GetSelectSupplyCard(int id){
		InGameSupplyDrop.myInstant.GetSelectCard(id);
	}

	[PunRPC]
	void OtherGetEmotion(int playerIndex, int emoInt){
		InGamePlayerList.myInstant.OtherGetEmotion(playerIndex, emoInt);
	}

	[PunRPC]
	void GetEmotion(int playerIndex, int emoInt){
		InGameResult.myInstant.GetEmotion(playerIndex, emoInt);
	}
}
