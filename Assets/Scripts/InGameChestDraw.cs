/*
 * Runs a card-pick chest minigame. randomCard builds a comma-separated pack of prize ids from
 * weighted per-grade pools, and CallChest shows that pack as face-down cards. Picks, redraws and
 * confirmations are sent through MyPUN, while the public Get... methods apply them to game state
 * and animations. Every client lays out the same pack, but only the player whose turn it is gets
 * clickable cards and the redraw and confirm buttons. A pick reveals the next id in pack order,
 * not a value tied to the clicked card, and fading the panel out grants the last revealed prize to
 * GameMainScrip as an event id.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class InGameChestDraw : MonoBehaviour {

	/// <summary>
	/// Singleton reference, assigned in Awake, through which other scripts reach this component.
	/// </summary>
	public static InGameChestDraw myInstant;
	GameMainScrip mainScript ;
	/// <summary>
	/// Number of prize ids; getChestCard defines ids 0 to 13, so the card tables and pools are
	/// built from 14 entries.
	/// </summary>
	int maxCard = 14 ;
	/// <summary>
	/// Number of cards randomCard places in a pack; it equals the sum of cardRank (5+2+1), so every
	/// drawn reward gets a slot.
	/// </summary>
	int showMaxCard = 8 ;

	//========================Reward========================
	ChestCardClass[] smallChestCard ;
	/// <summary>
	/// Same ids as smallChestCard with larger values; the pools are built from the small table
	/// only, which works because both tables give each id the same grade and randomPoint.
	/// </summary>
	ChestCardClass[] bigChestCard ;
	//========================================================

	public GameObject chestDrawPanel;
	public GameObject canvasCam;
	CanvasGroup chestCanvas;
	public Transform cardGroup;
	CanvasGroup cardCanvas;
	GameObject cardPrefab;
	/// <summary>
	/// Index of the card slot picked in the current round, or -1 between rounds; ShuffleCard and
	/// ResetVariable set it back to -1.
	/// </summary>
	int curSel = -1 ;
	public Transform selectFrame;
	Animator selectAnim;
	public CanvasGroup buttonGroup ;
	GameObject payButton ;
	Text payButtonText ;
	/// <summary>
	/// Counts picks made so far; it also indexes cardList for the prize being revealed and gemRate
	/// for the next redraw's cost.
	/// </summary>
	int curCount;
	int maxCount;
	/// <summary>
	/// Prize ids of the current pack, in the order they are revealed.
	/// </summary>
	int[] cardList;
	/// <summary>
	/// Non-empty while a chest is on screen; CallChest ignores new calls until ConfirmPrice clears
	/// it.
	/// </summary>
	string packString =string.Empty ;
	/// <summary>
	/// Slot indices not yet picked, so SelectCardAI never picks the same slot twice.
	/// </summary>
	List<int> curcardNum;
	GameObject[] curCardObj;
	Animator[] cardAnim;
	/// <summary>
	/// Gem cost of a redraw, indexed by curCount: after the first pick a redraw costs 1, after the
	/// third 10. It has showMaxCard entries and is read only while curCount &lt; maxCount.
	/// </summary>
	int[] gemRate = {0,1,5,10,20,30,40,70} ;
	/// <summary>
	/// True on the client whose turn it is; decided once per chest in InitialCard.
	/// </summary>
	bool isPlayer;
	bool bigChest ;
	List<ChestCardClass> poolC;
	List<int> rankCPool;
	List<int> rankBPool;
	List<int> rankAPool;
	List<int> rankCRange;
	List<int> rankBRange;
	List<int> rankARange;
	string againText;
	/// <summary>
	/// Total randomPoint weight of each rank pool (C, B, A), filled by FetchCardData; with the
	/// current tables this is 5, 5 and 6.
	/// </summary>
	int[] rangePool = new int[3];
	/// <summary>
	/// How many distinct rewards randomCard draws from ranks C, B and A: all five C cards, two of
	/// the five B cards and one A card.
	/// </summary>
	int[] cardRank = {5,2,1};
	//Random Card
	//ChestCardClass = type,grade,value,randomPoint
	/*Grade = {0}low,{1}normal,{2}high
	 * Rank = {0}C,{1}B,{2}A
	 * Type = Gold, Gem, Score*/

	int[,] cardChance = new int[,]{
		{70000,30000,1},
		{60000,40000,2},
		{50000,50000,10},
		{50000,50000,20},
		{2,2,1},
		{1,1,1},
		{1,1,1},
		{1,1,1},
	};

	/// <summary>
	/// Builds the prize for an id. idInt is offset by 50 for a big chest, and the switch sets type,
	/// grade, value and draw weight. Any id outside 0 to 13 falls back to the lowest gold prize.
	/// </summary>
	public ChestCardClass getChestCard( int sendCardId , bool bigChestBool ){
		ChestCardClass thisCardClass = new ChestCardClass();
		if(bigChestBool)
			thisCardClass.idInt = sendCardId + 50;
		else
			thisCardClass.idInt = sendCardId ;
		
		if(!bigChestBool)
		switch( sendCardId ){
			case 0:
				thisCardClass.type = ChestCardClass.Type.Gold ;
				thisCardClass.grade = ChestCardClass.Grade.low ;
				thisCardClass.value = 500;
				thisCardClass.randomPoint = 1;
				break;
			case 1:
				thisCardClass.type = ChestCardClass.Type.Gold ;
				thisCardClass.grade = ChestCardClass.Grade.low ;
				thisCardClass.value = 1000;
				thisCardClass.randomPoint = 1;
				break;
			case 2:
				thisCardClass.type = ChestCardClass.Type.Gold ;
				thisCardClass.grade = ChestCardClass.Grade.normal ;
				thisCardClass.value = 5000;
				thisCardClass.randomPoint = 1;
				break;
			case 3:
				thisCardClass.type = ChestCardClass.Type.Gold ;
				thisCardClass.grade = ChestCardClass.Grade.normal ;
				thisCardClass.value = 10000;
				thisCardClass.randomPoint = 1;
				break;
			case 4:
				thisCardClass.type = ChestCardClass.Type.Gold ;
				thisCardClass.grade = ChestCardClass.Grade.high ;
				thisCardClass.value = 100000;
				thisCardClass.randomPoint = 1;
				break;
			case 5:
				thisCardClass.type = ChestCardClass.Type.Gem ;
				thisCardClass.grade = ChestCardClass.Grade.low ;
				thisCardClass.value = 1;
				thisCardClass.randomPoint = 1;
				break;
			case 6:
				thisCardClass.type = ChestCardClass.Type.Gem ;
				thisCardClass.grade = ChestCardClass.Grade.low ;
				thisCardClass.value = 5;
				thisCardClass.randomPoint = 1;
				break;
			case 7:
				thisCardClass.type = ChestCardClass.Type.Gem ;
				thisCardClass.grade = ChestCardClass.Grade.normal ;
				thisCardClass.value = 10;
				thisCardClass.randomPoint = 1;
				break;
			case 8:
				thisCardClass.type = ChestCardClass.Type.Gem ;
				thisCardClass.grade = ChestCardClass.Grade.normal ;
				thisCardClass.value = 25;
				thisCardClass.randomPoint = 1;
				break;
			case 9:
				thisCardClass.type = ChestCardClass.Type.Gem ;
				thisCardClass.grade = ChestCardClass.Grade.high ;
				thisCardClass.value = 50;
				thisCardClass.randomPoint = 2;
				break;
			case 10:
				thisCardClass.type = ChestCardClass.Type.Gem ;
				thisCardClass.grade = ChestCardClass.Grade.high ;
				thisCardClass.value = 100;
				thisCardClass.randomPoint = 1;
				break;
			case 11:
				thisCardClass.type = ChestCardClass.Type.Score ;
				thisCardClass.grade = ChestCardClass.Grade.low ;
				thisCardClass.value = 5000;
				thisCardClass.randomPoint = 1;
				break;
			case 12:
				thisCardClass.type = ChestCardClass.Type.Score ;
				thisCardClass.grade = ChestCardClass.Grade.normal ;
				thisCardClass.value = 20000;
				thisCardClass.randomPoint = 1;
				break;
			case 13:
				thisCardClass.type = ChestCardClass.Type.Score ;
				thisCardClass.grade = ChestCardClass.Grade.high ;
				thisCardClass.value = 100000;
				thisCardClass.randomPoint = 2;
				break;
			default:
				thisCardClass.type = ChestCardClass.Type.Gold ;
				thisCardClass.grade = ChestCardClass.Grade.low ;
				thisCardClass.value = 500;
				thisCardClass.randomPoint = 1;
				break;
			}
		else switch( sendCardId ){
		case 0:
			thisCardClass.type =  ChestCardClass.Type.Gold ;
			thisCardClass.grade = ChestCardClass.Grade.low ;
			thisCardClass.value = 625;
			thisCardClass.randomPoint = 1;
			break;
		case 1:
			thisCardClass.type = ChestCardClass.Type.Gold ;
			thisCardClass.grade = ChestCardClass.Grade.low ;
			thisCardClass.value = 1250;
			thisCardClass.randomPoint = 1;
			break;
		case 2:
			thisCardClass.type = ChestCardClass.Type.Gold ;
			thisCardClass.grade = ChestCardClass.Grade.normal ;
			thisCardClass.value = 6250;
			thisCardClass.randomPoint = 1;
			break;
		case 3:
			thisCardClass.type = ChestCardClass.Type.Gold ;
			thisCardClass.grade = ChestCardClass.Grade.normal ;
			thisCardClass.value = 12500;
			thisCardClass.randomPoint = 1;
			break;
		case 4:
			thisCardClass.type = ChestCardClass.Type.Gold ;
			thisCardClass.grade = ChestCardClass.Grade.high ;
			thisCardClass.value = 125000;
			thisCardClass.randomPoint = 1;
			break;
		case 5:
			thisCardClass.type = ChestCardClass.Type.Gem ;
			thisCardClass.grade = ChestCardClass.Grade.low ;
			thisCardClass.value = 2;
			thisCardClass.randomPoint = 1;
			break;
		case 6:
			thisCardClass.type = ChestCardClass.Type.Gem ;
			thisCardClass.grade = ChestCardClass.Grade.low ;
			thisCardClass.value = 7;
			thisCardClass.randomPoint = 1;
			break;
		case 7:
			thisCardClass.type = ChestCardClass.Type.Gem ;
			thisCardClass.grade = ChestCardClass.Grade.normal ;
			thisCardClass.value = 15;
			thisCardClass.randomPoint = 1;
			break;
		case 8:
			thisCardClass.type = ChestCardClass.Type.Gem ;
			thisCardClass.grade = ChestCardClass.Grade.normal ;
			thisCardClass.value = 33;
			thisCardClass.randomPoint = 1;
			break;
		case 9:
			thisCardClass.type = ChestCardClass.Type.Gem ;
			thisCardClass.grade = ChestCardClass.Grade.high ;
			thisCardClass.value = 65;
			thisCardClass.randomPoint = 2;
			break;
		case 10:
			thisCardClass.type = ChestCardClass.Type.Gem ;
			thisCardClass.grade = ChestCardClass.Grade.high ;
			thisCardClass.value = 125;
			thisCardClass.randomPoint = 1;
			break;
		case 11:
			thisCardClass.type = ChestCardClass.Type.Score ;
			thisCardClass.grade = ChestCardClass.Grade.low ;
			thisCardClass.value = 6250;
			thisCardClass.randomPoint = 1;
			break;
		case 12:
			thisCardClass.type = ChestCardClass.Type.Score ;
			thisCardClass.grade = ChestCardClass.Grade.normal ;
			thisCardClass.value = 25000;
			thisCardClass.randomPoint = 1;
			break;
		case 13:
			thisCardClass.type = ChestCardClass.Type.Score ;
			thisCardClass.grade = ChestCardClass.Grade.high ;
			thisCardClass.value = 125000;
			thisCardClass.randomPoint = 2;
			break;
		default:
			thisCardClass.type = ChestCardClass.Type.Gold ;
			thisCardClass.grade = ChestCardClass.Grade.low ;
			thisCardClass.value = 625;
			thisCardClass.randomPoint = 1;
			break;
		}
		return thisCardClass;
	}
	/// <summary>
	/// Fills both prize tables and sorts the small-chest ids into per-grade pools, keeping in step
	/// an id list, a parallel weight list and the weight total per rank. For example, the high
	/// grade gets ids 4, 9, 10 and 13 with weights 1, 2, 1 and 2, for a total of 6.
	/// </summary>
	void FetchCardData(){
		smallChestCard = new ChestCardClass[maxCard];
		bigChestCard = new ChestCardClass[maxCard];
		rankCPool = new List<int>() ;
		rankBPool = new List<int>() ;
		rankAPool = new List<int>() ;
		rankCRange = new List<int>() ;
		rankBRange = new List<int>() ;
		rankARange = new List<int>() ;
		//ChestCardClass = type,grade,value,randomPoint
		for( int a=0; a < maxCard ; a++){
			smallChestCard [a] = getChestCard(a,false);
			bigChestCard [a] = getChestCard(a,true);

			if(smallChestCard[a].grade == ChestCardClass.Grade.low ){
				rankCPool.Add(a);
				// rangePool is added to rather than set, so it holds the right totals when this
				// runs once, as it does from Awake.
				rangePool[0] += smallChestCard[a].randomPoint;
				rankCRange.Add(smallChestCard[a].randomPoint);
			}
			else if(smallChestCard[a].grade == ChestCardClass.Grade.normal ){
				rankBPool.Add(a);
				rangePool[1] += smallChestCard[a].randomPoint;
				rankBRange.Add(smallChestCard[a].randomPoint);
			}
			else if(smallChestCard[a].grade == ChestCardClass.Grade.high ){
				rankAPool.Add(a);
				rangePool[2] += smallChestCard[a].randomPoint;
				rankARange.Add(smallChestCard[a].randomPoint);
			}
				
		}
	}
	#region MONOBEHAVIOUR
	/// <summary>
	/// Builds the tables in Awake so the pools exist before any Start method in the scene calls
	/// randomCard or GetRandomTresure.
	/// </summary>
	void Awake () {
		myInstant = this ;
		cardPrefab = Resources.Load("Game/UI/ChestDraw/Card", typeof(GameObject)) as GameObject;
		FetchCardData ();
	}
	void Start () {
		if(GameMainScrip.myInstant != null)
			mainScript = GameMainScrip.myInstant ;
		chestCanvas = chestDrawPanel.GetComponent<CanvasGroup> ();
		cardCanvas = cardGroup.GetComponent<CanvasGroup> ();
		// The button group's second child is the paid redraw button; the first child's label is
		// set to Choose below for non-Thai players.
		payButton = buttonGroup.transform.GetChild (1).gameObject;
		payButtonText = payButton.GetComponentInChildren<Text> ();
		selectAnim = selectFrame.GetComponent<Animator> ();
		// Language comes from a PlayerPrefs key; any value other than TH gets the English labels.
		if (PlayerPrefs.GetString ("Langague") == "TH") {
			againText = "อีกครั้ง ";
		} else {
			buttonGroup.transform.GetChild (0).GetComponentInChildren<Text>().text = "Choose";
			againText = "Redraw ";
		}
	}
	#endregion
	#region RandomCard Section
	//chestCardClass = type,grade,value,randomPoint
	/*grade = {0}low,{1}normal,{2}high
	 * type = Gold, Gem, Score*/

	public string randomCard(int playerIndex) {
		// Returns showMaxCard prize ids as "id,id,...," with a trailing comma. It first draws
		// distinct rewards per rank by weight, in the counts given by cardRank. It then fills each
		// slot by picking a rank with cardChance and taking that rank's next reward.
		string cardString = string.Empty;
		List<int> cardIdList = new List<int> ();
		int rand;
		// Working copies, so removals during the draw leave the shared pools intact for later
		// chests.
		List<int> cPoolBuff = new List<int>(rankCPool);
		List<int> bPoolBuff = new List<int>(rankBPool);
		List<int> aPoolBuff = new List<int>(rankAPool);
		List<int> cRangeBuff = new List<int>(rankCRange);
		List<int> bRangeBuff = new List<int>(rankBRange);
		List<int> aRangeBuff = new List<int>(rankARange);
		List<int> cReward = new List<int>();
		List<int> bReward = new List<int>();
		List<int> aReward = new List<int>();
		int range;
		int rankId;

		//Random Reward
		for(int i = 0 ; i < cardRank.Length ; i++ )
		{
			range = rangePool[i] ;
			for(int j = 0 ; j < cardRank[i] ; j++ )
			{
				if(i == 0){
					// Random.Range with ints excludes the upper bound, so rand runs from 1 to
					// range, which SearchIndex maps onto the cumulative weights.
					rand = Random.Range (0, range) + 1 ;
					rankId = SearchIndex (cRangeBuff, rand);
					cReward.Add(cPoolBuff[rankId]);
					range -= smallChestCard [rankId].randomPoint;
					// Removing the drawn entry from both parallel lists keeps the same reward from
					// being drawn twice within a rank.
					cPoolBuff.RemoveAt (rankId);
					cRangeBuff.RemoveAt (rankId);
				}
				else if(i == 1){
					rand = Random.Range (0, range) + 1 ;
					rankId = SearchIndex (bRangeBuff, rand);
					bReward.Add(bPoolBuff[rankId]);
					range -= smallChestCard [rankId].randomPoint;
					bPoolBuff.RemoveAt (rankId);
					bRangeBuff.RemoveAt (rankId);
				}
				else if(i == 2){
					rand = Random.Range (0, range) + 1 ;
					rankId = SearchIndex (aRangeBuff, rand);
					aReward.Add(aPoolBuff[rankId]);
					range -= smallChestCard [rankId].randomPoint;
					aPoolBuff.RemoveAt (rankId);
					aRangeBuff.RemoveAt (rankId);
				}
			}
		}
			
		List<int> rewardLeft;
		//Random CardChoose
		for(int j = 0 ;j < showMaxCard ; j++)
		{
			range = 0;
			rewardLeft = new List<int>();
			for (int i = 0; i < 3; i++) {
				rewardLeft.Add(cardChance[j,i]);
				range += cardChance [j,i];
			}
			rand = Random.Range(0,range)+1;
			rankId = SearchIndex(rewardLeft,rand);
			if(rankId == 0){
				if(cReward.Count > 0){
					cardIdList.Add(cReward[0]);
					cReward.RemoveAt(0);
				}else{
					j--;
				}
			}
			else if(rankId == 1){
				if(bReward.Count > 0){
					cardIdList.Add(bReward[0]);
					bReward.RemoveAt(0);
				}else{
					j--;
				}
			}
			else if(rankId == 2){
				if(aReward.Count > 0){
					cardIdList.Add(aReward[0]);
					aReward.RemoveAt(0);
				}else{
					j--;
				}
			}
		}
		// Appends a comma after each id; IEStartChestDraw drops the resulting empty last piece by
		// using Length - 1.
		for(int i=0 ; i < cardIdList.Count ; i++){
			cardString = cardString + cardIdList[i] + ",";
		}
		return cardString;
	}

	/// <summary>
	/// Creates one card object per pack entry under cardGroup and lays them out; it needs maxCount
	/// already set by IEStartChestDraw.
	/// </summary>
	void InitialCard(){
		curCardObj = new GameObject[maxCount];
		cardAnim = new Animator[maxCount];
		curcardNum = new List<int> ();
		isPlayer = CheckIsSelf ();
		for(int i=0 ; i < maxCount ; i++){
			curCardObj[i] = Instantiate(cardPrefab);
			curCardObj[i].name = "Card"+i;
			curCardObj [i].transform.SetParent (cardGroup);
			curCardObj [i].transform.localPosition = Vector3.zero ;
			curCardObj [i].transform.localScale = Vector3.one ;
			curCardObj [i].transform.localRotation = Quaternion.identity ;
			cardAnim[i] = curCardObj [i].GetComponent<Animator>();
			// Copies i so each click handler keeps its own slot index; the lambda would otherwise
			// capture the single loop variable shared by all iterations.
			int buff = i;
			//Set Client
			if (isPlayer) {
				curCardObj [i].GetComponent<Button> ().onClick.AddListener (() => {
					//if canAction deny select
					SelectCard (buff);
				});
			}else{
				// Other clients only watch: removing the Button keeps their cards from being
				// clicked.
				Destroy (curCardObj[i].GetComponent<Button> ());
			}
			curcardNum.Add (buff);
		}
		ReArrangeCard ();
	}
	/// <summary>
	/// Starts a chest draw for a pack string of the form randomCard produces; the call is ignored
	/// while another draw is still showing.
	/// </summary>
	public void CallChest(string package , bool isBigChest){
		if(packString == string.Empty){
			//Reset all var
			ResetVariable ();
			//Activate ui
			packString = package;
			bigChest = isBigChest ;
			StartCoroutine( IECanvasGroupFade(chestDrawPanel,true,0.5f,true));
			StartCoroutine( IEStartChestDraw(packString,false));
		}
	}

	/// <summary>
	/// Click handler for the turn owner's cards. It acts only if the UI allows input, the stage
	/// waits for a pick, no press delay is pending and the timer phase is 1. It then blocks further
	/// input and sends the slot through MyPUN instead of revealing it here.
	/// </summary>
	void SelectCard(int id){
		if (GameUiController.myInstant.canActionBool && (mainScript.thisGame.gameStage == MainGameClass.GameStage.waitForSelectChestDraw) && GameUiController.myInstant.delayPressInt == 0 && InGameTimeManager.myInstant.timePhace == 1) {
			// A non-zero delay fails the delayPressInt == 0 check of every press handler until it
			// is back to zero.
			GameUiController.myInstant.delayPressInt = 10 ;
			GameUiController.myInstant.canActionBool = false ;
			MyPUN.myInstant.sendSelectCard (id);
		}
	}
	/// <summary>
	/// Picks a random slot among those still unpicked and sends it the same way as a player pick.
	/// </summary>
	public void SelectCardAI(){
		int rand = Random.Range (0, curcardNum.Count);
		MyPUN.myInstant.sendSelectCard (curcardNum [rand]);
	}
	/// <summary>
	/// Applies a pick: marks the turn player ready, moves the stage to eventing so no press handler
	/// passes its check, stops the timer and reveals the slot.
	/// </summary>
	public void GetSelectCard(int id){
		SoundController.myInstant.playSUI ("touchcard");
		GameUiController.myInstant.canActionBool = false ;
		mainScript.thisGame.playerList[mainScript.thisGame.nowPlayerTurn].ready = true ;
		mainScript.thisGame.gameStage = MainGameClass.GameStage.eventing;
		InGameTimeManager.myInstant.stopCountTime();
		OtherSelectCard (id);
	}
	/// <summary>
	/// Moves the frame onto the picked card, drops the slot from curcardNum, flips the card and
	/// counts the pick before SetCardProperties fills the card faces.
	/// </summary>
	void OtherSelectCard(int id){
		selectFrame.transform.position = curCardObj [id].transform.position;
		curSel = id;
		for(int i=0 ; i < curcardNum.Count ; i++){
			if(curcardNum[i] == id){
				curcardNum.RemoveAt (i);
				break;		
			}
		}
		cardCanvas.interactable = false;
		cardAnim [curSel].SetTrigger ("Open");
		SoundController.myInstant.playSUI ("flip_card_short");
		selectAnim.SetTrigger ("Flip");
		// Incrementing here makes the revealed prize cardList[curCount - 1], so the first pick
		// shows cardList[0] whichever slot was clicked.
		curCount++;
		print ("curCount: " + curCount);
		print ("Maxcount: " + maxCount);
		SetCardProperties ();
		StartCoroutine (OpenAllCard ());
	}
	/// <summary>
	/// After the turn-change wait, reveals the other cards' faces. It then either offers redraw or
	/// confirm with a new timer or, when every pack entry has been revealed, confirms
	/// automatically.
	/// </summary>
	IEnumerator OpenAllCard(){
		//***wait for detail Popup
		yield return StartCoroutine (GameMainScrip.myInstant.WaitForChangeTurn ());
		cardAnim [curSel].SetTrigger ("Select");
		yield return new WaitForSeconds(1f);
		for(int i=0 ; i < maxCount ; i++){
			if(curCardObj[i] != null){
				if(i != curSel)
					cardAnim [i].SetTrigger ("Open");
			}
		}
		yield return new WaitForSeconds(0.5f);

		if (curCount < maxCount) {
			GameUiController.myInstant.canActionBool = false ;
			SetButtonState (true);
			Debug.Log ("start time chest 2");
			InGameTimeManager.myInstant.startCountTimeSelectCard();
			yield return new WaitForSeconds(0.1f);
			// Only the turn owner's client gets input back; the others keep watching.
			if (GameMainScrip.myInstant.thisGame.nowPlayerTurn == GameMainScrip.myInstant.iamPlayer.index)
				GameUiController.myInstant.canActionBool = true;
			GameMainScrip.myInstant.thisGame.eventInt++;
			mainScript.thisGame.gameStage = MainGameClass.GameStage.waitForSelectChestChoose;
		}else
			ConfirmCard();

		// In tutorial mode the tutorial is shown at two specific event values.
		if (GameMainScrip.myInstant.thisGame.mainMode == MainGameClass.MainMode.tutorial) {
			if (GameMainScrip.myInstant.thisGame.nowEventGameInt == 320) {
				GameMainScrip.myInstant.showTutorial ();
			} else if (GameMainScrip.myInstant.thisGame.nowEventGameInt == 330) {
				GameMainScrip.myInstant.showTutorial ();
			}
		}

	}
	/// <summary>
	/// Confirm button handler, with the same guards as SelectCard but for the stage that follows a
	/// pick.
	/// </summary>
	public void pressConfirmCard(){
		if (GameUiController.myInstant.canActionBool && (mainScript.thisGame.gameStage == MainGameClass.GameStage.waitForSelectChestChoose) && GameUiController.myInstant.delayPressInt == 0 && InGameTimeManager.myInstant.timePhace == 1) {
			GameUiController.myInstant.delayPressInt = 10 ;
			GameUiController.myInstant.canActionBool = false ;
			ConfirmCard ();
		}
	}
	public void ConfirmCard( ){
		MyPUN.myInstant.sendConfirmCardAction();
	}
	/// <summary>
	/// Writes the card faces: the picked slot shows cardList[curCount - 1], and the other live
	/// slots show the remaining pack entries in shuffled order. For example, with an 8-card pack
	/// after the second pick, six live unpicked cards show cardList[2..7] shuffled.
	/// </summary>
	void SetCardProperties(){
		Transform buff;
		string[] cardDetail;
		int j = 0;
		int patrnJ = 0 ;
		if(curSel > -1 ){
			buff = curCardObj [curSel].transform.GetChild(0).GetChild (1);
			print (cardList.Length + " :" + (curCount - 1));
			cardDetail = FecthCardDetail (cardList [curCount - 1]);
			//Set Current
			buff.GetChild(0).GetComponent<Image>().sprite = Resources.Load(cardDetail[0], typeof(Sprite)) as Sprite;
			buff.GetChild(1).GetComponent<Text>().text = cardDetail[1];
			//Set Residue Card
			if (curCount < maxCount) {
				// Entries from curCount on are the ones not yet revealed. Their count equals the
				// number of live unpicked cards, because each redraw destroys the previously
				// picked card.
				int[] cardBuff = new int[maxCount - curCount];
				for(int i = 0 ; i < cardBuff.Length ; i++){
					cardBuff [i] = cardList [i + curCount];
				}
				ArraySwap (cardBuff);
				for (int i = 0; i < maxCount; i++) {
					// j moves in step with i, and destroyed cards compare equal to null, so slots
					// removed by earlier redraws are skipped and patrnJ advances only for faces
					// actually written.
					if (i != curSel && curCardObj[j] != null) {
						buff = curCardObj [j].transform.GetChild (0).GetChild (1);
						cardDetail = FecthCardDetail (cardBuff[patrnJ]);
						patrnJ++;
						buff.GetChild (0).GetComponent<Image> ().sprite = Resources.Load (cardDetail [0], typeof(Sprite)) as Sprite;
						buff.GetChild (1).GetComponent<Text> ().text = cardDetail [1];
					}
					j++;
				}	
			}
		}
	}
	/// <summary>
	/// Parses the pack, creates the cards and waits. It then enables the cards, starts the pick
	/// timer and sets the stage that the pick handlers check.
	/// </summary>
	IEnumerator IEStartChestDraw(string packString,bool bigChestBool){
		Debug.Log ("IEStartChestDraw time = " + GameMainScrip.myInstant.thisGame.eventInt );
		cardCanvas.interactable = false;
		//Split cardId
		string[] stringList = packString.Split (new string[]{ "," }, System.StringSplitOptions.None);
		// The trailing comma leaves an empty last piece, so "3,0,7," splits into four parts and
		// gives a maxCount of 3.
		maxCount = stringList.Length - 1;
		cardList = new int[maxCount];
		for (int i = 0; i < maxCount; i++) {
			cardList [i] = int.Parse (stringList [i]);
		}

		// Input stays blocked during the 1.5-second wait before the cards become clickable.
		GameUiController.myInstant.canActionBool = false ;
		//Program Part
		InitialCard ();
		//***wait For all Clint
		yield return new WaitForSeconds(1.5f);
		for(int i=0 ; i < maxCount ; i++){
			if(curCardObj[i] != null && curCardObj[i].GetComponent<Button>() != null){
				curCardObj [i].GetComponent<Button> ().interactable = true;
			}
		}
		cardCanvas.interactable = true;
		InGameTimeManager.myInstant.startCountTimeSelectCard();
		yield return new WaitForSeconds(0.1f);
		GameMainScrip.myInstant.thisGame.eventInt++;
		if (GameMainScrip.myInstant.thisGame.nowPlayerTurn == GameMainScrip.myInstant.iamPlayer.index)
			GameUiController.myInstant.canActionBool = true;
		mainScript.thisGame.gameStage = MainGameClass.GameStage.waitForSelectChestDraw;
	}
	/// <summary>
	/// Finishes the chest after confirmation: moves the frame off-screen, dissolves the other
	/// cards, centres the picked one and fades the panel out; the fade grants the prize.
	/// </summary>
	IEnumerator ConfirmPrice( ){
		selectFrame.position = Vector3.one * -20;
		print ("You get price No." + curCount);
		cardAnim[curSel].SetTrigger ("Select");
		curCardObj [curSel].transform.SetAsLastSibling ();
		for(int i=0 ; i < maxCount ; i++){
			if(curCardObj[i] != null && i != curSel){
				cardAnim [i].SetTrigger ("Destroy");
			}
		}
		//***Wait Dissolve
		yield return new WaitForSeconds(1f);
		StartCoroutine (MoveTo (curCardObj[curSel],Vector3.zero,0.2f));
	
		yield return new WaitForSeconds(1.1f);
		StartCoroutine( IECanvasGroupFade(chestDrawPanel,false,0.5f,true));
		// Clearing packString lets CallChest accept the next chest.
		packString = string.Empty;
	}
	/// <summary>
	/// Redraw button handler; the gem check happens in CheckPurchaseable through the button's
	/// interactable state, not here.
	/// </summary>
	public void pressRedraw(){
		if (GameUiController.myInstant.canActionBool && (mainScript.thisGame.gameStage == MainGameClass.GameStage.waitForSelectChestChoose) && GameUiController.myInstant.delayPressInt == 0 && InGameTimeManager.myInstant.timePhace == 1) {
			GameUiController.myInstant.delayPressInt = 10 ;
			GameUiController.myInstant.canActionBool = false ;
			MyPUN.myInstant.sendRedrawAction ();
		}
	}
	/// <summary>
	/// Applies a redraw: hides the buttons, charges the gem cost for the current pick count and
	/// shuffles the remaining cards.
	/// </summary>
	public void GetRedrawCardAction(){
		SetButtonState (false);
		SoundController.myInstant.playSUI ("jewel");
		GameUiController.myInstant.canActionBool = false ;
		mainScript.thisGame.playerList[mainScript.thisGame.nowPlayerTurn].ready = true ;
		mainScript.thisGame.gameStage = MainGameClass.GameStage.eventing;
		InGameTimeManager.myInstant.stopCountTime();
		//-gem
		GameUiController.myInstant.addGemPlayer (mainScript.thisGame.playerList[mainScript.thisGame.nowPlayerTurn], -gemRate [curCount]);
		StartCoroutine (ShuffleCard());
	}
	/// <summary>
	/// Dissolves the picked card, closes the others, gathers them at the centre, lays them out
	/// again and reopens them. It then destroys the picked card and reopens picking with a new
	/// timer.
	/// </summary>
	IEnumerator ShuffleCard( ){
		Debug.Log ("ShuffleCardChest time = " + GameMainScrip.myInstant.thisGame.eventInt );
		GameUiController.myInstant.canActionBool = false ;
		//Program Part
		selectFrame.position = Vector3.one * -20;
		chestCanvas.interactable = false;
		cardAnim[curSel].SetTrigger ("Destroy");
		for(int i=0 ; i < maxCount ; i++){
			if(curCardObj[i] != null && i != curSel){
				if(curCardObj[i].GetComponent<Button>() != null)
					curCardObj[i].GetComponent<Button>().enabled = false;
				cardAnim [i].SetTrigger ("Close");
			}
		}
		//***Wait Dissolve

		yield return new WaitForSeconds(2f);

		//***wait for detail Popup
		yield return StartCoroutine (GameMainScrip.myInstant.WaitForChangeTurn ());

		for(int i=0 ; i < maxCount ; i++){
			if(curCardObj[i] != null && i != curSel){
				StartCoroutine (MoveTo (curCardObj[i],new Vector3(0,0,curCardObj[i].transform.position.z),0.2f));
			}
		}

		yield return new WaitForSeconds(0.5f);
		// ReArrangeCard runs while the picked card still exists and skips it by curSel, which is
		// reset only afterwards.
		ReArrangeCard ();

		for(int i=0 ; i < maxCount ; i++){
			if(curCardObj[i] != null && i != curSel){
				cardAnim [i].SetTrigger ("Open");
				if(curCardObj[i].GetComponent<Button>() != null)
					curCardObj[i].GetComponent<Button>().enabled = true;
			}
		}
		yield return new WaitForSeconds(0.5f);
		// Destroyed only after the layout, so ReArrangeCard and the loops above skip it by index;
		// later code skips it through the null checks.
		Destroy (curCardObj [curSel]);
		curSel = -1;
		cardCanvas.interactable = true;
		chestCanvas.interactable = true;
		InGameTimeManager.myInstant.startCountTimeSelectCard();
		yield return new WaitForSeconds(0.1f);
		GameMainScrip.myInstant.thisGame.eventInt++;
		if (GameMainScrip.myInstant.thisGame.nowPlayerTurn == GameMainScrip.myInstant.iamPlayer.index)
			GameUiController.myInstant.canActionBool = true;
		mainScript. thisGame.gameStage = MainGameClass.GameStage.waitForSelectChestDraw;


	}
	/// <summary>
	/// Fades a CanvasGroup's alpha over timeFloat seconds. Fading out also destroys every card;
	/// when setActiveBool is set, it grants the last revealed prize as an event id and hides the
	/// panel.
	/// </summary>
	IEnumerator IECanvasGroupFade(GameObject objSender,bool fadeInBool,float timeFloat,bool setActiveBool){
		if(setActiveBool)
			objSender.SetActive(true);
		float alphaValue;
		if(fadeInBool)
			alphaValue = 0;
		else
			alphaValue = 1;

		CanvasGroup cgSender = objSender.GetComponent<CanvasGroup> ();
		float percentMove = 0 ;
		while(percentMove < 1){
			yield return null;
			// Time.deltaTime / timeFloat advances the fade by one frame's share of the duration;
			// for 0.5 s at 60 fps each frame adds about 0.033.
			percentMove += Time.deltaTime / timeFloat ;
			if(fadeInBool){
				alphaValue = percentMove;
			}else{
				alphaValue = 1 - percentMove;
			}
			cgSender.alpha = alphaValue ;
		}
		if(fadeInBool){
			cgSender.alpha = 1 ;
		}else{
			foreach (Transform form in cardGroup)
			{
				Destroy (form.gameObject);
			}
			cgSender.alpha = 0 ;
			if (setActiveBool) {
				if (mainScript != null) {
					print ("ENTERCLOSE");
					mainScript.thisGame.playerList [mainScript.thisGame.nowPlayerTurn].ready = true;
					mainScript.thisGame.gameStage = MainGameClass.GameStage.eventing;
					int getCardId ;
					// Small-chest prizes map to event ids from 100 and big-chest prizes from 150,
					// the same mapping GetRandomTresure uses; prize 9 in a big chest gives 159.
					if(!bigChest)
						getCardId = cardList [curCount - 1] + 100 ;
					else
						getCardId = cardList [curCount - 1] + 150 ;
					print ("Get Price ID: " + cardList [curCount - 1]);
					InGameLog.log.LogChestDraw (getCardId);
					StartCoroutine (mainScript.IEStartEventWithCard (getCardId));
				}
				objSender.SetActive (false);
			}
		}
	}
	/// <summary>
	/// Moves an object's localPosition linearly to toPosition over the given seconds, then sets the
	/// end position so the last frame lands exactly.
	/// </summary>
	IEnumerator MoveTo(GameObject senderObject,Vector3 toPosition,float time){
		Vector3 startPosition = senderObject.transform.localPosition;
		float percentMove = 0;
		while(percentMove < 1){
			yield return null;
			percentMove += Time.deltaTime / time ;
			senderObject.transform.localPosition = Vector3.Lerp(startPosition,toPosition,percentMove);
		}
		senderObject.transform.localPosition = toPosition;
	}
	#endregion
	#region Modifier function
	public int maxCardCanUseNow(){
		return maxCard;
	}
	/// <summary>
	/// True when there is no GameMainScrip or when the local player holds the turn.
	/// </summary>
	bool CheckIsSelf(){
		bool isPlayerBool = true ;
		if (mainScript != null && mainScript.thisGame.nowPlayerTurn != mainScript.iamPlayer.index) {
			//Dont Control Card Chest
			isPlayerBool = false;
		}
		return isPlayerBool;
	}

	/// <summary>
	/// Enables the paid redraw only when the local player's starting gems plus the gems gained in
	/// the game cover the next redraw cost.
	/// </summary>
	void CheckPurchaseable( ){
		int playerGem = mainScript.iamPlayer.gemStart + mainScript.iamPlayer.gemGetInGame;
		if (playerGem < gemRate [curCount])	
			payButton.GetComponent<Button>().interactable = false ;
		else
			payButton.GetComponent<Button>().interactable = true ;
	}
	/// <summary>
	/// Clears per-chest state before CallChest sets up a new pack.
	/// </summary>
	void ResetVariable () {		
		cardList = null;
		curCardObj = null;
		cardAnim = null;
		curCount = 0;
		maxCount = 0;
		curSel = -1;
		curcardNum = null ;
	}

	public string [] FecthCardDetail(int id){
		return FecthCardDetail (id, this.bigChest);
	}
	/// <summary>
	/// Returns the sprite resource path and the "value type" label for an id. The sprite path uses
	/// the id alone, so small and big chests share images, while the value comes from the matching
	/// table.
	/// </summary>
	public string [] FecthCardDetail(int id, bool chestBool){
		string[] CardDetail = new string[2];
		ChestCardClass cardBuff;
		cardBuff = getChestCard (id, chestBool);
		CardDetail[0] = "Game/UI/ChestDraw/chestImage" + id;
		string typeString = cardBuff.type.ToString ();
		if (PlayerPrefs.GetString ("Langague") == "TH") {
			switch (typeString) {
			case "Gold":
				typeString = "ทอง";
				break;
			case "Gem":
				typeString = "เพชร";
				break;
			case "Score":
				typeString = "คะแนน";
				break;
			}
		}
		CardDetail[1] = cardBuff.value + " " + typeString;
		return CardDetail ;
	}
	/// <summary>
	/// Lays the live unpicked cards out in one row for up to four cards or in two rows for five to
	/// eight, centred horizontally and scaled by the canvas size. For 7 cards, cardRowMax is 1 and
	/// the first row holds 7 / 2 = 3 cards, the second row 4.
	/// </summary>
	void ReArrangeCard(){
		int u = 0;
		int residueCard = maxCount - curCount;
		int cardRowMax = (residueCard -1) / 4;
		int maxCardRow1 = residueCard / (cardRowMax + 1);

		int curRow = 0 ;
		int indexCard = 0 ;
		float startX=0;
		float rangeX= 0.2f ;
		float rangeY= 0.25f;
		float startY= -0.38f;
		for(int i=0 ; i < maxCount ; i++){
			if(curCardObj[i] != null && i != curSel){
				// For up to eight cards cardRowMax is 0 or 1, so the repeated multiplication
				// leaves rangeY at 0 for one row or 0.25 for two rows.
				rangeY *= cardRowMax;
				if( u < maxCardRow1){
					// startX centres a row: four cards start at -0.3 and step by 0.2, giving -0.3,
					// -0.1, 0.1 and 0.3 of the canvas width.
					startX = (maxCardRow1 - 1) * -0.1f;
					curRow = 0;
					indexCard = u;
				}else{
					startX = (residueCard - maxCardRow1 - 1) * -0.1f;
					curRow = 1;
					indexCard = u - maxCardRow1;
				}
				Vector2 sdl = canvasCam.GetComponent<RectTransform> ().sizeDelta;
				// Each card's move lasts a little longer by index, so the cards settle one after
				// another.
				StartCoroutine (MoveTo (curCardObj[i],new Vector3((startX + indexCard*rangeX)*sdl.x,(rangeY + curRow*startY)*sdl.y,curCardObj[i].transform.position.z),0.5f + i * 0.05f));
				u++ ;
			}
		}
	}
	/// <summary>
	/// Shows the buttons only on the turn owner's client, and only when the local player's status
	/// is not autoplay, disconnect, leave or ai; hiding applies on every client.
	/// </summary>
	void SetButtonState(bool state){
		if (state) {
			//Only Player
			if (isPlayer && (mainScript.iamPlayer.playerStatus != PlayerClass.PlayerStatus.autoPlay
				&& mainScript.iamPlayer.playerStatus != PlayerClass.PlayerStatus.disconnect
				&& mainScript.iamPlayer.playerStatus != PlayerClass.PlayerStatus.leave
				&& mainScript.iamPlayer.playerStatus != PlayerClass.PlayerStatus.ai)
			) {
				buttonGroup.alpha = 1;
				buttonGroup.interactable = true;
				payButton.SetActive (true);
				// A zero cost shows a free-redraw label and hides the button's second child;
				// otherwise the label shows the cost and the gem check runs.
				if (gemRate [curCount] > 0) {
					payButtonText.text = gemRate [curCount] + againText;
					payButton.transform.GetChild (1).gameObject.SetActive (true);
					CheckPurchaseable ();
				} else {
					payButtonText.text = "อีกครั้ง ฟรี!";
					payButton.transform.GetChild (1).gameObject.SetActive (false);
				}
			}
		} else {
			buttonGroup.alpha = 0;
			buttonGroup.interactable = false;
		}
	}
	/// <summary>
	/// Draws a full pack but uses only its first id, turned into an event id with the same +100 or
	/// +150 offset as the chest fade-out.
	/// </summary>
	public int GetRandomTresure(int playerIndex , bool chestBool){
		string packBuff = randomCard (playerIndex) ;
		string[] stringList = packBuff.Split (new string[]{ "," }, System.StringSplitOptions.None);
		int card1 = int.Parse(stringList[0]) ;
		// This also clears packString, so any chest still on screen no longer blocks CallChest.
		packString = string.Empty ;
		int skillReturnId = 100 ;
		if(!chestBool)
			skillReturnId = card1 + 100 ;
		else
			skillReturnId = card1 + 150 ;
		print ("GetskillID: " + skillReturnId + "ChestBool: " + chestBool);
		return skillReturnId ;
	}
	/// <summary>
	/// Weighted pick: returns the first index whose running weight sum reaches value. For weights
	/// {1,2,1,2} and value 3 the sums are 1 and then 3, giving index 1; a value above the total
	/// returns 0.
	/// </summary>
	int SearchIndex (List<int> list, int value) {
		int returnIndex = 0 ;
		int buffValue = 0;
		for (int i = 0; i < list.Count; i++) {
			buffValue += list [i];
			if (buffValue >= value) {
				returnIndex = i;
				break;
			}
		}
		return returnIndex;
	}
	/// <summary>
	/// Shuffles in place by swapping each position with one chosen by Random.Range(0, Length - 1),
	/// whose integer upper bound is excluded.
	/// </summary>
	void ArraySwap(int[] qarray){
		int rand = 0;
		int buff = 0;
		for(int i=0; i <= qarray.Length-1 ;i++){
			rand = Random.Range(0,qarray.Length-1);
			buff = qarray[rand];
			qarray[rand] = qarray[i];
			qarray[i] = buff;
		}
	}
	#endregion
	#region Debug
	/*grade = {0}low,{1}normal,{2}high
	 * type = Gold, Gem, Score*/
	void Debugger(){
		// Prints each rank pool's ids with their weights, then the rank totals, for checking the
		// tables.
		print ("------rankCPool-------");
		for(int i = 0 ; i < rankCPool.Count ; i++){
			print(rankCPool[i] + ":" + rankCRange[i]);
		}
		print ("------rankBPool-------");
		for(int i = 0 ; i < rankBPool.Count ; i++){
			print(rankBPool[i] + ":" + rankBRange[i]);
		}
		print ("------rankAPool-------");
		for(int i = 0 ; i < rankAPool.Count ; i++){
			print(rankAPool[i] + ":" + rankARange[i]);
		}
		print ("------rangePool-------");
		for(int i = 0 ; i < rangePool.Length ; i++){
			print(rangePool[i]);
		}
	}
	#endregion
	/// <summary>
	/// Applies a confirmation: hides the buttons, ends the pick stage and the timer, and starts
	/// ConfirmPrice.
	/// </summary>
	public void GetConfirmCardAction(){
		SetButtonState (false);
		SoundController.myInstant.playSUI ("confirm");
		GameUiController.myInstant.canActionBool = false ;
		mainScript.thisGame.playerList[mainScript.thisGame.nowPlayerTurn].ready = true ;
		mainScript.thisGame.gameStage = MainGameClass.GameStage.eventing;
		InGameTimeManager.myInstant.stopCountTime();
		StartCoroutine (ConfirmPrice ());
	}
}
