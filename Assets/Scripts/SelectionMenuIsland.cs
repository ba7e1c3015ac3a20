/*
 * Drives a pop-up menu over a tapped island and the info and upgrade windows it opens, all drawn
 * from the UI references held by InfoManager.instance.uiInfo. Each animated object carries two
 * UITweener components: index 0 plays the show animation and index 1 the hide animation. Hide and
 * close methods only start the hide tween, while the separate ...ByTween methods are what call
 * SetActive(false). SelectionMenu stores the island that every window and most buttons then read,
 * so it must run first. While the info window is open, Update rewrites its countdown text every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectionMenuIsland : MonoBehaviour
{
	/// <summary>
	/// Moved onto the tapped island's anchored position each time the menu is shown.
	/// </summary>
	public GameObject rootSelectMenu;

	public GameObject btnInfo;

	public GameObject btnUpgradem;

	public GameObject btnCollect;

	/// <summary>
	/// Set by SelectionMenu and read by the window and upgrade methods and by
	/// ButtonCollectRewardIsland; the numbered collect buttons use fixed ids instead and do not
	/// need it.
	/// </summary>
	public IslandObject islandObjectSelect;

	/// <summary>
	/// Set by OpenWindowInfoIsland and cleared by CloseWindowInfoIsland; Update only refreshes the
	/// timer text while this is true.
	/// </summary>
	private bool isOpenWindowInfo;

	public void SelectionMenu(RectTransform rectTrans, IslandObject islandObj)
	{
		this.rootSelectMenu.SetActive(true);
		this.rootSelectMenu.GetComponent<RectTransform>().anchoredPosition = rectTrans.anchoredPosition;
		// Turning off the hide tweens keeps a hide animation still running from an earlier
		// selection from competing with the show animation that starts below.
		this.btnInfo.GetComponents<UITweener>()[1].enabled = false;
		this.btnUpgradem.GetComponents<UITweener>()[1].enabled = false;
		// Reset before PlayForward so the show animation restarts from its first frame even if it
		// already ran once.
		this.btnInfo.GetComponents<UITweener>()[0].ResetToBeginning();
		this.btnUpgradem.GetComponents<UITweener>()[0].ResetToBeginning();
		this.btnInfo.GetComponents<UITweener>()[0].PlayForward();
		this.btnUpgradem.GetComponents<UITweener>()[0].PlayForward();
		this.islandObjectSelect = islandObj;
	}

	/// <summary>
	/// Only plays the hide tweens; the menu root stays active until DeactiveSelectionMeneByTweener
	/// is called.
	/// </summary>
	public void HideSelectionMenu()
	{
		this.btnInfo.GetComponents<UITweener>()[1].ResetToBeginning();
		this.btnUpgradem.GetComponents<UITweener>()[1].ResetToBeginning();
		this.btnInfo.GetComponents<UITweener>()[1].PlayForward();
		this.btnUpgradem.GetComponents<UITweener>()[1].PlayForward();
	}

	public void DeactiveSelectionMeneByTweener()
	{
		this.rootSelectMenu.SetActive(false);
	}

	/// <summary>
	/// First hides all five island roots and every per-level image, then enables only the root
	/// matching the selected id and its image at index level - 1. For example, id "0003" at level 2
	/// shows islandInfoImg_0003[1]. An id outside "0001" to "0005" leaves everything hidden.
	/// </summary>
	public void OpenWindowInfoIsland()
	{
		this.HideSelectionMenu();
		SoundController.myInstant.playSUI("Touch_Sound02");
		InfoManager.instance.uiInfo.rootWindowInfoIsland.SetActive(true);
		InfoManager.instance.uiInfo.rootWindowInfoIsland.GetComponents<UITweener>()[0].ResetToBeginning();
		InfoManager.instance.uiInfo.rootWindowInfoIsland.GetComponents<UITweener>()[0].PlayForward();
		InfoManager.instance.uiInfo.rootIslandImg0001.SetActive(false);
		InfoManager.instance.uiInfo.rootIslandImg0002.SetActive(false);
		InfoManager.instance.uiInfo.rootIslandImg0003.SetActive(false);
		InfoManager.instance.uiInfo.rootIslandImg0004.SetActive(false);
		InfoManager.instance.uiInfo.rootIslandImg0005.SetActive(false);
		// The loop bound comes from the 0001 array alone, so the other four arrays need at least
		// as many entries.
		for (int i = 0; i < InfoManager.instance.uiInfo.islandInfoImg_0001.Length; i++)
		{
			InfoManager.instance.uiInfo.islandInfoImg_0001[i].SetActive(false);
			InfoManager.instance.uiInfo.islandInfoImg_0002[i].SetActive(false);
			InfoManager.instance.uiInfo.islandInfoImg_0003[i].SetActive(false);
			InfoManager.instance.uiInfo.islandInfoImg_0004[i].SetActive(false);
			InfoManager.instance.uiInfo.islandInfoImg_0005[i].SetActive(false);
		}
		if (this.islandObjectSelect.id == "0001")
		{
			InfoManager.instance.uiInfo.rootIslandImg0001.SetActive(true);
			InfoManager.instance.uiInfo.islandInfoImg_0001[this.islandObjectSelect.level - 1].SetActive(true);
		}
		if (this.islandObjectSelect.id == "0002")
		{
			InfoManager.instance.uiInfo.rootIslandImg0002.SetActive(true);
			InfoManager.instance.uiInfo.islandInfoImg_0002[this.islandObjectSelect.level - 1].SetActive(true);
		}
		if (this.islandObjectSelect.id == "0003")
		{
			InfoManager.instance.uiInfo.rootIslandImg0003.SetActive(true);
			InfoManager.instance.uiInfo.islandInfoImg_0003[this.islandObjectSelect.level - 1].SetActive(true);
		}
		if (this.islandObjectSelect.id == "0004")
		{
			InfoManager.instance.uiInfo.rootIslandImg0004.SetActive(true);
			InfoManager.instance.uiInfo.islandInfoImg_0004[this.islandObjectSelect.level - 1].SetActive(true);
		}
		if (this.islandObjectSelect.id == "0005")
		{
			InfoManager.instance.uiInfo.rootIslandImg0005.SetActive(true);
			InfoManager.instance.uiInfo.islandInfoImg_0005[this.islandObjectSelect.level - 1].SetActive(true);
		}
		// Starts the per-frame countdown refresh in Update.
		this.isOpenWindowInfo = true;
		InfoManager.instance.uiInfo.textDeatilStory.text = this.islandObjectSelect.detailText;
		InfoManager.instance.uiInfo.textDetailInfo.text = this.islandObjectSelect.detail;
		InfoManager.instance.uiInfo.textDetailInfo2.text = this.islandObjectSelect.detail2;
		// Title reads like "name Lv.3".
		InfoManager.instance.uiInfo.textNameInfo.text = this.islandObjectSelect.name + " Lv." + this.islandObjectSelect.level;
	}

	/// <summary>
	/// Fills the upgrade window with the current level on one side and level + 1 on the other,
	/// treating level 5 as the maximum.
	/// </summary>
	public void OpenWindowUpgradeIsland()
	{
		this.HideSelectionMenu();
		SoundController.myInstant.playSUI("Touch_Sound02");
		InfoManager.instance.uiInfo.rootWindowUpgradeIsland.SetActive(true);
		InfoManager.instance.uiInfo.rootWindowUpgradeIsland.GetComponents<UITweener>()[0].ResetToBeginning();
		InfoManager.instance.uiInfo.rootWindowUpgradeIsland.GetComponents<UITweener>()[0].PlayForward();
		InfoManager.instance.uiInfo.textDetailUpgradeCurrent.text = this.islandObjectSelect.detail;
		InfoManager.instance.uiInfo.textDetailUpgradeCurrent2.text = this.islandObjectSelect.detail2;
		InfoManager.instance.uiInfo.textNameUpgradeCurrent.text = this.islandObjectSelect.name + " Lv." + this.islandObjectSelect.level;
		InfoManager.instance.uiInfo.textDetailUpgradeNext.text = this.islandObjectSelect.detailNext;
		InfoManager.instance.uiInfo.textDetailUpgradeNext2.text = this.islandObjectSelect.detail2;
		InfoManager.instance.uiInfo.textNameUpgradeNext.text = this.islandObjectSelect.name + " Lv." + (this.islandObjectSelect.level + 1);
		// The sprite key is built as "Island" + id + "-" + level; for example, id "0002" at level
		// 3 loads "Island0002-3".
		InfoManager.instance.uiInfo.imgCurrentIsland.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("Island" + this.islandObjectSelect.id + "-" + this.islandObjectSelect.level);
		// Below level 5 the next-level sprite, price and upgrade button are shown. At 5 or above
		// the price text becomes "Max!!" and the next image and upgrade button are hidden.
		if (this.islandObjectSelect.level < 5)
		{
			InfoManager.instance.uiInfo.imgUpgradeIsland.gameObject.SetActive(true);
			InfoManager.instance.uiInfo.imgUpgradeIsland.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("Island" + this.islandObjectSelect.id + "-" + (this.islandObjectSelect.level + 1));
			InfoManager.instance.uiInfo.textPriceUpgrade.text = string.Empty + this.islandObjectSelect.upgradePrice;
			InfoManager.instance.uiInfo.btnUpgradeIsland.SetActive(true);
		}
		else
		{
			InfoManager.instance.uiInfo.imgUpgradeIsland.gameObject.SetActive(false);
			InfoManager.instance.uiInfo.textPriceUpgrade.text = "Max!!";
			InfoManager.instance.uiInfo.btnUpgradeIsland.SetActive(false);
		}
		// Clears every current and next root and image so only the selected island's ones remain
		// visible after the checks below.
		InfoManager.instance.uiInfo.rootIslandUpgradeImg0001_Curent.SetActive(false);
		InfoManager.instance.uiInfo.rootIslandUpgradeImg0002_Curent.SetActive(false);
		InfoManager.instance.uiInfo.rootIslandUpgradeImg0003_Curent.SetActive(false);
		InfoManager.instance.uiInfo.rootIslandUpgradeImg0004_Curent.SetActive(false);
		InfoManager.instance.uiInfo.rootIslandUpgradeImg0005_Curent.SetActive(false);
		InfoManager.instance.uiInfo.rootIslandUpgradeImg0001_Next.SetActive(false);
		InfoManager.instance.uiInfo.rootIslandUpgradeImg0002_Next.SetActive(false);
		InfoManager.instance.uiInfo.rootIslandUpgradeImg0003_Next.SetActive(false);
		InfoManager.instance.uiInfo.rootIslandUpgradeImg0004_Next.SetActive(false);
		InfoManager.instance.uiInfo.rootIslandUpgradeImg0005_Next.SetActive(false);
		for (int i = 0; i < InfoManager.instance.uiInfo.islandUpgradeImg_0001_Curent.Length; i++)
		{
			InfoManager.instance.uiInfo.islandUpgradeImg_0001_Curent[i].SetActive(false);
			InfoManager.instance.uiInfo.islandUpgradeImg_0002_Curent[i].SetActive(false);
			InfoManager.instance.uiInfo.islandUpgradeImg_0003_Curent[i].SetActive(false);
			InfoManager.instance.uiInfo.islandUpgradeImg_0004_Curent[i].SetActive(false);
			InfoManager.instance.uiInfo.islandUpgradeImg_0005_Curent[i].SetActive(false);
			InfoManager.instance.uiInfo.islandUpgradeImg_0001_Next[i].SetActive(false);
			InfoManager.instance.uiInfo.islandUpgradeImg_0002_Next[i].SetActive(false);
			InfoManager.instance.uiInfo.islandUpgradeImg_0003_Next[i].SetActive(false);
			InfoManager.instance.uiInfo.islandUpgradeImg_0004_Next[i].SetActive(false);
			InfoManager.instance.uiInfo.islandUpgradeImg_0005_Next[i].SetActive(false);
		}
		if (this.islandObjectSelect.id == "0001")
		{
			InfoManager.instance.uiInfo.rootIslandUpgradeImg0001_Curent.SetActive(true);
			// Current images are indexed by level - 1 and next images by level. At level 2, for
			// example, current[1] and next[2] are shown. The next image is skipped at level 5.
			InfoManager.instance.uiInfo.islandUpgradeImg_0001_Curent[this.islandObjectSelect.level - 1].SetActive(true);
			InfoManager.instance.uiInfo.rootIslandUpgradeImg0001_Next.SetActive(true);
			if (this.islandObjectSelect.level < 5)
			{
				InfoManager.instance.uiInfo.islandUpgradeImg_0001_Next[this.islandObjectSelect.level].SetActive(true);
			}
		}
		if (this.islandObjectSelect.id == "0002")
		{
			InfoManager.instance.uiInfo.rootIslandUpgradeImg0002_Curent.SetActive(true);
			InfoManager.instance.uiInfo.islandUpgradeImg_0002_Curent[this.islandObjectSelect.level - 1].SetActive(true);
			InfoManager.instance.uiInfo.rootIslandUpgradeImg0002_Next.SetActive(true);
			if (this.islandObjectSelect.level < 5)
			{
				InfoManager.instance.uiInfo.islandUpgradeImg_0002_Next[this.islandObjectSelect.level].SetActive(true);
			}
		}
		if (this.islandObjectSelect.id == "0003")
		{
			InfoManager.instance.uiInfo.rootIslandUpgradeImg0003_Curent.SetActive(true);
			InfoManager.instance.uiInfo.islandUpgradeImg_0003_Curent[this.islandObjectSelect.level - 1].SetActive(true);
			InfoManager.instance.uiInfo.rootIslandUpgradeImg0003_Next.SetActive(true);
			if (this.islandObjectSelect.level < 5)
			{
				InfoManager.instance.uiInfo.islandUpgradeImg_0003_Next[this.islandObjectSelect.level].SetActive(true);
			}
		}
		if (this.islandObjectSelect.id == "0004")
		{
			InfoManager.instance.uiInfo.rootIslandUpgradeImg0004_Curent.SetActive(true);
			InfoManager.instance.uiInfo.islandUpgradeImg_0004_Curent[this.islandObjectSelect.level - 1].SetActive(true);
			InfoManager.instance.uiInfo.rootIslandUpgradeImg0004_Next.SetActive(true);
			if (this.islandObjectSelect.level < 5)
			{
				InfoManager.instance.uiInfo.islandUpgradeImg_0004_Next[this.islandObjectSelect.level].SetActive(true);
			}
		}
		if (this.islandObjectSelect.id == "0005")
		{
			InfoManager.instance.uiInfo.rootIslandUpgradeImg0005_Curent.SetActive(true);
			InfoManager.instance.uiInfo.islandUpgradeImg_0005_Curent[this.islandObjectSelect.level - 1].SetActive(true);
			InfoManager.instance.uiInfo.rootIslandUpgradeImg0005_Next.SetActive(true);
			if (this.islandObjectSelect.level < 5)
			{
				InfoManager.instance.uiInfo.islandUpgradeImg_0005_Next[this.islandObjectSelect.level].SetActive(true);
			}
		}
		// The whole next-level panel is hidden once the island is at level 5 or above.
		if (this.islandObjectSelect.level >= 5)
		{
			InfoManager.instance.uiInfo.rootIslandUpgradeNext.SetActive(false);
		}
		else
		{
			InfoManager.instance.uiInfo.rootIslandUpgradeNext.SetActive(true);
		}
	}

	/// <summary>
	/// Clearing the flag first stops Update from writing the timer while the close tween plays.
	/// </summary>
	public void CloseWindowInfoIsland()
	{
		this.isOpenWindowInfo = false;
		SoundController.myInstant.playSUI("Touch_Sound02");
		InfoManager.instance.uiInfo.rootWindowInfoIsland.GetComponents<UITweener>()[1].ResetToBeginning();
		InfoManager.instance.uiInfo.rootWindowInfoIsland.GetComponents<UITweener>()[1].PlayForward();
	}

	public void CloseWindowUpgradeIsland()
	{
		SoundController.myInstant.playSUI("Touch_Sound02");
		InfoManager.instance.uiInfo.rootWindowUpgradeIsland.GetComponents<UITweener>()[1].ResetToBeginning();
		InfoManager.instance.uiInfo.rootWindowUpgradeIsland.GetComponents<UITweener>()[1].PlayForward();
	}

	/// <summary>
	/// Only deactivates the window; no flag or sound is touched here.
	/// </summary>
	public void CloseWindowInfoIslandByTween()
	{
		InfoManager.instance.uiInfo.rootWindowInfoIsland.SetActive(false);
	}

	/// <summary>
	/// Only deactivates the upgrade window root.
	/// </summary>
	public void CloseWindowUpgradeIslandByTween()
	{
		InfoManager.instance.uiInfo.rootWindowUpgradeIsland.SetActive(false);
	}

	/// <summary>
	/// Passes the selected island's id to InfoManager, which carries out the upgrade.
	/// </summary>
	public void ButtonUpgradeIsland()
	{
		this.HideSelectionMenu();
		SoundController.myInstant.playSUI("Touch_Sound02");
		InfoManager.instance.UpgradeIsland(this.islandObjectSelect.id);
	}

	/// <summary>
	/// Collects for whichever island SelectionMenu last stored.
	/// </summary>
	public void ButtonCollectRewardIsland()
	{
		this.HideSelectionMenu();
		InfoManager.instance.CollectRewardIsland(this.islandObjectSelect.id);
	}

	/// <summary>
	/// Each numbered collect button uses its own fixed id, and its isLand index is that id minus
	/// one. The island's collect button is hidden only while InfoManager.isWaitCollect is false.
	/// </summary>
	public void ButtonCollectRewardIsland0001()
	{
		if (!InfoManager.instance.isWaitCollect)
		{
			InfoManager.instance.uiInfo.isLand[0].btnCollect.SetActive(false);
		}
		this.HideSelectionMenu();
		InfoManager.instance.CollectRewardIsland("0001");
	}

	public void ButtonCollectRewardIsland0002()
	{
		if (!InfoManager.instance.isWaitCollect)
		{
			InfoManager.instance.uiInfo.isLand[1].btnCollect.SetActive(false);
		}
		this.HideSelectionMenu();
		InfoManager.instance.CollectRewardIsland("0002");
	}

	public void ButtonCollectRewardIsland0003()
	{
		if (!InfoManager.instance.isWaitCollect)
		{
			InfoManager.instance.uiInfo.isLand[2].btnCollect.SetActive(false);
		}
		this.HideSelectionMenu();
		InfoManager.instance.CollectRewardIsland("0003");
	}

	public void ButtonCollectRewardIsland0004()
	{
		if (!InfoManager.instance.isWaitCollect)
		{
			InfoManager.instance.uiInfo.isLand[3].btnCollect.SetActive(false);
		}
		this.HideSelectionMenu();
		InfoManager.instance.CollectRewardIsland("0004");
	}

	public void ButtonCollectRewardIsland0005()
	{
		if (!InfoManager.instance.isWaitCollect)
		{
			InfoManager.instance.uiInfo.isLand[4].btnCollect.SetActive(false);
		}
		this.HideSelectionMenu();
		InfoManager.instance.CollectRewardIsland("0005");
	}

	/// <summary>
	/// Formats timeIsland as HH:MM:SS. For example, 3725 gives hours 1, minutes (3725 - 3600) / 60
	/// = 2 and seconds 5, so the text is "01:02:05". Hours are not wrapped at 24, so 100 hours
	/// prints as "100".
	/// </summary>
	private void Update()
	{
		if (this.isOpenWindowInfo)
		{
			int timeIsland = this.islandObjectSelect.timeIsland;
			int hours = timeIsland / 3600;
			int minutes = (timeIsland - hours * 3600) / 60;
			int seconds = timeIsland % 60;
			string minuteText = string.Empty;
			string hourText = string.Empty;
			string secondText = string.Empty;
			// Values below 10 get a leading zero so each field is at least two digits.
			if (seconds < 10)
			{
				secondText = "0" + seconds;
			}
			else
			{
				secondText = string.Empty + seconds;
			}
			if (minutes < 10)
			{
				minuteText = "0" + minutes;
			}
			else
			{
				minuteText = string.Empty + minutes;
			}
			if (hours < 10)
			{
				hourText = "0" + hours;
			}
			else
			{
				hourText = string.Empty + hours;
			}
			InfoManager.instance.uiInfo.textTimeInfo.text = string.Empty + hourText + ":" + minuteText + ":" + secondText;
		}
	}
}
