/*
 * One row in an invite list: on enable it downloads the player's Facebook profile picture unless
 * one is already cached, and its button invites that user to the current Photon room.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class InviteMultiplayerObject : MonoBehaviour {
	public GameObject loadingProfilePicture;
	
	public string userID;
	public string fbID;
	public Texture2D tex2D_ProfilePicture;
	
	public Image img_ProfilePicture;
	public Text text_PlayerName;

	public void OnEnable () {

		if(tex2D_ProfilePicture == null){
			StartCoroutine(WaitGetPicture());
		}
	}

	public void OnDisable () {
		
		StopCoroutine(WaitGetPicture());
	}
	
	public void ButtonInvite () {
		InfoManager.instance.InviteToRoom(userID, "UserID", PhotonNetwork.room.name);
	}
	
	IEnumerator WaitGetPicture(){
		
		// Polls every frame until fbID is set, so the row can be enabled before its data is filled
		// in.
		while(fbID == string.Empty){
			yield return null;
		}
		
		Debug.Log("Getpicture : " + fbID);
		
		WWW www = new WWW("https://graph.facebook.com/v2.4/" + fbID + "/picture");
		yield return www;
		
		// The loading indicator is hidden whether or not the download worked.
		if(www.error == null){
			loadingProfilePicture.SetActive(false);
			
			tex2D_ProfilePicture = www.texture;
			
			Rect rect=new Rect(0,0,www.texture.width,www.texture.height);
			Vector2 pivot=new Vector2(0.5f,0.5f);
			
			img_ProfilePicture.sprite = Sprite.Create(www.texture,rect,pivot);
		}else{
			loadingProfilePicture.SetActive(false);
		}
		
		yield return null;
	}
}
