/*
 * Handles the lobby's button presses and several of its network and Facebook callbacks. Button
 * handlers play a sound, switch UI roots on or off, replay NGUI-style tweeners, and often send a
 * server request through CallWWWManager. Each request uses a DataOption whose fieldName and
 * fieldParam lists are filled in parallel. Most handlers share one debounce: they return early
 * unless deleyButton seconds have passed since currentTimeButton, then stamp it. Windows close in
 * two steps: a button plays tweener index 1 on the window's anim object, and a separate ByTween or
 * ByAnim method deactivates the root.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using MiniJSON;

public partial class InfoManager : MonoBehaviour
{
	//********Island********
	public void CollectRewardIsland (string islandID)
	{
		// isWaitCollect blocks repeat taps: once set below, this method does nothing until the
		// flag is false again, and nothing in this method clears it.
		if (!isWaitCollect) {
			uiInfo.ActiveLoadingScreen ();
			SoundController.myInstant.playSUI ("Touch_Sound02");
			isWaitCollect = true;
			// Names and values are matched by position, so the three names here must be added in
			// the same order as the three values that follow.
			CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption ();
			dataOption.fieldName.Add ("userid");
			dataOption.fieldName.Add ("facebookid");
			dataOption.fieldName.Add ("islandid");
			// When not logged in to Facebook, facebookid is still sent, as an empty string, so
			// islandid stays in the third value slot.
			if (FB.IsLoggedIn) { 
				dataOption.fieldParam.Add (SaveDataOnDevice.GetUDID ());
				dataOption.fieldParam.Add (SaveDataOnDevice.GetFacebookID ());
			} else {
				dataOption.fieldParam.Add (SaveDataOnDevice.GetUDID ());
				dataOption.fieldParam.Add ("");
			}
			dataOption.fieldParam.Add (islandID);
			// Remembers which island was requested so the value is still available when
			// Callback_CollectIslandReward runs.
			selectIslandID = islandID;
			Debug.Log ("Island ID : " + islandID);
			Debug.Log ("UserID = " + SaveDataOnDevice.GetUDID () + " : " + SaveDataOnDevice.GetFacebookID ());
			CallWWWManager.Instance.CallWWW ("CollectIslandReward", Callback_CollectIslandReward, dataOption);
		}
	}

	//********FriendRoom********
	public void InviteToRoom (string id, string typeID, string roomName)
	{
		// Five names are paired by position with five values: the two identity values, then id as
		// idtarget, typeID and roomName.
		CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption ();
		dataOption.fieldName.Add ("id");
		dataOption.fieldName.Add ("facebookid");
		dataOption.fieldName.Add ("idtarget");
		dataOption.fieldName.Add ("typeid");
		dataOption.fieldName.Add ("roomname");
		// The same login split as in CollectRewardIsland, with an empty facebookid when not logged
		// in, keeps the value list aligned with the names.
		if (FB.IsLoggedIn) { 
			dataOption.fieldParam.Add (SaveDataOnDevice.GetUDID ());
			dataOption.fieldParam.Add (SaveDataOnDevice.GetFacebookID ());
		} else {
			dataOption.fieldParam.Add (SaveDataOnDevice.GetUDID ());
			dataOption.fieldParam.Add ("");
		}
		dataOption.fieldParam.Add (id);
		dataOption.fieldParam.Add (typeID);
		dataOption.fieldParam.Add (roomName);
		CallWWWManager.Instance.CallWWW ("InviteToRoom", Callback_InviteToRoom, dataOption);
	}

	/// <summary>
	/// Replays the first tweener on the invite tab from its start, so the tab animates in again
	/// even if it was already shown, then builds the text from the name and a localized message.
	/// </summary>
	public void HaveInvite (string fbID, string name)
	{
		uiInfo.inviteWindowTab_Obj.GetComponents<UITweener> () [0].ResetToBeginning ();
		uiInfo.inviteWindowTab_Obj.GetComponents<UITweener> () [0].PlayForward ();
		uiInfo.inviteWindowTab_Name.text = name + " " + LanguageSystem.Instance.GetMessage ("has invite you");
	}

	/// <summary>
	/// Plays the second tweener to animate the invite tab out and clears the picture so a later
	/// invite does not show a stale image.
	/// </summary>
	public void HideInvite ()
	{
		uiInfo.inviteWindowTab_Obj.GetComponents<UITweener> () [1].ResetToBeginning ();
		uiInfo.inviteWindowTab_Obj.GetComponents<UITweener> () [1].PlayForward ();
		uiInfo.inviteWindowTab_Picture.sprite = null;
	}

	/// <summary>
	/// Linear search over friendIDList by string equality on userID; an empty list returns false.
	/// </summary>
	public bool IsFriendInList (string userID)
	{
		bool isIn = false;
		for (int i = 0; i < friendIDList.Count; i++) {
			if (friendIDList [i].userID == userID) {
				isIn = true;
				// Setting i to Count ends the loop at the first match without a break statement.
				i = friendIDList.Count;
			}
		}
		return isIn;
	}

	/// <summary>
	/// Sends whatever is in itemCodeInput together with the local player's userID; this handler has
	/// no debounce.
	/// </summary>
	public void RedeemItemCode ()
	{
		CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption ();
		dataOption.fieldName.Add ("userid");
		dataOption.fieldName.Add ("code");
		dataOption.fieldParam.Add (myPlayer.userID);
		dataOption.fieldParam.Add (uiInfo.itemCodeInput.text);
		CallWWWManager.Instance.CallWWW ("ItemCode", Callback_RedeemItemCode, dataOption);
	}

	public void Callback_RedeemItemCode (Result result)
	{
		// The input is cleared before the result is checked, so it is emptied after both a failed
		// and a successful redeem.
		uiInfo.itemCodeInput.text = "";
		// A non-null error is the only failure test; any response without an error counts as
		// success.
		if (result.error != null) {
			MessageDialog.instance.ShowMessageDialog (LanguageSystem.Instance.GetMessage ("Redeem Fail"));
		} else {
			// The refresh calls are passed to the dialog as a delegate, so they run through the
			// dialog rather than immediately here.
			MessageDialog.instance.ShowMessageDialog (LanguageSystem.Instance.GetMessage ("Redeem Success"), delegate {
				RefreshDataShop_Dice ();
				RefreshDataShop_Hero ();
				RefreshDataShop_Pet ();
				RefreshDataPlayer (false);
				RefreshDataItemInventory ();
				RefreshDataCardInventory ();
			});
		}
	}

	/// <summary>
	/// No debounce here; the fade runs first and CallbackFade_BtnPlay is handed to it to continue
	/// afterwards.
	/// </summary>
	public void ButtonPlay ()
	{
		UIFadeBlackScreen.instance.FadeToBlack (CallbackFade_BtnPlay);
	}

	public void ButtonWorldRank ()
	{
		// Debounce example: with deleyButton 0.5 and the last accepted press at 10.0, a press at
		// 10.3 gives 0.3 < 0.5 and is ignored; a press at 10.6 runs and moves currentTimeButton to
		// 10.6.
		if (Time.time - currentTimeButton < deleyButton) return; 
		// Concatenating with an empty string turns the integer rank into text, so a world rank of
		// 12 shows as "12.".
		myPlayer.rankObject.number.text = "" + myPlayer.worldRank + ".";
		myPlayer.rankObject.name.text = myPlayer.playerName;
		uiInfo.rootWorldRank.SetActive (true);
		uiInfo.rootFriendRank.SetActive (false);
		currentTimeButton = Time.time;
	}

	public void ButtonFriendRank ()
	{
		if (Time.time - currentTimeButton < deleyButton) return; 
		// Same as the world tab but shows friendRank, so the player's own row reflects whichever
		// list is visible.
		myPlayer.rankObject.number.text = "" + myPlayer.friendRank + ".";
		myPlayer.rankObject.name.text = myPlayer.playerName;
		uiInfo.rootWorldRank.SetActive (false);
		uiInfo.rootFriendRank.SetActive (true);
		currentTimeButton = Time.time;
	}

	public void ButtonStore ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("cash");
		// typeStat is set before the GetStatServer request and is the only thing that tells this
		// request apart from the settings one sent with the same callback.
		typeStat = "ShopCharacter";
		CallWWWManager.Instance.CallWWW ("GetStatServer", Callback_GetStatServer);
		currentTimeButton = Time.time;
	}

	public void ButtonStore2_Gold ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("cash");
		// The three Store2 buttons differ only in shopCrashType; all set typeStat to "ShopCrash"
		// before the same GetStatServer request.
		typeStat = "ShopCrash";
		shopCrashType = "Gold";
		CallWWWManager.Instance.CallWWW ("GetStatServer", Callback_GetStatServer);
		currentTimeButton = Time.time;
	}

	public void ButtonStore2_Meat ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("cash");
		typeStat = "ShopCrash";
		shopCrashType = "Meat";
		CallWWWManager.Instance.CallWWW ("GetStatServer", Callback_GetStatServer);
		currentTimeButton = Time.time;
	}

	public void ButtonStore2_Gem ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("cash");
		typeStat = "ShopCrash";
		shopCrashType = "Gem";
		CallWWWManager.Instance.CallWWW ("GetStatServer", Callback_GetStatServer);
		currentTimeButton = Time.time;
	}

	/// <summary>
	/// Resets the craft window before showing it: clears the selected item, blanks the current item
	/// and the four craft slots, and sets every rank frame to C. itemCraftList must hold at least
	/// four entries.
	/// </summary>
	public void ButtonShowCraftItemWindow ()
	{
		if (Time.time - currentTimeButton < deleyButton)
			return;
		SoundController.myInstant.playSUI ("cash");
		SoundController.myInstant.playSUI ("Touch_Sound02");
		UIShop.instance.itemSelectCraft = "";
		ShopManager.instance.uiShop.itemCurrent.imgItem.sprite = null;
		ShopManager.instance.uiShop.itemCurrent.SetRankColorItem (ItemObject.RankItem.C);
		ShopManager.instance.uiShop.itemNew.SetRankColorItem (ItemObject.RankItem.C);
		ShopManager.instance.uiShop.itemCraftList [0].imgItem.sprite = null;
		ShopManager.instance.uiShop.itemCraftList [1].imgItem.sprite = null;
		ShopManager.instance.uiShop.itemCraftList [2].imgItem.sprite = null;
		ShopManager.instance.uiShop.itemCraftList [3].imgItem.sprite = null;

		ShopManager.instance.uiShop.itemCraftList [0].passiveText.text = "";
		ShopManager.instance.uiShop.itemCraftList [1].passiveText.text = "";
		ShopManager.instance.uiShop.itemCraftList [2].passiveText.text = "";
		ShopManager.instance.uiShop.itemCraftList [3].passiveText.text = "";

		ShopManager.instance.uiShop.itemCraftList [0].SetRankColorItem (ItemObject.RankItem.C);
		ShopManager.instance.uiShop.itemCraftList [1].SetRankColorItem (ItemObject.RankItem.C);
		ShopManager.instance.uiShop.itemCraftList [2].SetRankColorItem (ItemObject.RankItem.C);
		ShopManager.instance.uiShop.itemCraftList [3].SetRankColorItem (ItemObject.RankItem.C);

		ShopManager.instance.uiShop.root_WindowCraftItem.SetActive (true);
		// The opening tweener is re-enabled before being reset and replayed, so it can run again
		// if it was disabled after an earlier play.
		ShopManager.instance.uiShop.root_WindowCraftItem_Anim.GetComponents<UITweener> () [0].enabled = true;
		ShopManager.instance.uiShop.root_WindowCraftItem_Anim.GetComponents<UITweener> () [0].ResetToBeginning ();
		ShopManager.instance.uiShop.root_WindowCraftItem_Anim.GetComponents<UITweener> () [0].PlayForward ();
		isOpenWindow = true;
		currentTimeButton = Time.time;
	}

	/// <summary>
	/// No debounce; closing either shop clears both isOpenWindow and isOpenWindow2, and
	/// CloseShopByTween deactivates the root afterwards.
	/// </summary>
	public void ButtonCloseStore ()
	{
		SoundController.myInstant.playSUI ("Discard_Back_Cancel");
		uiInfo.rootShopAnim.GetComponents<UITweener> () [1].enabled = true;
		uiInfo.rootShopAnim.GetComponents<UITweener> () [1].ResetToBeginning ();
		uiInfo.rootShopAnim.GetComponents<UITweener> () [1].PlayForward ();
		isOpenWindow = false;
		isOpenWindow2 = false;
	}

	public void ButtonCloseStore2 ()
	{
		SoundController.myInstant.playSUI ("Discard_Back_Cancel");
		uiInfo.rootShop2Anim.GetComponents<UITweener> () [1].enabled = true;
		uiInfo.rootShop2Anim.GetComponents<UITweener> () [1].ResetToBeginning ();
		uiInfo.rootShop2Anim.GetComponents<UITweener> () [1].PlayForward ();
		isOpenWindow = false;
		isOpenWindow2 = false;
	}

	/// <summary>
	/// Unlike the other close buttons, this one leaves the isOpenWindow flags unchanged.
	/// </summary>
	public void ButtonCloseFirstPurchase ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Discard_Back_Cancel");

		ShopManager.instance.uiShop.root_Purchase_Anim.GetComponents<UITweener> () [1].enabled = true;
		ShopManager.instance.uiShop.root_Purchase_Anim.GetComponents<UITweener> () [1].ResetToBeginning ();
		ShopManager.instance.uiShop.root_Purchase_Anim.GetComponents<UITweener> () [1].PlayForward ();
	}

	/// <summary>
	/// Clears only isOpenWindow; the root stays active until CloseInventoryByTween runs.
	/// </summary>
	public void ButtonCloseInventory ()
	{
		SoundController.myInstant.playSUI ("Discard_Back_Cancel");
		uiInfo.rootItemAndCardShopAnim.GetComponents<UITweener> () [1].enabled = true;

		uiInfo.rootItemAndCardShopAnim.GetComponents<UITweener> () [1].ResetToBeginning ();
		uiInfo.rootItemAndCardShopAnim.GetComponents<UITweener> () [1].PlayForward ();
		isOpenWindow = false;
	}

	/// <summary>
	/// Plays the closing tweener; CloseWindowCraftItemByTween does the actual deactivation.
	/// </summary>
	public void ButtonCloseCraftItemWindow ()
	{
		SoundController.myInstant.playSUI ("Discard_Back_Cancel");
		ShopManager.instance.uiShop.root_WindowCraftItem_Anim.GetComponents<UITweener> () [1].enabled = true;
		ShopManager.instance.uiShop.root_WindowCraftItem_Anim.GetComponents<UITweener> () [1].ResetToBeginning ();
		ShopManager.instance.uiShop.root_WindowCraftItem_Anim.GetComponents<UITweener> () [1].PlayForward ();
		isOpenWindow = false;
	}

	public void CloseWindowCraftItemByTween ()
	{
		ShopManager.instance.uiShop.root_WindowCraftItem.SetActive (false);
	}

	public void CloseInventoryByTween ()
	{
		uiInfo.rootItemAndCardShop.SetActive (false);
	}

	public void CloseShopByTween ()
	{
		uiInfo.rootShop.SetActive (false);
	}

	public void CloseShop2ByTween ()
	{
		uiInfo.rootShop2.SetActive (false);
	}

	public void CloseFirstPurchaseByTween ()
	{
		ShopManager.instance.uiShop.root_Purchase.SetActive (false);
	}

	public void ButtonSetting ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Touch_Sound02");

		// typeStat "Setting" makes this GetStatServer request go down the settings path of the
		// shared callback.
		typeStat = "Setting";
		CallWWWManager.Instance.CallWWW ("GetStatServer", Callback_GetStatServer);

		currentTimeButton = Time.time;
	}

	public void ButtonCloseSetting ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Discard_Back_Cancel");
		// Removes every dropdown listener on close, so listeners added while the window was open
		// cannot fire after it closes or pile up on a later open.
		settingWindow.dropdown.onValueChanged.RemoveAllListeners ();
		uiInfo.rootSettingWindowAnim.GetComponents<UITweener> () [1].enabled = true;
		uiInfo.rootSettingWindowAnim.GetComponents<UITweener> () [1].ResetToBeginning ();
		uiInfo.rootSettingWindowAnim.GetComponents<UITweener> () [1].PlayForward ();
		isOpenWindow = false;

		currentTimeButton = Time.time;
	}

	/// <summary>
	/// Asks for confirmation first; only on confirm is PlaypassSDK.gameLogOut called, with one
	/// delegate for success and one for failure.
	/// </summary>
	public void ButtonLogout ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Discard_Back_Cancel");

		MessageDialog.instance.ShowMessageDialog (LanguageSystem.Instance.GetMessage ("LogoutText"), delegate() {
			PlaypassSDK.gameLogOut (delegate(string message, string message2) {
				Debug.Log ("Log out : " + message + " , " + message2);
				MessageDialog.instance.ShowMessageDialog (LanguageSystem.Instance.GetMessage ("SwapIDSuccess"), delegate {
					// On success, all PlayerPrefs are deleted before the scene "Jalnorex" is
					// reloaded, so the reloaded scene starts without locally saved data.
					PlayerPrefs.DeleteAll ();
					Application.LoadLevel ("Jalnorex");
				});
			}, delegate(string message) {
				Debug.Log ("Log out Fail : " + message);
				MessageDialog.instance.ShowMessageDialog (LanguageSystem.Instance.GetMessage ("SwapIDFail"));
			});
		}, true, true);

		// The debounce stamp is taken as soon as the dialog is shown, not when the logout
		// finishes.
		currentTimeButton = Time.time;
	}

	public void CloseSettingWindow ()
	{
		uiInfo.rootSettingWindow.SetActive (false);
	}

	/// <summary>
	/// Activates the root before replaying the opening tweener, then fetches friend data to fill
	/// the window.
	/// </summary>
	public void ButtonWindowFriend ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Touch_Sound02");
		uiInfo.rootWindowFriend.SetActive (true);
		uiInfo.rootWindowFriendAnim.GetComponents<UITweener> () [0].ResetToBeginning ();
		uiInfo.rootWindowFriendAnim.GetComponents<UITweener> () [0].PlayForward ();
		GetDataWindowFriend ();
		currentTimeButton = Time.time;
	}

	/// <summary>
	/// Only animates the window out; CloseWindowFriendByTween deactivates the root.
	/// </summary>
	public void CloseWindowFriendAnim ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Discard_Back_Cancel");
		uiInfo.rootWindowFriendAnim.GetComponents<UITweener> () [1].ResetToBeginning ();
		uiInfo.rootWindowFriendAnim.GetComponents<UITweener> () [1].PlayForward ();
		currentTimeButton = Time.time;
	}

	public void CloseWindowFriendByTween ()
	{
		uiInfo.rootWindowFriend.SetActive (false);
	}

	/// <summary>
	/// The FB and Game tab buttons do not touch rootFriendGroup or rootFriendRequest, so those
	/// sub-panels keep their previous state.
	/// </summary>
	public void ButtonFriendWindow_FriendFB ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Touch_Sound02");
		uiInfo.rootScrollFbFriend.SetActive (true);
		uiInfo.rootScrollGameFriend.SetActive (false);
		uiInfo.rootAddFriend.SetActive (false);
		uiInfo.rootInviteFriend.SetActive (false);
		currentTimeButton = Time.time;
	}

	public void ButtonFriendWindow_FriendGame ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Touch_Sound02");
		uiInfo.rootScrollFbFriend.SetActive (false);
		uiInfo.rootScrollGameFriend.SetActive (true);
		uiInfo.rootAddFriend.SetActive (false);
		uiInfo.rootInviteFriend.SetActive (false);
		currentTimeButton = Time.time;
	}

	/// <summary>
	/// The Add and Invite tabs turn off every other panel, including the group and request
	/// sub-panels.
	/// </summary>
	public void ButtonFriendWindow_AddFriend ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Touch_Sound02");
		uiInfo.rootScrollFbFriend.SetActive (false);
		uiInfo.rootScrollGameFriend.SetActive (false);
		uiInfo.rootAddFriend.SetActive (true);
		uiInfo.rootInviteFriend.SetActive (false);
		uiInfo.rootFriendGroup.SetActive (false);
		uiInfo.rootFriendRequest.SetActive (false);
		currentTimeButton = Time.time;
	}

	public void ButtonFriendWindow_InviteFriend ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Touch_Sound02");
		uiInfo.rootScrollFbFriend.SetActive (false);
		uiInfo.rootScrollGameFriend.SetActive (false);
		uiInfo.rootAddFriend.SetActive (false);
		uiInfo.rootInviteFriend.SetActive (true);
		uiInfo.rootFriendGroup.SetActive (false);
		uiInfo.rootFriendRequest.SetActive (false);
		currentTimeButton = Time.time;
	}



	/// <summary>
	/// The group and request panels are shown on top of the game friend scroll, which both keep
	/// active, and each hides the other.
	/// </summary>
	public void ButtonOpenFriendGroup ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Touch_Sound02");
		uiInfo.rootScrollFbFriend.SetActive (false);
		uiInfo.rootScrollGameFriend.SetActive (true);
		uiInfo.rootAddFriend.SetActive (false);
		uiInfo.rootInviteFriend.SetActive (false);
		uiInfo.rootFriendGroup.SetActive (true);
		uiInfo.rootFriendRequest.SetActive (false);
		currentTimeButton = Time.time;
	}

	public void ButtonOpenFriendRequest ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Touch_Sound02");
		uiInfo.rootScrollFbFriend.SetActive (false);
		uiInfo.rootScrollGameFriend.SetActive (true);
		uiInfo.rootAddFriend.SetActive (false);
		uiInfo.rootInviteFriend.SetActive (false);
		uiInfo.rootFriendGroup.SetActive (false);
		uiInfo.rootFriendRequest.SetActive (true);
		currentTimeButton = Time.time;
	}

	//-----------------------------------------------------------------------------------

	public void ButtonEnterAddFriendByReferID (string referID = "", string accept = "Yes")
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Touch_Sound02");
		StartCoroutine (WaitAddFriend (referID, accept));
		currentTimeButton = Time.time;
	}

	/// <summary>
	/// The arguments are handed to WaitFriend in the order key then referID, the reverse of this
	/// method's parameters.
	/// </summary>
	public void ButtonFriend (string referID, string key)
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Touch_Sound02");
		StartCoroutine (WaitFriend (key, referID));
		currentTimeButton = Time.time;
	}

	/// <summary>
	/// Calls ButtonFriend within the same frame; Time.time and currentTimeButton are unchanged by
	/// then, so the inner debounce check passes just as this one did.
	/// </summary>
	public void ButtonSendFriendRequest ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Touch_Sound02");
		ButtonFriend (uiInfo.inputReferID.text, "Request");
		currentTimeButton = Time.time;
	}

	//------------FB------------------------------
	public void ButtonInvite ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Touch_Sound02");
		uiInfo.ActiveLoadingScreen ();
		if (FB.IsLoggedIn) {
			FB.AppRequest ("Let's play Dice Legend with Jalnorex.", null, null, null, null, "", "", Callback_FBInvite);
		} else {
			// Logs in with three read permissions; the invite is then sent from
			// Callback_LoginWithFacebookInvite.
			List<string> permissions = new List<string> ();
			permissions.Add ("public_profile");
			permissions.Add ("email");
			permissions.Add ("user_friends");
			FB.LogInWithReadPermissions (permissions, Callback_LoginWithFacebookInvite);
		}
		currentTimeButton = Time.time;
	}

	/// <summary>
	/// Acts as a toggle: logs in when logged out and logs out when logged in. It has no debounce
	/// and shows no loading screen.
	/// </summary>
	public void ButtonFBLogin ()
	{
		if (!FB.IsLoggedIn) {
			List<string> permissions = new List<string> ();
			permissions.Add ("public_profile");
			permissions.Add ("email");
			permissions.Add ("user_friends");
			FB.LogInWithReadPermissions (permissions, Callback_LoginWithFacebook);
		} else {
			FB.LogOut ();
		}
	}

	/// <summary>
	/// The loading screen is hidden on both outcomes; only a successful login goes on to request
	/// the "me" profile.
	/// </summary>
	public void Callback_LoginWithFacebook (IResult result)
	{
		uiInfo.DeactiveLoadingScreen ();
		if (result.Error != null) {
			Debug.Log ("FB Login error : " + result.Error);
		} else {
			Debug.Log ("FB Logined : " + result.RawResult);

			FB.API ("me", HttpMethod.GET, Callback_GetDataFacebook);
		}
	}

	/// <summary>
	/// On success this sends the app invite and also requests the "me" profile, so the Facebook id
	/// gets linked to the account as well.
	/// </summary>
	public void Callback_LoginWithFacebookInvite (IResult result)
	{
		uiInfo.DeactiveLoadingScreen ();
		if (result.Error != null) {
			Debug.Log ("Please try again later.");
		} else {
			FB.AppRequest ("Let's play Dice Legend with Jalnorex", null, null, null, null, "", "", Callback_FBInvite);
			FB.API ("me", HttpMethod.GET, Callback_GetDataFacebook);
		}
	}

	/// <summary>
	/// Parses the raw "me" response with MiniJSON; if it is not a JSON object the cast yields null,
	/// and if "id" is missing the lookup throws.
	/// </summary>
	public void Callback_GetDataFacebook (IResult result)
	{
		uiInfo.DeactiveLoadingScreen ();
		if (result.Error != null) {
			Debug.Log ("FB Login error : " + result.Error);
		} else {
			Dictionary<string, object> jsonObj = Json.Deserialize (result.RawResult) as Dictionary<string, object>;
			CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption ();
			dataOption.fieldName.Add ("userid");
			dataOption.fieldName.Add ("facebookid");
			dataOption.fieldParam.Add (myPlayer.userID);
			dataOption.fieldParam.Add (jsonObj ["id"].ToString ());
			// SetFBID is sent with no callback, so its outcome is not checked before the rank
			// picture is refreshed.
			CallWWWManager.Instance.CallWWW ("SetFBID", null, dataOption);
			ShowPictureInMyRankObject ();
		}
	}

	/// <summary>
	/// Fetching the mailbox data is the whole action; the window is not activated here.
	/// </summary>
	public void ButtonOpenMailbox ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Touch_Sound02");
		GetDataMailbox ();
		currentTimeButton = Time.time;
	}

	/// <summary>
	/// Plays the closing tweener and clears isOpenWindow; CloseMailboxByAnim deactivates the root.
	/// </summary>
	public void ButtonCloseMailbox ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Discard_Back_Cancel");
		uiInfo.rootWindowInboxAnim.GetComponents<UITweener> () [1].ResetToBeginning ();
		uiInfo.rootWindowInboxAnim.GetComponents<UITweener> () [1].PlayForward ();
		isOpenWindow = false;
		currentTimeButton = Time.time;
	}

	public void ButtonOpenGriftbox ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Touch_Sound02");
		// Each gift box gets a random closed sprite; the int overload of Random.Range excludes its
		// upper bound, so with three sprites the index is 0, 1 or 2. The box is shown and its item
		// hidden.
		for (int i = 0; i < uiInfo.griftboxObjList.Length; i++) {
			uiInfo.griftboxObjList [i].griftboxRoot.sprite = uiInfo.griftboxSprite [UnityEngine.Random.Range (0, uiInfo.griftboxSprite.Length)];
			uiInfo.griftboxObjList [i].griftboxRoot.gameObject.SetActive (true);
			uiInfo.griftboxObjList [i].itemRoot.gameObject.SetActive (false);
		}
		uiInfo.griftboxFriendPoint.text = myPlayer.friendPoint.ToString ();
		uiInfo.root_Griftbox.SetActive (true);
		currentTimeButton = Time.time;
	}

	/// <summary>
	/// No debounce; the gift box closes at once, with no tween.
	/// </summary>
	public void ButtonCloseGriftbox ()
	{
		uiInfo.root_Griftbox.SetActive (false);
		SoundController.myInstant.playSUI ("Discard_Back_Cancel");
	}

	public void ButtonOpenNotice ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Touch_Sound02");
		GetDataNotice ();
		currentTimeButton = Time.time;
	}

	/// <summary>
	/// The item code window opens and closes by direct activation, with no tween.
	/// </summary>
	public void ButtonCloseItemCode ()
	{
		if (Time.time - currentTimeButton < deleyButton)
			return;
		SoundController.myInstant.playSUI ("Discard_Back_Cancel");
		uiInfo.root_ItemCode.SetActive (false);
		currentTimeButton = Time.time;
	}

	public void ButtonOpenItemCode ()
	{
		if (Time.time - currentTimeButton < deleyButton)
			return;
		SoundController.myInstant.playSUI ("Touch_Sound02");
		uiInfo.root_ItemCode.SetActive (true);
		currentTimeButton = Time.time;
	}

	public void ButtonCloseNotice ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Discard_Back_Cancel");
		uiInfo.rootWindowNoticeAnim.GetComponents<UITweener> () [1].ResetToBeginning ();
		uiInfo.rootWindowNoticeAnim.GetComponents<UITweener> () [1].PlayForward ();
		isOpenWindow = false;
		currentTimeButton = Time.time;
	}

	/// <summary>
	/// The chosen rank entry is saved in selectRankObject before the profile request starts, so the
	/// callback can use it.
	/// </summary>
	public void ButtonShowWindowProfileRank (RankObject rankObject)
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		selectRankObject = rankObject;
		StartCoroutine (WaitGetDataPlayerProfile (rankObject));
		currentTimeButton = Time.time;
	}

	public void ButtonOpenWorldRankReward ()
	{
		if (Time.time - currentTimeButton < deleyButton) return;
		SoundController.myInstant.playSUI ("Touch_Sound02");
		uiInfo.root_WindowWorldRankObject.SetActive (true);
		uiInfo.root_WindowWorldRankObject_Anim.GetComponents<UITweener> () [0].ResetToBeginning ();
		uiInfo.root_WindowWorldRankObject_Anim.GetComponents<UITweener> () [0].PlayForward ();
		currentTimeButton = Time.time;
	}

	/// <summary>
	/// Delegates to CloseWindowWorldRankReward, which plays the closing tweener;
	/// CloseWindowWorldRankRewardByAnim deactivates the root.
	/// </summary>
	public void ButtonCloseWorldRankReward ()
	{
		CloseWindowWorldRankReward ();
	}

	public void CloseWindowWorldRankReward ()
	{
		SoundController.myInstant.playSUI ("Discard_Back_Cancel");
		uiInfo.root_WindowWorldRankObject_Anim.GetComponents<UITweener> () [1].ResetToBeginning ();
		uiInfo.root_WindowWorldRankObject_Anim.GetComponents<UITweener> () [1].PlayForward ();
	}

	public void CloseWindowWorldRankRewardByAnim ()
	{
		uiInfo.root_WindowWorldRankObject.SetActive (false);
	}

	/// <summary>
	/// Plays the profile window's closing tweener; CloseWindowProfileRankByAnim deactivates it.
	/// </summary>
	public void CloseWindowProfileRank ()
	{
		SoundController.myInstant.playSUI ("Discard_Back_Cancel");
		uiInfo.root_WindowProfile_Anim.GetComponents<UITweener> () [1].ResetToBeginning ();
		uiInfo.root_WindowProfile_Anim.GetComponents<UITweener> () [1].PlayForward ();
	}

	public void CloseWindowProfileRankByAnim ()
	{
		uiInfo.root_WindowProfile.SetActive (false);
	}

	/// <summary>
	/// Requests GetDataPlayer for the rank entry's userID, not the local player's, and yields until
	/// WaitCallWWW finishes, so the coroutine ends with the request.
	/// </summary>
	private IEnumerator WaitGetDataPlayerProfile (RankObject rankObject)
	{
		uiInfo.ActiveLoadingScreen ();
		CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption ();
		dataOption.fieldName.Add ("userid");
		dataOption.fieldParam.Add (rankObject.userID);
		yield return CallWWWManager.Instance.WaitCallWWW ("GetDataPlayer", Callback_GetDataPlayerProfile, dataOption);

	}

	/// <summary>
	/// Deactivates the inbox root after its closing tween.
	/// </summary>
	public void CloseMailboxByAnim ()
	{
		uiInfo.rootWindowInbox.SetActive (false);
	}

	/// <summary>
	/// Deactivates the notice root after its closing tween.
	/// </summary>
	public void CloseNoticeByAnim ()
	{
		uiInfo.rootWindowNotice.SetActive (false);
	}
}
