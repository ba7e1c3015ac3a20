/*
 * Runs the login and sign-up flow behind the uiLogin panels. ActivedLogin ends at once when the
 * device has a saved login. Otherwise the guest button saves a device id and asks the server to
 * Login: a Success reply finishes, and any other reply starts sign-up. Sign-up is a chain of
 * panels: enter a name, pick one of heroIDList with stats from GetDataShop, confirm, then give or
 * skip an inviter id. Register then sends the name, hero and inviter. Restore ID logs in with a
 * typed id instead, and every failed request shows a dialog that reloads LoginScene.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class LoginSystem : MonoBehaviour {

	public UILoginSystem uiLogin;
	public bool isLoggedIn = false;

	public string[] heroIDList = { "Hero0000", "Hero0001" };
	/// <summary>
	/// Index into heroIDList of the hero shown, which is also the hero Register sends.
	/// </summary>
	int heroIndex = 0;
	/// <summary>
	/// Set only after the name passes the restriction check; Register sends it.
	/// </summary>
	string playerName = string.Empty;
	/// <summary>
	/// Hero data from the server keyed by HeroID; a later entry with the same id replaces the
	/// earlier one.
	/// </summary>
	Dictionary<string, Dictionary<string, object>> heroDataList = new Dictionary<string, Dictionary<string, object>>();

	public void ActivedLogin()
	{
		// A device already marked as logged in skips every panel and makes no server call.
		if (SaveDataOnDevice.IsLoggedIn())
		{
			Debug.Log("Login with saved id : " + SaveDataOnDevice.GetUDID());
			isLoggedIn = true;
			return;
		}

		uiLogin.rootLoginButton.SetActive(true);
	}

	#region Guest
	public void ButtonLoginGuest()
	{
		// The id and the GUEST type are saved before the call, so Register can read both back
		// later.
		SaveDataOnDevice.SetUDIDFirstTime();
		SaveDataOnDevice.SetTypeID("GUEST");
		uiLogin.rootLoginButton.SetActive(false);

		CallWWWManager.Instance.CallWWW("Login", Callback_LoginGuest, LoginOption(SaveDataOnDevice.GetUDID()));
	}

	public void Callback_LoginGuest(Result result)
	{
		if (result.error != null)
		{
			Debug.Log(result.error);
			ShowError();
			return;
		}

		Debug.Log("Callback_LoginGuest : " + result.text);
		// The reply is status:id, so "Success:abc" stores abc as the user id; any other reply
		// opens the name panel to begin sign-up.
		string[] textSplit = result.text.Split(':');
		if (textSplit[0] == "Success")
		{
			SaveDataOnDevice.SetUDIDFromRegister(textSplit[1]);
			FinishLogin();
		}
		else
		{
			uiLogin.rootInputEnterName.SetActive(true);
		}
	}
	#endregion

	#region Restore ID
	public void ButtonRestoreID()
	{
		// A blank or all-space field sends nothing.
		if (uiLogin.inputRestoreID.text.Trim() == string.Empty)
		{
			return;
		}
		CallWWWManager.Instance.CallWWW("Login", Callback_RestoreID, LoginOption(uiLogin.inputRestoreID.text.Trim()));
	}

	public void Callback_RestoreID(Result result)
	{
		if (result.error != null)
		{
			Debug.Log(result.error);
			ShowError();
			return;
		}

		Debug.Log("Callback_RestoreID : " + result.text);
		string[] textSplit = result.text.Split(':');
		if (textSplit[0] == "Success")
		{
			SaveDataOnDevice.SetUDIDFromRegister(textSplit[1]);
			uiLogin.rootLoginButton.SetActive(false);
			FinishLogin();
		}
		else
		{
			// On failure the login buttons stay up so another id can be tried.
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("RestoreFail"), null, true, false);
		}
	}
	#endregion

	#region Enter Name
	public void ButtonConfirmInputName()
	{
		string inputName = uiLogin.inputPlayerName.text.Trim();
		if (inputName == string.Empty)
		{
			return;
		}

		// The name is accepted only when RestrictConvert gives back exactly its lowercase form;
		// otherwise the converted text replaces the input and a dialog reports the restriction.
		string convertName = LanguageSystem.Instance.RestrictConvert(inputName);
		if (convertName != inputName.ToLower())
		{
			uiLogin.inputPlayerName.text = convertName;
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("NameRestricted"), null, true, false);
			return;
		}

		playerName = inputName;
		uiLogin.rootInputEnterName.SetActive(false);
		// The hero panel opens before the data arrives; ShowHero fills it from the callback.
		uiLogin.rootSelectHero.SetActive(true);

		CallWWWManager.DataOption option = new CallWWWManager.DataOption();
		option.fieldName.Add("userid");
		option.fieldParam.Add(SaveDataOnDevice.GetUDID());
		option.fieldName.Add("facebookid");
		option.fieldParam.Add(string.Empty);
		option.fieldName.Add("typeshop");
		option.fieldParam.Add("HeroData");
		option.fieldName.Add("data");
		option.fieldParam.Add("yes");
		// Cached under the HeroData key, so it is reused while the data versions match.
		CallWWWManager.Instance.CallWWW("GetDataShop", Callback_GetHeroData, option, true, "HeroData");
	}

	public void Callback_GetHeroData(Result result)
	{
		if (result.error != null)
		{
			Debug.Log(result.error);
			ShowError();
			return;
		}

		string[] textSplit = result.text.Split('|');
		for (int i = 0; i < textSplit.Length; i++)
		{
			// Only the JSON before the first / of each |-separated part is read, and a part that
			// isn't a JSON object is skipped.
			Dictionary<string, object> heroData = Json.Deserialize(textSplit[i].Split('/')[0]) as Dictionary<string, object>;
			if (heroData != null)
			{
				heroDataList[heroData["HeroID"].ToString()] = heroData;
			}
		}
		ShowHero();
	}
	#endregion

	#region Select Hero
	public void ButtonSelectHeroLeft()
	{
		// Adds Length - 1 instead of subtracting 1 so the index never goes negative: with two
		// heroes, 0 becomes 1.
		heroIndex = (heroIndex + heroIDList.Length - 1) % heroIDList.Length;
		ShowHero();
	}

	public void ButtonSelectHeroRight()
	{
		heroIndex = (heroIndex + 1) % heroIDList.Length;
		ShowHero();
	}

	void ShowHero()
	{
		string heroID = heroIDList[heroIndex];
		// Exactly one icon shows, the one matching the current hero id.
		uiLogin.iconHero0000.SetActive(heroID == "Hero0000");
		uiLogin.iconHero0001.SetActive(heroID == "Hero0001");

		Dictionary<string, object> heroData;
		// Without data only the name is set, to the id, and the other texts keep what they last
		// showed.
		if (heroDataList.TryGetValue(heroID, out heroData) == false)
		{
			uiLogin.heroNameText.text = heroID;
			return;
		}

		// Any language other than TH reads the EN fields, e.g. HeroNameEN.
		string lang = LanguageSystem.Instance.nationTypeSelect == "TH" ? "TH" : "EN";
		uiLogin.heroNameText.text = heroData["HeroName" + lang].ToString();
		uiLogin.descriptionSkillText.text = heroData["ShotNote" + lang].ToString();
		uiLogin.textGoldStat.text = heroData["StatGold"].ToString();
		uiLogin.textScoreStat.text = heroData["StatScore"].ToString();
		uiLogin.textExpStat.text = heroData["StatExp"].ToString();
		uiLogin.textControlStat.text = heroData["StatControl"].ToString();
		uiLogin.textLuckStat.text = heroData["StatLuck"].ToString();
	}

	public void ButtonSelectHeroOk()
	{
		// Opens a confirm panel over the hero panel; ButtonConfirmSelectHero or
		// ButtonCancelSelectHero closes it.
		uiLogin.rootConfirmSelectHero.SetActive(true);
	}

	public void ButtonConfirmSelectHero()
	{
		uiLogin.rootConfirmSelectHero.SetActive(false);
		uiLogin.rootSelectHero.SetActive(false);
		uiLogin.rootInputInvitorID.SetActive(true);
	}

	public void ButtonCancelSelectHero()
	{
		uiLogin.rootConfirmSelectHero.SetActive(false);
	}

	public void ButtonSelectHeroBack()
	{
		// playerName keeps its value until a name is confirmed again.
		uiLogin.rootSelectHero.SetActive(false);
		uiLogin.rootInputEnterName.SetActive(true);
	}
	#endregion

	#region Invitor ID
	public void ButtonConfirmInvitorID()
	{
		// A blank inviter id is trimmed to empty and sent the same as a skip.
		Register(uiLogin.inputInvitorID.text.Trim());
	}

	public void ButtonSkipInvitorID()
	{
		// Skipping asks for confirmation first; ButtonBackInvitorID closes that question without
		// registering.
		uiLogin.rootConfirmCancleInvitorID.SetActive(true);
	}

	public void ButtonConfirmCancleInvitorID()
	{
		uiLogin.rootConfirmCancleInvitorID.SetActive(false);
		Register(string.Empty);
	}

	public void ButtonBackInvitorID()
	{
		uiLogin.rootConfirmCancleInvitorID.SetActive(false);
	}

	void Register(string invitorID)
	{
		// Starts from the login fields and adds type, name, hero and inviter, six fields in all.
		CallWWWManager.DataOption option = LoginOption(SaveDataOnDevice.GetUDID());
		option.fieldName.Add("typeid");
		option.fieldParam.Add(SaveDataOnDevice.GetTypeID());
		option.fieldName.Add("playername");
		option.fieldParam.Add(playerName);
		option.fieldName.Add("heroid");
		option.fieldParam.Add(heroIDList[heroIndex]);
		option.fieldName.Add("referid");
		option.fieldParam.Add(invitorID);
		CallWWWManager.Instance.CallWWW("Register", Callback_Register, option);
	}

	public void Callback_Register(Result result)
	{
		if (result.error != null)
		{
			Debug.Log(result.error);
			ShowError();
			return;
		}

		Debug.Log("Callback_Register : " + result.text);
		string[] textSplit = result.text.Split(':');
		if (textSplit[0] == "Success")
		{
			// An id after "Success:" replaces the saved one; if it is missing or empty, the id
			// saved earlier is kept.
			if (textSplit.Length > 1 && textSplit[1] != string.Empty)
			{
				SaveDataOnDevice.SetUDIDFromRegister(textSplit[1]);
			}
			PlayerPrefs.SetInt("mainMode", (int)MainGameClass.MainMode.tutorial);	// a new player's first game is the tutorial
			uiLogin.rootInputInvitorID.SetActive(false);
			FinishLogin();
		}
		else
		{
			// "Fail:name" and "Fail:nameused" send the player back to the name panel. "Fail:refer"
			// keeps the inviter panel open so another id can be tried. Any other reply shows the
			// Fail message.
			string message = "Fail";
			if (result.text == "Fail:name")
			{
				message = "NameRestricted";
			}
			if (result.text == "Fail:nameused")
			{
				message = "NameUsed";
			}
			if (result.text == "Fail:refer")
			{
				message = "InviterNotFound";
			}
			if (message == "NameRestricted" || message == "NameUsed")
			{
				uiLogin.rootInputInvitorID.SetActive(false);
				uiLogin.rootInputEnterName.SetActive(true);
			}
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage(message), null, true, false);
		}
	}
	#endregion

	CallWWWManager.DataOption LoginOption(string userID)
	{
		CallWWWManager.DataOption option = new CallWWWManager.DataOption();
		option.fieldName.Add("userid");
		option.fieldParam.Add(userID);
		option.fieldName.Add("udid");
		// Every login call sends the user id together with SystemInfo.deviceUniqueIdentifier as
		// udid.
		option.fieldParam.Add(SystemInfo.deviceUniqueIdentifier);
		return option;
	}

	void ShowError()
	{
		MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Cannot conncect server"), delegate ()
		{
			// The dialog's action reloads LoginScene, which starts the flow again.
			Application.LoadLevel("LoginScene");
		}, true, false);
	}

	void FinishLogin()
	{
		// Saves the login mark with SetLoggedIn, then sets isLoggedIn, the same flag ActivedLogin
		// sets for a saved login.
		SaveDataOnDevice.SetLoggedIn("Yes");
		Debug.Log("Login success : " + SaveDataOnDevice.GetUDID());
		isLoggedIn = true;
	}
}
