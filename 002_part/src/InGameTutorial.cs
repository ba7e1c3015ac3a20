using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//	The tutorial's pages: 0 the message page, 1 the card menu page (it shows the card menu, hidden in the tutorial), 2 the chest page.
//	The page's button calls GameMainScrip.hideTutorial.
public class InGameTutorial : MonoBehaviour {
	public static InGameTutorial myInstant;
	public GameObject[] tutorialPageList;
	public Text tutorialText;

	void Awake () {
		myInstant = this;
	}

	public IEnumerator IEshowTutorial(int eventInt){
		for(int i=0;i<tutorialPageList.Length;i++){
			tutorialPageList[i].SetActive(false);
		}
		yield return new WaitForSeconds(0.5f);
		int pageInt = 0;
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
}
