/*
 * Drives the board game offline against AI through the host's script runner and the in-process
 * server. It either presses the same buttons a player would, or reaches into the live game
 * singletons to place the hero and start scripted rolls and card events. Boot prepares the server
 * player and PlayerPrefs, loads MainScene and presses Play, and MyTurn builds on it to reach the
 * player's first roll. Mine, Roll and Card halt the board and hand the turn back before each
 * scripted event. PutMeOn and FieldOf choose a start field so that a roll of 1 and 2 lands on a
 * chosen field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The board game (GameScene) offline against AI, from the main menu's Play, with the server in-process.</summary>
public class MatchTests
{
    static readonly int Port = TestServer.Port;
    /// <summary>
    /// These shortcuts read the game singleton on every access, so they follow whichever match is
    /// currently running rather than holding an old one.
    /// </summary>
    static GameMainScrip Game { get { return GameMainScrip.myInstant; } }
    static MainGameClass G { get { return Game.thisGame; } }
    static PlayerClass Me { get { return Game.iamPlayer; } }
    static CharacterClass MyHero { get { return Me.characterList[0]; } }

    /// <summary>
    /// Runs each line as a host script command in order, for example a "button" press by path, a
    /// "call" of a component method or a "wait".
    /// </summary>
    static void Do(params string[] lines) { foreach (string l in lines) Host.Program.Execute(l); }

    static void Until(Func<bool> done, float seconds = 60)
    {
        // Advances the engine a quarter second at a time until done holds or the time runs out;
        // the default 60 s allows up to 240 steps.
        for (float t = 0; t < seconds && !done(); t += 0.25f) Engine.Run(0.25f);
        // On a timeout the message reports the hero's field, jail flag, stage and turn, so the
        // failure shows where the board stopped.
        Assert.True(done(), "on field " + MyHero.onField + " jail " + MyHero.onJail + " stage " + G.gameStage + " turn " + G.nowPlayerTurn);
    }

    /// <summary>A registered player presses Play in the main menu (mainMode 3: the tutorial); the match deals the first cards.</summary>
    static Player Boot(int mainMode = 0, int seed = 5)
    {
        // Points the client at the in-process server before anything boots, then starts the server
        // and takes the player record that the UDID below ties the client to.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + Port + "/");
        Server.Start(Port);
        Player me = Store.Get("match-test");
        me.PlayerName = "Tester";
        // Wiping PlayerPrefs keeps saved state from an earlier test out of this one.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("UDID", "match-test");
        PlayerPrefs.SetString("Langague", "EN");
        PlayerPrefs.SetInt("mainMode", mainMode);
        // With isOnline false, Play starts the offline, AI-filled match.
        GlobalSettings.isOnline = false;
        PhotonNetwork.player.CustomProperties.Clear();   // a new start: no player of an earlier room
        Host.Program.Boot("MainScene");
        Engine.Run(6f);
        // The seed is set after the menu has run for six seconds, so for a given seed the match's
        // random draws repeat across runs.
        UnityEngine.Random.seed = seed;
        Do("call InfoManager ButtonPlay", "wait 6");
        return me;
    }

    /// <summary>Boots a normal match, picks the first card and waits for the player's own turn, its timer stopped.</summary>
    static void MyTurn()
    {
        Boot();
        Do("button Game/UI/WhoPlayFrist/Card(Clone)");
        // The long limit leaves time for the who-plays-first draw and for any turns that come
        // before the player's.
        Until(() => G.nowPlayerTurn == Me.index && G.gameStage == MainGameClass.GameStage.waitForRolldice, 200);
        // With the timer stopped and the stage moved off waitForRolldice, no roll is awaited, and
        // each test starts its events itself.
        InGameTimeManager.myInstant.stopCountTime();
        G.gameStage = MainGameClass.GameStage.eventing;
    }

    /// <summary>Stops what the board is doing and gives the turn back to the player (AI seats wait).</summary>
    static void Mine()
    {
        // Stops any coroutine still running on the game object before the state is overwritten;
        // otherwise an unfinished event could keep changing the hero after PutMeOn.
        Game.StopAllCoroutines();
        InGameTimeManager.myInstant.stopCountTime();
        G.nowPlayerTurn = Me.index;
        // Clears the hero's queued list and move count, so nothing left from an interrupted move
        // carries into the next scripted event.
        MyHero.queueList.Clear();
        MyHero.moveCount = 0;
        G.gameStage = MainGameClass.GameStage.eventing;
    }

    /// <summary>
    /// Plays a roll with the given dice instead of random ones. For example, Roll(1, 2) sums to 3,
    /// which is why tests first place the hero on target - 3.
    /// </summary>
    static void Roll(params int[] dice)
    {
        Mine();
        Me.ready = true;
        Game.StartCoroutine(Game.IEStartEventWithRolldice(Me.index, dice.ToList()));
        // A tenth of a second gets the event started; callers then wait for its outcome with
        // Until.
        Engine.Run(0.1f);
    }

    /// <summary>
    /// Starts the card event for the given skill number after handing the turn back, the same way
    /// Roll starts a dice event.
    /// </summary>
    static void Card(int skill) { Mine(); Game.StartCoroutine(Game.IEStartEventWithCard(skill)); Engine.Run(0.1f); }

    static void PutMeOn(int field)
    {
        // The hero leaves its old field's list before onField changes, because the removal finds
        // that field through onField. The new field's list, onField and the model's position then
        // agree again.
        G.fieldList[MyHero.onField].charOnList.Remove(MyHero);
        MyHero.onField = field;
        G.fieldList[field].charOnList.Add(MyHero);
        MyHero.obj.transform.position = G.fieldList[field].pathNormal[0];
    }

    /// <summary>
    /// True when no obstacle trap lies on fields i - 3 through i, the whole path of a three-field
    /// roll from i - 3. For example, Clear(7) checks fields 4, 5, 6 and 7, so i must be 3 or more.
    /// </summary>
    static bool Clear(int i) { return Enumerable.Range(i - 3, 4).All(k => !G.fieldList[k].trapOnList.Any(t => t.trapType == TrapClass.TrapType.obstracle)); }

    /// <summary>The first field of that type from 4 on with no obstacle on the three fields before it.</summary>
    static int FieldOf(FieldClass.FieldType type, int from = 4)
    {
        // Scans from 'from' to the last field; First throws if no field qualifies. The default of
        // 4 keeps Clear from reading below field 1.
        return Enumerable.Range(from, G.fieldList.Count - from).First(i => G.fieldList[i].fieldType == type && Clear(i));
    }

    static int NormalFieldAfter(int from) { return FieldOf(FieldClass.FieldType.normal, from); }

    /// <summary>The result's ranks, one a seat and an empty end, the player first.</summary>
    static string[] MeFirst() { return Enumerable.Range(0, 4).Select(i => i == Me.index ? "1" : (i < Me.index ? i + 2 : i + 1).ToString()).Append("").ToArray(); }

    [Fact]
    public void OfflineMatchAgainstAiRunsToTheResultReportsToTheServerAndContinuesToTheMenu()
    {
        Player me = Boot();
        // Win plus Lose counts the player's finished games on the server, and it must grow by one
        // once the result is reported.
        int played = me.Win + me.Lose;
        Do("button Game/UI/WhoPlayFrist/Card(Clone)");
        Assert.Equal(4, G.maxPlayer);
        Assert.Equal(3, G.playerList.Count(p => p.playerStatus == PlayerClass.PlayerStatus.ai));
        // Each of up to 600 rounds rolls when the player is waiting for the dice. It also presses
        // the lucky-draw, card and chest-confirm buttons whether or not a draw is open, then waits
        // a second.
        for (int i = 0; i < 600 && G.gamePhase != MainGameClass.GamePhase.endGame; i++)
        {
            if (G.nowPlayerTurn == Me.index && G.gameStage == MainGameClass.GameStage.waitForRolldice)
                Do("call DiceControlGauge onPressDown", "wait 0.3", "call DiceControlGauge onPressUp");
            Do("button Game/UI/LuckyDraw/Card(Clone)", "button Card0", "call InGameChestDraw pressConfirmCard", "wait 1");
        }
        Assert.Equal(MainGameClass.GamePhase.endGame, G.gamePhase);
        // The match ends with some hero on the last field, and the player's status is still play.
        Assert.Contains(G.playerList, p => p.characterList[0].onField == G.fieldList.Count - 1);
        Assert.Equal(PlayerClass.PlayerStatus.play, Me.playerStatus);
        Assert.True(InGameLog.log.GetThisPlayerLog().rollCount > 0);
        // Thirty seconds give the result time to reach the server and the result screen time to
        // build its rows, one per seat: four.
        Engine.Run(30f);
        Assert.Equal(played + 1, me.Win + me.Lose);
        Assert.Equal(4, GameObject.Find("ResultGroup").transform.childCount);
        Do("button ContinueBar", "wait 2");
        Assert.Equal("MainScene", Application.loadedLevelName);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TutorialRunsItsPagesAndScriptedRollsToTheWinAndTheResult()
    {
        // mainMode 3 starts the tutorial on map 1 with two seats.
        Player me = Boot(3);
        Assert.Equal((1, 2), (G.map, G.maxPlayer));
        Text page = InGameTutorial.myInstant.tutorialText;
        GameObject shown = InGameTutorial.myInstant.tutorialPageList[0];
        var pages = new List<int>();
        // waited counts half-second steps spent in waitForRolldice, and a roll is pressed once it
        // passes 2. From 0 that takes three steps (1.5 s); after a page press it restarts at -2,
        // so it takes five steps.
        int waited = 0;
        // Stops once the event counter reaches 420, the value after the last page, or after 1200
        // half-second steps.
        for (int i = 0; i < 1200 && G.nowEventGameInt < 420; i++)
        {
            Engine.Run(0.5f);
            int ev = G.nowEventGameInt;
            // A page counts once, when its panel shows the localizer's text for the current event
            // number; the order of these first sightings is compared afterwards.
            if (shown.activeSelf && page.text == InGameLocalizer.myInstant.tutorialMessage(ev) && !pages.Contains(ev))
            {
                pages.Add(ev);   // 40 and 400 ask for the roll; every other page is pressed
                if (ev != 40 && ev != 400) { Do("wait 1", "call InGameTutorial pressPage"); waited = -2; continue; }
            }
            // Math.Min keeps the negative count left by a page press, but returns a positive count
            // to 0 whenever the stage leaves waitForRolldice.
            waited = G.gameStage == MainGameClass.GameStage.waitForRolldice ? waited + 1 : Math.Min(waited, 0);
            if (G.gamePhase == MainGameClass.GamePhase.selectWhoFirst) Do("button Game/UI/WhoPlayFrist/Card(Clone)");
            if (G.nowPlayerTurn == Me.index && waited > 2 && GameUiController.myInstant.canActionBool)
                Do("call DiceControlGauge onPressDown", "wait 0.3", "call DiceControlGauge onPressUp");
            // Draw dialogs are answered as they appear: the lucky draw's card, or the first two
            // cards of a chest or supply draw.
            if (G.gameStage == MainGameClass.GameStage.waitForSelectLuckyDraw) Do("button Game/UI/LuckyDraw/Card(Clone)");
            if (G.gameStage == MainGameClass.GameStage.waitForSelectChestDraw || G.gameStage == MainGameClass.GameStage.waitForSelectSupply) Do("button Card0", "button Card1");
        }
        Assert.Equal(new[] { 0, 10, 40, 50, 60, 70, 80, 90, 100, 130, 140, 145, 150, 170, 200, 240, 280, 300, 320, 330, 370, 380, 390, 400, 410 }, pages);
        Assert.Equal(420, G.nowEventGameInt);
        Assert.Equal(G.fieldList.Count - 1, MyHero.onField);
        Assert.Equal(G.fieldList.Count - 4, G.playerList[1].characterList[0].onField);   // the 7 he rolled, cut short by the player's skill
        // Within thirty seconds the server records the tutorial as one win.
        Engine.Run(30f);
        Assert.Equal(1, me.Win);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DiceControlAndDoublesThirdDoubleGoesToJail()
    {
        MyTurn();
        // With dice control at 100 and a gauge power of 95, the shown dice sum must fall in 10 to
        // 12; 2.3 s lets the score popup appear.
        MyHero.statsDiceControl = 100;
        DiceControlGauge.myInstant.allGetRollDiceWithPower(Me.index, 95);
        Engine.Run(2.3f);
        int score = int.Parse(DiceControlGauge.myInstant.popupDiceScoreObj.transform.GetComponentInChildren<Text>().text);
        Assert.InRange(score, 10, 12);
        // Lets that roll's move finish, either passing the turn or, after a double, coming back to
        // waitForRolldice.
        Until(() => G.nowPlayerTurn != Me.index || G.gameStage == MainGameClass.GameStage.waitForRolldice, 60);

        // The counters start at zero, so a first double of 1 and 1 gives exactly one double and
        // one extra turn.
        Me.doubleCount = 0; Me.moreTurn = 0;
        PutMeOn(1);
        Roll(1, 1);
        Assert.Equal(1, Me.doubleCount);
        Assert.Equal(1, Me.moreTurn);
        PutMeOn(1);
        // Preset to two doubles, the third double (2 and 2) jails the hero instead of moving it.
        // The hero stays on field 1 and the extra turn is gone.
        Me.doubleCount = 2;
        Roll(2, 2);
        Until(() => MyHero.onJail, 10);
        Assert.Equal(0, Me.moreTurn);
        Assert.Equal(1, MyHero.onField);
    }

    [Fact]
    public void WalkingForwardBackLadderSnakeJailAndCoins()
    {
        MyTurn();
        // start is a plain field with fields start - 3 through start free of obstacles. A roll of
        // 3 from start - 3 lands on it, and a backward roll of 3 from it lands on start - 3.
        int start = NormalFieldAfter(4), gold = Me.goldGetInGame;
        PutMeOn(start - 3);
        Roll(1, 2);
        Until(() => MyHero.onField == start, 10);
        // Three more seconds show that the hero stays on the plain field, and that the match gold
        // has risen from the walk.
        Engine.Run(3f);
        Assert.Equal(start, MyHero.onField);
        Assert.True(Me.goldGetInGame > gold);

        // The backward direction makes the same 1 and 2 move the hero three fields back.
        Me.setDiceDirection = PlayerClass.SetDiceDirection.backward;
        PutMeOn(start);
        Roll(1, 2);
        Until(() => MyHero.onField == start - 3, 10);

        int ladder = FieldOf(FieldClass.FieldType.ladder);
        PutMeOn(ladder - 3);
        Roll(1, 2);
        // Landing on a ladder or a snake moves the hero on to that field's gotoFieldInt, which is
        // where this waits for it.
        Until(() => MyHero.onField == G.fieldList[ladder].gotoFieldInt, 15);

        int snake = FieldOf(FieldClass.FieldType.snake);
        PutMeOn(snake - 3);
        Roll(1, 2);
        Until(() => MyHero.onField == G.fieldList[snake].gotoFieldInt, 15);

        int jail = FieldOf(FieldClass.FieldType.jail);
        PutMeOn(jail - 3);
        Roll(1, 2);
        // Landing on a jail field leaves the hero there with onJail set.
        Until(() => MyHero.onJail && MyHero.onField == jail, 15);
    }

    [Fact]
    public void CardSkillsGoldGemScoreJailStatusAndKnockBack()
    {
        MyTurn();
        // Starting at field 10 or later leaves room behind the hero for the four-field knock-back
        // of card 19 at the end.
        int field = NormalFieldAfter(10);
        PutMeOn(field);
        foreach (CharacterClass c in G.fieldList[0].charOnList.ToList()) { G.fieldList[0].charOnList.Remove(c); c.onField = 1; G.fieldList[1].charOnList.Add(c); }   // a match under way: nobody left on the start
        int gold = Me.goldGetInGame, gem = Me.gemGetInGame, score = Me.scoreGetInGame;
        // Each card is judged by its effect alone: 100 adds 500 gold, 107 adds 10 gems, 112 adds
        // 20000 score, 4 jails the hero, 10 gives a shock status and 19 moves the hero back four
        // fields.
        Card(100);
        Until(() => Me.goldGetInGame == gold + 500, 10);
        Card(107);
        Until(() => Me.gemGetInGame == gem + 10, 10);
        Card(112);
        Until(() => Me.scoreGetInGame == score + 20000, 10);
        Card(4);
        Until(() => MyHero.onJail, 10);
        // The jail flag and the shock status are undone after their checks, so the next card
        // starts from a free hero.
        MyHero.onJail = false;
        Card(10);
        Until(() => MyHero.nowStatusList.Any(s => s.type == StatusClass.StatusType.shock), 10);
        MyHero.nowStatusList.Clear();
        Card(19);
        Until(() => MyHero.onField == field - 4, 15);
        Assert.Contains(MyHero, G.fieldList[field - 4].charOnList);   // the knocked hero stands on the field it landed on
    }

    [Fact]
    public void StatusJudgementTurnsTheWalkBack()
    {
        MyTurn();
        int field = NormalFieldAfter(12);
        PutMeOn(field);
        // A judgement status lasting two turns turns the next walk around: a roll of 3 from field
        // ends on field - 3.
        MyHero.nowStatusList.Add(new StatusClass { type = StatusClass.StatusType.judgement, turnInt = 2, statusValue = 1 });
        Roll(1, 2);
        Until(() => MyHero.onField == field - 3, 15);
    }

    [Fact]
    public void ResultRanksRewardTheWinnerMoreAndPackingRoundTrips()
    {
        MyTurn();
        // A material trap on field 5 and a slow status on the hero put content beyond the starting
        // board into the packed string, so the round trip must carry both.
        G.fieldList[5].trapOnList.Add(new TrapClass { trapType = TrapClass.TrapType.material, trapValue = 3 });
        MyHero.nowStatusList.Add(new StatusClass { type = StatusClass.StatusType.slow, turnInt = 2 });
        // Packing, unpacking and packing again must give the identical string.
        string packed = InGamePacking.myInstant.packingThisGame(G);
        MainGameClass copy = InGamePacking.myInstant.unpackingThisGame(packed);
        Assert.Equal(packed, InGamePacking.myInstant.packingThisGame(copy));
        // The culture is swapped and restored in finally, so the comma-decimal culture cannot leak
        // into later tests.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");   // a device that writes 1,5 for 1.5
        try { Assert.Equal(packed, InGamePacking.myInstant.packingThisGame(InGamePacking.myInstant.unpackingThisGame(packed))); }
        finally { CultureInfo.CurrentCulture = culture; }
        // Beyond the string, the copy must keep hero positions, field types, the added trap and
        // the slow status with its two turns.
        Assert.Equal(G.playerList.Select(p => p.characterList[0].onField), copy.playerList.Select(p => p.characterList[0].onField));
        Assert.Equal(G.fieldList.Select(f => f.fieldType), copy.fieldList.Select(f => f.fieldType));
        Assert.Contains(copy.fieldList[5].trapOnList, t => t.trapType == TrapClass.TrapType.material && t.trapValue == 3);
        Assert.Equal((StatusClass.StatusType.slow, 2), (copy.playerList[Me.index].characterList[0].nowStatusList.Last().type, copy.playerList[Me.index].characterList[0].nowStatusList.Last().turnInt));

        Player me = Store.Get("match-test");
        int win = me.Win, lose = me.Lose;
        // MeFirst gives the player rank 1 and the other seats the following ranks in seat order,
        // plus an empty last entry. With Me.index 2 it gives 2, 3, 1, 4 and "".
        string[] ranks = MeFirst();
        InGameResult.myInstant.CallResult(ranks);
        Engine.Run(1f);
        // The values stored under S1 and Q3 after this win are kept for comparison with a loss and
        // with a second win.
        int winScore = PlayerPrefs.GetInt("S1"), winGold = PlayerPrefs.GetInt("Q3");
        Assert.Equal(win + 1, me.Win);
        // Swapping ranks 1 and 4 makes the player last; both stored values must then be lower, and
        // the server counts a loss.
        InGameResult.myInstant.CallResult(ranks.Select(r => r == "1" ? "4" : r == "4" ? "1" : r).ToArray());
        Engine.Run(1f);
        Assert.True(winScore > PlayerPrefs.GetInt("S1"));
        Assert.True(winGold > PlayerPrefs.GetInt("Q3"));
        Assert.Equal(lose + 1, me.Lose);
        // With neverAuto false, the same first place must store a lower Q3 than the first win did.
        Me.neverAuto = false;
        InGameResult.myInstant.CallResult(ranks);
        Engine.Run(1f);
        Me.neverAuto = true;
        Assert.True(winGold > PlayerPrefs.GetInt("Q3"));   // a player who never let the AI play gets a tenth more gold
    }

    [Fact]
    public void MaterialsPickedUpOnTheBoardReachThePlayersCraftsWithTheResult()
    {
        MyTurn();
        // Finds the first field from 4 on, before the last field, that has a material trap and a
        // clear approach. A trapValue of 3 gives the craft ID Craft0003.
        int field = Enumerable.Range(4, G.fieldList.Count - 5).First(i => Clear(i) && G.fieldList[i].trapOnList.Any(t => t.trapType == TrapClass.TrapType.material));
        string craft = "Craft" + G.fieldList[field].trapOnList.First(t => t.trapType == TrapClass.TrapType.material).trapValue.ToString("D4");
        Player me = Store.Get("match-test");
        int had = me.Crafts.Where(c => c.ID == craft).Sum(c => c.Amount);
        PutMeOn(field - 3);
        Roll(1, 2);
        // Waits until the board reports a picked-up material, then reports a win; the player's
        // total of that craft on the server must have grown.
        Until(() => InGameMaterial.myInstant.GetMaterialString() != "", 10);
        InGameResult.myInstant.CallResult(MeFirst());
        Engine.Run(1f);
        Assert.True(me.Crafts.Where(c => c.ID == craft).Sum(c => c.Amount) > had);
    }
}
