using UnityEngine;

public class OfflineModule : MonoBehaviour {
	public static OfflineModule myInstant;
	public int maxPlayer = 4;		//	seats in an offline game
	public int nowPlayer = 1;		//	seats taken by people; InGameAI's bots take the others

	void Awake () {
		myInstant = this;
	}

	//	The offline room holds only this player (Photon's offline mode): GameMainScrip's own player
	//	set-up reads it and fills the other seats with InGameAI's bots.
	public void SetPlayer(){
		if(PhotonNetwork.room == null){
			PhotonNetwork.offlineMode = true;
			PhotonNetwork.CreateRoom("Offline");
		}
		GameMainScrip.myInstant.SendMessage("masterSetUpPlayer");
	}
}
