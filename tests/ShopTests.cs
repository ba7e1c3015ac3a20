/*
 * Runs the shop's purchase, craft, upgrade, card and sell flows end to end and checks their
 * outcomes on the server-side player record and in the shop UI. Each test calls Boot first, which
 * restarts the local server, seeds the player and loads MainScene. It then drives the client with
 * Do's script lines and reads the results from the Player object or from UIShop's widgets. Tests
 * depend on that order: the player must be seeded before the scene loads so the client fetches the
 * seeded state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop's jobs through ShopManager/UIShop in MainScene with the server stand-in in-process, then the rules they rest on.</summary>
public class ShopTests
{
    static readonly int Port = TestServer.Port;
    const string Id = "shop-test";

    /// <summary>Fresh server and player (changed by <paramref name="set"/>); MainScene started directly and loaded.</summary>
    static Player Boot(Action<Player> set = null)
    {
        // Set before the scene boots so the client addresses the local server on the shared port.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + Port + "/");
        Server.Start(Port);
        Player me = Store.Get(Id);
        me.PlayerName = "Shopper";
        // Runs after Store.Get and before the scene loads, so the seeded values are what the
        // client first receives.
        set?.Invoke(me);
        // Clearing prefs keeps one test's saved values from leaking into the next; the UDID then
        // ties the client to the seeded player.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("UDID", Id);
        PlayerPrefs.SetString("Langague", "EN");
        Host.Program.Boot("MainScene");
        // Gives the scene ten seconds to finish loading before any command runs.
        Engine.Run(10f);
        return me;
    }

    /// <summary>
    /// Lines run strictly in order, so a "wait" must follow any call whose server reply a later
    /// line or assertion reads.
    /// </summary>
    static void Do(params string[] lines) { foreach (string l in lines) Host.Program.Execute(l); }
    /// <summary>
    /// Returns null when the dialog is hidden, so comparing against an expected message also fails
    /// when no dialog appeared.
    /// </summary>
    static string Dialog() { return MessageDialog.instance.rootDialog.activeSelf ? MessageDialog.instance.messageText : null; }
    static string Msg(string key) { return LanguageSystem.Instance.GetMessage(key); }
    static UIShop Shop { get { return UIShop.instance; } }
    static Owned Give(List<Owned> list, Player me, string id, int amount = 1)
    {
        // Each entry takes a fresh slot from the player, starts at upgrade 1 and takes its Type
        // from the item's rank.
        var o = new Owned { Slot = me.NewSlot(), ID = id, Amount = amount, Upgrade = 1, Type = Store.Rank(id) };
        list.Add(o);
        return o;
    }

    [Fact]
    public void ShopsOpenWithTheirTabsAndAClosedShopShowsItsNote()
    {
        Boot();
        Do("call InfoManager ButtonStore", "wait 1", "call UIShop OpenDiceShop");
        // The hero grid is expected to hold four entries once the store opens.
        Assert.Equal(4, Shop.gridScrollHero.childCount);
        Assert.True(Shop.rootDiceShop.activeSelf && !Shop.rootHeroShop.activeSelf);
        Store.D["stat"]["ShopItemStat"] = "OFF";
        Do("call InfoManager ButtonCloseStore", "call ShopManager GetDataItemInventory", "wait 1");
        // The note is read in English because Boot set the language key to EN.
        Assert.Equal(Store.S(Store.D["stat"]["ShopItemOffNoteEN"]), Dialog());
    }

    [Fact]
    public void BuyingAHeroTakesGoldAndTooLittleGoldLeadsToTheGoldShop()
    {
        Player me = Boot(p => p.Gold = 3000);
        Do("call InfoManager ButtonStore", "wait 1", "call UIShop SelectItemToWindow Hero0002", "call UIShop ButtonBuyItem", "wait 1");
        // The player starts with exactly 3000 gold, so a balance of 0 shows the hero cost all of
        // it; the next purchase then cannot be paid.
        Assert.Equal(0, me.Gold);
        Assert.True(me.Levels.ContainsKey("Hero0002"));
        Do("call UIShop SelectItemToWindow Dice0001", "call UIShop ButtonBuyItem", "wait 1");
        Assert.Equal(Msg("Go to gold shop"), Dialog());
        Do("call MessageDialog ButtonOk", "wait 1");
        Assert.True(Shop.rootGoldShop.activeSelf);
    }

    [Fact]
    public void TreasureShowsTheItemItGaveAndAFullInventorySaysSo()
    {
        Player me = Boot(p => p.Gold = 2000);
        // The two clicks step through the treasure reveal; the name check below needs the reveal
        // shown.
        Do("call InfoManager ButtonStore", "wait 1", "call UIShop OpenTresureShop", "call ItemObject@Treasures#0 BuyTresure", "wait 1.5", "click", "wait 3");
        Assert.Equal(Data.Instance.GetItemData(me.Items.Single().ID).name, Shop.textItemName.text);
        Do("click", "wait 1");
        while (me.Items.Count < me.ItemSlots) Give(me.Items, me, "Item0001");
        Do("call ItemObject@Treasures#0 BuyTresure", "wait 1");
        Assert.Equal(Msg("Inventory Full"), Dialog());
        // From 2000, one paid treasure at 800 leaves 1200, which shows the refused purchase took
        // nothing.
        Assert.Equal(1200, me.Gold);
    }

    [Fact]
    public void GemsBuyGoldAndMeat()
    {
        Player me = Boot(p => p.Gem = 15);
        Do("call InfoManager ButtonStore2_Meat", "wait 1", "call ItemObject@MeatPacks#0 BuyGoldAndGem", "wait 1",
           "call InfoManager ButtonStore2_Gold", "wait 1", "call ItemObject@GoldPacks#0 BuyGoldAndGem", "wait 1");
        // With the default 1000 gold seen in the gem-price test, reaching 2000 means the gold pack
        // added 1000, and the two packs together used all 15 gems.
        Assert.Equal((0, 2000, 25), (me.Gem, me.Gold, me.Meat));
    }

    [Fact]
    public void GemPurchaseAsksAGuestToBindAndOtherwiseIsLeftUnpaid()
    {
        Player me = Boot();
        Do("call InfoManager ButtonStore2_Gem", "wait 1", "call ItemObject@GemPacks#0 BuyGoldAndGem");
        Assert.Equal(Msg("bindnow"), Dialog());
        Do("call MessageDialog ButtonOk");
        Assert.Equal(Msg("bindfail"), Dialog());
        // Boot runs again on the same id, so the next checks start from a fresh player.
        me = Boot(p => p.TypeID = "PLAYPASS");
        Application.platform = RuntimePlatform.Android;   // the editor branch sends one field fewer than it names
        try { Do("call InfoManager ButtonStore2_Gem", "wait 1", "call ItemObject@GemPacks#0 BuyGoldAndGem", "wait 2"); }
        finally { Application.platform = RuntimePlatform.WindowsEditor; }
        // The paid path leaves exactly one pending purchase on the player.
        Assert.Single(me.Pending);
        Assert.Equal(10, me.Gem);
    }

    [Fact]
    public void MaterialsSellWithinOneToWhatIsOwned()
    {
        Player me = Boot();
        Do("call ShopManager GetDataItemInventory", "wait 1", "call UIShop ButtonOpenWindowCraftCubic", "call ItemObject@Materials#0 SelectThisItemInInventory",
           "call WindowSell Decrease", "call WindowSell Increase", "call WindowSell Increase", "call WindowSell Increase");
        // Decrease at 1 stays at 1, and three increases stop at 2, which is the owned count.
        Assert.Equal("2", Shop.root_WindowCubicComfirm.textAmount.text);
        Do("call WindowSell ComfirmSell", "wait 1");
        // Selling the full count leaves no Craft0001 with a positive amount, as the next assertion
        // checks.
        Assert.Equal(4, me.Cubic);
        Assert.DoesNotContain(me.Crafts, c => c.ID == "Craft0001" && c.Amount > 0);
    }

    [Fact]
    public void CraftNeedsASelectionAndResourcesAndBuildsTheNextRank()
    {
        Player me = Boot(p => { Give(p.Items, p, "Item0001"); Give(p.Crafts, p, "Craft0002", 1);
                                Store.List("catalog.ItemData").First(x => Store.S(x["ItemID"]) == "Item0001")["ResourceID3"] = "Craft0099"; });   // a resource with no craft data
        Do("call InfoManager ButtonShowCraftItemWindow", "call UIShop ButtonCraftItemRandom");
        Assert.Equal(Msg("Please select item"), Dialog());
        Do("call MessageDialog ButtonOk", "call ShopManager GetDataItemInventory", "wait 1", "call UIShop ButtonOpenWindowCraftCubic",
           "call ItemObject@CubicWindow SelectThisItemInInventory", "call ItemObject@MaterialKinds#0 SelectThisItemInInventory", "call ShopManager CraftItemCubic", "wait 1");
        Assert.Equal(Msg("EmptyResource"), Dialog());
        Do("call MessageDialog ButtonOk", "call UIShop ButtonCloseWindowCraftCubic", "call ItemObject@CraftSlots#0 SelectThisItemInInventory");
        // Index 2 is the third resource, the one given no craft data, and it shows 0 of 0.
        Assert.Equal("<color=red>0</color>/<color=orange>0</color>", Shop.itemCraftList[2].passiveText.text);
        Do("call UIShop ButtonCraftItemRandom", "wait 1");
        Assert.Equal("R", Store.Rank(me.Items.Single().ID));
        // From the default 1000 gold, a balance of 500 means the craft cost 500.
        Assert.Equal(500, me.Gold);
        Server.Stop();
        // With the server stopped, the call cannot get a reply, which drives the error path.
        Do("call ShopManager WaitCraftItemCubic " + me.Items.Single().Slot, "wait 1");
        Assert.Equal(Msg("Error"), Dialog());
        Assert.False(InfoManager.instance.uiInfo.loadingScreen.activeSelf);   // a failed call lets go of the shop
    }

    [Fact]
    public void UpgradesTakeTheirPriceAndShowSuccessOrFail()
    {
        Player me = Boot(p => { p.Gold = 5000; Give(p.Items, p, "Item0001"); });
        Do("call InfoManager ButtonStore", "wait 1", "call ItemObject@Heroes#0 SelectThisItem", "call UIShop ButtonUpgradeItem", "wait 3");
        // The hero upgrade costs 1000, taking 5000 to 4000 and level 1 to 2.
        Assert.Equal((2, 4000), (me.Levels["Hero0000"], me.Gold));
        Do("call InfoManager ButtonCloseStore", "call ShopManager GetDataItemInventory", "wait 1", "call ItemObject@ItemSlots#0 SelectThisItemInInventory",
           "call UIShop OpenWindowUpgradeItem", "call UIShop ButtonUpgradeItemRandomGold", "wait 4.5");
        Assert.Equal(3000, me.Gold);
        // Either stamp may show because the result is random; each must match the item's upgrade
        // level, 2 on success and 1 on failure.
        Assert.Equal(me.Items[0].Upgrade == 2, Shop.stampSuccess.activeSelf);
        Assert.Equal(me.Items[0].Upgrade == 1, Shop.stampFail.activeSelf);
    }

    [Fact]
    public void ACardGoesOnlyIntoAnEmptySlot()
    {
        Player me = Boot(p => { foreach (string c in new[] { "Card0001", "Card0002", "Card0003" }) Give(p.Cards, p, c); });
        Do("call ShopManager GetDataItemInventory", "wait 1", "call UIShop OpenCardShop");
        for (int i = 0; i < 3; i++) Do("call ItemObject@CardSlots#" + i + " SelectThisCardInInventory", "call UIShop ButtonEquipmentCardToSlot", "wait 1");
        // Only two slots exist, so the third card is refused and the slots hold cards 0 and 1.
        Assert.Equal(new[] { me.Cards[0].Slot, me.Cards[1].Slot }, me.CardSlot);
        Do("call UIShop ButtonUnequipmentCardFromSlot_1", "wait 1", "call ItemObject@CardSlots#2 SelectThisCardInInventory", "call UIShop ButtonEquipmentCardToSlot", "wait 1");
        // Unequipping the first slot empties it, and the third card then goes there.
        Assert.Equal(new[] { me.Cards[2].Slot, me.Cards[1].Slot }, me.CardSlot);
    }

    [Fact]
    public void DraggingOnViewHeroTurnsTheHeroModel()
    {
        Boot();
        Transform hero = InfoManager.instance.uiInfo.pointDisplayHero.GetChild(0);
        float y = hero.localEulerAngles.y;
        // The pointer moves 70 pixels between press and release; the final move returns it without
        // the button held.
        Do("move 100 0", "call ViewHero ButtonDown_Hero", "move 70 0", "call ViewHero ButtonUp_Hero", "move 0 0");
        Assert.NotEqual(y, hero.localEulerAngles.y);
    }

    // --- rules: a price is paid in its own currency; the sell window's count

    [Fact]
    public void AGemPriceTooHighLeadsToTheGemShopAndTakesNoGold()
    {
        Player me = Boot(p => p.Gem = 40);
        Do("call InfoManager ButtonStore", "wait 1", "call UIShop SelectItemToWindow Hero0005", "call UIShop ButtonBuyItem", "wait 1");
        Assert.Equal(Msg("Go to gem shop"), Dialog());
        Do("call MessageDialog ButtonOk", "wait 1");
        Assert.True(Shop.rootGemShop.activeSelf);
        // Gold stays at the default 1000 and gems stay at 40, so a refused gem price charges
        // neither currency.
        Assert.Equal((1000, 40), (me.Gold, me.Gem));
        Assert.False(me.Levels.ContainsKey("Hero0005"));
    }

    [Fact]
    public void SellWindowCountStaysBetweenOneAndMax()
    {
        WindowSell w = new GameObject("Sell").AddComponent<WindowSell>();
        w.textAmount = w.gameObject.AddComponent<Text>();
        w.textPrice = new GameObject("Price").AddComponent<Text>();
        // Unit price 6 with a maximum of 3.
        w.Setup("Craft0003", 6, 3);
        w.Decrease();
        // Decreasing from the starting count stays at 1, giving a price of 6.
        Assert.Equal((1, "6"), (w.amount, w.textPrice.text));
        for (int i = 0; i < 5; i++) w.Increase();
        // Five increases stop at the maximum of 3, so the price is 3 × 6 = 18.
        Assert.Equal((3, "18"), (w.amount, w.textPrice.text));
    }
}
