/*
 * Runs the supply-drop card pick. CallSupply takes comma-separated card ids, builds one button per
 * id in one or two rows, fades the panel in and then enables picking. A local click or
 * SelectCardAI broadcasts the choice through MyPUN, and GetSelectCard applies a received choice by
 * stopping the timer, switching to eventing and running ChooseCard. ConfirmPrice then fades the
 * panel out. At the end of that fade the cards are destroyed, the event for the card id plus 500
 * is logged and started, and packString is cleared so the next CallSupply is accepted.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class InGameSupplyDrop : MonoBehaviour {

	public static InGameSupplyDrop myInstant;

	GameMainScrip mainScript;
	public GameObject supplyPanel,canvasCam;
	CanvasGroup supplyCanvas;

	public Transform supplyGroup;
	CanvasGroup supplyGroupCanvas;
	GameObject supplyPrefab;

	public Transform selectFrame;

	/// <summary>
	/// Returned unchanged by maxCardCanUseNow.
	/// </summary>
	int maxCard = 14;
	int cardCount = 0;
	int[] cardList;
	/// <summary>
	/// Index of the chosen card, -1 when none.
	/// </summary>
	int curSel = -1;

	/// <summary>
	/// Indices of cards not yet chosen; SelectCardAI picks from it.
	/// </summary>
	List<int> curcardNum;
	GameObject[] curCardObj;
	Animator[] cardAnim;

	/// <summary>
	/// Non-empty while a draw is in progress, which makes CallSupply ignore new packages.
	/// </summary>
	string packString = string.Empty;

	void Awake()
	{
		myInstant = this;
		supplyPrefab = Resources.Load("Game/UI/SupplyDrop/Supply",typeof(GameObject)) as GameObject;
	}
	
	void Start()
	{
		if(GameMainScrip.myInstant!=null){
			mainScript = GameMainScrip.myInstant;
		}
		supplyCanvas = supplyPanel.GetComponent<CanvasGroup>();
		supplyCanvas = supplyGroup.GetComponent<CanvasGroup>();
	}

	void InitialCard()
	{
		curCardObj = new GameObject[cardCount];
		cardAnim = new Animator[cardCount];
		curcardNum = new List<int>();

		for(int i=0; i<cardCount; i++)
		{
			curCardObj[i] = Instantiate(supplyPrefab);
			curCardObj[i].name = "Card"+i;
			curCardObj[i].transform.SetParent(supplyGroup);        
			curCardObj[i].transform.localPosition = Vector3.zero;
			curCardObj[i].transform.localScale = Vector3.one;
			curCardObj[i].transform.localRotation = Quaternion.identity;

			cardAnim[i] = curCardObj[i].GetComponent<Animator>();
			// Copies i so each button's listener keeps its own index rather than the loop's final
			// value.
			int index = i;
			curCardObj[i].GetComponent<Button>().onClick.AddListener(() => SelectCard(index));
			curcardNum.Add(index);
		}
		SetCardProperties();
		RearrangeCard();
	}

	public void CallSupply(string package)
	{
		if(packString == string.Empty)
		{
			ResetVariable();

			packString = package;
			StartCoroutine(IECanvasGroupFade(supplyPanel,true,0.5f,true));
			StartCoroutine(IEStartSupplyDraw(packString));
		}
	}

	public void SelectCardAI()
	{
		// Random.Range with ints excludes the upper bound, so any remaining card can be picked.
		int select = Random.Range(0,curcardNum.Count);
		BroadCastSelectCard(curcardNum[select]);
	}

	void SelectCard(int cardID)
	{
		// A click counts only while actions are allowed, the game waits for a supply pick, no
		// press delay is pending and the timer is in phase 1; delayPressInt and canActionBool are
		// then set to block repeat clicks.
		if(GameUiController.myInstant.canActionBool &&
		   GameMainScrip.myInstant.thisGame.gameStage == MainGameClass.GameStage.waitForSelectSupply && GameUiController.myInstant.delayPressInt == 0 &&
		   InGameTimeManager.myInstant.timePhace == 1)
		{
			GameUiController.myInstant.delayPressInt = 10;
			GameUiController.myInstant.canActionBool = false;
			BroadCastSelectCard(cardID);
		}
	}

	public void ChooseCard(int cardID)
	{
		selectFrame.transform.position = curCardObj[cardID].transform.position;
		selectFrame.gameObject.SetActive(true);

		curSel = cardID;
		
		for(int i=0;i<curcardNum.Count;i++)
		{
			if(curcardNum[i] == cardID)
			{
				curcardNum.RemoveAt(i);
				break;
			}
		}

		// Turning interaction off prevents a second pick.
		supplyCanvas.interactable = false;
		cardAnim[curSel].SetTrigger("Choose");
		for (int i = 0; i < cardCount; i++)
		{
			if (i != curSel)
			{
				cardAnim[i].SetTrigger("Destroy");
			}
		}
		StartCoroutine(ConfirmPrice());
	}
	
	void SetCardProperties()
	{
		for(int i=0 ; i<cardCount ; i++)
		{
			string[] tempString = FecthCardDetail(cardList[i]);
			Transform trans_Skill = curCardObj[i].transform.GetChild(0).GetChild(0);
			trans_Skill.GetChild(0).GetComponent<Image>().sprite = Resources.Load(tempString[0],typeof(Sprite)) as Sprite;
			trans_Skill.GetChild(1).GetComponent<Text>().text = tempString[1];
		}
	}

	IEnumerator IEStartSupplyDraw(string packString)
	{
		Debug.Log("IEStartSupplyDraw time ="+GameMainScrip.myInstant.thisGame.eventInt);
		supplyCanvas.interactable = false;

		// The package ends with an entry that is skipped: "0,1,0,x" gives three cards with ids 0,
		// 1 and 0.
		string[] stringList = packString.Split(","[0]);

		cardCount = stringList.Length-1;
		cardList = new int[cardCount];
		for(int i=0;i<cardCount;i++)
		{
			cardList[i] = int.Parse(stringList[i]);
		}
		GameUiController.myInstant.canActionBool = false;

		InitialCard();

		// Buttons stay disabled during this second while the cards appear.
		yield return new WaitForSeconds(1f);

		for(int i =0;i<cardCount;i++)
		{
			if(curCardObj[i] != null &&curCardObj[i].GetComponent<Button>()!=null)
				curCardObj[i].GetComponent<Button>().interactable = true;
		}

		supplyCanvas.interactable = true;
		if(mainScript != null)
		{
			InGameTimeManager.myInstant.startCountTimeSelectCard();
			yield return new WaitForSeconds(0.1f);
			GameMainScrip.myInstant.thisGame.eventInt++;
			// Only the player whose turn it is gets canActionBool back, so only they can click.
			if(GameMainScrip.myInstant.thisGame.nowPlayerTurn == GameMainScrip.myInstant.iamPlayer.index){
				GameUiController.myInstant.canActionBool = true;
			}
			mainScript.thisGame.gameStage = MainGameClass.GameStage.waitForSelectSupply;
		}
	}
	
	IEnumerator ConfirmPrice()
	{
		InGameTimeManager.myInstant.stopCountTime();

		cardAnim[curSel].SetTrigger("Select");
		// As last sibling, the chosen card is drawn above the others.
		curCardObj[curSel].transform.SetAsLastSibling();
		
		for (int i = 0; i < cardCount; i++)
		{
			if(curCardObj[i] != null )
			{
				if (i != curSel)
				{
					cardAnim[i].SetTrigger("Destroy");
				}
			}
		}
		
		yield return new WaitForSeconds(1f);

		StartCoroutine(IECanvasGroupFade(supplyPanel, false, 0.25f, true));
	}
	
	IEnumerator IECanvasGroupFade(GameObject objSender , bool fadeInBool , float timeFloat , bool setActiveBool)
	{
		if (setActiveBool)
			objSender.SetActive(true);
		
		float alphaValue;
		if (fadeInBool) alphaValue = 0;
		else alphaValue = 1f;
		
		CanvasGroup cgSender = objSender.GetComponent<CanvasGroup>();
		
		float percentMove = 0;
		while (percentMove < 1f)
		{
			yield return null;
			percentMove += Time.deltaTime / timeFloat;
			if (fadeInBool) alphaValue = percentMove;
			else alphaValue = 1f - percentMove;
			
			cgSender.alpha = alphaValue;
		}
		
		if (fadeInBool)
			cgSender.alpha = 1f;
		else
		{
			// After any fade-out the supply cards are destroyed, whether or not the panel is then
			// deactivated.
			foreach(Transform child in supplyGroup)
			{
				Destroy(child.gameObject);
			}  
			cgSender.alpha = 0;

			if (setActiveBool)
			{
				if (mainScript != null)
				{
					mainScript.thisGame.playerList[mainScript.thisGame.nowPlayerTurn].ready = true;
					mainScript.thisGame.gameStage = MainGameClass.GameStage.eventing;
					// Card ids map to events by adding 500: card 1 logs and starts event 501.
					InGameLog.log.LogSupplyDrop(cardList[curSel]+500);
					StartCoroutine(mainScript.IEStartEventWithCard(cardList[curSel]+500));
					selectFrame.gameObject.SetActive(false);

					// Clearing packString lets the next CallSupply through.
					packString = string.Empty;
				}

				objSender.SetActive(false);
			}
		}
	}

	public int maxCardCanUseNow()
	{
		return maxCard;
	}
	
	void ResetVariable()
	{
		cardList = null;
		curCardObj = null;
		cardAnim = null;
		cardCount = 0;
		curSel = -1;
		curcardNum = null;
	}

	string[] FecthCardDetail(int id)
	{
		string[] temp = new string[2];
		
		string language = PlayerPrefs.GetString("Langague");

		temp[0] = "Game/UI/SupplyDrop/supplyImage"+id.ToString();
		// Only ids 0 and 1 get a label; other ids leave it null.
		if(id == 0)
		{
			if(language == "TH")	temp[1] = "พุ่งไปข้างหน้า";
			else					temp[1] = "Charge Forward";
		}else if(id == 1)
		{
			if(language == "TH")	temp[1] = "ยิงผู้เล่นอันดับ 1";
			else					temp[1] = "Fire The 1st";
		}
		return temp;
	}

	// Re-position every card can used - Auto rearange position
	void RearrangeCard()
	{
		int order = 0;
		int twoRow = cardCount;
		// rowType is 0 for up to 4 cards and 1 for 5 to 8, and perRow is the first row's size:
		// with 5 cards perRow is 2, the first row sits at x -0.1 and 0.1, and the second row
		// starts at -0.2 in steps of 0.2.
		int rowType = (twoRow-1)/4;
		int perRow = twoRow/(rowType+1);

		int row = 0;
		int rank = 0;
		
		float curX = 0;
		float valX = 0.2f;
		float curY = 0.25f;
		float valY = -0.38f;
		
		for(int i=0; i<cardCount; i++)
		{
			if(curCardObj[i] != null && i != curSel)
			{
				// With two rows, y is 0.25 for the first and 0.25-0.38 = -0.13 for the second; a
				// single row sits at 0.
				curY = 0.25f * rowType;
				
				if(order < perRow)
				{
					curX = (perRow-1)* -0.1f;
					row = 0;
					rank = order;
				}
				else
				{
					curX = ((twoRow-perRow)-1)* -0.1f;
					row = 1;
					rank = order - perRow;
				}
				
				Vector2 unitConv = canvasCam.GetComponent<RectTransform>().sizeDelta;
				
				// Offsets are fractions of the canvas size; z keeps the card's world z.
				curCardObj[i].transform.localPosition = new Vector3(((curX)+(rank*valX)) *unitConv.x, ((curY)+(row*valY))*unitConv.y, curCardObj[i].transform.position.z);
				order++;
			}
		}
	}

	void BroadCastSelectCard(int id)
	{
		// Without a game controller, selections are never sent.
		if(mainScript != null){
			MyPUN.myInstant.sendSelectSupply(id);
		}
	}

	/// <summary>
	/// Applies a selection received from the network: plays the touch sound, blocks input, stops
	/// the timer, moves the game to eventing, then runs ChooseCard.
	/// </summary>
	public void GetSelectCard(int id)
	{
		SoundController.myInstant.playSUI("touchcard");
		GameUiController.myInstant.canActionBool = false;
		mainScript.thisGame.playerList[mainScript.thisGame.nowPlayerTurn].ready = true;
		mainScript.thisGame.gameStage = MainGameClass.GameStage.eventing;
		InGameTimeManager.myInstant.stopCountTime();
		ChooseCard(id);
	}
}
