/*
 * Plays online matches from the main menu in a one-player Photon room, with the client pointed at
 * the in-process server and the empty seats filled by AI. Start prepares the server player with
 * two equipped cards, boots MainScene, joins the room, seeds the random generator and enters
 * GameScene, optionally losing the connection first. MyRoll with Until then waits for the player's
 * turn. Each test ends with Leave, or resets GlobalSettings.isOnline or PhotonNetwork.offlineMode
 * itself, so the next test does not start in an online state.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The online match (a one-player Photon room from the main menu; empty seats are AI) with the server
/// stand-in in-process, then the rules it rests on: active-card use.</summary>
public class OnlineMatchTests
{
    static readonly int Port = TestServer.Port;
    /// <summary>The match's random seed: the same board, dice and AI draws each run.</summary>
    const int Seed = 3;
    /// <summary>
    /// Both shortcuts read the live game singleton on each access.
    /// </summary>
    static MainGameClass Match { get { return GameMainScrip.myInstant.thisGame; } }
    static PlayerClass Me { get { return GameMainScrip.myInstant.iamPlayer; } }

    static void Do(params string[] lines) { foreach (string l in lines) Host.Program.Execute(l); }
    /// <summary>
    /// Returns the first component of type T whose GameObject has the given name, or null; it
    /// searches the whole scene on every call.
    /// </summary>
    static T Named<T>(string name) where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name); }

    static bool Until(Func<bool> done, float seconds = 120f)
    {
        // Steps a tenth of a second at a time, so the 120 s default allows 1200 steps, and it
        // returns the outcome for the caller to assert.
        for (float t = 0; t < seconds && !done(); t += 0.1f) Engine.Run(0.1f);
        return done();
    }

    static bool MyRoll()
    {
        return Match.nowPlayerTurn == Me.index && Match.gameStage == MainGameClass.GameStage.waitForRolldice && GameUiController.myInstant.canActionBool;
    }

    /// <summary>Fresh server, a player holding cards 1 and 14; MainScene, Play (the Photon room), ButtonPlay into GameScene
    /// (the connection lost before it, if asked); then, once the game came, the who-plays-first card that plays first picked.</summary>
    static Player Start(bool loseConnection = false)
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + Port + "/");
        Server.Start(Port);
        Player me = Store.Get("online-test");
        me.PlayerName = "Tester";
        // Cards 1 and 14 are equipped by putting their slot IDs into the first two card slots;
        // this is the hand the card-menu test expects.
        me.Cards.Add(new Owned { ID = "Card0001", Slot = "900001" });
        me.Cards.Add(new Owned { ID = "Card0014", Slot = "900002" });
        me.CardSlot[0] = "900001"; me.CardSlot[1] = "900002";
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("UDID", "online-test");
        PlayerPrefs.SetString("Langague", "EN");
        Host.Program.Boot("MainScene");
        Engine.Run(10f);
        Do("call InfoManager PlayWithMeat", "wait 1");
        // Losing the connection after joining the room but before Play is what the
        // connection-timeout test needs; in that case no who-plays-first card is picked.
        if (loseConnection) PhotonNetwork.Disconnect();
        UnityEngine.Random.seed = Seed;
        Do("call InfoManager ButtonPlay", "wait 5");
        // The "#" suffix picks among buttons with the same name. The index of 0 in the shown card
        // IDs selects the card that plays first.
        if (!loseConnection) Do("button Game/UI/WhoPlayFrist/Card(Clone)#" + GameUiController.myInstant.nowShowCardIdListInt.IndexOf(0));
        return me;
    }

    /// <summary>
    /// Disconnects, returns the setting to offline and runs one frame so the change is processed
    /// before the next test.
    /// </summary>
    static void Leave() { PhotonNetwork.Disconnect(); GlobalSettings.isOnline = false; Engine.Frame(); }

    [Fact]
    public void MasterDealsThroughItsRpcsAndAiFillsTheEmptySeats()
    {
        Start();
        Assert.Equal("GameScene", Engine.ActiveScene);
        Assert.True(PhotonNetwork.player.IsMasterClient);
        Assert.Equal(4, Match.playerList.Count);
        Assert.Equal("online-test", Me.playerID);
        Assert.Equal(3, Match.playerList.Count(p => p.playerStatus == PlayerClass.PlayerStatus.ai && p.playerID.StartsWith("AI")));
        Assert.True(Until(MyRoll));
        // By the player's first roll, every seat with a lower index has rolled exactly once, so
        // those seats had their turns first.
        Assert.All(Match.playerList.Where(p => p.index < Me.index), p => Assert.Equal(1, InGameLog.log.GetRollCount(p.index)));
        Do("call DiceControlGauge onPressDown", "wait 0.5", "call DiceControlGauge onPressUp");
        // After the press, the log shows one roll for the player, and the hero leaves field 0.
        Assert.True(Until(() => InGameLog.log.GetRollCount(Me.index) == 1, 5f));
        Assert.True(Until(() => Me.characterList[0].onField > 0, 10f));
        Leave();
    }

    [Fact]
    public void CardMenuUsesACardAndDisablesOneThatCantBeUsed()
    {
        Start();
        Assert.True(Until(MyRoll));
        Do("button ButtonCardMenu");
        ActiveCardHandler[] hand = Named<Transform>("OnHand").GetComponentsInChildren<ActiveCardHandler>();
        Assert.Equal(new[] { 1, 14 }, hand.Select(c => c.skillID).OrderBy(i => i));
        // Card 14 can't be used at this point: choosing it leaves the use button disabled and the
        // stage still waiting for the dice.
        Do("button " + hand.First(c => c.skillID == 14).name, "button ButtonUseCard");
        Assert.False(InGameActiveCard.myInstant.useButton.interactable);
        Assert.Equal(MainGameClass.GameStage.waitForRolldice, Match.gameStage);
        // Card 1 is used: it moves to the discard, the log counts one use, the roll comes back,
        // and the panel shows one card left as x1.
        Do("button " + hand.First(c => c.skillID == 1).name, "button ButtonUseCard", "wait 3");
        Assert.Equal(ActiveCardClass.CardLocation.discard, Me.cardList.First(c => c.cardIDInt == 1).location);
        Assert.Equal(1, InGameLog.log.GetUseCardCount(Me.index));
        Assert.True(Until(MyRoll, 5f));
        Assert.Equal("x1", UnityEngine.Object.FindObjectsOfType<PlayerStatusPanel>().First(p => p.playerName.text == Me.name).cardNum.text);
        Leave();
    }

    [Fact]
    public void AutoPlayTogglesAndTheTurnTimerForcesIt()
    {
        Start();
        // ButtonAuto toggles: the first press turns auto-play on, and the second returns the
        // status to play.
        Do("button ButtonAuto");
        Assert.Equal(PlayerClass.PlayerStatus.autoPlay, Me.playerStatus);
        Do("button ButtonAuto");
        Assert.Equal(PlayerClass.PlayerStatus.play, Me.playerStatus);
        Assert.True(Until(MyRoll));
        // The turn timer forces auto-play between 17.5 and 18.5 s into the roll. A roll is then
        // logged for the player, and the panel shows its AutoPlay marker.
        Engine.Run(17.5f);
        Assert.Equal(PlayerClass.PlayerStatus.play, Me.playerStatus);
        Engine.Run(1f);
        Assert.Equal(PlayerClass.PlayerStatus.autoPlay, Me.playerStatus);
        Assert.True(Until(() => InGameLog.log.GetRollCount(Me.index) == 1, 5f));
        PlayerStatusPanel mine = UnityEngine.Object.FindObjectsOfType<PlayerStatusPanel>().First(p => p.playerName.text == Me.name);
        Assert.True(mine.connectionStatusTransform.Find("AutoPlay").gameObject.activeSelf);
        Leave();
    }

    [Fact]
    public void PlayerListInfoEmoteAndSkillBanner()
    {
        Start();
        Assert.True(Until(MyRoll));
        PlayerStatusPanel[] panels = UnityEngine.Object.FindObjectsOfType<PlayerStatusPanel>();
        Assert.Equal(Match.playerList.Select(p => p.name).OrderBy(n => n), panels.Select(p => p.playerName.text).OrderBy(n => n));
        PlayerClass other = Match.playerList.First(p => p != Me);
        // The other player's panel index picks which PlayerPanel(Clone) button is pressed; that
        // player's name and level then show in the Name and Level texts.
        Do("button PlayerPanel(Clone)#" + Array.FindIndex(panels, p => p.playerName.text == other.name));
        Assert.Equal(other.name, Named<Text>("Name").text);
        Assert.Equal(other.lv.ToString(), Named<Text>("Level").text);
        // Emote 2 appears both under the player's panel and over the hero's name tag, with the
        // sprite emo2.
        Do("button ButtonEmo", "call InGamePlayerList SelectEmo 2");
        Assert.NotNull(panels.First(p => p.playerName.text == Me.name).transform.Find("Game/UI/Emo/emotion(Clone)"));
        Image overHead = InGameNameTag.myInstant.allNameTag[Me.index].emoImg;
        Assert.True(overHead.gameObject.activeSelf);
        Assert.Equal("Game/UI/Emo/emo2", overHead.sprite.name);
        // Raising every skill's chance to 100 before auto-play lets the test wait for the skill
        // banner, which must name one of the match's skills.
        foreach (CharacterClass c in Match.allCharInGameList) foreach (SkillClass k in c.skillList) k.chance = 100;
        Do("button ButtonAuto");
        Assert.True(Until(() => InGameSkillUI.myInstant.uiGroup.activeSelf));
        Assert.Contains(Named<Text>("SkillNameText").text, Match.allCharInGameList.SelectMany(c => c.skillList).Select(k => InGameLocalizer.myInstant.GetSkillName(k.id)));
        Leave();
    }

    [Fact]
    public void LeavingTheMatchGoesBackToTheMenuWhosePlayIsOffline()
    {
        Start();
        // Confirming the leave sets the status to leave; two seconds later the game is back in
        // MainScene and disconnected.
        Do("wait 1", "button ButtonLeave", "button ButtonLeaveYes");
        Assert.Equal(PlayerClass.PlayerStatus.leave, Me.playerStatus);
        Engine.Run(2f);
        Assert.Equal("MainScene", Engine.ActiveScene);
        Assert.False(PhotonNetwork.connected);
        // Pressing Play afterwards starts an offline match with three AI seats and an empty
        // waiting text.
        Do("wait 6", "call InfoManager ButtonPlay", "wait 6");
        Assert.True(PhotonNetwork.offlineMode);
        Assert.Equal(3, Match.playerList.Count(p => p.playerStatus == PlayerClass.PlayerStatus.ai));
        Assert.Equal("", Named<Text>("WaittingConnectText").text);
        // Switching offlineMode off keeps the next test's Play online.
        PhotonNetwork.offlineMode = false;
    }

    [Fact]
    public void NoGameWithin45SecondsEndsWithTheConnectionMessage()
    {
        Start(loseConnection: true);
        // The waiting text shows a count in brackets. The error dialog is still hidden at 30 s and
        // shows the can't-connect message by 45 s, and OK returns to MainScene.
        Assert.StartsWith("Waiting for Connection (", Named<Text>("WaittingConnectText").text);
        Engine.Run(30f);
        Assert.False(MessageDialog.instance.rootDialog.activeSelf);
        Engine.Run(15f);
        Assert.Equal("Can't connect to game\nPlease try again", MessageDialog.instance.messageText);
        Do("button ButtonOk", "wait 1");
        Assert.Equal("MainScene", Engine.ActiveScene);
        // isOnline is reset here because this test does not call Leave.
        GlobalSettings.isOnline = false;
    }

    [Fact]
    public void ActiveCardUseRules()
    {
        Start();
        Assert.True(Until(MyRoll));
        ActiveCardClass card = Me.cardList[0];
        CharacterClass hero = Me.characterList[0];
        // check rewrites card 0's ID and resets it to useable before CheckUseable runs, so each
        // result reflects only the board at that call. The board changes made below stay in place
        // from check to check.
        Func<int, ActiveCardClass.CardStatus> check = id =>
        {
            card.cardIDInt = id;
            card.status = ActiveCardClass.CardStatus.useable;
            InGameActiveCard.myInstant.CheckUseable();
            return card.status;
        };
        // Card 11 is allowed in round 2 but not in round 3.
        Match.nowGameRound = 2;
        Assert.Equal(ActiveCardClass.CardStatus.useable, check(11));
        Match.nowGameRound = 3;
        Assert.Equal(ActiveCardClass.CardStatus.cantUse, check(11));
        // With every hero on field 4, card 13 is refused; once another player stands on field 9 it
        // is allowed. Cards 14 and 16 are refused on this board.
        foreach (PlayerClass p in Match.playerList) p.characterList[0].onField = 4;
        Assert.Equal(ActiveCardClass.CardStatus.cantUse, check(13));
        Match.playerList.First(p => p != Me).characterList[0].onField = 9;
        Assert.Equal(ActiveCardClass.CardStatus.useable, check(13));
        Assert.Equal(ActiveCardClass.CardStatus.cantUse, check(14));
        Assert.Equal(ActiveCardClass.CardStatus.cantUse, check(16));
        // In jail, card 3 is refused while card 1 is still allowed; out of jail, card 3 is allowed
        // again.
        hero.onJail = true;
        Assert.Equal(ActiveCardClass.CardStatus.cantUse, check(3));
        Assert.Equal(ActiveCardClass.CardStatus.useable, check(1));
        hero.onJail = false;
        Assert.Equal(ActiveCardClass.CardStatus.useable, check(3));
        Leave();
    }
}
