/*
 * Runs the startup sequence as a chain of coroutines: fetch a key from the server, restore or pick
 * a language, download UI text and the restricted-name list, wait for the start button, check
 * server status and the required app version, load asset bundles, then wait for login and fade
 * into nextSceneName. Each step starts the next one itself, so the order comes from these calls
 * rather than from a state field. The waiting steps poll flags that button handlers or other
 * systems flip: waitSelectLang, isWaitStart, loginSystem.isLoggedIn and LoadingAssetBundle.IsDone.
 * A failed request shows a dialog that reloads LoginScene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;
using System.Text;

public class PatchAndLogin : MonoBehaviour {

    /// <summary>
    /// Shown in versionText, saved to PlayerPrefs and compared with the server's minimum versions
    /// in Callback_GetStatServer, so it must be dot-separated integers.
    /// </summary>
    public string version;
    public GameObject root_ProgressLoading;
    public Image progressLoadingBar;
    public Text messageDisplay;
    public Text versionText;
    public LoginSystem loginSystem;
    public GameObject logoEffect;
    public Button waitStartBtn;
    public Button logoutBtn;

    public Text textUserName;
    public Text textTypeID;

    public string nextSceneName;

    /// <summary>
    /// True only while the language picker is open. The language buttons ignore clicks otherwise,
    /// and they clear it to release WaitSelectLang.
    /// </summary>
    bool waitSelectLang = false;


    // Use this for initialization
    public void Start()
    {
        // The coroutine runs only until its first yield inside WaitGet, and the rest of Start runs
        // after that. SelectLang is read only after the request returns, so the data clear below
        // happens first and makes the player pick a language again.
        StartCoroutine(IEStart());

        versionText.text = "Client Ver. " + version;

        // With IsDevelop set to 1, the stored Version reads "Test", and VersionDisplay shows that
        // instead of the real number.
        if(PlayerPrefs.GetInt("IsDevelop") == 1)
        {
            PlayerPrefs.SetString("Version", "Test");
        }
        else
        {
            PlayerPrefs.SetString("Version", version);
        }
        

        if (ControlDevelop.instance.isClearData == true)
        {
            Caching.CleanCache();
            PlayerPrefs.DeleteAll();
        }
        
        waitStartBtn.onClick.AddListener(IsWaitStart_Button);

        textUserName.text = SaveDataOnDevice.GetUDID();
        textTypeID.text = SaveDataOnDevice.GetTypeID();
        logoutBtn.onClick.AddListener(ButtonLogout);
    }

    public void Update()
    {
        // Refreshed every frame so the labels follow any change to the stored UDID and type ID,
        // such as a logout clearing them.
        textUserName.text = SaveDataOnDevice.GetUDID();
        textTypeID.text = SaveDataOnDevice.GetTypeID();
    }

    /// <summary>
    /// Asks for confirmation first. On confirm it clears all PlayerPrefs. Outside the editors it
    /// also signs out through PlaypassSDK: success clears the prefs again and loads the Playpark
    /// scene, while failure only shows a message.
    /// </summary>
    public void ButtonLogout()
    {
        
        MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("SwapIDText"), delegate ()
        {
           PlayerPrefs.DeleteAll();
           // In the Unity editors only the local data is cleared, and no dialog or scene change
           // follows.
           if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
           {
            PlaypassSDK.gameLogOut(
                (string message, string message2) =>
                {
                        Debug.Log("Log out : " + message + " , " + message2);
                            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("SwapIDSuccess"), delegate ()
                            {
                                PlayerPrefs.DeleteAll();
                                Application.LoadLevel("Playpark");
                            }, true, false);
                },
                (string message) =>
                {
                    Debug.Log("Log out Fail : " + message);
                    MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("SwapIDFail"), null, true, false);
                });
            }
        }, true, true);
        

    }

    #region Selct Select Lang
    /// <summary>
    /// Each language button stores its code in LanguageSystem and in the Langague pref, then clears
    /// waitSelectLang so WaitSelectLang can continue.
    /// </summary>
    public void ButtonENG()
    {
        if (waitSelectLang == false)
        {
            return;
        }
        LanguageSystem.Instance.nationTypeSelect = "EN";
        PlayerPrefs.SetString("Langague", "EN");
        waitSelectLang = false;
    }

    public void ButtonTH()
    {
        if (waitSelectLang == false)
        {
            return;
        }
        LanguageSystem.Instance.nationTypeSelect = "TH";
        PlayerPrefs.SetString("Langague", "TH");
        waitSelectLang = false;
    }

    public void ButtonCN()
    {
        if (waitSelectLang == false)
        {
            return;
        }
        LanguageSystem.Instance.nationTypeSelect = "CN";
        PlayerPrefs.SetString("Langague", "CN");
        waitSelectLang = false;
    }

    public void ButtonJP()
    {
        if (waitSelectLang == false)
        {
            return;
        }
        LanguageSystem.Instance.nationTypeSelect = "JP";
        PlayerPrefs.SetString("Langague", "JP");
        waitSelectLang = false;
    }

    public void ButtonKR()
    {
        if (waitSelectLang == false)
        {
            return;
        }
        LanguageSystem.Instance.nationTypeSelect = "KR";
        PlayerPrefs.SetString("Langague", "KR");
        waitSelectLang = false;
    }

    public void ButtonVN()
    {
        if (waitSelectLang == false)
        {
            return;
        }
        LanguageSystem.Instance.nationTypeSelect = "VN";
        PlayerPrefs.SetString("Langague", "VN");
        waitSelectLang = false;
    }

    public void ButtonID()
    {
        if (waitSelectLang == false)
        {
            return;
        }
        LanguageSystem.Instance.nationTypeSelect = "ID";
        PlayerPrefs.SetString("Langague", "ID");
        waitSelectLang = false;
    }
    #endregion

    #region Coroutine
    IEnumerator IEStart()
    {
        yield return StartCoroutine(WaitGet());

        // SelectLang falls back to "No" on first run or after PlayerPrefs is cleared, which opens
        // the picker. Otherwise the saved language is used, or EN if none is saved.
        string isSelectLang = PlayerPrefs.GetString("SelectLang", "No");
        if (isSelectLang == "No")
        {
            StartCoroutine(WaitSelectLang());
        }
        else
        {
            LanguageSystem.Instance.nationTypeSelect = PlayerPrefs.GetString("Langague", "EN");

            StartCoroutine(WaitLoadLanguage());
        }
    }

    IEnumerator WaitSelectLang()
    {
        waitSelectLang = true;

        loginSystem.uiLogin.rootSelectNation.SetActive(true);

        // Checks once per frame until a language button sets the flag to false.
        while (waitSelectLang == true)
        {
            yield return null;
        }

        // Marked as chosen before loading, so later launches skip the picker. The picker stays
        // visible until the language data has loaded.
        PlayerPrefs.SetString("SelectLang", "Yes");
        yield return StartCoroutine(WaitLoadLanguage());
        loginSystem.uiLogin.rootSelectNation.SetActive(false);
    }

    IEnumerator WaitGet()
    {
        WWWForm form = new WWWForm();
        form.AddField("hash", "");
        form.AddField("get", " ");

        WWW www = new WWW(ControlDevelop.instance.url + "DiceLegend.php", form);
        yield return www;
        // Strips every U+FEFF byte-order mark from the reply so that none ends up inside the
        // stored key.
        string clearStr = Regex.Replace(www.text, @"\ufeff", "");
        ControlDevelop.key = clearStr;
    }

    IEnumerator WaitLoadLanguage()
    {
        Debug.Log("WaitLoadLanguage");

        // Requests the Text entries for the selected language code. Both requests are awaited in
        // turn before WaitStart runs.
        CallWWWManager.DataOption option = new CallWWWManager.DataOption();
        option.fieldName.Add("locationkey");
        option.fieldParam.Add(LanguageSystem.Instance.nationTypeSelect);

        option.fieldName.Add("type");
        option.fieldParam.Add("Text");

        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("GetLanguageUI", Callback_GetLanguageUI, option, true, ""));

        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("GetRestrictName", Callback_GetRestrictName, null, true, ""));

        WaitStart();
    }

    public void WaitStart()
    {
        Debug.Log("WaitStart");
        StartCoroutine(WaitPressStart());
    }

    bool isWaitStart = false;
    public void IsWaitStart_Button()
    {
        // Clearing the flag ends the loop in WaitPressStart. A click before that loop starts is
        // lost, because the loop sets the flag to true first.
        isWaitStart = false;
    }

    IEnumerator WaitPressStart()
    {
        Debug.Log("WaitPressStart");
        root_ProgressLoading.SetActive(false);
        loginSystem.uiLogin.rootLoginButton.SetActive(false);
        loginSystem.uiLogin.rootWaitStart.SetActive(true);

        // The change-ID button is offered only when the FirstLogin pref marks the device as logged
        // in.
        if (SaveDataOnDevice.IsLoggedIn())
        {
            UILoginSystem.instance.buttonChangeID.SetActive(true);
        }
        else
        {
            UILoginSystem.instance.buttonChangeID.SetActive(false);
        }

        isWaitStart = true;
        while (isWaitStart)
        {
            yield return null;
        }

        StartCoroutine(WaitCheckStatServer());
    }

    IEnumerator WaitCheckStatServer()
    {
        Debug.Log("WaitCheckStatServer");
        root_ProgressLoading.SetActive(true);
        loginSystem.uiLogin.rootLoginButton.SetActive(false);
        loginSystem.uiLogin.rootWaitStart.SetActive(false);

        messageDisplay.text = LanguageSystem.Instance.GetMessage("Connecting to server");

        // Continues in Callback_GetStatServer, which starts WaitLoadingPatch only if login is open
        // and no update is required.
        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("GetStatServer", Callback_GetStatServer, null, false, ""));

    }

    IEnumerator WaitLoadingPatch()
    {
        Debug.Log("WaitLoadingPatch");
        root_ProgressLoading.SetActive(true);
        loginSystem.uiLogin.rootLoginButton.SetActive(false);
        loginSystem.uiLogin.rootWaitStart.SetActive(false);

        // Starts loading every bundle, then checks IsDone each frame while moving the bar and
        // copying the status text held by MessageDialog.
        LoadingAssetBundle.Instance.LoadAssetAll(null);

        while (LoadingAssetBundle.Instance.IsDone == false)
        {
            DoProgressBar();
            messageDisplay.text = MessageDialog.instance.messageText;
            yield return null;
        }

        Debug.Log("LoadPatchSuccess");
        Destroy(logoEffect);

        yield return new WaitForSeconds(1f);
        StartCoroutine(WaitLogin());
    }

    IEnumerator WaitLogin()
    {
        Debug.Log("WaitLogin");
        root_ProgressLoading.SetActive(false);

        Debug.Log("CallActiveLogin");
        // Hands control to the login UI and waits frame by frame for a logged-in player. The scene
        // changes only when the fade calls CallbackFadeScreen.
        loginSystem.ActivedLogin();

        while (loginSystem.isLoggedIn == false)
        {
            yield return null;
        }

        UIFadeBlackScreen.instance.FadeToBlack(CallbackFadeScreen);

    }

    public void CallbackFadeScreen()
    {
        Application.LoadLevel(nextSceneName);
    }
    #endregion

    #region Response
    public void Callback_GetRestrictName(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);

            MessageDialog.instance.ShowMessageDialog("Cannot connect to server, Please try again later.", delegate ()
            {
                Application.LoadLevel("LoginScene");
            }, true, false);
        }
        else
        {
            Debug.Log("Callback_GetRestrictName : " + result.text);
            // The reply is a '|'-separated list of names. The list is cleared first so that
            // repeated calls don't add duplicates. An empty reply still adds one empty entry,
            // because Split returns the whole string.
            string[] stillInJSON = result.text.Split('|');

            LanguageSystem.Instance.restrictNameList.Clear();
            for (int i = 0; i < stillInJSON.Length; i++)
            {
                LanguageSystem.Instance.restrictNameList.Add(stillInJSON[i]);
            }
        }
    }

    public void Callback_GetLanguageUI(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);

            MessageDialog.instance.ShowMessageDialog("Cannot connect to server, Please try again later.", delegate ()
            {
                Application.LoadLevel("LoginScene");
            }, true, false);
        }
        else
        {
            Debug.Log(result.text);
            // The reply is a '|'-separated list of JSON objects, each with LocationKey, Text,
            // RefType and Type. A missing key throws KeyNotFoundException and stops the loop.
            string[] stillInJSON = result.text.Split('|');

            LanguageSystem.Instance.languegaList.Clear();
            LanguageSystem.Instance.languegaButtonList.Clear();

            for (int i = 0; i < stillInJSON.Length; i++)
            {
                Dictionary<string, object> UIInfo = Json.Deserialize(stillInJSON[i]) as Dictionary<string, object>;
                // Entries that don't parse to a JSON object are skipped.
                if (UIInfo != null)
                {
                    LanguageSystem.LanguageSet newlang = new LanguageSystem.LanguageSet();
                    // Each set holds only the one nation entry returned for the requested
                    // language.
                    newlang.nationList = new LanguageSystem.Nationnal[1];

                    newlang.nationList[0] = new LanguageSystem.Nationnal();

                    newlang.nationList[0].nationType = UIInfo["LocationKey"].ToString();
                    newlang.nationList[0].textMessage = UIInfo["Text"].ToString();

                    newlang.refType = UIInfo["RefType"].ToString();

                    // Type "UI" goes to the button list and "Text" to the message list. Any other
                    // Type is dropped.
                    if (UIInfo["Type"].ToString() == "UI")
                    {
                        LanguageSystem.Instance.languegaButtonList.Add(newlang);
                    }

                    if(UIInfo["Type"].ToString() == "Text")
                    {
                        LanguageSystem.Instance.languegaList.Add(newlang);
                    }
                }
            }
        
        }
    }

    public void Callback_GetStatServer(Result result)
    {
        Debug.Log("Callback_GetStatServer");
        if (result.error != null)
        {
            Debug.Log(result.error);

            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Cannot conncect server"), delegate ()
            {
                Application.LoadLevel("LoginScene");
            }, true, false);
        }
        else
        {
            Debug.Log(result.text);
            Dictionary<string, object> dict = Json.Deserialize(result.text) as Dictionary<string, object>;

            bool forceUpdate = false;
            // The reply must contain UpdateDataVersion, VersionIOS, VersionAndroid, LoginStat and
            // the store URLs. The data version is kept in UpdateDataVersion_Server.
            Debug.Log("Data From Server : " + dict["UpdateDataVersion"].ToString());
            PlayerPrefs.SetString("UpdateDataVersion_Server", dict["UpdateDataVersion"].ToString());
            Debug.Log("Data Set : " + PlayerPrefs.GetString("UpdateDataVersion_Server"));

            Debug.Log("Version IOS : " + dict["VersionIOS"].ToString());
            Debug.Log("Version Android " + dict["VersionAndroid"].ToString());

            // The versions are compared as four-part Version values, so "1.2" equals "1.2.0" and
            // "1.10" is newer than "1.9".
            Version clientVer = ParseVersion(version);
            Version verIOS = ParseVersion(dict["VersionIOS"].ToString());
            Version verAndroid = ParseVersion(dict["VersionAndroid"].ToString());

            Debug.Log("Client Version : " + clientVer);
            Debug.Log("Version IOS : " + verIOS);
            Debug.Log("Version Android " + verAndroid);

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

                // An older client sets Apple to 0 and shows a dialog that opens URLAppStore. A
                // newer client sets Apple to 1. An equal version leaves Apple unchanged.
                if (clientVer < verIOS)
                {
                    PlayerPrefs.SetInt("Apple", 0);
                    forceUpdate = true;
                    MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("RequireUpdate"), delegate ()
                    {
                        Application.OpenURL(dict["URLAppStore"].ToString());
                        }, true, false);
                }
                    
                if (clientVer > verIOS)
                {
                    PlayerPrefs.SetInt("Apple", 1);
                }

            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                if (clientVer < verAndroid)
                {
                    forceUpdate = true;
                    MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("RequireUpdate"), delegate ()
                    {
                        Application.OpenURL(dict["URLPlayStore"].ToString());
                        }, true, false);
                }

            }
            else
            {
                // Any other platform, including the editors, is checked against the Android
                // version and the Play Store link.
                if (clientVer < verAndroid)
                {
                    forceUpdate = true;
                    MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("RequireUpdate"), delegate ()
                    {
                        Application.OpenURL(dict["URLPlayStore"].ToString());
                        }, true, false);
                }

            }

            // Patch loading starts only when LoginStat is ON and no update was required, so a
            // required update ends the chain at the store dialog. When login is off, the note
            // keyed by the language code, such as LoginOffNoteEN, is shown, and confirming it
            // reloads LoginScene.
            if (dict["LoginStat"].ToString() == "ON")
            {
                if (forceUpdate == false)
                {
                    StartCoroutine(WaitLoadingPatch());
                }
            }
            else
            {
                MessageDialog.instance.ShowMessageDialog(dict["LoginOffNote" + LanguageSystem.Instance.nationTypeSelect].ToString(), delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }, true, false);
            }

        }
    }
    #endregion

    /// <summary>
    /// Reads up to four dot-separated integers and fills missing parts with 0, so " 1.2.3 " becomes
    /// 1.2.3.0. Parts after the fourth are ignored, and a non-numeric part makes int.Parse throw
    /// FormatException.
    /// </summary>
    private static Version ParseVersion(string v)
    {
        string[] parts = v.Trim().Split('.');
        int[] n = new int[4];
        for (int i = 0; i < parts.Length && i < 4; i++)
            n[i] = int.Parse(parts[i]);
        return new Version(n[0], n[1], n[2], n[3]);
    }

    private void DoProgressBar()
    {
        // Moves the fill a share of the remaining gap each frame. At 30 fps the factor is 10 ×
        // 0.033 ≈ 0.33, so a bar at 0.2 with 4 of 10 bundles done moves to about 0.27. With no new
        // bundles the bar heads toward full.
        if (LoadingAssetBundle.Instance.getAmountNewUpdate != 0)
            progressLoadingBar.fillAmount = Mathf.Lerp(progressLoadingBar.fillAmount, Mathf.Clamp((float)LoadingAssetBundle.Instance.getAmountUpdateCurrent / (float)LoadingAssetBundle.Instance.getAmountNewUpdate, 0f, 1f), 10f * Time.deltaTime);
        else
            progressLoadingBar.fillAmount = Mathf.Lerp(progressLoadingBar.fillAmount, 1f, 10f * Time.deltaTime);
    }


}
