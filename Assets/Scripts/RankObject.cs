/*
 * Backs one row of a ranking or friend list. Its buttons pass this row's user ID or refer ID to
 * the shared InfoManager or RoomMatching instances. While the cooldown counter is positive, Update
 * shows it as HH:MM:SS every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankObject : MonoBehaviour {
	public Text number;
	public Text name;
	public Text point;
	public Image pictureProfile;
	public GameObject loadingImg;
	public string userID;
	public string fbID;
	public string typeID;
	public string referID;
	public string facebookIDForGetPicture;
	public int timeCoolDownCount;
	public GameObject btnSendFP;
	public GameObject timeCoolDown;
	public Text textTimeCoolDown;

	public void BtnSendFriendPoint() {
		InfoManager.instance.SendFriendPoint(userID, "UserID");
	}

	public void BtnAcceptFriend() {
		InfoManager.instance.ButtonFriend(referID, "Accept");
	}

	public void BtnDeniedFriend() {
		InfoManager.instance.ButtonFriend(referID, "Cancel");
	}

	public void BtnWindowProfile() {
		InfoManager.instance.ButtonShowWindowProfileRank(this);
	}

	public void BeginDragWorldRank() {
		InfoManager.instance.uiInfo.BeginDragWorldRank();
	}

	public void BtnKickFromRoom() {
		RoomMatching.instance.CallKickPlayer(userID);
	}

	/// <summary>
	/// Formats the count as HH:MM:SS. For example, 3725 gives 1 hour, (3725 - 3600) / 60 = 2
	/// minutes and 3725 % 60 = 5 seconds, shown as "01:02:05". An hour count of 100 or more prints
	/// all its digits.
	/// </summary>
	public void Update() {
		// This class never lowers timeCoolDownCount itself; once the count is zero or less, the
		// last text shown stays.
		if(timeCoolDownCount <= 0)
			return;

		int totalSeconds = timeCoolDownCount;
		int hours = totalSeconds / 3600;
		int minutes = (totalSeconds - (hours * 3600)) / 60;
		int seconds = totalSeconds % 60;
		string stringMinute = string.Empty;
		string stringHours = string.Empty;
		string stringSeconds = string.Empty;
		
		if(seconds < 10)
			stringSeconds = "0" + seconds;
		else
			stringSeconds = string.Empty + seconds;
		
		if(minutes < 10)
			stringMinute = "0" + minutes;
		else
			stringMinute = string.Empty + minutes;
		
		if(hours < 10)
			stringHours = "0" + hours;
		else
			stringHours = string.Empty + hours;

		// The text field is optional; without it the time is computed but not shown.
		if(textTimeCoolDown != null)
			textTimeCoolDown.text = string.Empty + stringHours + ":" + stringMinute + ":" + stringSeconds;
	}
}
