// The host's main menu scene (MainScene): InfoManager and UIInfo with the views the menu's jobs show,
// Data (with QuestUpdateUI and UpdatingQuest, kept across scenes), SessionUpdate, the shop, the islands,
// the setting window, RoomMatching and Ads. Started directly, it first builds the persistent services
// that the login scene would have left.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Makes n blank objects named after the given name plus their index: Blanks(5, "Level")
        /// gives Level0 to Level4.
        /// </summary>
        static GameObject[] Blanks(int n, string name) { return Enumerable.Range(0, n).Select(i => Engine.Blank(name + i)).ToArray(); }

        /// <summary>A prefab: a template outside the scene (art missing; or a scene object under parent) holding the component the code reads, its texts as children.</summary>
        static GameObject Prefab<T>(string name, Transform parent = null) where T : Component
        {
            // With a parent, the prefab is an ordinary scene object under it; without one, it is a
            // free object from Engine.Blank.
            GameObject g = parent != null ? Obj(name, parent) : Engine.Blank(name);
            // A T already on the object is reused instead of being added a second time.
            T c = g.GetComponent<T>() ?? g.AddComponent<T>();
            // Each public field of type Text on T gets a Label child named after the field and
            // stored in that field.
            foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(Text))) f.SetValue(c, Label(f.Name, g.transform));
            return g;
        }

        /// <summary>The view's arrays as a scene sets them: n blank objects, or n entries of blank parts.</summary>
        static void Arrays(Component c, int n)
        {
            // Only public array fields are touched, and only the two element kinds below. Other
            // arrays, such as Transform or component arrays, are left for the scene code to set.
            foreach (var f in c.GetType().GetFields().Where(f => f.FieldType.IsArray))
            {
                Type e = f.FieldType.GetElementType();
                // GameObject arrays get n blank objects named after the field plus the index.
                if (e == typeof(GameObject)) f.SetValue(c, Blanks(n, f.Name));
                else if (e.IsClass && e.IsSerializable && e.GetConstructor(Type.EmptyTypes) != null && !typeof(UnityEngine.Object).IsAssignableFrom(e))
                {
                    Array a = Array.CreateInstance(e, n);
                    for (int i = 0; i < n; i++) { object o = Activator.CreateInstance(e); Engine.FillBlanks(o); a.SetValue(o, i); }
                    f.SetValue(c, a);
                }
            }
        }

        static void MainScene()
        {
            new GameObject("MainSetRes").AddComponent<MainSetResScrip>();
            // When the scene starts without the login scene before it, ControlDevelop.instance is
            // null and the services are built here.
            if (ControlDevelop.instance == null) Services();
            Obj("SkillData").AddComponent<SkillData>();

            // The Data object is built only when none exists; if it came from an earlier scene,
            // this block is skipped and its quest UI is not rebuilt.
            if (Data.Instance == null)
            {
                var data = new GameObject("Data");
                var quest = data.AddComponent<QuestUpdateUI>();
                quest.rootProgressFade = Obj("QuestProgress", data.transform, false).AddComponent<UIFade>();
                quest.rootCompleteFade = Obj("QuestComplete", data.transform, false).AddComponent<UIFade>();
                // Three hidden progress rows, Progress0 to Progress2, under QuestProgress; the
                // loop below gives each one Name and Amount labels.
                quest.subProgressObj = Enumerable.Range(0, 3).Select(i => new QuestUpdateUI.SubProgressObject
                {
                    root = Obj("Progress" + i, quest.rootProgressFade.transform, false),
                }).ToArray();
                foreach (var s in quest.subProgressObj) { s.textName = Label("Name", s.root.transform); s.textAmount = Label("Amount", s.root.transform); }
                // The finish row sits under QuestComplete, hidden, with an Animator and its own
                // Name and Amount labels.
                quest.finishProgress = new QuestUpdateUI.SubProgressObject { root = Obj("Finish", quest.rootCompleteFade.transform, false) };
                quest.finishProgress.root.AddComponent<Animator>();
                quest.finishProgress.textName = Label("Name", quest.finishProgress.root.transform);
                quest.finishProgress.textAmount = Label("Amount", quest.finishProgress.root.transform);
                data.AddComponent<Data>();
                data.AddComponent<UpdatingQuest>();
            }

            Transform canvas = Obj("MainCanvas").transform;
            var info = Obj("InfoManager").AddComponent<InfoManager>();
            var ui = Obj("UIInfo", canvas).AddComponent<UIInfo>();
            info.uiInfo = ui;
            info.deleyButton = 0.2f;

            // Both loading screens start hidden.
            ui.loadingScreen = Obj("Loading", canvas, false);
            ui.loadingScreenFull = Obj("LoadingFull", canvas, false);
            Transform main = (ui.rootMainMenuInfo = Obj("MainMenu", canvas)).transform;
            ui.textLevel = Label("Level", main); ui.textGold = Label("Gold", main); ui.textGem = Label("Gem", main);
            ui.textMeat = Label("Meat", main); ui.textCubic = Label("Cubic", main); ui.textFriendPt = Label("FriendPoint", main);
            ui.textTimeMeat = Label("TimeMeat", main);
            ui.buttonPlay = Obj("ButtonPlay", main);
            ui.gradeLevel = Obj("Exp", main).AddComponent<Image>();

            // Every qualifying array on UIInfo gets six entries. This has to run before the lines
            // below that set or trim some of those arrays.
            Arrays(ui, 6);
            ui.root_CheckInLogin = Obj("CheckInWindow", canvas, false);
            // Four hidden check-in cells. A Transform array is left alone by Arrays, so it is set
            // here.
            ui.checkInGridItem = Enumerable.Range(0, 4).Select(i => Obj("CheckInGrid" + i, ui.root_CheckInLogin.transform, false).transform).ToArray();

            // These templates are free objects from Prefab without a parent, not part of the
            // canvas.
            ui.rankObjectPrefab = Prefab<RankObject>("RankObject");
            ui.rankObjectFriendPrefab = Prefab<RankObject>("RankObjectFriend");
            ui.friendTabObject = Prefab<RankObject>("FriendTab");
            ui.friendRequestTabObject = Prefab<RankObject>("FriendRequestTab");
            ui.inboxObjectPref = Prefab<NoticeObject>("InboxObject");
            ui.noticeObjectPref = Prefab<NoticeButton>("NoticeButton");
            ui.questObjectPref = Prefab<QuestObject>("QuestObject");
            ui.rewardObjectPref = Prefab<RewardObject>("RewardObject");
            ui.inviteMultiPlayPref = Prefab<InviteMultiplayerObject>("InviteMultiplayer");
            ui.itemDailyPref = Prefab<ItemDailyLogin>("ItemDaily");
            ui.itemCheckInPref = Prefab<ItemDailyLogin>("ItemCheckIn");
            // Both day templates get a Stamp child stored as stampItem; GetComponent finds
            // ItemDailyLogin because Prefab put it there.
            foreach (var day in new[] { ui.itemDailyPref, ui.itemCheckInPref })
            {
                GameObject stamp = Engine.Blank("Stamp");
                stamp.transform.SetParent(day.transform, false);
                day.GetComponent<ItemDailyLogin>().stampItem = stamp;
            }

            // grids the lists fill (the rank and quest lists under the tab roots their tab buttons switch)
            ui.rootWorldRank = Obj("WorldRankTab", canvas);
            ui.rootFriendRank = Obj("FriendRankTab", canvas, false);
            ui.gridScrollRankWorld = Obj("WorldRank", ui.rootWorldRank.transform).transform;
            ui.gridScrollRankFriend = Obj("FriendRank", ui.rootFriendRank.transform).transform;
            // MyRank is built with a parent, so unlike the templates above it is a scene object
            // under the canvas.
            ui.myRankObject = Prefab<RankObject>("MyRank", canvas).GetComponent<RankObject>();
            ui.gridScrollInbox = Obj("Mailbox", canvas).transform;
            ui.rootWindowNotice = Obj("NoticeWindow", canvas, false);
            ui.gridNoticeInbox = Obj("Notices", ui.rootWindowNotice.transform).transform;
            ui.rootDailyQuest = Obj("DailyQuestTab", canvas);
            ui.rootWeeklyQuest = Obj("WeeklyQuestTab", canvas, false);
            ui.rootAchievement = Obj("AchievementTab", canvas, false);
            ui.gridScrollQuestDaily = Obj("QuestDaily", ui.rootDailyQuest.transform).transform;
            ui.gridScrollQuestWeekly = Obj("QuestWeekly", ui.rootWeeklyQuest.transform).transform;
            ui.gridScrollQuestAchievement = Obj("QuestAchievement", ui.rootAchievement.transform).transform;
            ui.gridScrollFriendGame = Obj("FriendGame", canvas).transform;
            ui.gridScrollRequestFriend = Obj("FriendRequest", canvas).transform;
            ui.gridRewardObject = Obj("InviteRewards", canvas).transform;
            ui.gridScrollInviteFriendInGame = Obj("InviteFriendInGame", canvas).transform;
            ui.root_DailyLogin = Obj("DailyLoginWindow", canvas, false);
            ui.dailyGridItem = Obj("DailyLogin", ui.root_DailyLogin.transform).transform;
            ui.titleNoticeDescription = Label("NoticeTitle", ui.rootWindowNotice.transform);
            ui.textNoticeDescription = Label("NoticeText", ui.rootWindowNotice.transform);
            ui.root_Boardcast = Obj("Boardcast", canvas, false);
            ui.boardcastText = Label("BoardcastText", ui.root_Boardcast.transform);
            ui.boardcastText.gameObject.AddComponent<TextBoardcast>();
            ui.root_WindowWorldRankObject = Obj("WorldRankRewardWindow", canvas, false);
            ui.timeWorlRankReward = Label("WorldRankRewardTime", ui.root_WindowWorldRankObject.transform);
            ui.root_WindowProfile = Obj("ProfileWindow", canvas, false);
            // Each public Text field whose name starts with windowProfile_ gets a label named
            // after the rest of its name. Substring(14) drops exactly that 14-character prefix, so
            // windowProfile_Gold would become Gold.
            foreach (var f in typeof(UIInfo).GetFields().Where(f => f.Name.StartsWith("windowProfile_") && f.FieldType == typeof(Text)))
                f.SetValue(ui, Label(f.Name.Substring(14), ui.root_WindowProfile.transform));
            ui.griftboxFriendPoint = Label("GriftboxFriendPoint", canvas);
            // Nine gift boxes, Griftbox0 to Griftbox8, each given a Value label by the next line.
            ui.griftboxObjList = Enumerable.Range(0, 9).Select(i => Obj("Griftbox" + i, canvas).AddComponent<GriftboxObject>()).ToArray();
            foreach (var box in ui.griftboxObjList) box.textValue = Label("Value", box.transform);
            ui.griftboxSprite = new Sprite[] { new Sprite() };
            // This relies on Arrays(ui, 6) above having filled the array. Take(3) keeps its first
            // three entries, and each then gets a RewardAmount label in the world rank reward
            // window.
            ui.worldRankList = ui.worldRankList.Take(3).ToArray();
            foreach (var r in ui.worldRankList) r.textAmount = Label("RewardAmount", ui.root_WindowWorldRankObject.transform);
            ui.itemCodeInput = Obj("ItemCodeInput", canvas).AddComponent<InputField>();
            ui.inputReferID = Obj("InputReferID", canvas).AddComponent<InputField>();
            ui.inviteWindowTab_Name = Label("RoomInvite", canvas);
            ui.friendNotiText = Label("FriendRequestCount", canvas);
            ui.panel_InviteMultiplayer = Obj("RoomPanel", canvas, false);
            ui.rootScrollMultiplayerList = Obj("RoomPlayers", ui.panel_InviteMultiplayer.transform);

            // Islands 1 to 5 become Island0001 to Island0005, with ids "0001" to "0005", placed at
            // x 200, 400 and so on up to 1000.
            Transform islands = (ui.rootWindowIsland = Obj("IslandWindow", canvas, false)).transform;
            ui.isLand = Enumerable.Range(1, 5).Select(i =>
            {
                var island = Obj("Island000" + i, islands).AddComponent<IslandObject>();
                island.id = "000" + i;
                island.GetComponent<RectTransform>().anchoredPosition = new Vector2(200 * i, 0);   // each at its place on the map
                island.btnCollect = Obj("ButtonCollect", island.transform, false);
                island.lockIsland = Obj("Lock", island.transform, false);
                island.textTimeIsland = Label("Time", island.transform);
                // Each island gets its own five level objects, Level0 to Level4.
                island.islandLevel = Blanks(5, "Level");
                return island;
            }).ToArray();
            ui.selectionMenuIsland = Obj("SelectionMenuIsland", islands).AddComponent<SelectionMenuIsland>();
            ui.textPriceUpgrade = Label("PriceUpgrade", islands);

            var shop = Obj("ShopManager").AddComponent<ShopManager>();
            info.shopManger = shop;
            shop.uiShop = Obj("UIShop", canvas).AddComponent<UIShop>();
            // Every qualifying array on UIShop gets three entries before ShopViews runs.
            Arrays(shop.uiShop, 3);
            ShopViews(ui, shop.uiShop);

            // The match scene adds a SettingWindow as well, on GameMain; this one carries the
            // volume slider, the refer-ID text and the language dropdown.
            var setting = Obj("SettingWindow", canvas).AddComponent<SettingWindow>();
            info.settingWindow = setting;
            setting.sliderVolume = Obj("Volume", setting.transform).AddComponent<Slider>();
            setting.textReferID = Label("ReferID", setting.transform);
            setting.dropdown = Obj("Language", setting.transform).AddComponent<Dropdown>();
            info.btnLockNotice = Obj("NoticeLink", canvas).AddComponent<ButtonLinkNotice>();

            Obj("SessionUpdate").AddComponent<SessionUpdate>().refreshRate = 10f;
            var room = Obj("RoomMatching");
            // A PhotonView sits beside RoomMatching on the same object.
            room.AddComponent<PhotonView>();
            room.AddComponent<RoomMatching>();
            Obj("Ads").AddComponent<Ads>();
            var fade = Obj("UIFadeBlackScreen", canvas).AddComponent<UIFadeBlackScreen>();
            // The fade image starts hidden.
            fade.imageFade = Obj("FadeBlack", fade.transform, false).AddComponent<Image>();
        }
    }
}
