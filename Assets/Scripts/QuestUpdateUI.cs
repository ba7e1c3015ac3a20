/*
 * Parses a quest-progress string into lists by category, then plays them as a click-through popup
 * sequence once the main scene is ready. UpdateUIQuest fills the lists and starts AnimationUI. The
 * coroutine first shows each finished quest with its reward, then one panel each for daily, weekly
 * and achievement progress, and each one closes on a click. The lists are shared state between the
 * two methods and are emptied only by HideAll, which runs at Start and at the end of the sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class QuestUpdateUI : MonoBehaviour {
	/// <summary>
	/// One row of the progress panel, or the single finished-quest card; fxObj is switched on only
	/// after the card's animation has started.
	/// </summary>
	[System.Serializable]
	public class SubProgressObject {
		public GameObject root;
		public GameObject fxObj;
		public Image imgItem;
		public Text textName;
		public Text textAmount;
	}

	/// <summary>
	/// One parsed entry; Finish entries fill every field, while Update entries leave the reward
	/// fields at their defaults.
	/// </summary>
	[System.Serializable]
	public class QuestProgress {
		public string type;
		public string status;
		public string rewardID;
		public int rewardAmount;
		public string conditionID;
		public int updateAmount;
		public int finishAmount;
	}

	public UIFade rootProgressFade;
	public UIFade rootCompleteFade;
	public GameObject bgObj;
	public SubProgressObject[] subProgressObj;
	public SubProgressObject finishProgress;
	/// <summary>
	/// UpdateUIQuest fills these lists and AnimationUI reads them; entries from repeated calls pile
	/// up until HideAll clears them.
	/// </summary>
	public List<QuestProgress> questProgressDailyList = new List<QuestProgress>();
	public List<QuestProgress> questProgressWeeklyList = new List<QuestProgress>();
	public List<QuestProgress> questProgressAchiveList = new List<QuestProgress>();
	public List<QuestProgress> questFinishList = new List<QuestProgress>();

	void Start() {
		HideAll();
	}

	public void HideAll() {
		bgObj.SetActive(false);
		rootProgressFade.gameObject.SetActive(false);
		rootCompleteFade.gameObject.SetActive(false);
		questProgressAchiveList.Clear();
		questProgressDailyList.Clear();
		questProgressWeeklyList.Clear();
		questFinishList.Clear();
	}

	/// <summary>
	/// Entries are split by '|' and fields by ':'. For example "D:Update:12:3:5" adds a daily entry
	/// for condition 12 shown as 3 / 5, and "A:Finish:Gold100:100:7:10:10" adds a finished entry
	/// with reward Gold100 x100 for condition 7 at 10 of 10.
	/// </summary>
	public void UpdateUIQuest(string data) {
		Debug.Log(data + ":" + data.Length);
		// Input shorter than five characters is ignored and starts no animation.
		if(data.Length < 5)
			return;

		string[] datasub = data.Split('|');
		for(int ii = 0; ii < datasub.Length; ii++) {
			string[] datasub2 = datasub[ii].Split(':');
			QuestProgress newQuest = new QuestProgress();

			newQuest.type = datasub2[0];
			newQuest.status = datasub2[1];

			// Entries whose status is neither Update nor Finish are dropped, and so are Update
			// entries whose type is not A, W or D.
			if(newQuest.status == "Update") {
				newQuest.conditionID = datasub2[2];
				newQuest.updateAmount = int.Parse(datasub2[3]);
				newQuest.finishAmount = int.Parse(datasub2[4]);

				if(newQuest.type == "A") {
					questProgressAchiveList.Add(newQuest);
				}else if(newQuest.type == "W") {
					questProgressWeeklyList.Add(newQuest);
				}else if(newQuest.type == "D") {
					questProgressDailyList.Add(newQuest);
				}
			} else if(newQuest.status == "Finish") {
				// Finished entries of every type share one list and are shown before any progress
				// panel.
				newQuest.rewardID = datasub2[2];
				newQuest.rewardAmount = int.Parse(datasub2[3]);
				newQuest.conditionID = datasub2[4];
				newQuest.updateAmount = int.Parse(datasub2[5]);
				newQuest.finishAmount = int.Parse(datasub2[6]);

				questFinishList.Add(newQuest);
			}
		}
		// Each call starts a new coroutine, even if one from an earlier call is still running.
		StartCoroutine(AnimationUI());
	}
	
	/// <summary>
	/// Polls each frame until MainScene is loaded, InfoManager exists and its full loading screen
	/// is hidden, so the popups never appear during a load.
	/// </summary>
	IEnumerator AnimationUI() {
		//wait for MainScene
		while(Application.loadedLevelName != "MainScene") 
			yield return null;

		//wait for InfoManager
		while(InfoManager.instance == null) 
			yield return null;

		//wait for loading icon
		while(InfoManager.instance.uiInfo.loadingScreenFull.activeSelf)
			yield return null;

		int count = 0;
		while(count < questFinishList.Count) {
			bgObj.SetActive(true);
			bool iswait = true;
			string typeItem = string.Empty;
			string idItem = string.Empty;

			finishProgress.root.SetActive(false);
			finishProgress.fxObj.SetActive(false);
			// The card starts inactive and 880 units up, then drops to the centre after the
			// fade-in delay.
			finishProgress.root.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 880, 0);
			finishProgress.textName.text = LanguageSystem.Instance.GetMessage("QuestCondition" + questFinishList[count].conditionID, questFinishList[count].finishAmount.ToString());
			// Amounts above one get a leading plus; 1 or 0 are shown bare.
			if(questFinishList[count].rewardAmount > 1)
				finishProgress.textAmount.text = "+" + questFinishList[count].rewardAmount.ToString();
			else
				finishProgress.textAmount.text = questFinishList[count].rewardAmount.ToString();

			// The reward ID's prefix picks the sprite name: "Gold100" becomes "GoldUI" + "100" and
			// "Gem5" becomes "GemUI" + "5". An ID matching no prefix leaves both parts empty.
			if(questFinishList[count].rewardID.Substring(0, 4) == "Dice" ||		
			   questFinishList[count].rewardID.Substring(0, 4) == "Card" ||
			   questFinishList[count].rewardID.Substring(0, 4) == "Gold" ||
			   questFinishList[count].rewardID.Substring(0, 4) == "Item") {
				typeItem = questFinishList[count].rewardID.Substring(0, 4) + "UI";
				idItem = questFinishList[count].rewardID.Substring(4);
			} else if(questFinishList[count].rewardID.Substring(0, 3) == "Pet" ||                  
			          questFinishList[count].rewardID.Substring(0, 3) == "Gem") {
				typeItem = questFinishList[count].rewardID.Substring(0, 3) + "UI";
				idItem = questFinishList[count].rewardID.Substring(3);
			}
			// This check runs after the chain above, so a Hero prefix gets the "UISkill" suffix,
			// e.g. "Hero3" loads "HeroUISkill3".
			if(questFinishList[count].rewardID.Substring(0, 4) == "Hero") {
				typeItem = questFinishList[count].rewardID.Substring(0, 4) + "UISkill";
				idItem = questFinishList[count].rewardID.Substring(4);
			}

			finishProgress.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(typeItem + idItem);
			
			finishProgress.root.SetActive(true);
			rootCompleteFade.FadeIn();
			// The card waits 0.55 s for the fade, then 0.33 s into the Play animation before the
			// effect turns on, then 0.85 s after the click before the next card.
			yield return new WaitForSeconds(0.55f);
			finishProgress.root.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
			finishProgress.root.GetComponent<Animator>().Play("Play", 0, 0f);
			
			yield return new WaitForSeconds(0.33f);
			finishProgress.fxObj.SetActive(true);
			
			// A left mouse press, checked once per frame, closes the card.
			while(iswait) {
				if(Input.GetMouseButtonDown(0)) iswait = false;
				yield return null;
			}

			rootCompleteFade.FadeOut();
			finishProgress.fxObj.SetActive(false);
			count++;
			yield return new WaitForSeconds(0.85f);
		}

		// The three progress panels reuse the same rows and the same click-to-close steps, and a
		// category with no entries is skipped.
		count = 0;
		bool wait = true;
		if(questProgressDailyList.Count > 0) {
			ResetUI();
			while(count < questProgressDailyList.Count) {
				// Rows are taken by entry position, so each list must hold no more entries than
				// subProgressObj has rows.
				subProgressObj[count].root.SetActive(true);
				subProgressObj[count].textName.text = LanguageSystem.Instance.GetMessage("QuestCondition" + questProgressDailyList[count].conditionID, questProgressDailyList[count].finishAmount.ToString());
				subProgressObj[count].textAmount.text = questProgressDailyList[count].updateAmount + " / " + questProgressDailyList[count].finishAmount;
				count++;
			}
		
			rootProgressFade.FadeIn();
		
			while(wait) {
				if(Input.GetMouseButtonDown(0)) wait = false;
				yield return null;
			}
		
			rootProgressFade.FadeOut();
			yield return new WaitForSeconds(0.5f);
		}

		if(questProgressWeeklyList.Count > 0) {
			count = 0;
			wait = true;
			ResetUI();
			while(count < questProgressWeeklyList.Count) {
				subProgressObj[count].root.SetActive(true);
				subProgressObj[count].textName.text = LanguageSystem.Instance.GetMessage("QuestCondition" + questProgressWeeklyList[count].conditionID, questProgressWeeklyList[count].finishAmount.ToString());
				subProgressObj[count].textAmount.text = questProgressWeeklyList[count].updateAmount + " / " + questProgressWeeklyList[count].finishAmount;
				count++;
			}
			
			rootProgressFade.FadeIn();
			
			while(wait) {
				if(Input.GetMouseButtonDown(0)) wait = false;
				yield return null;
			}
			
			rootProgressFade.FadeOut();
			yield return new WaitForSeconds(0.5f);
		}

		if(questProgressAchiveList.Count > 0) {
			count = 0;
			wait = true;
			ResetUI();
			while(count < questProgressAchiveList.Count) {
				subProgressObj[count].root.SetActive(true);
				subProgressObj[count].textName.text = LanguageSystem.Instance.GetMessage("QuestCondition" + questProgressAchiveList[count].conditionID, questProgressAchiveList[count].finishAmount.ToString());
				subProgressObj[count].textAmount.text = questProgressAchiveList[count].updateAmount + " / " + questProgressAchiveList[count].finishAmount;
				count++;
			}
			
			rootProgressFade.FadeIn();
			
			while(wait) {
				if(Input.GetMouseButtonDown(0)) wait = false;
				yield return null;
			}
			
			rootProgressFade.FadeOut();
			yield return new WaitForSeconds(0.5f);
		}

		// Hides everything and clears all lists, so the next UpdateUIQuest starts from empty.
		HideAll();
	}

	/// <summary>
	/// Shows the backdrop and progress root and hides every row, so rows from the previous category
	/// don't stay visible.
	/// </summary>
	void ResetUI() {
		bgObj.SetActive(true);
		rootProgressFade.gameObject.SetActive(true);
		for(int ii = 0; ii < subProgressObj.Length; ii++) {
			subProgressObj[ii].root.SetActive(false);
		}
	}
}
