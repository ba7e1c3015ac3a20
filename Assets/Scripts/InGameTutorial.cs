using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//	The tutorial's pages: 0 the message page, 1 the card menu page (it shows the card menu, hidden in the tutorial), 2 the chest page.
//	The page's button calls pressPage: on the pages where the player acts it does what the page says, else GameMainScrip.hideTutorial.
public class InGameTutorial : MonoBehaviour {
	public static InGameTutorial myInstant;
	public GameObject[] tutorialPageList;
	public Text tutorialText;

	void Awake () {
		myInstant = this;
	}

	public IEnumerator IEshowTutorial(int eventInt){
		// Hiding first leaves only the pages of the new step visible.
		hidePages();
		yield return new WaitForSeconds(0.5f);
		int pageInt = 0;
		// Events 140 and 145 add the card menu page, and 320 and 330 the chest page. Page 0 is
		// shown for every event.
		if(eventInt == 140 || eventInt == 145){
			pageInt = 1;
		}else if(eventInt == 320 || eventInt == 330){
			pageInt = 2;
		}
		tutorialText.text = InGameLocalizer.myInstant.tutorialMessage(eventInt);
		tutorialPageList[0].SetActive(true);
		tutorialPageList[pageInt].SetActive(true);
		if(pageInt == 1){
			InGameActiveCard.myInstant.SetCardState(true);
		}
	}

	public void pressPage(){
		MainGameClass thisGame = GameMainScrip.myInstant.thisGame;
		hidePages();
		// nowEventGameInt is advanced before acting, so the next press and IEshowTutorial(145) see
		// the following step.
		if(thisGame.nowEventGameInt == 140){			//	the card menu opens: use the magical card
			thisGame.nowEventGameInt = 145;
			InGameActiveCard.myInstant.ToggleCardMenu();
			StartCoroutine(IEshowTutorial(145));
		}else if(thisGame.nowEventGameInt == 145){		//	the card walks to the Stairs
			thisGame.nowEventGameInt = 150;
			InGameActiveCard.myInstant.SelectCard(0);
			InGameActiveCard.myInstant.UseCard();
		}else if(thisGame.nowEventGameInt == 320){		//	only 500 gold: open another
			thisGame.nowEventGameInt = 330;
			InGameChestDraw.myInstant.pressRedraw();
		}else if(thisGame.nowEventGameInt == 330){		//	5 gems: take them
			thisGame.nowEventGameInt = 340;
			InGameChestDraw.myInstant.pressConfirmCard();
		}else{
			GameMainScrip.myInstant.hideTutorial();
		}
	}

	void hidePages(){
		for(int i=0;i<tutorialPageList.Length;i++){
			tutorialPageList[i].SetActive(false);
		}
	}
}
