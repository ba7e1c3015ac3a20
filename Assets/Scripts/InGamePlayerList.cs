/*
 * Drives the side list of player panels during a match. InitialList builds one panel per player
 * and wires each panel's button to the player info window. It records each panel's x position once
 * the layout has placed them, then turns the layout off so panels can be moved freely. UpdateAll
 * refreshes icons, card counts, connection state and buffs, but only after that setup.
 * ActivePlayer and ToggleList slide and scale the focused panel, and the emotion methods show
 * emoticons on panels both locally and for other players.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

public class InGamePlayerList : MonoBehaviour {

	public static InGamePlayerList myInstant;
	MainGameClass mainClass;
	List<PlayerClass> playerListData;
	public GameObject panelPrefab;
	public RectTransform hideBtn;
	public RectTransform listGroup;
	PlayerStatusPanel[] allPanel;
	public Animator panelAnim;
	public Color[] colorList;
	/// <summary>
	/// Index of the highlighted panel, or -1 before ActivePlayer is first called.
	/// </summary>
	int curFocus = -1;
	float activeScale = 1.3f;
	/// <summary>
	/// Extra x offset applied to the focused panel while the list is hidden.
	/// </summary>
	float scaleGap = 90;
	int listnum=0;
	bool isShow;
	float[] oriPos;
	Animator[] allAnim;
	public Animator emoAnim;
	bool isEmoShow;
	/// <summary>
	/// Stays false until InitialList has cached positions and animators, so UpdateAll does nothing
	/// before then.
	/// </summary>
	bool isFinishInitial=false;

	void Awake () {
		myInstant=this;
	}
	void Start () {
		
	}

	public IEnumerator InitialList () {
		mainClass = GameMainScrip.myInstant.thisGame;
		playerListData = mainClass.playerList;

		foreach(Transform child in listGroup)
		{
			Destroy(child.gameObject);
		}
		// Destroy only takes effect at the end of the frame, so this waits for old panels to
		// disappear before new ones are laid out.
		yield return new WaitForSeconds(0.1f);

		listnum = playerListData.Count;
		allPanel = new PlayerStatusPanel[listnum];
		oriPos = new float[listnum];
		allAnim=new Animator[listnum];

		for (int i=0; i<listnum; i++){
			GameObject newObj = Instantiate(panelPrefab);
			newObj.transform.SetParent(listGroup);
			newObj.transform.localPosition=Vector3.zero;
			newObj.transform.localRotation= Quaternion.identity;
			newObj.transform.localScale= Vector3.one;
			allPanel[i] = newObj.GetComponent<PlayerStatusPanel>();
			// The copy gives each button its own id value to capture.
			int id=i;
			InGamePlayerInfo.myInstant.AssignFunction(newObj.GetComponent<Button>(),id);
		}

		// This gives the GridLayoutGroup time to position the new panels before their x values are
		// read into oriPos.
		yield return new WaitForSeconds(0.1f);

		for (int i=0; i<listnum; i++)
		{
			oriPos[i] = allPanel[i].transform.localPosition.x;
			allAnim[i] = allPanel[i].GetComponent<Animator>();
		}
		// With the layout off, MoveTo and ScaleTo changes stick instead of being reset by the
		// grid.
		listGroup.GetComponent<GridLayoutGroup>().enabled = false;

		isFinishInitial = true;

		UpdateAll();
	}

	public void UpdateAll(){
		if(isFinishInitial){
		UpdatePlayerDisplay();
		UpdateCard();
		UpdateConnectStatus();
		UpdateStatus();
		}

	}

	public void SetPlayerListColor(){
		for (int i=0; i<listnum; i++){
			allPanel[i].playerLine.color = colorList[i];
			InGameNameTag.myInstant.allNameTag[i].SetColor(colorList[i]);
		}
	}

	public void UpdatePlayerDisplay(){
		if (listnum > 0)
		{
			mainClass = GameMainScrip.myInstant.thisGame;
			playerListData = mainClass.playerList;

			for (int i=0; i<listnum; i++){
				allPanel[i].playerIcon.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("HeroUISide"+ playerListData[i].characterList[0].id.ToString ("D4"));
				allPanel[i].playerName.text = playerListData[i].name;
			}
			// The hide button is parented to the last panel for a moment so that anchoredPosition
			// places it 10 units below that panel. It is then moved back under listGroup's parent.
			hideBtn.SetParent(allPanel[listnum-1].transform);
			hideBtn.anchoredPosition = Vector3.up*-10;
			hideBtn.SetParent(listGroup.parent);
			hideBtn.GetComponent<Image>().SetNativeSize();
		}
	}
	
	public void UpdateCard(){
		playerListData=mainClass.playerList;
		for (int i=0; i<listnum; i++){
			allPanel[i].cardNum.text = "x" + CountUseableCard(playerListData[i]);
			// A panel with no usable cards has its card picture greyed. Nothing here resets that
			// color.
			if(allPanel[i].cardNum.text == "x0"){
				allPanel[i].cardPic.color=new Color(0.8f,0.8f,0.8f,0.8f);
			}
		}
	}
	
	public void UpdateConnectStatus(){
		for (int i=0; i<listnum; i++){
			int index = 0;
			bool changeAutoPlay = false;
			// Status maps to a child of connectionStatusTransform: 0 normal, 1 autoPlay, 2
			// disconnect, 3 reconnect, 5 leave, 6 ai.
			if(mainClass.playerList[i].playerStatus == PlayerClass.PlayerStatus.autoPlay){
				index = 1;
				changeAutoPlay = true;
			}else if(mainClass.playerList[i].playerStatus == PlayerClass.PlayerStatus.disconnect){
				index = 2;
				changeAutoPlay = true;
			}else if(mainClass.playerList[i].playerStatus == PlayerClass.PlayerStatus.reconnect){
				index = 3;
				changeAutoPlay = true;
			}else if(mainClass.playerList[i].playerStatus == PlayerClass.PlayerStatus.leave){
				index = 5;
				changeAutoPlay = true;
			}else if(mainClass.playerList[i].playerStatus == PlayerClass.PlayerStatus.ai){
				index = 6;
				changeAutoPlay = true;
			}

			// A non-negative wait time overrides the status and shows child 4 with the time, e.g.
			// 1234.6 is written as "1,235".
			if(GameMainScrip.myInstant.waitFloat[i]>=0){
				index = 4;
			}
			
			for(int j=0;j<=6;j++){
				if(j==index){
					allPanel[i].connectionStatusTransform.GetChild(j).gameObject.SetActive(true);
					if(index == 4){
						allPanel[i].timeWaitText.GetComponent<Text>().text = string.Format("{0:#,###0}", GameMainScrip.myInstant.waitFloat[i]);
					}
				}else{
					allPanel[i].connectionStatusTransform.GetChild(j).gameObject.SetActive(false);
				}
			}


			// Any status other than normal clears neverAuto for that player.
			if(changeAutoPlay){
				mainClass.playerList[i].neverAuto = false;
			}

			// For the local player, the auto button is refreshed, and card use is turned off while
			// in any non-normal status.
			if(GameMainScrip.myInstant.iamPlayer.index == i){
				InGameAutoPlay.myInstant.changeAutoButtonImage();
				InGameActiveCard.myInstant.SetUseableState(!changeAutoPlay);
			}
		}
	}
	
	public void UpdateStatus(){
		// This waits until name tags exist, since each buff list is pushed to both the panel and
		// the matching name tag.
		if(InGameNameTag.myInstant.allNameTag.Length > 0){
		playerListData=mainClass.playerList;
		for (int i=0; i<listnum; i++){
			List<StatusClass> playerBuff = playerListData[i].characterList[0].nowStatusList;
			Sprite[] buffSpriteList = new Sprite[playerBuff.Count];
			for(int j=0;j<playerBuff.Count;j++){
				// Buff icons are loaded from Resources by the status type's name.
				buffSpriteList[j] = Resources.Load<Sprite>("Buff_icon/"+ playerBuff[j].type.ToString());
			}
			allPanel[i].DisplayStatus(buffSpriteList);
			InGameNameTag.myInstant.allNameTag[i].DisplayStatus(buffSpriteList);
		}
	}
	}

	int CountUseableCard(PlayerClass playerClass){
		int total = 0;
		for(int i=0;i<playerClass.cardList.Count;i++){
			// Every card not in the discard pile counts as usable.
			if(playerClass.cardList[i].location!=ActiveCardClass.CardLocation.discard){
				total++;
			}
		}
		return total;
	}
	
	public void ToggleList(){
		isShow=!isShow;
		panelAnim.SetBool("ShowBool",isShow);
		if(curFocus!=-1){
			// Only the focused panel moves. When the list is hidden it sits scaleGap further
			// right, e.g. oriPos 0 becomes 90.
			float newX = oriPos[curFocus];
			float newY = allPanel[curFocus].transform.localPosition.y;
			if(!isShow)
			{
				newX = oriPos[curFocus] + scaleGap;
			}
			StartCoroutine(MoveTo(allPanel[curFocus].gameObject, new Vector3(newX,newY,allPanel[curFocus].transform.localPosition.z),0.2f));
		}
	}
	
	public void ActivePlayer(int pnum){
		// The previous focus returns to scale 1 and its recorded x before the new panel is
		// highlighted.
		if(curFocus!=-1 && curFocus!=pnum){
			StartCoroutine(ScaleTo(allPanel[curFocus].gameObject,Vector3.one * 1,0.2f));
			StartCoroutine(MoveTo(allPanel[curFocus].gameObject,new Vector3(oriPos[curFocus],allPanel[curFocus].transform.localPosition.y,allPanel[curFocus].transform.localPosition.z),0.2f));
			allAnim[curFocus].SetBool("isActive",false);
		}
		Vector3 newVec=Vector3.one*activeScale;
		float newX = oriPos[pnum];
		float newY = allPanel[pnum].transform.localPosition.y;
		StartCoroutine(ScaleTo(allPanel[pnum].gameObject,newVec,0.2f));
		if(!isShow)
		{
			newX = oriPos[pnum] + scaleGap;
		}
		allAnim[pnum].SetBool("isActive",true);
		StartCoroutine(MoveTo(allPanel[pnum].gameObject,new Vector3(newX,newY,allPanel[pnum].transform.localPosition.z),0.2f));
		// Moving the panel last among its siblings draws it above the others while it is enlarged.
		allPanel[pnum].transform.SetAsLastSibling();
		curFocus = pnum;

	}
	
	public void ShowPlayerData(int num){
		print(num);
	}

	public void ToggleEmoList(){
		isEmoShow=!isEmoShow;
		emoAnim.SetBool("ShowBool",isEmoShow);
	
	}

	public void SelectEmo(int emoInt){
		// delayPressInt acts as a cooldown. A pick is accepted only when it is 0, and it is then
		// set to 60.
		if(isEmoShow && GameUiController.myInstant.delayPressInt==0){
			GameUiController.myInstant.delayPressInt=60;
			// The emotion is shown locally first, and then sent to the other players.
			OtherGetEmotion(GameMainScrip.myInstant.iamPlayer.index,emoInt);
			ToggleEmoList();
			MyPUN.myInstant.sendEmotionToOtherPlayer(GameMainScrip.myInstant.iamPlayer.index,emoInt);
	}
	}
	
	public void OtherGetEmotion(int pindex,int emoInt){
		// The emoticon is attached to the sender's panel, 380 units to the left, starting at zero
		// scale.
		GameObject emo = (GameObject)Instantiate(Resources.Load("Game/UI/Emo/emotion")) as GameObject;
		emo.transform.SetParent(allPanel[pindex].transform);
		emo.transform.localScale = new Vector3 (0, 0, 0);
		emo.transform.localPosition = new Vector3 (-380, 0, 0);
		emo.transform.localRotation = Quaternion.identity;
		Sprite spr=Resources.Load<Sprite>("Game/UI/Emo/emo"+emoInt);
		emo.GetComponent<Image>().sprite=spr;
		SoundController.myInstant.playVoice("emo"+ emoInt);
		GameMainScrip.myInstant.playEmotion(playerListData [pindex].characterList[0],"emo"+emoInt.ToString());
	}
	
	IEnumerator MoveTo(GameObject senderObject,Vector3 toPosition,float time){
		Vector3 startPosition = senderObject.transform.localPosition;
		float percentMove=0;
		while(percentMove<1)
		{
			yield return null;
			// Progress advances by frame time over the duration, e.g. 0.2 s at 60 fps is about 12
			// frames. Lerp clamps any overshoot, and the last line snaps the object to the exact
			// target.
			percentMove+=Time.deltaTime/time;
			senderObject.transform.localPosition = Vector3.Lerp(startPosition,toPosition,percentMove);	
		}
		senderObject.transform.localPosition = toPosition;
		
	}
	
	IEnumerator ScaleTo(GameObject senderObject,Vector3 toScale,float time){
		Vector3 startScale = senderObject.transform.localScale;
		float percentScale=0;
		while(percentScale<1)
		{
			yield return null;
			// This works like MoveTo but for localScale, ending exactly at toScale.
			percentScale+=Time.deltaTime/time;
			senderObject.transform.localScale = Vector3.Lerp(startScale,toScale,percentScale);	
		}
		senderObject.transform.localScale = toScale;
		
	}
}
