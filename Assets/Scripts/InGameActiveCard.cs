/*
 * Runs the local player's hand of active cards and plays out used cards on every client.
 * SetupActiveCard makes one button per card that is not discarded, shuffles card indices into a
 * draw queue and draws two cards into a hand of at most maxSlot. CheckUseable recomputes each
 * card's status, and SelectCard shows the confirm view. UseCard checks the turn state, reports the
 * card's slot, destroys its button and broadcasts the use. AllGetUsedCard then runs the shared
 * discard, shows the card panel and, when the fade-out ends, starts the card's event with its
 * skill ID plus 200. The same index addresses cards, cardDetail and the draw queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class InGameActiveCard : MonoBehaviour {

	public static InGameActiveCard myInstant;

	public Transform onHandGroup, benchGroup;
	public GameObject confirmGroup;
	public Button useButton;
	public ActiveCardHandler confirmCard;
	public GameObject activeCardEffectPanel;
	public Animator panelAnim;
	public GameObject cardPrefab;

	/// <summary>
	/// Indexed like the player's cardList. Entries for cards that start discarded stay null, and
	/// DrawCard skips them.
	/// </summary>
	private ActiveCardHandler[] cards;
	private List<PlayerClass> playerListData;
	private List<ActiveCardClass> cardDetail;
	private int maxSlot = 2;
	private bool isShow = false;
	private MainGameClass thisGame;
	private PlayerClass thisPlayer;
	private int allCard = 0;
	/// <summary>
	/// Index into cards and cardDetail for the card last shown by SelectCard. UseCard reads it and
	/// sends it as the card index of the broadcast.
	/// </summary>
	public int curSelect = -1;
	/// <summary>
	/// Draw queue of card indices, front first. DrawCard consumes it from index 0.
	/// </summary>
	private ArrayList cardList;
	/// <summary>
	/// For these skill IDs, CheckUseable ends by setting the status from the jail flag alone. This
	/// overrides whatever the earlier skill-specific branches decided.
	/// </summary>
	private int[] cantUseOnJailList = new int[]{3,4,5,6,7,8,9,10,29};

	void Awake (){
		myInstant = this;
	}

	void Start () {
	}

	public void ToggleCardMenu () {
		SoundController.myInstant.playSE ("cardopen");
		isShow = !isShow;
		panelAnim.SetBool ("ShowBool", isShow);
	}

	public void CloseCardMenu () {
		if (isShow) {
			ToggleCardMenu ();
		}
	}

	public void SetupActiveCard () {
		thisGame = GameMainScrip.myInstant.thisGame;
		thisPlayer = GameMainScrip.myInstant.iamPlayer;
		cardDetail = thisPlayer.cardList;
		allCard = cardDetail.Count;

		// Sized to the whole card list, not to the number of live cards, so that a card's list
		// index can address its button directly.
		cards = new ActiveCardHandler[allCard];

		// confirmCard also serves as the template for the clones. Its button is disabled first, so
		// each clone starts disabled and is re-enabled only after its listener is attached.
		confirmCard.GetComponent<Button> ().enabled = false; //Disable showbutton

		//Setup Card Detail and Interactable
		for (int i=0; i<allCard; i++) {
			if (cardDetail [i].location != ActiveCardClass.CardLocation.discard) {
				GameObject card = Instantiate (confirmCard.gameObject) as GameObject;
				card.name = "Card" + i;
				card.transform.SetParent (benchGroup);
				card.transform.localPosition = Vector3.zero;
				card.transform.localScale = Vector3.one;
				card.transform.localRotation = Quaternion.identity;
				card.gameObject.SetActive (true);
				cards [i] = card.GetComponent<ActiveCardHandler> ();
				// The sprite name pads the skill ID to four digits, so ID 7 loads "CardUI0007".
				cards [i].cardImg.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("CardUI" + cardDetail [i].cardIDInt.ToString("D4"));

				if (GlobalSettings.isOnline) {
					cards [i].cardName.text = Data.Instance.GetCardData (cardDetail [i].cardName).name;
					cards [i].cardDesc.text = Data.Instance.GetCardData (cardDetail [i].cardDesc).passiveDetail_1;
				}
				else {
					cards [i].cardName.text = string.Empty;
					cards [i].cardDesc.text = string.Empty;
				}

				cards [i].listID = i;
				cards [i].skillID = cardDetail[i].cardIDInt;
				cards [i].uniqueSlot = cardDetail [i].cardUniqueSlot;

				int id = i; //Put this to local variable for passing 'i' to method's listener
				cards [i].GetComponent<Button> ().onClick.AddListener (delegate {
					SelectCard (id);
				});
				
				cards [i].GetComponent<Button> ().enabled = true;
			}

		}

		//Create Shuffle list
		cardList = new ArrayList();
		
		// Queues every index, including those of discarded cards whose cards entry is null.
		// DrawCard skips those entries when it meets them.
		for (int i = 0; i < allCard; i++) {
			cardList.Add(i);
		}
		
		SwapArrayList (cardList);

		//Start with 2 cards on hand
		DrawCard (2);


	}

	//Draw card from deck to slot
	public void DrawCard (int num) {
		// Suppose DrawCard(2) runs with the queue [3,0,1] and cards[3] is null. The null entry
		// undoes its loop step and is removed. Cards 0 and 1 then fill the two draws, unless the
		// hand is already full.
		for(int i=0; i<num; i++){
			if (cardList.Count > 0) {
				if (cards [(int)cardList [0]] != null) {
					// A full hand returns at once, leaving the front index in the queue for a
					// later draw and skipping the CheckUseable call at the end.
					if (onHandGroup.childCount >= maxSlot) { //Don't over slot
						return;
					}
					if (cardDetail [(int)cardList [0]].cardIDInt != -1) {
						ActiveCardHandler card = cards [(int)cardList [0]];
						card.transform.SetParent (onHandGroup);
						card.GetComponent<Button> ().interactable = true;
						cardDetail [card.listID].location = ActiveCardClass.CardLocation.onHand;
					}
					else { //If card is the last card and already give that card to onHand
						Destroy (cards [(int)cardList [0]].gameObject);
					}
				}
				else {
					// Undoing the step means a null slot does not count as a draw. The front entry
					// is still removed below, so the loop cannot repeat on it.
					i--;
				}
				cardList.RemoveAt (0);
			}
		}
		CheckUseable ();
	}

	/// <summary>
	/// Statuses are only changed here, never read. SelectCard later reads them to enable or disable
	/// the use button.
	/// </summary>
	public void CheckUseable () {
		
		for (int i = 0; i < allCard; i++) {
			int skillId = cardDetail[i].cardIDInt;
			// Once the round passes 2, skill 11 becomes unusable, and this branch never sets it
			// back to useable.
			if (skillId == 11) {
				if (GameMainScrip.myInstant.thisGame.nowGameRound > 2) {
					cardDetail[i].status = ActiveCardClass.CardStatus.cantUse;
				}
			}
			else if (skillId == 13) {
				//Can use when not player that have minimum distance on top of you		
				cardDetail[i].status = ActiveCardClass.CardStatus.cantUse;
				// Becomes useable if any player's first character has an onField value greater
				// than the local player's. Comparing the local player with itself never passes.
				for(int k=0;k<thisGame.maxPlayer;k++){
					if(thisPlayer.characterList[0].onField<thisGame.playerList[k].characterList[0].onField){	
						cardDetail[i].status = ActiveCardClass.CardStatus.useable;							
					}
				}
			}
			else if(skillId == 14|| skillId == 16){
				// Compares the status with 0, the enum's first value. Only cards still at that
				// value are switched to cantUse.
				if (cardDetail [i].status == 0) {
					cardDetail [i].status = ActiveCardClass.CardStatus.cantUse;
				}
			}

			//Can't use card on jail cell
			if (CheckRepeatID(skillId,cantUseOnJailList)) {
				bool isOnJail = thisPlayer.characterList [0].onJail;
				if (!isOnJail) {
					cardDetail [i].status = ActiveCardClass.CardStatus.useable;
				}
				else {
					cardDetail [i].status = ActiveCardClass.CardStatus.cantUse;
				}
			}
		}
	}

	public void SelectCard (int id) {
		curSelect = id;	
		confirmCard.cardImg.sprite = cards [id].cardImg.sprite;
		confirmCard.cardName.text = cards [id].cardName.text;
		confirmCard.cardDesc.text = cards [id].cardDesc.text;
		confirmGroup.SetActive (true);

		if (cardDetail [id].status == ActiveCardClass.CardStatus.cantUse) {
			SetUseableState(false);
		}
		else {
			SetUseableState(true);
		}
	}

	public void SetUseableState (bool state) {
		useButton.interactable = state;
	}

	public void UseCard(){ 

		PlayerClass aPlayer = GameMainScrip.myInstant.iamPlayer;

		// A card can be used only when actions are allowed, it is the local player's turn, the
		// game is waiting for a dice roll, the press delay has run out and the timer is in phase
		// 1.
		if (GameUiController.myInstant.canActionBool && aPlayer.index == GameMainScrip.myInstant.thisGame.nowPlayerTurn && GameMainScrip.myInstant.thisGame.gameStage == MainGameClass.GameStage.waitForRolldice && GameUiController.myInstant.delayPressInt == 0 && InGameTimeManager.myInstant.timePhace == 1) {

			GameUiController.myInstant.delayPressInt = 10;
			GameUiController.myInstant.canActionBool = false;
			SoundController.myInstant.playSUI ("confirm");
			confirmGroup.SetActive(false);
			if (isShow) {
				ToggleCardMenu ();
			}
			if (Data.Instance != null) {
				// Sends the card's uniqueSlot and the player's ID. Every other field of the
				// message is zero or empty.
				Data.Instance.SendDataPlayer (0,0,0,0,0,0,0,cards[curSelect].uniqueSlot,GameMainScrip.myInstant.iamPlayer.playerID,string.Empty, string.Empty, null, null);
			}
			Destroy (cards [curSelect].gameObject);
			DiceControlGauge.myInstant.endRollDice();
			int playerId_ = GameMainScrip.myInstant.thisGame.nowPlayerTurn;
			GameMainScrip.myInstant.removeCountField();
			GameUiController.myInstant.delayPressInt = 60;
			// playerId_ was read before removeCountField ran, so the broadcast carries the turn
			// owner as it was when the card was used.
			BroadCastUseCard (playerId_, curSelect);
			
		}
	}

	private void BroadCastUseCard (int userID, int cardID) {
		MyPUN.myInstant.sendUseActiveCardToAllPlayer (userID, cardID);
	}

	/// <summary>
	/// cardID is an index into that player's cardList, not a skill ID. The skill ID is read from
	/// the entry. On every client, this marks the turn owner ready, moves the game to eventing and
	/// stops the turn timer before the panel shows.
	/// </summary>
	public IEnumerator AllGetUsedCard (int userID, int cardID){
		GameUiController.myInstant.canActionBool = false;
		GameMainScrip.myInstant.thisGame.playerList [GameMainScrip.myInstant.thisGame.nowPlayerTurn].ready = true;
		GameMainScrip.myInstant.thisGame.gameStage = MainGameClass.GameStage.eventing;

		InGameTimeManager.myInstant.stopCountTime();

		GameMainScrip.myInstant.thisGame.playerList [userID].cardList [cardID].location = ActiveCardClass.CardLocation.discard;
		InGamePlayerList.myInstant.UpdateCard ();
		int skillID = GameMainScrip.myInstant.thisGame.playerList [userID].cardList [cardID].cardIDInt;
		yield return new WaitForSeconds (0.5f);

		string cardName = string.Empty;
		string cardDesc = string.Empty;

		if (GlobalSettings.isOnline) {
			cardName = Data.Instance.GetCardData (GameMainScrip.myInstant.thisGame.playerList [userID].cardList [cardID].cardName).name;
			cardDesc = Data.Instance.GetCardData (GameMainScrip.myInstant.thisGame.playerList [userID].cardList [cardID].cardDesc).passiveDetail_1;
		}
		else {
			cardName = string.Empty;
			cardDesc = string.Empty;
		}

		// The panel layout is fixed: the first Image under child 0 shows the art, and child 0/0/0
		// and 0/0/1 hold the name and description texts.
		activeCardEffectPanel.transform.GetChild(0).GetComponentInChildren<Image>().sprite = LoadingAssetBundle.Instance.LoadSpriteABs("CardUI" + skillID.ToString("D4"));


		activeCardEffectPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text =  cardName;
		activeCardEffectPanel.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text =  cardDesc;


		StartCoroutine (IECanvasGroupFade (activeCardEffectPanel, true, 0.25f, true, skillID));
		activeCardEffectPanel.transform.GetChild (0).GetComponent<Animator> ().SetTrigger ("Reset");
		// The fade-in runs as its own coroutine, so this one-second wait starts with the fade
		// rather than after it. The card is fully visible for about 0.75 seconds before the
		// fade-out.
		yield return new WaitForSeconds (1.0f);
		StartCoroutine (IECanvasGroupFade (activeCardEffectPanel, false, 0.25f, true, skillID));
	}

	//Wait for 1 second
	public IEnumerator ShowCard (Sprite cardPic, string cardName, string cardDesc) {
		yield return new WaitForSeconds (1);
	}

	//Fade in out Function
	IEnumerator IECanvasGroupFade(GameObject objSender, bool fadeInBool, float timeFloat, bool setActiveBool, int skillID){
		if (setActiveBool) {
			objSender.SetActive (true);
		}
		float alphaValue;
		
		if (fadeInBool) {
			alphaValue = 0f;
		} else {
			alphaValue = 1f;
		}
		
		CanvasGroup cgSender = objSender.GetComponent<CanvasGroup> ();
		float percentMove = 0f;
		
		while (percentMove < 1.0f) {
			
			yield return null;
			
			// Progress advances by the frame time over the duration. With 0.25 seconds at 60
			// frames per second, that is about 0.067 per frame, or roughly 15 frames.
			percentMove += (Time.deltaTime/timeFloat);
			
			if (fadeInBool) {
				alphaValue = percentMove;
			} else {
				alphaValue = 1.0f-percentMove;
			}
			cgSender.alpha = alphaValue;
			
		}
		
		// Alpha snaps to its exact end value because the last step can overshoot 1.
		if (fadeInBool) {
			cgSender.alpha = 1.0f;
		} else {
			cgSender.alpha = 0.0f;
			// Only the fade-out logs the card and starts its event. The ID is offset by 200, so
			// skill 13 becomes event 213.
			InGameLog.log.LogCardUsed ((skillID + 200));
			StartCoroutine (GameMainScrip.myInstant.IEStartEventWithCard (skillID + 200));
			objSender.SetActive (false);
		}

	}

	public void SetCardState (bool isEnable) {
		confirmGroup.SetActive (false);
		panelAnim.gameObject.SetActive (isEnable);
	}

	/// <summary>
	/// id uses the event numbering, skill ID plus 200. Every matching entry in the target's list is
	/// discarded. For the local player, only the first matching live button is destroyed, its slot
	/// is reported, and one replacement card is drawn.
	/// </summary>
	public void DestroySkillCard (CharacterClass target, int id) {
		PlayerClass tarPlayer = target.playerOwner;
		for(int i=0; i<tarPlayer.cardList.Count; i++) {
			if (tarPlayer.cardList [i].cardIDInt+200 == id) {
				tarPlayer.cardList [i].status = ActiveCardClass.CardStatus.cantUse;
				tarPlayer.cardList[i].location = ActiveCardClass.CardLocation.discard;
			}
		}

		if (tarPlayer == thisPlayer) {
			for (int i = 0; i < tarPlayer.cardList.Count; i++) {
				if (cards[i] != null && cards [i].skillID+200 == id) {
					cards [i].transform.SetParent (null);
					Destroy (cards [i].gameObject);
					if (Data.Instance != null) {
						Data.Instance.SendDataPlayer (0,0,0,0,0,0,0,cards[i].uniqueSlot,GameMainScrip.myInstant.iamPlayer.playerID,string.Empty, string.Empty, null, null);
					}
					DrawCard (1);
					break;
				}
			}
		}
	}

	/// <summary>
	/// index is a position in the target's cardList. Unlike DestroySkillCard, this draws no
	/// replacement and sends nothing.
	/// </summary>
	public void DestroyCardByIndex (PlayerClass target, int index) {
		target.cardList [index].status = ActiveCardClass.CardStatus.cantUse;
		target.cardList[index].location = ActiveCardClass.CardLocation.discard;
		if (target == thisPlayer) {
			Destroy (cards [index].gameObject);
		}
	}

	/// <summary>
	/// Linear membership test; it returns false for an empty array.
	/// </summary>
	private bool CheckRepeatID(int id, int[] arr){
		bool repeat = false;
		for(int i=0;i<arr.Length;i++){
			if(arr[i] == id){
			   repeat = true;
			   break;
			}
		}
		return repeat;
	}

	/// <summary>
	/// Shuffles in place and returns the same list. Each position swaps with a random position
	/// across the whole list, because Random.Range excludes its int maximum. A list of 0 or 1 items
	/// is returned unchanged.
	/// </summary>
	ArrayList SwapArrayList (ArrayList arr) {
		if (arr.Count > 0) {
			int rnd = 0;
			for (int i = 0; i < arr.Count; i++) {
				rnd = UnityEngine.Random.Range (0, arr.Count);
				object temp = arr[i];
				arr[i] = arr[rnd];
				arr[rnd] = temp;
			}
		}

		return arr;
	}
}
