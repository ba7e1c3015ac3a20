/*
 * Shows the Photon connection state, plus the room name when in a room. On a mouse click it
 * connects with settings version 1.0, or once connected creates the room TESTER.
 */
using UnityEngine;

public class TestSpawn : MonoBehaviour {

	public string nameSpawn;

	void OnGUI()
	{
		if (PhotonNetwork.connected) {
			GUILayout.TextField (PhotonNetwork.connectionState.ToString ());
			if(PhotonNetwork.room!=null)GUILayout.TextField (PhotonNetwork.room.name);
		} else {
			GUILayout.TextField (PhotonNetwork.connectionState.ToString ());
		}

	}

	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			if(!PhotonNetwork.connected)PhotonNetwork.ConnectUsingSettings("1.0");
			else {
				PhotonNetwork.CreateRoom("TESTER");
			}
		}
	}
}
