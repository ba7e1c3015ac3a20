/*
 * Keeps a session alive by posting to the "Session" call every refreshRate seconds through
 * CallWWWManager, then parses the '|'-separated reply in Callback_Session. That reply drives room
 * invites, broadcast messages, the meat timer and count, server time, friend refreshes and the ads
 * island. Messages taken from the reply go into boardcastList, and a second coroutine shows them
 * one at a time. Start sets the static instance and launches both loops, skipping the broadcast
 * loop when InfoManager is absent; Resume launches them again.
 */
using Facebook.Unity;
using Facebook.Unity.MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SessionUpdate : MonoBehaviour
{
	public float refreshRate;

	public string roomName;

	public bool isInvite;

	/// <summary>
	/// Assigned in Start, so it refers to the most recently started component.
	/// </summary>
	public static SessionUpdate instance;

	/// <summary>
	/// Queue of broadcast texts: UpdateBoardcast shows and removes the front entry, and
	/// Callback_Session adds new ones, skipping duplicates.
	/// </summary>
	public List<string> boardcastList = new List<string>();

	/// <summary>
	/// Taken from field 7 of each session reply.
	/// </summary>
	public int currentTime;

	public void Start()
	{
		SessionUpdate.instance = this;
		base.StartCoroutine(this.UpdateSession());
		if (InfoManager.instance != null)
		{
			base.StartCoroutine(this.UpdateBoardcast());
		}
	}

	/// <summary>
	/// Starts new coroutines without stopping earlier ones. It also clears isCountTimeMeat so the
	/// next reply with a positive meat time starts a new countdown.
	/// </summary>
	public void Resume()
	{
		base.StartCoroutine(this.UpdateSession());
		if (InfoManager.instance != null)
		{
			base.StartCoroutine(this.UpdateBoardcast());
		}
		if (InfoManager.instance != null)
		{
			InfoManager.instance.uiInfo.isCountTimeMeat = false;
		}
	}

	public void CancelInvite()
	{
		// When not logged in to Facebook, an empty string is sent as facebookid.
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
		CallWWWManager.Instance.CallWWW("CancelInviteToRoom", new CallWWWManager.FunctionCallback(this.Callback_CancelInvite), dataOption, false, string.Empty);
	}

	/// <summary>
	/// Waits for each request to finish before the delay starts, so requests never overlap and the
	/// real interval is refreshRate plus the request time. If InfoManager is missing, only the
	/// delay runs.
	/// </summary>
	private IEnumerator UpdateSession()
	{
		for (;;)
		{
			if (InfoManager.instance != null)
			{
				CallWWWManager.DataOption dO = new CallWWWManager.DataOption();
				dO.fieldName.Add("userid");
				dO.fieldName.Add("udid");
				dO.fieldName.Add("amountfriend");
				dO.fieldName.Add("amountfriendinv");
				dO.fieldParam.Add(SaveDataOnDevice.GetUDID());
				dO.fieldParam.Add(SystemInfo.deviceUniqueIdentifier);
				dO.fieldParam.Add(InfoManager.instance.friendIDList.Count - 1);
				dO.fieldParam.Add(InfoManager.instance.friendRequestWindowObject.Count);
				yield return base.StartCoroutine(CallWWWManager.Instance.WaitCallWWW("Session", new CallWWWManager.FunctionCallback(this.Callback_Session), dO, false, string.Empty));
			}
			yield return new WaitForSeconds(this.refreshRate);
		}
	}

	/// <summary>
	/// Runs once per new invite: after refreshRate seconds it sends CancelInviteToRoom for this
	/// device.
	/// </summary>
	private IEnumerator WaitCancelRoom()
	{
		yield return new WaitForSeconds(this.refreshRate);
		CallWWWManager.DataOption dO = new CallWWWManager.DataOption();
		dO.fieldName.Add("userid");
		dO.fieldName.Add("udid");
		dO.fieldParam.Add(SaveDataOnDevice.GetUDID());
		dO.fieldParam.Add(SystemInfo.deviceUniqueIdentifier);
		Debug.Log("UserID Send : " + SaveDataOnDevice.GetUDID());
		Debug.Log("UDID Send : " + SystemInfo.deviceUniqueIdentifier);
		yield return base.StartCoroutine(CallWWWManager.Instance.WaitCallWWW("CancelInviteToRoom", new CallWWWManager.FunctionCallback(this.Callback_CancelInvite), dO, false, string.Empty));
		yield break;
	}

	/// <summary>
	/// Downloads the inviter's profile picture into the invite window sprite; on a download error
	/// nothing changes.
	/// </summary>
	private IEnumerator GetpictureWithList(string fbID)
	{
		WWW www = new WWW("https://graph.facebook.com/v2.4/" + fbID + "/picture");
		yield return www;
		if (www.error == null)
		{
			Rect rec = new Rect(0f, 0f, (float)www.texture.width, (float)www.texture.height);
			Vector2 pivot = new Vector2(0.5f, 0.5f);
			if (InfoManager.instance != null)
			{
				InfoManager.instance.uiInfo.inviteWindowTab_Picture.sprite = Sprite.Create(www.texture, rec, pivot);
			}
		}
		yield break;
	}

	/// <summary>
	/// Shows the front message, waits frame by frame until TextBoardcast.isPlaying turns false,
	/// then removes it. The broadcast root is hidden while the queue is empty.
	/// </summary>
	private IEnumerator UpdateBoardcast()
	{
		for (;;)
		{
			if (this.boardcastList.Count > 0)
			{
				if (InfoManager.instance != null)
				{
					InfoManager.instance.uiInfo.root_Boardcast.SetActive(true);
					InfoManager.instance.uiInfo.boardcastText.text = this.boardcastList[0];
					InfoManager.instance.uiInfo.boardcastText.GetComponent<TextBoardcast>().Play();
					bool isPlaying = InfoManager.instance.uiInfo.boardcastText.GetComponent<TextBoardcast>().isPlaying;
					while (isPlaying)
					{
						yield return null;
						isPlaying = InfoManager.instance.uiInfo.boardcastText.GetComponent<TextBoardcast>().isPlaying;
					}
					this.boardcastList.RemoveRange(0, 1);
				}
			}
			else if (InfoManager.instance != null)
			{
				InfoManager.instance.uiInfo.root_Boardcast.SetActive(false);
			}
			yield return null;
		}
	}

	/// <summary>
	/// A reply starting with "Fail" is an error message; any other reply is a list of fields split
	/// on '|'.
	/// </summary>
	public void Callback_Session(Result result)
	{
		if (result.error != null)
		{
			Debug.Log(result.error);
		}
		else
		{
			Debug.Log(result.text);
			// The length check guarantees the four characters Substring(0, 4) reads.
			if (result.text.Length > 3)
			{
				if (result.text.Substring(0, 4) == "Fail")
				{
					Debug.Log(result.text.Substring(8));
					if (result.text.Substring(8) == "this id has logined.")
					{
						Debug.Log(result.error);
						MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("OtherLogin"), delegate
						{
							Application.LoadLevel("LoginScene");
						}, true, false);
					}
					else
					{
						// The text after the first seven characters is split on '/' into an
						// English part [0] and a Thai part [1]. Other language codes show no
						// dialog, and the dialogs' OK action loads LoginScene.
						string[] array = result.text.Substring(7).Split(new char[]
						{
							'/'
						});
						if (LanguageSystem.Instance.nationTypeSelect == "EN")
						{
							MessageDialog.instance.ShowMessageDialog(array[0], delegate
							{
								Application.LoadLevel("LoginScene");
							}, true, false);
						}
						else if (LanguageSystem.Instance.nationTypeSelect == "TH")
						{
							MessageDialog.instance.ShowMessageDialog(array[1], delegate
							{
								Application.LoadLevel("LoginScene");
							}, true, false);
						}
					}
				}
				else
				{
					string[] array2 = result.text.Split(new char[]
					{
						'|'
					});
					// Fields read are: [1] room name (empty means no invite), [2] id for the
					// picture, [2] and [3] passed to HaveInvite, [4] broadcast text, [5] meat
					// seconds, [6] meat text, [7] currentTime, [8] friend cooldown flag, [9] ads
					// island flag and [11] friend request flag. Field [10] is not read.
					if (array2.Length > 1)
					{
						if (array2[1] != string.Empty)
						{
							if (InfoManager.instance != null)
							{
								InfoManager.instance.HaveInvite(array2[2], array2[3]);
								if (array2[2] != string.Empty)
								{
									base.StartCoroutine(this.GetpictureWithList(array2[2]));
								}
								this.roomName = array2[1];
								// The delayed cancel starts only when the state changes from no
								// invite to invite, not on every reply during the same invite.
								if (!this.isInvite)
								{
									base.StartCoroutine(this.WaitCancelRoom());
								}
								this.isInvite = true;
							}
						}
						else if (this.isInvite)
						{
							// An empty room name hides the invite only if one was showing.
							if (InfoManager.instance != null)
							{
								InfoManager.instance.HideInvite();
							}
							this.isInvite = false;
						}
						if (array2[4] != string.Empty)
						{
							// The text is queued only if no queued entry already matches it.
							bool flag = false;
							for (int i = 0; i < this.boardcastList.Count; i++)
							{
								if (this.boardcastList[i] == array2[4])
								{
									flag = true;
								}
							}
							if (!flag)
							{
								this.boardcastList.Add(array2[4]);
							}
						}
						if (array2[5] != string.Empty)
						{
							int timeMeat = int.Parse(array2[5]);
							if (timeMeat > 0 && InfoManager.instance != null)
							{
								InfoManager.instance.uiInfo.textTimeMeat.gameObject.SetActive(true);
								InfoManager.instance.uiInfo.timeMeat = timeMeat;
								// Starts the countdown coroutine only if one is not already
								// counting; later replies only update timeMeat.
								if (!InfoManager.instance.uiInfo.isCountTimeMeat)
								{
									base.StartCoroutine(InfoManager.instance.uiInfo.IECountTimeMeat());
								}
							}
						}
						// The meat text is left unchanged when the field is "0" or empty.
						if (array2[6] != "0" && array2[6] != string.Empty && InfoManager.instance != null)
						{
							InfoManager.instance.uiInfo.textMeat.text = array2[6];
						}
						this.currentTime = int.Parse(array2[7]);
						if (array2[8] == "1" && InfoManager.instance != null)
						{
							InfoManager.instance.RefreshFriendCoolDown();
						}
						if (array2[9] == "1")
						{
							if (InfoManager.instance != null)
							{
								InfoManager.instance.uiInfo.islandAds.SetActive(true);
							}
						}
						else if (InfoManager.instance != null)
						{
							InfoManager.instance.uiInfo.islandAds.SetActive(false);
						}
						if (array2[11] == "1" && InfoManager.instance != null)
						{
							InfoManager.instance.RefreshGetDataFriendRequest();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Only logs the server's reply.
	/// </summary>
	public void Callback_CancelInvite(Result result)
	{
		Debug.Log(result.text);
	}
}
