/*
 * Shows a skill banner with a name and, for types below 3, a head portrait, and Update hides it
 * after closeTime seconds without a new DisplaySkill call. WaitSkillDisplay lets a caller pause
 * half a second after a new portrait appears.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class InGameSkillUI : MonoBehaviour {

	public static InGameSkillUI myInstant;

	public GameObject uiGroup;
	public Animator skillHead;
	public Animator skillName;

	Image headImg;
	Text skillText;

	bool isDisplay = false,isReCall = true;
	float timeCount = 0,closeTime = 3;
	
	// Use this for initialization
	void Start () {
		// Assigned in Start, so myInstant is null until this object has started.
		myInstant = this;

		headImg = skillHead.transform.GetChild(1).GetComponent<Image>();
		skillText = skillName.GetComponentInChildren<Text>();
	}
	
	// Update is called once per frame
	void Update () {

		if(isDisplay){
			timeCount += Time.deltaTime;
			if(timeCount>=closeTime){
				uiGroup.SetActive(false); 
				isDisplay = false;
				isReCall = true;
			}
		}
	}

	public void Debug()
	{
		DisplaySkill(-1,1,0);
	}
	
	public void DisplaySkill(int charaID,int skillID,int type)
	{
		if(!isDisplay){
			uiGroup.SetActive(true);
			isDisplay = true;
		}

		// Type 1 loads the hero portrait and type 2 a penalty portrait; type 0 shows the head with
		// its current sprite, and 3 or more hides it.
		if(type<3){
			skillHead.gameObject.SetActive(true);
			Sprite tempSprite = new Sprite();
			switch(type){
			case 1:
				tempSprite = LoadingAssetBundle.Instance.LoadSpriteABs("HeroUISkill"+charaID.ToString("D4"));
				skillText.text = InGameLocalizer.myInstant.GetSkillName(skillID);
				// The head animation replays only when the portrait changes, so consecutive skills
				// of one hero show it once.
				if(tempSprite!=headImg.sprite){
					headImg.sprite = tempSprite;
					skillHead.SetTrigger("Show");
					isReCall = true;
				}
				break;
			case 2:
				headImg.sprite = Resources.Load("Game/Tutorial/NPC0",typeof(Sprite)) as Sprite;
				skillHead.SetTrigger("Show");
				skillText.text = "Penalty!";
				isReCall = true;
				break;
			}
		}else{
			skillHead.gameObject.SetActive(false);
			skillText.text = InGameLocalizer.myInstant.GetSkillName(skillID);
		}
		skillName.SetTrigger("Show");
		// Resetting the timer keeps the banner up for another closeTime seconds.
		timeCount = 0;
	}

	public IEnumerator WaitSkillDisplay()
	{
		// Waits only once per new portrait or reopened banner; later calls return at once.
		if(isReCall)
		{
			yield return new WaitForSeconds(0.5f);
			isReCall = false;
		}
	}
}
