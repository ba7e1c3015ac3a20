using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu's jobs with the server stand-in running in-process, then the rules they rest on.</summary>
public class MainMenuTests
{
    const int Port = 18095;

    /// <summary>Fresh server with a registered player; MainScene started directly and loaded.</summary>
    static Player Boot()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + Port + "/");
        Server.Start(Port);
        Player me = Store.Get("menu-test");
        me.PlayerName = "Tester";
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("UDID", "menu-test");
        PlayerPrefs.SetString("Langague", "EN");
        Host.Program.Boot("MainScene");
        Engine.Run(10f);
        return me;
    }

    static void Do(params string[] lines) { foreach (string l in lines) Host.Program.Execute(l); }
    static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    static string Dialog() { return MessageDialog.instance.rootDialog.activeSelf ? MessageDialog.instance.messageText : null; }
    static InfoManager Info { get { return InfoManager.instance; } }

    [Fact]
    public void StartUpLoadsCatalogueAndShowsThePlayersRecord()
    {
        Player me = Boot();
        Assert.NotEmpty(Data.Instance.heroList);
        Assert.NotEmpty(Data.Instance.islandList);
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
        Assert.Equal(0.25f, AudioListener.volume);
        AudioListener.volume = 1f;
        Info.settingWindow.InitialVolume();
        Assert.Equal(0.25f, AudioListener.volume);
    }

    [Fact]
    public void IslandUpgradeTakesItsPriceAndRaisesTheLevel()
    {
        Player me = Boot();
        IslandObject island = Info.uiInfo.isLand[0];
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
        Assert.Equal(meat - 1, me.Meat);
        Assert.True(GlobalSettings.isOnline);
        Assert.True(PhotonNetwork.player.IsMasterClient);
        Assert.Equal("menu-test", PhotonNetwork.player.CustomProperties["UserID"]);
        Assert.Equal(0, PhotonNetwork.room.CustomProperties["contReconnect"]);
        Assert.Single(RoomMatching.instance.playerInRoomList);
        Do("call InfoManager ButtonPlay", "wait 2");
        Assert.Equal("GameScene", Engine.ActiveScene);
        PhotonNetwork.Disconnect();
        GlobalSettings.isOnline = false;
    }

    [Fact]
    public void KickedPlayerLeavesTheRoom()
    {
        Boot();
        Do("call InfoManager PlayWithMeat", "wait 1");
        RoomMatching.instance.GetKickFromRoom("menu-test");
        Engine.Run(0.5f);
        Assert.False(GlobalSettings.isOnline);
        Assert.Null(PhotonNetwork.room);
        Assert.Equal("KickFromRoom", Dialog());
    }
}
