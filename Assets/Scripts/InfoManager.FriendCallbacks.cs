/*
 * Turns server and Facebook responses into the info screen's friend, ranking, invite and inbox UI.
 * Server callbacks get a Result whose text is a '|'-separated list of JSON records, each parsed
 * with MiniJSON; Facebook callbacks get IResult or IGraphResult. Each callback hides the loading
 * screen first, and most show an error dialog whose callback loads LoginScene when the request
 * reports an error. Some callbacks start further steps: rank pictures are fetched one per response
 * through countRankPicture and GetPictureRankObject, the in-game friend list calls
 * GetFriendInGameFormDB, whose callback starts a coroutine that drains fbIDGetPictureForFriendTab,
 * and the add-friend callbacks reload through GetDataWindowFriend. The row lists are destroyed and
 * cleared before they are rebuilt.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine.UI;
using Facebook.Unity;

public partial class InfoManager : MonoBehaviour {
    /// <summary>
    /// On success the raw Facebook JSON goes unchanged to GenerateFriendFBWindow, which builds the
    /// Facebook friend rows; on error nothing is built.
    /// </summary>
    public void Callback_GetFriendWindow(IResult result) {
        uiInfo.DeactiveLoadingScreen();

        if (result.Error != null) {
            Debug.Log(result.Error);
            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
                Application.LoadLevel("LoginScene");
            });
        }
        else {
            Debug.Log(result.RawResult);
            GenerateFriendFBWindow(result.RawResult);
        }
    }

    /// <summary>
    /// Sets the local player's own profile picture from a Facebook graph picture response. If no
    /// texture came back, the rank row keeps its loading indicator and myPlayer is left unchanged.
    /// </summary>
    public void Callback_FBGetMyPicture(IGraphResult result) {
        uiInfo.DeactiveLoadingScreen();

        if (result.Error != null) {
            Debug.Log(result.Error);
            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
                Application.LoadLevel("LoginScene");
            });
        }
        else {
            if (result.Texture != null) {
                Debug.Log("==== Get my picture ===== : " + result.Texture);
                uiInfo.myRankObject.loadingImg.SetActive(false);
                // The rect spans the whole texture, so the sprite shows the full image, and the
                // 0.5/0.5 pivot centres it.
                Rect rectTemp = new Rect(0, 0, result.Texture.width, result.Texture.height);
                Vector2 pivotTemp = new Vector2(0.5f, 0.5f);
                uiInfo.myRankObject.pictureProfile.sprite = Sprite.Create(result.Texture, rectTemp, pivotTemp);
                // The raw texture is stored on myPlayer as well as being shown through the sprite
                // above.
                myPlayer.pictureProfile = result.Texture;
            }
        }
    }

    /// <summary>
    /// Handles one step of a sequential picture fetch: countRankPicture is the index of the
    /// playerDataList entry this response belongs to. After the row is filled, the index moves on
    /// and GetPictureRankObject asks for the next picture; once the index reaches Count,
    /// isLoadingRankPicture is cleared. For example, with 3 entries the index goes 0, 1, 2, and the
    /// response for index 2 sets it to 3 and ends the chain.
    /// </summary>
    public void Callback_FBGetPicture(IGraphResult result) {
        uiInfo.DeactiveLoadingScreen();
        if (result.Error != null) {
            Debug.Log(result.Error);
            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
                Application.LoadLevel("LoginScene");
            });
        }
        else {
            // When the texture or the entry is null, the index does not advance and no next
            // request is made, so isLoadingRankPicture stays set.
            if (result.Texture != null && playerDataList[countRankPicture] != null) {
                playerDataList[countRankPicture].rankObject.loadingImg.SetActive(false);
                Rect rectTemp = new Rect(0, 0, result.Texture.width, result.Texture.height);
                Vector2 pivotTemp = new Vector2(0.5f, 0.5f);
                playerDataList[countRankPicture].rankObject.pictureProfile.sprite = Sprite.Create(result.Texture, rectTemp, pivotTemp);
                // rankObjectFriend is optional; when present, it gets its own sprite built from
                // the same texture.
                if (playerDataList[countRankPicture].rankObjectFriend != null) {
                    playerDataList[countRankPicture].rankObjectFriend.loadingImg.SetActive(false);
                    playerDataList[countRankPicture].rankObjectFriend.pictureProfile.sprite = Sprite.Create(result.Texture, rectTemp, pivotTemp);
                }
                playerDataList[countRankPicture].pictureProfile = result.Texture;
                // The increment must come before the Count test so the next request targets the
                // next entry and not the one just filled.
                countRankPicture++;
                if (countRankPicture < playerDataList.Count) {
                    GetPictureRankObject();
                }
                else {
                    isLoadingRankPicture = false;
                }
            }
        }
    }

    /// <summary>
    /// Appends one PlayerData per record to playerDataFBIdsList without clearing it first, so
    /// repeated calls accumulate entries. Each record must hold every key read below, and the
    /// numeric ones must parse with int.Parse; a missing key or non-integer value throws.
    /// </summary>
    public void Callback_GetDataPlayerIds(Result result) {
        uiInfo.DeactiveLoadingScreen();
        if (result.error != null) {
            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
                Application.LoadLevel("LoginScene");
            });
        }
        else {

            Debug.Log(result.text);
            // Split runs before the check below; empty text would give a single empty segment,
            // which the Length test keeps from being parsed.
            string[] splitText = result.text.Split('|');
            // Parsing is skipped when the response is exactly the fixed no-data text or empty.
            if (result.text != "Nothing return form www" && result.text.Length > 0) {
                for (int i = 0; i < splitText.Length; i++) {
                    var N = MiniJSON.Json.Deserialize(splitText[i]) as Dictionary<string, object>;
                    PlayerData player = new PlayerData();
                    player.userID = N["UserID"].ToString();
                    player.facebookID = N["FacebookID"].ToString();
                    player.playerName = N["PlayerName"].ToString();
                    player.level = int.Parse(N["LV"].ToString());
                    player.scorePoint = int.Parse(N["ScorePoint"].ToString());
                    player.exp = int.Parse(N["Exp"].ToString());
                    player.gold = int.Parse(N["Gold"].ToString());
                    player.gem = int.Parse(N["Gem"].ToString());
                    player.meat = int.Parse(N["Meat"].ToString());
                    player.friendPoint = int.Parse(N["FriendPoint"].ToString());
                    playerDataFBIdsList.Add(player);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the friend request rows under gridScrollRequestFriend and sets the request badge.
    /// Old rows are destroyed and the list is cleared before any new row is made, so the list holds
    /// only rows from this response.
    /// </summary>
    public void Callback_GetDataFriendRequest(Result result) {
        uiInfo.DeactiveLoadingScreen();
        if (result.error != null) {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
                Application.LoadLevel("LoginScene");
            });
        }
        else {
            Debug.Log("get friend request : " + result.text);
            string[] splitText = result.text.Split('|');
            //Clear old friend request data;
            for(int i = 0; i < friendRequestWindowObject.Count; i++) {
                Destroy(friendRequestWindowObject[i].gameObject);
            }
            friendRequestWindowObject.Clear();
            Debug.Log(splitText.Length);
            Debug.Log(result.text.Length);
            // Text of five characters or fewer counts as no requests; in that case the rows stay
            // cleared and the badge is not touched.
            if (result.text != "Nothing return form www" && result.text.Length > 5) {
                if (splitText.Length > 0) {
                    if (splitText[0] != string.Empty && splitText[0] != null) {
                        uiInfo.friendNotiObj.SetActive(true);
                        // The badge shows the number of '|' segments, which counts every piece,
                        // including pieces the loop below skips as too short.
                        uiInfo.friendNotiText.text = splitText.Length.ToString();
                    }
                    else {
                        uiInfo.friendNotiObj.SetActive(false);
                    }
                }
                else {
                    uiInfo.friendNotiObj.SetActive(false);
                }
                for (int i = 0; i < splitText.Length; i++) {
                    // Segments of five characters or fewer are skipped and produce no row.
                    if (splitText[i].Length > 5) {
                        var N = MiniJSON.Json.Deserialize(splitText[i]) as Dictionary<string, object>;
                        // When isLoadWindowObject3 is false every record gets a new row; otherwise
                        // a row whose fbID equals the record's UserID is updated in place, and
                        // only records with no such row get a new one.
                        if (!isLoadWindowObject3) {
                            Debug.Log("Spawn Object");
                            GameObject friendRequestTemp = (GameObject)Instantiate(uiInfo.friendRequestTabObject, Vector3.zero, Quaternion.identity);
                            // Setting the parent keeps the world transform, so localScale is reset
                            // to 1 to show the row at its prefab size inside the grid.
                            friendRequestTemp.transform.parent = uiInfo.gridScrollRequestFriend;
                            friendRequestTemp.transform.localScale = new Vector3(1f, 1f, 1f);
                            RankObject rankObject = friendRequestTemp.GetComponent<RankObject>();
                            rankObject.name.text = N["PlayerName"].ToString();
                            // fbID holds the in-game UserID here, not a Facebook id; the later
                            // lookups in this file compare it against UserID.
                            rankObject.fbID = N["UserID"].ToString();
                            rankObject.typeID = "InGame";
                            // referID is copied from the record's ReferID and kept on the row next
                            // to fbID.
                            rankObject.referID = N["ReferID"].ToString();
                            // No picture is fetched for request rows in this callback, so the
                            // loading indicator is hidden right away.
                            rankObject.loadingImg.SetActive(false);
                            friendRequestWindowObject.Add(rankObject);
                        }
                        else {
                            bool foundObject = false;
                            for (int j = 0; j < friendRequestWindowObject.Count; j++) {
                                if (N["UserID"].ToString() == friendRequestWindowObject[j].fbID) {
                                    friendRequestWindowObject[j].name.text = N["PlayerName"].ToString();
                                    friendRequestWindowObject[j].fbID = N["UserID"].ToString();
                                    friendRequestWindowObject[j].typeID = "InGame";
                                    friendRequestWindowObject[j].referID = N["ReferID"].ToString();
                                    foundObject = true;
                                }
                            }
                            if (!foundObject) {
                                GameObject friendRequestTemp = (GameObject)Instantiate(uiInfo.friendRequestTabObject, Vector3.zero, Quaternion.identity);
                                friendRequestTemp.transform.parent = uiInfo.gridScrollRequestFriend;
                                friendRequestTemp.transform.localScale = new Vector3(1f, 1f, 1f);
                                RankObject rankObject = friendRequestTemp.GetComponent<RankObject>();
                                rankObject.name.text = N["PlayerName"].ToString();
                                rankObject.fbID = N["UserID"].ToString();
                                rankObject.typeID = "InGame";
                                rankObject.referID = N["ReferID"].ToString();
                                friendRequestWindowObject.Add(rankObject);
                            }
                        }
                   }
                }
            }
            uiInfo.DeactiveLoadingScreen();
        }
    }

    /// <summary>
    /// Rebuilds the in-game friend rows under gridScrollFriendGame in the same way as the request
    /// list, then calls GetFriendInGameFormDB. Its callback, Callback_GetFriendInGameFormDB, fills
    /// in cooldowns and Facebook ids by matching against friendGameWindowObject, so the rows must
    /// exist before that call.
    /// </summary>
    public void Callback_GetFriendInGame(Result result) {
        uiInfo.DeactiveLoadingScreen();
        if (result.error != null) {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
                Application.LoadLevel("LoginScene");
            });
        }
        else {
            Debug.Log("get friend in game : " + result.text);
            string[] splitText = result.text.Split('|');
            //Clear old friend game data;
            for (int i = 0; i < friendGameWindowObject.Count; i++) {
                Destroy(friendGameWindowObject[i].gameObject);
            }
            friendGameWindowObject.Clear();
            // Any non-empty text other than the no-data text is split into records; each record
            // still has to pass the five-character test below.
            if (result.text != "Nothing return form www" && result.text.Length > 0) {
                for (int i = 0; i < splitText.Length; i++) {
                    if (splitText[i].Length > 5) {
                        var N = MiniJSON.Json.Deserialize(splitText[i]) as Dictionary<string, object>;
                        // When isLogdWindowObject2 is set, a row whose fbID equals the record's
                        // UserID is updated instead of duplicated.
                        if (!isLogdWindowObject2) {
                            GameObject friendTemp = (GameObject)Instantiate(uiInfo.friendTabObject, Vector3.zero, Quaternion.identity);
                            friendTemp.transform.parent = uiInfo.gridScrollFriendGame;
                            friendTemp.transform.localScale = new Vector3(1f, 1f, 1f);
                            RankObject rankObject = friendTemp.GetComponent<RankObject>();
                            rankObject.name.text = N["PlayerName"].ToString();
                            rankObject.fbID = N["UserID"].ToString();
                            rankObject.typeID = "InGame";
                            rankObject.loadingImg.SetActive(false);
                            
                            friendGameWindowObject.Add(rankObject);
                        }
                        else {
                            bool foundObject = false;
                            for (int j = 0; j < friendGameWindowObject.Count; j++) {
                                if (N["UserID"].ToString() == friendGameWindowObject[j].fbID) {
                                    friendGameWindowObject[j].name.text = N["PlayerName"].ToString();
                                    friendGameWindowObject[j].fbID = N["UserID"].ToString();
                                    friendGameWindowObject[j].typeID = "InGame";
                                    foundObject = true;
                                }
                            }
                            if (!foundObject) {
                                GameObject friendTemp = (GameObject)Instantiate(uiInfo.friendTabObject, Vector3.zero, Quaternion.identity);
                                friendTemp.transform.parent = uiInfo.gridScrollFriendGame;
                                friendTemp.transform.localScale = new Vector3(1f, 1f, 1f);
                                RankObject rankObject = friendTemp.GetComponent<RankObject>();
                                rankObject.name.text = N["PlayerName"].ToString();
                                rankObject.fbID = N["UserID"].ToString();
                                rankObject.typeID = "InGame";
                                friendGameWindowObject.Add(rankObject);
                            }
                        }
                    }
                }
            }
            // This call runs on every successful response, even one that built no rows.
            GetFriendInGameFormDB();
        }
    }

    /// <summary>
    /// Any text other than exactly "Success", including empty text, shows the localized failure
    /// message.
    /// </summary>
    public void Callback_AddFriend(Result result) {
        uiInfo.DeactiveLoadingScreen();
        Debug.Log("Ending");
        if (result.error != null) {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
                Application.LoadLevel("LoginScene");
            });
        }
        else {
            Debug.Log(result.text);
            if (result.text == "Success") {
                MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("AddFriend-Success"), delegate {
                });
            }
            else {
                MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("AddFriend-Fail"), delegate {
                });
            }
        }
        // This runs on both paths, so the friend window is reloaded even when the error dialog is
        // up.
        GetDataWindowFriend();
        uiInfo.DeactiveLoadingScreen();
    }

    /// <summary>
    /// Shows the same success or failure dialogs as Callback_AddFriend, but reloads the friend
    /// window only when the request itself did not fail.
    /// </summary>
    public void Callback_SendRequestFriend(Result result) {
        uiInfo.DeactiveLoadingScreen();
        if (result.error != null) {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
                Application.LoadLevel("LoginScene");
            });
        }
        else {
            Debug.Log(result.text);
            if (result.text == "Success") {
                MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("AddFriend-Success"), delegate {
                });
            }
            else {
                MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("AddFriend-Fail"), delegate {
                });
            }
            GetDataWindowFriend();
        }
        uiInfo.DeactiveLoadingScreen();
    }

    /// <summary>
    /// Neither the text nor the error is checked; both are only logged, and GetFriendFBFormDB runs
    /// on every call.
    /// </summary>
    public void Callback_AddFriendMulti(Result result) {
        uiInfo.DeactiveLoadingScreen();
        Debug.Log(result.text + " : " + result.error);
        GetFriendFBFormDB();
    }

    /// <summary>
    /// Applies send-friend-point cooldowns to Facebook friend rows already in friendFbWindowObject,
    /// matching a record's FacebookID to a row's fbID. Records with no matching row are ignored.
    /// Remaining time is TimeFinish minus TimeLast in seconds; zero or less shows the send button,
    /// and anything more shows an hh:mm countdown.
    /// </summary>
    public void Callback_GetFriendFB(Result result) {
        uiInfo.DeactiveLoadingScreen();
        if (result.error != null) {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
                Application.LoadLevel("LoginScene");
            });
        }
        else {
            Debug.Log(result.text);
            if(result.text != "Nothing return form www" && result.text.Length > 0) {
                string[] splitText = result.text.Split('|');
                for (int i = 0; i < splitText.Length; i++) {
                    var N = MiniJSON.Json.Deserialize(splitText[i]) as Dictionary<string, object>;
                    for (int j = 0; j < friendFbWindowObject.Count; j++) {
                        if(friendFbWindowObject[j].fbID == N["FacebookID"].ToString()) {
                            if(int.Parse(N["TimeFinish"].ToString()) - int.Parse(N["TimeLast"].ToString()) <= 0) {
                                friendFbWindowObject[j].btnSendFP.SetActive(true);
                                friendFbWindowObject[j].timeCoolDown.SetActive(false);
                            }
                            else {
                                friendFbWindowObject[j].btnSendFP.SetActive(false);
                                friendFbWindowObject[j].timeCoolDown.SetActive(true);
                                // For example, TimeFinish 10000 and TimeLast 4000 give 6000
                                // seconds; 6000 / 3600 = 1 hour, (6000 - 3600) / 60 = 40 minutes,
                                // shown as "01:40". Leftover seconds are dropped, so 59 seconds
                                // shows "00:00" while the button stays hidden.
                                int timeTemp1 = int.Parse(N["TimeFinish"].ToString()) - int.Parse(N["TimeLast"].ToString());
                                int timeTotalHourTemp = timeTemp1 / 3600;
                                int timeTotalMinuTemp = (int)((timeTemp1 - (timeTotalHourTemp * 3600)) / 60);
                                string hourTemp = string.Empty;
                                string minuTemp = string.Empty;
                                // Each part is padded to two digits; hours of 100 or more print
                                // all their digits, such as "100:05".
                                if (timeTotalMinuTemp < 10) {
                                    minuTemp = "0" + timeTotalMinuTemp;
                                }
                                else {
                                    minuTemp = string.Empty + timeTotalMinuTemp;
                                }
                                if (timeTotalHourTemp < 10) {
                                    hourTemp = "0" + timeTotalHourTemp;
                                }
                                else {
                                    hourTemp = string.Empty + timeTotalHourTemp;
                                }
                                friendFbWindowObject[j].textTimeCoolDown.text = string.Empty + hourTemp + ":" + minuTemp;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Completes the in-game friend rows built by Callback_GetFriendInGame. A row matches a record
    /// when its fbID equals the record's UserID or FacebookID. Matching rows with a non-empty
    /// FacebookID are queued in fbIDGetPictureForFriendTab, and each matching row gets the same
    /// send-button or countdown display as Callback_GetFriendFB. After all records, a coroutine
    /// downloads the queued pictures.
    /// </summary>
    public void Callback_GetFriendInGameFormDB(Result result) {
        uiInfo.DeactiveLoadingScreen();
        if (result.error != null) {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
                Application.LoadLevel("LoginScene");
            });
        }
        else {
            Debug.Log("Get friend in-game form db : " + result.text);
            // Unlike the other list callbacks, there is no no-data check here; every segment is
            // deserialized and read with N lookups.
            string[] splitText = result.text.Split('|');
            for(int i = 0; i < splitText.Length; i++) {
                var N = MiniJSON.Json.Deserialize(splitText[i]) as Dictionary<string, object>;
                for (int j = 0; j < friendGameWindowObject.Count; j++) {
                    if(friendGameWindowObject[j].fbID == N["UserID"].ToString() || friendGameWindowObject[j].fbID == N["FacebookID"].ToString()) {
                        if(N["FacebookID"].ToString() != string.Empty && N["FacebookID"].ToString() != null) {
                            // facebookIDForGetPicture is what GetpictureWithListForTabFriend puts
                            // into the picture request.
                            friendGameWindowObject[j].facebookIDForGetPicture = N["FacebookID"].ToString();
                            fbIDGetPictureForFriendTab.Add(friendGameWindowObject[j]);
                        }
                        // Same cooldown rule as the Facebook tab; for example, 90 seconds left
                        // shows "00:01" with the send button hidden.
                        if (int.Parse(N["TimeFinish"].ToString()) - int.Parse(N["TimeLast"].ToString()) <= 0) {
                            friendGameWindowObject[j].btnSendFP.SetActive(true);
                            friendGameWindowObject[j].timeCoolDown.SetActive(false);
                        }
                        else {
                            friendGameWindowObject[j].btnSendFP.SetActive(false);
                            friendGameWindowObject[j].timeCoolDown.SetActive(true);
                            int timeTemp1 = int.Parse(N["TimeFinish"].ToString()) - int.Parse(N["TimeLast"].ToString());
                            int timeTotalHourTemp = timeTemp1 / 3600;
                            int timeTotalMinuTemp = (int)((timeTemp1 - (timeTotalHourTemp * 3600)) / 60);
                            string hourTemp = string.Empty;
                            string minuTemp = string.Empty;
                            if (timeTotalMinuTemp < 10) {
                                minuTemp = "0" + timeTotalMinuTemp;
                            }
                            else {
                                minuTemp = string.Empty + timeTotalMinuTemp;
                            }
                            if (timeTotalHourTemp < 10) {
                                hourTemp = "0" + timeTotalHourTemp;
                            }
                            else {
                                hourTemp = string.Empty + timeTotalHourTemp;
                            }
                            friendGameWindowObject[j].textTimeCoolDown.text = string.Empty + hourTemp + ":" + minuTemp;
                        }
                    }
                }
            }
            // Each successful response starts another coroutine, and all of them share the single
            // fbIDGetPictureForFriendTab queue.
            StartCoroutine(GetpictureWithListForTabFriend());
        }
    }

    /// <summary>
    /// Downloads the queued friend-tab pictures one at a time, always from the head of the queue.
    /// The index stays 0 and the head is removed after each download, so the loop ends when the
    /// queue is empty. A failed download only drops the entry, and that row keeps its loading
    /// indicator.
    /// </summary>
    IEnumerator GetpictureWithListForTabFriend() {
        int i = 0;
        while (i < fbIDGetPictureForFriendTab.Count) {
            // Asks the Facebook Graph API for the profile picture of the queued Facebook id; the
            // yield below waits until the download finishes.
            WWW www = new WWW("https://graph.facebook.com/v2.4/" + fbIDGetPictureForFriendTab[i].facebookIDForGetPicture + "/picture");
            yield return www;
            if (www.error == null) {
                fbIDGetPictureForFriendTab[i].loadingImg.SetActive(false);
                Rect rectTemp = new Rect(0, 0, www.texture.width, www.texture.height);
                Vector2 pivotTemp = new Vector2(0.5f, 0.5f);
                fbIDGetPictureForFriendTab[i].pictureProfile.sprite = Sprite.Create(www.texture, rectTemp, pivotTemp);
            }
            // Removing the head moves the next row to index 0; rows queued by another callback
            // during the wait are picked up by the same loop.
            fbIDGetPictureForFriendTab.RemoveRange(0, 1);
            // Waits one frame before the next download.
            yield return null;
        }
    }

    /// <summary>
    /// RefreshDataPlayer(false) runs before the response text is looked at. A successful response
    /// has the form "Success|{json}", where the JSON names FriendUserID and its new TimeLast and
    /// TimeFinish; the matching friendIDList entries get those times. Any other first segment
    /// changes nothing more.
    /// </summary>
    public void Callback_SendFriendPoint(Result result) {
        uiInfo.DeactiveLoadingScreen();
        if (result.error != null) {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
                Application.LoadLevel("LoginScene");
            });
        }
        else {
            RefreshDataPlayer(false);
            Debug.Log("Callback_SendFriendPoint : " + result.text);
            string[] splitText = result.text.Split('|');
            if(splitText[0] == "Success") {
                // Only reached when the first segment is "Success"; the second segment must then
                // be a JSON object.
                var N = MiniJSON.Json.Deserialize(splitText[1]) as Dictionary<string, object>;
                for (int i = 0; i < friendIDList.Count; i++) {
                    if(friendIDList[i].userID == N["FriendUserID"].ToString()) {
                        friendIDList[i].timeLast = int.Parse(N["TimeLast"].ToString());
                        friendIDList[i].timeFinish = int.Parse(N["TimeFinish"].ToString());
                        // timeCount is the remaining cooldown in seconds; for example, TimeLast
                        // 1000 and TimeFinish 4600 give 3600.
                        friendIDList[i].timeCount = friendIDList[i].timeFinish - friendIDList[i].timeLast;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the invite reward rows under gridRewardObject after destroying the old ones.
    /// Segments that do not deserialize to a JSON object are skipped. The icon comes from the
    /// ItemID prefix, tested in the order Gold, Gem, Hero, Pet; any other id loads a sprite from
    /// the asset bundle by its full ItemID.
    /// </summary>
    public void Callback_GetDataInvite(Result result) {
        uiInfo.DeactiveLoadingScreen();
        if (result.error != null) {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
                Application.LoadLevel("LoginScene");
            });
        }
        else {
            Debug.Log(result.text);
            string[] splitText = result.text.Split('|');
            for (int i = 0; i < rewardObjectList.Count; i++) {
                Destroy(rewardObjectList[i].gameObject);
            }
            rewardObjectList.Clear();
            for (int i = 0; i < splitText.Length; i++) {
                var N = MiniJSON.Json.Deserialize(splitText[i]) as Dictionary<string, object>;
                if (N == null) continue;
                GameObject reward = (GameObject)Instantiate(uiInfo.rewardObjectPref, Vector3.zero, Quaternion.identity);
                reward.transform.parent = uiInfo.gridRewardObject;
                reward.transform.localScale = new Vector3(1f, 1f, 1f);
                RewardObject rewardObj = reward.GetComponent<RewardObject>();
                // ItemID must be at least four characters long, because this first test takes
                // Substring(0, 4).
                if(N["ItemID"].ToString().Substring(0, 4) == "Gold") {
                    rewardObj.imgItem.sprite = uiInfo.iconGold;
                }
                else if (N["ItemID"].ToString().Substring(0, 3) == "Gem") {
                    rewardObj.imgItem.sprite = uiInfo.iconGem;
                }
                else if (N["ItemID"].ToString().Substring(0, 4) == "Hero") {
                    // Hero and Pet items show an instantiated 3D model through Show3DImage instead
                    // of a sprite.
                    rewardObj.Show3DImage(LoadingAssetBundle.Instance.InstantiateABs(N["ItemID"].ToString(), Vector3.zero, Quaternion.identity));
                }
                else if (N["ItemID"].ToString().Substring(0, 3) == "Pet") {
                    rewardObj.Show3DImage(LoadingAssetBundle.Instance.InstantiateABs(N["ItemID"].ToString(), Vector3.zero, Quaternion.identity));
                }
                else {
                    rewardObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(N["ItemID"].ToString());
                }
                // The label joins the localized "Inviter" text and the record's InviteAmount with
                // a space.
                rewardObj.textAmountInv.text = LanguageSystem.Instance.GetMessage("Inviter") +" "+ N["InviteAmount"].ToString();
                rewardObjectList.Add(rewardObj);
            }
        }
        uiInfo.DeactiveLoadingScreen();
    }

    /// <summary>
    /// Counts the recipients in the "to" list of the Facebook invite result and passes the count to
    /// UpdateInviteAmount; for example, three ids in "to" give UpdateInviteAmount(3). Unlike the
    /// other callbacks, an error here shows the "Fail" message and stays in the current scene.
    /// </summary>
    public void Callback_FBInvite(IResult result) {
        uiInfo.DeactiveLoadingScreen();
        if (result.Error != null) {
            Debug.Log(result.Error);
            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Fail"), delegate {
                uiInfo.DeactiveLoadingScreen();
            });
        }
        else {
            Debug.Log(result.RawResult);
            if(result.RawResult != null) {
                var N = MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
                if (N.ContainsKey("to")) {
                    // MiniJSON returns JSON arrays as lists, which are enumerated here; a missing
                    // or non-list "to" records nothing.
                    var list = N["to"] as IEnumerable;
                    if (list != null) {
                        int i = 0;
                        // The items are only logged and counted, because IEnumerable has no Count
                        // of its own.
                        foreach (var item in list) {
                            Debug.Log(item.ToString());
                            i++;
                        }
                        UpdateInviteAmount(i);
                    }
                }
            }
            uiInfo.DeactiveLoadingScreen();
        }
    }

    /// <summary>
    /// Rebuilds the inbox rows, sets the inbox badge and opens the inbox window. The badge is
    /// hidden first and shown again only once a row is created. Icons come from ItemID prefixes;
    /// for Deck, Tresure, Gold, Gem and the fallback, "UI" is inserted after the prefix to form the
    /// sprite name, so "Gold500" would load "GoldUI500". FP uses a fixed icon, and Hero and Pet
    /// show a 3D model.
    /// </summary>
    public void Callback_GetMailList(Result result) {
        uiInfo.DeactiveLoadingScreen();
        if (result.error != null) {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
                Application.LoadLevel("LoginScene");
            });
        }
        else {
            Debug.Log(result.text);
            uiInfo.notiInbox.SetActive(false);
            for(int i = 0; i < inboxObjectList.Count; i++) {
                Destroy(inboxObjectList[i].gameObject);
            }
            inboxObjectList.Clear();
            if (result.text != "Nothing return form www" && result.text.Length > 0) {
                string[] splitText = result.text.Split('|');
                Debug.Log(splitText.Length);
                // Ten or more segments, including exactly ten, show "10+"; the count includes any
                // short segments skipped below.
                if(splitText.Length >= 10) {
                    uiInfo.notiAountInbox.text = "10+";
                }
                else {
                    uiInfo.notiAountInbox.text = splitText.Length.ToString();
                }
                for (int i = 0; i < splitText.Length; i++) {
                    Debug.Log(splitText[i]);
                    // Segments of two characters or fewer make no row.
                    if (splitText[i].Length > 2) {
                        var N = MiniJSON.Json.Deserialize(splitText[i]) as Dictionary<string, object>;
                        GameObject inbox = (GameObject)Instantiate(uiInfo.inboxObjectPref, Vector3.zero, Quaternion.identity);
                        inbox.transform.parent = uiInfo.gridScrollInbox;
                        inbox.transform.localScale = new Vector3(1f, 1f, 1f);
                        NoticeObject inboxObj = inbox.GetComponent<NoticeObject>();
                        if (N["ItemID"].ToString().Substring(0, 4) == "Deck") {
                            inboxObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(N["ItemID"].ToString().Substring(0, 4) + "UI" + N["ItemID"].ToString().Substring(4));
                        }
                        else if (N["ItemID"].ToString().StartsWith("Tresure", StringComparison.Ordinal)) {
                            inboxObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(N["ItemID"].ToString().Substring(0, 7) + "UI" + N["ItemID"].ToString().Substring(7));
                        }
                        else if (N["ItemID"].ToString().Substring(0, 4) == "Gold") {
                            inboxObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(N["ItemID"].ToString().Substring(0, 4) + "UI" + N["ItemID"].ToString().Substring(4));
                        }
                        else if (N["ItemID"].ToString().Substring(0, 3) == "Gem") {
                            inboxObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(N["ItemID"].ToString().Substring(0, 3) + "UI" + N["ItemID"].ToString().Substring(3));
                        }
                        else if (N["ItemID"].ToString().Substring(0, 2) == "FP") {
                            inboxObj.imgItem.sprite = uiInfo.iconFP;
                        }
                        else if (N["ItemID"].ToString().Substring(0, 4) == "Hero") {
                            inboxObj.Show3DImage(LoadingAssetBundle.Instance.InstantiateABs(N["ItemID"].ToString(), Vector3.zero, Quaternion.identity));
                        }
                        else if (N["ItemID"].ToString().Substring(0, 3) == "Pet") {
                            inboxObj.Show3DImage(LoadingAssetBundle.Instance.InstantiateABs(N["ItemID"].ToString(), Vector3.zero, Quaternion.identity));
                        }
                        else {
                            Debug.Log(N["ItemID"].ToString());
                            inboxObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(N["ItemID"].ToString().Substring(0, 4) + "UI" + N["ItemID"].ToString().Substring(4));
                        }
                        inboxObj.textAmountInv.text = N["Message"].ToString();
                        // hashItem stores the record's Slot value on the row.
                        inboxObj.hashItem = N["Slot"].ToString();
                        inboxObjectList.Add(inboxObj);
                        if (!uiInfo.notiInbox.activeSelf) {
                            uiInfo.notiInbox.SetActive(true);
                        }
                    }
                }
            }
        }
        // This runs on both the success and error paths, so the inbox window opens even while the
        // error dialog is shown.
        uiInfo.rootWindowInbox.SetActive(true);
        // Only the first UITweener on the anim object is used; resetting it before PlayForward
        // replays the opening animation from the start on every call.
        uiInfo.rootWindowInboxAnim.GetComponents<UITweener>()[0].ResetToBeginning();
        uiInfo.rootWindowInboxAnim.GetComponents<UITweener>()[0].PlayForward();
        uiInfo.DeactiveLoadingScreen();
    }
}
