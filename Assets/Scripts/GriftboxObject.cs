/*
 * ButtonOpen marks the gift box window busy, records this box as selected and posts OpenGriftbox
 * with the user id and the number of boxes. Callback_OpenGriftbox turns the reply into Griftbox
 * values and passes them with this box to UIInfo.PlayAnimationOpenGriftBox. The shared flag
 * uiInfo.isOpenGriftbox blocks a second open while a request is in flight. This file clears it
 * only on failure.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using MiniJSON;

// One gift box of the gift box window: opening it spends friend points on the server, which answers
// what every box held ("Success|{ItemID, Value}|...", one a box; the first is this box's) or "Fail:...".
public class GriftboxObject : MonoBehaviour {
	public Image griftboxRoot;
	public GameObject itemRoot;
	public Image imgItem;
	public Text textValue;

	public void ButtonOpen() {
		UIInfo uiInfo = InfoManager.instance.uiInfo;
		// A tap on this or any other box is ignored until the flag is cleared.
		if(uiInfo.isOpenGriftbox)
			return;
		uiInfo.isOpenGriftbox = true;
		uiInfo.griftboxSelect = this;
		SoundController.myInstant.playSUI("Touch_Sound02");

		CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
		dataOption.fieldName.Add("userid");
		dataOption.fieldName.Add("amountbox");
		dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
		dataOption.fieldParam.Add(uiInfo.griftboxObjList.Length);
		CallWWWManager.Instance.CallWWW("OpenGriftbox", Callback_OpenGriftbox, dataOption);
	}

	public void Callback_OpenGriftbox(Result result) {
		UIInfo uiInfo = InfoManager.instance.uiInfo;
		if(result.error != null) {
			Debug.Log(result.error);
			uiInfo.isOpenGriftbox = false;
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), null, true, false);
			return;
		}

		Debug.Log(result.text);
		string[] splitResult = result.text.Split('|');
		// Any reply whose first part isn't Success, including "Fail:...", is shown as not enough
		// friend points.
		if(splitResult[0] != "Success") {
			uiInfo.isOpenGriftbox = false;
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("NotEnoughFriendPoint"), null, true, false);
			return;
		}

		List<Griftbox> griftboxs = new List<Griftbox>();
		// Starts at 1 to skip the status part; each later part is one JSON object, and a Value of
		// 5, whether a JSON number or the string "5", parses to 5 through ToString.
		for(int i = 1; i < splitResult.Length; i++) {
			Dictionary<string, object> dict = Json.Deserialize(splitResult[i]) as Dictionary<string, object>;
			Griftbox griftbox = new Griftbox();
			griftbox.itemID = dict["ItemID"].ToString();
			griftbox.value = int.Parse(dict["Value"].ToString());
			griftboxs.Add(griftbox);
		}

		uiInfo.PlayAnimationOpenGriftBox(this, griftboxs);
	}
}
