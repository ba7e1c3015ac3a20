// The host's scenes: Unity's scene files are not here, so each scene that the code loads is built as
// GameObjects with the game's components. Only the values a job needs are set; the engine stand-in fills
// the other inspector references with blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Build order: SettingSceneScrip loads index 1.</summary>
        public static readonly string[] Order = { "SettingScene", "splash", "LoginScene", "MainScene", "GameScene" };

        /// <summary>
        /// Maps scene names to builders. TestSpawn and SettingHeroData are not in Order, so they
        /// are reached only when Build is called with their name.
        /// </summary>
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
        {
            { "SettingScene", SettingScene },
            { "splash", Splash },
            { "LoginScene", LoginScene },
            { "MainScene", MainScene },
            { "GameScene", GameScene.Build },
            { "TestSpawn", () => new GameObject("TestSpawn").AddComponent<TestSpawn>() },
            { "SettingHeroData", SettingHeroTool },
        };

        /// <summary>
        /// An unknown name writes a console message and builds nothing; it does not throw.
        /// </summary>
        public static void Build(string name)
        {
            if (builders.TryGetValue(name, out Action build)) build();
            else Console.WriteLine("[Host] no scene named " + name + ": it is empty");
        }

        static void SettingScene()
        {
            // Both setting components share one object.
            var setting = new GameObject("SettingScene");
            setting.AddComponent<SettingSceneScrip>();
            setting.AddComponent<SetResolution>();
        }

        static void Splash()
        {
            // The black Image is created first and handed to SplashControl as the colour it fades.
            var fade = new GameObject("FadeColor").AddComponent<Image>();
            fade.color = Color.black;
            new GameObject("Splash").AddComponent<SplashControl>().fadeColorObject = fade;
        }

        /// <summary>The server stand-in's address: setting GAME_SERVER_URL.</summary>
        public static string ServerUrl { get { return Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8089/"; } }

        /// <summary>
        /// Same shape as the panel helper: the parent is kept with local values, and the active
        /// state is set at creation.
        /// </summary>
        static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            var g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent, false);
            g.SetActive(active);
            return g;
        }

        /// <summary>
        /// With refType, the label also gets a TextSelectLanguage set to that reference; without
        /// it, the label is a plain Text.
        /// </summary>
        static Text Label(string name, Transform parent, string refType = null)
        {
            Text t = Obj(name, parent).AddComponent<Text>();
            if (refType != null) t.gameObject.AddComponent<TextSelectLanguage>().refType = refType;
            return t;
        }

        /// <summary>
        /// The click is optional. A refType adds a child named Label whose text is tied to that
        /// language reference.
        /// </summary>
        static Button Btn(string name, Transform parent, UnityEngine.Events.UnityAction click = null, string refType = null)
        {
            Button b = Obj(name, parent).AddComponent<Button>();
            if (click != null) b.onClick.AddListener(click);
            if (refType != null) Label("Label", b.transform, refType);
            return b;
        }

        static InputField Field(string name, Transform parent)
        {
            return Obj(name, parent).AddComponent<InputField>();
        }

        /// <summary>The persistent services (DontDestroyOnLoad) the login scene leaves to the next scenes.</summary>
        static void Services()
        {
            // The URL is taken from ServerUrl at this moment, so a later change to GAME_SERVER_URL
            // does not reach this ControlDevelop.
            var control = Obj("ControlDevelop").AddComponent<ControlDevelop>();
            control.url = ServerUrl;
            Obj("CallWWWManager").AddComponent<CallWWWManager>();
            Obj("SoundController").AddComponent<SoundController>();
            Obj("AddPlayerLog").AddComponent<AddPlayerLog>();
            Obj("LanguageSystem").AddComponent<LanguageSystem>();
            var bundles = Obj("LoadingAssetBundle").AddComponent<LoadingAssetBundle>();
            // Five bundle names for LoadingAssetBundle.
            bundles.bundleNameList = new List<string> { "hero", "dice", "pet", "item", "ui" };
            var dialog = Obj("MessageDialog").AddComponent<MessageDialog>();
            // The dialog root starts hidden; OK and Cancel call the dialog's own ButtonOk and
            // ButtonCancel.
            dialog.rootDialog = Obj("Dialog", dialog.transform, false);
            dialog.textMessage = Label("TextMessage", dialog.rootDialog.transform);
            dialog.buttonOk = Btn("ButtonOk", dialog.rootDialog.transform, dialog.ButtonOk).gameObject;
            dialog.buttonCancel = Btn("ButtonCancel", dialog.rootDialog.transform, dialog.ButtonCancel).gameObject;
        }

        static void LoginScene()
        {
            // The services are built here on every load, with no check; MainScene builds them only
            // when ControlDevelop.instance is null.
            Services();

            Transform canvas = Obj("Canvas").transform;
            var fade = Obj("UIFadeBlackScreen", canvas).AddComponent<UIFadeBlackScreen>();
            fade.imageFade = Obj("FadeBlack", fade.transform, false).AddComponent<Image>();
            // The fade image starts fully transparent as well as hidden.
            fade.imageFade.color = new Color(0, 0, 0, 0);

            var ui = Obj("UILoginSystem", canvas).AddComponent<UILoginSystem>();
            var login = Obj("LoginSystem", canvas).AddComponent<LoginSystem>();
            login.uiLogin = ui;
            var patch = Obj("PatchAndLogin", canvas).AddComponent<PatchAndLogin>();
            patch.version = "1.0.3";
            // The scene name PatchAndLogin moves on to; it is also a key in builders.
            patch.nextSceneName = "MainScene";
            patch.loginSystem = login;
            patch.versionText = Label("VersionText", canvas);
            patch.textUserName = Label("TextUserName", canvas);
            patch.textTypeID = Label("TextTypeID", canvas);
            patch.logoEffect = Obj("LogoEffect", canvas);
            patch.root_ProgressLoading = Obj("ProgressLoading", canvas);
            patch.progressLoadingBar = Obj("ProgressBar", patch.root_ProgressLoading.transform).AddComponent<Image>();
            // The progress bar starts empty.
            patch.progressLoadingBar.fillAmount = 0f;
            patch.messageDisplay = Label("MessageDisplay", patch.root_ProgressLoading.transform);

            Transform nation = (ui.rootSelectNation = Obj("RootSelectNation", ui.transform, false)).transform;
            // Seven language buttons, each wired to its own PatchAndLogin handler.
            Btn("ButtonENG", nation, patch.ButtonENG); Btn("ButtonTH", nation, patch.ButtonTH); Btn("ButtonCN", nation, patch.ButtonCN);
            Btn("ButtonJP", nation, patch.ButtonJP); Btn("ButtonKR", nation, patch.ButtonKR); Btn("ButtonVN", nation, patch.ButtonVN); Btn("ButtonID", nation, patch.ButtonID);
            Transform wait = (ui.rootWaitStart = Obj("RootWaitStart", ui.transform, false)).transform;
            // Start and ChangeID get no listener here; PatchAndLogin receives the buttons
            // themselves, and ChangeID is the same object UILoginSystem holds as buttonChangeID.
            patch.waitStartBtn = Btn("ButtonStart", wait, null, "Start");
            patch.logoutBtn = Btn("ButtonChangeID", wait, null, "ChangeID");
            ui.buttonChangeID = patch.logoutBtn.gameObject;
            // Every login step root is created hidden, so the scripts decide which step shows.
            Transform loginButtons = (ui.rootLoginButton = Obj("RootLoginButton", ui.transform, false)).transform;
            Btn("ButtonGuest", loginButtons, login.ButtonLoginGuest, "Guest");
            ui.inputRestoreID = Field("InputRestoreID", loginButtons);
            Btn("ButtonRestoreID", loginButtons, login.ButtonRestoreID, "RestoreID");
            Transform enterName = (ui.rootInputEnterName = Obj("RootInputEnterName", ui.transform, false)).transform;
            ui.inputPlayerName = Field("InputPlayerName", enterName);
            ui.buttonConfirmInputName = Btn("ButtonConfirmName", enterName, login.ButtonConfirmInputName, "OK").gameObject;
            Transform hero = (ui.rootSelectHero = Obj("RootSelectHero", ui.transform, false)).transform;
            ui.rootSelectHeroLeft = Btn("ButtonHeroLeft", hero, login.ButtonSelectHeroLeft).gameObject;
            ui.rootSelectHeroRight = Btn("ButtonHeroRight", hero, login.ButtonSelectHeroRight).gameObject;
            ui.buttonSelectHeroOk = Btn("ButtonSelectHeroOk", hero, login.ButtonSelectHeroOk, "OK").gameObject;
            ui.buttonSelectHeroBack = Btn("ButtonSelectHeroBack", hero, login.ButtonSelectHeroBack, "Back").gameObject;
            ui.iconHero0000 = Obj("IconHero0000", hero);
            ui.iconHero0001 = Obj("IconHero0001", hero);
            ui.heroNameText = Label("HeroName", hero);
            ui.descriptionSkillText = Label("DescriptionSkill", hero);
            ui.textGoldStat = Label("StatGold", hero); ui.textScoreStat = Label("StatScore", hero); ui.textExpStat = Label("StatExp", hero);
            ui.textControlStat = Label("StatControl", hero); ui.textLuckStat = Label("StatLuck", hero);
            Transform confirmHero = (ui.rootConfirmSelectHero = Obj("RootConfirmSelectHero", ui.transform, false)).transform;
            Btn("ButtonConfirmHero", confirmHero, login.ButtonConfirmSelectHero, "OK");
            Btn("ButtonCancelHero", confirmHero, login.ButtonCancelSelectHero, "Cancel");
            Transform invitor = (ui.rootInputInvitorID = Obj("RootInputInvitorID", ui.transform, false)).transform;
            ui.inputInvitorID = Field("InputInvitorID", invitor);
            Btn("ButtonConfirmInvitor", invitor, login.ButtonConfirmInvitorID, "OK");
            Btn("ButtonSkipInvitor", invitor, login.ButtonSkipInvitorID, "Skip");
            Transform skip = (ui.rootConfirmCancleInvitorID = Obj("RootConfirmCancleInvitorID", ui.transform, false)).transform;
            Btn("ButtonConfirmSkip", skip, login.ButtonConfirmCancleInvitorID, "OK");
            Btn("ButtonBackSkip", skip, login.ButtonBackInvitorID, "Back");

            Transform tools = Obj("DeveloperTools", canvas).transform;
            tools.gameObject.AddComponent<Test>();
            var patchTool = Obj("UpdatePatch", tools).AddComponent<UpdatePatch>();
            // The path is joined by plain concatenation, so GAME_SERVER_URL needs a trailing '/'.
            // Without it, a value ending in "api" would give "apiUpdatePatch.php".
            patchTool.url = ServerUrl + "UpdatePatch.php";
            // The asset-ID input sits under a hidden AssetID row, and the send button starts
            // hidden too.
            patchTool.input_AssetID = Field("InputAssetID", Obj("AssetID", patchTool.transform, false).transform);
            patchTool.buttonSendData = Btn("ButtonSendData", patchTool.transform, patchTool.ButtonSendData).gameObject;
            patchTool.buttonSendData.SetActive(false);
            patchTool.textTypeAction = Label("TextTypeAction", patchTool.transform);
            patchTool.textDebug = Label("TextDebug", patchTool.transform);
        }

        /// <summary>The developer's hero-data tool: edits the server's hero catalog that Data loads; the cache is
        /// off (isClearData) so that its refresh sees the edit.</summary>
        static void SettingHeroTool()
        {
            // The services are built again on every load of this tool, with no check.
            Services();
            // Looked up by name, this finds the ControlDevelop object Services has just created.
            GameObject.Find("ControlDevelop").GetComponent<ControlDevelop>().isClearData = true;
            // Data is added only when no instance exists.
            if (Data.Instance == null) Obj("Data").AddComponent<Data>();
            var tool = Obj("SettingHeroData").AddComponent<SettingHeroData>();
            tool.url = ServerUrl + "SettingHeroData.php";
            tool.rootUI = tool.gameObject;
            // The hero dropdown sits inside a hidden HeroList row; the rank dropdown's row stays
            // visible.
            tool.input_SelectHeroID = Obj("SelectHeroID", Obj("HeroList", tool.transform, false).transform).AddComponent<Dropdown>();
            tool.input_Rank = Obj("Rank", Obj("RankRow", tool.transform).transform).AddComponent<Dropdown>();
            // The rank dropdown gets four options, in this order.
            tool.input_Rank.AddOptions(new List<string> { "C", "R", "E", "U" });
            // Each public InputField field gets a row named after its name minus the first six
            // characters, and an input named Input plus that rest with underscores removed. A
            // field input_Gold_Rate would give row Gold_Rate and input InputGoldRate; a name
            // shorter than six characters makes Substring throw.
            foreach (var f in typeof(SettingHeroData).GetFields())
                if (f.FieldType == typeof(InputField)) f.SetValue(tool, Field("Input" + f.Name.Substring(6).Replace("_", ""), Obj(f.Name.Substring(6), tool.transform).transform));
            // Both buttons call the tool's own methods.
            tool.buttonSendData = Btn("ButtonSendData", tool.transform, tool.ButtonSendData).gameObject;
            tool.buttonConfirmHeroID = Btn("ButtonConfirmHeroID", tool.transform, tool.ButtonConfirmHeroData).gameObject;
            tool.textTypeAction = Label("TextTypeAction", tool.transform);
            tool.textDebug = Label("TextDebug", tool.transform);
        }
    }
}
