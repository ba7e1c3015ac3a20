/*
 * Profile popup whose buttons pass the shown user's IDs to InfoManager, for a friend request or a
 * friend-point gift. Each button then hides itself, so each action is offered once.
 */
using UnityEngine;

public class WindowProfile : MonoBehaviour {

    public string userID;
    public string referID;

    public GameObject btnSendMeat;
    public GameObject btnAddFriend;

    public void ButtonAddFriend()
    {
        InfoManager.instance.ButtonFriend(referID, "Request");

        btnAddFriend.SetActive(false);
    }

    public void ButtonSendMeat()
    {
        InfoManager.instance.SendFriendPoint(userID, "UserID");

        btnSendMeat.SetActive(false);
    }

}
