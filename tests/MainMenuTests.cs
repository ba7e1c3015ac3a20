/*
 * Tests that drive the main menu against the in-process server, using a stored player with the id
 * "menu-test". Boot prepares that player, applies an optional change to the player or the store
 * data, saves the same id as UDID, loads MainScene and runs ten seconds of engine time. Tests act
 * through Host.Program.Execute lines or by calling menu objects directly. They check both the
 * server's Store and the UI. Post sends raw form requests to DiceLegend.php as another client
 * would. The last tests feed hand-written reply strings to InfoManager and QuestUpdateUI to fix
 * how those replies are parsed. Tests that join a Photon room disconnect and reset
 * GlobalSettings.isOnline at the end, because those values are static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu's jobs with the server stand-in running in-process, then the rules they rest on.</summary>
public class MainMenuTests
{
    static readonly int Port = TestServer.Port;

    /// <summary>Fresh server with a registered player; MainScene started directly and loaded.</summary>
    static Player Boot(Action<Player> before = null)
    {
        // The server URL is set before the scene boots, so its start-up requests reach this port.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + Port + "/");
        Server.Start(Port);
        Player me = Store.Get("menu-test");
        me.PlayerName = "Tester";
        // The callback runs after the player is named but before the scene loads, so its changes
        // to the player or to Store.D are in place for the first requests.
        before?.Invoke(me);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("UDID", "menu-test");
        PlayerPrefs.SetString("Langague", "EN");
        Host.Program.Boot("MainScene");
        // Ten seconds of engine time let the scene's start-up loading finish before a test looks
        // at the UI.
        Engine.Run(10f);
        return me;
    }

    static void Do(params string[] lines) { foreach (string l in lines) Host.Program.Execute(l); }
    static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    static string Dialog() { return MessageDialog.instance.rootDialog.activeSelf ? MessageDialog.instance.messageText : null; }
    static InfoManager Info { get { return InfoManager.instance; } }
    static T[] In<T>(string grid) where T : Component { return GameObject.Find(grid).GetComponentsInChildren<T>(); }
    /// <summary>
    /// Device is set to the id as well, so a Session post with udid equal to the id speaks for that
    /// player.
    /// </summary>
    static Player Other(string id, string name) { Player p = Store.Get(id); p.PlayerName = name; p.Device = id; return p; }
    static string Post(params string[] fields)
    {
        // Fields are read as name-value pairs: ("call","Session","userid","bob") gives
        // call=Session and userid=bob. An odd last field is dropped, because Length / 2 rounds
        // down.
        var form = new FormUrlEncodedContent(Enumerable.Range(0, fields.Length / 2).Select(i => new KeyValuePair<string, string>(fields[2 * i], fields[2 * i + 1])));
        // Blocks on .Result until the server's reply body has been read.
        return new HttpClient().PostAsync("http://127.0.0.1:" + Port + "/DiceLegend.php", form).Result.Content.ReadAsStringAsync().Result;
    }
    /// <summary>
    /// Friendship is recorded on both players.
    /// </summary>
    static void Friends(Player a, Player b) { a.Friends.Add(b.UserID); b.Friends.Add(a.UserID); }

    [Fact]
    public void StartUpLoadsCatalogueAndShowsThePlayersRecord()
    {
        Player me = Boot();
        Assert.NotEmpty(Data.Instance.heroList);
        Assert.NotEmpty(Data.Instance.islandList);
        DataObject lv5 = Data.Instance.GetHeroWithStatus("Hero0002", 5);   // score and control 1.2, and 40 % more at level 5
        Assert.Equal((1.68, 1.68), (Math.Round(lv5.statScore, 2), Math.Round(lv5.statControl, 2)));
        // The counters shown in the header must match the player's stored values.
        Assert.Equal(me.Gold.ToString(), TextOf("Gold"));
        Assert.Equal(me.Gem.ToString(), TextOf("Gem"));
        Assert.Equal(me.Meat.ToString(), TextOf("Meat"));
        Assert.Equal(me.LV.ToString(), TextOf("Level"));
        Assert.NotEmpty(Info.inboxObjectList);
        Assert.Null(Dialog());
    }

    [Fact]
    public void MailItemReceivedLandsInTheInventory()
    {
        Player me = Boot();
        int gold = me.Gold, mails = me.Mail.Count;
        // Receiving the first gold mail by its slot removes one mail, adds gold, and updates the
        // gold text.
        Owned gift = me.Mail.First(m => m.ID.StartsWith("Gold"));
        Do("call InfoManager RecieveItem " + gift.Slot, "wait 2");
        Assert.Equal(mails - 1, me.Mail.Count);
        Assert.True(me.Gold > gold);
        Assert.Equal(me.Gold.ToString(), TextOf("Gold"));
    }

    [Fact]
    public void ItemCodeUnknownShowsRedeemFail()
    {
        Boot();
        // An unknown code gives the "Redeem Fail" dialog.
        Do("type ItemCodeInput NO-SUCH-CODE", "call InfoManager RedeemItemCode", "wait 1");
        Assert.Equal("Redeem Fail", Dialog());
    }

    [Fact]
    public void SettingsKeepTheVolumeAndShowTheReferId()
    {
        Player me = Boot();
        Do("call InfoManager ButtonSetting", "wait 1");
        Assert.Equal(me.ReferID, TextOf("ReferID"));
        Info.settingWindow.sliderVolume.value = 0.25f;
        // Moving the slider changes the listener volume at once.
        Assert.Equal(0.25f, AudioListener.volume);
        AudioListener.volume = 1f;
        // After the volume is forced back to 1, InitialVolume brings back the 0.25 set before.
        Info.settingWindow.InitialVolume();
        Assert.Equal(0.25f, AudioListener.volume);
    }

    [Fact]
    public void IslandUpgradeTakesItsPriceAndRaisesTheLevel()
    {
        Player me = Boot();
        IslandObject island = Info.uiInfo.isLand[0];
        // Price and level are read before the upgrade, so the checks see exactly one upgrade.
        int gold = me.Gold, level = island.level, price = island.upgradePrice;
        Do("call InfoManager UpgradeIsland " + island.id, "wait 2");
        Assert.Equal(gold - price, me.Gold);
        Assert.Equal(level + 1, island.level);
    }

    [Fact]
    public void PlayTakesMeatOpensTheRoomAndButtonPlayLoadsGameScene()
    {
        Player me = Boot();
        int meat = me.Meat;
        Do("call InfoManager PlayWithMeat", "wait 1");
        // Playing costs one meat and goes online as master of a new room, with the player's UserID
        // as a custom property and a reconnect count of 0.
        Assert.Equal(meat - 1, me.Meat);
        Assert.True(GlobalSettings.isOnline);
        Assert.True(PhotonNetwork.player.IsMasterClient);
        Assert.Equal("menu-test", PhotonNetwork.player.CustomProperties["UserID"]);
        Assert.Equal(0, PhotonNetwork.room.CustomProperties["contReconnect"]);
        Assert.Single(RoomMatching.instance.playerInRoomList);
        Do("call InfoManager ButtonPlay", "wait 2");
        Assert.Equal("GameScene", Engine.ActiveScene);
        // Static Photon and online state is reset so later tests start offline.
        PhotonNetwork.Disconnect();
        GlobalSettings.isOnline = false;
    }

    [Fact]
    public void KickedPlayerLeavesTheRoom()
    {
        Boot();
        Do("call InfoManager PlayWithMeat", "wait 1");
        // A kick naming the local player leaves the room, goes offline, and shows "KickFromRoom".
        RoomMatching.instance.GetKickFromRoom("menu-test");
        Engine.Run(0.5f);
        Assert.False(GlobalSettings.isOnline);
        Assert.Null(PhotonNetwork.room);
        Assert.Equal("KickFromRoom", Dialog());
    }

    [Fact]
    public void MailReceiveAllEmptiesTheBoxAndAFullInventoryRefusesAnItem()
    {
        Player me = Boot();
        Do("call InfoManager ButtonOpenMailbox", "wait 1", "call InfoManager RecieveItemAll", "wait 2");
        // Receive-all empties the server's mailbox and the UI list.
        Assert.Empty(me.Mail);
        Assert.Empty(Info.inboxObjectList);
        me.Mail.Add(new Owned { Slot = "m1", ID = "Item0001", Type = "Gift" });
        while (me.Items.Count < me.ItemSlots) me.Items.Add(new Owned { Slot = "i" + me.Items.Count, ID = "Item0001" });
        Do("call InfoManager RecieveItem m1", "wait 1");
        Assert.Equal("Inventory Full", Dialog());
        // A refused item stays in the mailbox.
        Assert.Single(me.Mail);
    }

    [Fact]
    public void FriendRequestsAreAcceptedOrDeniedAndAnUnknownReferIdFails()
    {
        Player me = Boot(p => { p.Requests.Add(Other("bob", "Bob").UserID); p.Requests.Add(Other("carol", "Carol").UserID); });
        Do("call InfoManager ButtonWindowFriend", "wait 1");
        // Accepting the Bob row moves bob into the friend list, which leaves the Carol row as the
        // only request.
        In<RankObject>("FriendRequest").First(r => r.name.text == "Bob").BtnAcceptFriend();
        Engine.Run(1f);
        Assert.Contains("bob", me.Friends);
        In<RankObject>("FriendRequest").Single().BtnDeniedFriend();
        Engine.Run(1f);
        // Denying Carol clears the requests without making her a friend.
        Assert.Empty(me.Requests);
        Assert.DoesNotContain("carol", me.Friends);
        Do("type InputReferID " + Store.Get("carol").ReferID, "call InfoManager ButtonSendFriendRequest", "wait 1");
        // A request sent by Carol's ReferID lands in her request list under the sender's id.
        Assert.Contains("menu-test", Store.Get("carol").Requests);
        Do("call InfoManager ButtonEnterAddFriendByReferID R0000 Yes", "wait 1");
        // R0000 matches no player, so adding by refer id fails.
        Assert.Equal("AddFriend-Fail", Dialog());
    }

    [Fact]
    public void FriendPointsWaitTheCooldownAndTheGiftBoxSpendsThem()
    {
        Player me = Boot(p => Friends(p, Other("bob", "Bob")));
        Do("call InfoManager ButtonFriendRank");
        RankObject bob = In<RankObject>("FriendRank").First(r => r.userID == "bob");
        bob.BtnSendFriendPoint();
        Engine.Run(2f);
        // The second send falls inside the cooldown, so bob receives only the 10 points of the
        // first send.
        bob.BtnSendFriendPoint();
        Engine.Run(1f);
        Assert.Equal(10, Store.Get("bob").FriendPoint);
        // The cooldown counts down from about an hour, 3500 to 3600 seconds, after two seconds
        // have run.
        Assert.InRange(bob.timeCoolDownCount, 3500, 3600);
        me.FriendPoint = 10;
        int gold = me.Gold, gem = me.Gem;
        // Opening the gift box spends all 10 friend points and pays out gold or gems.
        Do("call InfoManager ButtonOpenGriftbox", "call GriftboxObject ButtonOpen", "wait 6");
        Assert.Equal(0, me.FriendPoint);
        Assert.True(me.Gold > gold || me.Gem > gem);
    }

    [Fact]
    public void FriendWindowListsTheServersInviteRewardsAndTheFacebookInviteEndsItsLoading()
    {
        // The server's invite rewards are replaced by two entries with amounts 2 and 7.
        Boot(_ => Store.D["invite"] = JsonNode.Parse("[[\"Gold0002\", 2], [\"Gem0001\", 7]]"));
        Do("call InfoManager ButtonWindowFriend", "wait 1", "call InfoManager ButtonInvite", "wait 1");
        RewardObject[] rewards = In<RewardObject>("InviteRewards");
        string inviter = LanguageSystem.Instance.GetMessage("Inviter");
        // Each reward row shows the Inviter message followed by the amount.
        Assert.Equal(new[] { inviter + " 2", inviter + " 7" }, rewards.Select(r => r.textAmountInv.text));
        Assert.False(Info.uiInfo.loadingScreen.activeSelf);
        Store.D["invite"] = JsonNode.Parse("[]");
        Do("call InfoManager ButtonWindowFriend", "wait 1");
        // With an empty reward list on the server, no reward rows are drawn.
        Assert.Empty(In<RewardObject>("InviteRewards"));
    }

    [Fact]
    public void WorldRankPagesDownAndOpensAnotherPlayersProfileBesideTheRewardCountdown()
    {
        // Players P1 to P24 get scores 1 to 24, so with the tester there are 25 ranked players.
        Boot(_ => { for (int i = 1; i <= 24; i++) Other("p" + i, "P" + i).Score = i; });
        // The first page shows 20 rows.
        Assert.Equal(20, In<RankObject>("WorldRank").Length);
        Do("call InfoManager RefreshWorldRankDown", "wait 1", "call InfoManager RefreshWorldRankUp", "wait 1");
        RankObject[] rows = In<RankObject>("WorldRank");
        Assert.Equal("25.", rows.Last().number.text);
        // After paging down and back up, all 25 rows are present, and the last is numbered "25.".
        Assert.Equal(25, rows.Length);
        Do("call InfoManager ButtonOpenWorldRankReward", "wait 1");
        string left = TextOf("WorldRankRewardTime");
        Do("wait 2");
        // The reward countdown text changes over two seconds.
        Assert.NotEqual(left, TextOf("WorldRankRewardTime"));
        rows[0].BtnWindowProfile();
        Engine.Run(1f);
        // The top row is the highest score, 24, so its profile shows P24.
        Assert.Equal("P24", TextOf("PlayerName"));
    }

    [Fact]
    public void QuestListsLoadAndQueuedProgressIsShown()
    {
        Player me = Boot();
        // The daily quest list has three entries.
        Assert.Equal(3, In<QuestObject>("QuestDaily").Length);
        Do("call UpdatingQuest UpdateQuest Win 1", "wait 3");
        QuestUpdateUI shown = Data.Instance.GetComponent<QuestUpdateUI>();
        // After one queued win, the server stores -1 for quest D002, and the UI shows "+2" as
        // finish progress.
        Assert.Equal(-1, me.Quest["D002"]);
        Assert.Equal("+2", shown.finishProgress.textAmount.text);
        Do("click", "wait 2");
        // The click moves the display on to the sub-progress, "1 / 10".
        Assert.Equal("1 / 10", shown.subProgressObj[0].textAmount.text);
    }

    [Fact]
    public void DailyLoginAndCheckInStampThenNoticesAndTheBroadcastShow()
    {
        Player me = Boot();
        Do("wait 3");
        // Three more seconds bring up the daily login window.
        Assert.NotNull(GameObject.Find("DailyLoginWindow"));
        Do("call UIInfo SkipDailyLogin", "wait 3");
        Assert.NotNull(GameObject.Find("CheckInWindow"));
        // Skipping daily login opens the check-in window, and the player then has 5 mails.
        Assert.Equal(5, me.Mail.Count);
        Do("call UIInfo SkipDailyLogin", "wait 1", "call InfoManager ButtonOpenNotice", "wait 1");
        Assert.Equal("Welcome to Dice Legend!", TextOf("NoticeText"));
        In<NoticeButton>("Notices")[1].ButtonShowNotice();
        // Each notice button shows its own text, and the broadcast line shows the server's
        // broadcast.
        Assert.Equal("Double gold this week.", TextOf("NoticeText"));
        Assert.Equal("Double gold this week!", TextOf("BoardcastText"));
    }

    [Fact]
    public void DailyLoginClosedShowsNothing()
    {
        // An empty daily login list on the server means no daily login window is opened.
        Boot(_ => Store.D["dailyLogin"] = new JsonArray());
        Do("wait 3");
        Assert.Null(GameObject.Find("DailyLoginWindow"));
    }

    [Fact]
    public void SettingsBindIsRefusedLinksOpenAndLogoutLeavesForJalnorex()
    {
        Boot();
        Do("call InfoManager ButtonBindAccount", "wait 1");
        // Binding an account is refused with "bindfail".
        Assert.Equal("bindfail", Dialog());
        Do("call InfoManager ButtonContact", "call InfoManager ButtonFanpage");
        Assert.Contains("https://www.facebook.com/ExampleDiceGamePage/", Application.openedUrls);
        // Logging out takes two confirmations before the scene changes.
        Do("wait 1", "call InfoManager ButtonLogout", "wait 1", "button ButtonOk", "wait 1", "button ButtonOk", "wait 1");
        Assert.Equal("Jalnorex", Engine.ActiveScene);
        // Logout removes the saved UDID.
        Assert.False(PlayerPrefs.HasKey("UDID"));
    }

    [Fact]
    public void IslandRewardIsCollectedOnceWhenItsTimerIsDoneAndNoGoldOffersTheShop()
    {
        // Island index 1's next reward time is one second in the past, so its reward is ready at
        // once.
        Player me = Boot(p => p.IslandNext[1] = Store.Now - 1);
        int gold = me.Gold;
        // Collecting twice in a row still pays 200 gold only once, and the next reward time moves
        // into the future.
        Do("call InfoManager ButtonIsland", "wait 1", "call SelectionMenuIsland ButtonCollectRewardIsland0002", "call SelectionMenuIsland ButtonCollectRewardIsland0002", "wait 6");
        Assert.Equal(gold + 200, me.Gold);
        Assert.True(me.IslandNext[1] > Store.Now);
        me.Gold = 0;
        // With no gold, the upgrade offers the gold shop instead.
        Do("call InfoManager UpgradeIsland 0001", "wait 1");
        Assert.Equal("Go to gold shop", Dialog());
    }

    [Fact]
    public void SessionShowsMeatTimerRequestsAndAnInviteThatIsAccepted()
    {
        Boot(p => p.Requests.Add(Other("bob", "Bob").UserID));
        Do("call InfoManager PlayWithMeat", "wait 1");
        string room = PhotonNetwork.room.Name;   // left again: the stand-in keeps it, and the invite leads back into it
        // The kick takes the player out of the room before bob's invite arrives.
        RoomMatching.instance.GetKickFromRoom("menu-test");
        Post("call", "InviteToRoom", "id", "bob", "idtarget", "menu-test", "roomname", room);
        Do("wait 11");
        // After eleven seconds the menu shows a meat timer starting "00:09:", one friend request,
        // and bob's invite.
        Assert.StartsWith("00:09:", TextOf("TimeMeat"));
        Assert.Equal("1", TextOf("FriendRequestCount"));
        Assert.Equal("Bob has invite you", TextOf("RoomInvite"));
        Do("call InfoManager ButtonAcceptInvite", "wait 1");
        Assert.Equal(room, PhotonNetwork.room.Name);
        // Accepting the invite joins the same room, this time not as master.
        Assert.False(RoomMatching.instance.isMaster);
        PhotonNetwork.Disconnect();
        GlobalSettings.isOnline = false;
    }

    [Fact]
    public void SessionInviteCancelledAndAnotherLoginSendsToLoginScene()
    {
        Player me = Boot();
        Post("call", "InviteToRoom", "id", Other("bob", "Bob").UserID, "idtarget", "menu-test", "roomname", "bob-room");
        // Cancelling the invite removes bob-room from the player's Session reply.
        Do("wait 11", "call InfoManager ButtonCancelInvite", "wait 1");
        Assert.DoesNotContain("bob-room", Post("call", "Session", "userid", "menu-test", "udid", me.Device));
        // The stored device no longer matches this client, so the next session check sends it back
        // to LoginScene after OK.
        me.Device = "other-phone";
        Do("wait 11", "button ButtonOk", "wait 1");
        Assert.Equal("LoginScene", Engine.ActiveScene);
    }

    [Fact]
    public void RoomMasterInvitesAFriendInGame()
    {
        Boot(p => Friends(p, Other("bob", "Bob")));
        Do("call InfoManager PlayWithMeat", "wait 1", "call InviteMultiplayerObject ButtonInvite", "wait 1");
        // Bob's Session reply carries the name of the room he was invited to.
        Assert.Contains(PhotonNetwork.room.Name, Post("call", "Session", "userid", "bob", "udid", "bob"));
        PhotonNetwork.Disconnect();
        GlobalSettings.isOnline = false;
    }

    // ---- rules the menu's jobs rest on, read from the server's replies ----

    [Fact]
    public void IslandPriceIsBaseTimesLevelTimesGradeAndItsTimerRunsToTheFinishTime()
    {
        Boot();
        // Builds one island reply: island JSON, then level and finish time, then 1000, which the
        // timer is measured against, all joined by "|". Islands are joined by "/".
        string Island(string id, int level, int finish) => "{\"ID\":\"" + id + "\",\"Reward\":\"0002\",\"BasePrice\":500,\"MultipleGrade\":1.5,\"TimeNextSec\":60,"
            + string.Join(",", Enumerable.Range(1, 5).Select(l => "\"Lv" + l + "_RewardAmount\":\"" + l * 10 + "\"")) + "}|{\"Level\":" + level + ",\"TimeFinish\":" + finish + "}|1000";
        Info.Callback_GetDataIsland(new Result { text = Island("0001", 2, 1090) + "/" + Island("0002", 1, 990) });
        IslandObject[] island = Info.uiInfo.isLand;
        // Price is 500 × level × 1.5: level 2 gives 1500, and level 1 gives 750.
        Assert.Equal(new[] { 1500, 750 }, new[] { island[0].upgradePrice, island[1].upgradePrice });
        // A finish time of 1090 leaves 90 seconds; 990 is past, so the timer is 0 rather than -10,
        // and only that island shows its collect button.
        Assert.Equal(new[] { 90, 0 }, new[] { island[0].timeIsland, island[1].timeIsland });
        Assert.Equal(new[] { false, true }, new[] { island[0].btnCollect.activeSelf, island[1].btnCollect.activeSelf });
        Engine.Run(3f);
        // The timer ticks down with engine time: 90 minus 3 seconds is 87.
        Assert.Equal(87, island[0].timeIsland);
    }

    [Fact]
    public void FriendPointCooldownIsFinishLessLastAndCountsDown()
    {
        Boot(p => Friends(p, Other("bob", "Bob")));
        // The cooldown is TimeFinish − TimeLast: 1060 − 1000 = 60.
        Info.Callback_SendFriendPoint(new Result { text = "Success|{\"FriendUserID\":\"bob\",\"TimeLast\":1000,\"TimeFinish\":1060}" });
        InfoManager.FriendData bob = Info.friendIDList.First(f => f.userID == "bob");
        Assert.Equal(60, bob.timeCount);
        Engine.Run(3.1f);
        Assert.InRange(bob.timeCount, 50, 57);
        Info.Callback_SendFriendPoint(new Result { text = "Fail" });
        // A "Fail" reply leaves the running countdown untouched.
        Assert.InRange(bob.timeCount, 50, 57);
        Info.RefreshFriendCoolDown();   // the friend list drawn again keeps one countdown
        Engine.Run(1f);
        Info.Callback_SendFriendPoint(new Result { text = "Success|{\"FriendUserID\":\"bob\",\"TimeLast\":1000,\"TimeFinish\":1060}" });
        Engine.Run(3.1f);
        // A single countdown reaches 56–57 after 3.1 seconds; two countdowns running at once would
        // have brought it down to about 54.
        Assert.InRange(Info.friendIDList.First(f => f.userID == "bob").timeCount, 56, 57);
    }

    [Fact]
    public void MailListSkipsShortPartsKeepsEachSlotAndCountsTenPlus()
    {
        Boot();
        string Mail(int i) => "{\"ItemID\":\"Gold0001\",\"Message\":\"Gift " + i + "\",\"Slot\":\"s" + i + "\"}";
        // Mail parts are split on "|", and the too-short part "x" is skipped, so the two slots
        // stay in order.
        Info.Callback_GetMailListNotShow(new Result { text = Mail(1) + "|x|" + Mail(2) });
        Assert.Equal(new[] { "s1", "s2" }, Info.inboxObjectList.Select(m => m.hashItem));
        Assert.Equal("Gift 2", Info.inboxObjectList[1].textAmountInv.text);
        Info.Callback_GetMailListNotShow(new Result { text = string.Join("|", Enumerable.Range(0, 10).Select(Mail)) });
        // Ten mails show as "10+".
        Assert.Equal("10+", Info.uiInfo.notiAountInbox.text);
        Info.Callback_GetMailListNotShow(new Result { text = "Nothing return form www" });
        // The empty-reply phrase clears the list.
        Assert.Empty(Info.inboxObjectList);
        Info.Callback_GetMailListNotShow(new Result { text = Mail(3).Replace("Gold0001", "Pet01") });
        // A mail whose item id is not gold still gets a row.
        Assert.Equal(new[] { "s3" }, Info.inboxObjectList.Select(m => m.hashItem));
    }

    [Fact]
    public void QuestRepliesSplitIntoFinishedAndDailyWeeklyAchievementProgress()
    {
        Boot();
        QuestUpdateUI ui = Data.Instance.GetComponent<QuestUpdateUI>();
        // Parts are split on "|" and fields on ":". Update entries give update and finish amounts,
        // so "D:Update:Play:1:3" gives 1 and 3. A Finish entry gives reward id, amount and
        // condition, so the achievement progress list stays empty.
        ui.UpdateUIQuest("D:Update:Play:1:3|W:Update:Play:1:20|A:Finish:Gem0001:20:Win:10:10");
        Assert.Equal((1, 3), (ui.questProgressDailyList[0].updateAmount, ui.questProgressDailyList[0].finishAmount));
        Assert.Equal(20, ui.questProgressWeeklyList[0].finishAmount);
        Assert.Equal(("Gem0001", 20, "Win"), (ui.questFinishList[0].rewardID, ui.questFinishList[0].rewardAmount, ui.questFinishList[0].conditionID));
        Assert.Empty(ui.questProgressAchiveList);
    }
}
