/*
 * Handles server replies for the mailbox, reward claims, friend and room invites, quests, islands,
 * feature status checks and starting a match, and turns their delimited text and MiniJSON payloads
 * into objects under uiInfo. Most callbacks check result.error first and show a localized dialog;
 * on several screens that dialog's action reloads LoginScene. Before rebuilding, the inbox and
 * quest lists destroy the objects they spawned last time, tracked in inboxObjectList and
 * questObjectList. Callback_GetStatServer branches on the shared field typeStat and on the
 * isOpenWindow flags, and PlayWithMeat sends the Play request whose reply arrives in
 * Callback_Play.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public partial class InfoManager : MonoBehaviour {
	
	#region CALLBACK
	#region CALLBACK_GETDATAMAIL
	/// <summary>
	/// Rebuilds the inbox. The reply text is a '|'-separated run of JSON objects, each read for
	/// ItemID, Message and Slot.
	/// </summary>
	public void Callback_GetMailListNotShow(Result result){
		uiInfo.DeactiveLoadingScreen();
		if(result.error != null){
	    	Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
				Application.LoadLevel("LoginScene");
			},true,false);
	    	return;
	    }
		
		Debug.Log(result.text);
		uiInfo.notiInbox.SetActive(false);
		
		
		// Old entries are destroyed before the list is cleared; clearing alone would leave their
		// GameObjects in the scroll grid.
		for(int i =0 ; i < inboxObjectList.Count ; i++){
			Destroy(inboxObjectList[i].gameObject);
		}
		inboxObjectList.Clear();
		
		if(result.text != "Nothing return form www" && result.text.Length > 0){	
			
			string[] splitInbox = result.text .Split('|');
			
			// The badge counts the raw '|' pieces, including pieces later skipped as too short.
			// For example, 3 pieces show "3" and 12 pieces show "10+".
			if(splitInbox.Length >= 10){
				uiInfo.notiAountInbox.text = "10+";
			}else{
				uiInfo.notiAountInbox.text = ""+splitInbox.Length;
			}
				
			for(int i = 0 ; i < splitInbox.Length ; i++){
			
				// Pieces of two characters or fewer are skipped, such as the empty piece after a
				// trailing '|'.
				if( splitInbox[i].Length > 2 ){
			
					Dictionary<string,object> itemJSON = MiniJSON.Json.Deserialize(splitInbox[i]) as Dictionary<string,object>;
					
					GameObject goInitInboxObject = (GameObject)GameObject.Instantiate(uiInfo.inboxObjectPref, Vector3.zero, Quaternion.identity);
					// Assigning parent keeps the world scale, so localScale is reset to 1 to match
					// the grid's own scale.
					goInitInboxObject.transform.parent = uiInfo.gridScrollInbox;
					goInitInboxObject.transform.localScale = new Vector3(1,1,1);
					
					NoticeObject inboxObj = goInitInboxObject.GetComponent<NoticeObject>();
					
					// The ItemID prefix picks the icon. For Deck, Gold, Gem and the fallback
					// branch, the sprite name is the prefix, then "UI", then the rest; "Gold0100"
					// becomes "GoldUI0100". FP uses a fixed icon, and Hero and Pet spawn the whole
					// ItemID as a 3D model.
					if(itemJSON["ItemID"].ToString().Substring(0,4) == "Deck"){
						inboxObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(itemJSON["ItemID"].ToString().Substring(0,4)+"UI"+itemJSON["ItemID"].ToString().Substring(4));
					}else if(itemJSON["ItemID"].ToString().StartsWith("Tresure", System.StringComparison.Ordinal)){
						inboxObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(itemJSON["ItemID"].ToString().Substring(0,7)+"UI"+itemJSON["ItemID"].ToString().Substring(7));
					}else if(itemJSON["ItemID"].ToString().Substring(0,4) == "Gold"){
						inboxObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(itemJSON["ItemID"].ToString().Substring(0,4)+"UI"+itemJSON["ItemID"].ToString().Substring(4));
					}else if(itemJSON["ItemID"].ToString().Substring(0,3) == "Gem"){
						inboxObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(itemJSON["ItemID"].ToString().Substring(0,3)+"UI"+itemJSON["ItemID"].ToString().Substring(3));
					}else if(itemJSON["ItemID"].ToString().Substring(0,2) == "FP"){
						inboxObj.imgItem.sprite = uiInfo.iconFP;
					}else if(itemJSON["ItemID"].ToString().Substring(0,4) == "Hero"){	
						inboxObj.Show3DImage(LoadingAssetBundle.Instance.InstantiateABs(itemJSON["ItemID"].ToString(), Vector3.zero, Quaternion.identity));
					}else if(itemJSON["ItemID"].ToString().Substring(0,3) == "Pet"){	
						inboxObj.Show3DImage(LoadingAssetBundle.Instance.InstantiateABs(itemJSON["ItemID"].ToString(), Vector3.zero, Quaternion.identity));
					}else{
						Debug.Log(itemJSON["ItemID"].ToString());
						inboxObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(itemJSON["ItemID"].ToString().Substring(0,4)+"UI"+itemJSON["ItemID"].ToString().Substring(4));
					}
					
					inboxObj.textAmountInv.text = itemJSON["Message"].ToString();
					// Slot is stored on the entry as hashItem, which ties the row back to its
					// mailbox slot.
					inboxObj.hashItem = itemJSON["Slot"].ToString();
					
					inboxObjectList.Add(inboxObj);
					
					uiInfo.notiInbox.SetActive(true);
				}
				
				
			}
		}
	}
	#endregion
	#region CALLBACK_RECEIVEITEM
	/// <summary>
	/// Handles a mail-claim reply. Two exact failure texts both show the Inventory Full dialog; any
	/// other non-error text counts as success, plays a sound and refetches the mailbox and related
	/// data.
	/// </summary>
	public void Callback_RecieveItem(Result result){
		if(result.error != null){
			uiInfo.DeactiveLoadingScreen();
	    	Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"),null,true,false);
	    	return;
	    }
		
		Debug.Log(result.text);
		
		if(result.text == "Fail:itemfull"){
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Inventory Full"),null,true,false);	
		
		}else if(result.text == "Fail:cardfull"){
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Inventory Full"),null,true,false);	
			
		}else{
			SoundController.myInstant.playSUI("cash");
			
			GetDataMailbox();
			RefreshAfterRecieveMail();
			
		}
		// Reached on both the failure-text and the success paths, so the loading screen closes
		// after either outcome; the error path closes it itself before returning.
		uiInfo.DeactiveLoadingScreen();	
	}
	#endregion

	#region CALLBACK_INVITEFRIEND
	/// <summary>
	/// On success, the friend window and player data are refreshed only after the player dismisses
	/// the Success dialog, because both calls sit inside its callback.
	/// </summary>
	public void Callback_InviteFriend(Result result){
		uiInfo.DeactiveLoadingScreen();
		if(result.error != null){
	    	Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
				return;
			},true,false);
	    	return;
	    }
		
		// Appends the raw reply to the running debug text that the quest callback also writes to.
		debug += result.text+"\n";
		Debug.Log(result.text);
		MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Success"), delegate {
			GetDataWindowFriend();
			StartCoroutine(GetDataPlayer(false));
			
		},true,false);
		
		
		uiInfo.DeactiveLoadingScreen();	
	}
	#endregion
	#region CALLBACK_UPDATEQUEST
	/// <summary>
	/// The quest-update reply is accepted and ignored.
	/// </summary>
	public void Callback_UpdateQuest(Result result){
	}
	#endregion
	#region CALLBACK_GETDATAQUEST
	/// <summary>
	/// Old quest objects are destroyed before the error check, so an error reply leaves the quest
	/// lists empty.
	/// </summary>
	public void Callback_GetDataQuest(Result result){
		
		if( questObjectList.Count > 0){
			for(int i = 0 ; i < questObjectList.Count ; i++){
				Destroy(questObjectList[i].gameObject);
			}
			questObjectList.Clear();
		}
		
		if(result.error != null){
	    	Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
				Application.LoadLevel("LoginScene");
			},true,false);
	    	return;
	    }
		
		
		
		debug += "Quest Data >> "+result.text+"\n";
		
		
		// The reply holds three '|' sections (daily, weekly, achievement). Each section is split
		// on '/' into quests, and the code indexes up to [2], so it needs at least two '|'
		// separators.
		string[] splitTypeQuest = result.text.Split('|');
		debug += "splitQuestType = "+splitTypeQuest.Length+"\n";
		string[] splitDailyQuest = splitTypeQuest[0].Split('/');
		debug += "splitDailyQuest = "+splitDailyQuest.Length+"\n";
		string[] splitWeeklyQuest = splitTypeQuest[1].Split('/');
		debug += "splitWeeklyQuest = "+splitWeeklyQuest.Length+"\n";
		string[] splitAchievementQuest = splitTypeQuest[2].Split('/');
		debug += "splitAchievementQuest = "+splitAchievementQuest.Length+"\n";
		
		uiInfo.DeactiveLoadingScreen();
		debug += "root window quest is active : "+uiInfo.rootWindowQuest.activeSelf+"\n";
		
		
		// Each section is built into its own scroll grid with the same parsing rules.
		ManageQuestData(splitDailyQuest,uiInfo.gridScrollQuestDaily);
		ManageQuestData(splitWeeklyQuest,uiInfo.gridScrollQuestWeekly);
		ManageQuestData(splitAchievementQuest,uiInfo.gridScrollQuestAchievement);
		
	}
	
	
	
	/// <summary>
	/// Builds one quest row per non-empty '/' piece. Fields split on ':' are [1] current, [2]
	/// target, [3] reward item id, [4] reward amount text and [5] quest type. For example,
	/// "q1:3:10:Gold0000:500:Win" shows "3 / 10", reward "500", the Win sprite and the gold icon.
	/// </summary>
	void ManageQuestData(string[] dataString, Transform gridScroll){
		
		for( int i = 0 ; i < dataString.Length ; i++){
			// Empty pieces, such as the one produced by a trailing '/', are skipped before a
			// prefab is instantiated.
			if( dataString[i] != string.Empty){
				GameObject goQuest = (GameObject)GameObject.Instantiate(uiInfo.questObjectPref, Vector3.zero, Quaternion.identity);
				goQuest.transform.parent = gridScroll;
				goQuest.transform.localPosition = Vector3.zero;
				goQuest.transform.localScale = new Vector3(1,1,1);
				
				string[] splitData = dataString[i].Split(':');
				
				QuestObject questObj = goQuest.GetComponent<QuestObject>();
				
				if(splitData.Length > 1){
					string current = splitData[1];
					string complete = splitData[2];
					
					questObj.textAmountQuest.text = current+" / "+complete;
					questObj.textAmountReward.text = splitData[4];
					
					if(splitData[5] == "BoyGame"){
						questObj.imgQuest.sprite = uiInfo.sprite_BoyGame;
					}else if(splitData[5] == "GirlGame"){
						questObj.imgQuest.sprite = uiInfo.sprite_GirlGame;
					}else if(splitData[5] == "DoubleDice"){
						questObj.imgQuest.sprite = uiInfo.sprite_DoubleDice;
					}else if(splitData[5] == "GetGoldGem"){
						questObj.imgQuest.sprite = uiInfo.sprite_GetGoldGem;
					}else if(splitData[5] == "LuckyEvent"){
						questObj.imgQuest.sprite = uiInfo.sprite_LuckyEvent;
					}else if(splitData[5] == "OnTrap"){
						questObj.imgQuest.sprite = uiInfo.sprite_OnTrap;
					}else if(splitData[5] == "OpenTresure"){
						questObj.imgQuest.sprite = uiInfo.sprite_OpenTresure;
					}else if(splitData[5] == "Play"){
						questObj.imgQuest.sprite = uiInfo.sprite_Play;
					}else if(splitData[5] == "Score"){
						questObj.imgQuest.sprite = uiInfo.sprite_Score;
					}else if(splitData[5] == "UpStair"){
						questObj.imgQuest.sprite = uiInfo.sprite_UpStair;
					}else if(splitData[5] == "Upgrade"){
						questObj.imgQuest.sprite = uiInfo.sprite_Upgrade;
					}else if(splitData[5] == "UseBuyCard"){
						questObj.imgQuest.sprite = uiInfo.sprite_UseBuyCard;
					}else if(splitData[5] == "WalkStep"){
						questObj.imgQuest.sprite = uiInfo.sprite_WalkStep;
					}else if(splitData[5] == "Win"){
						questObj.imgQuest.sprite = uiInfo.sprite_Win;
					}else{
						questObj.imgQuest.sprite = uiInfo.sprite_Play;
					}
					
					// Gold and Gem rewards hide the raw-image slot and use fixed icons. Hero and
					// Pet rewards spawn the reward id as a 3D model instead.
					if(splitData[3].Length >= 3){
						if(splitData[3].Substring(0,4) == "Gold"){
							questObj.rawImgItem.gameObject.SetActive(false);
							questObj.imgItem.sprite = uiInfo.iconGold;	
						}else if(splitData[3].Substring(0,3) == "Gem"){
							questObj.rawImgItem.gameObject.SetActive(false);
							questObj.imgItem.sprite = uiInfo.iconGem;	
						}else if(splitData[3].Substring(0,4) == "Hero" || splitData[3].Substring(0,3) == "Pet"){
							questObj.Show3DImage(LoadingAssetBundle.Instance.InstantiateABs(splitData[3], Vector3.zero, Quaternion.identity));
						}
					}
					// The localized condition text is looked up by the key "QuestCondition" plus
					// the quest type, with the target value passed as its argument.
					questObj.textDetail.text = LanguageSystem.Instance.GetMessage("QuestCondition"+splitData[5],complete);
					
					questObjectList.Add(questObj);
				}
			}
		}
	}
	#endregion
	#region CALLBACK_GETDATAISLAND
	/// <summary>
	/// The reply is '/'-separated islands, each '|'-split into [0] static JSON (ID, Reward,
	/// BasePrice, MultipleGrade, TimeNextSec, LvN_RewardAmount), [1] player JSON (Level,
	/// TimeFinish) and [2] the load time. Island i fills uiInfo.isLand[i], so the reply order must
	/// match that array.
	/// </summary>
	public void Callback_GetDataIsland(Result result){
		if(result.error != null){
	    	Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
				Application.LoadLevel("LoginScene");
			},true,false);
			// The flag is set even on error, the same as at the end of a normal pass.
			isOpenIslandFirstTime = true;
	    	return;
	    }
		
		Debug.Log("Island Data : "+result.text);
		
		string[] splitPlayerIsland = result.text.Split('/');
		
		int havePreIsland = 0;
		for( int i = 0 ; i < splitPlayerIsland.Length ; i++){
			
			string[] splitDataPlayerLand2 = splitPlayerIsland[i].Split('|');
		
			Dictionary<string,object> mainData = MiniJSON.Json.Deserialize(splitDataPlayerLand2[0]) as Dictionary<string,object>;
			Dictionary<string,object> splitDataPlayerLand = MiniJSON.Json.Deserialize(splitDataPlayerLand2[1]) as Dictionary<string,object>;
			string loadTime = splitDataPlayerLand2[2];
			uiInfo.isLand[i].id = mainData["ID"].ToString();
			// All level visuals are hidden, then index Level-1 is shown, so Level is expected to
			// run from 1 to islandLevel.Length.
			for(int imm = 0 ; imm < uiInfo.isLand[i].islandLevel.Length ; imm++){
				uiInfo.isLand[i].islandLevel[imm].SetActive(false);
			}
			
			Debug.Log(splitDataPlayerLand["Level"].ToString());
			uiInfo.isLand[i].islandLevel[int.Parse(splitDataPlayerLand["Level"].ToString())-1].SetActive(true);
			
			
			
			// Remaining seconds = TimeFinish - loadTime. For example, 1000 - 1400 = -400 is
			// clamped to 0, which shows the collect button and counts the island in havePreIsland.
			int timeIsland = int.Parse(splitDataPlayerLand["TimeFinish"].ToString()) - int.Parse(loadTime);
			if(timeIsland <= 0){
				timeIsland = 0;
				uiInfo.isLand[i].btnCollect.SetActive(true);
				havePreIsland++;
			}else{
				uiInfo.isLand[i].btnCollect.SetActive(false);
			}
			
			uiInfo.isLand[i].timeIsland = timeIsland;
			
			// A countdown coroutine starts only when the island is not already counting, so
			// repeated refreshes don't stack coroutines on one island.
			if( !uiInfo.isLand[i].isCountTime){
				StartCoroutine(uiInfo.isLand[i].CountTime());
			}
			
			uiInfo.isLand[i].reward = mainData["Reward"].ToString();
			// The flag is true from the second pass on. A stored level that differs from the new
			// Level then plays a 1.5 s smoke effect, such as after an upgrade, while the first
			// load only records levels.
			if(isOpenIslandFirstTime){
				if(uiInfo.isLand[i].level != int.Parse(splitDataPlayerLand["Level"].ToString())){
					GameObject goEffSmoke = (GameObject)GameObject.Instantiate(uiInfo.effectSmoke,uiInfo.isLand[i].gameObject.transform.position,Quaternion.identity);
					goEffSmoke.transform.SetParent(uiInfo.isLand[i].gameObject.transform);
					goEffSmoke.transform.localPosition = new Vector3(0,0,-300);
					Destroy(goEffSmoke,1.5f);
				}
			}
			uiInfo.isLand[i].level = int.Parse(splitDataPlayerLand["Level"].ToString());
			// Below level 5 the price is BasePrice * (Level * MultipleGrade), truncated to int;
			// for example, 1000 * (2 * 1.5) = 3000. Island "0002" shows its special objects only
			// at level 5 or above.
			if(uiInfo.isLand[i].level < 5){	
				uiInfo.isLand[i].upgradePrice = (int)((int.Parse(mainData["BasePrice"].ToString()))*(((int.Parse(splitDataPlayerLand["Level"].ToString())) * float.Parse(mainData["MultipleGrade"].ToString()))));
			
				if(uiInfo.isLand[i].id == "0002"){
					uiInfo.specialObjectIsland.SetActive(false);
					uiInfo.specialObjectIsland2.SetActive(false);
				}
			}else{
				if(uiInfo.isLand[i].id == "0002"){
					uiInfo.specialObjectIsland.SetActive(true);
					uiInfo.specialObjectIsland2.SetActive(true);
				}	
			}
			
			// The names don't match the contents: secString holds minutes, minuteString holds
			// hours and hoursString holds seconds. The label still reads hours:minutes:seconds, so
			// 3725 gives "01:02:05".
			int totalSec =  timeIsland;
			int hours = totalSec / 3600;
			int minutes = ( totalSec -  hours * 3600) / 60;
			int sec = totalSec %  60;
			string secString = string.Empty;
			string minuteString = string.Empty;
			string hoursString = string.Empty;
			if(minutes < 10){
				secString =  "0"+minutes;
			}else{
				secString = string.Empty+minutes;
			}
			if(hours < 10){
				minuteString = "0"+hours;
			}else{
				minuteString =  string.Empty+hours;
			}
			if(sec < 10){
				hoursString = "0"+sec;
			}else{
				hoursString = string.Empty+sec;
			}
			
			
			
			uiInfo.isLand[i].textTimeIsland.text = string.Empty+minuteString+":"+secString+":"+hoursString;
			
			int timeReward = int.Parse(mainData["TimeNextSec"].ToString());
			// Whole minutes between rewards; 5400 seconds gives 90.
			int allMinute = timeReward / 60 ;
			
			
			// The digits after the first three characters of ID, minus one, give the data index;
			// "0002" gives "2", so index 1.
			int levelIndex =int.Parse(mainData["ID"].ToString().Substring(3))-1;
			
			DataObject dataIland = Data.Instance.GetIslandData(levelIndex.ToString());
			// The note is split on '*'. Part 0's '$' is replaced by the current level's reward
			// amount (detail) and by the next level's amount (detailNext) while the next level is
			// below 5. Part 1's '$' is replaced by the minutes. Each match restarts from the raw
			// template, so only the last '$' is filled, and with no '$' the texts stay empty.
			string[] shotNote = dataIland.shotNote.Split('*');
			string textDetail = string.Empty;
			string textDetail2 = string.Empty;
			string textDetail3 = string.Empty;
			for(int ii=0;ii<shotNote[0].Length;ii++){
				if(shotNote[0][ii] == '$'){
					textDetail = shotNote[0];
					textDetail3 = shotNote[0];
					textDetail = textDetail.Remove(ii,1);
					textDetail = textDetail.Insert(ii,mainData["Lv"+splitDataPlayerLand["Level"].ToString()+"_RewardAmount"].ToString());
					textDetail3 = textDetail3.Remove(ii,1);
					// At level 4 or above, detailNext keeps the template with the '$' removed and
					// nothing put in its place.
					if(int.Parse(splitDataPlayerLand["Level"].ToString())+1 < 5){
						textDetail3 = textDetail3.Insert(ii,mainData["Lv"+(int.Parse(splitDataPlayerLand["Level"].ToString())+1).ToString()+"_RewardAmount"].ToString());
					}
					
				}
			}
			if(shotNote.Length > 1){
				for(int ii=0;ii<shotNote[1].Length;ii++){
					if(shotNote[1][ii] == '$'){
						textDetail2 = shotNote[1];
						textDetail2 = textDetail2.Remove(ii,1);
						textDetail2 = textDetail2.Insert(ii,allMinute.ToString());
					
					}
				}
			}
			string passDetail = textDetail;
			string passDetail2 = textDetail2;
			string passDetail3 = textDetail3;
			uiInfo.isLand[i].detail = passDetail;
			uiInfo.isLand[i].detail2 = passDetail2;
			uiInfo.isLand[i].detailNext = passDetail3;
			uiInfo.isLand[i].timeNext = int.Parse(mainData["TimeNextSec"].ToString());
			uiInfo.isLand[i].name = dataIland.name;
			uiInfo.isLand[i].detailText = dataIland.passiveDetail_1;
		}
		// The island badge shows how many islands are ready to collect in this pass, and is hidden
		// when there are none.
		if(havePreIsland > 0){
			uiInfo.islandNotiObj.SetActive(true);
			uiInfo.islandNotiText.text = havePreIsland.ToString();
		}else{
			uiInfo.islandNotiObj.SetActive(false);
		}
		
		isOpenIslandFirstTime = true;
		
	}
	#endregion
	#region CALLBACK_UPGRADEISLAND
	/// <summary>
	/// Only the exact success text closes the window and refreshes player and island data; that
	/// refresh is where the upgrade smoke plays.
	/// </summary>
	public void Callback_UpgradeIsland(Result result){
		uiInfo.DeactiveLoadingScreen();
		if(result.error != null){
	    	Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
				Application.LoadLevel("LoginScene");
			},true,false);
	    	return;
	    }
		
		Debug.Log(result.text);
		
		if(result.text == "Success Upgrade Island"){
			uiInfo.rootWindowUpgradeIsland.SetActive(false);
			RefreshDataPlayer(false);
			GetDataIsland();
		}else if(result.text.Substring(7) == "you dont have money."){
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Go to gold shop"), delegate {
				ButtonStore2_Gold();
				uiInfo.selectionMenuIsland.CloseWindowUpgradeIsland();
			},true, true);	
		
		}else{
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("UpgradeFail"), delegate {
				
			},true,false);	
		}
	}
	#endregion
	#region CALLBACK_COLLECTISLANDREWARD
	/// <summary>
	/// The reply is '/'-separated: [0] status and [1] reward amount, or the item id for island
	/// "0004". An empty [1] shows a warning dialog, but the status check below still runs.
	/// </summary>
	public void Callback_CollectIslandReward(Result result){
		uiInfo.DeactiveLoadingScreen();
		if(result.error != null){
	    	Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("incompletedata"), delegate {
				
			},true,false);
	    	return;
	    }
		
		Debug.Log(result.text);
		
		string[] splitResult = result.text.Split('/');
		Debug.Log(splitResult.Length);
		for( int i = 0 ; i < splitResult.Length ; i++){
			Debug.Log(splitResult[i]);
		
		}
		
		if(splitResult[1] == string.Empty){
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Some data incomplete, please check your network connection for fetch new data"), delegate {
				
			},true,false);
		}
		
		if(splitResult[0] == "Success Collect"){
			
			uiInfo.rootWindowUpgradeIsland.SetActive(false);
			// selectIslandID picks the log item. Islands 0001, 0002, 0003 and 0005 log exp, gold,
			// energy and gem amounts, while 0004 logs the item id with count 1 and animates it
			// with amount 0.
			if(selectIslandID == "0001"){
				AddPlayerLog.Instance.AddLogRecieveIsland(myPlayer.userID,"Exp0000",int.Parse(splitResult[1]));
				StartCoroutine(uiInfo.WaitAnimationCollectReward(selectIslandID,string.Empty,int.Parse(splitResult[1])));
			}else if(selectIslandID == "0002"){
				AddPlayerLog.Instance.AddLogRecieveIsland(myPlayer.userID,"Gold0000",int.Parse(splitResult[1]));
				StartCoroutine(uiInfo.WaitAnimationCollectReward(selectIslandID,string.Empty,int.Parse(splitResult[1])));
			}else if(selectIslandID == "0003"){
				AddPlayerLog.Instance.AddLogRecieveIsland(myPlayer.userID,"Enegy0000",int.Parse(splitResult[1]));
				StartCoroutine(uiInfo.WaitAnimationCollectReward(selectIslandID,string.Empty,int.Parse(splitResult[1])));
			}else if(selectIslandID == "0004"){
				AddPlayerLog.Instance.AddLogRecieveIsland(myPlayer.userID,splitResult[1],1);
				StartCoroutine(uiInfo.WaitAnimationCollectReward(selectIslandID,splitResult[1],0));
			}else if(selectIslandID == "0005"){
				AddPlayerLog.Instance.AddLogRecieveIsland(myPlayer.userID,"Gem0000",int.Parse(splitResult[1]));
				StartCoroutine(uiInfo.WaitAnimationCollectReward(selectIslandID,string.Empty,int.Parse(splitResult[1])));
			}
			
		}else if(splitResult[0] == "Fail : inventory full."){
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Inventory Full"), delegate {
				
			},true,false);
			// Both failure paths clear isWaitCollect here; the success path leaves the flag as it
			// is.
			isWaitCollect = false;
		}else{
			isWaitCollect = false;		
		}
	}
	#endregion	
	#region CALLBACK_INVITETOROOM
	/// <summary>
	/// The reply isn't checked for errors; the in-game friend list is refetched either way.
	/// </summary>
	public void Callback_InviteToRoom(Result result){
		Debug.Log(result.text);
		RoomMatching.instance.GetFriendInGame();
	}
	#endregion
	#region CALLBACK_GETSTATSERVER
	
	/// <summary>
	/// shopCrashType picks the Gold, Meat or Gem tab. When rootShop2 is closed, it plays a touch
	/// sound and fetches shop data first; when it is already open, it only switches tabs.
	/// </summary>
	void OpenShopCrashAfterGetStatusServer(){
		if(shopCrashType == "Gold"){
			if(!uiInfo.rootShop2.activeSelf){
				SoundController.myInstant.playSUI("Touch_Sound02");		
				shopManger.GetDataShop2();
				shopManger.uiShop.OpenGoldShop();
			}else{
				shopManger.uiShop.OpenGoldShop();
			}	
		}
		
		if(shopCrashType == "Meat"){
			if(!uiInfo.rootShop2.activeSelf){
				SoundController.myInstant.playSUI("Touch_Sound02");		
				shopManger.GetDataShop2();
				shopManger.uiShop.OpenMeatShop();
			}else{
				shopManger.uiShop.OpenMeatShop();
			}
		}
		
		if(shopCrashType == "Gem"){
			if(!uiInfo.rootShop2.activeSelf){
				SoundController.myInstant.playSUI("Touch_Sound02");		
				shopManger.GetDataShop2();
				shopManger.uiShop.OpenGemShop();
			}else{
				shopManger.uiShop.OpenGemShop();
			}
		}
	}
	
	/// <summary>
	/// Parses a JSON map of feature switches, and typeStat chooses which one is read. "ON" opens
	/// the feature; otherwise it shows the message under the key ending in nationTypeSelect,
	/// falling back to the EN key.
	/// </summary>
	public void Callback_GetStatServer(Result result){
		
		uiInfo.DeactiveLoadingScreen();
		
		if(result.error != null){
	    	Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"),delegate {
				Application.LoadLevel("LoginScene");
			},true,false);
	    	return;
	    }
		
		Dictionary<string,object> statusJSON = MiniJSON.Json.Deserialize(result.text) as Dictionary<string,object>;
		
		if(typeStat == "Setting"){
			
			if(statusJSON["ItemCodeStatus"].ToString() == "ON"){
				
				// The item-code button needs the server switch ON and the "Apple" pref at 0, which
				// is also what GetInt returns when the key is absent.
				if(PlayerPrefs.GetInt("Apple") == 0){
					settingWindow.buttonItemCode.SetActive(true);
				}else{
					settingWindow.buttonItemCode.SetActive(false);
				}
				
			}else{
				settingWindow.buttonItemCode.SetActive(false);
			}
			
			// Account binding is offered only to guest or typeless players.
			if(myPlayer.typeID == "GUEST" || myPlayer.typeID == string.Empty){
				settingWindow.buttonBindAccount.SetActive(true);
			}else{
				settingWindow.buttonBindAccount.SetActive(false);
			}
			
			uiInfo.rootSettingWindow.SetActive(true);						
			// The first tweener is enabled and rewound before playing, so the open animation runs
			// every time the window opens.
			uiInfo.rootSettingWindowAnim.GetComponents<UITweener>()[0].enabled = true;
			uiInfo.rootSettingWindowAnim.GetComponents<UITweener>()[0].ResetToBeginning();
			uiInfo.rootSettingWindowAnim.GetComponents<UITweener>()[0].PlayForward();
			settingWindow.GetSettingData(myPlayer.referID);
		
		
		
		}else if(typeStat == "ShopCharacter"){
			
			// When isOpenWindow is already true, the status is ignored. ShopCharacter and ShopItem
			// set the flag, GamePlay clears it and CraftItem leaves it unchanged.
			if(!isOpenWindow){
				if(statusJSON["ShopCharacterStat"].ToString() == "ON"){
					
					Debug.Log("Open Shop");
					shopManger.GetDataShop();
					
				}else{				
					if(statusJSON.ContainsKey("ShopCharacterOffNote"+LanguageSystem.Instance.nationTypeSelect)){
						 MessageDialog.instance.ShowMessageDialog(statusJSON["ShopCharacterOffNote"+LanguageSystem.Instance.nationTypeSelect].ToString(),null,true,false);
					}else{
						MessageDialog.instance.ShowMessageDialog(statusJSON["ShopCharacterOffNoteEN"].ToString(),null,true,false);
					}
					uiInfo.DeactiveLoadingScreen();
				}	
			}
			isOpenWindow = true;
			
		}else if(typeStat == "ShopCrash"){
			
			// ShopCrash has its own flag. Once it is set, later replies only switch the tab
			// without re-reading ShopCrashStat.
			if(!isOpenWindow2){
				// A nonzero "Apple" pref skips the ShopCrashStat check and opens the shop
				// directly.
				if(PlayerPrefs.GetInt("Apple") == 0){
					if(statusJSON["ShopCrashStat"].ToString() == "ON"){
						
						OpenShopCrashAfterGetStatusServer();
						
					}else{
						Debug.Log("ShopCrashOffNote"+LanguageSystem.Instance.nationTypeSelect);
						if(statusJSON.ContainsKey("ShopCrashOffNote"+LanguageSystem.Instance.nationTypeSelect)){
							 MessageDialog.instance.ShowMessageDialog(statusJSON["ShopCrashOffNote"+LanguageSystem.Instance.nationTypeSelect].ToString(),null,true,false);
							uiInfo.DeactiveLoadingScreen();
						}else{
							MessageDialog.instance.ShowMessageDialog(statusJSON["ShopCrashOffNoteEN"].ToString(),null,true,false);
							uiInfo.DeactiveLoadingScreen();
						}
						
					}	
				}else{
					OpenShopCrashAfterGetStatusServer();
				}
			}else{
			
				if(shopCrashType == "Gold"){
					shopManger.uiShop.OpenGoldShop();
				}
				
				if(shopCrashType == "Meat"){
					shopManger.uiShop.OpenMeatShop();
				}
				
				if(shopCrashType == "Gem"){
					shopManger.uiShop.OpenGemShop();
				}	
			}
			isOpenWindow2 = true;
		}else if(typeStat == "ShopItem"){
			
			if(!isOpenWindow){
				if(statusJSON["ShopItemStat"].ToString() == "ON"){
					
					StartCoroutine(ShopManager.instance.WaitGetDataInventoryItemAndCard(true));
					
				}else{
					if(statusJSON.ContainsKey("ShopItemOffNote"+LanguageSystem.Instance.nationTypeSelect)){
						 MessageDialog.instance.ShowMessageDialog(statusJSON["ShopItemOffNote"+LanguageSystem.Instance.nationTypeSelect].ToString(),null,true,false);
					}else{
						MessageDialog.instance.ShowMessageDialog(statusJSON["ShopItemOffNoteEN"].ToString(),null,true,false);
					}
					uiInfo.DeactiveLoadingScreen();
				}	
			}
			isOpenWindow = true;
			
		}else if(typeStat == "GamePlay"){
			
			if(!isOpenWindow){
				if(statusJSON["GamePlayStat"].ToString() == "ON"){
					// The background music is switched before the Play request is sent.
					SoundController.myInstant.switchBGM(2);
					PlayWithMeat();
					
				}else{
					
					if(statusJSON.ContainsKey("GamePlayOffNote"+LanguageSystem.Instance.nationTypeSelect)){
						 MessageDialog.instance.ShowMessageDialog(statusJSON["GamePlayOffNote"+LanguageSystem.Instance.nationTypeSelect].ToString(),null,true,false);
					}else{
						MessageDialog.instance.ShowMessageDialog(statusJSON["GamePlayOffNoteEN"].ToString(),null,true,false);
					}
					uiInfo.DeactiveLoadingScreen();
				}	
			}
			
			isOpenWindow = false;
			
		}else if(typeStat == "CraftItem"){
			
			if(!isOpenWindow){
				if(statusJSON["CraftItemStat"].ToString() == "ON"){
					
					StartCoroutine(ShopManager.instance.WaitGetDataCraftItem(true));
					
				}else{
					MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("CraftClose"),null,true,false);
					uiInfo.DeactiveLoadingScreen();
				}	
			}
			
		}
	}
	#endregion	
	#endregion

	public void PlayWithMeat(){		
			// Sends the device UDID as userid; the reply arrives in Callback_Play.
			CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
			dataOption.fieldName.Add("userid");
			dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
			CallWWWManager.Instance.CallWWW("Play",Callback_Play,dataOption,false,string.Empty);
	}
	
	public void Callback_Play(Result result){
		
		uiInfo.DeactiveLoadingScreen();
		
		if(result.error != null){
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate {
				
			},true,false);
	    	return;
	    }
		
		
		// The reply reads "Success" or "Fail" before the first ':'. Success shows the loading
		// screen again and connects to the room server as master; Fail offers the meat shop; any
		// other text only leaves the loading screen hidden.
		string[] splitResult = result.text.Split(':');
		if(splitResult[0]=="Success"){
			uiInfo.ActiveLoadingScreen(false,false);
			RoomMatching.instance.ConnectToServer(false);
			RoomMatching.instance.isMaster = true;
		}else if(splitResult[0]=="Fail"){
			uiInfo.DeactiveLoadingScreen();
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Dont Have Meat"), delegate{
				ButtonStore2_Meat();
			},true,false);
		}
	}
}
