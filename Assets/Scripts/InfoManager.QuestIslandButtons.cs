/*
 * Handlers for main-menu buttons: the quest and achievement window and its three tabs, the island
 * window, account binding, game invites, and the contact and fan pages. Most handlers ignore taps
 * that come too soon after the last accepted one, using the shared currentTimeButton and
 * deleyButton fields. Windows open by activating their root and playing tweener [0], and close by
 * playing tweener [1]. A separate method deactivates the root afterwards, so the close tween can
 * still be seen. isOpenWindow is cleared when a window closes.
 */
using UnityEngine;

public partial class InfoManager : MonoBehaviour
{
    // Button put on Quest and Achievement buttom (Click Achievement at main info)
    public void ButtonQuestAndAchivement()
    {
        // A tap is ignored until deleyButton seconds have passed since the last accepted tap. For
        // example, if the last accepted tap was at 10.0 and deleyButton is 0.5, a tap at 10.3
        // returns here and a tap at 10.6 goes through.
        if (Time.time < (currentTimeButton + deleyButton))
        {
            return;
        }
        SoundController.myInstant.playSUI("Touch_Sound02");
        debug = debug + "Put button quest and achievement" + "\n";
        uiInfo.rootWindowQuest.SetActive(true);
        // The first UITweener on the animation object is the open tween. It is rewound before it
        // plays, so reopening the window replays it from the start.
        uiInfo.rootWindowQuestAnim.GetComponents<UITweener>()[0].ResetToBeginning();
        uiInfo.rootWindowQuestAnim.GetComponents<UITweener>()[0].PlayForward();
        currentTimeButton = Time.time;
    }

    public void CloseQuestAndAchievementWindow()
    {
        SoundController.myInstant.playSUI("Unable_Touch_Sound");
        // The close tween only plays; the root stays active until
        // CloseQuestAndAchievementWindowByAnim runs. Unlike the open button, this handler has no
        // tap delay and does not reset currentTimeButton.
        uiInfo.rootWindowQuestAnim.GetComponents<UITweener>()[1].ResetToBeginning();
        uiInfo.rootWindowQuestAnim.GetComponents<UITweener>()[1].PlayForward();
        isOpenWindow = false;
    }

    public void CloseQuestAndAchievementWindowByAnim()
    {
        // This is the step that actually hides the window after the close tween.
        uiInfo.rootWindowQuest.SetActive(false);
    }

    // Button put on Daily Quest button (Click at Daily Quest,Weekly Quest,Achievement)
    public void ButtonDailyQuest()
    {
        if (Time.time < (currentTimeButton + deleyButton))
        {
            return;
        }
        SoundController.myInstant.playSUI("Touch_Sound02");
        // Exactly one of the three tab roots is left active. The weekly and achievement handlers
        // below do the same with a different tab.
        uiInfo.rootDailyQuest.SetActive(true);
        uiInfo.rootWeeklyQuest.SetActive(false);
        uiInfo.rootAchievement.SetActive(false);
        currentTimeButton = Time.time;
    }

    // Button put on Weekly Quest button (Click at Daily Quest,Weekly Quest,Achievement)
    public void ButtonWeeklyQuest()
    {
        if (Time.time < (currentTimeButton + deleyButton))
        {
            return;
        }
        SoundController.myInstant.playSUI("Touch_Sound02");
        uiInfo.rootDailyQuest.SetActive(false);
        uiInfo.rootWeeklyQuest.SetActive(true);
        uiInfo.rootAchievement.SetActive(false);
        currentTimeButton = Time.time;
    }

    // Button put on Achievement buttom (Click at Daily Quest,Weekly Quest,Achievement)
    public void ButtonAchievement()
    {
        if (Time.time < (currentTimeButton + deleyButton))
        {
            return;
        }
        SoundController.myInstant.playSUI("Touch_Sound02");
        uiInfo.rootDailyQuest.SetActive(false);
        uiInfo.rootWeeklyQuest.SetActive(false);
        uiInfo.rootAchievement.SetActive(true);
        currentTimeButton = Time.time;
    }

    public void ButtonIsland()
    {
        if (Time.time < (currentTimeButton + deleyButton))
        {
            return;
        }
        SoundController.myInstant.playSUI("Touch_Sound02");
        // The main menu is hidden while the island window is open, and CloseIslandWithAnim shows
        // it again.
        uiInfo.rootMainMenuInfo.SetActive(false);
        uiInfo.rootWindowIsland.SetActive(true);
        uiInfo.rootWindowIslandAnim.GetComponents<UITweener>()[0].ResetToBeginning();
        uiInfo.rootWindowIslandAnim.GetComponents<UITweener>()[0].PlayForward();
        // Background music 1 plays while the island is open, and ButtonCloseIsland switches back
        // to 0.
        SoundController.myInstant.switchBGM(1);
        currentTimeButton = Time.time;
    }
    
    public void ButtonCloseIsland()
    {
        if (Time.time < (currentTimeButton + deleyButton))
        {
            return;
        }
        SoundController.myInstant.playSUI("Discard_Back_Cancel");
        // Coroutines running on every island entry are stopped, and the pending-collect flag is
        // cleared, so no island work continues after the window closes.
        for (int i = 0; i < uiInfo.isLand.Length; i++)
        {
            uiInfo.isLand[i].StopAllCoroutines();
        }
        isWaitCollect = false;
        uiInfo.rootWindowIslandAnim.GetComponents<UITweener>()[1].ResetToBeginning();
        uiInfo.rootWindowIslandAnim.GetComponents<UITweener>()[1].PlayForward();
        SoundController.myInstant.switchBGM(0);
        isOpenWindow = false;
        currentTimeButton = Time.time;
    }

    public void CloseIslandWithAnim()
    {
        // The island root is hidden and the main menu is restored only here, after the close
        // animation.
        uiInfo.rootWindowIsland.SetActive(false);
        uiInfo.rootMainMenuInfo.SetActive(true);
    }

    // Bind account for receive reward from dalvotec
    public void ButtonBindAccount()
    {
        // Req link with dalvotec id 
        DalvotecSDK.bindingAccount(new DalvotecSDK.OnRequestBindAccountSuccessCallback(delegate(string message)
            {
                uiInfo.DeactiveLoadingScreen();
                Debug.Log("Dalvotec bind account : " + message);
                MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("bindsuccess"), () =>
                {
                    Application.LoadLevel("LoginScene"); // Return to title (need to relogin)
                }, true, false);
            }),
            new DalvotecSDK.OnRequestBindAccountFailureCallback(delegate(string message)
            {
                uiInfo.DeactiveLoadingScreen();
                MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("bindfail"), null, true, false);
            }));
    }

    // Button press for accept invite from deeplink (Waiting for gamesession request)
    public void ButtonAcceptInvite()
    {
        if (Time.time < (currentTimeButton + deleyButton))
        {
            return;
        }
        uiInfo.ActiveLoadingScreen(false, false);
        // isMaster is cleared before ConnectToServer is called, so this client joins as the
        // invited side and not as the host.
        RoomMatching.instance.isMaster = false;
        RoomMatching.instance.ConnectToServer(false);
        SoundController.myInstant.playSUI("Accept_Ready_OK");
        // Accepting and cancelling both play the invite window's tweener [1] to dismiss it. Only
        // cancelling calls SessionUpdate to cancel the invite.
        uiInfo.inviteWindowTab_Obj.GetComponents<UITweener>()[1].ResetToBeginning();
        uiInfo.inviteWindowTab_Obj.GetComponents<UITweener>()[1].PlayForward();
        currentTimeButton = Time.time;
    }

    // Button press for cancel invite from deeplink (Waiting for gamesession request)
    public void ButtonCancelInvite()
    {
        if (Time.time < (currentTimeButton + deleyButton))
        {
            return;
        }
        SessionUpdate.instance.CancelInvite();
        SoundController.myInstant.playSUI("Discard_Back_Cancel");
        uiInfo.inviteWindowTab_Obj.GetComponents<UITweener>()[1].ResetToBeginning();
        uiInfo.inviteWindowTab_Obj.GetComponents<UITweener>()[1].PlayForward();
        currentTimeButton = Time.time;
    }

    public void ButtonContact()
    {
        string url = string.Empty;
        // The support page is chosen from the selected nation code. The five supported codes each
        // map to their own page.
        if (LanguageSystem.Instance.nationTypeSelect == "TH")
        {
            url = "https://member.support.example/ibox/DiceLegendTH.aspx";
        }
        else if (LanguageSystem.Instance.nationTypeSelect == "EN")
        {
            url = "https://member.support.example/ibox/DiceLegendEN.aspx";
        }
        else if (LanguageSystem.Instance.nationTypeSelect == "CN")
        {
            url = "https://member.support.example/ibox/DiceLegendCN.aspx";
        }
        else if (LanguageSystem.Instance.nationTypeSelect == "VN")
        {
            url = "https://member.support.example/ibox/DiceLegendVN.aspx";
        }
        else if (LanguageSystem.Instance.nationTypeSelect == "ID")
        {
            url = "https://member.support.example/ibox/DiceLegendID.aspx";
        }
        Application.OpenURL(url);
    }

    public void ButtonFanpage()
    {
        Application.OpenURL("https://www.facebook.com/ExampleDiceGamePage/");
    }

    public void CallbackFade_ToWhite()
    {
        Debug.Log("Fade complete");
        // The daily login data is fetched unless the stored mainMode is 3. When the key is
        // missing, it defaults to 0, so the data is fetched.
        if (PlayerPrefs.GetInt("mainMode", 0) != 3)
        {
            StartCoroutine(GetDataDailyLogin());
        }
    }

    public void CallbackFade_BtnPlay()
    {
        // The game scene loads asynchronously once the play button's fade completes.
        Application.LoadLevelAsync("GameScene");
    }
}
