/*
 * Handles three server replies for the info screen as InfoManager callbacks.
 * Callback_GetDataPlayer parses a '|'-separated player record, whose first field is JSON, into
 * myPlayer. It pushes that record into the uiInfo panels (single and Multiplay copies), the
 * level-up reward window and the ShopManager slot grids. Callback_GetWorldRank parses
 * '#'-separated rank data into rank rows, playerDataList and the paging cursors, then, when
 * Facebook is logged in, requests the friend list, whose reply goes to Callback_GetFriends. That
 * callback joins the friend IDs into one comma list for GetDataPlayerByIDs. Every error branch
 * shows a dialog whose confirm action loads LoginScene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using MiniJSON;

using Facebook.Unity;

public partial class InfoManager : MonoBehaviour {

	/// <summary>
	/// Fills myPlayer and the info UI from the reply. By position in the '|'-split text: 0 is the
	/// JSON player record, 2 next-level exp, 3 to 5 item slot lock entries, 6 and 7 card IDs, 8 to
	/// 13 hero, dice, pet and three item levels, 14 to 16 equipped item IDs, 17 optional level-up
	/// JSON. Indexes up to 17 are read, so the reply needs at least 18 fields or an
	/// IndexOutOfRangeException ends the method partway.
	/// </summary>
	public void Callback_GetDataPlayer(Result result)
	{
		// The loading screen is closed first so either the error dialog or the filled screen is
		// visible.
		uiInfo.DeactiveLoadingScreen();
	
		if (result.error != null) {
			Debug.Log (result.error);
			debug += result.error + "\n";
			// On failure nothing is parsed; confirming the dialog loads LoginScene.
			MessageDialog.instance.ShowMessageDialog (LanguageSystem.Instance.GetMessage ("Error"), () => 
				{
					Application.LoadLevel ("LoginScene");
				}, true, false);
		} else {
			// The raw reply is appended to the debug string before parsing, so it stays recorded
			// even if parsing throws.
			debug += result.text + "\n";
			Debug.Log (result.text);
			// Only field 0 is JSON; the other fields are plain strings read by position below.
			string[] dataNoCalGet = result.text.Split ('|');
			var dict = Json.Deserialize (dataNoCalGet [0]) as Dictionary<string, object>;
			Debug.Log ("Player Data :: " + result.text);

			// An existing myPlayer is updated in place, so references held elsewhere see the new
			// values.
			if (myPlayer == null) {
				myPlayer = new PlayerData ();
			}

			myPlayer.userID = dict ["UserID"].ToString ();
			myPlayer.heroID = dict ["HeroID"].ToString ();
			myPlayer.typeID = dict ["TypeID"].ToString ();
			myPlayer.petID = dict ["PetID"].ToString ();
			myPlayer.diceID = dict ["DiceID"].ToString ();
			// Card IDs come from split fields 6 and 7, while the unique slot values come from the
			// JSON keys CardID_1 and CardID_2.
			myPlayer.cardID_1 = dataNoCalGet [6];
			myPlayer.cardID_2 = dataNoCalGet [7];
			myPlayer.cardUniqueSlot_1 = dict["CardID_1"].ToString();
			myPlayer.cardUniqueSlot_2 = dict["CardID_2"].ToString();

			// An empty level field leaves the previous value; a non-numeric one makes int.Parse
			// throw.
			if (dataNoCalGet[8] != "") {
				myPlayer.heroLevel = int.Parse (dataNoCalGet [8]);
			}

			if (dataNoCalGet[9] != "") {
				myPlayer.diceLevel = int.Parse (dataNoCalGet [9]); 
			}

			if (dataNoCalGet[10] != "") {
				myPlayer.petLevel = int.Parse (dataNoCalGet [10]);
			}
			if (dataNoCalGet[11] != "") {
				myPlayer.item_1_Level = int.Parse (dataNoCalGet [11]);
			}

			if (dataNoCalGet[12] != "") {
				myPlayer.item_2_Level = int.Parse (dataNoCalGet [12]);
			}

			if (dataNoCalGet[13] != "") {
				myPlayer.item_3_Level = int.Parse (dataNoCalGet [13]); 
			}

			if (dataNoCalGet[14] != "") {
				myPlayer.itemID_1 = dataNoCalGet [14];
			}

			if (dataNoCalGet[15] != "") {
				myPlayer.itemID_2 = dataNoCalGet [15]; 
			}

			if (dataNoCalGet[16] != "") {
				myPlayer.itemID_3 = dataNoCalGet [16];
			}

			myPlayer.facebookID = dict ["FacebookID"].ToString ();
			myPlayer.playerName = dict ["PlayerName"].ToString ();
			myPlayer.referID = dict ["ReferID"].ToString ();

			// These JSON keys must exist and hold integer text; a missing key or bad number throws
			// and stops the refresh at this point.
			myPlayer.level = int.Parse (dict ["LV"].ToString ());
			myPlayer.scorePoint = int.Parse (dict ["ScorePoint"].ToString ());
			myPlayer.exp = int.Parse (dict ["Exp"].ToString ());
			// expNext keeps its previous value when field 2 is empty.
			if (dataNoCalGet [2] != "") {
				myPlayer.expNext = int.Parse (dataNoCalGet [2]); //Exp Next
			}
			myPlayer.gold = int.Parse (dict ["Gold"].ToString ());
			myPlayer.gem = int.Parse (dict ["Gem"].ToString ());
			myPlayer.meat = int.Parse (dict ["Meat"].ToString ());
			myPlayer.friendPoint = int.Parse (dict ["FriendPoint"].ToString ());

			// The gift box label is set here on its own; SetInfoPlayer below fills the rest of the
			// header.
			uiInfo.griftboxFriendPoint.text = myPlayer.friendPoint.ToString ();

			// myRankObject is attached so the player's own rank row travels with the player
			// record.
			myPlayer.rankObject = myRankObject;

			myPlayer.existReward = dict ["ExistReward"].ToString ();

			// Cubic is the one optional numeric key; when absent the count is reset to 0 rather
			// than kept.
			if (dict.ContainsKey ("Cubic")) {
				myPlayer.cubic = int.Parse (dict ["Cubic"].ToString ());
			} else {
				myPlayer.cubic = 0;
			}

			// The header is pushed only after all numbers above are parsed, so a parse failure
			// leaves the old header shown.
			uiInfo.SetInfoPlayer (
				myPlayer.level,
				myPlayer.gold,
				myPlayer.gem,
				myPlayer.meat,
				myPlayer.friendPoint,
				myPlayer.exp,
				myPlayer.expNext,
				myPlayer.cubic
			);

			// An empty HeroID skips building the hero model, leaving whatever hero display already
			// existed.
			if (dict ["HeroID"].ToString () != string.Empty && dict ["HeroID"].ToString () != null) {
				debug += "Create Hero : " + dict ["HeroID"].ToString () + "\n";
				uiInfo.CreateHeroDisplay (dict ["HeroID"].ToString ());
				debug += "Create Hero : Success\n";
			}

			// With no pet, the pet models on both views are destroyed so a previously equipped pet
			// does not stay on screen.
			if (dict ["PetID"].ToString () != string.Empty && dict ["PetID"].ToString () != null) {
				uiInfo.CreatePetDisplay (dict ["PetID"].ToString ());
			} else {
				Destroy (uiInfo.viewHeroPet.modelPet);
				Destroy (uiInfo.viewHeroPetMulti.modelPet);
			}

			// These lookups may return null; the badge code below checks for that before reading
			// rank.
			DataObject diceDataObject = Data.Instance.GetDiceData (dict ["DiceID"].ToString ());
			DataObject petDataObject = Data.Instance.GetPetData (dict ["PetID"].ToString ());
			DataObject heroDataObject = Data.Instance.GetHeroData (dict ["HeroID"].ToString ());

			// Sprite names drop the first four characters of the ID; a DiceID of "Dice7" would
			// load "DiceUIIN7". The multiplayer image reuses the same sprite.
			uiInfo.diceDisplay.sprite = LoadingAssetBundle.Instance.LoadSpriteABs ("DiceUIIN" + dict ["DiceID"].ToString ().Substring (4));
			uiInfo.diceDisplayMultiplay.sprite = uiInfo.diceDisplay.sprite;

			// Item slot sprites follow the same rule with prefix "ItemUI"; an empty ID clears the
			// sprite, which the level label checks further down depend on.
			if (dataNoCalGet [14].Length > 0) {
				uiInfo.itemSlot_1_Display.sprite = LoadingAssetBundle.Instance.LoadSpriteABs ("ItemUI" + dataNoCalGet [14].Substring (4));
			} else {
				uiInfo.itemSlot_1_Display.sprite = null;
			}

			if (dataNoCalGet [15].Length > 0) {
				uiInfo.itemSlot_2_Display.sprite = LoadingAssetBundle.Instance.LoadSpriteABs ("ItemUI" + dataNoCalGet [15].Substring (4));
			} else {
				uiInfo.itemSlot_2_Display.sprite = null;
			}

			if (dataNoCalGet [16].Length > 0) {
				uiInfo.itemSlot_3_Display.sprite = LoadingAssetBundle.Instance.LoadSpriteABs ("ItemUI" + dataNoCalGet [16].Substring (4));
			} else {
				uiInfo.itemSlot_3_Display.sprite = null;
			}

			// The multiplayer item images are filled by the same rule from the same fields 14 to
			// 16.
			if (dataNoCalGet [14].Length > 0) {
				uiInfo.itemSlot_1_DisplayMultiplay.sprite = LoadingAssetBundle.Instance.LoadSpriteABs ("ItemUI" + dataNoCalGet [14].Substring (4));
			} else {
				uiInfo.itemSlot_1_DisplayMultiplay.sprite = null;
			}

			if (dataNoCalGet [15].Length > 0) {
				uiInfo.itemSlot_2_DisplayMultiplay.sprite = LoadingAssetBundle.Instance.LoadSpriteABs ("ItemUI" + dataNoCalGet [15].Substring (4));
			} else {
				uiInfo.itemSlot_2_DisplayMultiplay.sprite = null;
			}

			if (dataNoCalGet [16].Length > 0) {
				uiInfo.itemSlot_3_DisplayMultiplay.sprite = LoadingAssetBundle.Instance.LoadSpriteABs ("ItemUI" + dataNoCalGet [16].Substring (4));
			} else {
				uiInfo.itemSlot_3_DisplayMultiplay.sprite = null;
			}


			// Every badge in each item slot is hidden, then badge 4 is shown as the default. The
			// loop bound comes from slot 1's array, so the other five arrays must be at least as
			// long, and each needs an index 4.
			for (int i = 0; i < uiInfo.itemSlot_1_RankDisplay.Length; i++) {
				uiInfo.itemSlot_1_RankDisplay [i].SetActive (false);
				uiInfo.itemSlot_2_RankDisplay [i].SetActive (false);
				uiInfo.itemSlot_3_RankDisplay [i].SetActive (false);

				uiInfo.itemSlot_1_RankDisplayMultiplay [i].SetActive (false);
				uiInfo.itemSlot_2_RankDisplayMultiplay [i].SetActive (false);
				uiInfo.itemSlot_3_RankDisplayMultiplay [i].SetActive (false);
			}

			uiInfo.itemSlot_1_RankDisplay [4].SetActive (true);
			uiInfo.itemSlot_2_RankDisplay [4].SetActive (true);
			uiInfo.itemSlot_3_RankDisplay [4].SetActive (true);

			uiInfo.itemSlot_1_RankDisplayMultiplay [4].SetActive (true);
			uiInfo.itemSlot_2_RankDisplayMultiplay [4].SetActive (true);
			uiInfo.itemSlot_3_RankDisplayMultiplay [4].SetActive (true);

			// Rank C, R, E or U swaps badge 4 for badge 0, 1, 2 or 3 in both views; any other
			// rank, or an empty slot, keeps badge 4.
			if (dataNoCalGet [14].Length > 0) {
				DataObject item1DataObject = Data.Instance.GetItemData (dataNoCalGet [14]);
				if (item1DataObject.rank == "C") {
					uiInfo.itemSlot_1_RankDisplay [4].SetActive (false);
					uiInfo.itemSlot_1_RankDisplayMultiplay [4].SetActive (false);
					uiInfo.itemSlot_1_RankDisplay [0].SetActive (true);
					uiInfo.itemSlot_1_RankDisplayMultiplay [0].SetActive (true);
				} else if (item1DataObject.rank == "R") {
					uiInfo.itemSlot_1_RankDisplay [4].SetActive (false);
					uiInfo.itemSlot_1_RankDisplayMultiplay [4].SetActive (false);
					uiInfo.itemSlot_1_RankDisplay [1].SetActive (true);
					uiInfo.itemSlot_1_RankDisplayMultiplay [1].SetActive (true);
				} else if (item1DataObject.rank == "E") {
					uiInfo.itemSlot_1_RankDisplay [4].SetActive (false);
					uiInfo.itemSlot_1_RankDisplayMultiplay [4].SetActive (false);
					uiInfo.itemSlot_1_RankDisplay [2].SetActive (true);
					uiInfo.itemSlot_1_RankDisplayMultiplay [2].SetActive (true);
				} else if (item1DataObject.rank == "U") {
					uiInfo.itemSlot_1_RankDisplay [4].SetActive (false);
					uiInfo.itemSlot_1_RankDisplayMultiplay [4].SetActive (false);
					uiInfo.itemSlot_1_RankDisplay [3].SetActive (true);
					uiInfo.itemSlot_1_RankDisplayMultiplay [3].SetActive (true);
				}
			}

			// Same rank-to-badge mapping for item slot 2.
			if (dataNoCalGet [15].Length > 0) {
				DataObject item2DataObject = Data.Instance.GetItemData (dataNoCalGet [15]);
				if (item2DataObject.rank == "C") {
					uiInfo.itemSlot_2_RankDisplay [4].SetActive (false);
					uiInfo.itemSlot_2_RankDisplayMultiplay [4].SetActive (false);
					uiInfo.itemSlot_2_RankDisplay [0].SetActive (true);
					uiInfo.itemSlot_2_RankDisplayMultiplay [0].SetActive (true);
				} else if (item2DataObject.rank == "R") {
					uiInfo.itemSlot_2_RankDisplay [4].SetActive (false);
					uiInfo.itemSlot_2_RankDisplayMultiplay [4].SetActive (false);
					uiInfo.itemSlot_2_RankDisplay [1].SetActive (true);
					uiInfo.itemSlot_2_RankDisplayMultiplay [1].SetActive (true);
				} else if (item2DataObject.rank == "E") {
					uiInfo.itemSlot_2_RankDisplay [4].SetActive (false);
					uiInfo.itemSlot_2_RankDisplayMultiplay [4].SetActive (false);
					uiInfo.itemSlot_2_RankDisplay [2].SetActive (true);
					uiInfo.itemSlot_2_RankDisplayMultiplay [2].SetActive (true);
				} else if (item2DataObject.rank == "U") {
					uiInfo.itemSlot_2_RankDisplay [4].SetActive (false);
					uiInfo.itemSlot_2_RankDisplayMultiplay [4].SetActive (false);
					uiInfo.itemSlot_2_RankDisplay [3].SetActive (true);
					uiInfo.itemSlot_2_RankDisplayMultiplay [3].SetActive (true);
				}
			}

			// Same rank-to-badge mapping for item slot 3.
			if (dataNoCalGet [16].Length > 0) {
				DataObject item3DataObject = Data.Instance.GetItemData (dataNoCalGet [16]);
				if (item3DataObject.rank == "C") {
					uiInfo.itemSlot_3_RankDisplay [4].SetActive (false);
					uiInfo.itemSlot_3_RankDisplayMultiplay [4].SetActive (false);
					uiInfo.itemSlot_3_RankDisplay [0].SetActive (true);
					uiInfo.itemSlot_3_RankDisplayMultiplay [0].SetActive (true);
				} else if (item3DataObject.rank == "R") {
					uiInfo.itemSlot_3_RankDisplay [4].SetActive (false);
					uiInfo.itemSlot_3_RankDisplayMultiplay [4].SetActive (false);
					uiInfo.itemSlot_3_RankDisplay [1].SetActive (true);
					uiInfo.itemSlot_3_RankDisplayMultiplay [1].SetActive (true);
				} else if (item3DataObject.rank == "E") {
					uiInfo.itemSlot_3_RankDisplay [4].SetActive (false);
					uiInfo.itemSlot_3_RankDisplayMultiplay [4].SetActive (false);
					uiInfo.itemSlot_3_RankDisplay [2].SetActive (true);
					uiInfo.itemSlot_3_RankDisplayMultiplay [2].SetActive (true);
				} else if (item3DataObject.rank == "U") {
					uiInfo.itemSlot_3_RankDisplay [4].SetActive (false);
					uiInfo.itemSlot_3_RankDisplayMultiplay [4].SetActive (false);
					uiInfo.itemSlot_3_RankDisplay [3].SetActive (true);
					uiInfo.itemSlot_3_RankDisplayMultiplay [3].SetActive (true);
				}
			}
				
			// The label shows "LV n" below 11 and "Max" from 11 up; field 11 = "7" gives "LV 7",
			// "11" gives "Max". A cleared sprite or level "0" blanks the label.
			if (uiInfo.itemSlot_1_Display.sprite != null && dataNoCalGet [11] != "0") {
				if (int.Parse (dataNoCalGet [11]) < 11) {
					uiInfo.itemSlot_1_UpgradeDisplay.text = "LV " + dataNoCalGet [11];
				} else {
					uiInfo.itemSlot_1_UpgradeDisplay.text = "Max";
				}
			} else {
				uiInfo.itemSlot_1_UpgradeDisplay.text = "";
			}

			if (uiInfo.itemSlot_2_Display.sprite != null && dataNoCalGet [12] != "0") {
				if (int.Parse (dataNoCalGet [12]) < 11) {
					uiInfo.itemSlot_2_UpgradeDisplay.text = "LV " + dataNoCalGet [12];
				} else {
					uiInfo.itemSlot_2_UpgradeDisplay.text = "Max";
				}
			} else {
				uiInfo.itemSlot_2_UpgradeDisplay.text = "";
			}

			if (uiInfo.itemSlot_3_Display.sprite != null && dataNoCalGet [13] != "0") {
				if (int.Parse (dataNoCalGet [13]) < 11) {
					uiInfo.itemSlot_3_UpgradeDisplay.text = "LV " + dataNoCalGet [13];
				} else {
					uiInfo.itemSlot_3_UpgradeDisplay.text = "Max";
				}
			} else {
				uiInfo.itemSlot_3_UpgradeDisplay.text = "";
			}


			// The multiplayer labels repeat the same rule, tested against the multiplayer sprites.
			if (uiInfo.itemSlot_1_DisplayMultiplay.sprite != null && dataNoCalGet [11] != "0") {
				if (int.Parse (dataNoCalGet [11]) < 11) {
					uiInfo.itemSlot_1_UpgradeDisplayMultiplay.text = "LV " + dataNoCalGet [11];
				} else {
					uiInfo.itemSlot_1_UpgradeDisplayMultiplay.text = "Max";
				}
			} else {
				uiInfo.itemSlot_1_UpgradeDisplayMultiplay.text = "";
			}

			if (uiInfo.itemSlot_2_DisplayMultiplay.sprite != null && dataNoCalGet [12] != "0") {
				if (int.Parse (dataNoCalGet [12]) < 11) {
					uiInfo.itemSlot_2_UpgradeDisplayMultiplay.text = "LV " + dataNoCalGet [12];
				} else {
					uiInfo.itemSlot_2_UpgradeDisplayMultiplay.text = "Max";
				}
			} else {
				uiInfo.itemSlot_2_UpgradeDisplayMultiplay.text = "";
			}

			if (uiInfo.itemSlot_3_DisplayMultiplay.sprite != null && dataNoCalGet [13] != "0") {
				if (int.Parse (dataNoCalGet [13]) < 11) {
					uiInfo.itemSlot_3_UpgradeDisplayMultiplay.text = "LV " + dataNoCalGet [13];
				} else {
					uiInfo.itemSlot_3_UpgradeDisplayMultiplay.text = "Max";
				}
			} else {
				uiInfo.itemSlot_3_UpgradeDisplayMultiplay.text = "";
			}

			// Hero, pet and dice badges all start hidden and, unlike item slots, get no default,
			// so an unknown rank or a null data object leaves none shown.
			for (int i = 0; i < uiInfo.rankHeroDisplay.Length; i++) {
				uiInfo.rankHeroDisplay [i].SetActive (false);
				uiInfo.rankPetDisplay [i].SetActive (false);
				uiInfo.rankDiceDisplay [i].SetActive (false);

				uiInfo.rankHeroDisplayMultiplay [i].SetActive (false);
				uiInfo.rankPetDisplayMultiplay [i].SetActive (false);
				uiInfo.rankDiceDisplayMultiplay [i].SetActive (false);
			}

			// C, R, E and U map to badge indexes 0 to 3, set in both views.
			if (heroDataObject != null) {
				if (heroDataObject.rank == "C") {
					uiInfo.rankHeroDisplay [0].SetActive (true);
					uiInfo.rankHeroDisplayMultiplay [0].SetActive (true);
				} else if (heroDataObject.rank == "R") {
					uiInfo.rankHeroDisplay [1].SetActive (true);
					uiInfo.rankHeroDisplayMultiplay [1].SetActive (true);
				} else if (heroDataObject.rank == "E") {
					uiInfo.rankHeroDisplay [2].SetActive (true);
					uiInfo.rankHeroDisplayMultiplay [2].SetActive (true);
				} else if (heroDataObject.rank == "U") {
					uiInfo.rankHeroDisplay [3].SetActive (true);
					uiInfo.rankHeroDisplayMultiplay [3].SetActive (true);
				}
			}

			if (diceDataObject != null) {
				if (diceDataObject.rank == "C") {
					uiInfo.rankDiceDisplay [0].SetActive (true);
					uiInfo.rankDiceDisplayMultiplay [0].SetActive (true);
				} else if (diceDataObject.rank == "R") {
					uiInfo.rankDiceDisplay [1].SetActive (true);
					uiInfo.rankDiceDisplayMultiplay [1].SetActive (true);
				} else if (diceDataObject.rank == "E") {
					uiInfo.rankDiceDisplay [2].SetActive (true);
					uiInfo.rankDiceDisplayMultiplay [2].SetActive (true);
				} else if (diceDataObject.rank == "U") {
					uiInfo.rankDiceDisplay [3].SetActive (true);
					uiInfo.rankDiceDisplayMultiplay [3].SetActive (true);
				}
			}

			if (petDataObject != null) {
				if (petDataObject.rank == "C") {
					uiInfo.rankPetDisplay [0].SetActive (true);
					uiInfo.rankPetDisplayMultiplay [0].SetActive (true);
				} else if (petDataObject.rank == "R") {
					uiInfo.rankPetDisplay [1].SetActive (true);
					uiInfo.rankPetDisplayMultiplay [1].SetActive (true);
				} else if (petDataObject.rank == "E") {
					uiInfo.rankPetDisplay [2].SetActive (true);
					uiInfo.rankPetDisplayMultiplay [2].SetActive (true);
				} else if (petDataObject.rank == "U") {
					uiInfo.rankPetDisplay [3].SetActive (true);
					uiInfo.rankPetDisplayMultiplay [3].SetActive (true);
				}
			}

			uiInfo.textAmountInvite.text = dict ["InviteAmount"].ToString ();

			// A non-empty RoomProcess offers a reconnect; confirming stores the room name, calls
			// ConnectToServer(true) and hides the play button.
			if (dict ["RoomProcess"].ToString () != string.Empty) {
				uiInfo.ActiveLoadingScreen (false, false);
				MessageDialog.instance.ShowMessageDialog (LanguageSystem.Instance.GetMessage ("HaveReconnect"), () => {
					RoomMatching.instance.roomReconnectName = dict ["RoomProcess"].ToString ();
					RoomMatching.instance.ConnectToServer (true);

					uiInfo.buttonPlay.SetActive (false);
					uiInfo.ActiveLoadingScreen (false, false);
				}, true, false);
			}

			//reset leve reward
			for (int i = 0; i < uiInfo.windowLvUpRewardList.Count; i++) {
				// Reward icons from an earlier call are destroyed and the list cleared, so each
				// refresh rebuilds the window instead of adding to it.
				Destroy (uiInfo.windowLvUpRewardList [i]);
			}
			uiInfo.windowLvUpRewardList.Clear ();

			// Field 17 holds JSON with Level and Reward; an empty field sets isLevelUpWindow to
			// false and skips the window.
			if (dataNoCalGet [17] != string.Empty) {
				Debug.Log ("@@@@@@@@@ Window Level UP : " + dataNoCalGet [17]);

				isLevelUpWindow = true;
				//Set level reward
				var dictLvUp = Json.Deserialize (dataNoCalGet [17]) as Dictionary<string, object>;
				uiInfo.windowLvUpLevelText.text = dictLvUp ["Level"].ToString ();

				// Reward is a comma list of type:amount pairs such as "Gold1:500,Gem1:20", split
				// into entries and then into ID and amount.
				string[] getRewardForWindowLvUp = dictLvUp ["Reward"].ToString ().Split (',');

				for (int i = 0; i < getRewardForWindowLvUp.Length; i++) {
					string[] splitTypeIDAmount = getRewardForWindowLvUp [i].Split (':');
					DataObject typeIDObj = null;

					// The ID prefix picks the data table, tested in order Hero, Pet, Dice, Item,
					// Card, Gold, Gem, Deck, Tresure. For "Gold1:500" the Gold branch runs and
					// "500" becomes the icon label; an ID matching none only logs and adds no
					// icon.
					if (splitTypeIDAmount [0].Substring (0, 4) == "Hero") {
						typeIDObj = Data.Instance.GetHeroData (splitTypeIDAmount [0]);
					} else if (splitTypeIDAmount [0].Substring (0, 3) == "Pet") {
						typeIDObj = Data.Instance.GetPetData (splitTypeIDAmount [0]);
					} else if (splitTypeIDAmount [0].Substring (0, 4) == "Dice") {
						typeIDObj = Data.Instance.GetDiceData (splitTypeIDAmount [0]);
					} else if (splitTypeIDAmount [0].Substring (0, 4) == "Item") {
						typeIDObj = Data.Instance.GetItemData (splitTypeIDAmount [0]);
					} else if (splitTypeIDAmount [0].Substring (0, 4) == "Card") {
						typeIDObj = Data.Instance.GetCardData (splitTypeIDAmount [0]);
					} else if (splitTypeIDAmount [0].Substring (0, 4) == "Gold") {
						typeIDObj = Data.Instance.GetGoldData (splitTypeIDAmount [0]);
					} else if (splitTypeIDAmount [0].Substring (0, 3) == "Gem") {
						typeIDObj = Data.Instance.GetGemData (splitTypeIDAmount [0]);
					} else if (splitTypeIDAmount [0].Substring (0, 4) == "Deck") {
						typeIDObj = Data.Instance.GetDeckData (splitTypeIDAmount [0]);
					} else if (splitTypeIDAmount [0].Substring (0, 7) == "Tresure") {
						typeIDObj = Data.Instance.GetTresureData (splitTypeIDAmount [0]);
					} else {
						Debug.Log ("Cannot Split Type ID ");
					}

					// Only resolved rewards get an icon, and each one is tracked in
					// windowLvUpRewardList for the next cleanup.
					if (typeIDObj != null) {
						Sprite spriteReward = LoadingAssetBundle.Instance.LoadSpriteABs (typeIDObj.uiid);
						GameObject objLvUp = Instantiate (uiInfo.windowLvUpRewardObj, uiInfo.gridWindowLvUpItemReward) as GameObject;
						objLvUp.transform.localScale = Vector3.one;
						objLvUp.GetComponent<Image> ().sprite = spriteReward;
						objLvUp.transform.GetChild (0).GetComponent<Text> ().text = splitTypeIDAmount [1];

						uiInfo.windowLvUpRewardList.Add (objLvUp);
					}

				}

				// The level-up event coroutine starts only after the window content is built.
				StartCoroutine (EventLevelUp ());

			} else {
				isLevelUpWindow = false;
			}

			// Slot objects are built only while the lists are empty, so later refreshes keep the
			// existing slots even if the server counts change. The item and craft grids both take
			// their count from InventoryItemSlot.
			if (ShopManager.instance.itemInventorySlotObject.Count <= 0) {
				for (int i = 0; i < int.Parse (dict ["InventoryItemSlot"].ToString ()); i++) {
					GameObject itemSlotShopUI = Instantiate (ShopManager.instance.uiShop.slotItemObjectPref, Vector3.zero, Quaternion.identity) as GameObject;
					// Assigning transform.parent keeps the world transform, so local scale is
					// reset to one afterwards.
					itemSlotShopUI.transform.parent = ShopManager.instance.uiShop.gridLayoutItemShop;
					itemSlotShopUI.transform.localScale = new Vector3 (1, 1, 1);

					ShopManager.instance.itemInventorySlotObject.Add (itemSlotShopUI);
				}
			}

			if (ShopManager.instance.itemInventoryCraftObject.Count <= 0) {
				for (int i = 0; i < int.Parse (dict ["InventoryItemSlot"].ToString ()); i++) {
					GameObject itemSlotShopUI = Instantiate (ShopManager.instance.uiShop.slotItemObjectPref, Vector3.zero, Quaternion.identity) as GameObject;
					itemSlotShopUI.transform.parent = ShopManager.instance.uiShop.gridWindowCraftItem;
					itemSlotShopUI.transform.localScale = Vector3.one;

					ShopManager.instance.itemInventoryCraftObject.Add (itemSlotShopUI);
				}
			}

			if (ShopManager.instance.cardInventorySlotObject.Count <= 0) {
				for (int i = 0; i < int.Parse (dict ["InventoryCardSlot"].ToString ()); i++) {
					GameObject itemSlotShopUI = Instantiate (ShopManager.instance.uiShop.slotCardObjectPref, Vector3.zero, Quaternion.identity) as GameObject;
					itemSlotShopUI.transform.parent = ShopManager.instance.uiShop.gridLayoutCardShop;
					itemSlotShopUI.transform.localScale = new Vector3 (1, 1, 1);

					ShopManager.instance.cardInventorySlotObject.Add (itemSlotShopUI);
				}
			}

			// Fields 3 to 5 are "state,level" pairs; a state of "Lock" shows that equip slot's
			// lock overlay and the second part becomes its level text, so each field needs a
			// comma.
			string[] SlotLv1 = dataNoCalGet [3].Split (',');
			string[] SlotLv2 = dataNoCalGet [4].Split (',');
			string[] SlotLv3 = dataNoCalGet [5].Split (',');

			if (SlotLv1[0] == "Lock") {
				ShopManager.instance.uiShop.itemSlotPlayer [0].rootLockItemSlot.SetActive (true);
			} else {
				ShopManager.instance.uiShop.itemSlotPlayer [0].rootLockItemSlot.SetActive (false);
			}

			if (SlotLv2[0] == "Lock") {
				ShopManager.instance.uiShop.itemSlotPlayer [1].rootLockItemSlot.SetActive (true);
			} else {
				ShopManager.instance.uiShop.itemSlotPlayer [1].rootLockItemSlot.SetActive (false);
			}

			if (SlotLv3[0] == "Lock") {
				ShopManager.instance.uiShop.itemSlotPlayer [2].rootLockItemSlot.SetActive (true);
			} else {
				ShopManager.instance.uiShop.itemSlotPlayer [2].rootLockItemSlot.SetActive (false);
			}

			ShopManager.instance.uiShop.itemSlotPlayer [0].textLockLevel.text = SlotLv1 [1];
			ShopManager.instance.uiShop.itemSlotPlayer [1].textLockLevel.text = SlotLv2 [1];
			ShopManager.instance.uiShop.itemSlotPlayer [2].textLockLevel.text = SlotLv3 [1];

			// The equip arrays are replaced on every call, three item slots and two card slots,
			// and filled from the JSON keys.
			ShopManager.instance.uniqueItemInSlotEquip = new string[3];
			ShopManager.instance.uniqueCardInSlotEquip = new string[2];

			ShopManager.instance.uniqueItemInSlotEquip [0] = dict ["ItemSlot_1"].ToString ();
			ShopManager.instance.uniqueItemInSlotEquip [1] = dict ["ItemSlot_2"].ToString ();
			ShopManager.instance.uniqueItemInSlotEquip [2] = dict ["ItemSlot_3"].ToString ();

			ShopManager.instance.uniqueCardInSlotEquip [0] = dict ["CardID_1"].ToString ();
			ShopManager.instance.uniqueCardInSlotEquip [1] = dict ["CardID_2"].ToString ();

			// The unequip button for a card slot shows only when that slot holds a card ID.
			if (ShopManager.instance.uniqueCardInSlotEquip [0] != string.Empty) {
				ShopManager.instance.uiShop.btnUnEquipmentCard_1.SetActive (true);
			} else {
				ShopManager.instance.uiShop.btnUnEquipmentCard_1.SetActive (false);
			}

			if (ShopManager.instance.uniqueCardInSlotEquip [1] != string.Empty) {
				ShopManager.instance.uiShop.btnUnEquipmentCard_2.SetActive (true);
			} else {
				ShopManager.instance.uiShop.btnUnEquipmentCard_2.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Adds one page of world ranking rows. The reply is '#'-separated: part 0 holds the rows, 1
	/// the player's world rank, 2 a reward flag and 3 text appended to the reward message.
	/// </summary>
	public void Callback_GetWorldRank(Result result)
	{
		uiInfo.DeactiveLoadingScreen();
		if (result.error != null) {
			Debug.Log (result.error);
			MessageDialog.instance.ShowMessageDialog (LanguageSystem.Instance.GetMessage ("Error"), () => 
				{
					Application.LoadLevel ("LoginScene");
				}, true, false);
		} else {
			// An empty reply or the "Nothing return form www" marker skips parsing but still
			// reaches the Facebook request at the end.
			if (result.text != "Nothing return form www" && result.text.Length > 0) {
				string[] dataPlayer = result.text.Split ('#');
				string[] dataPlayerSplits = dataPlayer [0].Split ('|');
				Debug.Log ("============= Load Rank Data Object ========== : " + result.text);
				for (int i = 0; i < dataPlayerSplits.Length; i++) {
					// Each row is "json!rank"; the number after '!' is the row's rank position.
					string[] rankSplits = dataPlayerSplits [i].Split ('!');
					var dict2 = Json.Deserialize (rankSplits [0]) as Dictionary<string, object>;

					RankObject rankObj = uiInfo.CreateRankObject (
						                     int.Parse (rankSplits [1]),
						                     dict2 ["PlayerName"].ToString (),
						                     int.Parse (dict2 ["ScorePoint"].ToString ()),
						                     uiInfo.gridScrollRankWorld,
						                     typeSortRank
					                     );
					rankObj.userID = dict2 ["UserID"].ToString ();
					rankObj.fbID = dict2 ["FacebookID"].ToString ();

					// Rows are matched to the local player by PlayerName; a match updates the
					// own-rank bar and worldRank.
					if (dict2 ["PlayerName"].ToString () == myPlayer.playerName) {
						uiInfo.SetMyRankObject (int.Parse (rankSplits [1]), myPlayer.playerName, myPlayer.scorePoint);
						myPlayer.worldRank = int.Parse (rankSplits [1]);
					}

					// Each row is also copied into playerDataList, which this method only appends
					// to, so entries accumulate across pages.
					PlayerData playerData = new PlayerData ();
					playerData.userID = dict2 ["UserID"].ToString ();
					playerData.facebookID = dict2 ["FacebookID"].ToString ();
					playerData.playerName = dict2 ["PlayerName"].ToString ();
					playerData.level = int.Parse (dict2 ["LV"].ToString ());
					playerData.scorePoint = int.Parse (dict2 ["ScorePoint"].ToString ());
					playerData.exp = int.Parse (dict2 ["Exp"].ToString ());
					playerData.gold = int.Parse (dict2 ["Gold"].ToString ());
					playerData.gem = int.Parse (dict2 ["Gem"].ToString ());
					playerData.meat = int.Parse (dict2 ["Meat"].ToString ());
					playerData.friendPoint = int.Parse (dict2 ["FriendPoint"].ToString ());
					playerData.rankObject = rankObj;
					playerDataList.Add (playerData);
				}

				// The last row's rank becomes the paging cursor for the current direction; if that
				// row ends in "!30" under DESC, startGetWorldRankDown becomes 30.
				string[] indexPlayerSplit = dataPlayerSplits [dataPlayerSplits.Length - 1].Split ('!');
				if (typeSortRank == "DESC") {
					startGetWorldRankDown = int.Parse (indexPlayerSplit [1]);
				} else {
					startGetWorldRankUp = int.Parse (indexPlayerSplit [1]);
				}

				// A non-empty part 1 overrides any rank set by the name match above.
				if (dataPlayer [1] != "") {
					Debug.Log ("!@!@!@ Set WorldRank = " + dataPlayer [1]);
					myPlayer.worldRank = int.Parse (dataPlayer [1]);
				}

				if (dataPlayer [2] != "") {
					Debug.Log ("Recieve WorldRank Reward : " + dataPlayer [2]);
					// Flag "1" shows the FinishWorldRank message with part 3 appended.
					if (dataPlayer [2] == "1") {
						MessageDialog.instance.ShowMessageDialog (LanguageSystem.Instance.GetMessage ("FinishWorldRank") + dataPlayer [3], null, true, false);
					}
				}

				if (dataPlayer [3] != "") {
					Debug.Log ("Recieve WorldRank Reward Tires : " + dataPlayer [3]);
				}
					
			}
		}

		// This runs after both the success and error branches, so a logged-in Facebook session
		// always issues the friend request that ends in Callback_GetFriends.
		if (FB.IsLoggedIn == true) {
			FB.API ("me/friends", HttpMethod.GET, Callback_GetFriends);
		}
	}

	/// <summary>
	/// Turns the Graph API friends reply into a comma-joined ID list for GetDataPlayerByIDs.
	/// </summary>
	public void Callback_GetFriends(IResult result)
	{
		uiInfo.DeactiveLoadingScreen ();
		if (result.Error != null) {
			Debug.Log (result.Error);
			MessageDialog.instance.ShowMessageDialog (LanguageSystem.Instance.GetMessage ("Error"), () => 
				{
					Application.LoadLevel ("LoginScene");
				}, true, false);
		} else {
		Debug.Log (result.RawResult);

		var dict = Json.Deserialize(result.RawResult) as Dictionary<string,object>;
		// The reply's "data" entry must be a list of objects each carrying an "id".
		var dictData = dict ["data"] as List<object>;
		string fbIDs = string.Empty;

		// IDs are joined with no trailing comma; friends "111" and "222" give "111,222". With no
		// friends, the empty string is still passed on.
		for (int i = 0; i < dictData.Count; i++) {
			var dict2 = dictData [i] as Dictionary<string,object>;
			if (i == 0) {
				fbIDs += dict2 ["id"].ToString ();
			} else {
				fbIDs += "," + dict2 ["id"].ToString ();
			}
		}

		// The raw reply travels with the ID list and the "FacebookID" key name into the coroutine.
		StartCoroutine (GetDataPlayerByIDs (fbIDs, "FacebookID", result.RawResult));	
		}
	}
}
