/*
 * Runs the shop, inventory and purchase screens. Public button handlers first pass a shared
 * debounce check or a request-idle check, then start a coroutine. The coroutine packs paired field
 * names and values into a CallWWWManager.DataOption and posts them under a named action. The named
 * callback splits the server's delimited text reply and updates data lists, tiles and dialogs.
 * Catalog parsers turn '|'-separated records, each a JSON head plus '/'-separated status fields,
 * into ItemData entries and spawn or reuse ItemObject tiles. Fields such as itemChoose,
 * typeBuyItem and tokenPurchase carry context from a request to its reply. Inventory parsing needs
 * the catalog lists and the equip-slot arrays from Callback_GetDataPlayer loaded first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using Prime31;

/// <summary>
/// MonoBehaviour that owns the shop's data lists and spawned tiles. It is reached from other
/// scripts through the static instance that Awake sets.
/// </summary>
public class ShopManager : MonoBehaviour
{
    // Public
    public UIShop uiShop;
    /// <summary>
    /// Unique IDs of the items in the player's three equip slots. Callback_GetDataPlayer replaces
    /// this with a new three-element array. Callback_GetInventoryItem compares every item against
    /// all three entries. ClearAllDataShop uses its length to decide how many player slots to
    /// blank.
    /// </summary>
    public string[] uniqueItemInSlotEquip;
    /// <summary>
    /// Unique IDs of the two equipped cards, rebuilt by Callback_GetDataPlayer. An empty entry
    /// hides the matching unequip button. Card inventory parsing reads both entries, so the array
    /// needs two elements before that runs.
    /// </summary>
    public string[] uniqueCardInSlotEquip;
    /// <summary>
    /// Server token from the last pending purchase reply, stored by Callback_Purchase or
    /// Callback_BuyGem. WaitPurchase and WaitBuyGem send it back. A null value is sent as an empty
    /// string.
    /// </summary>
    public string tokenPurchase;
    /// <summary>
    /// Store key taken from keyStoreAndroid of the product named in the last pending reply. It is
    /// set this way on every platform.
    /// </summary>
    public string puchaseBundleIAP;
    
    // Private
    public static ShopManager instance;
    /// <summary>
    /// Category name picked by WaitBuyItem from the item ID's first letter. Callback_BuyItem reads
    /// it back to choose what to refresh. A newer buy overwrites it before an older reply is
    /// handled.
    /// </summary>
    string typeBuyItem;

    /// <summary>
    /// ID sent by the last WaitBuyItem call. Callback_BuyItem uses it only for the purchase log
    /// entry.
    /// </summary>
    [HideInInspector] public string buyItemID;
    /// <summary>
    /// Item ID of the last random-upgrade, egg or deck request. Callback_UpgradeItemRandom,
    /// Callback_BuyEgg and Callback_BuyDeck read it to write logs and look up prices.
    /// </summary>
    public string itemChoose;
    /// <summary>
    /// Product ID taken from the fourth ':' field of a pending purchase reply.
    /// </summary>
    public string purchasePickupID;
    /// <summary>
    /// Catalog record looked up from purchasePickupID. Its keyStoreAndroid is the key handed to the
    /// store purchase call.
    /// </summary>
    public DataObject purchaseObjPickup;

    /// <summary>
    /// Registers this component as the shared instance. Anything calling ShopManager.instance
    /// before this Awake has run sees null or an older component.
    /// </summary>
    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// One shop or inventory entry. The same shape holds catalog entries, keyed by itemID, and
    /// owned copies, keyed by uniqueID. Each parser fills only the fields it has, so unset numbers
    /// stay 0 and unset strings stay null.
    /// </summary>
    [System.Serializable]
    public class ItemData
    {
        public string itemID;
        /// <summary>
        /// ID of one owned copy, taken from the record's UniqueSlot field. It stays unset on
        /// catalog entries, which is how SelectInventoryItem and the equip-slot checks tell copies
        /// apart.
        /// </summary>
        public string uniqueID;
        public string itemName;
        /// <summary>
        /// The code here recognises C, R, E and U. These select rank background or marker indexes 0
        /// to 3, and any other value leaves them all hidden.
        /// </summary>
        public string rank;
        /// <summary>
        /// Filled only by ManageDataItemEgg. A value of "Gem" turns on the tile's text note there.
        /// </summary>
        public string typePrice;

        /// <summary>
        /// Upgrade level, read from '/' field 4 of a catalog record or from the Upgrade key of an
        /// inventory record. It stays 0 when the field is empty.
        /// </summary>
        public int level;
        public int priceGold;
        public int priceGem;
        /// <summary>
        /// Gold cost of the next upgrade. Catalog parsers truncate a decimal field, so "150.7"
        /// becomes 150; inventory parsing reads an integer from '/' field 2.
        /// </summary>
        public int priceUpgradeGold;
        public int priceUpgradeGem;
        /// <summary>
        /// Price text shown on gold, gem and meat tiles. Gem entries take realPrice, while gold and
        /// meat entries take the record's gemPrice string.
        /// </summary>
        public string priceRealMoney;

        /// <summary>
        /// Pack amount copied from the catalog record for gold, gem and meat entries.
        /// </summary>
        public int valueNormal;
        /// <summary>
        /// Bonus amount for gold, gem and meat entries. A non-zero value makes the tile show a "+N"
        /// badge.
        /// </summary>
        public int valueSpacial;

        /// <summary>
        /// Base stats copied from the catalog. AddDataToWindowUpgrade scales each one by the level
        /// bonus before drawing bars and labels.
        /// </summary>
        public float statGold;
        public float statScore;
        public float statExp;
        public float statControl;
        public float statLuck;

        /// <summary>
        /// True when status field 2 reads "Exist". It defaults to false when the field holds any
        /// other text.
        /// </summary>
        public bool isExist;
        /// <summary>
        /// True unless status field 1 reads "Pass". Its default is true, so an unknown value counts
        /// as locked.
        /// </summary>
        public bool isLock;

        public string passiveNote_1;
        public string passiveNote_2;
        public string passiveNote_3;

        public Sprite sprite;
        /// <summary>
        /// In-game sprite, loaded only for dice entries from the record's uiin key.
        /// </summary>
        public Sprite uiinGame;
        /// <summary>
        /// Bundle instance that is only assigned on a branch ManageDataItem skips while tempStatus
        /// is true.
        /// </summary>
        public GameObject model;

        /// <summary>
        /// Inventory slot number from '/' field 1 of an inventory record. It is passed to the
        /// tile's SetItemObject_TypeItem or SetItemObject_TypeCard call.
        /// </summary>
        public int slotItem;
    }

    /// <summary>
    /// One stack of craft material built by Callback_GetInventoryCraft. GetInventoryCraft finds
    /// stacks by itemID, and server actions address them by uniqueSlot.
    /// </summary>
    [System.Serializable]
    public class InventoryItem
    {
        public string itemID;
        public string type;
        public int level;
        public int upgrade;
        /// <summary>
        /// Number of units in this stack, parsed from the Amount key.
        /// </summary>
        public int amount;
        public string uniqueSlot;
    }

    /// <summary>
    /// Catalog entries per category. ManageDataItem, ManageDataItemShop2 and the egg, treasure and
    /// deck parsers append or replace entries here. ClearAllDataShop empties all these lists except
    /// craftInventoryData.
    /// </summary>
    public List<ItemData> diceDataList = new List<ItemData>();
    public List<ItemData> heroDataList = new List<ItemData>();
    public List<ItemData> petDataList = new List<ItemData>();
    public List<ItemData> eggDataList = new List<ItemData>();
    public List<ItemData> itemDataList = new List<ItemData>();
    public List<ItemData> cardDataList = new List<ItemData>();
    public List<ItemData> tresureDataList = new List<ItemData>();
    public List<ItemData> deckDataList = new List<ItemData>();
    public List<ItemData> goldDataList = new List<ItemData>();
    public List<ItemData> gemDataList = new List<ItemData>();
    public List<ItemData> meatDataList = new List<ItemData>();
    /// <summary>
    /// Owned items, appended in reply order by Callback_GetInventoryItem. The slot-number lookup
    /// treats list position as the slot.
    /// </summary>
    public List<ItemData> itemInventoryData = new List<ItemData>();
    /// <summary>
    /// Owned cards, appended by Callback_GetInventoryCard. Only cards found in cardDataList are
    /// added.
    /// </summary>
    public List<ItemData> cardInventoryData = new List<ItemData>();
    /// <summary>
    /// Craft stacks, which Callback_GetInventoryCraft clears and refills whenever a reply carries
    /// data.
    /// </summary>
    public List<InventoryItem> craftInventoryData = new List<InventoryItem>();
    /// <summary>
    /// Spawned tiles per category. ManageDataItem and ManageDataItemShop2 search the hero, pet,
    /// dice, gold, gem and meat lists by ItemObject.itemID to update a tile in place instead of
    /// spawning a duplicate. The egg, treasure and deck parsers only append.
    /// </summary>
    List<GameObject> diceObjectList = new List<GameObject>();
    List<GameObject> heroObjectList = new List<GameObject>();
    List<GameObject> petObjectList = new List<GameObject>();
    List<GameObject> eggObjectList = new List<GameObject>();
    List<GameObject> tresureObjectList = new List<GameObject>();
    List<GameObject> deckObjectList = new List<GameObject>();
    List<GameObject> goldObjectList = new List<GameObject>();
    List<GameObject> gemObjectList = new List<GameObject>();
    List<GameObject> meatObjectList = new List<GameObject>();

    /// <summary>
    /// Empty item slot tiles in the shop grid. Callback_GetDataPlayer creates them once, and
    /// Callback_GetInventoryItem fills them by record index.
    /// </summary>
    [HideInInspector] public List<GameObject> itemInventorySlotObject = new List<GameObject>();
    /// <summary>
    /// Mirror of the item slots in the craft window grid. It is created with the same count and
    /// filled with the same indexes.
    /// </summary>
    public List<GameObject> itemInventoryCraftObject = new List<GameObject>();
    /// <summary>
    /// Tiles for craft stacks in the cube window. Callback_GetInventoryCraft destroys and rebuilds
    /// them on each reply that carries data.
    /// </summary>
    public List<GameObject> itemInventoryCubicObject = new List<GameObject>();
    /// <summary>
    /// Card slot tiles, created once by Callback_GetDataPlayer from InventoryCardSlot and filled by
    /// Callback_GetInventoryCard.
    /// </summary>
    [HideInInspector] public List<GameObject> cardInventorySlotObject = new List<GameObject>();

    /// <summary>
    /// Collection tiles spawned by Callback_GetDataItem and Callback_GetDataCard. These lists are
    /// private and are emptied only by ClearAllDataShop.
    /// </summary>
    List<GameObject> itemCollectionObjectList = new List<GameObject>();
    List<GameObject> cardCollectionObjectList = new List<GameObject>();

    /// <summary>
    /// Linear search of diceDataList by catalog ID. It returns the first match, or null when dice
    /// data hasn't been loaded or the ID is absent.
    /// </summary>
    public ItemData SelectDice(string id)
    {
        for (int i = 0; i < diceDataList.Count; i++)
        {
            if (id == diceDataList[i].itemID)
            {
                return diceDataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Same first-match search over heroDataList. It returns null until hero data is loaded.
    /// </summary>
    public ItemData SelectHero(string id)
    {
        for (int i = 0; i < heroDataList.Count; i++)
        {
            if (id == heroDataList[i].itemID)
            {
                return heroDataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Searches petDataList. Pets whose status is NonExist are still in the list even without a
    /// tile, so they are found here too.
    /// </summary>
    public ItemData SelectPet(string id)
    {
        for (int i = 0; i < petDataList.Count; i++)
        {
            if (id == petDataList[i].itemID)
            {
                return petDataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Searches the eggs added by ManageDataItemEgg. Every call of that parser appends, so after
    /// repeated loads the earliest copy of an ID is returned.
    /// </summary>
    public ItemData SelectEgg(string id)
    {
        for (int i = 0; i < eggDataList.Count; i++)
        {
            if (id == eggDataList[i].itemID)
            {
                return eggDataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Used by Callback_GetInventoryItem to copy catalog fields into each owned item. It returns
    /// null until Callback_GetDataItem has filled itemDataList.
    /// </summary>
    public ItemData SelectItem(string id)
    {
        for (int i = 0; i < itemDataList.Count; i++)
        {
            if (id == itemDataList[i].itemID)
            {
                return itemDataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Used by Callback_GetInventoryCard. It returns null until Callback_GetDataCard has filled
    /// cardDataList.
    /// </summary>
    public ItemData SelectCard(string id)
    {
        for (int i = 0; i < cardDataList.Count; i++)
        {
            if (id == cardDataList[i].itemID)
            {
                return cardDataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// List.Find returns the first stack whose itemID matches, or null when none does. Stacks of
    /// the same item after the first are never returned.
    /// </summary>
    public InventoryItem GetInventoryCraft(string id)
    {
        return craftInventoryData.Find(o => o.itemID == id);
    }

    /// <summary>
    /// Returns the element at position slot by walking the indexes. A negative slot, or one at or
    /// past Count, gives null instead of throwing. Example: with three entries, slot 2 returns the
    /// third entry and slot 3 returns null.
    /// </summary>
    public ItemData SelectInventoryItem(int slot)
    {
        for (int i = 0; i < itemInventoryData.Count; i++)
        {
            if (slot == i)
            {
                return itemInventoryData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Finds an owned item by its server unique ID. AddDataToWindowUpgrade uses this with
    /// uiShop.itemSelectUnique.
    /// </summary>
    public ItemData SelectInventoryItem(string uniqueID)
    {
        for (int i = 0; i < itemInventoryData.Count; i++)
        {
            if (uniqueID == itemInventoryData[i].uniqueID)
            {
                return itemInventoryData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Index lookup over cardInventoryData. An out-of-range slot gives null, as in the item
    /// version.
    /// </summary>
    public ItemData SelectInventoryCard(int slot)
    {
        for (int i = 0; i < cardInventoryData.Count; i++)
        {
            if (slot == i)
            {
                return cardInventoryData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Finds an owned card by unique ID, first match first.
    /// </summary>
    public ItemData SelectInventoryCard(string uniqueID)
    {
        for (int i = 0; i < cardInventoryData.Count; i++)
        {
            if (uniqueID == cardInventoryData[i].uniqueID)
            {
                return cardInventoryData[i];
            }
        }
        return null;
    }

    #region Function Button Shop

    /// <summary>
    /// Opens the main shop panel with its tween restarted. It then shows the promotion panel only
    /// when some entry in Data.Instance.purchaseList is still unbought.
    /// </summary>
    public void GetDataShop()
    {
        InfoManager.instance.uiInfo.rootShop.SetActive(true);
        // Enabling, resetting and playing forward the first UITweener restarts the opening
        // animation on every call, even after it has already played to the end.
        InfoManager.instance.uiInfo.rootShopAnim.GetComponents<UITweener>()[0].enabled = true;
        InfoManager.instance.uiInfo.rootShopAnim.GetComponents<UITweener>()[0].ResetToBeginning();
        InfoManager.instance.uiInfo.rootShopAnim.GetComponents<UITweener>()[0].PlayForward();

        // Starts true, so an empty purchase list still shows the promotion panel.
        bool hasPromotion = true;

        // The loop stops at the first unbought entry with hasPromotion true, and ends false only
        // when every entry is purchased. Example: flags [true, false, true] stop at index 1 with
        // true; [true, true] end with false.
        foreach (var data in Data.Instance.purchaseList)
        {
            if (data.isPurchased)
            {
                hasPromotion = false;
            }
            else
            {
                hasPromotion = true;
                break;
            }
        }

        if (hasPromotion)
        {
            uiShop.root_Purchase.SetActive(true);
            uiShop.root_Purchase_Anim.GetComponents<UITweener>()[0].enabled = true;
            uiShop.root_Purchase_Anim.GetComponents<UITweener>()[0].ResetToBeginning();
            uiShop.root_Purchase_Anim.GetComponents<UITweener>()[0].PlayForward();
        }
        else
        {
            uiShop.root_Purchase.SetActive(false);
        }
    }

    /// <summary>
    /// Loads the gold, gem and meat catalogs and opens the second shop panel, with animation on.
    /// </summary>
    public void GetDataShop2()
    {
        StartCoroutine(WaitGetDataShop2(true));
    }

    /// <summary>
    /// Plays the touch sound and sets typeStat to "ShopItem" before the stat request. It then sends
    /// GetStatServer with InfoManager.Callback_GetStatServer as the handler.
    /// </summary>
    public void GetDataItemInventory()
    {
        SoundController.myInstant.playSUI("Touch_Sound02");
        InfoManager.instance.typeStat = "ShopItem";
        CallWWWManager.Instance.CallWWW("GetStatServer", InfoManager.instance.Callback_GetStatServer, null, false, string.Empty);
    }

    /// <summary>
    /// Gated on CallWWWManager.isDone rather than the shared button timer, so a press while any
    /// request is still running is dropped.
    /// </summary>
    public void DestroyCraftItem(string itemID, int amount)
    {
        if (CallWWWManager.Instance.isDone)
        {
            StartCoroutine(WaitDestroyCraft(itemID, amount));
        }
    }

    /// <summary>
    /// Needs an idle CallWWWManager and a non-empty uiShop.itemSelectCubic; otherwise nothing is
    /// sent.
    /// </summary>
    public void CraftItemCubic()
    {
        if (CallWWWManager.Instance.isDone)
        {
            if (uiShop.itemSelectCubic != string.Empty)
            {
                StartCoroutine(WaitCraftItemCubic(uiShop.itemSelectCubic));
            }
        }
    }

    /// <summary>
    /// Updates tile buttons locally before the server answers, then sends the equip request. Only
    /// codes H, P and D touch tiles; other codes just log and send. No debounce applies here.
    /// </summary>
    public void EquipmentItem(string typeID, string itemID, int slotCard = 0)
    {
        // The first character picks the category, so typeID needs at least one character.
        string TypeCode = typeID.Substring(0, 1);

        // Record log
        AddPlayerLog.Instance.AddLogPlayerSelectItem(InfoManager.instance.myPlayer.userID, typeID);

        // In the category's tile list, any tile showing its selection marker goes back to its Use
        // button, then each tile whose itemID matches gets the marker. The marker therefore moves
        // to the chosen tile, and a tile that is already chosen keeps it.
        if (TypeCode == "H")
        {
            for (int i = 0; i < heroObjectList.Count; i++)
            {
                if (heroObjectList[i] != null)
                {
                    ItemObject TempItemObject = heroObjectList[i].GetComponent<ItemObject>();

                    if (TempItemObject.btnSelection.activeSelf == true)
                    {
                        TempItemObject.btnUse.SetActive(true);
                        TempItemObject.btnSelection.SetActive(false);
                    }

                    if (TempItemObject.itemID == itemID)
                    {
                        TempItemObject.btnUse.SetActive(false);
                        TempItemObject.btnSelection.SetActive(true);
                    }
                }
            }
        }
        else if (TypeCode == "P")
        {
            for (int i = 0; i < petObjectList.Count; i++)
            {
                if (petObjectList[i] != null)
                {
                    ItemObject TempItemObject = petObjectList[i].GetComponent<ItemObject>();

                    if (TempItemObject.btnSelection.activeSelf == true)
                    {
                        TempItemObject.btnUse.SetActive(true);
                        TempItemObject.btnSelection.SetActive(false);
                    }

                    if (TempItemObject.itemID == itemID)
                    {
                        TempItemObject.btnUse.SetActive(false);
                        TempItemObject.btnSelection.SetActive(true);
                    }
                }
            }
        }
        else if (TypeCode == "D")
        {
            for (int i = 0; i < diceObjectList.Count; i++)
            {
                if (diceObjectList[i] != null)
                {
                    ItemObject TempItemObject = diceObjectList[i].GetComponent<ItemObject>();

                    if (TempItemObject.btnSelection.activeSelf == true)
                    {
                        TempItemObject.btnUse.SetActive(true);
                        TempItemObject.btnSelection.SetActive(false);
                    }

                    if (TempItemObject.itemID == itemID)
                    {
                        TempItemObject.btnUse.SetActive(false);
                        TempItemObject.btnSelection.SetActive(true);
                    }
                }
            }
        }

        // The request is started whether or not any tile matched.
        StartCoroutine(WaitEquipmentItem(typeID, itemID, slotCard));
    }

    /// <summary>
    /// Sends the unequip request straight away, with no debounce or idle check.
    /// </summary>
    public void UnequipmentItem(string typeID, string itemID, int slotCard = 0)
    {
        StartCoroutine(WaitUnequipmentItem(typeID, itemID, slotCard));
    }

    /// <summary>
    /// Starts the plain upgrade request for a hero, pet, dice or card ID. There is no debounce or
    /// idle check.
    /// </summary>
    public void UpgradeItem(string itemID)
    {
        StartCoroutine(WaitUpgradeItem(itemID));
    }

    /// <summary>
    /// Starts the item upgrade that the server may grant or refuse, addressed by the copy's unique
    /// slot and the chosen price type.
    /// </summary>
    public void UpgradeItemRandom(string itemID, string itemSlotUnique, string typePrice)
    {
        StartCoroutine(WaitUpgradeItemRandom(itemID, itemSlotUnique, typePrice));
    }

    /// <summary>
    /// Buys a hero, pet, dice or card by catalog ID once the shared button timer allows it.
    /// </summary>
    public void BuyItem(string itemID)
    {
        // The press is ignored while less than deleyButton seconds have passed since the last
        // accepted press. Example: with deleyButton 0.5 and a last press at 10.0, a press at 10.3
        // returns here; a press at 10.6 goes through and stores 10.6.
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }
        StartCoroutine(WaitBuyItem(itemID));
        // The timestamp is stored only when a request actually starts, so ignored presses don't
        // stretch the window. The same timer is shared by every buy, sell, build and purchase
        // handler here, so one accepted press blocks all of them for deleyButton seconds.
        InfoManager.instance.currentTimeButton = Time.time;
    }

    /// <summary>
    /// Opens an egg once the shared timer allows it. Callback_BuyEgg handles the random result.
    /// </summary>
    public void BuyEgg(string itemID)
    {
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }
        StartCoroutine(WaitBuyEgg(itemID));
        InfoManager.instance.currentTimeButton = Time.time;
    }

    /// <summary>
    /// Buys a treasure with the same debounce. Both price buttons are hidden before the request
    /// starts.
    /// </summary>
    public void BuyTrsure(string itemID)
    {
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }

        uiShop.btnBuyGem.SetActive(false);
        uiShop.btnBuyGold.SetActive(false);
        StartCoroutine(WaitBuyTresure(itemID));
        InfoManager.instance.currentTimeButton = Time.time;
    }

    /// <summary>
    /// Buys a deck, hiding both price buttons first, as BuyTrsure does.
    /// </summary>
    public void BuyDeck(string itemID)
    {
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }

        uiShop.btnBuyGem.SetActive(false);
        uiShop.btnBuyGold.SetActive(false);
        StartCoroutine(WaitBuyDeck(itemID));
        InfoManager.instance.currentTimeButton = Time.time;
    }

    /// <summary>
    /// Buys a gold pack by catalog ID with the shared debounce.
    /// </summary>
    public void BuyGold(string itemID)
    {
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }
        StartCoroutine(WaitBuyGold(itemID));
        InfoManager.instance.currentTimeButton = Time.time;
    }

    /// <summary>
    /// Buys a meat pack by catalog ID with the shared debounce.
    /// </summary>
    public void BuyMeat(string itemID)
    {
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }
        StartCoroutine(WaitBuyMeat(itemID));
        InfoManager.instance.currentTimeButton = Time.time;
    }

    /// <summary>
    /// Sends a gem pack purchase step, with the store receipt, transaction and status strings
    /// passed through unchanged.
    /// </summary>
    public void BuyGem(string itemID,string receipt, string transaction, string status)
    {
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }
        StartCoroutine(WaitBuyGem(itemID, receipt, transaction, status));
        InfoManager.instance.currentTimeButton = Time.time;
    }

    /// <summary>
    /// Shows the loading screen here, because WaitBuildItem doesn't. Callback_BuildItem hides it
    /// again when a reply arrives without an error.
    /// </summary>
    public void CraftBuildItem(string uniqueSlot)
    {
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }
        InfoManager.instance.uiInfo.ActiveLoadingScreen(false, false);
        StartCoroutine(WaitBuildItem(uniqueSlot));
        InfoManager.instance.currentTimeButton = Time.time;
    }

    /// <summary>
    /// Sends one step of a promotion purchase. Callback_Purchase decides from the reply whether to
    /// start the store purchase or refresh.
    /// </summary>
    public void Purchase(string purchaseID, string receipt, string transaction, string status)
    {
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }
        InfoManager.instance.uiInfo.ActiveLoadingScreen(false, false);
        StartCoroutine(WaitPurchase(purchaseID, receipt, transaction, status));
        InfoManager.instance.currentTimeButton = Time.time;
    }

    /// <summary>
    /// Sells one owned item, addressed by its unique slot ID.
    /// </summary>
    public void SellItem(string uniqueID)
    {
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }

        StartCoroutine(WaitSellItem(uniqueID));
        InfoManager.instance.currentTimeButton = Time.time;
    }

    /// <summary>
    /// Sells one owned card, addressed by its unique slot ID.
    /// </summary>
    public void SellCard(string uniqueID)
    {
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }

        StartCoroutine(WaitSellCard(uniqueID));
        InfoManager.instance.currentTimeButton = Time.time;
    }

    #endregion

    /// <summary>
    /// Empties the catalog and inventory data lists and destroys every tile listed here, so the
    /// next load starts from nothing. craftInventoryData and the cube tiles are left alone, because
    /// Callback_GetInventoryCraft clears them itself.
    /// </summary>
    public void ClearAllDataShop()
    {
        // Clear data list
        diceDataList.Clear();
        heroDataList.Clear();
        petDataList.Clear();
        eggDataList.Clear();
        itemDataList.Clear();
        itemInventoryData.Clear();
        tresureDataList.Clear();
        cardDataList.Clear();
        cardInventoryData.Clear();
        deckDataList.Clear();
        goldDataList.Clear();
        gemDataList.Clear();
        meatDataList.Clear();

        // Hides the item and card info panels, since their selection may refer to entries that
        // were just cleared.
        uiShop.groupDisplay.SetActive(false);
        uiShop.groupDisplayCardInfo.SetActive(false);

        // Destroy all object
        DestroyGameObjectList(diceObjectList);
        DestroyGameObjectList(heroObjectList);
        DestroyGameObjectList(petObjectList);
        DestroyGameObjectList(eggObjectList);
        DestroyGameObjectList(itemInventorySlotObject);
        DestroyGameObjectList(itemInventoryCraftObject);
        DestroyGameObjectList(tresureObjectList);
        DestroyGameObjectList(itemCollectionObjectList);
        DestroyGameObjectList(cardCollectionObjectList);
        DestroyGameObjectList(cardInventorySlotObject);
        DestroyGameObjectList(deckObjectList);
        DestroyGameObjectList(goldObjectList);
        DestroyGameObjectList(gemObjectList);
        DestroyGameObjectList(meatObjectList);

        // Clear Shop Of Player
        for (int i = 0; i < uniqueItemInSlotEquip.Length; i++)
        {
            uiShop.itemSlotPlayer[i].rootItemObject.itemID = string.Empty;
            uiShop.itemSlotPlayer[i].rootItemObject.imgItem.sprite = null;
            uiShop.itemSlotPlayer[i].rootItemObject.levelText.text = string.Empty;
            uiShop.itemSlotPlayer[i].rootItemObject.uniqueSlot = string.Empty;
        }

        // Blanks the player card slots in the same way, bounded by uniqueCardInSlotEquip's length.
        for (int i = 0; i < uniqueCardInSlotEquip.Length; i++)
        {
            uiShop.cardSlotPlayer[i].rootItemObject.itemID = string.Empty;
            uiShop.cardSlotPlayer[i].rootItemObject.imgItem.sprite = null;
            uiShop.cardSlotPlayer[i].rootItemObject.levelText.text = string.Empty;
            uiShop.cardSlotPlayer[i].rootItemObject.uniqueSlot = string.Empty;
        }
    }

    /// <summary>
    /// Unity's Destroy removes each object at the end of the frame, while Clear drops the
    /// references at once. The list therefore reads empty straight after this call, even though the
    /// objects still exist until the frame ends.
    /// </summary>
    public void DestroyGameObjectList(List<GameObject> objectList)
    {
        for (int i = 0; i < objectList.Count; i++)
        {
            Destroy(objectList[i]);
        }

        objectList.Clear();
    }

    #region System
    // 1- GET DATA

    /// <summary>
    /// Get all data shop.
    /// </summary>
    public IEnumerator WaitGetDataShop(bool useAnimation)
    {
        // Each yield waits for the previous request coroutine to finish. The four catalog requests
        // therefore run one at a time in hero, egg, pet, dice order, and the loading screen stays
        // up until all of them are done.
        InfoManager.instance.uiInfo.ActiveLoadingScreen(false, false);

        // Call CallBack after get shop
        yield return StartCoroutine(WaitGetData("HeroData", Callback_GetDataHero));
        yield return StartCoroutine(WaitGetData("EggData", Callback_GetDataEgg));
        yield return StartCoroutine(WaitGetData("PetData", Callback_GetDataPet));
        yield return StartCoroutine(WaitGetData("DiceData", Callback_GetDataDice));

        // The panel is opened after the data is in, so its tween plays over filled grids.
        if (useAnimation)
        {
            InfoManager.instance.uiInfo.rootShop.SetActive(true);
            InfoManager.instance.uiInfo.rootShopAnim.GetComponents<UITweener>()[0].enabled = true;
            InfoManager.instance.uiInfo.rootShopAnim.GetComponents<UITweener>()[0].ResetToBeginning();
            InfoManager.instance.uiInfo.rootShopAnim.GetComponents<UITweener>()[0].PlayForward();
        }

        InfoManager.instance.uiInfo.DeactiveLoadingScreen();

        yield return null;
    }

    /// <summary>
    /// Same sequence for the second shop: gold, then gem, then meat, one request at a time, then
    /// the optional panel animation.
    /// </summary>
    public IEnumerator WaitGetDataShop2(bool useAnimation)
    {
        InfoManager.instance.uiInfo.ActiveLoadingScreen(false, false);

        // Call CallBack after get shop
        yield return StartCoroutine(WaitGetData("GoldData", Callback_GetDataGold));
        yield return StartCoroutine(WaitGetData("GemData", Callback_GetDataGem));
        yield return StartCoroutine(WaitGetData("MeatData", Callback_GetDataMeat));

        if (useAnimation)
        {
            InfoManager.instance.uiInfo.rootShop2.SetActive(true);
            InfoManager.instance.uiInfo.rootShop2Anim.GetComponents<UITweener>()[0].enabled = true;
            InfoManager.instance.uiInfo.rootShop2Anim.GetComponents<UITweener>()[0].ResetToBeginning();
            InfoManager.instance.uiInfo.rootShop2Anim.GetComponents<UITweener>()[0].PlayForward();
        }

        InfoManager.instance.uiInfo.DeactiveLoadingScreen();

        yield return null;
    }

    /// <summary>
    /// Reloads only hero data behind the loading screen. Existing hero tiles are updated in place
    /// by ManageDataItem.
    /// </summary>
    public IEnumerator WaitGetDataSop_Hero()
    {
        InfoManager.instance.uiInfo.ActiveLoadingScreen(false, false);
        yield return StartCoroutine(WaitGetData("HeroData", Callback_GetDataHero));
        InfoManager.instance.uiInfo.DeactiveLoadingScreen();
    }

    /// <summary>
    /// Reloads only pet data. As with heroes, existing tiles are reused when their IDs match.
    /// </summary>
    public IEnumerator WaitGetDataSop_Pet()
    {
        InfoManager.instance.uiInfo.ActiveLoadingScreen(false, false);
        yield return StartCoroutine(WaitGetData("PetData", Callback_GetDataPet));
        InfoManager.instance.uiInfo.DeactiveLoadingScreen();
    }

    /// <summary>
    /// Reloads only dice data behind the loading screen.
    /// </summary>
    public IEnumerator WaitGetData_Dice()
    {
        InfoManager.instance.uiInfo.ActiveLoadingScreen(false, false);
        yield return StartCoroutine(WaitGetData("DiceData", Callback_GetDataDice));
        InfoManager.instance.uiInfo.DeactiveLoadingScreen();
    }

    /// <summary>
    /// Get inventory shop.
    /// </summary>
    public IEnumerator WaitGetDataInventoryItemAndCard(bool useAnimation)
    {
        // Sends no request. It only opens the item-and-card panel with its animation when
        // useAnimation is true, then yields once.
        if (useAnimation)
        {
            InfoManager.instance.uiInfo.rootItemAndCardShop.SetActive(true);
            InfoManager.instance.uiInfo.rootItemAndCardShopAnim.GetComponents<UITweener>()[0].enabled = true;
            InfoManager.instance.uiInfo.rootItemAndCardShopAnim.GetComponents<UITweener>()[0].ResetToBeginning();
            InfoManager.instance.uiInfo.rootItemAndCardShopAnim.GetComponents<UITweener>()[0].PlayForward();
        }

        yield return null;
    }

    /// <summary>
    /// Get inventory shop.
    /// </summary>
    public IEnumerator WaitGetDataCraftItem(bool useAnimation)
    {
        // Sends no request either. It only opens the craft window through the shared instance when
        // useAnimation is true.
        if (useAnimation)
        {
            instance.uiShop.root_WindowCraftItem.SetActive(true);
            instance.uiShop.root_WindowCraftItem_Anim.GetComponents<UITweener>()[0].enabled = true;
            instance.uiShop.root_WindowCraftItem_Anim.GetComponents<UITweener>()[0].ResetToBeginning();
            instance.uiShop.root_WindowCraftItem_Anim.GetComponents<UITweener>()[0].PlayForward();
        }

        yield return null;
    }

    /// <summary>
    /// Fills the upgrade window for the owned item whose uniqueID is uiShop.itemSelectUnique. With
    /// no match it returns at once and leaves the window as it was.
    /// </summary>
    public void AddDataToWindowUpgrade()
    {
        ItemData data = SelectInventoryItem(uiShop.itemSelectUnique);

        if (data == null)
        {
            return;
        }

        //  Set Image
        uiShop.imgItemUpgrade.sprite = data.sprite;

        // Both bonuses default to 0, so a level outside the table shows base stats.
        float percentLevel = 0;
        float percentNextLevel = 0;

        // Level L uses table row L-1 for the current bonus and row L for the next one, and the
        // next row is read only below level 11. Example: level 3 reads rows 2 and 3; level 11
        // reads row 10 and keeps the next bonus at 0. Levels past the table's length keep both at
        // 0.
        if (data.level - 1 < 11)
        {
            if (data.level - 1 < Data.Instance.itemLevelList.Count)
            {
                percentLevel = Data.Instance.itemLevelList[data.level - 1].percent;

                if (data.level < 11)
                {
                    percentNextLevel = Data.Instance.itemLevelList[data.level].percent;
                }
            }
        }

        // Background 0 is switched on first and no branch switches it off. The background matching
        // the rank is switched on as well.
        uiShop.rankBGUpgradeItem[0].SetActive(true);
        uiShop.rankBGUpgradeItem[1].SetActive(false);
        uiShop.rankBGUpgradeItem[2].SetActive(false);
        uiShop.rankBGUpgradeItem[3].SetActive(false);

        if (data.rank == "C")
        {
            uiShop.rankBGUpgradeItem[0].SetActive(true);
        }
        if (data.rank == "R")
        {
            uiShop.rankBGUpgradeItem[1].SetActive(true);
        }
        if (data.rank == "E")
        {
            uiShop.rankBGUpgradeItem[2].SetActive(true);
        }
        if (data.rank == "U")
        {
            uiShop.rankBGUpgradeItem[3].SetActive(true);
        }

        // Graph Upgrade
        uiShop.statSliderGoldOld.fillAmount = (data.statGold + data.statGold * percentLevel) / 50f;
        uiShop.statSliderScoreOld.fillAmount = (data.statScore + data.statScore * percentLevel) / 50f;
        uiShop.statSliderExpOld.fillAmount = (data.statExp + data.statExp * percentLevel) / 50f;
        uiShop.statSliderControlOld.fillAmount = (data.statControl + data.statControl * percentLevel) / 50f;
        uiShop.statSliderLuckOld.fillAmount = (data.statLuck + data.statLuck * percentLevel) / 50f;


        // A second set of current-level bars receives exactly the same values.
        uiShop.statSliderGoldOld2.fillAmount = (data.statGold + data.statGold * percentLevel) / 50f;
        uiShop.statSliderScoreOld2.fillAmount = (data.statScore + data.statScore * percentLevel) / 50f;
        uiShop.statSliderExpOld2.fillAmount = (data.statExp + data.statExp * percentLevel) / 50f;
        uiShop.statSliderControlOld2.fillAmount = (data.statControl + data.statControl * percentLevel) / 50f;
        uiShop.statSliderLuckOld2.fillAmount = (data.statLuck + data.statLuck * percentLevel) / 50f;

        // Next-level bars use the next row's bonus. At level 11 that bonus is 0, so these bars
        // show base stats.
        uiShop.statSliderGoldUpgrade.fillAmount = (data.statGold + data.statGold * percentNextLevel) / 50f;
        uiShop.statSliderScoreUpgrade.fillAmount = (data.statScore + data.statScore * percentNextLevel) / 50f;
        uiShop.statSliderExpUpgrade.fillAmount = (data.statExp + data.statExp * percentNextLevel) / 50f;
        uiShop.statSliderControlUpgrade.fillAmount = (data.statControl + data.statControl * percentNextLevel) / 50f;
        uiShop.statSliderLuckUpgrade.fillAmount = (data.statLuck + data.statLuck * percentNextLevel) / 50f;

        // Labels use the "0.0" format. Example: 12 becomes "12.0", and 7.25 becomes "7.3" after
        // rounding.
        uiShop.textStatGoldOldUpgrade.text = (data.statGold + data.statGold * percentLevel).ToString("0.0");
        uiShop.textStatScoreOldUpgrade.text = (data.statScore + data.statScore * percentLevel).ToString("0.0");
        uiShop.textStatExpOldUpgrade.text = (data.statExp + data.statExp * percentLevel).ToString("0.0");
        uiShop.textStatControlOldUpgrade.text = (data.statControl + data.statControl * percentLevel).ToString("0.0");
        uiShop.textStatLuckOldUpgrade.text = (data.statLuck + data.statLuck * percentLevel).ToString("0.0");

        uiShop.textStatGoldNewUpgrade.text = (data.statGold + data.statGold * percentNextLevel).ToString("0.0");
        uiShop.textStatScoreNewUpgrade.text = (data.statScore + data.statScore * percentNextLevel).ToString("0.0");
        uiShop.textStatExpNewUpgrade.text = (data.statExp + data.statExp * percentNextLevel).ToString("0.0");
        uiShop.textStatControlNewUpgrade.text = (data.statControl + data.statControl * percentNextLevel).ToString("0.0");
        uiShop.textStatLuckNewUpgrade.text = (data.statLuck + data.statLuck * percentNextLevel).ToString("0.0");

        // All level pips are hidden first, so a lower level after a higher one leaves no stale
        // pips lit.
        for (int i = 0; i < uiShop.objLevelItem.Length; i++)
        {
            uiShop.objLevelItem[i].SetActive(false);
        }

        //  Set Level
        if (data.level < 11)
        {
            for (int i = 0; i < data.level; i++)
            {
                uiShop.objLevelItem[i].SetActive(true);
            }

            uiShop.textLevelOld.text = ("LV " + data.level);
            // At level 10 the next level would be 11, so the new label reads Max instead of a
            // number.
            if ((data.level + 1) != 11)
            {
                uiShop.textLevelNew.text = ("LV " + (data.level + 1));
            }
            else
            {
                uiShop.textLevelNew.text = ("Max");
                uiShop.rootUpgradeStat.SetActive(false);
            }

            uiShop.textAmountUpgrade.text = ("Lv " + data.level);
            uiShop.btnCallWindowConfirmUpgrade.SetActive(true);
            uiShop.btnUpgradeWindowMax.SetActive(false);
            uiShop.rootUpgradeStat.SetActive(true);
        }
        else
        {
            // Level 11 and above light eleven pips and hide the upgrade button. Only level 11
            // exactly shows Max in both labels; a higher level keeps a numeric current label.
            for (int i = 0; i < 11; i++)
            {
                uiShop.objLevelItem[i].SetActive(true);
            }

            uiShop.textLevelOld.text = "LV " + data.level;
            if (data.level == 11)
            {
                uiShop.textLevelNew.text = "Max";
                uiShop.textLevelOld.text = "Max";
                uiShop.rootUpgradeStat.SetActive(false);
            }
            else
            {
                uiShop.textLevelNew.text = "LV " + (data.level + 1);
            }

            uiShop.textAmountUpgrade.text = "Max";
            uiShop.btnCallWindowConfirmUpgrade.SetActive(false);
            uiShop.btnUpgradeWindowMax.SetActive(false);
            uiShop.rootUpgradeStat.SetActive(false);
        }

        // Upgrade prices come from the inventory record's '/' fields 2 and 5, stored by
        // Callback_GetInventoryItem.
        uiShop.textPriceUpgradeGold.text = data.priceUpgradeGold.ToString();
        uiShop.textPriceUpgradeGem.text = data.priceUpgradeGem.ToString();
    }

    /// <summary>
    ///  Get player data.
    /// </summary>
    public IEnumerator GetDataPlayer()
    {
        #region DataValue

        // fieldName and fieldParam are paired by position, so values must be added in the same
        // order as the names. userid always gets the device UDID, and facebookid gets the stored
        // Facebook ID only while logged in, otherwise an empty string.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");

        if (Facebook.Unity.FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        #endregion

        // Call CallBack after get shop
        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("GetDataPlayer", Callback_GetDataPlayer, dataOption));
    }

    /// <summary>
    /// Get data shop from server.
    /// </summary>
    public IEnumerator WaitGetData(string typeShop, CallWWWManager.FunctionCallback callback, bool isLoadFromCache = false)
    {
        #region DataValue
        // The shop type names the catalog, such as "HeroData" or "GoldData". The caller's callback
        // receives the reply.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("typeshop");
        dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
        dataOption.fieldParam.Add(typeShop);
        #endregion

        // isLoadFromCache is passed straight to CallWWWManager and defaults to false.
        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("GetDataShop", callback, dataOption, isLoadFromCache));
    }

    /// <summary>
    /// Get inventory data from server.
    /// </summary>
    public IEnumerator WaitGetDataInventory(string typeItem, CallWWWManager.FunctionCallback callback)
    {
        #region DataValue

        // Same user pairing as GetDataPlayer, followed by the requested item type. The caller's
        // callback receives the reply.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("typeitem");

        if (Facebook.Unity.FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        dataOption.fieldParam.Add(typeItem);

        #endregion

        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("GetDataInventory", callback, dataOption));
    }

    /// <summary>
    /// Send equipment item to server.
    /// </summary>
    public IEnumerator WaitEquipmentItem(string typeID, string itemID, int slotCard = 0)
    {
        #region DataValue

        // Five names are paired with five values. Each branch below must add exactly one itemtype
        // value for the pairs to stay aligned, so typeID should start with H, P, D, C or I.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("itemid");
        dataOption.fieldName.Add("itemtype");
        dataOption.fieldName.Add("slotcard");

        if (Facebook.Unity.FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        // Category comes from typeID here, while the itemid value comes from the separate itemID
        // argument.
        string typeCode = typeID.Substring(0, 1);
        
        dataOption.fieldParam.Add(itemID);

        if (typeCode == "H")
        {
            dataOption.fieldParam.Add("Hero");
        }
        else if (typeCode == "P")
        {
            dataOption.fieldParam.Add("Pet");
        }
        else if (typeCode == "D")
        {
            dataOption.fieldParam.Add("Dice");
        }
        else if (typeCode == "C")
        {
            dataOption.fieldParam.Add("Card");
        }
        else if (typeCode == "I")
        {
            dataOption.fieldParam.Add("Item");
        }

        // slotCard is always last and is 0 unless the caller picks a card slot.
        dataOption.fieldParam.Add(slotCard);

        #endregion

        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("EquipmentItem", Callback_EquipmentItem, dataOption));
    }

    /// <summary>
    /// Send unequipment item to server.
    /// </summary>
    public IEnumerator WaitUnequipmentItem(string typeID, string itemID, int slotCard = 0)
    {
        #region DataValue

        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("itemid");
        dataOption.fieldName.Add("itemtype");
        dataOption.fieldName.Add("slotcard");

        if (Facebook.Unity.FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        string typeCode = typeID.Substring(0, 1);

        dataOption.fieldParam.Add(itemID);

        if (typeCode == "C")
        {
            dataOption.fieldParam.Add("Card");
        }
        else if (typeCode == "I")
        {
            dataOption.fieldParam.Add("Item");
        }
        else if (typeCode == "P")
        {
            dataOption.fieldParam.Add("Pet");
        }

        dataOption.fieldParam.Add(slotCard);

        #endregion

        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("UnequipmentItem", Callback_UnequipmentItem, dataOption));
    }

    /// <summary>
    /// Send upgrade item to server.
    /// </summary>
    public IEnumerator WaitUpgradeItem(string itemID)
    {
        #region DataValue
        // Here the category is read from itemID's own first letter, and only H, P, D and C add an
        // itemtype value.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("itemid");
        dataOption.fieldName.Add("itemtype");

        if (Facebook.Unity.FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        string typeCode = itemID.Substring(0, 1);

        dataOption.fieldParam.Add(itemID);

        if (typeCode == "H")
        {
            dataOption.fieldParam.Add("Hero");
        }
        else if (typeCode == "P")
        {
            dataOption.fieldParam.Add("Pet");
        }
        else if (typeCode == "D")
        {
            dataOption.fieldParam.Add("Dice");
        }
        else if (typeCode == "C")
        {
            dataOption.fieldParam.Add("Card");
        }

        #endregion

        // The ID is recorded on uiShop before the request, so it is in place when
        // Callback_UpgradeItem reopens the upgrade window.
        uiShop.itemSelectIDUpgrade = itemID;
        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("UpgradeItem", Callback_UpgradeItem, dataOption));
    }

    /// <summary>
    /// Send upgrade item to server.
    /// </summary>
    public IEnumerator WaitUpgradeItemRandom(string itemID, string uniqueSlot, string typePrice)
    {
        #region DataValue
        // The names are in the order typesprice, itemid, uniqueslot, and the values below are
        // added in the same order.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("typesprice");
        dataOption.fieldName.Add("itemid");
        dataOption.fieldName.Add("uniqueslot");

        if (Facebook.Unity.FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        string typeCode = itemID.Substring(0, 1);

        dataOption.fieldParam.Add(typePrice);
        dataOption.fieldParam.Add(itemID);

        dataOption.fieldParam.Add(uniqueSlot);

        #endregion

        // Stored for Callback_UpgradeItemRandom, which logs the result under this ID.
        itemChoose = itemID;
        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("UpgradePercentItem", Callback_UpgradeItemRandom, dataOption));
    }

    public IEnumerator WaitBuyItem(string itemID)
    {
        #region DataValue
        // Request for buying a hero, pet, dice or card. The category value doubles as the context
        // that Callback_BuyItem reads.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("itemid");
        dataOption.fieldName.Add("itemtype");

        if (Facebook.Unity.FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        string typeCode = itemID.Substring(0, 1);

        dataOption.fieldParam.Add(itemID);

        // Stored before the category check, so it is set even when the first letter matches no
        // branch.
        buyItemID = itemID;

        // Each branch sets typeBuyItem and the request value together. An unmatched code leaves
        // typeBuyItem at its previous value and sends no itemtype.
        if (typeCode == "H")
        {
            typeBuyItem = "Hero";
            dataOption.fieldParam.Add("Hero");  
        }
        else if (typeCode == "P")
        {
            typeBuyItem = "Pet";
            dataOption.fieldParam.Add("Pet");
        }
        else if (typeCode == "D")
        {
            typeBuyItem = "Dice";
            dataOption.fieldParam.Add("Dice");
        }
        else if (typeCode == "C")
        {
            typeBuyItem = "Card";
            dataOption.fieldParam.Add("Card");
        }

        #endregion

        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("BuyItem", Callback_BuyItem, dataOption));
    }

    public IEnumerator WaitBuyEgg(string itemID)
    {
        #region DataValue
        // Egg purchase request. The egg ID goes both to uiShop.petSelectEggID and to itemChoose
        // for the reply handler.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("itemid");

        if (Facebook.Unity.FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }
        
        dataOption.fieldParam.Add(itemID);

        uiShop.petSelectEggID = itemID;
        #endregion

        itemChoose = itemID;
        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("BuyEgg", Callback_BuyEgg, dataOption));
    }

    public IEnumerator WaitBuyTresure(string itemID)
    {
        #region DataValue
        // Treasure purchase request. The ID is kept in uiShop.itemSelectTresureID for the result
        // window.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("itemid");

        if (Facebook.Unity.FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        dataOption.fieldParam.Add(itemID);

        uiShop.itemSelectTresureID = itemID;
        #endregion

        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("BuyTresure", Callback_BuyTresure, dataOption));
    }

    /// <summary>
    /// Destroy, craft and build all post to the same CraftItem action and differ only in typeaction
    /// and callback. These three send myPlayer.userID rather than the device UDID.
    /// </summary>
    public IEnumerator WaitDestroyCraft(string itemID, int amount)
    {
        InfoManager.instance.uiInfo.ActiveLoadingScreen(false, false);

        #region DataValue

        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("uniqueslot");
        dataOption.fieldName.Add("amount");
        dataOption.fieldName.Add("typeaction");

        dataOption.fieldParam.Add(InfoManager.instance.myPlayer.userID);
        dataOption.fieldParam.Add(itemID);
        // amount is the number of units to remove from the stack named by itemID, which travels as
        // uniqueslot.
        dataOption.fieldParam.Add(amount);
        dataOption.fieldParam.Add("Destroy");

        Debug.Log(itemID);

        #endregion

        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("CraftItem", Callback_DestroyCraft, dataOption));
    }

    public IEnumerator WaitCraftItemCubic(string itemID)
    {
        InfoManager.instance.uiInfo.ActiveLoadingScreen(false, false);

        #region DataValue

        // Craft request with no amount. The server answers "Success:<id>" or an error code after a
        // ':'.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("uniqueslot");
        dataOption.fieldName.Add("typeaction");

        dataOption.fieldParam.Add(InfoManager.instance.myPlayer.userID);
        dataOption.fieldParam.Add(itemID);
        dataOption.fieldParam.Add("Craft");

        Debug.Log(itemID);

        #endregion

        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("CraftItem", Callback_CraftItem, dataOption));
    }

    public IEnumerator WaitBuildItem(string uniqueSlot)
    {
        #region DataValue

        // Build request. The loading screen was already shown by CraftBuildItem.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("uniqueslot");
        dataOption.fieldName.Add("typeaction");

        dataOption.fieldParam.Add(InfoManager.instance.myPlayer.userID);
        dataOption.fieldParam.Add(uniqueSlot);
        dataOption.fieldParam.Add("BuildItem");

        Debug.Log(uniqueSlot);

        #endregion

        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("CraftItem", Callback_BuildItem, dataOption));
    }

    public IEnumerator WaitBuyDeck(string itemID)
    {
        #region DataValue
        // Deck purchase request. The ID is stored for both uiShop and Callback_BuyDeck.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("itemid");

        if (Facebook.Unity.FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        dataOption.fieldParam.Add(itemID);

        uiShop.itemSelectDeckID = itemID;
        #endregion

        itemChoose = itemID;
        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("BuyDeck", Callback_BuyDeck, dataOption));
    }

    public IEnumerator WaitBuyGold(string itemID)
    {
        // Gold packs send only the UDID and the pack ID, with no Facebook field.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("itemid");

        // Values match the two names in order.
        dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
        dataOption.fieldParam.Add(itemID);
        
        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("BuyGold", Callback_BuyGold, dataOption));
    }

    public IEnumerator WaitBuyMeat(string itemID)
    {
        // Meat packs use the same two-field layout as gold.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("itemid");

        dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
        dataOption.fieldParam.Add(itemID);

        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("BuyMeat", Callback_BuyMeat, dataOption));
    }

    public IEnumerator WaitBuyGem(string itemID, string receipt, string transaction, string status)
    {
        #region DataValue
        // Nine names: userid, facebookid, itemid, token, status, from, store, receipt,
        // transaction. The values below are added in exactly this order.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("itemid");
        dataOption.fieldName.Add("token");
        dataOption.fieldName.Add("status");
        dataOption.fieldName.Add("from");
        dataOption.fieldName.Add("store");
        dataOption.fieldName.Add("receipt");
        dataOption.fieldName.Add("transaction");

        if (Facebook.Unity.FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        // The token is empty on the first step and holds the server's pending token on the
        // follow-up step.
        string token = tokenPurchase;

        if (token == null || token == string.Empty)
        {
            token = string.Empty;
        }

        dataOption.fieldParam.Add(itemID);
        dataOption.fieldParam.Add(token);
        dataOption.fieldParam.Add(status);
        // from is the runtime platform's enum name, for example "Android" or "IPhonePlayer".
        dataOption.fieldParam.Add(Application.platform.ToString());

        // The store value is added only on Android or iPhone, so on any other platform receipt and
        // transaction pair with the wrong names.
        if (Application.platform == RuntimePlatform.Android)
        {
            dataOption.fieldParam.Add("PlayStore");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            dataOption.fieldParam.Add("AppStore");
        }

        dataOption.fieldParam.Add(receipt);
        dataOption.fieldParam.Add(transaction);
        #endregion

        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("BuyGem", Callback_BuyGem, dataOption));
    }

    public IEnumerator WaitPurchase(string purchaseID, string receipt, string transaction, string status)
    {
        #region DataValue
        // Unlike WaitBuyGem, the names here run from, store, status, and the values below follow
        // that order: platform, store, then status.
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("purchaseid");
        dataOption.fieldName.Add("token");

        dataOption.fieldName.Add("from");
        dataOption.fieldName.Add("store");
        dataOption.fieldName.Add("status");
        dataOption.fieldName.Add("receipt");
        dataOption.fieldName.Add("transaction");

        // Only the UDID identifies the user here, with no Facebook field.
        dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());

        string token = tokenPurchase;

        if (token == null || token == string.Empty)
        {
            token = string.Empty;
        }

        dataOption.fieldParam.Add(purchaseID);
        dataOption.fieldParam.Add(token);

        // Same platform-dependent store value as in WaitBuyGem, so pairing holds only on Android
        // and iPhone.
        dataOption.fieldParam.Add(Application.platform.ToString());

        if (Application.platform == RuntimePlatform.Android)
        {
            dataOption.fieldParam.Add("PlayStore");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            dataOption.fieldParam.Add("AppStore");
        }

        dataOption.fieldParam.Add(status);
        dataOption.fieldParam.Add(receipt);
        dataOption.fieldParam.Add(transaction);

        #endregion

        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("Purchase", Callback_Purchase, dataOption));
    }

    public IEnumerator WaitSellItem(string uniqueSlotID)
    {
        // The loading screen is shown here and hidden again by Callback_SellItem only through the
        // dialogs or refresh it triggers.
        InfoManager.instance.uiInfo.ActiveLoadingScreen(false, false);

        #region DataValue
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("uniqueslot");

        if (Facebook.Unity.FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        dataOption.fieldParam.Add(uniqueSlotID);
        #endregion

        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("SellItem", Callback_SellItem, dataOption));
    }

    public IEnumerator WaitSellCard(string uniqueSlotID)
    {
        // Card sale request, with the same layout as an item sale.
        InfoManager.instance.uiInfo.ActiveLoadingScreen(false, false);

        #region DataValue
        CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
        dataOption.fieldName.Add("userid");
        dataOption.fieldName.Add("facebookid");
        dataOption.fieldName.Add("uniqueslot");

        if (Facebook.Unity.FB.IsLoggedIn)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
        }
        else
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
            dataOption.fieldParam.Add(string.Empty);
        }

        dataOption.fieldParam.Add(uniqueSlotID);
        #endregion

        yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("SellCard", Callback_SellCard, dataOption));
    }

    #endregion

    #region CallBack
    /// <summary>
    /// Callback get dice data.
    /// </summary>
    public void Callback_GetDataDice(Result result)
    {
        // A transport error shows a localized error dialog whose confirm action reloads
        // LoginScene. The same pattern is repeated in most handlers below.
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            // The reply text is parsed as dice records; ManageDataItem updates existing dice tiles
            // or adds new ones.
            ManageDataItem(result.text, "Dice");
        }
    }
    /// <summary>
    /// Callback get hero data.
    /// </summary>
    public void Callback_GetDataHero(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            // The reply text is parsed as hero records.
            ManageDataItem(result.text, "Hero");
        }
    }
    /// <summary>
    /// Callback get pet data.
    /// </summary>
    public void Callback_GetDataPet(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            // The reply text is parsed as pet records; pets marked NonExist get data but no tile.
            ManageDataItem(result.text, "Pet");
        }
    }

    /// <summary>
    /// Callback get player data.
    /// </summary>
    public void Callback_GetDataPlayer(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            // Field 0 of the '|'-split reply is a JSON object with slot counts and equipped IDs.
            // Fields 3 to 5 describe the player's three item slots.
            string[] dataSplit = result.text.Split('|');

            Dictionary<string, object> dic = MiniJSON.Json.Deserialize(dataSplit[0]) as Dictionary<string, object>;

            // Slot tiles are created only while the list is empty, so the slot count from the
            // first reply stays until ClearAllDataShop destroys them.
            if (itemInventorySlotObject.Count <= 0)
            {
                // int.Parse runs on every loop test. Example: an InventoryItemSlot of 20 creates
                // 20 tiles in the shop grid and, below, 20 in the craft grid.
                for (int i = 0; i < int.Parse(dic["InventoryItemSlot"].ToString()); i++)
                {
                    GameObject tempSlot = Instantiate(uiShop.slotItemObjectPref, Vector3.zero, Quaternion.identity) as GameObject;
                    tempSlot.transform.parent = uiShop.gridLayoutItemShop;
                    tempSlot.transform.localScale = new Vector3(1, 1, 1);
                    itemInventorySlotObject.Add(tempSlot);
                }
            }

            if (itemInventoryCraftObject.Count <= 0)
            {
                for (int i = 0; i < int.Parse(dic["InventoryItemSlot"].ToString()); i++)
                {
                    GameObject tempSlot = Instantiate(uiShop.slotItemObjectPref, Vector3.zero, Quaternion.identity) as GameObject;
                    tempSlot.transform.parent = uiShop.gridWindowCraftItem;
                    tempSlot.transform.localScale = Vector3.one;
                    itemInventoryCraftObject.Add(tempSlot);
                }
            }

            if (cardInventorySlotObject.Count <= 0)
            {
                for (int i = 0; i < int.Parse(dic["InventoryCardSlot"].ToString()); i++)
                {
                    GameObject tempSlot = Instantiate(uiShop.slotCardObjectPref, Vector3.zero, Quaternion.identity) as GameObject;
                    tempSlot.transform.parent = uiShop.gridLayoutCardShop;
                    tempSlot.transform.localScale = new Vector3(1, 1, 1);
                    cardInventorySlotObject.Add(tempSlot);
                }
            }

            // Each slot field is a comma list. A first value of "Lock" marks the slot locked, and
            // the second value is shown as that slot's lock-level text.
            string[] slot1 = dataSplit[3].Split(',');
            string[] slot2 = dataSplit[4].Split(',');
            string[] slot3 = dataSplit[5].Split(',');

            if (slot1[0] == "Lock")
            {
                uiShop.itemSlotPlayer[0].rootLockItemSlot.SetActive(true);
            }
            else
            {
                uiShop.itemSlotPlayer[0].rootLockItemSlot.SetActive(false);
            }
            if (slot2[0] == "Lock")
            {
                uiShop.itemSlotPlayer[1].rootLockItemSlot.SetActive(true);
            }
            else
            {
                uiShop.itemSlotPlayer[1].rootLockItemSlot.SetActive(false);
            }
            if (slot3[0] == "Lock")
            {
                uiShop.itemSlotPlayer[2].rootLockItemSlot.SetActive(true);
            }
            else
            {
                uiShop.itemSlotPlayer[2].rootLockItemSlot.SetActive(false);
            }

            uiShop.itemSlotPlayer[0].textLockLevel.text = slot1[1];
            uiShop.itemSlotPlayer[1].textLockLevel.text = slot2[1];
            uiShop.itemSlotPlayer[2].textLockLevel.text = slot3[1];

            // Fresh arrays replace the old ones on every reply. Inventory parsing that runs
            // afterwards compares against these values.
            uniqueItemInSlotEquip = new string[3];
            uniqueCardInSlotEquip = new string[2];

            uniqueItemInSlotEquip[0] = dic["ItemSlot_1"].ToString();
            uniqueItemInSlotEquip[1] = dic["ItemSlot_2"].ToString();
            uniqueItemInSlotEquip[2] = dic["ItemSlot_3"].ToString();

            uniqueCardInSlotEquip[0] = dic["CardID_1"].ToString();
            uniqueCardInSlotEquip[1] = dic["CardID_2"].ToString();

            // An empty card ID means the slot holds no card, so its unequip button is hidden.
            if (uniqueCardInSlotEquip[0] != string.Empty)
            {
                uiShop.btnUnEquipmentCard_1.SetActive(true);
            }
            else
            {
                uiShop.btnUnEquipmentCard_1.SetActive(false);
            }

            if (uniqueCardInSlotEquip[1] != string.Empty)
            {
                uiShop.btnUnEquipmentCard_2.SetActive(true);
            }
            else
            {
                uiShop.btnUnEquipmentCard_2.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Callback get item data.
    /// </summary>
    public void Callback_GetDataItem(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            // Each '|' record has a JSON head before its first '/'. Every record spawns a new
            // collection tile and a new catalog entry, so reloading without ClearAllDataShop
            // duplicates them.
            string[] dataSplit = result.text.Split('|');

            for (int i = 0; i < dataSplit.Length; i++)
            {
                string[] splitForType = dataSplit[i].Split('/');

                Dictionary<string, object> dic = MiniJSON.Json.Deserialize(splitForType[0]) as Dictionary<string, object>;

                ItemData tempItemData = new ItemData();

                tempItemData.itemID = dic["ItemID"].ToString();
                tempItemData.rank = dic["Rank"].ToString();
                tempItemData.priceGold = int.Parse(dic["GoldPrice"].ToString());

                tempItemData.statGold = float.Parse(dic["StatGold"].ToString());
                tempItemData.statScore = float.Parse(dic["StatScore"].ToString());
                tempItemData.statExp = float.Parse(dic["StatExp"].ToString());
                tempItemData.statControl = float.Parse(dic["StatControl"].ToString());
                tempItemData.statLuck = float.Parse(dic["StatLuck"].ToString());

                // The sprite is loaded from an asset bundle by the record's ItemUIID.
                tempItemData.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(dic["ItemUIID"].ToString());

                // The display name and first passive note come from the local Data records rather
                // than the server reply.
                DataObject dataItemFromRes = Data.Instance.GetItemData(tempItemData.itemID);

                tempItemData.itemName = dataItemFromRes.name;
                tempItemData.passiveNote_1 = dataItemFromRes.passiveNote_1;

                GameObject tempObj = Instantiate(uiShop.itemCollectionObjectPref, Vector3.zero, Quaternion.identity) as GameObject;
                tempObj.transform.parent = uiShop.gridItemCollection;
                tempObj.transform.localScale = new Vector3(1, 1, 1);
                ItemObject tempItemObject = tempObj.GetComponent<ItemObject>();

                tempItemObject.itemID = tempItemData.itemID;
                tempItemObject.imgItem.sprite = tempItemData.sprite;

                // All rank markers are hidden, then the one for C, R, E or U is shown by index 0
                // to 3.
                for (int j = 0; j < tempItemObject.rankObjectSlot.Length; j++)
                {
                    tempItemObject.rankObjectSlot[j].SetActive(false);
                }

                if (tempItemData.rank == "C")
                {
                    tempItemObject.rankObjectSlot[0].SetActive(true);
                }
                else if (tempItemData.rank == "R")
                {
                    tempItemObject.rankObjectSlot[1].SetActive(true);
                }
                else if (tempItemData.rank == "E")
                {
                    tempItemObject.rankObjectSlot[2].SetActive(true);
                }
                else if (tempItemData.rank == "U")
                {
                    tempItemObject.rankObjectSlot[3].SetActive(true);
                }

                itemCollectionObjectList.Add(tempObj);

                itemDataList.Add(tempItemData);
            }
        }
    }

    /// <summary>
    /// Callback get card data.
    /// </summary>
    public void Callback_GetDataCard(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            string[] dataSplit = result.text.Split('|');

            for (int i = 0; i < dataSplit.Length; i++)
            {
                string[] splitForType = dataSplit[i].Split('/');

                Dictionary<string, object> dic = MiniJSON.Json.Deserialize(splitForType[0]) as Dictionary<string, object>;

                ItemData tempItemData = new ItemData();

                // Cards use the CardID and CardUIID keys, and their tiles also get a name and a
                // passive text.
                tempItemData.itemID = dic["CardID"].ToString();
                tempItemData.rank = dic["Rank"].ToString();
                tempItemData.priceGold = int.Parse(dic["GoldPrice"].ToString());

                tempItemData.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(dic["CardUIID"].ToString());

                DataObject dataItemFromRes = Data.Instance.GetCardData(tempItemData.itemID);

                tempItemData.itemName = dataItemFromRes.name;
                tempItemData.passiveNote_1 = dataItemFromRes.passiveNote_1;
                
                GameObject tempObj = Instantiate(uiShop.cardCollectionObjectPref, Vector3.zero, Quaternion.identity) as GameObject;
                tempObj.transform.parent = uiShop.gridCardCollection;
                tempObj.transform.localScale = new Vector3(1, 1, 1);
                ItemObject tempItemObject = tempObj.GetComponent<ItemObject>();

                tempItemObject.itemID = tempItemData.itemID;
                tempItemObject.imgItem.sprite = tempItemData.sprite;

                tempItemObject.nameText.text = tempItemData.itemName;
                tempItemObject.passiveText.text = tempItemData.passiveNote_1;

                cardCollectionObjectList.Add(tempObj);

                cardDataList.Add(tempItemData);
            }
        }
    }

    /// <summary>
    /// Callback get item inventory data.
    /// </summary>
    public void Callback_GetInventoryItem(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            Debug.Log("Callback_GetInventoryItem : " + result.text);

            // Player slot tiles are reset to marker 4 with markers 0 to 3 hidden, so each
            // rankObjectSlot array needs five entries.
            for (int i = 0; i < uiShop.itemSlotPlayer.Length; i++)
            {
                uiShop.itemSlotPlayer[i].rootItemObject.rankObjectSlot[0].SetActive(false);
                uiShop.itemSlotPlayer[i].rootItemObject.rankObjectSlot[1].SetActive(false);
                uiShop.itemSlotPlayer[i].rootItemObject.rankObjectSlot[2].SetActive(false);
                uiShop.itemSlotPlayer[i].rootItemObject.rankObjectSlot[3].SetActive(false);
                uiShop.itemSlotPlayer[i].rootItemObject.rankObjectSlot[4].SetActive(true);
            }

            // A reply of "Nothing return form www", or of two characters or fewer, counts as an
            // empty inventory and leaves the slot tiles as they were.
            if (result.text != "Nothing return form www" && result.text.Length > 2)
            {
                Debug.Log(result.text);
                Debug.Log(result.text.Length);
                string[] dataSplit = result.text.Split('|');

                int countItemSlotInventory = 0;

                for (int i = 0; i < dataSplit.Length; i++)
                {
                    Dictionary<string, object> dic = MiniJSON.Json.Deserialize(dataSplit[i]) as Dictionary<string, object>;

                    // Catalog fields come from itemDataList, so Callback_GetDataItem must have run
                    // first. Records whose ItemID isn't there are skipped.
                    ItemData itemDataTemp = SelectItem(dic["ItemID"].ToString());

                    ItemData tempItemData = new ItemData();

                    if (itemDataTemp != null)
                    {
                        tempItemData.itemID = itemDataTemp.itemID;
                        tempItemData.uniqueID = dic["UniqueSlot"].ToString();
                        tempItemData.rank = itemDataTemp.rank;
                        tempItemData.sprite = itemDataTemp.sprite;

                        tempItemData.itemName = itemDataTemp.itemName;
                        tempItemData.passiveNote_1 = itemDataTemp.passiveNote_1;

                        tempItemData.level = int.Parse(dic["Upgrade"].ToString());
                        // The same record is also split on '/': field 1 is the slot number, field
                        // 2 the gold upgrade price and field 5 the gem upgrade price.
                        tempItemData.priceUpgradeGold = int.Parse(dataSplit[i].Split('/')[2]);
                        tempItemData.priceUpgradeGem = int.Parse(dataSplit[i].Split('/')[5]);
                        tempItemData.priceGold = itemDataTemp.priceGold;

                        tempItemData.statGold = itemDataTemp.statGold;
                        tempItemData.statControl = itemDataTemp.statControl;
                        tempItemData.statExp = itemDataTemp.statExp;
                        tempItemData.statLuck = itemDataTemp.statLuck;
                        tempItemData.statScore = itemDataTemp.statScore;

                        tempItemData.slotItem = int.Parse(dataSplit[i].Split('/')[1]);

                        itemInventoryData.Add(tempItemData);

                        // An item not in any equip slot fills its inventory and craft tiles with
                        // the equipped flag false. An equipped item gets the flag true, and the
                        // matching player slot j is filled too.
                        if (tempItemData.uniqueID != uniqueItemInSlotEquip[0] && tempItemData.uniqueID != uniqueItemInSlotEquip[1] && tempItemData.uniqueID != uniqueItemInSlotEquip[2])
                        {
                            if (countItemSlotInventory < itemInventorySlotObject.Count)
                            {
                                ItemObject tempItemObject = itemInventorySlotObject[countItemSlotInventory].GetComponent<ItemObject>();

                                if (tempItemObject != null)
                                {
                                    tempItemObject.SetItemObject_TypeItem(tempItemData.slotItem, false);
                                }
                            }

                            if (countItemSlotInventory < itemInventoryCraftObject.Count)
                            {
                                Debug.Log("countItemSlotInventory " + countItemSlotInventory + " : " + itemInventoryCraftObject.Count);
                                ItemObject tempItemObject = itemInventoryCraftObject[countItemSlotInventory].GetComponent<ItemObject>();

                                if (tempItemObject != null)
                                {
                                    tempItemObject.SetItemObject_TypeItem(tempItemData.slotItem, false);
                                }
                            }
                        }
                        else
                        {
                            if (countItemSlotInventory < itemInventorySlotObject.Count)
                            {
                                ItemObject tempItemObject = itemInventorySlotObject[countItemSlotInventory].GetComponent<ItemObject>();

                                if (tempItemObject != null)
                                {
                                    tempItemObject.SetItemObject_TypeItem(tempItemData.slotItem, true);
                                }

                                Debug.Log("countItemSlotInventory " + countItemSlotInventory);
                                tempItemObject = itemInventoryCraftObject[countItemSlotInventory].GetComponent<ItemObject>();

                                if (tempItemObject != null)
                                {
                                    tempItemObject.SetItemObject_TypeItem(tempItemData.slotItem, true);
                                }

                                for (int j = 0; j < uniqueItemInSlotEquip.Length; j++)
                                {
                                    if (tempItemData.uniqueID == uniqueItemInSlotEquip[j])
                                    {
                                        uiShop.itemSlotPlayer[j].rootItemObject.SetItemObject_TypeItem(tempItemData.slotItem, false);
                                    }
                                }
                            }
                        }
                    }

                    // The counter advances for every record, including unmatched ones. An unknown
                    // item therefore leaves its slot untouched and later items keep their
                    // positions.
                    countItemSlotInventory++;
                }
            }
        }
    }

    public void Callback_GetInventoryCraft(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            Debug.Log(result.text);
            // Only a reply with data clears and rebuilds the craft stacks. An empty reply leaves
            // the previous stacks and tiles in place.
            if (result.text != "Nothing return form www" && result.text.Length > 2)
            {
                string[] dataSplit = result.text.Split('|');

                int countItemSlotInventory = 0;

                craftInventoryData.Clear();

                // Old cube tiles are destroyed and the list cleared before the new tiles are
                // added, so the grid and craftInventoryData match one to one.
                for (int i = 0; i < itemInventoryCubicObject.Count; i++)
                {
                    Destroy(itemInventoryCubicObject[i]);
                }
                itemInventoryCubicObject.Clear();

                for (int i = 0; i < dataSplit.Length; i++)
                {
                    Dictionary<string, object> dic = MiniJSON.Json.Deserialize(dataSplit[i]) as Dictionary<string, object>;

                    InventoryItem tempInventoryItem = new InventoryItem();
                    tempInventoryItem.itemID = dic["ItemID"].ToString();
                    tempInventoryItem.amount = int.Parse(dic["Amount"].ToString());
                    tempInventoryItem.level = int.Parse(dic["Level"].ToString());
                    tempInventoryItem.type = dic["Type"].ToString();
                    tempInventoryItem.upgrade = int.Parse(dic["Upgrade"].ToString());
                    tempInventoryItem.uniqueSlot = dic["UniqueSlot"].ToString();

                    craftInventoryData.Add(tempInventoryItem);

                    GameObject tempObj = Instantiate(instance.uiShop.itemCubicPref.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
                    tempObj.transform.parent = instance.uiShop.gridWindowCubicItem;
                    tempObj.transform.localScale = Vector3.one;
                    instance.itemInventoryCubicObject.Add(tempObj);

                    ItemObject tempItemObject = tempObj.GetComponent<ItemObject>();

                    tempItemObject.SetItemObject_TypeCraft(tempInventoryItem.itemID);
                    // Tiles built here start in Sell mode.
                    tempItemObject.craftCubic = ItemObject.CraftCubic.Sell;

                    countItemSlotInventory++;
                }
            }
        }
    }

    /// <summary>
    /// Callback get card inventory data.
    /// </summary>
    public void Callback_GetInventoryCard(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            // The same empty-reply rule as the item inventory applies.
            if (result.text != "Nothing return form www" && result.text.Length > 2)
            {
                string[] dataSplit = result.text.Split('|');

                int countItemSlotInventory = 0;

                for (int i = 0; i < dataSplit.Length; i++)
                {
                    Dictionary<string, object> dic = MiniJSON.Json.Deserialize(dataSplit[i]) as Dictionary<string, object>;

                    // Card catalog entries from cardDataList are needed here, so
                    // Callback_GetDataCard must have loaded them first.
                    ItemData itemDataTemp = SelectCard(dic["ItemID"].ToString());

                    DataObject dataItemFromRes = Data.Instance.GetCardData(dic["ItemID"].ToString());

                    ItemData tempItemData = new ItemData();

                    if (itemDataTemp != null)
                    {
                        tempItemData.itemID = itemDataTemp.itemID;
                        tempItemData.uniqueID = dic["UniqueSlot"].ToString();
                        tempItemData.sprite = itemDataTemp.sprite;

                        tempItemData.itemName = dataItemFromRes.name;
                        tempItemData.passiveNote_1 = itemDataTemp.passiveNote_1;

                        tempItemData.priceGold = itemDataTemp.priceGold;

                        tempItemData.statGold = itemDataTemp.statGold;
                        tempItemData.statControl = itemDataTemp.statControl;
                        tempItemData.statExp = itemDataTemp.statExp;
                        tempItemData.statLuck = itemDataTemp.statLuck;
                        tempItemData.statScore = itemDataTemp.statScore;

                        tempItemData.slotItem = int.Parse(dataSplit[i].Split('/')[1]);

                        cardInventoryData.Add(tempItemData);

                        // A card not in either card slot fills its tile with the equipped flag
                        // false, but only while free tiles remain.
                        if (tempItemData.uniqueID != uniqueCardInSlotEquip[0] && tempItemData.uniqueID != uniqueCardInSlotEquip[1])
                        {
                            Debug.Log("Card count : " + countItemSlotInventory + " : " + cardInventorySlotObject.Count);
                            if (countItemSlotInventory < cardInventorySlotObject.Count)
                            {
                                ItemObject tempItemObject = cardInventorySlotObject[countItemSlotInventory].GetComponent<ItemObject>();

                                tempItemObject.nameText.text = tempItemData.itemName;
                                tempItemObject.passiveText.text = tempItemData.passiveNote_1;

                                tempItemObject.SetItemObject_TypeCard(tempItemData.slotItem, false);
                            }
                        }
                        else
                        {
                            // An equipped card fills its tile with the flag true and also fills
                            // the player card slot whose ID matches.
                            ItemObject tempItemObject = cardInventorySlotObject[countItemSlotInventory].GetComponent<ItemObject>();

                            tempItemObject.nameText.text = tempItemData.itemName;
                            tempItemObject.passiveText.text = tempItemData.passiveNote_1;

                            tempItemObject.SetItemObject_TypeCard(tempItemData.slotItem, true);

                            for (int j = 0; j < uniqueCardInSlotEquip.Length; j++)
                            {
                                if (tempItemData.uniqueID == uniqueCardInSlotEquip[j])
                                {
                                    uiShop.cardSlotPlayer[j].rootItemObject.SetItemObject_TypeCard(tempItemData.slotItem, false);
                                }
                            }
                        }

                        // Only matched cards advance the counter, so unknown card IDs leave no
                        // gaps in the card grid.
                        countItemSlotInventory++;
                    }
                }
            }
        }
    }

    public void Callback_GetDataEgg(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            // Egg records are always added as new tiles.
            ManageDataItemEgg(result.text);
        }
    }

    public void Callback_GetDataTresure(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            // Treasure records are always added as new tiles.
            ManageDataItemTresure(result.text);
        }
    }

    public void Callback_GetDataDeck(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            // Deck records are always added as new tiles.
            ManageDataItemDeck(result.text);
        }
    }

    public void Callback_GetDataGold(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);
            // The error text gets a " : Gold" suffix so the dialog shows which catalog failed.
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error") + " : Gold",
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            // Gold records go through the shared currency parser.
            ManageDataItemShop2(result.text, "Gold");
        }
    }

    public void Callback_GetDataGem(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error") + " : Gem",
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            // Gem records go through the same parser, which picks realPrice as their price.
            ManageDataItemShop2(result.text, "Gem");
        }
    }

    public void Callback_GetDataMeat(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error") + " : Meat",
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            // Meat records go through the same parser.
            ManageDataItemShop2(result.text, "Meat");
        }
    }

    /// <summary>
    /// Builds egg tiles in the pet grid from local Data records, using only EggID from the reply.
    /// It always spawns new tiles, so callers clear first to avoid duplicates.
    /// </summary>
    public void ManageDataItemEgg(string data)
    {
        string[] dataSplit = data.Split('|');

        for (int i = 0; i < dataSplit.Length; i++)
        {
            string[] splitForType = dataSplit[i].Split('/');

            Dictionary<string, object> dic = MiniJSON.Json.Deserialize(splitForType[0]) as Dictionary<string, object>;

            Transform tempGrid = uiShop.gridScrollPet;

            GameObject currentEggObj = Instantiate(uiShop.ObjectPrefEgg, Vector3.zero, Quaternion.identity) as GameObject;
            currentEggObj.transform.SetParent(tempGrid);
            currentEggObj.transform.localScale = new Vector3(1, 1, 1);
            // Z is reset to 0 after parenting, keeping x and y.
            currentEggObj.transform.localPosition = new Vector3(currentEggObj.transform.localPosition.x, currentEggObj.transform.localPosition.y, 0);

            ItemObject TempObject = currentEggObj.GetComponent<ItemObject>();
            DataObject DO = Data.Instance.GetEggData(dic["EggID"].ToString());

            ItemData tempItemData = new ItemData();

            tempItemData.itemID = DO.id;
            tempItemData.priceGold = int.Parse(DO.goldPrice);
            tempItemData.priceGem = int.Parse(DO.gemPrice);
            tempItemData.typePrice = DO.typePrice;

            tempItemData.itemName = DO.name;

            tempItemData.passiveNote_1 = DO.passiveNote_1;
            tempItemData.passiveNote_2 = DO.passiveNote_2;
            tempItemData.passiveNote_3 = DO.passiveNote_3;

            tempItemData.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(DO.uiid);
            bool haveTextNote = false;
            // Only eggs priced in gems turn on the tile's text note.
            if (DO.typePrice == "Gem")
            {
                haveTextNote = true;
            }
            if (TempObject != null)
            {
                // Eggs pass "X" as the rank text, false for lock, and level 1.
                TempObject.SetItemObject(tempItemData.itemID, tempItemData.itemName, "X", tempItemData.sprite, tempItemData.priceGold.ToString(), tempItemData.priceGem.ToString(), false, tempItemData.passiveNote_1, tempItemData.passiveNote_1, haveTextNote, false, false, 1, true);
            }

            eggDataList.Add(tempItemData);
            eggObjectList.Add(currentEggObj);
        }
    }

    /// <summary>
    /// Builds treasure tiles from local records keyed by TresureID, always spawning new tiles and
    /// entries.
    /// </summary>
    public void ManageDataItemTresure(string data)
    {
        Debug.Log("ManageDataItemTresure : " + data);

        string[] dataSplit = data.Split('|');

        for (int i = 0; i < dataSplit.Length; i++)
        {
            string[] splitForType = dataSplit[i].Split('/');

            Dictionary<string, object> dic = MiniJSON.Json.Deserialize(splitForType[0]) as Dictionary<string, object>;

            Transform tempGrid = uiShop.gridScrollTresure;

            bool tempStatus = true;

            GameObject tempObj = Instantiate(uiShop.ObjectPrefTresure, Vector3.zero, Quaternion.identity) as GameObject;
            tempObj.transform.parent = tempGrid;
            tempObj.transform.localScale = new Vector3(1, 1, 1);

            ItemObject TempObject = tempObj.GetComponent<ItemObject>();
            DataObject DO = Data.Instance.GetTresureData(dic["TresureID"].ToString());

            ItemData tempItemData = new ItemData();

            tempItemData.itemID = DO.id;
            tempItemData.priceGold = int.Parse(DO.goldPrice);
            tempItemData.priceGem = int.Parse(DO.gemPrice);

            tempItemData.itemName = DO.name;

            tempItemData.passiveNote_1 = DO.passiveNote_1;
            tempItemData.passiveNote_2 = DO.passiveNote_2;
            tempItemData.passiveNote_3 = DO.passiveNote_3;

            tempItemData.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(DO.uiid);
            bool haveTextNote = false;
            if (DO.typePrice == "Gem")
            {
                haveTextNote = true;
            }
            if (TempObject != null)
            {
                TempObject.SetItemObject(tempItemData.itemID, tempItemData.itemName, "X", tempItemData.sprite, tempItemData.priceGold.ToString(), tempItemData.priceGem.ToString(), false, tempItemData.passiveNote_1, tempItemData.passiveNote_1, haveTextNote, false, false, 1, true);
            }

            tresureDataList.Add(tempItemData);
            tresureObjectList.Add(tempObj);
        }
    }

    /// <summary>
    /// Builds deck tiles from local records keyed by DeckID, in the same way as treasures.
    /// </summary>
    public void ManageDataItemDeck(string data)
    {
        string[] dataSplit = data.Split('|');

        for (int i = 0; i < dataSplit.Length; i++)
        {
            string[] splitForType = dataSplit[i].Split('/');

            Dictionary<string, object> dic = MiniJSON.Json.Deserialize(splitForType[0]) as Dictionary<string, object>;

            Transform tempGrid = uiShop.gridScrollDeck;

            bool tempStatus = true;

            GameObject tempObj = Instantiate(uiShop.ObjectPrefDeck, Vector3.zero, Quaternion.identity) as GameObject;
            tempObj.transform.parent = tempGrid;
            tempObj.transform.localScale = new Vector3(1, 1, 1);

            ItemObject TempObject = tempObj.GetComponent<ItemObject>();
            DataObject DO = Data.Instance.GetDeckData(dic["DeckID"].ToString());

            ItemData tempItemData = new ItemData();

            tempItemData.itemID = DO.id;
            tempItemData.priceGold = int.Parse(DO.goldPrice);
            tempItemData.priceGem = int.Parse(DO.gemPrice);

            tempItemData.itemName = DO.name;

            tempItemData.passiveNote_1 = DO.passiveNote_1;
            tempItemData.passiveNote_2 = DO.passiveNote_2;
            tempItemData.passiveNote_3 = DO.passiveNote_3;

            tempItemData.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(DO.uiid);
            bool haveTextNote = false;
            if (DO.typePrice == "Gem")
            {
                haveTextNote = true;
            }
            if (TempObject != null)
            {
                TempObject.SetItemObject(tempItemData.itemID, tempItemData.itemName, "X", tempItemData.sprite, tempItemData.priceGold.ToString(), tempItemData.priceGem.ToString(), false, tempItemData.passiveNote_1, tempItemData.passiveNote_1, haveTextNote, false, false, 1, true);
            }

            deckDataList.Add(tempItemData);
            deckObjectList.Add(tempObj);
        }
    }

    /// <summary>
    /// Parses hero, pet or dice records. Records whose IsActive is not "1" are skipped entirely.
    /// </summary>
    public void ManageDataItem(string data, string typeItem)
    {
        Debug.Log(data);

        string[] dataSplit = data.Split('|');

        for (int i = 0; i < dataSplit.Length; i++)
        {
            string[] splitForType = dataSplit[i].Split('/');

            Dictionary<string, object> dic = MiniJSON.Json.Deserialize(splitForType[0]) as Dictionary<string, object>;

            if (dic["IsActive"].ToString() == "1")
            {
                // tempGrid picks the scroll grid per type, and a type other than Hero, Pet or Dice
                // leaves it null.
                Transform tempGrid = null;
                bool tempStatus = true;

                if (typeItem == "Hero")
                {
                    tempStatus = true;
                    tempGrid = uiShop.gridScrollHero;
                }
                else if (typeItem == "Pet")
                {
                    tempStatus = true;
                    tempGrid = uiShop.gridScrollPet;
                }
                else if (typeItem == "Dice")
                {
                    tempGrid = uiShop.gridScrollDice;
                }

                string nextNote = string.Empty;
                string unlockNote = string.Empty;

                bool statusLock = true;
                bool statusExist = false;
                bool statusEquip = false;

                // Status fields 1 to 3 are read by exact text. Unknown values keep the defaults:
                // locked, not owned and not equipped.
                if (splitForType[1] == "Lock")
                {
                    statusLock = true;
                }
                else if (splitForType[1] == "Pass")
                {
                    statusLock = false;
                }

                if (splitForType[2] == "NonExist")
                {
                    statusExist = false;
                }
                else if (splitForType[2] == "Exist")
                {
                    statusExist = true;
                }

                if (splitForType[3] == "NonEquip")
                {
                    statusEquip = false;
                }
                else if (splitForType[3] == "Equip")
                {
                    statusEquip = true;
                }

                GameObject currentObj = null;
                ItemObject currentItemObject = null;
                bool haveObjInScreen = false;

                // Pets get a tile only when owned. An unowned pet keeps currentItemObject null, so
                // no tile is set up, but its data is still stored below.
                if (typeItem == "Pet")
                {
                    if (statusExist == true)
                    {
                        for (int j = 0; j < petObjectList.Count; j++)
                        {
                            if (petObjectList[j] != null)
                            {
                                // The ID key is built from the type, so pets read "PetID", heroes
                                // "HeroID" and dice "DiceID".
                                if (dic[typeItem + "ID"].ToString() == petObjectList[j].GetComponent<ItemObject>().itemID)
                                {
                                    currentObj = petObjectList[j];
                                    currentItemObject = petObjectList[j].GetComponent<ItemObject>();
                                    haveObjInScreen = true;
                                }
                            }
                        }
                        // A new tile is spawned only when no existing tile has this ID. Later
                        // reloads therefore update tiles in place.
                        if (haveObjInScreen == false)
                        {
                            currentObj = Instantiate(uiShop.ObjectPref, Vector3.zero, Quaternion.identity) as GameObject;
                            if (tempGrid)
                            {
                                currentObj.transform.SetParent(tempGrid);
                            }
                            currentObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, 0);
                            currentObj.transform.localScale = new Vector3(1, 1, 1);
                            currentItemObject = currentObj.GetComponent<ItemObject>();
                            if (currentItemObject != null)
                            {
                                Debug.Log("Not Null");
                            }
                        }
                    }
                }
                else
                {
                    if (typeItem == "Hero")
                    {
                        // An existing hero tile with the same ID is reused. If several match, the
                        // last one wins.
                        for (int j = 0; j < heroObjectList.Count; j++)
                        {
                            if (heroObjectList[j] != null)
                            {
                                if (dic[typeItem + "ID"].ToString() == heroObjectList[j].GetComponent<ItemObject>().itemID)
                                {
                                    currentObj = heroObjectList[j];
                                    currentItemObject = heroObjectList[j].GetComponent<ItemObject>();
                                    haveObjInScreen = true;
                                }
                            }
                        }
                    }
                    else if (typeItem == "Dice")
                    {
                        for (int j = 0; j < diceObjectList.Count; j++)
                        {
                            if (dic[typeItem + "ID"].ToString() == diceObjectList[j].GetComponent<ItemObject>().itemID)
                            {
                                currentObj = diceObjectList[j];
                                currentItemObject = diceObjectList[j].GetComponent<ItemObject>();
                                haveObjInScreen = true;
                            }
                        }
                    }
                    if (haveObjInScreen == false)
                    {
                        currentObj = Instantiate(uiShop.ObjectPref, Vector3.zero, Quaternion.identity) as GameObject;
                        currentObj.transform.SetParent(tempGrid);
                        currentObj.transform.localScale = new Vector3(1, 1, 1);
                        currentObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, 0);

                        currentItemObject = currentObj.GetComponent<ItemObject>();
                    }
                }

                Debug.Log(typeItem + "ID");

                DataObject DO = new DataObject();
                // The same type-built key gives the ID used to pull name, rank, prices and stats
                // from the local Data tables.
                string itemIDOrginal = dic[typeItem + "ID"].ToString();

                if (typeItem == "Hero")
                {
                    DO = Data.Instance.GetHeroData(itemIDOrginal);
                }
                else if (typeItem == "Dice")
                {
                    DO = Data.Instance.GetDiceData(itemIDOrginal);
                }
                else if (typeItem == "Pet")
                {
                    DO = Data.Instance.GetPetData(itemIDOrginal);
                }

                ItemData itemDataTemp = new ItemData();

                itemDataTemp.itemID = DO.id;
                itemDataTemp.rank = DO.rank;
                itemDataTemp.priceGold = int.Parse(DO.goldPrice);
                itemDataTemp.priceGem = int.Parse(DO.gemPrice);

                // An empty level or price field leaves the value at 0. The price is parsed as a
                // float and truncated, so "150.7" becomes 150.
                if (splitForType[4] != string.Empty)
                {
                    itemDataTemp.level = int.Parse(splitForType[4]);
                }
                if (splitForType[5] != string.Empty)
                {
                    itemDataTemp.priceUpgradeGold = (int)float.Parse(splitForType[5]);
                }

                // tempStatus is true for every type here, so the tile sprite is loaded from the
                // bundle by the record's uiid.
                if (tempStatus == true)
                {
                    itemDataTemp.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(DO.uiid);
                }
                else
                {
                    if (typeItem == "Pet")
                    {
                        if (statusExist == true)
                        {
                            if (haveObjInScreen == false)
                            {
                                itemDataTemp.model = LoadingAssetBundle.Instance.InstantiateABs(DO.id, Vector3.zero, Quaternion.identity);
                            }
                        }
                    }
                    else
                    {
                        if (haveObjInScreen == false)
                        {
                            itemDataTemp.model = LoadingAssetBundle.Instance.InstantiateABs(DO.id, Vector3.zero, Quaternion.identity);
                        }
                    }
                }

                // Dice also get their in-game sprite.
                if (typeItem == "Dice")
                {
                    itemDataTemp.uiinGame = LoadingAssetBundle.Instance.LoadSpriteABs(DO.uiin);
                }

                itemDataTemp.statGold = DO.statGold;
                itemDataTemp.statScore = DO.statScore;
                itemDataTemp.statExp = DO.statExp;
                itemDataTemp.statControl = DO.statControl;
                itemDataTemp.statLuck = DO.statLuck;

                itemDataTemp.isExist = statusExist;
                itemDataTemp.isLock = statusLock;

                itemDataTemp.itemName = DO.name;
                itemDataTemp.passiveNote_1 = DO.passiveNote_1;
                itemDataTemp.passiveNote_2 = DO.passiveNote_2;
                itemDataTemp.passiveNote_3 = DO.passiveNote_3;

                unlockNote = DO.unlockNote;
                nextNote = DO.shotNote;

                if (typeItem == "Hero")
                {
                    // Heroes pass isLock both as the lock flag and as the note flag, then the
                    // owned, equipped and level values.
                    currentItemObject.SetItemObject(itemDataTemp.itemID, itemDataTemp.itemName, itemDataTemp.rank.ToString(), itemDataTemp.sprite, itemDataTemp.priceGold.ToString(), itemDataTemp.priceGem.ToString(), itemDataTemp.isLock, unlockNote, nextNote, itemDataTemp.isLock, itemDataTemp.isExist, statusEquip, itemDataTemp.level, false);

                    if (haveObjInScreen == false)
                    {
                        heroDataList.Add(itemDataTemp);
                        heroObjectList.Add(currentObj);
                    }
                    else
                    {
                        // On reload the stored entry with the same ID is replaced, so SelectHero
                        // sees the new status and level.
                        for (int j = 0; j < heroDataList.Count; j++)
                        {
                            if (heroDataList[j].itemID == itemDataTemp.itemID)
                            {
                                heroDataList[j] = itemDataTemp;
                            }
                        }
                    }
                }
                else if (typeItem == "Pet")
                {
                    // The tile is set up only if it exists, and a new tile is added to
                    // petObjectList only when it was just spawned.
                    if (currentItemObject != null)
                    {
                        currentItemObject.SetItemObject(itemDataTemp.itemID, itemDataTemp.itemName, itemDataTemp.rank.ToString(), itemDataTemp.sprite, itemDataTemp.priceGold.ToString(), itemDataTemp.priceGem.ToString(), statusLock, unlockNote, nextNote, statusLock, statusExist, statusEquip, itemDataTemp.level, false);
                        if (haveObjInScreen == false)
                        {
                            petObjectList.Add(currentObj);
                        }
                    }

                    // Unowned pets are added to petDataList too, with no tile beside them.
                    if (haveObjInScreen == false)
                    {
                        petDataList.Add(itemDataTemp);
                    }
                    else
                    {
                        for (int j = 0; j < petDataList.Count; j++)
                        {
                            if (petDataList[j].itemID == itemDataTemp.itemID)
                            {
                                petDataList[j] = itemDataTemp;
                            }
                        }
                    }
                }
                else if (typeItem == "Dice")
                {
                    currentItemObject.SetItemObject(itemDataTemp.itemID, itemDataTemp.itemName, itemDataTemp.rank.ToString(), itemDataTemp.sprite, itemDataTemp.priceGold.ToString(), itemDataTemp.priceGem.ToString(), statusLock, unlockNote, nextNote, statusLock, statusExist, statusEquip, itemDataTemp.level, false);
                    if (haveObjInScreen == false)
                    {
                        diceDataList.Add(itemDataTemp);
                        diceObjectList.Add(currentObj);
                    }
                    else
                    {
                        // Dice entries are replaced by ID on reload, as heroes and pets are.
                        for (int j = 0; j < diceDataList.Count; j++)
                        {
                            if (diceDataList[j].itemID == itemDataTemp.itemID)
                            {
                                diceDataList[j] = itemDataTemp;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parses gold, gem or meat records, reusing tiles by ID. The loop stops at the first record
    /// with fewer than two '/' fields, such as the empty piece after a trailing '|'.
    /// </summary>
    public void ManageDataItemShop2(string data, string typeItem)
    {
        string[] dataSplit = data.Split('|');

        for (int i = 0; i < dataSplit.Length; i++)
        {
            string[] splitForType = dataSplit[i].Split('/');

            if (splitForType.Length < 2)
            {
                break;
            }

            Dictionary<string, object> dic = MiniJSON.Json.Deserialize(splitForType[0]) as Dictionary<string, object>;

            DataObject DO = null;
            // The ID key is built from the type, for example "GoldID", and the local Data record
            // for that ID supplies everything shown.
            string itemIDOrginal = dic[typeItem + "ID"].ToString();

            if (typeItem == "Gold")
            {
                DO = Data.Instance.GetGoldData(itemIDOrginal);
            }

            if (typeItem == "Gem")
            {
                DO = Data.Instance.GetGemData(itemIDOrginal);
            }

            if (typeItem == "Meat")
            {
                DO = Data.Instance.GetMeatData(itemIDOrginal);
            }

            Transform tempGrid = null;
            bool tempStatus = true;
            bool haveTextNote = false;

            // Gold and meat tiles show their text note, while gem tiles don't.
            if (typeItem == "Gold")
            {
                tempStatus = true;
                tempGrid = uiShop.gridScrollGold;
                haveTextNote = true;
            }
            else if (typeItem == "Gem")
            {
                tempStatus = true;
                tempGrid = uiShop.gridScrollGem;
                haveTextNote = false;
            }
            else if (typeItem == "Meat")
            {
                tempGrid = uiShop.gridScrollMeat;
                haveTextNote = true;
            }

            string nextNote = string.Empty;
            string unlockNote = string.Empty;

            bool statusLock = true;
            bool statusExist = false;
            bool statusEquip = false;

            if (splitForType[1] == "Lock")
            {
                statusLock = true;
            }
            else if (splitForType[1] == "Pass")
            {
                statusLock = false;
            }

            if (splitForType[2] == "NonExist")
            {
                statusExist = false;
            }
            else if (splitForType[2] == "Exist")
            {
                statusExist = true;
            }

            if (splitForType[3] == "NonEquip")
            {
                statusEquip = false;
            }
            else if (splitForType[3] == "Equip")
            {
                statusEquip = true;
            }

            GameObject currentObj = null;
            ItemObject currentItemObject = null;
            bool haveObjInScreen = false;

            if (typeItem == "Gold")
            {
                for (int j = 0; j < goldObjectList.Count; j++)
                {
                    if (goldObjectList[j] != null)
                    {
                        if (DO.id == goldObjectList[j].GetComponent<ItemObject>().itemID)
                        {
                            currentObj = goldObjectList[j];
                            currentItemObject = goldObjectList[j].GetComponent<ItemObject>();
                            haveObjInScreen = true;
                        }
                    }
                }
            }
            else if (typeItem == "Gem")
            {
                for (int j = 0; j < gemObjectList.Count; j++)
                {
                    if (DO.id == gemObjectList[j].GetComponent<ItemObject>().itemID)
                    {
                        currentObj = gemObjectList[j];
                        currentItemObject = gemObjectList[j].GetComponent<ItemObject>();
                        haveObjInScreen = true;
                    }
                }
            }
            else if (typeItem == "Meat")
            {
                for (int j = 0; j < meatObjectList.Count; j++)
                {
                    if (DO.id == meatObjectList[j].GetComponent<ItemObject>().itemID)
                    {
                        currentObj = meatObjectList[j];
                        currentItemObject = meatObjectList[j].GetComponent<ItemObject>();
                        haveObjInScreen = true;
                    }
                }
            }

            if (haveObjInScreen == false)
            {
                currentObj = Instantiate(uiShop.ObjectPrefShop2, Vector3.zero, Quaternion.identity) as GameObject;
                currentObj.transform.SetParent(tempGrid);
                currentObj.transform.localScale = new Vector3(1, 1, 1);

                currentItemObject = currentObj.GetComponent<ItemObject>();
            }

            ItemData itemDataTemp = new ItemData();

            itemDataTemp.itemID = DO.id;

            // Gem tiles show realPrice. Gold and meat tiles show the gemPrice string as their
            // price text.
            if (typeItem != "Gem")
            {
                itemDataTemp.priceRealMoney = DO.gemPrice;
            }
            else
            {
                string keyBundle = string.Empty;

                if (Application.platform == RuntimePlatform.Android)
                {
                    keyBundle = DO.keyStoreAndroid;
                }
                else
                {
                    keyBundle = DO.keyStoreIOS;
                }
                itemDataTemp.priceRealMoney = DO.realPrice;
            }

            itemDataTemp.valueNormal = DO.valueNormal;
            itemDataTemp.valueSpacial = DO.valueSpecial;

            if (splitForType[4] != string.Empty)
            {
                itemDataTemp.level = int.Parse(splitForType[4]);
            }
            if (splitForType[5] != string.Empty)
            {
                itemDataTemp.priceUpgradeGold = (int)float.Parse(splitForType[5]);
            }

            if (tempStatus == true)
            {
                itemDataTemp.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(DO.uiid);
            }
           
            itemDataTemp.isExist = statusExist;
            itemDataTemp.isLock = statusLock;

            itemDataTemp.itemName = DO.name;
            itemDataTemp.passiveNote_1 = DO.passiveNote_1;
            itemDataTemp.passiveNote_2 = DO.passiveNote_2;
            itemDataTemp.passiveNote_3 = DO.passiveNote_3;

            unlockNote = DO.unlockNote;
            nextNote = DO.shotNote;

             // The same price string fills both price arguments, and the rank text is "X".
             currentItemObject.SetItemObject(itemDataTemp.itemID, itemDataTemp.itemName, "X", itemDataTemp.sprite, itemDataTemp.priceRealMoney, itemDataTemp.priceRealMoney, false, unlockNote, nextNote, haveTextNote, itemDataTemp.isExist, statusEquip, itemDataTemp.level, false);

            // A non-zero bonus shows as "+N" on the rank label and its parent. Example: a
            // valueSpecial of 500 shows "+500"; 0 hides both.
            if (itemDataTemp.valueSpacial != 0)
            {
                currentItemObject.rankText.transform.parent.gameObject.SetActive(true);
                currentItemObject.rankText.gameObject.SetActive(true);
                currentItemObject.rankText.text = "+" + itemDataTemp.valueSpacial;
            }
            else
            {
                currentItemObject.rankText.transform.parent.gameObject.SetActive(false);
                currentItemObject.rankText.gameObject.SetActive(false);
            }

            if (typeItem == "Gold")
            {
                // A tile found on screen means the data entry already exists, so it is replaced by
                // ID instead of added.
                if (haveObjInScreen == false)
                {
                    goldDataList.Add(itemDataTemp);
                    goldObjectList.Add(currentObj);
                }
                else
                {
                    for (int j = 0; j < goldDataList.Count; j++)
                    {
                        if (goldDataList[j].itemID == itemDataTemp.itemID)
                        {
                            goldDataList[j] = itemDataTemp;
                        }
                    }
                }
            }
            else if (typeItem == "Gem")
            {
                if (haveObjInScreen == false)
                {
                    gemDataList.Add(itemDataTemp);
                    gemObjectList.Add(currentObj);
                }
                else
                {
                    for (int j = 0; j < gemDataList.Count; j++)
                    {
                        if (gemDataList[j].itemID == itemDataTemp.itemID)
                        {
                            gemDataList[j] = itemDataTemp;
                        }
                    }
                }
            }
            else if (typeItem == "Meat")
            {
                if (haveObjInScreen == false)
                {
                    meatDataList.Add(itemDataTemp);
                    meatObjectList.Add(currentObj);
                }
                else
                {
                    for (int j = 0; j < meatDataList.Count; j++)
                    {
                        if (meatDataList[j].itemID == itemDataTemp.itemID)
                        {
                            meatDataList[j] = itemDataTemp;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds one collection tile per pet in Data.Instance.petList. Nothing is removed first, so a
    /// second call adds a second set.
    /// </summary>
    public void ManagePetCollection()
    {
        for (int i = 0; i < Data.Instance.petList.Count; i++)
        {
            GameObject tempObj = Instantiate(instance.uiShop.petCollectionObjectPref, instance.uiShop.gridPetCollection) as GameObject;
            tempObj.transform.localScale = new Vector3(1, 1, 1);
            ItemObject TempItemObject = tempObj.GetComponent<ItemObject>();

            TempItemObject.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(Data.Instance.petList[i].uiid);

            // Rank markers 0 to 3 are hidden, then the one matching C, R, E or U is shown.
            TempItemObject.rankObjectSlot[0].SetActive(false);
            TempItemObject.rankObjectSlot[1].SetActive(false);
            TempItemObject.rankObjectSlot[2].SetActive(false);
            TempItemObject.rankObjectSlot[3].SetActive(false);

            if (Data.Instance.petList[i].rank == "C")
            {
                TempItemObject.rankObjectSlot[0].SetActive(true);
            }
            if (Data.Instance.petList[i].rank == "R")
            {
                TempItemObject.rankObjectSlot[1].SetActive(true);
            }
            if (Data.Instance.petList[i].rank == "E")
            {
                TempItemObject.rankObjectSlot[2].SetActive(true);
            }
            if (Data.Instance.petList[i].rank == "U")
            {
                TempItemObject.rankObjectSlot[3].SetActive(true);
            }
            TempItemObject.nameText.text = Data.Instance.petList[i].name;
        }
    }

    /// <summary>
    /// Rebuilds the promotion list from Data.Instance.purchaseList, showing only entries not yet
    /// purchased.
    /// </summary>
    public void ManageDataPurchase()
    {
        // Destroy takes effect at the end of the frame, so childCount stays the same while this
        // loop runs and every child is reached.
        for (int i = 0; i < uiShop.gridPurchasePromo.transform.childCount; i++)
        {
            Destroy(uiShop.gridPurchasePromo.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < Data.Instance.purchaseList.Count; i++)
        {
            if (Data.Instance.purchaseList[i].isPurchased == false)
            {       
                DataObject purchase = Data.Instance.purchaseList[i];

                if (purchase == null)
                {
                    break;
                }

                GameObject itemPur = Instantiate(uiShop.prefItemPurchasePromo, uiShop.gridPurchasePromo.transform) as GameObject;
                itemPur.transform.localPosition = Vector3.zero;
                itemPur.transform.localScale = new Vector3(1, 1, 1);

                ItemPurchasePromo itemPromo = itemPur.GetComponent<ItemPurchasePromo>();
                itemPromo.purchaseID = purchase.id;
                itemPromo.textPriceDiscount.text = purchase.priceDiscount;
                itemPromo.textPriceNormal.text = purchase.priceFull;

                // rewardFormat and valueNormalFormat are '|' lists paired by index. Reward j is
                // shown with amount j.
                string[] rewards = purchase.rewardFormat.Split('|');
                string[] valueNormal = purchase.valueNormalFormat.Split('|');
                string[] valueSpecial = purchase.valueSpecialFormat.Split('|');

                for (int j = 0; j < rewards.Length; j++)
                {
                    GameObject itemInPur = Instantiate(uiShop.prefItemInPurchasePromo, itemPromo.gridItem) as GameObject;
                    itemInPur.transform.localPosition = Vector3.zero;
                    itemInPur.transform.localScale = new Vector3(1, 1, 1);

                    ItemInPurchasePromo itemInPromo = itemInPur.GetComponent<ItemInPurchasePromo>();

                    DataObject dataItemFromRes = null;
                    // The ID's prefix picks the lookup table. Example: for "Gem0001", the 4-letter
                    // checks fail and the 3-letter "Pet" check fails, so the "Gem" check matches
                    // and GetGemData is used.
                    if (rewards[j].Substring(0, 4) == "Hero")
                    {
                        dataItemFromRes = Data.Instance.GetHeroData(rewards[j]);
                    }
                    else if (rewards[j].Substring(0, 3) == "Pet")
                    {
                        dataItemFromRes = Data.Instance.GetPetData(rewards[j]);
                    }
                    else if (rewards[j].Substring(0, 4) == "Dice")
                    {
                        dataItemFromRes = Data.Instance.GetDiceData(rewards[j]);
                    }
                    else if (rewards[j].Substring(0, 4) == "Item")
                    {
                        dataItemFromRes = Data.Instance.GetItemData(rewards[j]);
                    }
                    else if (rewards[j].Substring(0, 4) == "Card")
                    {
                        dataItemFromRes = Data.Instance.GetCardData(rewards[j]);
                    }
                    else if (rewards[j].Substring(0, 4) == "Gold")
                    {
                        dataItemFromRes = Data.Instance.GetGoldData(rewards[j]);
                    }
                    else if (rewards[j].Substring(0, 3) == "Gem")
                    {
                        dataItemFromRes = Data.Instance.GetGemData(rewards[j]);
                    }
                    else if (rewards[j].Substring(0, 4) == "Deck")
                    {
                        dataItemFromRes = Data.Instance.GetDeckData(rewards[j]);
                    }
                    else if (rewards[j].Substring(0, 7) == "Tresure")
                    {
                        dataItemFromRes = Data.Instance.GetTresureData(rewards[j]);
                    }
                    else
                    {
                        Debug.Log("Cannot Split Type ID ");
                    }

                    // With no prefix match, dataItemFromRes stays null when these lines run.
                    Debug.Log("Purchase : " + dataItemFromRes.id + ":" + dataItemFromRes.uiid);
                    Sprite tempSprite = LoadingAssetBundle.Instance.LoadSpriteABs(dataItemFromRes.uiid);

                    itemInPromo.img.sprite = tempSprite;
                    itemInPromo.name.text = dataItemFromRes.name;
                    itemInPromo.amount.text = valueNormal[j];
                }
            }
        }

    }
    #endregion

    #region CallBack API

    /// <summary>
    /// The loading screen is hidden first, for both errors and answers.
    /// </summary>
    public void Callback_EquipmentItem(Result result)
    {
        InfoManager.instance.uiInfo.DeactiveLoadingScreen();

        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            // On "Success" the player data and the equip-slot state are reloaded. Any other text
            // is ignored silently.
            if (result.text == "Success")
            {
                Debug.Log("EquipSuccess");

                InfoManager.instance.RefreshDataPlayer(false);
                StartCoroutine(GetDataPlayer());
                // Get player data
            }
        }
    }

    public void Callback_UnequipmentItem(Result result)
    {
        InfoManager.instance.uiInfo.DeactiveLoadingScreen();

        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            // "Success" is only logged. The tiles aren't refreshed here.
            if (result.text == "Success")
            {
                Debug.Log("UnequipSuccess");
            }
        }
    }

    public void Callback_UpgradeItem(Result result)
    {
        InfoManager.instance.uiInfo.DeactiveLoadingScreen();

        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            // The reply is '/'-separated. "Success/<n>" logs n as an int under
            // UIShop.instance.itemSelectID and reopens the upgrade window.
            string[] resultSplit = result.text.Split('/');

            if (resultSplit[0] == "Success")
            {
                AddPlayerLog.Instance.AddLogUpgrade(InfoManager.instance.myPlayer.userID, UIShop.instance.itemSelectID, 1, int.Parse(resultSplit[1]), 0);
                Debug.Log("UpgradeSuccess");

                uiShop.OpenWindowUpgradeHeroPetDice();
                SoundController.myInstant.playSUI("cash1");
            }
            else if (resultSplit[0].Substring(7) == "don't have money")
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("Go to gold shop"),
                    delegate ()
                    {
                        InfoManager.instance.ButtonStore2_Gold();
                        uiShop.CloseWindowItemAnim();
                    }
                    , true, true);
            }
            else
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("UpgradeFail"),
                    delegate ()
                    {

                    }
                    , true);
            }

            Debug.Log(result.text);
        }
    }

    public void Callback_UpgradeItemRandom(Result result)
    {
        InfoManager.instance.uiInfo.DeactiveLoadingScreen();

        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            Debug.Log(result.text);
            string[] resultSplit = result.text.Split('/');

            // "Success" and "Unsuccess" both carry two integer fields, 1 and 2, which are logged
            // under itemChoose. They differ only in the animation flag and the logged status.
            if (resultSplit[0] == "Success")
            {
                StartCoroutine(uiShop.WaitAnimationUpgradeItemRandom(true));
                AddPlayerLog.Instance.AddLogUpgrade(InfoManager.instance.myPlayer.userID, itemChoose, 1, int.Parse(resultSplit[1]), int.Parse(resultSplit[2]));
                AddPlayerLog.Instance.AddLogUpgradeStatus(InfoManager.instance.myPlayer.userID, itemChoose, 1, int.Parse(resultSplit[1]), true);
            }
            else if (resultSplit[0] == "Unsuccess")
            {
                StartCoroutine(uiShop.WaitAnimationUpgradeItemRandom(false));
                AddPlayerLog.Instance.AddLogUpgrade(InfoManager.instance.myPlayer.userID, itemChoose, 1, int.Parse(resultSplit[1]), int.Parse(resultSplit[2]));
                AddPlayerLog.Instance.AddLogUpgradeStatus(InfoManager.instance.myPlayer.userID, itemChoose, 1, int.Parse(resultSplit[1]), false);
            }
            else if (resultSplit[0].Substring(6) == "request gold")
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("Go to gold shop"),
                    delegate ()
                    {
                        InfoManager.instance.ButtonStore2_Gold();
                        InfoManager.instance.ButtonCloseInventory();
                        uiShop.CloseTresureShop();
                        uiShop.CloseWindowUpgradeItem();
                    }
                    , true, true);
            }
            else if (resultSplit[0].Substring(6) == "request gem")
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("Go to gem shop"),
                    delegate ()
                    {
                        InfoManager.instance.ButtonStore2_Gem();
                        InfoManager.instance.ButtonCloseInventory();
                        uiShop.CloseTresureShop();
                        uiShop.CloseWindowUpgradeItem();
                    }
                    , true, true);
            }
            else
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("UpgradeFail"),
                    delegate ()
                    {

                    }
                    , true);
            }
        }
    }

    public void Callback_BuyItem(Result result)
    {
        InfoManager.instance.uiInfo.DeactiveLoadingScreen();

        if (result.error != null)
        {
            Debug.Log(result.error);
            SoundController.myInstant.playSUI("unable");
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            // On "Success", typeBuyItem from the request picks the refresh. A card refresh does
            // nothing here, and the log records the buy with price 0.
            if (result.text == "Success")
            {
                if (typeBuyItem == "Hero")
                {
                    InfoManager.instance.RefreshData_AfterBuyHero();
                }
                else if (typeBuyItem == "Pet")
                {
                    InfoManager.instance.RefreshDataShop_Pet();
                }
                else if (typeBuyItem == "Dice")
                {
                    SoundController.myInstant.playSUI("Upgrade");
                    InfoManager.instance.RefreshDataShop_Dice();
                }
                else if (typeBuyItem == "Card")
                {

                }

                AddPlayerLog.Instance.AddLogBuyItem_Gold(InfoManager.instance.myPlayer.userID, buyItemID, 1, 0);
            }
            else if (result.text.Substring(7) == "don't have gem")
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("Go to gem shop"),
                    delegate ()
                    {
                        InfoManager.instance.ButtonStore2_Gem();
                        uiShop.CloseWindowItemAnim();
                    }
                    , true, true);
            }
            else if (result.text.Substring(7) == "don't have gold")
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("Go to gold shop"),
                    delegate ()
                    {
                        InfoManager.instance.ButtonStore2_Gold();
                        uiShop.CloseWindowItemAnim();
                    }
                    , true, true);
            }
            else
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("BuyFail"),
                    delegate ()
                    {
                    }
                    , true);
            }
            Debug.Log(result.text);
        }
    }

    public void Callback_BuyEgg(Result result)
    {
        InfoManager.instance.uiInfo.DeactiveLoadingScreen();

        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            Debug.Log(result.text);
            Debug.Log("Choose Item : " + itemChoose);
            // The reply is comma-separated. "SuccessBuy,<id>" gives a new pet,
            // "SuccessUpgrade,<id>,<level>" upgrades one, and "SuccessGetMoney,<amount>" pays
            // gold.
            string[] allKind = result.text.Split(',');
            DataObject DOEgg = Data.Instance.GetEggData(itemChoose);

            if (allKind[0] == "SuccessBuy")
            {
                UpdatingQuest.instance.UpdateQuest("OpenPet", 1);

                // The egg's own price is logged in its currency, and the received ID is logged
                // with price 0.
                if (DOEgg != null)
                {
                    if (DOEgg.typePrice == "Gold")
                    {
                        AddPlayerLog.Instance.AddLogBuyItem_Gold(InfoManager.instance.myPlayer.userID, itemChoose, 1, int.Parse(DOEgg.goldPrice));
                        AddPlayerLog.Instance.AddLogBuyItem_Gold(InfoManager.instance.myPlayer.userID, allKind[1], 1, 0);
                    }
                    else
                    {
                        AddPlayerLog.Instance.AddLogBuyItem_Gem(InfoManager.instance.myPlayer.userID, itemChoose, 1, int.Parse(DOEgg.gemPrice));
                        AddPlayerLog.Instance.AddLogBuyItem_Gem(InfoManager.instance.myPlayer.userID, allKind[1], 1, 0);
                    }
                }
                SoundController.myInstant.playSUI("Random");
                uiShop.OpenWindowRandomPet(allKind[1], UIShop.StateRandomPet.GetNewPet);
            }
            else if (allKind[0] == "SuccessUpgrade")
            {
                if (DOEgg != null)
                {
                    if (DOEgg.typePrice == "Gold")
                    {
                        AddPlayerLog.Instance.AddLogBuyItem_Gold(InfoManager.instance.myPlayer.userID, itemChoose, 1, int.Parse(DOEgg.goldPrice));
                        AddPlayerLog.Instance.AddLogBuyItem_Gold(InfoManager.instance.myPlayer.userID, allKind[1], 1, 0);
                    }
                    else
                    {
                        AddPlayerLog.Instance.AddLogBuyItem_Gem(InfoManager.instance.myPlayer.userID, itemChoose, 1, int.Parse(DOEgg.gemPrice));
                        AddPlayerLog.Instance.AddLogBuyItem_Gem(InfoManager.instance.myPlayer.userID, allKind[1], 1, 0);
                    }
                }
                // This log always uses the egg's gold price and reads field 2 as the level.
                AddPlayerLog.Instance.AddLogUpgrade(InfoManager.instance.myPlayer.userID, allKind[1], 1, int.Parse(allKind[2]), int.Parse(DOEgg.goldPrice));
                uiShop.OpenWindowRandomPet(allKind[1], UIShop.StateRandomPet.UpgradePet);
                SoundController.myInstant.playSUI("Random");
            }
            else if (allKind[0] == "SuccessGetMoney")
            {
                // The gold amount from field 1 is logged under "Gold0001".
                AddPlayerLog.Instance.AddLogRecieve(InfoManager.instance.myPlayer.userID, "Gold0001", int.Parse(allKind[1]));
                uiShop.OpenWindowRandomPet(allKind[1], UIShop.StateRandomPet.GetMoney);
                SoundController.myInstant.playSUI("Random");
            }
            else if (allKind[0].Substring(7) == "don't have gem")
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("Go to gem shop"),
                    delegate ()
                    {
                        InfoManager.instance.ButtonStore2_Gem();
                        uiShop.CloseWindowItemAnim();
                    }
                    , true, true);
            }
            else if (allKind[0].Substring(7) == "don't have gold")
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("Go to gold shop"),
                    delegate ()
                    {
                        InfoManager.instance.ButtonStore2_Gold();
                        uiShop.CloseWindowItemAnim();
                    }
                    , true, true);
            }
            else
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("BuyFail"),
                    delegate ()
                    {
                    }
                    , true);
            }
        }
    }

    public void Callback_BuyTresure(Result result)
    {
        InfoManager.instance.uiInfo.DeactiveLoadingScreen();

        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            Debug.Log(result.text);
            // "SuccessBuy,<itemID>" advances the OpenItem quest, logs the item and opens the
            // random-item window.
            string[] allKind = result.text.Split(',');

            if (allKind[0] == "SuccessBuy")
            {
                UpdatingQuest.instance.UpdateQuest("OpenItem", 1);

                AddPlayerLog.Instance.AddLogBuyItem_Gold(InfoManager.instance.myPlayer.userID, allKind[1], 1, 0);
                SoundController.myInstant.playSUI("Random");
                uiShop.OpenWindowRandomItem(allKind[1]);
            }
            else if (allKind[0].Substring(7) == "Inventory Full")
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("Inventory Full"),
                    delegate ()
                    {
                    }
                    , true);
            }
            else if (allKind[0].Substring(7) == "don't have gem")
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("Go to gem shop"),
                    delegate ()
                    {
                        InfoManager.instance.ButtonStore2_Gem();
                        InfoManager.instance.ButtonCloseInventory();
                        uiShop.CloseTresureShop();
                    }
                    , true,true);
            }
            else if (allKind[0].Substring(7) == "don't have gold")
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("Go to gold shop"),
                    delegate ()
                    {
                        InfoManager.instance.ButtonStore2_Gold();
                        InfoManager.instance.ButtonCloseInventory();
                        uiShop.CloseTresureShop();
                    }
                    , true, true);
            }
            else
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("BuyFail"),
                    delegate ()
                    {
                    }
                    , true);
            }
        }
    }

    public void Callback_DestroyCraft(Result result)
    {
        // Errors here only close the dialog, with no return to LoginScene.
        if (result.error != null)
        {
            Debug.Log(result.error);
            InfoManager.instance.uiInfo.DeactiveLoadingScreen();
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                null
                , true);
        }
        else
        {
            Debug.Log(result.text);

            // On "Success" the inventory is reloaded and the loading screen is left up; a failure
            // hides it after the dialog.
            if (result.text == "Success")
            {
                //Get Inventory
                InfoManager.instance.RefreshDataItemInventory();
            }
            else
            {
                MessageDialog.instance.ShowMessageDialog(
                        LanguageSystem.Instance.GetMessage("Craft-Sell-Fail"),
                        null
                        , true);

                InfoManager.instance.uiInfo.DeactiveLoadingScreen();
            }
        }
    }

    public void Callback_CraftItem(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);
            InfoManager.instance.uiInfo.DeactiveLoadingScreen();
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                null
                , true);
        }
        else
        {
            Debug.Log(result.text);
            InfoManager.instance.uiInfo.DeactiveLoadingScreen();
            // The reply is ':'-separated. "Success:<id>" opens the craft result, and
            // "<status>:notenough" reports missing resources.
            string[] dataSplit = result.text.Split(':');

            if (dataSplit[0] == "Success")
            {
                uiShop.OpenWindowCraftItem(dataSplit[1]);
            }
            else if (dataSplit[1] == "notenough")
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("EmptyResource"),
                    null,
                    true);
            }
            else
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("Error"),
                    null,
                    true);
            }
        }
    }

    public void Callback_BuildItem(Result result)
    {
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                null
                , true);
        }
        else
        {
            InfoManager.instance.uiInfo.DeactiveLoadingScreen();
            
            // "Success:<id>" opens the random craft result. Failure codes after ':' are "lv", "rs"
            // and "gl", and other codes show nothing.
            string[] dataSplit = result.text.Split(':');

            if (dataSplit[0] == "Success")
            {
                uiShop.OpenWindowCraftRandomItem(dataSplit[1]);
            }
            else
            {   
                Debug.Log(result.text);

                string[] failType = result.text.Split(':');
                
                if (failType[1] == "lv")
                {
                    MessageDialog.instance.ShowMessageDialog(
                        LanguageSystem.Instance.GetMessage("Craft-Fail-LV"),
                        null,
                        true);
                }
                else if (failType[1] == "rs")
                {
                    MessageDialog.instance.ShowMessageDialog(
                        LanguageSystem.Instance.GetMessage("Craft-Fail-RS"),
                        null,
                        true);
                }
                else if (dataSplit[1] == "gl")
                {
                    MessageDialog.instance.ShowMessageDialog(
                            LanguageSystem.Instance.GetMessage("Go to gold shop"),
                            null,
                            true);
                }
            }
        }
    }

    public void Callback_BuyDeck(Result result)
    {
        InfoManager.instance.uiInfo.DeactiveLoadingScreen();

        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(
                LanguageSystem.Instance.GetMessage("Error"),
                delegate ()
                {
                    Application.LoadLevel("LoginScene");
                }
                , true);
        }
        else
        {
            Debug.Log(result.text);
            // The reply is comma-separated, like the egg and treasure replies. Field 1 carries the
            // card ID on success.
            string[] allKind = result.text.Split(',');
            Debug.Log(allKind[0].Substring(7));
            if (allKind[0] == "SuccessBuy")
            {
                UpdatingQuest.instance.UpdateQuest("OpenCard", 1);

                // The deck's price currency decides which log call runs, using itemChoose from
                // WaitBuyDeck.
                DataObject dataItemFromRes = Data.Instance.GetDeckData(itemChoose);

                if (dataItemFromRes.typePrice == "Gold")
                {
                    AddPlayerLog.Instance.AddLogBuyItem_Gold(InfoManager.instance.myPlayer.userID, itemChoose, 1, int.Parse(dataItemFromRes.goldPrice));
                }
                else if (dataItemFromRes.typePrice == "Gem")
                {
                    AddPlayerLog.Instance.AddLogBuyItem_Gem(InfoManager.instance.myPlayer.userID, itemChoose, 1, int.Parse(dataItemFromRes.gemPrice));
                }
                SoundController.myInstant.playSUI("Random");
                uiShop.OpenWindowRandomCard(allKind[1]);
            }
            else if (allKind[0].Substring(7) == "Inventory Full")
            {
                Debug.Log("Show Dialog error");
                MessageDialog.instance.ShowMessageDialog(
                        LanguageSystem.Instance.GetMessage("Inventory Full"),
                        delegate ()
                        {
                        }
                        , true);
            }
            else if (allKind[0].Substring(7) == "don't have gem")
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("Go to gem shop"),
                    delegate ()
                    {
                        InfoManager.instance.ButtonStore2_Gem();
                        InfoManager.instance.ButtonCloseInventory();
                        uiShop.CloseDeckShop();
                    }
                    , true, true);
            }
            else if (allKind[0].Substring(7) == "don't have gold")
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("Go to gold shop"),
                    delegate ()
                    {
                        InfoManager.instance.ButtonStore2_Gold();
                        InfoManager.instance.ButtonCloseInventory();
                        uiShop.CloseDeckShop();
                    }
                    , true, true);
            }
            else
            {
                MessageDialog.instance.ShowMessageDialog(
                    LanguageSystem.Instance.GetMessage("BuyFail"),
                    delegate ()
                    {
                    }
                    , true);
            }
        }
    }

    public void Callback_SellItem(Result result)
    {
        // Both reply fields are logged before any check.
        Debug.Log(result.text);
        Debug.Log(result.error);

        if (result.error != null)
        {
            MessageDialog.instance.ShowMessageDialog(
                        LanguageSystem.Instance.GetMessage("Error"),
                        delegate ()
                        {
                            uiShop.CloseWindowSellItem();
                        }
                        , true);
        }
        else
        {
            if (result.text == "Success")
            {
                DataObject dataItemFromRes = Data.Instance.GetItemData(UIShop.instance.itemSelectID);

                SoundController.myInstant.playSUI("cash1");
                uiShop.CloseWindowSellItem();
                uiShop.groupDisplay.SetActive(false);
                // On success the selection is cleared and the sell button hidden before the
                // inventory is reloaded, so no stale selection remains.
                UIShop.instance.itemSelectUnique = string.Empty;
                UIShop.instance.itemSelectID = string.Empty;
                uiShop.btnSellItem.SetActive(false);
                InfoManager.instance.RefreshDataItemInventory();
            }
            else
            {
                SoundController.myInstant.playSUI("unable");
                MessageDialog.instance.ShowMessageDialog(
                        LanguageSystem.Instance.GetMessage("SellFail"),
                        delegate ()
                        {
                            uiShop.CloseWindowSellItem();
                        }
                        , true);
            }
        }
    }

    public void Callback_SellCard(Result result)
    {
        Debug.Log(result.text);
        Debug.Log(result.error);

        if (result.error != null)
        {
            // Only the card error path calls DeactiveLoadingScreenAll.
            InfoManager.instance.uiInfo.DeactiveLoadingScreenAll();

            MessageDialog.instance.ShowMessageDialog(
                        LanguageSystem.Instance.GetMessage("Error"),
                        delegate ()
                        {
                            uiShop.CloseWindowSellCard();
                        }
                        , true);
        }
        else
        {
            if (result.text == "Success")
            {
                DataObject dataItemFromRes = Data.Instance.GetCardData(UIShop.instance.itemSelectID);

                uiShop.CloseWindowSellCard();
                uiShop.groupDisplayCardInfo.SetActive(false);
                // The selection is cleared before the card inventory reloads.
                UIShop.instance.itemSelectUnique = string.Empty;
                UIShop.instance.itemSelectID = string.Empty;
                uiShop.btnSellCard.SetActive(false);
                InfoManager.instance.RefreshDataCardInventory();
            }
            else
            {
                MessageDialog.instance.ShowMessageDialog(
                        LanguageSystem.Instance.GetMessage("SellFail"),
                        delegate ()
                        {
                            uiShop.CloseWindowSellCard();
                        }
                        , true);
            }
        }
    }

    public void Callback_Purchase(Result result)
    {
        // Errors show the raw error text, and the dialog's action does nothing.
        if (result.error != null)
        {
            MessageDialog.instance.ShowMessageDialog(
                result.error,
                delegate ()
                {
                    return;
                }
                , true);
        }
        else
        {
            // The reply is ':'-separated. "Success:Pending:<token>:<id>" starts the store step,
            // "Success:Success" refreshes and "Success:Cancel" only logs.
            string[] textSplit = result.text.Split(':');

            Debug.Log(result.text);
            if (textSplit[0] == "Success")
            {
                if (textSplit[1] == "Pending")
                {
                    // The token and ID are stored so that the next Purchase call sends the token
                    // back.
                    purchasePickupID = textSplit[3];
                    tokenPurchase = textSplit[2];
                    DataObject dataItemFromRes = Data.Instance.GetPurchaseData(purchasePickupID);

                    purchaseObjPickup = dataItemFromRes;

                    string keyStore = string.Empty;

                    puchaseBundleIAP = dataItemFromRes.keyStoreAndroid;

                    if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {

                    }
                    else
                    {
                        // On every platform except iPhone, the Google billing purchase starts with
                        // the product's Android key.
                        Prime31.GoogleIAB.purchaseProduct(purchaseObjPickup.keyStoreAndroid);
                    }
                }
                else if (textSplit[1] == "Success")
                {
                    // A completed promotion refreshes the promotion state and plays the cash
                    // sound.
                    InfoManager.instance.RefreshAfterPurchasePromotion();
                    SoundController.myInstant.playSUI("cash1");
                }
                else if (textSplit[1] == "Cancel")
                {
                    Debug.Log("Purchase cancel");
                }
            }
        }
    }

    public void Callback_BuyGem(Result result)
    {
        if (result.error != null)
        {
            MessageDialog.instance.ShowMessageDialog(
                result.error,
                delegate ()
                {
                    return;
                }
                , true);
        }
        else
        {
            string[] textSplit = result.text.Split(':');

            Debug.Log(result.text);
            if (textSplit[0] == "Success")
            {
                // Gem packs follow the same pending flow but look the ID up in the gem table.
                if (textSplit[1] == "Pending")
                {
                    purchasePickupID = textSplit[3];
                    tokenPurchase = textSplit[2];

                    DataObject dataItemFromRes = Data.Instance.GetGemData(purchasePickupID);

                    purchaseObjPickup = dataItemFromRes;

                    puchaseBundleIAP = dataItemFromRes.keyStoreAndroid;

                    string keyStore = string.Empty;

                    if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {

                    }
                    else
                    {
                        Prime31.GoogleIAB.purchaseProduct(purchaseObjPickup.keyStoreAndroid);
                    }

                    // The loading screen is shown again after the store purchase starts, and a
                    // later Success or Cancel reply hides or refreshes it.
                    InfoManager.instance.uiInfo.ActiveLoadingScreen(false,false);
                }
                else if (textSplit[1] == "Success")
                {
                    // A completed gem purchase reloads player data and plays the cash sound.
                    InfoManager.instance.RefreshDataPlayer(true);
                    SoundController.myInstant.playSUI("cash1");
                }
                else if (textSplit[1] == "Cancel")
                {
                    Debug.Log("Purchase cancel");
                    // On cancel the loading screen is hidden and the cancel sound plays.
                    InfoManager.instance.uiInfo.DeactiveLoadingScreen();
                    SoundController.myInstant.playSUI("Discard_Back_Cancel");
                }
            }
        } 
    }

    public void Callback_BuyGold(Result result)
    {
        if (result.error != null)
        {
            MessageDialog.instance.ShowMessageDialog(
                result.error,
                delegate ()
                {
                    return;
                }
                , true);
        }
        else
        {
            // Replies are ':'-separated. "Success" reloads player data; otherwise field 1 is shown
            // as the message, so a failure reply needs a ':' part.
            string[] textSplit = result.text.Split(':');

            if (textSplit[0] == "Success")
            {
                InfoManager.instance.RefreshDataPlayer(true);
                SoundController.myInstant.playSUI("cash1");
            }
            else
            {
                MessageDialog.instance.ShowMessageDialog(
                    textSplit[1],
                    delegate ()
                    {
                        return;
                    }
                    , true);
                SoundController.myInstant.playSUI("Discard_Back_Cancel");
            }
        }
    }

    public void Callback_BuyMeat(Result result)
    {
        if (result.error != null)
        {
            MessageDialog.instance.ShowMessageDialog(
                result.error,
                delegate ()
                {
                    return;
                }
                , true);
        }
        else
        {
            // Meat replies follow the same layout as gold, with "Success" or a message in field 1.
            string[] textSplit = result.text.Split(':');

            if (textSplit[0] == "Success")
            {
                InfoManager.instance.RefreshDataPlayer(true);
                SoundController.myInstant.playSUI("cash1");
            }
            else
            {
                MessageDialog.instance.ShowMessageDialog(
                    textSplit[1],
                    delegate ()
                    {
                        return;
                    }
                    , true);
                SoundController.myInstant.playSUI("Discard_Back_Cancel");
            }
        }
    }
    #endregion


}
