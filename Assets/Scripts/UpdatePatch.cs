/*
 * Posts a one-field form with an asset id and a mode to url. UpdatingPatch opens in create mode;
 * ButtonCreateAsset or ButtonUpdateAsset sets typeAction and shows the id row and the send button.
 * ButtonSendData runs WaitWWW, which writes the server's reply or error to textDebug.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UpdatePatch : MonoBehaviour {
	
	public string url;
	public GameObject rootUI, buttonSendData;
	public TypeAction typeAction;
	public Text textTypeAction;
	public InputField input_AssetID;
	public Text textDebug;

	public enum TypeAction
	{
		Create,
		Update,
		Delete
	}

	public void UpdatingPatch()
	{
		Debug.Log("Wait Updating patch");
		ButtonCreateAsset ();
	}

	public void ButtonCreateAsset()
	{
		input_AssetID.transform.parent.gameObject.SetActive(true);

		typeAction = TypeAction.Create;
		textTypeAction.text = typeAction.ToString();

		buttonSendData.SetActive(true);
	}

	public void ButtonUpdateAsset()
	{
		input_AssetID.transform.parent.gameObject.SetActive(true);

		typeAction = TypeAction.Update;
		textTypeAction.text = typeAction.ToString();

		buttonSendData.SetActive(true);
	}

	public void ButtonSendData() 
	{
		StartCoroutine(WaitWWW());
	}

	IEnumerator WaitWWW()
	{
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
		form.AddField("assetid", input_AssetID.text);

		// The id is sent as typed. No data is reloaded after the reply, unlike the hero form.
		WWW www = new WWW (url, form);

		yield return www;

		if(www.error == null)
		{
			textDebug.text = www.text;
		}
		else
		{
			Debug.Log("[Error] : " + www.error);
			textDebug.text = "[Error] : " + www.error;
		}
	}
}
