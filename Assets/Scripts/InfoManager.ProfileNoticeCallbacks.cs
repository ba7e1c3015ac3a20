/*
 * Handles server replies for the info screen. Each callback takes a Result and shows a localized
 * error dialog when result.error is set; otherwise it splits result.text on separators such as
 * '|', '!', ':' or '#' and parses the parts as MiniJSON dictionaries. The profile callback fills
 * the profile window from one reply plus the selected rank row. The friend-list callback merges
 * entries into friendIDList, and the notice callback rebuilds noticeDataList and its buttons
 * before ShowNoticeWithID and IEGetImgNotice show one notice. Most error paths send the player
 * back to LoginScene when the dialog closes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using MiniJSON;

public partial class InfoManager : MonoBehaviour {
	/// <summary>
	/// Serializable record of one player's account IDs, equipped hero, pet, dice, cards and items
	/// with their levels, plus ranks, progress and currencies.
	/// </summary>
	[Serializable]
	public class PlayerData{
		public string userID;
		public string facebookID;
		public string playerName;
		public string referID;
		public string typeID;
		
		public string heroID;
		public string petID;
		public string diceID;

		public string cardID_1;
		public string cardID_2;
		public string cardUniqueSlot_1;
		public string cardUniqueSlot_2;

		public string itemID_1;
		public string itemID_2;
		public string itemID_3;

		public int heroLevel;
		public int diceLevel;
		public int petLevel;
		public int item_1_Level;
		public int item_2_Level;
		public int item_3_Level;
		
		public int worldRank;
		public int friendRank;

		public int level;
		public int exp;
		public int expNext;
		public int scorePoint;
		
		public int gold;
		public int gem;
		
		public int meat;
		public int cubic;
		public int friendPoint;

		public RankObject rankObject;
		public RankObject rankObjectFriend;

		public Texture2D pictureProfile;

		public string existReward;
	}
	
	/// <summary>
	/// Friend entry built by Callback_GetFriendList: identity and score come from an entry's first
	/// JSON object, and timeLast and timeFinish from its second; timeCount is not set there.
	/// </summary>
	[Serializable]
	public class FriendData{
		public string userID;
		public string facebookID;
		public string playerName;
		public int scorePoint;
		public int timeLast;
		public int timeFinish;
		public int timeCount;
	}
	
	/// <summary>
	/// One notice from Callback_GetNotice; obj holds the button instantiated for it, so the next
	/// notice refresh can destroy that button before clearing the list.
	/// </summary>
	[Serializable]
	public class NoticeData{
		public string id;
		public string imgUrl;
		public string title;
		public string description;
		public string url;
		public GameObject obj;
	}
	

	/// <summary>
	/// Pairs a product ID with its raw JSON string.
	/// </summary>
	public class SkuDetail{
		public string productID;
		public string jsonStr;
	}


	// Get Data Player Profile
	public void Callback_GetDataPlayerProfile(Result result){

		// Hides every loading screen first, so the overlay goes away on both the error and the
		// success path.
		uiInfo.DeactiveLoadingScreenAll();		

		if(result.error != null){

			// On error the dialog only closes; unlike the other callbacks it does not return to
			// LoginScene, and the window is still opened below with its previous contents.
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), ()=>{

			});
			
		}else{
			
			// Reply layout: field 0 is the profile JSON, fields 8, 9 and 10 are the hero, dice and
			// pet status levels, 11 to 13 are item levels and 14 to 16 are item IDs, so at least
			// 17 '|'-separated fields are expected.
			string[] value = result.text.Split('|');
			
			var dict = Json.Deserialize(value[0]) as Dictionary<string, object>;
			
			Debug.Log(result.text);
			
			// Removes the previous profile's models and dice sprite before building new ones, so a
			// profile without a hero, pet or dice does not show the last one's.
			if(uiInfo.windowProfile_ModelHero != null){
				Destroy(uiInfo.windowProfile_ModelHero);
			}
			if(uiInfo.windowProfile_ModelPet != null){
				Destroy(uiInfo.windowProfile_ModelPet);
			}
			if(uiInfo.windowProfile_ImgDice.sprite != null){
				uiInfo.windowProfile_ImgDice.sprite = null;
			}
			
			uiInfo.windowProfile.userID = dict["UserID"].ToString();
			uiInfo.windowProfile.referID = dict["ReferID"].ToString();
			uiInfo.windowProfile_ID.text = uiInfo.windowProfile.referID;
			
			// An empty HeroID leaves the hero anchor empty. Otherwise the model is parented to the
			// anchor, centered, turned 180 degrees about Y, scaled by 90 and passed with layer 10
			// to ZenriVexStaticScript.AddLayerToAllChild.
			if(dict["HeroID"].ToString() != string.Empty){
				GameObject obj = LoadingAssetBundle.Instance.InstantiateABs(dict["HeroID"].ToString(), uiInfo.windowProfile_PointHero.position, uiInfo.windowProfile_PointHero.rotation);
				obj.transform.SetParent(uiInfo.windowProfile_PointHero);
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localEulerAngles = new Vector3(0,180,0);
				obj.transform.localScale = new Vector3(90,90,90);
				
				ZenriVexStaticScript.AddLayerToAllChild(obj.transform, 10);
				
				uiInfo.windowProfile_ModelHero = obj;
				
			}
			
			// Same placement as the hero model, but under the pet anchor.
			if(dict["PetID"].ToString() != string.Empty){
				GameObject obj = LoadingAssetBundle.Instance.InstantiateABs(dict["PetID"].ToString(), uiInfo.windowProfile_PointPet.position, uiInfo.windowProfile_PointPet.rotation);
				obj.transform.SetParent(uiInfo.windowProfile_PointPet);
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localEulerAngles = new Vector3(0,180,0);
				obj.transform.localScale = new Vector3(90,90,90);
				
				ZenriVexStaticScript.AddLayerToAllChild(obj.transform, 10);
				
				uiInfo.windowProfile_ModelPet = obj;
				
			}
			
			if(dict["DiceID"].ToString() != string.Empty){
				// Substring(4) drops the first four characters of the ID, so an ID such as
				// "ABCD07" loads the sprite "DiceUIIN07"; an ID shorter than four characters would
				// throw.
				uiInfo.windowProfile_ImgDice.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("DiceUIIN" + dict["DiceID"].ToString().Substring(4));
			}
			
			// Item IDs use the same four-character trim with the "ItemUI" prefix; an empty field
			// clears the slot image.
			if(value[14] != string.Empty){
				uiInfo.windowProfile_Item_1.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("ItemUI" + value[14].ToString().Substring(4));
			}else{
				uiInfo.windowProfile_Item_1.sprite = null;
			}
			
			if(value[15] != string.Empty){
				uiInfo.windowProfile_Item_2.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("ItemUI" + value[15].ToString().Substring(4));
			}else{
				uiInfo.windowProfile_Item_2.sprite = null;
			}
			
			if(value[16] != string.Empty){
				uiInfo.windowProfile_Item_3.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("ItemUI" + value[16].ToString().Substring(4));
			}else{
				uiInfo.windowProfile_Item_3.sprite = null;
			}

			// A level field of "3" shows as "Lv 3" and an empty one as blank; the same fields 11
			// to 13 also decide below whether each item's status is looked up.
			if(value[11] != string.Empty){
				uiInfo.windowProfile_LevelItem_1.text = "Lv " + value[11].ToString();
			}else{
				uiInfo.windowProfile_LevelItem_1.text = string.Empty;
			}

			if(value[12] != string.Empty){
				uiInfo.windowProfile_LevelItem_2.text = "Lv " + value[12].ToString();
			}else{
				uiInfo.windowProfile_LevelItem_2.text = string.Empty;
			}

			if(value[13] != string.Empty){
				uiInfo.windowProfile_LevelItem_3.text = "Lv " + value[13].ToString();
			}else{
				uiInfo.windowProfile_LevelItem_3.text = string.Empty;
			}
			
			// เคลียร์ขอบสถานะ
			for(int i=0;i<uiInfo.windowProfile_StarHero.Length;i++){
				uiInfo.windowProfile_StarHero[i].SetActive(false);
			}
			for(int i=0;i<uiInfo.windowProfile_StarPet.Length;i++){
				uiInfo.windowProfile_StarPet[i].SetActive(false);
			}
			for(int i=0;i<uiInfo.windowProfile_StarDice.Length;i++){
				uiInfo.windowProfile_StarDice[i].SetActive(false);
			}
			// Indexes all three item rank arrays with the first one's length, so the other two
			// must be at least that long.
			for(int i=0;i<uiInfo.windowProfile_RankItem_1.Length;i++){
				uiInfo.windowProfile_RankItem_1[i].SetActive(false);
				uiInfo.windowProfile_RankItem_2[i].SetActive(false);
				uiInfo.windowProfile_RankItem_3[i].SetActive(false);
			}
			// Element 0 of each item rank array is switched on for every profile and is not turned
			// off afterwards; a matched rank below turns on one of elements 1 to 4 as well.
			uiInfo.windowProfile_RankItem_1[0].SetActive(true);
			uiInfo.windowProfile_RankItem_2[0].SetActive(true);
			uiInfo.windowProfile_RankItem_3[0].SetActive(true);
			
			DataObject hero = null;
			DataObject pet = null;
			DataObject dice = null;
			DataObject item1 = null;
			DataObject item2 = null;
			DataObject item3 = null;
			
			// Get rank สถานะ
			if(value[8] != string.Empty){
				hero = Data.Instance.GetHeroWithStatus(dict["HeroID"].ToString(), int.Parse(value[8]));
			}
			if(value[10] != string.Empty){
				pet = Data.Instance.GetPetWithStatus(dict["PetID"].ToString(), int.Parse(value[10]));
			}
			if(value[9] != string.Empty){
				dice = Data.Instance.GetDiceWithStatus(dict["DiceID"].ToString(), int.Parse(value[9]));
			}
			if(value[11] != string.Empty){
				item1 = Data.Instance.GetItemWithStatus(value[14], int.Parse(value[11]));
			}
			if(value[12] != string.Empty){
				item2 = Data.Instance.GetItemWithStatus(value[15], int.Parse(value[12]));
			}
			if(value[13] != string.Empty){
				item3 = Data.Instance.GetItemWithStatus(value[16], int.Parse(value[13]));
			}
			uiInfo.windowProfile_PlayerName.text = dict["PlayerName"].ToString();
			uiInfo.windowProfile_PlayerLevel.text = dict["LV"].ToString();
			uiInfo.windowProfile_RankScore.text = dict["ScorePoint"].ToString();
			uiInfo.windowProfile_Win.text = dict["Win"].ToString();
			// The ranking number and picture are copied from selectRankObject, not from the reply,
			// so it must point at the row whose profile was requested.
			uiInfo.windowProfile_Ranking.text = selectRankObject.number.text;
			
			uiInfo.windowProfile_Picture.sprite = selectRankObject.pictureProfile.sprite;
			
			// Players without a Facebook ID get the fallback image instead.
			if(dict["FacebookID"].ToString() == string.Empty){
				uiInfo.windowProfile_Picture.sprite = uiInfo.imgNonFacebook;
			}
			
			
			
			// รวม Stat
			float stat_Gold = 0;
			float stat_Score = 0;
			float stat_Exp = 0;
			float stat_Control = 0;
			float stat_Luck = 0;

			Debug.Log("========== Stat Gold ========= : " + stat_Gold);

			// Each equipped piece that was found adds its five stats to the totals and lights one
			// star by rank: C, R, E and U map to elements 0 to 3 of the hero, pet and dice arrays,
			// and any other rank lights none.
			if(hero != null){
				stat_Gold += hero.statGold;
				stat_Score += hero.statScore;
				stat_Exp += hero.statExp;
				stat_Control += hero.statControl;
				stat_Luck += hero.statLuck;

				if(hero.rank == "C"){
					uiInfo.windowProfile_StarHero[0].SetActive(true);
				}else if(hero.rank == "R"){
					uiInfo.windowProfile_StarHero[1].SetActive(true);
				}else if(hero.rank == "E"){
					uiInfo.windowProfile_StarHero[2].SetActive(true);
				}else if(hero.rank == "U"){
					uiInfo.windowProfile_StarHero[3].SetActive(true);
				}
			}

			Debug.Log("========== Stat Gold Hero ========= : " + stat_Gold);

			if(pet != null){
				stat_Gold += pet.statGold;
				stat_Score += pet.statScore;
				stat_Exp += pet.statExp;
				stat_Control += pet.statControl;
				stat_Luck += pet.statLuck;
				
				if(pet.rank == "C"){
					uiInfo.windowProfile_StarPet[0].SetActive(true);
				}else if(pet.rank == "R"){
					uiInfo.windowProfile_StarPet[1].SetActive(true);
				}else if(pet.rank == "E"){
					uiInfo.windowProfile_StarPet[2].SetActive(true);
				}else if(pet.rank == "U"){
					uiInfo.windowProfile_StarPet[3].SetActive(true);
				}
			}
			if(dice != null){
				stat_Gold += dice.statGold;
				stat_Score += dice.statScore;
				stat_Exp += dice.statExp;
				stat_Control += dice.statControl;
				stat_Luck += dice.statLuck;
				
				if(dice.rank == "C"){
					uiInfo.windowProfile_StarDice[0].SetActive(true);
				}else if(dice.rank == "R"){
					uiInfo.windowProfile_StarDice[1].SetActive(true);
				}else if(dice.rank == "E"){
					uiInfo.windowProfile_StarDice[2].SetActive(true);
				}else if(dice.rank == "U"){
					uiInfo.windowProfile_StarDice[3].SetActive(true);
				}
			}
			
			// Items add stats the same way, but their ranks C, R, E and U map to elements 1 to 4.
			if(item1 != null){
				stat_Gold += item1.statGold;
				stat_Score += item1.statScore;
				stat_Exp += item1.statExp;
				stat_Control += item1.statControl;
				stat_Luck += item1.statLuck;
				
				if(item1.rank == "C"){
					uiInfo.windowProfile_RankItem_1[1].SetActive(true);
				}else if(item1.rank == "R"){
					uiInfo.windowProfile_RankItem_1[2].SetActive(true);
				}else if(item1.rank == "E"){
					uiInfo.windowProfile_RankItem_1[3].SetActive(true);
				}else if(item1.rank == "U"){
					uiInfo.windowProfile_RankItem_1[4].SetActive(true);
				}
			}
			if(item2 != null){
				stat_Gold += item2.statGold;
				stat_Score += item2.statScore;
				stat_Exp += item2.statExp;
				stat_Control += item2.statControl;
				stat_Luck += item2.statLuck;
				
				if(item2.rank == "C"){
					uiInfo.windowProfile_RankItem_2[1].SetActive(true);
				}else if(item2.rank == "R"){
					uiInfo.windowProfile_RankItem_2[2].SetActive(true);
				}else if(item2.rank == "E"){
					uiInfo.windowProfile_RankItem_2[3].SetActive(true);
				}else if(item2.rank == "U"){
					uiInfo.windowProfile_RankItem_2[4].SetActive(true);
				}
			}
			if(item3 != null){
				stat_Gold += item3.statGold;
				stat_Score += item3.statScore;
				stat_Exp += item3.statExp;
				stat_Control += item3.statControl;
				stat_Luck += item3.statLuck;
				
				if(item3.rank == "C"){
					uiInfo.windowProfile_RankItem_3[1].SetActive(true);
				}else if(item3.rank == "R"){
					uiInfo.windowProfile_RankItem_3[2].SetActive(true);
				}else if(item3.rank == "E"){
					uiInfo.windowProfile_RankItem_3[3].SetActive(true);
				}else if(item3.rank == "U"){
					uiInfo.windowProfile_RankItem_3[4].SetActive(true);
				}
			}
			
			// Totals are read as out of 100: gold of 20 from the hero, 15 from the pet and 5 from
			// an item gives 40, a fill of 0.4 and the text "40.0". Image.fillAmount clamps to 0 to
			// 1, so totals over 100 show a full bar while the text keeps the real number.
			uiInfo.windowProfile_FillGoldStatus.fillAmount = stat_Gold / 100;
			uiInfo.windowProfile_FillScoreStatus.fillAmount = stat_Score / 100;
			uiInfo.windowProfile_FillExpStatus.fillAmount = stat_Exp / 100;
			uiInfo.windowProfile_FillControlStatus.fillAmount = stat_Control / 100;
			uiInfo.windowProfile_FillLuckStatus.fillAmount = stat_Luck / 100;
			
			uiInfo.windowProfile_TextGoldStatus.text = stat_Gold.ToString("0.0");
			uiInfo.windowProfile_TextScoreStatus.text = stat_Score.ToString("0.0");
			uiInfo.windowProfile_TextExpStatus.text = stat_Exp.ToString("0.0");
			uiInfo.windowProfile_TextControlStatus.text = stat_Control.ToString("0.0");
			uiInfo.windowProfile_TextLuckStatus.text = stat_Luck.ToString("0.0");

			// Friends get the send-meat button, which stays hidden while the selected rank row
			// still has cooldown; everyone else gets add-friend.
			if(IsFriendInList(dict["UserID"].ToString())){
				uiInfo.windowProfile_ButtonAddFriend.SetActive(false);
				uiInfo.windowProfile_ButtonSendMeat.SetActive(true);

				if(selectRankObject.timeCoolDownCount > 0){
					uiInfo.windowProfile_ButtonSendMeat.SetActive(false);
				}

			}else{
				uiInfo.windowProfile_ButtonAddFriend.SetActive(true);
				uiInfo.windowProfile_ButtonSendMeat.SetActive(false);
			}
			
			// Checked last so that on the player's own profile both buttons are hidden, whatever
			// the friend check set.
			if(dict["UserID"].ToString() == myPlayer.userID){
				uiInfo.windowProfile_ButtonAddFriend.SetActive(false);
				uiInfo.windowProfile_ButtonSendMeat.SetActive(false);
			}

			
		}

		// Runs on both branches; the tweener is rewound before playing, so the open animation
		// starts from its first frame each time.
		uiInfo.root_WindowProfile.SetActive(true);

		uiInfo.root_WindowProfile_Anim.GetComponent<UITweener>().ResetToBeginning();
		uiInfo.root_WindowProfile_Anim.GetComponent<UITweener>().PlayForward();
		
	}

	/// <summary>
	/// Merges the server list into friendIDList without removing anyone. Entries are '|'-separated,
	/// and each holds a profile JSON and a time JSON joined by '!'; entries without '!' are
	/// skipped. A known UserID only gets its times updated, and an unknown one is appended as a new
	/// FriendData.
	/// </summary>
	private void Callback_GetFriendList(Result result){

		if(result.error != null){

			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), ()=>{
				Application.LoadLevel("LoginScene");
			});
			
		}else{

			// The literal "Nothing return form www" and an empty text are treated as no data and
			// leave the list untouched.
			if(result.text != "Nothing return form www" && result.text.Length > 0 && result.text != string.Empty){

				string[] values = result.text.Split('|');

				for(int i=0;i<values.Length;i++){

					string[] value2 = values[i].Split('!');

					if(value2.Length > 1){

						var dict = Json.Deserialize(value2[0]) as Dictionary<string, object>;

						var dict2 = Json.Deserialize(value2[1]) as Dictionary<string, object>;

						bool isDataInList = false;

						for(int j=0;j<friendIDList.Count;j++){
							if(friendIDList[j].userID == dict["UserID"].ToString()){
								isDataInList = true;

								// Empty time fields keep the stored value rather than resetting it
								// to zero.
								if(dict2["TimeLast"].ToString() != string.Empty){
									friendIDList[j].timeLast = int.Parse(dict2["TimeLast"].ToString());
								}
								if(dict2["TimeFinish"].ToString() != string.Empty){
									friendIDList[j].timeFinish = int.Parse(dict2["TimeFinish"].ToString());
								}

								// Setting j to Count ends the search after the first match.
								j = friendIDList.Count;
							}
						}

						if(!isDataInList){
							FriendData fd = new FriendData();
							fd.userID = dict["UserID"].ToString();
							fd.facebookID = dict["FacebookID"].ToString();
							fd.playerName = dict["PlayerName"].ToString();
							fd.scorePoint = int.Parse(dict["ScorePoint"].ToString());

							// A new friend with an empty time field keeps the default of 0.
							if(dict2["TimeLast"].ToString() != string.Empty){
								fd.timeLast = int.Parse(dict2["TimeLast"].ToString());
							}

							if(dict2["TimeFinish"].ToString() != string.Empty){
								fd.timeFinish = int.Parse(dict2["TimeFinish"].ToString());
							}

							friendIDList.Add(fd);
						}
					}
					
				}
			}
		}
	}
	

	// Get Data Daily Login
	private void Callback_GetDailyLoginData(Result result){
		
		// Hands the raw text to a uiInfo coroutine that consumes it, and hides the loading screen
		// on either branch.
		if(result.error != null){
			
			Debug.Log(result.error);

			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), ()=>{
				Application.LoadLevel("LoginScene");
			});
			
		}else{
			
			Debug.Log(result.text);
			
			StartCoroutine(uiInfo.WaitAnimationDailyLogin(result.text));
		}

		uiInfo.DeactiveLoadingScreen();
	}

	// Get Data Check-In Login
	private void Callback_GetCheckInLoginData(Result result){
		
		// Same flow as the daily login, but with the check-in animation coroutine.
		if(result.error != null){
			
			Debug.Log(result.error);

			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), ()=>{
				Application.LoadLevel("LoginScene");
			});
			
		}else{
			StartCoroutine(uiInfo.WaitAnimationCheckInLogin(result.text));
		}
		
		uiInfo.DeactiveLoadingScreen();
	}

	// Get Notice
	public void Callback_GetNotice(Result result){
		
		uiInfo.DeactiveLoadingScreen();
		
		if(result.error != null){
			
			Debug.Log(result.error);
			
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), ()=>{
				Application.LoadLevel("LoginScene");
			});
			
		}else{
			
			Debug.Log("Notice" + result.text);

			// Destroys the buttons of the previous list before clearing it, so repeated refreshes
			// do not stack duplicates in the grid.
			for(int i=0;i<noticeDataList.Count;i++){
				Destroy(noticeDataList[i].obj);
			}
			noticeDataList.Clear();
			
			// Each '|'-separated segment is one notice JSON with ID, ImageURL, Title, Description
			// and FeedURL keys.
			string[] value = result.text.Split('|');
			
			for(int i=0;i<value.Length;i++){
				
				var dict = Json.Deserialize(value[i]) as Dictionary<string, object>;
				
				NoticeData data = new NoticeData();
				
				data.id = dict["ID"].ToString();
				data.imgUrl = dict["ImageURL"].ToString();
				data.title = dict["Title"].ToString();
				data.description = dict["Description"].ToString();
				data.url = dict["FeedURL"].ToString();


				GameObject objNotice = Instantiate(uiInfo.noticeObjectPref, uiInfo.gridNoticeInbox.position, uiInfo.gridNoticeInbox.rotation) as GameObject;
				objNotice.transform.SetParent(uiInfo.gridNoticeInbox);
				// SetParent keeps world scale by default, so the local scale is reset to 1 to
				// match the grid.
				objNotice.transform.localScale = new Vector3(1,1,1);
				NoticeButton noticeButton = objNotice.GetComponent<NoticeButton>();
				noticeButton.id = data.id;
				noticeButton.title.text = data.title;
				data.obj = objNotice;

				noticeDataList.Add(data);
			}

			// The first notice is shown in the detail area straight away; an empty list leaves the
			// detail area unchanged.
			if(noticeDataList.Count > 0){
				ShowNoticeWithID(noticeDataList[0].id);
			}

			Debug.Log("Is Tutorial Mode = :" + PlayerPrefs.GetInt("mainMode", 0));


			// When the PlayerPrefs value mainMode is 3, the notices are still built but the window
			// is not opened.
			if(PlayerPrefs.GetInt("mainMode", 0) != 3){

				uiInfo.rootWindowNotice.SetActive(true);
				
				uiInfo.rootWindowNoticeAnim.GetComponents<UITweener>()[0].ResetToBeginning();
				uiInfo.rootWindowNoticeAnim.GetComponents<UITweener>()[0].PlayForward();
			}

			uiInfo.DeactiveLoadingScreen();
			
		}
	}

	// Friend request result
	private void Callback_Friend(Result result){

		if(result.error != null){

			Debug.Log(result.error);

			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), ()=>{
				Application.LoadLevel("LoginScene");
			});
			
		}else{

			Debug.Log(result.text);

			// The text is "status:action". "Success:Request" and "Success:Accept" show their own
			// messages, "Success:Cancel" shows none, and "Fail" shows the add-friend failure
			// message.
			string[] value = result.text.Split(':');

			if(value[0] == "Success"){
				if(value[1] == "Request"){
					// Add Friend Success
					MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("AddFriend-Success"), ()=>{
							
					});
				}else if(value[1] == "Accept"){
					// Accept Friend Success
					MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("AcceptFriendSuccess"), ()=>{
							
					});
				}else if(value[1] == "Cancel"){
					
				}

			}else if(value[0] == "Fail"){
				MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("AddFriend-Fail"), ()=>{
						
				});
			}



			// The friend window data is reloaded after any non-error reply, whatever its status.
			GetDataWindowFriend();
		}
	}

	/// <summary>
	/// Linear search for the first notice with the given id; an unknown id changes nothing. The
	/// image loads in a coroutine, so the text appears before the picture.
	/// </summary>
	public void ShowNoticeWithID(string id){

		for(int i=0;i<noticeDataList.Count;i++){
			if(noticeDataList[i].id == id){

				uiInfo.titleNoticeDescription.text = noticeDataList[i].title;
				uiInfo.textNoticeDescription.text = noticeDataList[i].description;
				
				btnLockNotice.url = noticeDataList[i].url;
				StartCoroutine(IEGetImgNotice(noticeDataList[i].imgUrl));
				

				break;
			}
		}


		

	}

	IEnumerator IEGetImgNotice(string url){
		WWW www = new WWW(url);     
		yield return www;   
		
		// On success the whole texture becomes a sprite with a centered pivot; on error the
		// previous image stays.
		if(www.error == null){
			Rect rect=new Rect(0,0,www.texture.width,www.texture.height);
			Vector2 pivot=new Vector2(0.5f,0.5f);
			
			uiInfo.imageNoticeUrl.sprite = Sprite.Create(www.texture,rect,pivot);
		}
	}

	/// <summary>
	/// Waits for the named request through CallWWWManager, which routes its Result to
	/// Callback_GetDataWorldRankReward.
	/// </summary>
	private IEnumerator WaitGetDataWorldRankReward(){
		yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("GetDataWorldRankReward", Callback_GetDataWorldRankReward, null, false, string.Empty));
	}

	public void Callback_GetDataWorldRankReward(Result result){

		if(result.error != null){
			
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), ()=>{
				Application.LoadLevel("LoginScene");
			});
		}else{
			Debug.Log(result.text);

			// The reply is '#'-separated: a status, a time value for the countdown, and then
			// '|'-separated reward JSON entries with Reward and Amount keys.
			string[] value = result.text.Split('#');
			
			if(value[0] == "Success"){

				// The countdown coroutine starts only when uiInfo is not already counting, so
				// repeated replies do not run two countdowns or reset the running time.
				if(!uiInfo.isCountWorldRankReward){
					uiInfo.timeWorldRankReward = int.Parse(value[1]);
					StartCoroutine(uiInfo.IECountWorldRankReward());
				}

				string[] value2 = value[2].Split('|');

				// Reward i fills worldRankList[i], so the list needs at least as many rows as
				// there are entries; each Reward ID is resolved through GetGemData to the data
				// whose uiid names the sprite.
				for(int i=0;i<value2.Length;i++){
					Debug.Log(value2[i]);
					var dict = Json.Deserialize(value2[i]) as Dictionary<string, object>;
					Debug.Log(dict["Reward"].ToString());
					DataObject data = Data.Instance.GetGemData(dict["Reward"].ToString());

					uiInfo.worldRankList[i].imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(data.uiid);
					
					uiInfo.worldRankList[i].textAmount.text = dict["Amount"].ToString() + " EA";
				}
			}
			
		}		
		
	}

	/// <summary>
	/// Both currency entry points reload all info data rather than changing an amount locally.
	/// </summary>
	public void AddGold(){
		RefreshInfoDataAll();
	}
	public void AddGem(){
		RefreshInfoDataAll();
	}
}
