/*
 * Sends the player's server requests for promotion images, daily and check-in login, friends,
 * friend points, mail, notices, invites and islands, and loads profile pictures into rank and
 * friend rows. Most requests fill a CallWWWManager.DataOption whose fieldName and fieldParam lists
 * are matched by index. They then either yield on WaitCallWWW, so the calling coroutine resumes
 * only after the callback has run, or fire CallWWW and return at once. The friend-rank code shares
 * friendIDList, friendRankObject and rankObjectPictureFriend: SortAllFriendRank orders the list,
 * GenerateRankFriendObject builds one row per entry at the same index, and
 * CountingRankObjectFriend ticks cooldowns against those indexes. Pictures load one request at a
 * time, either by recursion through FB.API or in sequential WWW loops.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;

using Facebook.Unity;

public partial class InfoManager : MonoBehaviour
{
    /// <summary>
    /// Fetches the two promotion image URLs, downloads each image into its UI sprite, hides the
    /// loading screen, then asks the server to update the daily login. The URL request is yielded
    /// first because the image steps read promotionDaily and promotionCheckIn, which are only
    /// assigned inside that request's lambda. If the request fails, both fields keep whatever
    /// values they held before.
    /// </summary>
    IEnumerator GetDataDailyLogin()
    {
        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("GetStatServer", (Result result) =>
        {
            if (result.error == null)
            {
                // The response must be a JSON object that holds both DailyURL and CheckinURL.
                // Indexing a missing key throws inside the callback.
                var dict = Json.Deserialize(result.text) as Dictionary<string, object>;
                promotionDaily = dict["DailyURL"].ToString();
                promotionCheckIn = dict["CheckinURL"].ToString();
            }
        }));
        
        // An empty URL skips this download and leaves the current daily sprite unchanged.
        if (promotionDaily != string.Empty)
        {
            WWW www = new WWW(promotionDaily);
            yield return www;

            if (www.error == null)
            {
                // The sprite covers the whole downloaded texture with a centred pivot. A 400x200
                // image gives Rect(0, 0, 400, 200) and pivot (0.5, 0.5).
                Rect rec = new Rect(0, 0, www.texture.width, www.texture.height);
                Vector2 pivot = new Vector2(0.5f, 0.5f);
                uiInfo.dailyNewsImg.sprite = Sprite.Create(www.texture, rec, pivot);
            }
        }

        if (promotionCheckIn != string.Empty)
        {
            WWW www = new WWW(promotionCheckIn);
            yield return www;

            if (www.error == null)
            {
                Rect rec = new Rect(0, 0, www.texture.width, www.texture.height);
                Vector2 pivot = new Vector2(0.5f, 0.5f);
                uiInfo.checkInNewsImg.sprite = Sprite.Create(www.texture, rec, pivot);
            }
        }
        // The loading screen is hidden once both image steps are done, whether or not the
        // downloads succeeded, and before the login update is sent.
        uiInfo.ActiveLoadingScreen(false, false);

        // The name at index n pairs with the value at index n, so names and values must be added
        // in the same order.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldParam.Add(myPlayer.userID);
        yield return StartCoroutine(
                CallWWWManager.Instance.WaitCallWWW(
                    "UpdateDailyLoginData",
                    new CallWWWManager.FunctionCallback(Callback_GetDailyLoginData),
                    dataOption)
            );
    }

    /// <summary>
    /// Starts GetDataCheckInLogin on this MonoBehaviour, because a void method cannot yield by
    /// itself.
    /// </summary>
    public void GetDataCheckInLogin_Call()
    {
        StartCoroutine(GetDataCheckInLogin());
    }

    /// <summary>
    /// Hides the loading screen before the check-in update is sent, then waits for that request and
    /// its callback to finish.
    /// </summary>
    IEnumerator GetDataCheckInLogin()
    {
        uiInfo.ActiveLoadingScreen(false, false);

        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldParam.Add(myPlayer.userID);
        yield return StartCoroutine(
                CallWWWManager.Instance.WaitCallWWW(
                    "UpdateCheckInLoginData",
                    new CallWWWManager.FunctionCallback(Callback_GetCheckInLoginData),
                    dataOption)
            );
    }

    /// <summary>
    /// Walks playerDataList from the current countRankPicture index and requests one Facebook
    /// picture at a time. isLoadingRankPicture stays true while a picture request is outstanding.
    /// In the FB.API branch the method returns without advancing countRankPicture or clearing the
    /// flag.
    /// </summary>
    void GetPictureRankObject()
    {
        isLoadingRankPicture = true;

        if (countRankPicture < playerDataList.Count)
        {
            // Entries with an empty or null Facebook ID get their spinner hidden and are skipped
            // by recursing to the next index. With IDs ["", "", "123"] and the counter at 0, it
            // recurses to 1, then to 2, and sends the request for "123".
            if (playerDataList[countRankPicture].facebookID != string.Empty && playerDataList[countRankPicture].facebookID != null)
            {
                FB.API(playerDataList[countRankPicture].facebookID + "/picture", HttpMethod.GET, Callback_FBGetPicture);   
            }
            else
            {
                playerDataList[countRankPicture].rankObject.loadingImg.SetActive(false);
                countRankPicture++;
                if (countRankPicture < playerDataList.Count)
                {
                    GetPictureRankObject();
                }
                else {
                    isLoadingRankPicture = false;
                }
            }
        }
        else
        {
            // The counter is already past the end of the list, so there is nothing left to load.
            isLoadingRankPicture = false;
        }
    }

    /// <summary>
    /// Requests the local player's own picture through the "me" path only when the player is logged
    /// in to Facebook. Otherwise it just hides the spinner on the player's rank row.
    /// </summary>
    void ShowPictureInMyRankObject()
    {
        if (FB.IsLoggedIn)
        {
            Debug.Log("===== Show my rank object ======");
            FB.API("me/picture", HttpMethod.GET, Callback_FBGetMyPicture);
        }
        else {
            uiInfo.myRankObject.loadingImg.SetActive(false);
        }
    }

    /// <summary>
    /// Sends the ids string and its type to GetDataPlayerIds exactly as given and waits until
    /// Callback_GetDataPlayerIds has run.
    /// </summary>
    IEnumerator GetDataPlayerByIDs(string ids, string typeID,string fbData="")
    {
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("ids");
        dataOption.fieldName.Add("typeid");
        dataOption.fieldParam.Add(ids);
        dataOption.fieldParam.Add(typeID);
        Debug.Log(ids);
        yield return StartCoroutine(
                CallWWWManager.Instance.WaitCallWWW(
                    "GetDataPlayerIds",
                    new CallWWWManager.FunctionCallback(Callback_GetDataPlayerIds),
                    dataOption)
            );

        if (typeID == "FacebookID")
        {

        }
        else
        {
            Debug.Log("UserID Data");
        }
    }

    /// <summary>
    /// Asks for the in-game friend list, keyed by this device's UDID. The facebookid field is
    /// always sent, as the stored Facebook ID when logged in and as an empty string otherwise.
    /// </summary>
    IEnumerator GetDataFriendInGame()
    {
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("id");
        dataOption.fieldName.Add("facebookid");
        // The same logged-in branch appears in most requests below. It keeps the value count equal
        // to the name count, so the parallel lists stay aligned.
        if (FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }
        yield return StartCoroutine(
                CallWWWManager.Instance.WaitCallWWW(
                    "GetFriendInGame",
                    new CallWWWManager.FunctionCallback(Callback_GetFriendInGame),
                    dataOption)
            );
    }

    /// <summary>
    /// Friend requests are looked up by the device UDID only, with no Facebook ID.
    /// </summary>
    IEnumerator GetDataFriendRequest()
    {
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());

        yield return StartCoroutine(
               CallWWWManager.Instance.WaitCallWWW(
                   "GetDataFriendRequest",
                   new CallWWWManager.FunctionCallback(Callback_GetDataFriendRequest),
                   dataOption)
           );
    }

    /// <summary>
    /// Shows the loading screen and fires GetDataInvite without waiting for it. The method returns
    /// before the response arrives.
    /// </summary>
    void GetDataRewardInvite()
    {
        uiInfo.ActiveLoadingScreen(false, false);

        CallWWWManager.Instance.CallWWW("GetDataInvite", new CallWWWManager.FunctionCallback(Callback_GetDataInvite));
    }

    /// <summary>
    /// Makes sure the local player is in friendIDList, then reorders the list by scorePoint from
    /// highest to lowest.
    /// </summary>
    void SortAllFriendRank()
    {
        bool isMe = false;
        // Looks for the local player by userID and stops at the first match.
        for (int i = 0; i < friendIDList.Count; i++)
        {
            if (friendIDList[i].userID == myPlayer.userID)
            {
                isMe = true;
                break;
            }
        }

        if (!isMe)
        {
            FriendData friend = new FriendData();
            friend.userID = myPlayer.userID;
            friend.facebookID = myPlayer.facebookID;
            friend.playerName = myPlayer.playerName;
            friend.scorePoint = myPlayer.scorePoint;

            // The local player is added only when it has a non-empty userID.
            if (friend.userID != string.Empty)
            {
                friendIDList.Add(friend);
            }
        }

        // Sorts ascending, then copies the result backwards to get a descending order. Scores [10,
        // 30, 20] become [10, 20, 30], then [30, 20, 10]. OrderBy is stable, so two players tied
        // at 5 in order A, B end up as B, A after the reversal.
        var listA = friendIDList.OrderBy(o => o.scorePoint).ToList();
        List<FriendData> listB = new List<FriendData>();
        for (int i = listA.Count - 1; i > -1; i--) {
            listB.Add(listA[i]);
        }

        // Clear empties the old list object before the field is pointed at the new one, so any
        // other reference still holding the old list sees it empty.
        friendIDList.Clear();
        friendIDList = listB;
    }

    /// <summary>
    /// Handle to the single running cooldown coroutine. GenerateRankFriendObject stops it before
    /// starting a new one, because two at once would decrement every timeCount twice per second.
    /// </summary>
    private Coroutine countingRankFriendCoroutine;

    /// <summary>
    /// Destroys the previous friend rank rows and builds one row per friendIDList entry, in list
    /// order, with rank i + 1. friendRankObject[i] must stay matched to friendIDList[i], because
    /// CountingRankObjectFriend updates them by the same index.
    /// </summary>
    void GenerateRankFriendObject()
    {
        for (int i = 0; i < friendRankObject.Count; i++)
        {
            Destroy(friendRankObject[i].gameObject);
        }
        friendRankObject.Clear();

        for (int i = 0; i < friendIDList.Count; i++)
        {
            RankObject rObject = uiInfo.CreateRankObjectFriend(i + 1, friendIDList[i].playerName, friendIDList[i].scorePoint, uiInfo.gridScrollRankFriend);
            rObject.userID = friendIDList[i].userID;
            rObject.fbID = friendIDList[i].facebookID;

            // Rows with a Facebook ID are queued in rankObjectPictureFriend, which
            // GetPicutreFriend drains.
            if (rObject.fbID != string.Empty)
            {
                rankObjectPictureFriend.Add(rObject);
            }

            // A cooldown is active when timeFinish is later than timeLast. The remaining time is
            // measured from the session's current time. With timeFinish 1000, timeLast 900 and
            // currentTime 950, the cooldown shows and timeCount becomes 50.
            if (friendIDList[i].timeFinish - friendIDList[i].timeLast > 0)
            {
                rObject.btnSendFP.SetActive(false);
                rObject.timeCoolDown.SetActive(true);
                rObject.timeCoolDownCount = friendIDList[i].timeFinish - SessionUpdate.instance.currentTime;
                friendIDList[i].timeCount = friendIDList[i].timeFinish - SessionUpdate.instance.currentTime;
            }
            else {
                rObject.btnSendFP.SetActive(true);
                rObject.timeCoolDown.SetActive(false);
            }

            // The player's own row records its rank in myPlayer.friendRank and never shows the
            // send button. The countdown loop also skips this row, so the button stays hidden.
            if (rObject.userID == myPlayer.userID)
            {
                myPlayer.friendRank = i + 1;
                rObject.btnSendFP.SetActive(false);
            }
            friendRankObject.Add(rObject);
        }

        // Stops the previous countdown before starting a new one, so only one coroutine ticks
        // these lists.
        if (countingRankFriendCoroutine != null)
        {
            StopCoroutine(countingRankFriendCoroutine);
        }
        countingRankFriendCoroutine = StartCoroutine(CountingRankObjectFriend());
    }

    /// <summary>
    /// Runs forever. While any entry has time left, it decrements every entry once and then waits
    /// one second; otherwise it just yields a frame. With timeCounts [3, 0], one tick gives [2, 0].
    /// The second entry goes to -1, is clamped back to 0 and gets its send button shown. After
    /// three ticks the loop goes idle.
    /// </summary>
    IEnumerator CountingRankObjectFriend()
    {
        while (true)
        {
            if (CheckingTimeCountRankFriend())
            {
                for (int i = 0; i < friendIDList.Count; i++)
                {
                    friendIDList[i].timeCount--;
                    if (friendIDList[i].timeCount <= 0)
                    {
                        friendIDList[i].timeCount = 0;
                        // Only other players' rows toggle between the send button and the cooldown
                        // display.
                        if (friendRankObject[i].userID != myPlayer.userID)
                        {
                            friendRankObject[i].btnSendFP.SetActive(true);
                            friendRankObject[i].timeCoolDown.SetActive(false);
                        }

                    }
                    else {
                        if (friendRankObject[i].userID != myPlayer.userID)
                        {
                            friendRankObject[i].btnSendFP.SetActive(false);
                            friendRankObject[i].timeCoolDown.SetActive(true);
                        }
                    }
                    // Copies the remaining seconds to the row so it can display the countdown.
                    friendRankObject[i].timeCoolDownCount = friendIDList[i].timeCount;
                }
                yield return new WaitForSeconds(1f);
            }
            // Yields one frame on every pass, so the idle check never blocks the main thread.
            // After the one-second wait it also adds one extra frame.
            yield return null;
        }
    }

    /// <summary>
    /// Returns true when any entry still has time left. It scans the whole list without stopping
    /// early.
    /// </summary>
    bool CheckingTimeCountRankFriend()
    {
        bool isTime = false;
        for (int i = 0; i < friendIDList.Count; i++)
        {
            if (friendIDList[i].timeCount > 0)
            {
                isTime = true;
            }
        }
        return isTime;
    }

    /// <summary>
    /// Parses a Facebook friends JSON object whose "data" array holds objects with an "id". It
    /// ranks the local player together with every playerDataFBIdsList entry whose facebookID
    /// appears in that array, sorted by score from highest to lowest. It then creates one rank row
    /// per player and starts loading their pictures.
    /// </summary>
    void SortFriendRankS(string resultFB)
    {
        var dict = Json.Deserialize(resultFB) as Dictionary<string, object>;
        var listFriend = dict["data"] as List<object>;
            
        List<InfoManager.PlayerData> listAll = new List<InfoManager.PlayerData>();
        listAll.Add(myPlayer);

        for (int i = 0; i < playerDataFBIdsList.Count; i++)
        {
            for (int k = 0; k < listFriend.Count; k++)
            {
                var friend = listFriend[k] as Dictionary<string, object>;
                // Nested loop: for each known player, every Facebook friend entry is compared by
                // ID. Players not among the Facebook friends are left out of the ranking.
                if (friend["id"].ToString() == playerDataFBIdsList[i].facebookID)
                {
                    listAll.Add(playerDataFBIdsList[i]);
                }

            }
        }

        // Same ascending-sort-then-reverse as SortAllFriendRank, which gives the highest score
        // rank 1.
        var listA = listAll.OrderBy(o => o.scorePoint).ToList();
        List<PlayerData> listB = new List<PlayerData>();
        for (int i = listA.Count - 1; i > -1; i--) {
            listB.Add(listA[i]);
        }

        for (int i = 0; i < listB.Count; i++)
        {
            RankObject rObject = uiInfo.CreateRankObject(i + 1, listB[i].playerName, listB[i].scorePoint, uiInfo.gridScrollRankFriend, string.Empty);
            // Rows are linked back to players by playerName, not by ID.
            if (listB[i].playerName == myPlayer.playerName)
            {
                myPlayer.friendRank = i + 1;
                myPlayer.rankObjectFriend = rObject;
            }

            for (int r = 0; r < playerDataFBIdsList.Count; r++)
            {
                if (listB[i].playerName == playerDataFBIdsList[r].playerName)
                {
                    playerDataFBIdsList[r].rankObjectFriend = rObject;
                }
            }
        }
        // Pictures start loading only after every row exists, because GetpictureFriendRank writes
        // into each player's rankObjectFriend.
        StartCoroutine(GetpictureFriendRank());
    }

    /// <summary>
    /// Parses the Facebook friend list JSON and rebuilds the Facebook friend window from it. It
    /// then sends every friend ID to the server as one comma-separated string. For ids "11", "22"
    /// and "33" the string is "11,22,33". An empty "data" array still sends an empty string.
    /// </summary>
    void GenerateFriendFBWindow(string resultFB)
    {
        var dict = Json.Deserialize(resultFB) as Dictionary<string, object>;
        var list = dict["data"] as List<object>;

        // The window list is cleared before the loop, so the reuse search below can only find
        // entries added earlier in this same pass.
        for (int i = 0; i < friendFbWindowObject.Count; i++)
        {
            Destroy(friendFbWindowObject[i].gameObject);
        }
        friendFbWindowObject.Clear();

        string listMultiID = string.Empty;
        for(int i = 0; i < list.Count; i++){
            var dict2 = list[i] as Dictionary<string, object>;


            // When isLoadWindowObject is false, every friend gets a new entry. When it is true, an
            // entry with the same fbID is updated instead, and a new one is created only if no
            // match is found.
            if (!isLoadWindowObject)
            {
                GameObject objTemp = (GameObject)Instantiate(uiInfo.friendTabObject, Vector3.zero, Quaternion.identity);
                // Setting transform.parent keeps the world transform, so the local scale is reset
                // to 1 under the grid.
                objTemp.transform.parent = uiInfo.gridScrollFriendFacebook;
                objTemp.transform.localScale = new Vector3(1, 1, 1);
                RankObject friendObj = objTemp.GetComponent<RankObject>();
                friendObj.name.text = dict2["name"].ToString();
                friendObj.fbID = dict2["id"].ToString();
                friendObj.typeID = "Facebook";
                
                friendFbWindowObject.Add(friendObj);
            }
            else
            {
                bool isHaveObjTemp = false;
                for (int j = 0; j < friendFbWindowObject.Count; j++)
                {
                    if (dict2["id"].ToString() == friendFbWindowObject[j].fbID)
                    {
                        friendFbWindowObject[j].name.text = dict2["name"].ToString();
                        friendFbWindowObject[j].fbID = dict2["id"].ToString();
                        friendFbWindowObject[j].typeID = "Facebook";
                        isHaveObjTemp = true;
                    }
                }

                if (!isHaveObjTemp)
                {
                    GameObject objTemp = (GameObject)Instantiate(uiInfo.friendTabObject, Vector3.zero, Quaternion.identity);
                    objTemp.transform.parent = uiInfo.gridScrollFriendFacebook;
                    objTemp.transform.localScale = new Vector3(1, 1, 1);
                    RankObject friendObj = objTemp.GetComponent<RankObject>();
                    friendObj.name.text = dict2["name"].ToString();
                    friendObj.fbID = dict2["id"].ToString();
                    friendObj.typeID = "Facebook";

                    friendFbWindowObject.Add(friendObj);
                }
            }

            if (i == 0)
            {
                listMultiID += dict2["id"].ToString();
            }
            else
            {
                listMultiID += "," + dict2["id"].ToString();
            }
        }

        AddFriendMulti(listMultiID);

        // Pictures for the window are fetched only when entries were created without the reuse
        // path.
        if(!isLoadWindowObject){
            StartCoroutine(GetpictureFriendFBWindow());
        }
        
    }

    /// <summary>
    /// Endless consumer of the rankObjectPictureFriend queue. It downloads the Graph API picture
    /// for element 0, sets the sprite on success, then removes that element, so at most one picture
    /// is handled per loop pass. isRuningGetPicFriend is set here and never cleared by this
    /// coroutine.
    /// </summary>
    IEnumerator GetPicutreFriend()
    {
        isRuningGetPicFriend = true;
        while(true)
        {
            if (rankObjectPictureFriend.Count > 0)
            {
                Debug.Log("Get Friend picture FB");
                WWW www = new WWW("https://graph.facebook.com/v2.4/" + rankObjectPictureFriend[0].fbID + "/picture");
                yield return www;

                if (www.error == null)
                {
                    Rect rec = new Rect(0, 0, www.texture.width, www.texture.height);
                    Vector2 pivot = new Vector2(0.5f, 0.5f);
                    rankObjectPictureFriend[0].pictureProfile.sprite = Sprite.Create(www.texture, rec, pivot);
                }

                // The head is removed even when the download failed, so one failing ID does not
                // block the rest of the queue.
                rankObjectPictureFriend.RemoveRange(0, 1);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Downloads window pictures one after another. The spinner is hidden only when a download
    /// succeeds. The loop re-reads Count on every pass.
    /// </summary>
    IEnumerator GetpictureFriendFBWindow()
    {
        int index = 0;

        while(index<friendFbWindowObject.Count)
        {
            WWW www = new WWW("https://graph.facebook.com/v2.4/" + friendFbWindowObject[index].fbID  + "/picture");
            yield return www;

            if (www.error == null)
            {
                friendFbWindowObject[index].loadingImg.SetActive(false);
                Rect rec = new Rect(0, 0, www.texture.width, www.texture.height);
                Vector2 pivot = new Vector2(0.5f, 0.5f);
                friendFbWindowObject[index].pictureProfile.sprite = Sprite.Create(www.texture, rec, pivot);
            }

            index++;
            yield return null;
        }
    }

    /// <summary>
    /// Loads the local player's picture first, then one picture per playerDataFBIdsList entry, in
    /// order. Every rankObjectFriend used here must already be set, as SortFriendRankS does before
    /// it starts this coroutine.
    /// </summary>
    IEnumerator GetpictureFriendRank()
    {
        WWW www = new WWW("https://graph.facebook.com/v2.4/" + myPlayer.facebookID + "/picture");
        yield return www;

        if (www.error == null)
        {
            myPlayer.rankObjectFriend.loadingImg.SetActive(false);
            Rect rec = new Rect(0, 0, www.texture.width, www.texture.height);
            Vector2 pivot = new Vector2(0.5f, 0.5f);
            myPlayer.rankObjectFriend.pictureProfile.sprite = Sprite.Create(www.texture, rec, pivot);
        }

        int index = 0;

        while (index < playerDataFBIdsList.Count)
        {
            www = new WWW("https://graph.facebook.com/v2.4/" + playerDataFBIdsList[index].facebookID + "/picture");
            yield return www;

            if (www.error == null)
            {
                playerDataFBIdsList[index].rankObjectFriend.loadingImg.SetActive(false);
                Rect rec = new Rect(0, 0, www.texture.width, www.texture.height);
                Vector2 pivot = new Vector2(0.5f, 0.5f);
                playerDataFBIdsList[index].rankObjectFriend.pictureProfile.sprite = Sprite.Create(www.texture, rec, pivot);
            }

            index++;
            yield return null;
        }
    }

    /// <summary>
    /// Sends a friend action key with the device UDID and an optional refer ID. The default refer
    /// ID is sent as an empty string.
    /// </summary>
    IEnumerator WaitFriend(string key,string referID = "")
    {
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("key");
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("referid");
        dataOption.fieldParam.Add(key);
        dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
        dataOption.fieldParam.Add(referID);

        yield return StartCoroutine(
                CallWWWManager.Instance.WaitCallWWW(
                    "Friend",
                    new CallWWWManager.FunctionCallback(Callback_Friend),
                    dataOption)
            );
    }

    /// <summary>
    /// Sends an add-friend request and yields one frame. CallWWW is not awaited, so a caller that
    /// yields on this coroutine does not wait for the response.
    /// </summary>
    IEnumerator WaitAddFriend(string referID = "", string accept = "Yes")
    {
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("referid");
        dataOption.fieldName.Add("usefb");
        dataOption.fieldName.Add("accept");

        if (FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        // With no refer ID passed in, the ID the player typed into inputReferID is used instead.
        if (referID == string.Empty)
        {
            dataOption.fieldParam.Add(uiInfo.inputReferID.text);
        }
        else {
            dataOption.fieldParam.Add(referID);
        }
        // The usefb field is always "No" here; only AddFriendMulti sends "Yes".
        dataOption.fieldParam.Add("No");
        dataOption.fieldParam.Add(accept);
        uiInfo.ActiveLoadingScreen(false, false);
        CallWWWManager.Instance.CallWWW("AddFriend", new CallWWWManager.FunctionCallback(Callback_AddFriend), dataOption);

        yield return null;
    }

    /// <summary>
    /// Sends a friend request for the ID typed into inputReferID, with no accept field, and returns
    /// after one frame without waiting for the response.
    /// </summary>
    IEnumerator WaitSendFriendRequest()
    {
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("referid");
        dataOption.fieldName.Add("usefb");

        if (FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }
        dataOption.fieldParam.Add(uiInfo.inputReferID.text);
        dataOption.fieldParam.Add("No");

        uiInfo.ActiveLoadingScreen(false, false);
        CallWWWManager.Instance.CallWWW("SendRequestFriend", new CallWWWManager.FunctionCallback(Callback_SendRequestFriend), dataOption);

        yield return null;
    }

    /// <summary>
    /// Sends the comma-separated Facebook friend IDs built by GenerateFriendFBWindow, with usefb
    /// set to "Yes". It does not wait for the response.
    /// </summary>
    void AddFriendMulti(string multiReferID)
    {
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("referid");
        dataOption.fieldName.Add("usefb");

        if (FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

       
        dataOption.fieldParam.Add(multiReferID);
        dataOption.fieldParam.Add("Yes");
       
        CallWWWManager.Instance.CallWWW("AddFriendMulti", new CallWWWManager.FunctionCallback(Callback_AddFriendMulti), dataOption);
    }

    /// <summary>
    /// Requests the same GetFriendList endpoint as GetFriendInGameFormDB. Only the typelist value
    /// "Facebook" and the callback differ.
    /// </summary>
    void GetFriendFBFormDB()
    {
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("typelist");

        if (FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        dataOption.fieldParam.Add("Facebook");
        CallWWWManager.Instance.CallWWW("GetFriendList", new CallWWWManager.FunctionCallback(Callback_GetFriendFB), dataOption);
    }

    /// <summary>
    /// Requests GetFriendList with typelist "InGame" and handles the result in its own callback.
    /// </summary>
    void GetFriendInGameFormDB()
    {
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("typelist");

        if (FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else{
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        dataOption.fieldParam.Add("InGame");
        CallWWWManager.Instance.CallWWW("GetFriendList", new CallWWWManager.FunctionCallback(Callback_GetFriendInGameFormDB), dataOption);
    }

    /// <summary>
    /// Hides the friend notification marker before loading the friend window data.
    /// </summary>
    void GetDataWindowFriend()
    {
        uiInfo.friendNotiObj.SetActive(false);
        StartCoroutine(WaitGetDataWindowFriend());
    }

    /// <summary>
    /// Fires the invite data request without waiting, then waits for the friend request list, so
    /// both requests can be in flight at the same time.
    /// </summary>
    IEnumerator WaitGetDataWindowFriend()
    {
        if (FB.IsLoggedIn)
        {
        }

        GetDataRewardInvite();
        yield return StartCoroutine(GetDataFriendRequest());
    }

    /// <summary>
    /// Starts a fresh friend-request fetch that waits on its own callback.
    /// </summary>
    public void RefreshGetDataFriendRequest()
    {
        StartCoroutine(GetDataFriendRequest());
    }

    /// <summary>
    /// Sends a friend point from this device's UDID to the target id.
    /// </summary>
    public void SendFriendPoint(string id, string type)
    {
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("targetid");
        dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
        dataOption.fieldParam.Add(id);
        CallWWWManager.Instance.CallWWW("SendFriendPoint", new CallWWWManager.FunctionCallback(Callback_SendFriendPoint), dataOption);
    }

    /// <summary>
    /// Shows the loading screen and requests the mail list without waiting. GetDataMailboxNotShow
    /// calls the same endpoint with no loading screen and can be awaited.
    /// </summary>
    public void GetDataMailbox()
    {
        uiInfo.ActiveLoadingScreen(false, false);
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        if (FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        
        CallWWWManager.Instance.CallWWW("GetMailList", new CallWWWManager.FunctionCallback(Callback_GetMailList), dataOption);
    }

    /// <summary>
    /// Awaitable mail list fetch that is handled by Callback_GetMailListNotShow.
    /// </summary>
    public IEnumerator GetDataMailboxNotShow()
    {
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        if (FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        yield return StartCoroutine(
            CallWWWManager.Instance.WaitCallWWW(
                "GetMailList",
                new CallWWWManager.FunctionCallback(Callback_GetMailListNotShow),
                dataOption));
    }

    /// <summary>
    /// Shows the loading screen and fires GetNotice with no parameters.
    /// </summary>
    public void GetDataNotice()
    {
        uiInfo.ActiveLoadingScreen(false, false);
        CallWWWManager.Instance.CallWWW("GetNotice", new CallWWWManager.FunctionCallback(Callback_GetNotice));
    }

    /// <summary>
    /// Claims one mailbox item by its hash. The UDID goes under "id" here, where most requests use
    /// "userid".
    /// </summary>
    public void RecieveItem(string hash)
    {
        uiInfo.ActiveLoadingScreen(false, false);
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("id");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("hashitem");

        if (FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }
        dataOption.fieldParam.Add(hash);
        Debug.Log("Hash Mailbox : " + hash);
        CallWWWManager.Instance.CallWWW("RecieveItem", new CallWWWManager.FunctionCallback(Callback_RecieveItem), dataOption);
    }

    /// <summary>
    /// Claims every item listed in inboxObjectList in one request, joining their hashes with "!".
    /// Hashes a1, b2 and c3 become "a1!b2!c3"; an empty inbox sends an empty string. The result is
    /// handled by the same callback as a single claim.
    /// </summary>
    public void RecieveItemAll()
    {
        SoundController.myInstant.playSUI("Touch_Sound02");
        uiInfo.ActiveLoadingScreen(false, false);
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("hashitem");
        dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
        string hashs = string.Empty;
        for (int i = 0; i < inboxObjectList.Count; i++)
        {
            if (i == 0)
            {
                hashs += inboxObjectList[i].hashItem;
            }
            else
            {
                hashs += "!" + inboxObjectList[i].hashItem;
            }
        }
        Debug.Log(hashs);
        dataOption.fieldParam.Add(hashs);
        CallWWWManager.Instance.CallWWW("RecieveItemAll", new CallWWWManager.FunctionCallback(Callback_RecieveItem), dataOption);
    }

    public void UpdateInviteAmount(int amount)
    {
        uiInfo.ActiveLoadingScreen(false, false);
        // Appends a line to the debug text before sending the invite count.
        debug += "Update Invite Amount\n";
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("amountinvite");
        dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
        dataOption.fieldParam.Add(amount);

        CallWWWManager.Instance.CallWWW("InviteFriend", new CallWWWManager.FunctionCallback(Callback_InviteFriend), dataOption);
    }

    /// <summary>
    /// Starts the awaitable island fetch without waiting for it.
    /// </summary>
    public void GetDataIsland()
    {
        StartCoroutine(WaitGetDataIsland());
    }

    /// <summary>
    /// Shows the loading screen, then waits for the island data request and its callback.
    /// </summary>
    IEnumerator WaitGetDataIsland()
    {
        uiInfo.ActiveLoadingScreen(false, false);
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        if (FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        yield return StartCoroutine(
            CallWWWManager.Instance.WaitCallWWW(
                "GetDataIsland",
                new CallWWWManager.FunctionCallback(Callback_GetDataIsland),
                dataOption));
    }

    /// <summary>
    /// Shows the loading screen and sends an upgrade request for the given island ID, after the
    /// user and Facebook IDs, without waiting for the response.
    /// </summary>
    public void UpgradeIsland(string islandID)
    {
        uiInfo.ActiveLoadingScreen(false, false);
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("islandid");
        if (FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }


        dataOption.fieldParam.Add(islandID);
        CallWWWManager.Instance.CallWWW("UpgradeIsland", new CallWWWManager.FunctionCallback(Callback_UpgradeIsland), dataOption);
    }
}
