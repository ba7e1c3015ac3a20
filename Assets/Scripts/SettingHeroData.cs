/*
 * Runs an editor form that creates, updates and deletes hero records by posting them to a web
 * endpoint. SettingHero loads the hero list through Data.Instance and then opens the create
 * layout. The three mode buttons set typeAction and show or hide the field rows; WaitWWW later
 * reads typeAction to fill the "typeaction" field it posts to url. In update mode the dropdown
 * lists hero ids, and ButtonConfirmHeroData copies the chosen record into the inputs. After each
 * post, RefreshHeroData reloads the list and shows the dropdown's selected hero again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SettingHeroData : MonoBehaviour {
	
	/// <summary>
	/// Endpoint that WaitWWW posts every create, update or delete form to.
	/// </summary>
	public string url;
	/// <summary>
	/// Only one of buttonSendData and buttonConfirmHeroID is visible at a time. The confirm button
	/// appears only in update mode, before a hero has been loaded into the fields.
	/// </summary>
	public GameObject rootUI, buttonSendData, buttonConfirmHeroID;
	/// <summary>
	/// Set by the three mode buttons and read by WaitWWW. Until a button is pressed, it holds the
	/// value set in the Inspector.
	/// </summary>
	public TypeAction typeAction;
	public Text textTypeAction;
	/// <summary>
	/// ButtonUpdateHero fills its options with hero ids. The selected option's text is the lookup
	/// key for GetHeroData and the id posted on delete.
	/// </summary>
	public Dropdown input_SelectHeroID;
	public InputField input_HeroID, input_HeroUIID, input_HeroNameEN, input_HeroNameTH;
	/// <summary>
	/// Options are matched by text against a record's rank. The selected option's text, not its
	/// index, is what gets posted.
	/// </summary>
	public Dropdown input_Rank;
	/// <summary>
	/// input_SellAmount is posted like the other fields, but no load step writes to it, so it keeps
	/// whatever text it last held.
	/// </summary>
	public InputField input_GoldPrice, input_GemPrice,input_CodeUnlock, input_SellAmount;
	public InputField input_Skill_1, input_Skill_2, input_Skill_3;
	public InputField input_StatGold, input_StatScore, input_StatExp, input_StatControl, input_StatLuck;
	public InputField input_ShotNoteTH, input_ShotNoteEN;
	public InputField input_PassiveNoteTH_1, input_PassiveNoteTH_2, input_PassiveNoteTH_3;
	public InputField input_PassiveNoteEN_1, input_PassiveNoteEN_2, input_PassiveNoteEN_3;
	public InputField input_UnlockNoteTH, input_UnlockNoteEN;
	/// <summary>
	/// Receives the server's reply text, an error message, or the lookup failure message.
	/// </summary>
	public Text textDebug;

	/// <summary>
	/// The mode of the next post. Its name is also shown in textTypeAction.
	/// </summary>
	public enum TypeAction
	{
		Create,
		Update,
		Delete
	}

	/// <summary>
	/// Entry point; the coroutine makes sure the hero list is loaded before the create layout
	/// appears.
	/// </summary>
	public void SettingHero()
	{
		Debug.Log("WaitInitHeroData");
		StartCoroutine(WaitInitHeroData ());
	}

	/// <summary>
	/// Shows every field row and hides the id picker. The fields are not cleared, so a create sends
	/// whatever text is left over from earlier edits.
	/// </summary>
	public void ButtonCreateHero()
	{
		input_SelectHeroID.transform.parent.gameObject.SetActive(false);

		input_HeroID.transform.parent.gameObject.SetActive(true);
		input_HeroUIID.transform.parent.gameObject.SetActive(true);
		input_HeroNameEN.transform.parent.gameObject.SetActive(true);
		input_HeroNameTH.transform.parent.gameObject.SetActive(true);

		input_Rank.transform.parent.gameObject.SetActive(true);

		input_GoldPrice.transform.parent.gameObject.SetActive(true);
		input_GemPrice.transform.parent.gameObject.SetActive(true);
		input_CodeUnlock.transform.parent.gameObject.SetActive(true);
		input_SellAmount.transform.parent.gameObject.SetActive(true);

		input_Skill_1.transform.parent.gameObject.SetActive(true);
		input_Skill_2.transform.parent.gameObject.SetActive(true);
		input_Skill_3.transform.parent.gameObject.SetActive(true);

		input_StatGold.transform.parent.gameObject.SetActive(true);
		input_StatScore.transform.parent.gameObject.SetActive(true);
		input_StatExp.transform.parent.gameObject.SetActive(true);
		input_StatControl.transform.parent.gameObject.SetActive(true);
		input_StatLuck.transform.parent.gameObject.SetActive(true);

		input_ShotNoteTH.transform.parent.gameObject.SetActive(true);
		input_ShotNoteEN.transform.parent.gameObject.SetActive(true);

		input_PassiveNoteTH_1.transform.parent.gameObject.SetActive(true);
		input_PassiveNoteTH_2.transform.parent.gameObject.SetActive(true);
		input_PassiveNoteTH_3.transform.parent.gameObject.SetActive(true);
		input_PassiveNoteEN_1.transform.parent.gameObject.SetActive(true);
		input_PassiveNoteEN_2.transform.parent.gameObject.SetActive(true);
		input_PassiveNoteEN_3.transform.parent.gameObject.SetActive(true);

		input_UnlockNoteTH.transform.parent.gameObject.SetActive(true);
		input_UnlockNoteEN.transform.parent.gameObject.SetActive(true);

		typeAction = TypeAction.Create;
		textTypeAction.text = typeAction.ToString();

		buttonSendData.SetActive(true);
		buttonConfirmHeroID.SetActive(false);
	}

	/// <summary>
	/// Rebuilds the id dropdown from Data.Instance.heroList, one option per hero in list order. It
	/// then hides all field rows, so only the picker and the confirm button stay visible until a
	/// hero is confirmed.
	/// </summary>
	public void ButtonUpdateHero()
	{
		// Clearing first stops repeated presses from appending the same ids again.
		input_SelectHeroID.options.Clear ();

		for(int i = 0; i < Data.Instance.heroList.Count; i++)
		{
			Dropdown.OptionData op = new Dropdown.OptionData();
			op.image = null;
			op.text = Data.Instance.heroList[i].id;

			input_SelectHeroID.options.Add(op);
		}

		input_SelectHeroID.transform.parent.gameObject.SetActive(true);

		input_HeroID.transform.parent.gameObject.SetActive(false);
		input_HeroUIID.transform.parent.gameObject.SetActive(false);
		input_HeroNameEN.transform.parent.gameObject.SetActive(false);
		input_HeroNameTH.transform.parent.gameObject.SetActive(false);

		input_Rank.transform.parent.gameObject.SetActive(false);

		input_GoldPrice.transform.parent.gameObject.SetActive(false);
		input_GemPrice.transform.parent.gameObject.SetActive(false);
		input_CodeUnlock.transform.parent.gameObject.SetActive(false);
		input_SellAmount.transform.parent.gameObject.SetActive(false);

		input_Skill_1.transform.parent.gameObject.SetActive(false);
		input_Skill_2.transform.parent.gameObject.SetActive(false);
		input_Skill_3.transform.parent.gameObject.SetActive(false);

		input_StatGold.transform.parent.gameObject.SetActive(false);
		input_StatScore.transform.parent.gameObject.SetActive(false);
		input_StatExp.transform.parent.gameObject.SetActive(false);
		input_StatControl.transform.parent.gameObject.SetActive(false);
		input_StatLuck.transform.parent.gameObject.SetActive(false);

		input_ShotNoteTH.transform.parent.gameObject.SetActive(false);
		input_ShotNoteEN.transform.parent.gameObject.SetActive(false);

		input_PassiveNoteTH_1.transform.parent.gameObject.SetActive(false);
		input_PassiveNoteTH_2.transform.parent.gameObject.SetActive(false);
		input_PassiveNoteTH_3.transform.parent.gameObject.SetActive(false);
		input_PassiveNoteEN_1.transform.parent.gameObject.SetActive(false);
		input_PassiveNoteEN_2.transform.parent.gameObject.SetActive(false);
		input_PassiveNoteEN_3.transform.parent.gameObject.SetActive(false);

		input_UnlockNoteTH.transform.parent.gameObject.SetActive(false);
		input_UnlockNoteEN.transform.parent.gameObject.SetActive(false);

		buttonSendData.SetActive(false);
		buttonConfirmHeroID.SetActive(true);

		typeAction = TypeAction.Update;
		textTypeAction.text = typeAction.ToString();
	}

	/// <summary>
	/// Shows only the id picker and goes straight to the send button. It does not rebuild the
	/// options, so the choices are whatever ButtonUpdateHero last put there.
	/// </summary>
	public void ButtonDeleteHero()
	{
		input_SelectHeroID.transform.parent.gameObject.SetActive(true);

		input_HeroID.transform.parent.gameObject.SetActive(false);
		input_HeroUIID.transform.parent.gameObject.SetActive(false);
		input_HeroNameEN.transform.parent.gameObject.SetActive(false);
		input_HeroNameTH.transform.parent.gameObject.SetActive(false);

		input_Rank.transform.parent.gameObject.SetActive(false);

		input_GoldPrice.transform.parent.gameObject.SetActive(false);
		input_GemPrice.transform.parent.gameObject.SetActive(false);
		input_CodeUnlock.transform.parent.gameObject.SetActive(false);
		input_SellAmount.transform.parent.gameObject.SetActive(false);

		input_Skill_1.transform.parent.gameObject.SetActive(false);
		input_Skill_2.transform.parent.gameObject.SetActive(false);
		input_Skill_3.transform.parent.gameObject.SetActive(false);

		input_StatGold.transform.parent.gameObject.SetActive(false);
		input_StatScore.transform.parent.gameObject.SetActive(false);
		input_StatExp.transform.parent.gameObject.SetActive(false);
		input_StatControl.transform.parent.gameObject.SetActive(false);
		input_StatLuck.transform.parent.gameObject.SetActive(false);

		input_ShotNoteTH.transform.parent.gameObject.SetActive(false);
		input_ShotNoteEN.transform.parent.gameObject.SetActive(false);

		input_PassiveNoteTH_1.transform.parent.gameObject.SetActive(false);
		input_PassiveNoteTH_2.transform.parent.gameObject.SetActive(false);
		input_PassiveNoteTH_3.transform.parent.gameObject.SetActive(false);
		input_PassiveNoteEN_1.transform.parent.gameObject.SetActive(false);
		input_PassiveNoteEN_2.transform.parent.gameObject.SetActive(false);
		input_PassiveNoteEN_3.transform.parent.gameObject.SetActive(false);

		input_UnlockNoteTH.transform.parent.gameObject.SetActive(false);
		input_UnlockNoteEN.transform.parent.gameObject.SetActive(false);

		typeAction = TypeAction.Delete;
		textTypeAction.text = typeAction.ToString();

		buttonSendData.SetActive(true);
		buttonConfirmHeroID.SetActive(false);
	}

	/// <summary>
	/// Runs the request as a coroutine so the frame is not blocked while waiting for the server.
	/// </summary>
	public void ButtonSendData() 
	{
		StartCoroutine(WaitWWW());
	}

	/// <summary>
	/// Looks up the record named by the selected dropdown text. On success it shows every row,
	/// copies the record into the inputs, and swaps the confirm button for send. On null it only
	/// writes a message and leaves the layout as it was.
	/// </summary>
	public void ButtonConfirmHeroData()
	{
		// If heroList was empty, the options list is empty and this index is out of range.
		DataObject data = Data.Instance.GetHeroData ( input_SelectHeroID.options[ input_SelectHeroID.value ].text);

		if(data != null)
		{
			input_SelectHeroID.transform.parent.gameObject.SetActive(false);

			input_HeroID.transform.parent.gameObject.SetActive(true);
			input_HeroUIID.transform.parent.gameObject.SetActive(true);
			input_HeroNameEN.transform.parent.gameObject.SetActive(true);
			input_HeroNameTH.transform.parent.gameObject.SetActive(true);

			input_Rank.transform.parent.gameObject.SetActive(true);

			input_GoldPrice.transform.parent.gameObject.SetActive(true);
			input_GemPrice.transform.parent.gameObject.SetActive(true);
			input_CodeUnlock.transform.parent.gameObject.SetActive(true);
			input_SellAmount.transform.parent.gameObject.SetActive(true);

			input_Skill_1.transform.parent.gameObject.SetActive(true);
			input_Skill_2.transform.parent.gameObject.SetActive(true);
			input_Skill_3.transform.parent.gameObject.SetActive(true);

			input_StatGold.transform.parent.gameObject.SetActive(true);
			input_StatScore.transform.parent.gameObject.SetActive(true);
			input_StatExp.transform.parent.gameObject.SetActive(true);
			input_StatControl.transform.parent.gameObject.SetActive(true);
			input_StatLuck.transform.parent.gameObject.SetActive(true);

			input_ShotNoteTH.transform.parent.gameObject.SetActive(true);
			input_ShotNoteEN.transform.parent.gameObject.SetActive(true);

			input_PassiveNoteTH_1.transform.parent.gameObject.SetActive(true);
			input_PassiveNoteTH_2.transform.parent.gameObject.SetActive(true);
			input_PassiveNoteTH_3.transform.parent.gameObject.SetActive(true);
			input_PassiveNoteEN_1.transform.parent.gameObject.SetActive(true);
			input_PassiveNoteEN_2.transform.parent.gameObject.SetActive(true);
			input_PassiveNoteEN_3.transform.parent.gameObject.SetActive(true);

			input_UnlockNoteTH.transform.parent.gameObject.SetActive(true);
			input_UnlockNoteEN.transform.parent.gameObject.SetActive(true);

			input_HeroID.text = data.id;
			input_HeroUIID.text = data.uiid;
			input_HeroNameEN.text = data.nameEN;
			input_HeroNameTH.text = data.nameTH;
			// Picks the option whose text equals the record's rank; if several match, the last one
			// wins. With options "S", "A", "B" and rank "A", value becomes 1. If nothing matches,
			// the previous selection stays.
			for (int i = 0; i < input_Rank.options.Count; i++) 
			{
				if (input_Rank.options[i].text == data.rank) 
				{
					input_Rank.value = i;
				}
			}
			input_GoldPrice.text = data.goldPrice;
			input_GemPrice.text = data.gemPrice;
			input_CodeUnlock.text = data.codeUnlock;

			input_Skill_1.text = data.skill_1;
			input_Skill_2.text = data.skill_2;
			input_Skill_3.text = data.skill_3;

			// Numeric stats are turned into text here and posted back later as that text.
			input_StatGold.text = data.statGold.ToString();
			input_StatScore.text = data.statScore.ToString();
			input_StatExp.text = data.statExp.ToString();
			input_StatControl.text = data.statControl.ToString();
			input_StatLuck.text = data.statLuck.ToString();

			input_ShotNoteTH.text = data.shotNoteTH;
			input_ShotNoteEN.text = data.shotNoteEN;

			input_PassiveNoteTH_1.text = data.passiveNoteTH_1;
			input_PassiveNoteTH_2.text = data.passiveNoteTH_2;
			input_PassiveNoteTH_3.text = data.passiveNoteTH_3;

			input_PassiveNoteEN_1.text = data.passiveNoteEN_1;
			input_PassiveNoteEN_2.text = data.passiveNoteEN_2;
			input_PassiveNoteEN_3.text = data.passiveNoteEN_3;

			input_UnlockNoteTH.text = data.unlockNoteTH;
			input_UnlockNoteEN.text = data.unlockNoteEN;

			buttonSendData.SetActive(true);
			buttonConfirmHeroID.SetActive(false);
		}
		else
		{
			textDebug.text = "Cannot get this hero id.";
		}
	}

	/// <summary>
	/// Fills the form the same way as ButtonConfirmHeroData but leaves both buttons unchanged.
	/// RefreshHeroData calls it after a post so the form shows the reloaded record.
	/// </summary>
	public void DisplaySkill()
	{
		// The key is the dropdown selection, not input_HeroID. After a create, the form therefore
		// shows the hero still selected in the dropdown rather than the new one.
		DataObject data = Data.Instance.GetHeroData ( input_SelectHeroID.options[ input_SelectHeroID.value ].text);

		if(data != null)
		{
			input_SelectHeroID.transform.parent.gameObject.SetActive(false);

			input_HeroID.transform.parent.gameObject.SetActive(true);
			input_HeroUIID.transform.parent.gameObject.SetActive(true);
			input_HeroNameEN.transform.parent.gameObject.SetActive(true);
			input_HeroNameTH.transform.parent.gameObject.SetActive(true);

			input_Rank.transform.parent.gameObject.SetActive(true);

			input_GoldPrice.transform.parent.gameObject.SetActive(true);
			input_GemPrice.transform.parent.gameObject.SetActive(true);
			input_CodeUnlock.transform.parent.gameObject.SetActive(true);
			input_SellAmount.transform.parent.gameObject.SetActive(true);

			input_Skill_1.transform.parent.gameObject.SetActive(true);
			input_Skill_2.transform.parent.gameObject.SetActive(true);
			input_Skill_3.transform.parent.gameObject.SetActive(true);

			input_StatGold.transform.parent.gameObject.SetActive(true);
			input_StatScore.transform.parent.gameObject.SetActive(true);
			input_StatExp.transform.parent.gameObject.SetActive(true);
			input_StatControl.transform.parent.gameObject.SetActive(true);
			input_StatLuck.transform.parent.gameObject.SetActive(true);

			input_ShotNoteTH.transform.parent.gameObject.SetActive(true);
			input_ShotNoteEN.transform.parent.gameObject.SetActive(true);

			input_PassiveNoteTH_1.transform.parent.gameObject.SetActive(true);
			input_PassiveNoteTH_2.transform.parent.gameObject.SetActive(true);
			input_PassiveNoteTH_3.transform.parent.gameObject.SetActive(true);
			input_PassiveNoteEN_1.transform.parent.gameObject.SetActive(true);
			input_PassiveNoteEN_2.transform.parent.gameObject.SetActive(true);
			input_PassiveNoteEN_3.transform.parent.gameObject.SetActive(true);

			input_UnlockNoteTH.transform.parent.gameObject.SetActive(true);
			input_UnlockNoteEN.transform.parent.gameObject.SetActive(true);

			input_HeroID.text = data.id;
			input_HeroUIID.text = data.uiid;
			input_HeroNameEN.text = data.nameEN;
			input_HeroNameTH.text = data.nameTH;
			for (int i = 0; i < input_Rank.options.Count; i++) 
			{
				if (input_Rank.options[i].text == data.rank) 
				{
					input_Rank.value = i;
				}
			}
			input_GoldPrice.text = data.goldPrice;
			input_GemPrice.text = data.gemPrice;
			input_CodeUnlock.text = data.codeUnlock;

			input_Skill_1.text = data.skill_1;
			input_Skill_2.text = data.skill_2;
			input_Skill_3.text = data.skill_3;

			input_StatGold.text = data.statGold.ToString();
			input_StatScore.text = data.statScore.ToString();
			input_StatExp.text = data.statExp.ToString();
			input_StatControl.text = data.statControl.ToString();
			input_StatLuck.text = data.statLuck.ToString();

			input_ShotNoteTH.text = data.shotNoteTH;
			input_ShotNoteEN.text = data.shotNoteEN;

			input_PassiveNoteTH_1.text = data.passiveNoteTH_1;
			input_PassiveNoteTH_2.text = data.passiveNoteTH_2;
			input_PassiveNoteTH_3.text = data.passiveNoteTH_3;

			input_PassiveNoteEN_1.text = data.passiveNoteEN_1;
			input_PassiveNoteEN_2.text = data.passiveNoteEN_2;
			input_PassiveNoteEN_3.text = data.passiveNoteEN_3;

			input_UnlockNoteTH.text = data.unlockNoteTH;
			input_UnlockNoteEN.text = data.unlockNoteEN;
		}
		else
		{
			textDebug.text = "Cannot get this hero id.";
		}
	}

	/// <summary>
	/// Yielding on the nested coroutine waits until the hero data request has finished before the
	/// create layout is built.
	/// </summary>
	IEnumerator WaitInitHeroData()
	{
		yield return StartCoroutine(Data.Instance.GetHeroData());
		ButtonCreateHero();
	}

	/// <summary>
	/// Same wait-then-act pattern, so DisplaySkill reads the list as it stands after the server
	/// change.
	/// </summary>
	IEnumerator RefreshHeroData()
	{
		yield return StartCoroutine(Data.Instance.GetHeroData());

		DisplaySkill();
	}

	/// <summary>
	/// Builds a form from every field whatever the mode, posts it to url, shows the reply or the
	/// error, and then refreshes the hero data.
	/// </summary>
	IEnumerator WaitWWW()
	{
		// Each enum value maps to its own name. The string stays empty only if typeAction holds a
		// value outside the three names.
		string typeActionStr = string.Empty;

		if(typeAction == TypeAction.Create)
		{
			typeActionStr = "Create";
		}
		if(typeAction == TypeAction.Update)
		{
			typeActionStr = "Update";
		}
		if(typeAction == TypeAction.Delete)
		{
			typeActionStr = "Delete";
		}

		WWWForm form = new WWWForm();
		form.AddField("typeaction", typeActionStr);
		// In delete mode the field rows are hidden, so the id comes from the dropdown. Otherwise
		// it comes from input_HeroID, which in update mode holds the loaded id unless it was
		// edited.
		form.AddField("heroid", typeAction == TypeAction.Delete ? input_SelectHeroID.options[ input_SelectHeroID.value ].text : input_HeroID.text);
		form.AddField("herouiid", input_HeroUIID.text);
		form.AddField("heronameen", input_HeroNameEN.text);
		form.AddField("heronameth", input_HeroNameTH.text);
		// Throws if the rank dropdown has no options, since value would index an empty list.
		form.AddField("rank", input_Rank.options[ input_Rank.value ].text);
		form.AddField("goldprice", input_GoldPrice.text);
		form.AddField("gemprice", input_GemPrice.text);
		form.AddField("codeunlock", input_CodeUnlock.text);
		form.AddField("sellamount", input_SellAmount.text);
		form.AddField("skill1", input_Skill_1.text);
		form.AddField("skill2", input_Skill_2.text);
		form.AddField("skill3", input_Skill_3.text);
		form.AddField("statgold", input_StatGold.text);
		// These keys are camelCase while the others are lowercase; they are sent exactly as
		// written.
		form.AddField("statScore", input_StatScore.text);
		form.AddField("statExp", input_StatExp.text);
		form.AddField("statControl", input_StatControl.text);
		form.AddField("statLuck", input_StatLuck.text);
		form.AddField("shotnoteth", input_ShotNoteTH.text);
		form.AddField("shotnoteen", input_ShotNoteEN.text);
		form.AddField("passivenoteth1", input_PassiveNoteTH_1.text);
		form.AddField("passivenoteth2", input_PassiveNoteTH_2.text);
		form.AddField("passivenoteth3", input_PassiveNoteTH_3.text);
		form.AddField("passivenoteen1", input_PassiveNoteEN_1.text);
		form.AddField("passivenoteen2", input_PassiveNoteEN_2.text);
		form.AddField("passivenoteen3", input_PassiveNoteEN_3.text);
		form.AddField("unlocknoteth", input_UnlockNoteTH.text);
		form.AddField("unlocknoteen", input_UnlockNoteEN.text);

		// Passing a form makes WWW send a POST request with these fields.
		WWW www = new WWW (url, form);

		// Suspends the coroutine until the request completes or fails.
		yield return www;

		// A null error means the request succeeded, and the response body is shown as received.
		if(www.error == null)
		{
			textDebug.text = www.text;
		}
		else
		{
			Debug.Log("[Error] : " + www.error);
			textDebug.text = "[Error] : " + www.error;
		}

		// The refresh runs after both success and error, so the form always reflects the reloaded
		// list.
		StartCoroutine (RefreshHeroData());
	}
}
