/*
 * A map island: tapping it opens the shared selection menu for it only when it is neither locked
 * nor waiting to be collected, and CountTime counts timeIsland down to zero before showing the
 * collect button.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class IslandObject : MonoBehaviour {
	public string id;

	public Image imgIsland;
	
	public GameObject[] islandLevel;
	public GameObject lockIsland;
	public GameObject btnCollect;

	public Animator animator;

	public int timeIsland;
	public int timeNext;

	public Text textTimeIsland;
	
	public int upgradePrice;
	
	public int level;
	public string reward;
	public int amountReward;
	
	public string name;
	public string detail;
	public string detail2;
	public string detailNext;
	
	public string detailText;

	public bool isCountTime;

	public void SelectIsland(){

		SoundController.myInstant.playSUI("Touch_Sound02");

		if(!lockIsland.activeSelf && !btnCollect.activeSelf){

			// The menu is repositioned when it sits on another island or is hidden.
			if(InfoManager.instance.uiInfo.selectionMenuIsland.GetComponent<RectTransform>().anchoredPosition != GetComponent<RectTransform>().anchoredPosition){
				InfoManager.instance.uiInfo.selectionMenuIsland.SelectionMenu(GetComponent<RectTransform>(), this);
			}

			if(!InfoManager.instance.uiInfo.selectionMenuIsland.gameObject.activeSelf){
				InfoManager.instance.uiInfo.selectionMenuIsland.SelectionMenu(GetComponent<RectTransform>(), this);
			}

		}

		if(animator != null){
			animator.enabled = true;
			animator.Play("Active", 0, 0);
		}

	}

	/// <summary>
	/// Whole seconds are taken from accumulated deltaTime and the remainder is dropped: a total of
	/// 1.03 s counts one second and discards 0.03 s, so each counted second lasts at least one real
	/// second.
	/// </summary>
	public IEnumerator CountTime () {
		isCountTime = true;

		float count = 0;
		while(timeIsland > 0){

			count += Time.deltaTime;

			if(count >= 1){
				timeIsland--;
				count = 0;
			}

			yield return null;
		}
		
		isCountTime = false;

		btnCollect.SetActive(true);
	}
}
