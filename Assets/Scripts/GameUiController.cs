/*
 * Drives the in-game interface for a turn-based networked game: header counters for gold, gem,
 * score and experience with floating change popups, a ping indicator, log lines, the tutorial
 * panel, and the card panels for choosing who plays first and for lucky draws. Awake publishes the
 * one instance through a static field so other game scripts can call into it. A card pick travels
 * in a loop: a button press checks local guards and sends the pick over Photon through MyPUN, and
 * the master and receiver methods here flip card animators, mark players ready and ask
 * GameMainScrip to recheck readiness. The card id list is kept in the same order as the children
 * of the active panel's Group, so one button index addresses both. Panels appear and vanish
 * through IECanvasGroupFade, and a per-frame countdown throttles repeated presses.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameUiController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, which runs before any Start, so other scripts can use it from their own
	/// Start; if several instances wake, the last one assigned is kept.
	/// </summary>
	public static GameUiController myInstant;
	public GameObject canvasCam;
	public Camera mainCam;
	public Transform goldTextTrans;
	public Transform gemTextTrans;
	public Transform scoreTextTrans;
	public Transform expTextTrans;
	public GameObject logPanel;
	public GameObject waitingOtherPlayersPanelObj;
	public GameObject popupObj;
	public GameObject yourTurnPanel;
	public GameObject whoPlayFirstPanel;
	public GameObject luckyDrawPanel;
	public GameObject resultPanel;
	public GameObject effectPanel;
	public GameObject pingPanel;
	/// <summary>
	/// Card ids in the same order as the children of the who-play-first or lucky-draw Group. Both
	/// flows clear and refill it, so it only ever holds the ids of one panel's cards.
	/// </summary>
	public List<int> nowShowCardIdListInt = new List<int>();
	[HideInInspector] public GameObject tutorialPanel;
	public UnityEngine.UI.InputField testNextDiceScore;
	public UnityEngine.UI.Text waittingConnectText;
	/// <summary>
	/// Lets the local player pick a lucky-draw card. It is set only when the draw panel is ready
	/// and it is this client's turn, and cleared by a local pick or when any pick is applied.
	/// </summary>
	[HideInInspector] public bool canActionBool;
	/// <summary>
	/// Frame countdown that Update lowers by one each frame. Presses are ignored until it is zero:
	/// 10 frames after a card pick, 120 after the exit button.
	/// </summary>
	public int delayPressInt;
	/// <summary>
	/// One flag per player slot, reallocated each who-play-first round. On the master it records
	/// which players already have an accepted pick, so later picks from them are dropped.
	/// </summary>
	private bool[] checkSelected;

	void Awake(){
		myInstant = this;
	}

	// Use this for initialization
	void Start ()
	{
		// The waiting panel fades in at once and is faded out when who-play-first starts outside
		// tutorial mode.
		showWaitOtherPlayer ();
		StartCoroutine (showPing ());
	}

	public void showWaitOtherPlayer ()
	{
		Debug.Log ("show waiting panel");
		StartCoroutine (IECanvasGroupFade (waitingOtherPlayersPanelObj, true, 0.25f, true));
	}

	/// <summary>
	/// Polls every frame with no end. Under 100 ms lights child 4, under 200 ms child 3, anything
	/// else child 2; for example ping 150 gives 3. When disconnected the status stays 0, so
	/// children 1 to 4 are all switched off. Child 0 is never touched, so pingPanel needs at least
	/// five children.
	/// </summary>
	IEnumerator showPing ()
	{
		while (true) {
			int pingStatus = 0;
			if (PhotonNetwork.connected) {
				int ping = PhotonNetwork.GetPing ();
				if (ping < 100) {
					pingStatus = 4;
				} else if (ping < 200) {
					pingStatus = 3;
				} else {
					pingStatus = 2;
				}
			}
			for (int i = 1; i <= 4; i++) {
				if (i == pingStatus) {
					pingPanel.transform.GetChild (i).gameObject.SetActive (true);
				} else {
					pingPanel.transform.GetChild (i).gameObject.SetActive (false);
				}
			}
			yield return new WaitForEndOfFrame ();
		}
	}

	/// <summary>
	/// Spawns the tutorial prefab under the canvas and stretches it to the canvas rect through
	/// SetSize. It waits one frame before fixing the localized text and starting the tutorial for
	/// the current event number, which gives the new panel a frame to start up.
	/// </summary>
	public IEnumerator IEStartTutorial ()
	{
		GameObject underCharObj = (GameObject)Instantiate (Resources.Load ("Game/Tutorial/TutorialPanel"));
		underCharObj.transform.SetParent (canvasCam.transform);
		RectTransform trans = canvasCam.GetComponent<RectTransform> ();
		SetSize (underCharObj.GetComponent<RectTransform> (), new Vector2 (trans.rect.size.x, trans.rect.size.y));
		underCharObj.transform.localPosition = new Vector3 (0, 0, 0);
		underCharObj.transform.localScale = new Vector3 (1, 1, 1);
		underCharObj.transform.localRotation = Quaternion.identity;
		yield return null;
		InGameLocalizer.myInstant.fixTutorialUIText ();
		StartCoroutine (InGameTutorial.myInstant.IEshowTutorial (GameMainScrip.myInstant.thisGame.nowEventGameInt));
	}

	public void showTutorial (int tutorialInt)
	{
		StartCoroutine (InGameTutorial.myInstant.IEshowTutorial (GameMainScrip.myInstant.thisGame.nowEventGameInt));
	}

	/// <summary>
	/// Adds one localized line under the first child of logPanel, built from the log number, the
	/// two names and the value. Each line destroys itself after 3.5 seconds, so the panel only
	/// holds recent lines.
	/// </summary>
	public void showLogWithMessage (int logNumber, string user, string reciever = "", int value = 0)
	{
		GameObject log = Instantiate (Resources.Load ("Game/Prefab/Log/Log")) as GameObject;
		log.transform.SetParent (logPanel.transform.GetChild (0));
		log.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
		log.transform.localPosition = new Vector3 (0, 0, 0);
		log.transform.localRotation = Quaternion.identity;
		log.GetComponent<Text> ().text = InGameLocalizer.myInstant.GetSkillLog (logNumber, user, reciever, value);
		Destroy (log, 3.5f);
	}

	//-------- GOLD TEXT

	public void addGoldPlayer (PlayerClass senderPlayer, int valuePlus)
	{
		// Clamps the change so the total of start gold and in-game gold never drops below zero.
		// Example: start 100, in-game -30, so 70 held; a change of -100 becomes -70 and the total
		// ends at 0.
		int addValue = valuePlus;
		int myGold = senderPlayer.goldStart + senderPlayer.goldGetInGame;
		if (myGold + addValue < 0) {
			addValue = -myGold;
		}
		senderPlayer.goldGetInGame += addValue;
		// Only the local player's header is redrawn; other players' gold changes silently. The
		// format groups thousands with no decimals: 1234567 shows as "1,234,567" and 0 as "0".
		if (GameMainScrip.myInstant.iamPlayer == senderPlayer) {
			goldTextTrans.GetComponent<Text> ().text = string.Format ("{0:#,###0}", GameMainScrip.myInstant.iamPlayer.goldGetInGame + GameMainScrip.myInstant.iamPlayer.goldStart);
			// The popup colour and sign follow the requested valuePlus, but the number shown is
			// the clamped addValue. With 0 gold and a change of -50, the popup is red and reads
			// "0".
			if (valuePlus != 0) {
				GameObject valuePlusObject = Instantiate (Resources.Load ("Game/Prefab/Header/valuePlusText")) as GameObject;
				valuePlusObject.transform.SetParent (goldTextTrans);
				valuePlusObject.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
				valuePlusObject.transform.localPosition = Vector3.zero;
				valuePlusObject.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
				valuePlusObject.transform.localRotation = Quaternion.identity;
				if (valuePlus > 0) {
					valuePlusObject.GetComponent<Text> ().color = new Color32 (211, 139, 41, 255);
					valuePlusObject.GetComponent<Text> ().text = "+" + string.Format ("{0:#,###0}", addValue);
				}
				else if (valuePlus < 0) {
					valuePlusObject.GetComponent<Text> ().color = new Color32 (204, 23, 20, 255);
					valuePlusObject.GetComponent<Text> ().text = string.Format ("{0:#,###0}", addValue);
				}			
				// Each popup removes itself after 1.5 seconds.
				Destroy (valuePlusObject, 1.5f);
			}
		}
	}

	/// <summary>
	/// Ends the match without a way back. The UserID is read from the Photon player properties
	/// before the disconnect, then GameMainScrip coroutines stop, the phase is set to endGame, and
	/// the dialog's callback returns to the main menu.
	/// </summary>
	public void showMessageAndEndGameNotComeBack (string message)
	{
		if (Data.Instance != null) {
			Data.Instance.SendDataPlayer (0, 0, 0, 0, 0, 0, 0, string.Empty, PhotonNetwork.player.CustomProperties["UserID"].ToString(), string.Empty, string.Empty, string.Empty);
		}
		GameMainScrip.myInstant.myStopAllCoroutines ();
		PhotonNetwork.Disconnect ();
		GameMainScrip.myInstant.thisGame.gamePhase = MainGameClass.GamePhase.endGame;
		MessageDialog.instance.ShowMessageDialog (message, delegate() {
			MyPUN.myInstant.gotoMainMenu();
		}, true, false);
	}

	public void SetGoldPlayer (int value)
	{
		// Writes the header text only: player data is untouched and no popup appears, unlike
		// addGoldPlayer.
		goldTextTrans.GetComponent<Text> ().text = string.Format ("{0:#,###0}", value);
	}

	//-------- GEM TEXT

	public void addGemPlayer (PlayerClass senderPlayer, int valuePlus)
	{
		// Unlike gold, gems have no clamp, so the in-game amount can take the total below zero;
		// the popup shows valuePlus as given.
		senderPlayer.gemGetInGame += valuePlus;
		if (GameMainScrip.myInstant.iamPlayer == senderPlayer) {
			gemTextTrans.GetComponent<Text> ().text = string.Format ("{0:#,###0}", GameMainScrip.myInstant.iamPlayer.gemGetInGame + GameMainScrip.myInstant.iamPlayer.gemStart);
			if (valuePlus != 0) {
				GameObject valuePlusObject = Instantiate (Resources.Load ("Game/Prefab/Header/valuePlusText")) as GameObject;
				valuePlusObject.transform.SetParent (gemTextTrans);
				valuePlusObject.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
				valuePlusObject.transform.localPosition = Vector3.zero;
				valuePlusObject.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
				valuePlusObject.transform.localRotation = Quaternion.identity;
				if (valuePlus > 0) {
					valuePlusObject.GetComponent<Text> ().color = new Color32 (33, 179, 229, 255);
					valuePlusObject.GetComponent<Text> ().text = "+" + string.Format ("{0:#,###0}", valuePlus);
				}
				else if (valuePlus < 0) {
					valuePlusObject.GetComponent<Text> ().color = new Color32 (204, 23, 20, 255);
					valuePlusObject.GetComponent<Text> ().text = string.Format ("{0:#,###0}", valuePlus);
				}
				Destroy (valuePlusObject, 1.5f);
			}
		}
	}

	public void SetGemPlayer (int value)
	{
		gemTextTrans.GetComponent<Text> ().text = string.Format ("{0:#,###0}", value);
	}

	//-------- SCORE TEXT

	public void addScorePlayer (PlayerClass senderPlayer, int valuePlus)
	{
		senderPlayer.scoreGetInGame += valuePlus;
		if (GameMainScrip.myInstant.iamPlayer == senderPlayer) {
			// The score header shows only the amount earned this game, with no start value added.
			scoreTextTrans.GetComponent<Text> ().text = string.Format ("{0:#,###0}", GameMainScrip.myInstant.iamPlayer.scoreGetInGame);
			if (valuePlus != 0) {
				GameObject valuePlusObject = Instantiate (Resources.Load ("Game/Prefab/Header/valuePlusText")) as GameObject;
				valuePlusObject.transform.SetParent (scoreTextTrans);
				valuePlusObject.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
				valuePlusObject.transform.localPosition = Vector3.zero;
				valuePlusObject.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
				valuePlusObject.transform.localRotation = Quaternion.identity;
				if (valuePlus > 0) {
					valuePlusObject.GetComponent<Text> ().color = new Color32 (204, 51, 102, 255);
					valuePlusObject.GetComponent<Text> ().text = "+" + string.Format ("{0:#,###0}", valuePlus);
				}
				else if (valuePlus < 0) {
					valuePlusObject.GetComponent<Text> ().color = new Color32 (204, 23, 20, 255);
					valuePlusObject.GetComponent<Text> ().text = string.Format ("{0:#,###0}", valuePlus);
				}
				Destroy (valuePlusObject, 1.5f);
			}
		}
	}

	public void SetScorePlayer (int value)
	{
		scoreTextTrans.GetComponent<Text> ().text = string.Format ("{0:#,###0}", value);
	}

	//-------- EXP TEXT

	public void addExpPlayer (PlayerClass senderPlayer, int valuePlus)
	{
		senderPlayer.expGetInGame += valuePlus;
		if (GameMainScrip.myInstant.iamPlayer == senderPlayer) {
			// Like score, the experience header shows only the amount earned this game.
			expTextTrans.GetComponent<Text> ().text = string.Format ("{0:#,###0}", GameMainScrip.myInstant.iamPlayer.expGetInGame);
			if (valuePlus != 0) {
				GameObject valuePlusObject = Instantiate (Resources.Load ("Game/Prefab/Header/valuePlusText")) as GameObject;
				valuePlusObject.transform.SetParent (expTextTrans);
				valuePlusObject.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
				valuePlusObject.transform.localPosition = Vector3.zero;
				valuePlusObject.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
				valuePlusObject.transform.localRotation = Quaternion.identity;
				if (valuePlus > 0) {
					valuePlusObject.GetComponent<Text> ().color = new Color32 (0, 219, 139, 255);
					valuePlusObject.GetComponent<Text> ().text = "+" + string.Format ("{0:#,###0}", valuePlus);
				}
				else if (valuePlus < 0) {
					valuePlusObject.GetComponent<Text> ().color = new Color32 (204, 23, 20, 255);
					valuePlusObject.GetComponent<Text> ().text = string.Format ("{0:#,###0}", valuePlus);
				}
				Destroy (valuePlusObject, 1.5f);
			}
		}
	}

	public void SetExpPlayer (int value)
	{
		expTextTrans.GetComponent<Text> ().text = string.Format ("{0:#,###0}", value);
	}

	//-------- VALUE PLUS

	private void addEffectValuePlus (Transform barTransfrom, int valuePlus)
	{
		// Zero changes spawn nothing. This popup sits at a fixed offset of (60, -60) from the bar
		// and uses plain green or red.
		if (valuePlus != 0) {
			GameObject valuePlusObject = Instantiate (Resources.Load ("Game/Prefab/Header/valuePlusText")) as GameObject;
			valuePlusObject.transform.SetParent (barTransfrom);
			valuePlusObject.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
			valuePlusObject.transform.localPosition = new Vector3 (60, -60, 0);
			valuePlusObject.transform.localRotation = Quaternion.identity;
			if (valuePlus > 0) {
				valuePlusObject.GetComponent<Text> ().color = Color.green;
				valuePlusObject.GetComponent<Text> ().text = "+" + string.Format ("{0:#,###0}", valuePlus);
			}
			else if (valuePlus < 0) {
				valuePlusObject.GetComponent<Text> ().color = Color.red;
				valuePlusObject.GetComponent<Text> ().text = string.Format ("{0:#,###0}", valuePlus);
			}
			Destroy (valuePlusObject, 1.5f);
		}
	}

	//---------- WHO PLAY FIRST

	public IEnumerator IEAllGetStartWhoPlayFirst (string packString)
	{
		// packString is a comma-separated list of card ids and must hold at least maxPlayer
		// integer entries; int.Parse throws on anything else.
		int maxPlayer = GameMainScrip.myInstant.thisGame.maxPlayer;
		checkSelected = new bool[maxPlayer];
		if (GameMainScrip.myInstant.thisGame.mainMode != MainGameClass.MainMode.tutorial) {
			StartCoroutine (myInstant.IECanvasGroupFade (myInstant.waitingOtherPlayersPanelObj, false, 0.25f, true));
			SoundController.myInstant.startPlayBGM ();
		}
		GameMainScrip.myInstant.thisGame.gamePhase = MainGameClass.GamePhase.selectWhoFirst;
		// Every player starts with turn index -1 and not ready. preSelectFirstCard only sends a
		// pick while the local index is still -1.
		for (int i = 0; i < maxPlayer; i++) {
			GameMainScrip.myInstant.thisGame.playerList [i].index = -1;
			GameMainScrip.myInstant.thisGame.playerList [i].ready = false;
			checkSelected [i] = false;
		}
		SoundController.myInstant.playSE ("cardopen");
		SoundController.myInstant.playVoice ("whoPlayFrist");
		string[] repacking = packString.Split (',');
		StartCoroutine (IECanvasGroupFade (whoPlayFirstPanel, true, 0.25f, true));
		Transform tempCardGroup = whoPlayFirstPanel.transform.Find ("Group");
		// Children are removed from the end backwards. Destroy takes effect at the end of the
		// frame, so the 0.1 second wait lets old cards vanish before new ones are added and child
		// indexes stay aligned with the id list.
		for (int j = tempCardGroup.childCount - 1; j >= 0; j--) {
			Destroy (tempCardGroup.GetChild (j).gameObject);
		}
		nowShowCardIdListInt.Clear ();
		yield return new WaitForSeconds (0.1f);
		for (int i = 0; i < maxPlayer; i++) {
			GameObject tempCard = Instantiate (Resources.Load ("Game/UI/WhoPlayFrist/Card")) as GameObject;
			tempCard.transform.SetParent (tempCardGroup);
			tempCard.transform.localScale = new Vector3 (1, 1, 1);
			addFirstSelectCardListenner (tempCard.AddComponent<Button> (), i);
			nowShowCardIdListInt.Add (int.Parse (repacking [i]));
			// The label is the id plus one, so id 0 shows "1".
			tempCard.transform.Find ("Panel/FrontCard/numberText").GetComponent<Text> ().text = (int.Parse (repacking [i]) + 1).ToString ();
		}
		yield return new WaitForSeconds (0.1f);
		InGameTimeManager.myInstant.startCountTimeSelectCard ();
		// In tutorial mode the stage is not set here; otherwise it is set after a 4 second pause.
		if (GameMainScrip.myInstant.thisGame.mainMode != MainGameClass.MainMode.tutorial) {
			yield return new WaitForSeconds (4f);
			GameMainScrip.myInstant.thisGame.gameStage = MainGameClass.GameStage.waitForSelectFirstCard;
		}
	}

	/// <summary>
	/// Tutorial only: once the local player picks, the other of the first two cards is given id 1
	/// and the label "2". Insert followed by RemoveAt replaces the entry in place: with [0,0] and a
	/// pick of 0, index is 1, giving [0,1,0] and then [0,1].
	/// </summary>
	void changeOtherFirstCard (int playerSelectIndex)
	{
		int index;
		if (playerSelectIndex == 0) {
			index = 1;
		}
		else {
			index = 0;
		}
		Transform tempCardGroup = whoPlayFirstPanel.transform.Find ("Group");
		Transform otherCard = tempCardGroup.GetChild (index);
		otherCard.Find ("Panel/FrontCard/numberText").GetComponent<Text> ().text = "2";
		nowShowCardIdListInt.Insert (index, 1);
		nowShowCardIdListInt.RemoveAt (index + 1);
		GameMainScrip.myInstant.thisGame.gameStage = MainGameClass.GameStage.waitForSelectFirstCard;
	}

	//---------- LUCKY DRAW

	public IEnumerator IEStartLuckDraw (string packString)
	{
		Debug.Log ("IEStartLuckDraw Time = " + GameMainScrip.myInstant.thisGame.eventInt);

		// The loop stops one short of the split length, so the last entry never becomes a card.
		// For example "3,7,12," splits into four parts and yields three cards.
		string[] repacking = packString.Split (',');
		StartCoroutine (IECanvasGroupFade (luckyDrawPanel, true, 0.25f, true));
		Transform tempCardGroup = luckyDrawPanel.transform.Find ("Group");
		for (int i = tempCardGroup.childCount - 1; i >= 0; i--) {
			Destroy (tempCardGroup.GetChild (i).gameObject);
		}
		nowShowCardIdListInt.Clear ();
		yield return new WaitForSeconds (0.1f);
		SoundController.myInstant.playSE ("cardopen");
		canActionBool = false;
		for (int i = 0; i < repacking.Length - 1; i++) {
			GameObject tempCard = Instantiate (Resources.Load ("Game/UI/LuckyDraw/Card")) as GameObject;
			tempCard.transform.SetParent (tempCardGroup);
			// Cards are spawned at zero scale.
			tempCard.transform.localScale = new Vector3 (0, 0, 0);
			tempCard.transform.localPosition = new Vector3 (0, 0, 0);
			tempCard.transform.localRotation = Quaternion.identity;
			int cardInt = int.Parse (repacking [i]);
			nowShowCardIdListInt.Add (cardInt);
			// Only the player whose turn it is gets buttons; other clients see the cards but
			// cannot pick.
			if (GameMainScrip.myInstant.thisGame.nowPlayerTurn == GameMainScrip.myInstant.iamPlayer.index) {
				addLuckySelectCardListenner (tempCard.AddComponent<Button> (), i);
			}
			InGameLuckyDraw.myInstant.setFrontCardTo (tempCard.transform.Find ("Panel/FrontCard"), cardInt);
		}
		yield return new WaitForSeconds (1f);
		InGameTimeManager.myInstant.startCountTimeSelectCard ();
		yield return new WaitForSeconds (0.1f);
		// Picks only open after the timer has started and about 1.1 seconds have passed, so clicks
		// made during the deal are ignored.
		GameMainScrip.myInstant.thisGame.eventInt++;
		if (GameMainScrip.myInstant.thisGame.nowPlayerTurn == GameMainScrip.myInstant.iamPlayer.index) {
			canActionBool = true;
		}
		GameMainScrip.myInstant.thisGame.gameStage = MainGameClass.GameStage.waitForSelectLuckyDraw;
	}

	public IEnumerator IEStartChestDraw (string packString, bool bigChestBool)
	{
		// Plays the chest sounds, then after one second hands the packet to InGameChestDraw.
		SoundController.myInstant.playSE ("Event_treasure");
		SoundController.myInstant.playVoice ("event_Chest");
		yield return new WaitForSeconds (1f);
		InGameChestDraw.myInstant.CallChest (packString, bigChestBool);
	}

	//---------- RESULT

	public IEnumerator IEShowResult (string packString)
	{
		Debug.Log ("IEShowResult packString = " + packString);
		string[] repacking = packString.Split (',');
		// The 0.25 second wait matches the fade length, so the result is filled in once the panel
		// is fully shown.
		StartCoroutine (IECanvasGroupFade (resultPanel, true, 0.25f, true));
		yield return new WaitForSeconds (0.25f);
		InGameResult.myInstant.CallResult (repacking);
	}

	//---------- BTN PRESS

	void addFirstSelectCardListenner (Button buttonSender, int cardIndex)
	{
		// cardIndex is this call's own parameter, so each listener keeps the index it was created
		// with.
		buttonSender.onClick.AddListener (
			delegate() {
				preSelectFirstCard (cardIndex);
			}
		);
	}

	void addLuckySelectCardListenner (Button buttonSender, int cardIndex)
	{
		buttonSender.onClick.AddListener (
			delegate() {
				preSelectLucky (cardIndex);
			}
		);
	}

	/// <summary>
	/// Local guard before asking the master for a card: the card must be unflipped, the local
	/// player must have no turn index yet, the press cooldown must be zero and the timer phase must
	/// be 1. The readiness check runs first whether or not the pick is sent.
	/// </summary>
	void preSelectFirstCard (int selectInt)
	{
		GameMainScrip.myInstant.selfCheckAllPlayerReady ();
		Transform tempCardGroup = whoPlayFirstPanel.transform.Find ("Group");
		GameObject tempCard = tempCardGroup.GetChild (selectInt).gameObject;
		if (!tempCard.GetComponent<Animator> ().GetBool ("playerSelect") &&
		    !tempCard.GetComponent<Animator> ().GetBool ("otherSelect") &&
		    GameMainScrip.myInstant.iamPlayer.index == -1 && delayPressInt == 0 &&
		    InGameTimeManager.myInstant.timePhace == 1) {
			delayPressInt = 10;
			MyPUN.myInstant.sendSelectCardWhoFirstToMasterPlayer (selectInt, GameMainScrip.myInstant.iamPlayer.playerID);
		}
	}

	void preSelectLucky (int selectInt)
	{
		// canActionBool is cleared at once, so a second click before the pick comes back over the
		// network is ignored.
		if (canActionBool && GameMainScrip.myInstant.thisGame.gameStage == MainGameClass.GameStage.waitForSelectLuckyDraw && delayPressInt == 0 && InGameTimeManager.myInstant.timePhace == 1) {
			delayPressInt = 10;
			canActionBool = false;
			MyPUN.myInstant.sendSelectCardLuckyDrawToAllPlayer (selectInt);
		}
	}

	public void allGetSelectCardLuckyDraw (int selectInt)
	{
		// Indexes outside either the id list or the Group's children are dropped.
		if (selectInt < 0 || selectInt >= nowShowCardIdListInt.Count ||
		    selectInt >= luckyDrawPanel.transform.Find ("Group").childCount) {
			return;
		}
		SoundController.myInstant.playSUI ("touchcard");
		canActionBool = false;
		// The current-turn player is marked ready, the stage moves to eventing and the countdown
		// stops before the reveal starts.
		GameMainScrip.myInstant.thisGame.playerList [GameMainScrip.myInstant.thisGame.nowPlayerTurn].ready = true;
		GameMainScrip.myInstant.thisGame.gameStage = MainGameClass.GameStage.eventing;
		InGameTimeManager.myInstant.stopCountTime ();
		StartCoroutine (IESelectCardLuckyDraw (selectInt));
	}

	IEnumerator IESelectCardLuckyDraw (int selectInt)
	{
		// The id is read before the list is cleared, which the later event start relies on.
		int cardIdInt = nowShowCardIdListInt [selectInt];
		nowShowCardIdListInt.Clear ();
		Transform tempCardGroup = luckyDrawPanel.transform.Find ("Group");
		GameObject tempCard = tempCardGroup.GetChild (selectInt).gameObject;
		SoundController.myInstant.playSUI ("flip_card_short");
		tempCard.GetComponent<Animator> ().SetBool ("selectBool", true); 
		// Reveal timing: the chosen card flips, 1 second later the others are shown, 2 seconds
		// later all hide, and after 0.5 seconds the panel fades.
		yield return new WaitForSeconds (1f);
		for (int i = 0; i < tempCardGroup.childCount; i++) {
			if (i != selectInt) {
				GameObject tempOtherCard = tempCardGroup.GetChild (i).gameObject;
				tempOtherCard.GetComponent<Animator> ().SetBool ("showBool", true);
			}
		}
		yield return new WaitForSeconds (2f);
		for (int i = 0; i < tempCardGroup.childCount; i++) {
			GameObject tempOtherCard = tempCardGroup.GetChild (i).gameObject;
			tempOtherCard.GetComponent<Animator> ().SetBool ("hide", true);
		}
		yield return new WaitForSeconds (0.5f);
		StartCoroutine (IECanvasGroupFade (luckyDrawPanel, false, 0.25f, true));
		if (GameMainScrip.myInstant.thisGame.mainMode == MainGameClass.MainMode.tutorial) {
			// At tutorial event 90 the next tutorial step is shown instead of logging the draw and
			// starting the card's event.
			if (GameMainScrip.myInstant.thisGame.nowEventGameInt == 90) {
				GameMainScrip.myInstant.showTutorial ();
			}
			else {
				InGameLog.log.LogLuckyDraw (cardIdInt);
				StartCoroutine (GameMainScrip.myInstant.IEStartEventWithCard (cardIdInt));
			}
		}
		else {
			InGameLog.log.LogLuckyDraw (cardIdInt);
			StartCoroutine (GameMainScrip.myInstant.IEStartEventWithCard (cardIdInt));
		}
	}

	public void masterGetSelectFirstCard (int selectInt, string sendPlayerID)
	{
		// Master-side ruling, applied only in the selectWhoFirst phase. The sender's player id is
		// mapped to a slot with FindIndex; an unknown sender or a round not yet set up is ignored.
		if (GameMainScrip.myInstant.thisGame.gamePhase == MainGameClass.GamePhase.selectWhoFirst) {
			Transform tempCardGroup = whoPlayFirstPanel.transform.Find ("Group");
			if (selectInt < 0 || selectInt >= tempCardGroup.childCount || selectInt >= nowShowCardIdListInt.Count) {
				return;
			}
			GameObject tempCard = tempCardGroup.GetChild (selectInt).gameObject;
			int selectCardIdInt = nowShowCardIdListInt [selectInt];
			int playerIndex = GameMainScrip.myInstant.thisGame.playerList.FindIndex (delegate(PlayerClass d) {
				return d.playerID.Equals (sendPlayerID);
			});
			if (checkSelected == null || playerIndex < 0 || playerIndex >= checkSelected.Length) {
				return;
			}
			// Only a player's first accepted pick counts; once the flag is set, later picks from
			// the same player do nothing.
			if (!checkSelected [playerIndex]) {
				if (!tempCard.GetComponent<Animator> ().GetBool ("playerSelect") &&
				    !tempCard.GetComponent<Animator> ().GetBool ("otherSelect")) {
					SoundController.myInstant.playSUI ("flip_card_short");
					GameMainScrip.myInstant.thisGame.playerList [playerIndex].index = selectCardIdInt;
					GameMainScrip.myInstant.thisGame.playerList [playerIndex].ready = true;
					if (sendPlayerID.Equals (GameMainScrip.myInstant.iamPlayer.playerID)) {
						tempCard.GetComponent<Animator> ().SetBool ("playerSelect", true);
					}
					else {
						tempCard.GetComponent<Animator> ().SetBool ("otherSelect", true);
					}
					checkSelected [playerIndex] = true;
					// In tutorial mode nothing is broadcast; the other card is relabelled locally.
					if (GameMainScrip.myInstant.thisGame.mainMode == MainGameClass.MainMode.tutorial) {
						if (GameMainScrip.myInstant.iamPlayer.playerID == sendPlayerID) {
							changeOtherFirstCard (selectInt);
						}
					}
					else {
						MyPUN.myInstant.sendSelectCardWhoFirstToOtherPlayer (selectInt, selectCardIdInt, sendPlayerID);
					}
					InGamePlayerList.myInstant.UpdatePlayerDisplay ();
					GameMainScrip.myInstant.selfCheckAllPlayerReady ();
				}
				else {
					// The card is already taken, so this player is put back to not ready and may
					// pick again.
					GameMainScrip.myInstant.thisGame.playerList [playerIndex].ready = false;
					checkSelected [playerIndex] = false;
				}
			}
		}
	}

	/// <summary>
	/// Receiver side of the master's ruling. turnInt becomes the sender's turn index. Unlike the
	/// master, no per-player flag is checked; only whether the card is already flipped.
	/// </summary>
	public void otherGetSelectCard (int selectInt, int turnInt, string sendPlayerID)
	{
		Transform tempCardGroup = whoPlayFirstPanel.transform.Find ("Group");
		if (selectInt < 0 || selectInt >= tempCardGroup.childCount) {
			return;
		}
		GameObject tempCard = tempCardGroup.GetChild (selectInt).gameObject;
		int playerIndex = GameMainScrip.myInstant.thisGame.playerList.FindIndex (delegate(PlayerClass d) {
			return d.playerID.Equals (sendPlayerID);
		});
		if (playerIndex < 0) {
			return;
		}
		if (!tempCard.GetComponent<Animator> ().GetBool ("playerSelect") && !tempCard.GetComponent<Animator> ().GetBool ("otherSelect")) {				
			SoundController.myInstant.playSUI ("flip_card_short");
			GameMainScrip.myInstant.thisGame.playerList [playerIndex].index = turnInt;
			GameMainScrip.myInstant.thisGame.playerList [playerIndex].ready = true;
			if (sendPlayerID.Equals (GameMainScrip.myInstant.iamPlayer.playerID)) {
				// Setting the local index here lifts the -1 guard in preSelectFirstCard, so the
				// local player cannot pick a second card.
				GameMainScrip.myInstant.iamPlayer.index = turnInt;
				tempCard.GetComponent<Animator> ().SetBool ("playerSelect", true);
			}
			else {
				tempCard.GetComponent<Animator> ().SetBool ("otherSelect", true);
			}
			GameMainScrip.myInstant.selfCheckAllPlayerReady ();
		}
	}

	public void preEndSelectWhoPlayFirst ()
	{
		StartCoroutine (IEendSelectWhoPlayFrist ());
	}

	/// <summary>
	/// After a second, shows the number on each of maxPlayer cards and plays the voice clip named
	/// from the local index, such as "playAt0". Then it fades and destroys the cards and the panel
	/// itself, so whoPlayFirstPanel points at a destroyed object from then on.
	/// </summary>
	IEnumerator IEendSelectWhoPlayFrist ()
	{
		yield return new WaitForSeconds (1f);
		Transform tempCardGroup = whoPlayFirstPanel.transform.Find ("Group");
		for (int i = 0; i < GameMainScrip.myInstant.thisGame.maxPlayer; i++) {
			GameObject tempCard = tempCardGroup.GetChild (i).gameObject;
			tempCard.GetComponent<Animator> ().SetBool ("showNumber", true);
		}
		SoundController.myInstant.playVoice ("playAt" + GameMainScrip.myInstant.iamPlayer.index);
		yield return new WaitForSeconds (1.5f);
		StartCoroutine (IECanvasGroupFade (whoPlayFirstPanel, false, 0.25f, true));
		yield return new WaitForSeconds (0.5f);
		for (int i = tempCardGroup.childCount - 1; i >= 0; i--) {
			Destroy (tempCardGroup.GetChild (i).gameObject);
		}
		Destroy (whoPlayFirstPanel);
		yield return new WaitForSeconds (0.5f);
		// The turn is reset to -1 before waiting for the turn change and calling changeTurn.
		GameMainScrip.myInstant.thisGame.nowPlayerTurn = -1;
		yield return StartCoroutine (GameMainScrip.myInstant.WaitForChangeTurn ());
		GameMainScrip.myInstant.changeTurn ();
	}

	public void callShowPopupText (string sender)
	{
		StartCoroutine (IEShowPopupText (sender));
	}

	public void showYourTurn ()
	{
		StartCoroutine (IEShowYourTurn ());
	}

	IEnumerator IEShowPopupText (string sender)
	{
		// The popup text is set from sender and the popup is hidden again after one second.
		popupObj.SetActive (true);
		popupObj.transform.GetComponentInChildren<Text> ().text = sender;
		yield return new WaitForSeconds (1f);
		popupObj.SetActive (false);
	}

	IEnumerator IEShowYourTurn ()
	{
		// The fade-out starts one second after the fade-in began, so the panel is fully visible
		// for about 0.75 seconds.
		StartCoroutine (IECanvasGroupFade (yourTurnPanel, true, 0.25f, true));
		yield return new WaitForSeconds (1f);
		StartCoroutine (IECanvasGroupFade (yourTurnPanel, false, 0.25f, true));
	}

	public void exitGamePress ()
	{
		// The 120-frame cooldown blocks repeated exit presses. The player is marked as leaving and
		// reported to Data only when both Data and a room exist. Leave is broadcast, and the
		// disconnect follows one second later through MyPUN.
		if (delayPressInt == 0) {
			delayPressInt = 120;
			PlayerClass myPlayer = GameMainScrip.myInstant.iamPlayer;
			myPlayer.playerStatus = PlayerClass.PlayerStatus.leave;
			if (Data.Instance != null && PhotonNetwork.room != null) {
				Data.Instance.SendDataPlayer (0, -100, 0, 0, 0, 0, 1, string.Empty, myPlayer.playerID, string.Empty, string.Empty, string.Empty);
			}
			MyPUN.myInstant.sendLeaveToAllPlayer (myPlayer.playerID);
			StartCoroutine (MyPUN.myInstant.IEDisconnectDelay (1f));
		}
	}

	public void endGamePress ()
	{
		// Disconnects and loads MainScene at once, with no leave message.
		PhotonNetwork.Disconnect ();
		Application.LoadLevel ("MainScene");
	}

	private void Update ()
	{
		// The countdown is per frame, so its length in seconds depends on frame rate: 10 frames at
		// 60 fps is about 0.17 seconds.
		if (delayPressInt > 0) {
			delayPressInt--;
		}
	}

	//============================== TOOL

	public IEnumerator IECanvasGroupFade (GameObject objSender, bool fadeInBool, float timeFloat, bool setActiveBool = true)
	{
		// objSender must have a CanvasGroup. The coroutine runs on this controller, so
		// deactivating objSender does not stop it.
		if (setActiveBool) {
			objSender.SetActive (true);
		}
		float alphaValue;
		if (fadeInBool) {
			alphaValue = 0;
		}
		else {
			alphaValue = 1;
		}
		// The start alpha is not written before the first yield, so the group keeps its current
		// alpha for one frame.
		CanvasGroup cgSender = objSender.GetComponent<CanvasGroup> ();
		float percentMove = 0;
		while (percentMove < 1) {
			yield return null;
			// Alpha moves linearly over timeFloat seconds. With frames of 0.1 s and timeFloat
			// 0.25, progress goes 0.4, 0.8, 1.2 and the loop ends after three frames.
			percentMove += Time.deltaTime / timeFloat;
			if (fadeInBool) {
				alphaValue = percentMove;
			}
			else {
				alphaValue = 1 - percentMove;
			}
			cgSender.alpha = alphaValue;
		}
		// Progress can overshoot 1, so the final alpha is pinned to exactly 1 or 0; the object is
		// deactivated only on fade-out and only when setActiveBool is true.
		if (fadeInBool) {
			cgSender.alpha = 1;
		}
		else {
			cgSender.alpha = 0;
			if (setActiveBool) {
				objSender.SetActive (false);
			}
		}
	}

	public static void SetSize (RectTransform trans, Vector2 newSize)
	{
		// Grows or shrinks the rect around its pivot by moving both offsets. Example: width 100 to
		// 200 with pivot x 0.5 gives a delta of 100, so offsetMin.x drops by 50 and offsetMax.x
		// rises by 50.
		Vector2 oldSize = trans.rect.size;
		Vector2 deltaSize = newSize - oldSize;
		trans.offsetMin = trans.offsetMin - new Vector2 (deltaSize.x * trans.pivot.x, deltaSize.y * trans.pivot.y);
		trans.offsetMax = trans.offsetMax + new Vector2 (deltaSize.x * (1f - trans.pivot.x), deltaSize.y * (1f - trans.pivot.y));
	}
}
