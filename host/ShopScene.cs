// The shop's part of the host's MainScene: the shops, the inventory and the shop windows as objects whose
// texts `show` prints, and prefabs (templates outside the scene) for the entries the shop fills its grids
// with. Only what the shop's jobs need; the rest stays blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>A part of a prefab: a blank object under the template, so it stays out of the scene.</summary>
        static T Part<T>(string name, Transform parent) where T : Component
        {
            GameObject g = Engine.Blank(name);
            // Parenting the part under the template lets Engine.Copy take it along. CopyTree
            // copies the whole child tree, and Remap then points the copy's fields at the copied
            // parts instead of the template's. Passing false keeps the part's local transform
            // values.
            g.transform.SetParent(parent, false);
            // With T as Transform this returns the part's own transform, which the callers turn
            // into a GameObject through .gameObject.
            return g.GetComponent<T>();
        }

        /// <summary>A prefab of a shop entry: its texts (the rank's and passive's under a badge, which the code hides) and buttons.</summary>
        static GameObject ItemPrefab(string name)
        {
            // The template root is itself a blank asset object, so the ItemObject on it stays
            // outside the Engine's life cycle.
            GameObject g = Engine.Blank(name);
            // GetComponent is relied on to yield an ItemObject on a blank object, and every field
            // set below belongs to that one component.
            ItemObject io = g.GetComponent<ItemObject>();
            Transform t = g.transform;
            io.nameText = Part<Text>("ItemName", t);
            // Also parents the badge under the template before Part parents the rank text under
            // the badge. The text thus sits two levels down, so hiding the badge object hides the
            // text with it, and CopyTree keeps this nesting in a copy.
            io.rankText = Part<Text>("ItemRank", Engine.Blank("RankBadge").transform.Also(b => b.SetParent(t, false)));
            // The passive text gets the same two-level nesting, under its own box.
            io.passiveText = Part<Text>("ItemPassive", Engine.Blank("PassiveBox").transform.Also(b => b.SetParent(t, false)));
            io.levelText = Part<Text>("ItemLevel", t);
            io.priceGoldText = Part<Text>("PriceGold", t);
            io.priceGemText = Part<Text>("PriceGem", t);
            io.detailLockText = Part<Text>("LockNote", t);
            // Buttons and markers are plain parts taken as a Transform and turned into their
            // GameObject, since these fields hold GameObjects.
            io.btnBuy = Part<Transform>("ButtonBuy", t).gameObject;
            io.btnUse = Part<Transform>("ButtonUse", t).gameObject;
            io.btnSelection = Part<Transform>("Selected", t).gameObject;
            io.rootLockDetail = Part<Transform>("Locked", t).gameObject;
            // Five rank slots, one for each character of the five-letter string. i runs from 0 to
            // 4, so the indexing never leaves the string; i = 0 names its part "RankC".
            io.rankObjectSlot = Enumerable.Range(0, 5).Select(i => Part<Transform>("Rank" + "CREUX"[i], t).gameObject).ToArray();
            // The template is returned unparented, so it is a root of its own and not part of the
            // canvas tree.
            return g;
        }

        /// <summary>
        /// A chaining helper: it runs the action on the value and returns that same value, which
        /// lets a SetParent call happen inside an argument expression, as in ItemPrefab. Because it
        /// is declared in the static class Scenes, it works as an extension method on any type.
        /// </summary>
        static T Also<T>(this T x, System.Action<T> a) { a(x); return x; }

        /// <summary>
        /// The returned transform belongs to a new child of root, so a grid is shown and hidden
        /// together with its window.
        /// </summary>
        static Transform Grid(string name, GameObject root) { return Obj(name, root.transform).transform; }

        /// <summary>
        /// Wires the shop's fields of ui and s to newly created objects under the canvas. It needs
        /// ui's transform to already have a parent, since that parent becomes the canvas for every
        /// window built here. Order matters wherever a later call uses an earlier result, as when
        /// each grid is made under a root set just before it.
        /// </summary>
        static void ShopViews(UIInfo ui, UIShop s)
        {
            // Because canvas is ui's parent, every window built here is a sibling of the UIInfo
            // object rather than its child.
            Transform canvas = ui.transform.parent;
            // Unity's Camera.main looks up an enabled camera tagged "MainCamera", so the tag is
            // what makes this camera findable that way.
            Obj("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";   // the result windows' 3D layer is shown on it
            // shop of heroes, pets and dice; gold, gem and meat; items and cards
            ui.rootShop = Obj("Shop", canvas, false);
            // Each shop's grid is created after its root, because Grid needs that root to parent
            // to. The same root-then-grid order runs through the rest of the method.
            s.rootHeroShop = Obj("HeroShop", ui.rootShop.transform);
            s.rootPetShop = Obj("PetShop", ui.rootShop.transform, false);
            s.rootDiceShop = Obj("DiceShop", ui.rootShop.transform, false);
            s.gridScrollHero = Grid("Heroes", s.rootHeroShop);
            s.gridScrollPet = Grid("Pets", s.rootPetShop);
            s.gridScrollDice = Grid("Dice", s.rootDiceShop);
            ui.rootShop2 = Obj("Shop2", canvas, false);
            s.rootGoldShop = Obj("GoldShop", ui.rootShop2.transform, false);
            s.rootGemShop = Obj("GemShop", ui.rootShop2.transform, false);
            s.rootMeatShop = Obj("MeatShop", ui.rootShop2.transform, false);
            s.gridScrollGold = Grid("GoldPacks", s.rootGoldShop);
            s.gridScrollGem = Grid("GemPacks", s.rootGemShop);
            s.gridScrollMeat = Grid("MeatPacks", s.rootMeatShop);
            s.root_Purchase = Obj("Promotions", canvas, false);
            // The promotion grid is made with Obj directly and stored as a GameObject, unlike the
            // Grid calls, which store a transform.
            s.gridPurchasePromo = Obj("PromoGrid", s.root_Purchase.transform);
            ui.rootItemAndCardShop = Obj("Inventory", canvas, false);
            s.rootItemShopDisplay = Obj("ItemInventory", ui.rootItemAndCardShop.transform);
            s.rootCardShopDisplay = Obj("CardInventory", ui.rootItemAndCardShop.transform, false);
            s.gridLayoutItemShop = Grid("ItemSlots", s.rootItemShopDisplay);
            s.gridLayoutCardShop = Grid("CardSlots", s.rootCardShopDisplay);
            s.rootTresureShop = Obj("TreasureShop", canvas, false);
            s.gridScrollTresure = Grid("Treasures", s.rootTresureShop);
            s.rootDeckShop = Obj("DeckShop", canvas, false);
            s.gridScrollDeck = Grid("Decks", s.rootDeckShop);
            s.rootWindowCollectionItem = Obj("ItemCollection", canvas, false);
            s.gridItemCollection = Grid("Items", s.rootWindowCollectionItem);
            s.rootWindowCollectionCard = Obj("CardCollection", canvas, false);
            s.gridCardCollection = Grid("Cards", s.rootWindowCollectionCard);
            s.rootWindowCollectionPet = Obj("PetCollection", canvas, false);
            s.gridPetCollection = Grid("PetsCollected", s.rootWindowCollectionPet);
            s.rootWindowPreviewDice = Obj("DicePreview", canvas, false);
            // The dice preview keeps a transform point under its window instead of a grid.
            s.pointModelWindowPreview = Obj("DiceModels", s.rootWindowPreviewDice.transform).transform;

            // Eleven templates here, plus a twelfth for material kinds further down, all come from
            // ItemPrefab. Each therefore carries every text and button field ItemPrefab sets,
            // whatever window uses it; only the root names differ.
            s.ObjectPref = ItemPrefab("ShopItem");
            s.ObjectPrefShop2 = ItemPrefab("Pack");
            s.ObjectPrefEgg = ItemPrefab("Egg");
            s.ObjectPrefTresure = ItemPrefab("Treasure");
            s.ObjectPrefDeck = ItemPrefab("Deck");
            s.slotItemObjectPref = ItemPrefab("ItemSlot");
            s.slotCardObjectPref = ItemPrefab("CardSlot");
            s.itemCollectionObjectPref = ItemPrefab("ItemEntry");
            s.cardCollectionObjectPref = ItemPrefab("CardEntry");
            s.petCollectionObjectPref = ItemPrefab("PetEntry");
            s.itemCubicPref = ItemPrefab("Material");
            // The promotion template is built by hand because ItemPurchasePromo has its own
            // fields. Its Rewards part is a child, so through Remap a copy gets its own Rewards
            // transform rather than the template's.
            GameObject promo = Engine.Blank("Promo");
            ItemPurchasePromo p = promo.GetComponent<ItemPurchasePromo>();
            p.textPriceNormal = Part<Text>("PriceFull", promo.transform);
            p.textPriceDiscount = Part<Text>("PriceDiscount", promo.transform);
            p.gridItem = Part<Transform>("Rewards", promo.transform);
            s.prefItemPurchasePromo = promo;
            GameObject reward = Engine.Blank("Reward");
            ItemInPurchasePromo r = reward.GetComponent<ItemInPurchasePromo>();
            // This name is ItemInPurchasePromo's own Text field, since a Text is assigned to it;
            // it is not the object's name string.
            r.name = Part<Text>("RewardName", reward.transform);
            r.amount = Part<Text>("RewardAmount", reward.transform);
            s.prefItemInPurchasePromo = reward;
            foreach (string id in new[] { "Deck0001", "Deck0002" })   // the deck models: the drawn card's face
            {
                // Each deck is a blank template with its two texts as child parts. It is kept in
                // Resources.registered under its id instead of under the canvas.
                Deck deck = Engine.Blank(id).GetComponent<Deck>();
                deck.nameCard = Part<Text>("CardName", deck.transform);
                deck.discriptionCard = Part<Text>("CardNote", deck.transform);
                Resources.registered[id] = deck.gameObject;
            }

            // the window of a hero, pet, dice or egg
            Transform w = (s.rootWindowSelectItem = Obj("ItemWindow", canvas, false)).transform;
            // The window root is stored in s, and its transform is kept in w as the parent for the
            // window's labels and buttons. w is reassigned later for the inventory and the upgrade
            // window, so each group below uses the latest value.
            s.itemName = Label("WindowName", w);
            s.levelText = Label("WindowLevel", w);
            s.levelText.gameObject.AddComponent<Animator>();
            s.priceBuyGoldText = Label("WindowPriceGold", w);
            s.priceGemText = Label("WindowPriceGem", w);
            s.priceUpgradeText = Label("WindowPriceUpgrade", w);
            s.btnBuyGold = Obj("ButtonBuyGold", w); s.btnBuyGem = Obj("ButtonBuyGem", w);
            s.btnUpgrade = Obj("ButtonUpgrade", w); s.btnUpgradeMax = Obj("UpgradeMax", w);
            s.btnPreview = Obj("ButtonPreview", w); s.btnRemove = Obj("ButtonRemove", w);
            // random results, unlocked hero
            s.rootWindowRandomPet = Obj("RandomPetWindow", canvas, false);
            // The random pet window's name and money labels are children of that window, so they
            // show only with it.
            s.textPetName = Label("PetName", s.rootWindowRandomPet.transform);
            s.textMoney = Label("Money", s.rootWindowRandomPet.transform);
            s.rootWindowRandomItem = Obj("RandomItemWindow", canvas, false);
            s.textItemName = Label("RandomItemName", s.rootWindowRandomItem.transform);
            s.rootWindowRandomCard = Obj("RandomCardWindow", canvas, false);
            s.pointModelDeckCard = Obj("DeckModel", s.rootWindowRandomCard.transform).transform;
            s.rootWindowUnlockHero = Obj("UnlockHeroWindow", canvas, false);
            // inventory: the selected item or card, the equipped slots, sell and upgrade
            w = ui.rootItemAndCardShop.transform;
            // Unlike the windows above, the selected view, the unequip buttons and the equipped
            // slots hang under the inventory root, so they show and hide with it.
            s.rootWindowDisplaySelect = Obj("SelectedView", w, false);
            // groupDisplay sits inside rootWindowDisplaySelect, while groupDisplayCardInfo below
            // is a direct child of the inventory root. Hiding the selected view therefore hides
            // the item group but not the card group.
            s.groupDisplay = Obj("SelectedItem", s.rootWindowDisplaySelect.transform, false);
            s.textNameDisplayItemSelect = Label("SelectedName", s.groupDisplay.transform);
            s.textUpgradeDisplayItemSelect = Label("SelectedLevel", s.groupDisplay.transform);
            s.btnUpgradeDisplayItem = Obj("ButtonUpgradeItem", s.groupDisplay.transform);
            s.btnEquipment = Obj("ButtonEquip", s.groupDisplay.transform);
            s.btnUnEquipment = Obj("ButtonUnequip", s.groupDisplay.transform);
            s.btnSellItem = Obj("ButtonSell", s.groupDisplay.transform);
            s.groupDisplayCardInfo = Obj("SelectedCard", w, false);
            s.textNameDisplayCardSelect = Label("SelectedCardName", s.groupDisplayCardInfo.transform);
            s.btnEquipmentCard = Obj("ButtonEquipCard", s.groupDisplayCardInfo.transform);
            s.btnSellCard = Obj("ButtonSellCard", s.groupDisplayCardInfo.transform);
            s.btnUnEquipmentCard_1 = Obj("ButtonUnequipCard1", w, false);
            s.btnUnEquipmentCard_2 = Obj("ButtonUnequipCard2", w, false);
            // Three item slots, EquippedItem0 to EquippedItem2, and two card slots, EquippedCard0
            // and EquippedCard1. Reading index 3 of itemSlotPlayer or index 2 of cardSlotPlayer
            // would be out of range.
            s.itemSlotPlayer = Enumerable.Range(0, 3).Select(i => EquipSlot("EquippedItem" + i, w)).ToArray();
            s.cardSlotPlayer = Enumerable.Range(0, 2).Select(i => EquipSlot("EquippedCard" + i, w)).ToArray();
            s.rootWindowConfirmSellItem = Obj("SellItemWindow", canvas, false);
            s.textPriceSell = Label("SellPrice", s.rootWindowConfirmSellItem.transform);
            s.rootWindowConfirmSellCard = Obj("SellCardWindow", canvas, false);
            s.textPriceSellCard = Label("SellCardPrice", s.rootWindowConfirmSellCard.transform);
            // The assignment inside the parentheses stores the window in s and also yields it, so
            // w now points at the upgrade window for the labels and stamps that follow.
            w = (s.rootWindowUpgradeItem = Obj("UpgradeItemWindow", canvas, false)).transform;
            s.textLevelOld = Label("LevelNow", w); s.textLevelNew = Label("LevelNext", w);
            s.textAmountUpgrade = Label("UpgradeLevel", w);
            s.textAmountUpgrade.gameObject.AddComponent<Animator>();
            s.textPriceUpgradeGold = Label("UpgradeGold", w); s.textPriceUpgradeGem = Label("UpgradeGem", w);
            // Both stamps are made under the upgrade window, and each gets an Animator, as the
            // level labels did.
            s.stampSuccess = Obj("StampSuccess", w, false); s.stampSuccess.AddComponent<Animator>();
            s.stampFail = Obj("StampFail", w, false); s.stampFail.AddComponent<Animator>();
            // craft: random item build, cubic craft and the materials' sell window
            s.root_WindowCraftItem = Obj("CraftWindow", canvas, false);
            // The craft grid and its gold label are children of the craft window.
            s.gridWindowCraftItem = Grid("CraftSlots", s.root_WindowCraftItem);
            s.craft_GoldPrice = Label("CraftGold", s.root_WindowCraftItem.transform);
            // The four craft resources, Resource0 to Resource3, are separate blank ItemObjects
            // held in a list and not parented to the craft window.
            s.itemCraftList = Enumerable.Range(0, 4).Select(i => Engine.Blank("Resource" + i).GetComponent<ItemObject>()).ToList();
            s.root_WindowCubicItem = Obj("CubicWindow", canvas, false);
            s.gridWindowCubicItem = Grid("Materials", s.root_WindowCubicItem);
            s.cubicPriceText = Label("CubicPrice", s.root_WindowCubicItem.transform);
            // The cubic slot is an ItemObject added to a scene object rather than to a blank, and
            // its craftCubic mode is set to Build right after.
            s.itemObjCubic = Obj("CubicSlot", s.root_WindowCubicItem.transform).AddComponent<ItemObject>();   // opens the list of materials to craft
            s.itemObjCubic.craftCubic = ItemObject.CraftCubic.Build;
            s.itemObjCubic.nameText = Label("CubicSlotName", s.itemObjCubic.transform);
            // The material picker is nested in the cubic window, so it can be seen only while the
            // cubic window is.
            s.root_WindowCubicCollect = Obj("MaterialPicker", s.root_WindowCubicItem.transform, false);
            s.gridWindowCubicCollect = Grid("MaterialKinds", s.root_WindowCubicCollect);
            s.itemCubicCollectPref = ItemPrefab("MaterialKind");
            // The sell window is kept as its WindowSell component, and root_WindowCubicComfirm
            // receives that component, not its GameObject.
            var sell = Obj("MaterialSellWindow", canvas, false).AddComponent<WindowSell>();
            sell.textAmount = Label("SellAmount", sell.transform);
            sell.textPrice = Label("SellTotal", sell.transform);
            s.root_WindowCubicComfirm = sell;

            // windows that open and close with their own tweens (open [0], close [1])
            foreach (GameObject g in new[] { s.rootTresureShop, s.rootDeckShop, s.rootWindowCollectionItem, s.rootWindowCollectionCard, s.rootWindowCollectionPet })
            { g.AddComponent<UITweener>(); g.AddComponent<UITweener>(); }

            // the hero and pet models of the main menu, which a drag on ViewHero turns
            ui.pointDisplayHero = Obj("HeroDisplay", canvas).transform;
            ui.pointDisplayPet = Obj("PetDisplay", canvas).transform;
            ui.viewHeroPet = Obj("ViewHero", canvas).AddComponent<ViewHero>();
            // ViewHero gets three Buttons, each on its own child object, and its fields point at
            // those Button components.
            ui.viewHeroPet.buttonHero = Obj("ButtonHero", ui.viewHeroPet.transform).AddComponent<Button>();
            ui.viewHeroPet.buttonPet = Obj("ButtonPet", ui.viewHeroPet.transform).AddComponent<Button>();
            ui.viewHeroPet.buttonDice = Obj("ButtonDice", ui.viewHeroPet.transform).AddComponent<Button>();

            // the views' arrays as long as the code reads them
            s.rankClass = Blanks(4, "RankClass"); s.starRank = Blanks(4, "StarRank"); s.rankGroupDisplay = Blanks(4, "RankGroup");
            s.bgRankItem = Blanks(4, "BgRank"); s.rankBGUpgradeItem = Blanks(4, "RankBg");
            s.starItem = Blanks(5, "StarItem"); s.starPet = Blanks(5, "StarPet"); s.startUnlockHero = Blanks(5, "StarHero");
            // The array lengths bound what may be read: starItem has indices 0 to 4, and levelSlot
            // and objLevelItem have 0 to 10. An index past those would throw.
            s.levelSlot = Blanks(11, "LevelSlot"); s.objLevelItem = Blanks(11, "LevelItem");
            // The three glow images are blank Images made straight from Engine.Blank and left
            // unparented, like the craft resources.
            s.glowObjectUpgrade = Enumerable.Range(0, 3).Select(i => Engine.Blank("Glow" + i).GetComponent<Image>()).ToArray();
        }

        /// <summary>
        /// Builds one equipped slot: an ItemObject on a new object under parent, plus a "Locked"
        /// child. The unlock-level label goes inside that lock child, so showing or hiding the lock
        /// carries the label with it.
        /// </summary>
        static UIShop.ItemSlotPlayer EquipSlot(string name, Transform parent)
        {
            GameObject g = Obj(name, parent);
            // The initializer sets both fields first, because textLockLevel is created under
            // rootLockItemSlot's transform.
            var slot = new UIShop.ItemSlotPlayer { rootItemObject = g.AddComponent<ItemObject>(), rootLockItemSlot = Obj("Locked", g.transform, false) };
            slot.rootItemObject.nameText = Label("EquippedName", g.transform);
            slot.textLockLevel = Label("UnlockLevel", slot.rootLockItemSlot.transform);
            // Five rank entries, matching the five rankObjectSlot parts that ItemPrefab gives its
            // templates.
            slot.rootItemObject.rankObjectSlot = Blanks(5, "Rank");
            return slot;
        }
    }
}
