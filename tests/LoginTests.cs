/*
 * Tests that drive the login scene and its server calls, with the game server running in-process
 * on TestServer.Port. Each test calls Boot, which restarts the server, resets PlayerPrefs, loads
 * LoginScene, runs one second of engine time and returns the scene's PatchAndLogin. Tests then act
 * through Host.Program.Execute script lines such as "button", "type", "call", "wait" and "frames".
 * They check the UI, the server's Store and static singletons such as LanguageSystem.Instance and
 * ControlDevelop.instance. The last tests call CallWWWManager and SkillData directly to pin down
 * caching, error replies and skill levels.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The login scene's jobs with the server stand-in running in-process, then the web client's rules.</summary>
public class LoginTests
{
    /// <summary>
    /// Read once from TestServer, so every Boot and Call in this class talks to the same port.
    /// </summary>
    static readonly int Port = TestServer.Port;

    /// <summary>
    /// A static constructor runs before the class is first used, so the server URL is already in
    /// the environment when the first Boot starts a scene.
    /// </summary>
    static LoginTests() { Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + Port + "/"); }

    /// <summary>Fresh server; prefs cleared (or kept, or with the language already chosen); login scene up.</summary>
    static PatchAndLogin Boot(bool keepPrefs = false, bool langChosen = true, bool restartServer = true)
    {
        // With restartServer false, the running server and its Store stay as they are, so a player
        // registered earlier in the same test is still known.
        if (restartServer) Server.Start(Port);
        if (!keepPrefs) PlayerPrefs.DeleteAll();
        // The language prefs are written only when prefs were cleared; with keepPrefs the caller's
        // own prefs decide whether the language picker appears.
        if (langChosen && !keepPrefs) { PlayerPrefs.SetString("SelectLang", "Yes"); PlayerPrefs.SetString("Langague", "EN"); }
        Host.Program.Boot("LoginScene");
        // One second of engine time lets the scene's start-up work run before FindObjectOfType
        // looks for the PatchAndLogin.
        Engine.Run(1f);
        return UnityEngine.Object.FindObjectOfType<PatchAndLogin>();
    }

    static void Do(params string[] lines) { foreach (string l in lines) Host.Program.Execute(l); }
    static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    static bool Shown(string name) { return GameObject.Find(name) != null; }
    /// <summary>
    /// Returns null when the dialog root is inactive, so Assert.Null(Dialog()) means no message is
    /// showing.
    /// </summary>
    static string Dialog() { return MessageDialog.instance.rootDialog.activeSelf ? MessageDialog.instance.messageText : null; }

    [Fact]
    public void HandshakeFetchesKeyAndShowsVersionAndIds()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("UDID", "player-7");
        PlayerPrefs.SetString("TYPEID", "GUEST");
        Boot(keepPrefs: true);
        // The key the client holds after the handshake must equal the key in the server's store
        // data.
        Assert.Equal(Store.S(Store.D["key"]), ControlDevelop.key);
        Assert.Equal("Client Ver. 1.0.3", TextOf("VersionText"));
        Assert.Equal("player-7", TextOf("TextUserName"));
        Assert.Equal("GUEST", TextOf("TextTypeID"));
    }

    [Fact]
    public void FirstRunAsksTheLanguageLoadsItsTextsAndKeepsIt()
    {
        // With no SelectLang pref, the scene opens the RootSelectNation picker first.
        Boot(langChosen: false);
        Assert.True(Shown("RootSelectNation"));
        Do("button ButtonTH", "wait 1");
        Assert.False(Shown("RootSelectNation"));
        string start = LanguageSystem.Instance.GetTextButton("Start");
        // Once the TH texts are loaded, the text for key "Start" is no longer the key itself, and
        // the start button's label shows that loaded text.
        Assert.NotEqual("Start", start);
        Assert.Equal(start, GameObject.Find("ButtonStart/Label").GetComponent<Text>().text);
        Assert.Contains("admin", LanguageSystem.Instance.restrictNameList);
        // The second Boot keeps the prefs, so the chosen language is remembered and the picker
        // stays hidden.
        Boot(keepPrefs: true);
        Assert.False(Shown("RootSelectNation"));
        Assert.Equal("TH", LanguageSystem.Instance.nationTypeSelect);
    }

    [Fact]
    public void LanguageSwitchedInTheMenuSettingsLoadsThatLanguagesTexts()
    {
        Boot();
        PlayerPrefs.SetString("UDID", "player-7");
        Store.Get("player-7").PlayerName = "Lang";
        Host.Program.Boot("MainScene");
        // ChangeLanguage 1 returns the game to LoginScene, where the start label is loaded again
        // in the new language.
        Do("wait 10", "call SettingWindow ChangeLanguage 1", "wait 2");
        Assert.Equal("LoginScene", Engine.ActiveScene);
        // Picks the lang row whose column 1 is "Start"; the label must show that row's column 3.
        Assert.Equal(Store.S(Store.D["lang"].AsArray().First(l => Store.S(l[1]) == "Start")[3]), TextOf("ButtonStart/Label"));
    }

    [Fact]
    public void StartAsksForAnUpdateOrShowsTheOffNote()
    {
        // Boot returns the PatchAndLogin, so its version can be set below the server's before
        // Start is pressed.
        Boot().version = "0.9.9";
        Do("button ButtonStart", "wait 0.5");
        Assert.Equal(LanguageSystem.Instance.GetMessage("RequireUpdate"), Dialog());
        Do("button ButtonOk");
        // Confirming the update dialog opens the server's URLPlayStore link, and the login buttons
        // stay hidden.
        Assert.Contains(Store.S(Store.D["stat"]["URLPlayStore"]), Application.openedUrls);
        Assert.False(Shown("RootLoginButton"));

        Boot().version = "0.9.10";   // older than the server's 1.0.0, part by part
        Do("button ButtonStart", "wait 0.5");
        Assert.Equal(LanguageSystem.Instance.GetMessage("RequireUpdate"), Dialog());

        Boot();
        // With the server's LoginStat set to OFF, Start shows LoginOffNoteEN, the English note,
        // because Boot saved EN as the language.
        Store.D["stat"]["LoginStat"] = "OFF";
        Do("button ButtonStart", "wait 0.5");
        Assert.Equal(Store.S(Store.D["stat"]["LoginOffNoteEN"]), Dialog());
        Do("button ButtonOk", "wait 1");
        Assert.True(Shown("ButtonStart"));
    }

    [Fact]
    public void PatchLoadingFillsTheBarThenOffersLogin()
    {
        Boot();
        // Only three frames pass, so the patch load has begun but has not finished.
        Do("button ButtonStart", "frames 3");
        Assert.StartsWith("Loading", TextOf("MessageDisplay"));
        Do("wait 2");
        Assert.True(LoadingAssetBundle.Instance.IsDone);
        // After two seconds, the count of downloaded updates has reached the count of new updates.
        Assert.Equal(LoadingAssetBundle.Instance.getAmountNewUpdate, LoadingAssetBundle.Instance.getAmountUpdateCurrent);
        Assert.True(Shown("RootLoginButton"));
    }

    [Fact]
    public void NewGuestNamesPicksHeroAndRegistersPlaysTheTutorialThenComesBackStraight()
    {
        Boot();
        // The restricted word "admin" is masked: "Bob admin" comes back as "bob *****",
        // lower-cased, with one asterisk per letter of the word.
        Do("button ButtonStart", "wait 2", "button ButtonGuest", "wait 0.5", "type InputPlayerName Bob admin", "button ButtonConfirmName");
        Assert.Equal("bob *****", GameObject.Find("InputPlayerName").GetComponent<InputField>().text);
        // After the name is corrected to Bobby, one step right in the hero list gives Hero0001,
        // and the unknown inviter "nobody" is refused.
        Do("button ButtonOk", "type InputPlayerName Bobby", "button ButtonConfirmName", "wait 0.5", "button ButtonHeroRight", "button ButtonSelectHeroOk",
            "button ButtonConfirmHero", "type InputInvitorID nobody", "button ButtonConfirmInvitor", "wait 0.5");
        Assert.Equal(LanguageSystem.Instance.GetMessage("InviterNotFound"), Dialog());
        Do("button ButtonOk", "button ButtonSkipInvitor", "button ButtonConfirmSkip", "wait 2");
        Assert.Equal("MainScene", Engine.ActiveScene);
        // The new guest is stored under the device's unique id.
        Player me = Store.Players[SystemInfo.deviceUniqueIdentifier];
        Assert.Equal("Bobby", me.PlayerName);
        Assert.Equal("Hero0001", me.HeroID);
        Do("wait 6", "call InfoManager ButtonPlay", "wait 6");
        Assert.Equal(MainGameClass.MainMode.tutorial, GameMainScrip.myInstant.thisGame.mainMode);
        // The first play is the tutorial on map 1 with at most 2 players.
        Assert.Equal(new[] { 1, 2 }, new[] { GameMainScrip.myInstant.thisGame.map, GameMainScrip.myInstant.thisGame.maxPlayer });
        Assert.Contains("how to play", InGameTutorial.myInstant.tutorialText.text);
        // offlineMode is static on PhotonNetwork, so it is set back to false for the tests that
        // follow.
        PhotonNetwork.offlineMode = false;

        // Keeping both the server and the prefs lets the saved id log straight in, so Start goes
        // on to MainScene without the login buttons.
        Boot(keepPrefs: true, restartServer: false);
        Do("button ButtonStart", "wait 3");
        Assert.Equal("MainScene", Engine.ActiveScene);
    }

    [Fact]
    public void SwapIdAsksThenForgetsTheSavedId()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("UDID", "player-7");
        // With a saved UDID and FirstLogin already set, the scene offers the change-id button.
        PlayerPrefs.SetString("FirstLogin", "Yes");
        PlayerPrefs.SetString("SelectLang", "Yes");
        Boot(keepPrefs: true);
        Do("button ButtonChangeID");
        Assert.Equal(LanguageSystem.Instance.GetMessage("SwapIDText"), Dialog());
        Do("button ButtonOk");
        // Confirming the swap leaves an empty UDID, and the device no longer counts as logged in.
        Assert.Equal("", SaveDataOnDevice.GetUDID());
        Assert.False(SaveDataOnDevice.IsLoggedIn());
    }

    [Fact]
    public void DeveloperToolsReachTheServer()
    {
        Boot();
        var output = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(output);
        // Console output is captured while the click runs, and finally puts stdout back even if a
        // step throws.
        try { Do("click", "frames 2"); } finally { Console.SetOut(stdout); }
        Assert.Contains("Test OK", output.ToString());
        // The developer asset tool sends the id typed in InputAssetID and reports the server's
        // answer in TextDebug.
        Do("call UpdatePatch ButtonCreateAsset", "type InputAssetID hero9", "button ButtonSendData", "frames 2");
        Assert.Equal("Create hero9 success", TextOf("TextDebug"));
    }

    [Fact]
    public void HeroToolCreatesUpdatesAndDeletesAHero()
    {
        // The hero tool scene is booted without Boot, so the server is started and the prefs are
        // cleared by hand.
        Server.Start(Port);
        PlayerPrefs.DeleteAll();
        Host.Program.Boot("SettingHeroData");
        Do("call SettingHeroData SettingHero", "wait 0.5", "call SettingHeroData ButtonUpdateHero", "call SettingHeroData ButtonCreateHero",
            "type InputHeroID Hero0009", "type InputGoldPrice 500", "button ButtonSendData", "frames 2");
        Assert.Equal("Create Hero0009 success", TextOf("TextDebug"));
        Do("wait 0.5", "call SettingHeroData ButtonUpdateHero", "call Dropdown set_value 4", "button ButtonConfirmHeroID", "type InputGoldPrice 800", "button ButtonSendData", "wait 0.5");
        Assert.Equal("Update Hero0009 success", TextOf("TextDebug"));
        // The hero data keeps goldPrice as text, so the updated price is the string "800".
        Assert.Equal("800", Data.Instance.GetHeroData("Hero0009").goldPrice);
        Do("call SettingHeroData ButtonDeleteHero", "button ButtonSendData", "frames 2");
        Assert.Equal("Delete Hero0009 success", TextOf("TextDebug"));
        Do("wait 0.5");
        // After the delete and half a second to reload, the hero lookup gives null.
        Assert.Null(Data.Instance.GetHeroData("Hero0009"));
    }

    /// <summary>
    /// Sends one request and gives the callback's Result, or null if no reply arrived within 0.2
    /// seconds of engine time.
    /// </summary>
    static Result Call(string name, bool useCache)
    {
        Result got = null;
        CallWWWManager.Instance.CallWWW(name, r => got = r, null, useCache, "");
        Engine.Run(0.2f);
        return got;
    }

    [Fact]
    public void CacheHoldsWhileTheDataVersionsMatch()
    {
        Boot();
        PlayerPrefs.SetString("UpdateDataVersion_Local", "1");
        // Equal local and server data versions let a cached reply be used.
        PlayerPrefs.SetString("UpdateDataVersion_Server", "1");
        string words = Call("GetRestrictName", true).text;
        // With the server stopped, only a cached reply can answer: the cached call still returns
        // the same words, while the uncached call gets an error.
        Server.Stop();
        Assert.Equal(words, Call("GetRestrictName", true).text);
        Assert.NotNull(Call("GetRestrictName", false).error);
        // isClearData makes even a cached call go to the (stopped) server.
        ControlDevelop.instance.isClearData = true;
        Assert.NotNull(Call("GetRestrictName", true).error);
        ControlDevelop.instance.isClearData = false;
        // A server data version that differs from the local one also skips the cache.
        PlayerPrefs.SetString("UpdateDataVersion_Server", "2");
        Assert.NotNull(Call("GetRestrictName", true).error);
    }

    [Fact]
    public void ErrorsComeAsErrorAndAnEmptyReplyAsNothingReturned()
    {
        Boot();
        Result unknown = Call("NoSuchCall", false);
        Assert.NotNull(unknown.error);

        // This listener answers exactly one request by closing its response with an empty body,
        // because BeginGetContext is called only once.
        int emptyPort = TestServer.Free();
        var empty = new HttpListener();
        empty.Prefixes.Add("http://127.0.0.1:" + emptyPort + "/");
        empty.Start();
        empty.BeginGetContext(a => empty.EndGetContext(a).Response.Close(), null);
        ControlDevelop.instance.url = "http://127.0.0.1:" + emptyPort + "/";
        Result nothing = Call("GetMailList", false);
        empty.Close();
        // An empty body is not treated as an error; the text is set to the fixed phrase instead.
        Assert.Null(nothing.error);
        Assert.Equal("Nothing return form www", nothing.text);

        // The listener is closed and the client still points at its port, so this call fails.
        Result down = Call("GetMailList", false);
        Assert.NotNull(down.error);
    }

    [Fact]
    public void SkillsComeFromTheServerWithTheValuesOfTheirLevel()
    {
        Boot();
        SkillData skills = new GameObject("SkillData").AddComponent<SkillData>();
        // The skill data is fetched by starting its coroutine by hand on a new GameObject; 0.2
        // seconds gives it time to reply.
        skills.StartCoroutine(skills.GetSkillData());
        Engine.Run(0.2f);
        SkillClass gold = skills.getSkillOfflineBySkillID(306);
        Assert.Equal(SkillClass.Effect.getGold, gold.effect);
        Assert.Equal(new[] { 20, 20, 40 }, new[] { gold.chance, gold.valueStart, gold.valueEnd });
        SkillClass lv3 = skills.ModifySkillLevel(gold, 3);
        // From level 1 to level 3, chance rises from 20 to 30, and both values rise by 20.
        Assert.Equal(new[] { 30, 40, 60 }, new[] { lv3.chance, lv3.valueStart, lv3.valueEnd });
        // At level 9 the chance is 40.
        Assert.Equal(40, skills.ModifySkillLevel(gold, 9).chance);
        // callSkillForSelf stays the text "-1".
        Assert.Equal("-1", gold.callSkillForSelf);
    }
}
