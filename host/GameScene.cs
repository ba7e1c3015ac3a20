// The host's "GameScene": the board game's components, the few values a match needs, and the board maps
// Game/Map/Map1 and Map2 (game data, not art) registered as plain objects built in code. Everything else the
// scene wires (panels, texts, prefabs, models) is a blank placeholder filled by the engine stand-in.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the match scene in code. Build is the only public entry: it registers the two maps
    /// and the tutorial panel, then creates the camera, the canvas with its windows, and the
    /// GameMain object carrying the match's logic components.
    /// </summary>
    public static class GameScene
    {
        /// <summary>
        /// The parent is set with worldPositionStays false, so the new object keeps its local
        /// transform instead of having it adjusted to the parent's.
        /// </summary>
        static GameObject Obj(string name, Transform parent = null)
        {
            var g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }

        static Text Label(string name, Transform parent) { return Obj(name, parent).AddComponent<Text>(); }

        /// <summary>
        /// Every window gets a CanvasGroup. When group is given, the window also gets an empty
        /// child of that name and starts inactive. So WhoPlayFirstPanel and LuckyDrawPanel begin
        /// hidden, while ChestCards and SupplyCards, built without a group, stay active.
        /// </summary>
        static GameObject Window(string name, Transform parent, string group = null)
        {
            GameObject w = Obj(name, parent);
            w.AddComponent<CanvasGroup>();
            if (group != null) { Obj(group, w.transform); w.SetActive(false); }
            return w;
        }

        public static void Build()
        {
            // The maps and the tutorial panel go into Resources.registered before any of the
            // scene's components below is created, so those entries are already in place when the
            // components are added.
            RegisterMaps();
            RegisterTutorialPanel();

            Camera cam = Obj("Main Camera").AddComponent<Camera>();
            // Camera.main finds a camera by the MainCamera tag; the same camera is also handed to
            // GameUiController directly through mainCam.
            cam.gameObject.tag = "MainCamera";
            cam.gameObject.AddComponent<MyCamcontrol>();

            // the canvas and its windows
            Transform canvas = Obj("CanvasCam").transform;
            canvas.gameObject.AddComponent<Canvas>();
            var ui = canvas.gameObject.AddComponent<GameUiController>();
            ui.canvasCam = canvas.gameObject;
            ui.mainCam = cam;
            ui.waittingConnectText = Label("WaittingConnectText", canvas);
            Transform header = Obj("Header", canvas).transform;
            ui.goldTextTrans = Label("GoldText", header).transform;
            ui.gemTextTrans = Label("GemText", header).transform;
            ui.scoreTextTrans = Label("ScoreText", header).transform;
            ui.expTextTrans = Label("ExpText", header).transform;
            ui.popupObj = Obj("Popup", canvas);
            Label("PopupText", ui.popupObj.transform);
            // The popup and its PopupText child exist from the start but are hidden until
            // something shows them.
            ui.popupObj.SetActive(false);
            // the card windows a player presses (the cards are made at run time: "button <card name>")
            ui.whoPlayFirstPanel = Window("WhoPlayFirstPanel", canvas, "Group");
            ui.luckyDrawPanel = Window("LuckyDrawPanel", canvas, "Group");

            Obj("DiceControlGauge", canvas).AddComponent<DiceControlGauge>();
            var chest = Obj("ChestDraw", canvas).AddComponent<InGameChestDraw>();
            chest.canvasCam = canvas.gameObject;
            chest.cardGroup = Window("ChestCards", chest.transform).transform;
            var supply = Obj("SupplyDrop", canvas).AddComponent<InGameSupplyDrop>();
            supply.canvasCam = canvas.gameObject;
            supply.supplyGroup = Window("SupplyCards", supply.transform).transform;
            Obj("FollowCharCanvas", canvas).AddComponent<InGameFollowCharCanvas>();
            Obj("NameTag", canvas).AddComponent<InGameNameTag>();
            // the result's bonus icons: 0 never on auto play, 1 and 2 the bonus of heroes 0 and 1
            var result = Obj("Result", canvas).AddComponent<InGameResult>();
            result.skillSprite = new[] { new Sprite(), new Sprite(), new Sprite() };
            result.resultGroup = Obj("ResultGroup", result.transform).transform;
            result.continueBar = Obj("ContinueBar", result.transform);
            // Continue calls GameUiController.endGamePress when pressed, and the bar starts
            // hidden.
            result.continueBar.AddComponent<Button>().onClick.AddListener(ui.endGamePress);
            result.continueBar.SetActive(false);

            // the texts InGameLocalizer writes in the player's language
            var localizer = Obj("Localizer", canvas).AddComponent<InGameLocalizer>();
            // The array has 22 slots and must exist before GameScenePanels.Build runs, because
            // that call writes slots 14 to 16 with the leave panel's texts. The loop after it
            // gives every slot still null its own LocalText label, so no entry is left null.
            localizer.allText = new Text[22];
            GameScenePanels.Build(canvas, localizer);
            for (int i = 0; i < localizer.allText.Length; i++) if (localizer.allText[i] == null) localizer.allText[i] = Label("LocalText" + i, localizer.transform);

            // the game's own logic, its Photon messages and the offline seats (SettingWindow: the scene's volume);
            // after the canvas, as InGameAutoPlay and InGameSkillUI take their singleton in Start
            GameObject main = Obj("GameMain");
            // A PhotonView sits beside GameMainScrip on the same object, the same pairing
            // RoomMatching gets in the main menu.
            main.AddComponent<PhotonView>();
            GameMainScrip game = main.AddComponent<GameMainScrip>();
            main.AddComponent<SettingWindow>();
            main.AddComponent<MyPUN>();
            main.AddComponent<OfflineModule>();
            main.AddComponent<InGamePacking>();
            main.AddComponent<InGameAI>();
            main.AddComponent<InGameLog>();
            main.AddComponent<InGameLuckyDraw>();
            main.AddComponent<InGameMaterial>();
            // ObjectGroup is a root object, not under the canvas; the turn arrows and the target
            // arrow are parented to it.
            game.objectGroup = Obj("ObjectGroup").transform;
            game.turnArrowObj = new GameObject[4];
            // Four turn arrows, TurnArrow0 to TurnArrow3, all start hidden; the target arrow below
            // starts hidden as well.
            for (int i = 0; i < 4; i++) { game.turnArrowObj[i] = Obj("TurnArrow" + i, game.objectGroup); game.turnArrowObj[i].SetActive(false); }
            game.targetArrowObj = Obj("TargetArrow", game.objectGroup);
            game.targetArrowObj.SetActive(false);
        }

        /// <summary>Game/Tutorial/TutorialPanel: the tutorial's pages (message, card menu, chest) with InGameTutorial.</summary>
        static void RegisterTutorialPanel()
        {
            // Each Find result is used at once, so the object Engine.Blank returns must already
            // have the children Page0 to Page2 and Page0/TutorialText, or these lines throw.
            GameObject panel = Engine.Blank("TutorialPanel");
            var tutorial = panel.AddComponent<InGameTutorial>();
            tutorial.tutorialPageList = new GameObject[3];
            for (int i = 0; i < 3; i++) tutorial.tutorialPageList[i] = panel.transform.Find("Page" + i).gameObject;
            tutorial.tutorialText = panel.transform.Find("Page0/TutorialText").gameObject.AddComponent<Text>();
            Resources.registered["Game/Tutorial/TutorialPanel"] = panel;
        }

        // ---- the board maps: a PointerGroup of fields along a winding path (ten a row), each with its FieldSetup.
        // A ladder's third child holds the points its climb passes; a snake's goto field is an endSnake field,
        // whose object (the hole's lid) the fall opens.

        struct Special { public FieldClass.FieldType type; public int gotoField; }

        /// <summary>
        /// There is one dictionary per map, and layouts[m] is registered as Map(m+1). Keys are
        /// field indexes. Every key and every gotoField must be below fieldCounts[m], read with the
        /// same index, or writing the type array throws.
        /// </summary>
        static readonly Dictionary<int, Special>[] layouts =
        {
            new Dictionary<int, Special>
            {
                { 3, Ladder(9) }, { 6, Type(FieldClass.FieldType.luckyDraw) }, { 8, Type(FieldClass.FieldType.chest) },
                { 10, Type(FieldClass.FieldType.jail) }, { 15, Ladder(22) }, { 18, Snake(5) }, { 20, Type(FieldClass.FieldType.luckyDraw) },
                { 24, Type(FieldClass.FieldType.bigChest) }, { 27, Snake(16) }, { 30, Ladder(37) }, { 45, Snake(23) },
                { 51, Ladder(79) }, { 59, Type(FieldClass.FieldType.chest) }, { 63, Type(FieldClass.FieldType.jail) }, { 69, Ladder(74) },
            },
            new Dictionary<int, Special>
            {
                { 2, Type(FieldClass.FieldType.chest) }, { 5, Ladder(13) }, { 9, Type(FieldClass.FieldType.luckyDraw) },
                { 11, Type(FieldClass.FieldType.jail) }, { 17, Snake(7) }, { 19, Ladder(28) }, { 23, Type(FieldClass.FieldType.bigChest) },
                { 26, Type(FieldClass.FieldType.luckyDraw) }, { 31, Snake(21) }, { 34, Type(FieldClass.FieldType.chest) },
                { 37, Type(FieldClass.FieldType.jail) }, { 40, Snake(30) }, { 42, Type(FieldClass.FieldType.luckyDraw) },
            },
        };
        /// <summary>
        /// This runs parallel to layouts: Map1 has 87 fields and Map2 has 45.
        /// </summary>
        static readonly int[] fieldCounts = { 87, 45 };

        /// <summary>
        /// Plain type entries leave gotoField at 0, and RegisterMaps still copies that 0 into their
        /// FieldSetup.gotoFieldInt.
        /// </summary>
        static Special Type(FieldClass.FieldType t) { return new Special { type = t }; }
        static Special Ladder(int to) { return new Special { type = FieldClass.FieldType.ladder, gotoField = to }; }
        static Special Snake(int to) { return new Special { type = FieldClass.FieldType.snake, gotoField = to }; }

        /// <summary>
        /// Lays the fields out back and forth, ten to a row. Even rows run left to right and odd
        /// rows right to left, 0.1 apart across and 0.15 between rows. Field 13 is row 1, col 3, so
        /// x = (9-3)*0.1 = 0.6 and z = 0.15. Field 9 is at x 0.9, z 0, and field 10 at x 0.9, z
        /// 0.15, so the path turns without a jump.
        /// </summary>
        static Vector3 FieldPosition(int i)
        {
            int row = i / 10, col = i % 10;
            return new Vector3((row % 2 == 0 ? col : 9 - col) * 0.1f, 0, row * 0.15f);
        }

        static void RegisterMaps()
        {
            for (int m = 0; m < layouts.Length; m++)
            {
                GameObject map = Engine.Blank("Map" + (m + 1));
                Transform group = map.transform.Find("PointerGroup");
                Dictionary<int, Special> layout = layouts[m];
                var types = new FieldClass.FieldType[fieldCounts[m]];
                // Each listed field takes its own type, and each ladder or snake also marks its
                // destination as endLadder or endSnake. Fields not mentioned anywhere keep the
                // enum's default value.
                foreach (var p in layout)
                {
                    types[p.Key] = p.Value.type;
                    if (p.Value.type == FieldClass.FieldType.ladder) types[p.Value.gotoField] = FieldClass.FieldType.endLadder;
                    if (p.Value.type == FieldClass.FieldType.snake) types[p.Value.gotoField] = FieldClass.FieldType.endSnake;
                }
                for (int i = 0; i < types.Length; i++)
                {
                    // PointerGroup must hold children named Pointer0 up to Pointer(count-1); a
                    // missing one makes the next line throw.
                    Transform pointer = group.Find("Pointer" + i);
                    pointer.localPosition = FieldPosition(i);
                    FieldSetup setup = pointer.gameObject.AddComponent<FieldSetup>();
                    setup.fieldType = types[i];
                    // Only fields listed in the layout get gotoFieldInt set; endLadder and
                    // endSnake fields keep whatever FieldSetup starts with.
                    if (layout.TryGetValue(i, out Special s)) setup.gotoFieldInt = s.gotoField;
                    // Only ladders get path points; snakes and every other field stop here.
                    if (types[i] != FieldClass.FieldType.ladder) continue;
                    pointer.Find("Base"); pointer.Find("Model");
                    Transform path = pointer.Find("Path");
                    // Here s is the ladder's own entry: the ladder type is only ever set from
                    // layout keys, so TryGetValue above has found it.
                    Vector3 from = FieldPosition(i), to = FieldPosition(s.gotoField);
                    // Sets three points along the climb, at one third, two thirds and the end,
                    // with the first two lifted by 0.05. For Map1's ladder from 3 to 9, going from
                    // (0.3,0,0) to (0.9,0,0), Point1 is (0.5,0.05,0), Point2 is (0.7,0.05,0) and
                    // Point3 is (0.9,0,0).
                    for (int k = 1; k <= 3; k++)
                        path.Find("Point" + k).position = Vector3.Lerp(from, to, k / 3f) + new Vector3(0, 0.05f * (k < 3 ? 1 : 0), 0);
                }
                Resources.registered["Game/Map/Map" + (m + 1)] = map;
            }
        }
    }
}
