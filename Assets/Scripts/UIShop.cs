/*
 * Runs the shop screen's UI. It switches shop tabs, opens and closes windows, fills the hero, pet,
 * dice, egg, item, card and collection detail panels from ShopManager and Data lookups, and passes
 * buy, sell, equip, upgrade and craft requests on to ShopManager. Most windows use paired NGUI
 * tweens: an open method activates a root and restarts the first UITweener on it, a close method
 * restarts the second, and a separate ByTween or ByAnim method deactivates the root. The Select
 * methods write selection fields such as windowSelectItemID, itemSelectID, itemSelectUnique and
 * itemSelectSlot, and the button handlers read them later, so a selection has to happen before its
 * buttons act. Reveal coroutines for eggs, treasures, decks, crafting and hero unlocks spawn
 * models and effects, move through timed stages and wait for clicks, and most of them end with an
 * InfoManager refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using PokeT;

/// <summary>
/// Every public reference is assigned in the Inspector, and the Header attributes group the fields
/// by the window they drive. The static instance lets other scripts reach the component without a
/// scene lookup.
/// </summary>
public class UIShop : MonoBehaviour {
	#region /// <summary> Value </summary>
	[Header("======== Grid Scroll Dice ==========")]
	public Transform gridScrollDice;
	public Transform gridScrollHero;
	public Transform gridScrollPet;
	public Transform gridScrollTresure;
	public Transform gridScrollDeck;
	public Transform gridScrollGold;
	public Transform gridScrollGem;
	public Transform gridScrollMeat;

    public GameObject ObjectPref;
    public GameObject ObjectPrefShop2;
    public GameObject ObjectPrefEgg;
    public GameObject ObjectPrefTresure;
	public GameObject ObjectPrefDeck;
	public GameObject slotItemObjectPref;
	public GameObject slotCardObjectPref;
	public GameObject itemCollectionObjectPref;
	public GameObject cardCollectionObjectPref;

	[Header("======== Root Shop =========")]
    public GameObject rootDiceShop;
    public GameObject rootHeroShop;
    public GameObject rootPetShop;
    public GameObject rootGoldShop;
    public GameObject rootGemShop;
	public GameObject rootMeatShop;
	[Header("======== Window Select Item ========")]
    public string windowSelectItemID;
    public GameObject rootWindowSelectItem;
	public GameObject rootTweenWindowSelectItem;
	public GameObject rootLevelSlot;
    public GameObject rootConfirmUpgradeSelectItem;
    public GameObject rootConfirmUpgradeSelectItemAnim;
    public GameObject btnBuyGold;
    public GameObject btnBuyGem;
    public GameObject btnUpgrade;
    public GameObject btnUpgradeMax;
    public GameObject btnPreview;
	public GameObject btnRemove;
	public GameObject btnGoldConfirmSelectItem;
	public GameObject btnGemConfirmSelectItem;
	public GameObject modelFloorPreview;
	/// <summary>
	/// Both arrays are indexed 0 to 3 for ranks C, R, E and U in OpenWindowItem, which clears all
	/// four first and then lights one, so each needs at least four entries.
	/// </summary>
	public GameObject[] rankClass;
    public GameObject[] starRank;
    /// <summary>
    /// SetSlotLevel switches these on from index 0 up to the item's level. A level above the array
    /// length simply lights all of them.
    /// </summary>
    public GameObject[] levelSlot;
    public GameObject gridSelect;
    public Text itemName;
    public Text levelText;
    public Text levelStatText;
    public Text levelStatTextNext;
    public Text skillDescriptText;
    public Text priceBuyGoldText;
    public Text priceGemText;
    public Text priceUpgradeText;
    public GameObject animSuccessObj;
    public GameObject groupStatOld;
    public GameObject groupStatNext;
    public Image goldStatSlider;
    public Image scoreStatSlider;
    public Image expStatSlider;
    public Image controlStatSlider;
    public Image luckStatSlider;
    public Image goldStatSliderNext;
    public Image scoreStatSliderNext;
    public Image expStatSliderNext;
    public Image controlStatSliderNext;
    public Image luckStatSliderNext;
	public Image goldStatSliderNext2;
	public Image scoreStatSliderNext2;
	public Image expStatSliderNext2;
	public Image controlStatSliderNext2;
	public Image luckStatSliderNext2;
	public Text textStatGoldOld;
    public Text textStatScoreOld;
    public Text textStatExpOld;
    public Text textStatControlOld;
    public Text textStatLuckOld;
    public Text textStatGoldNew;
    public Text textStatScoreNew;
    public Text textStatExpNew;
    public Text textStatControlNew;
    public Text textStatLuckNew;
    public Image imgItem;
    public RawImage rawImgItem;
    public Transform pointModel;
    /// <summary>
    /// The 3D model shown in the select-item window. OpenWindowItem destroys it and builds a new
    /// one on every call, and WaitAnimationUpgradeHeroPetDice plays hero animations on it.
    /// </summary>
    [HideInInspector] public GameObject modelItem;
    /// <summary>
    /// Created anew by OpenWindowItem whenever a model ID is given. It becomes both the render
    /// target of cameraRenderTexture and the texture of rawImgItem, and the previous texture is
    /// released and destroyed first.
    /// </summary>
    [HideInInspector] public RenderTexture renderTexture;
    public Camera cameraRenderTexture;
    /// <summary>
    /// Read by WaitAnimationUpgradeHeroPetDice. Its first character, H, P or D, picks the Data
    /// lookup and the InfoManager refresh, so it must be set before OpenWindowUpgradeHeroPetDice is
    /// called.
    /// </summary>
    public string itemSelectIDUpgrade;
    public int itemSelectLevelCurrent;
    public Transform pointEffectSelectItemFront;
    public Transform pointEffectSelectItemBack;

	[Header("======== Window Preview Dice ==========")]
	public GameObject rootWindowPreviewDice;
	public GameObject rootTweenPreviewDice;
	public Transform pointModelWindowPreview;
	[HideInInspector] public RenderTexture renderTextureWindowPreview;
	public RawImage rawImgPreviewDice;
	public Camera cameraRenderTextureWindowPreview;
	/// <summary>
	/// Guards the preview coroutine. OpenWindowPreviewDice starts a new one only while this is
	/// false, and setting it back to false ends that coroutine's spawn loop on its next frame.
	/// </summary>
	public bool isOpenWindowPreview;

    [Header("======== Window Random Pet ========")]
    public GameObject rootWindowRandomPet;
    public GameObject rootTweenWindowRandomPet;
	public Text textPetName;
	public Text textMoney;
	public GameObject objLevelUp;
	public GameObject ObjChestGold;
	public Transform pointModelRandomPet;
    public Transform pointEffectFrontPet;
    public Transform pointEffectBackPet;
    public GameObject[] starPet;
	public GameObject effectIdlePet;
	public GameObject effectTabOpenPet;
	public GameObject effectOpenPet;
	public GameObject effectClass1;
	public GameObject effectClass2;
	public GameObject effectClass3;
	/// <summary>
	/// Bundle ID of the egg model spawned at the start of WaitAnimationRandomPet. It must be set
	/// before OpenWindowRandomPet runs.
	/// </summary>
	public string petSelectEggID;
	#region /// <summary> enum StateRandomPet </summary>
	/// <summary>
	/// Outcome passed to OpenWindowRandomPet. GetNewPet and UpgradePet both reveal the pet model,
	/// and UpgradePet also plays the level-up badge. GetMoney shows the gold chest instead and uses
	/// the string argument as the text to display.
	/// </summary>
	public enum StateRandomPet
	{
		GetNewPet,
		UpgradePet,
		GetMoney,
	}
	#endregion

	[Header("======== Window Random Item =========")]
	public GameObject rootWindowRandomItem;
	public GameObject rootTweenWindowRandomItem;
	public Text textItemName;
	
	public GameObject rootItemRandomDisplay;
	public Image imgRandomItem;

	public GameObject objChestNormal;
	public GameObject objChestExpert;

	/// <summary>
	/// Four rank backgrounds indexed C, R, E, U by the item and craft reveals. Those coroutines
	/// clear all four before lighting one and clear them again afterwards.
	/// </summary>
	public GameObject[] bgRankItem;
	/// <summary>
	/// A rank U reveal lights five stars in turn, so at least five entries are needed.
	/// </summary>
	public GameObject[] starItem;
	
	public Transform pointTreasure;
	public Transform pointEffectFrontItem;
	public Transform pointEffectBackItem;
	public Transform pointEffectOpen;

	public GameObject effectOpenPref;
	public GameObject effectOpenPref2;

	/// <summary>
	/// Bundle ID of the treasure model that WaitAnimationRandomItem spawns and opens before showing
	/// the won item.
	/// </summary>
	public string itemSelectTresureID;

	[Header("======== Window Random Card =========")]
	public GameObject rootWindowRandomCard;
	public GameObject rootTweenWindowRandomCard;

	public Transform pointModelDeckCard;
	public Transform pointEffectFrontCard;
	public Transform pointEffectBackCard;

	/// <summary>
	/// Bundle ID of the deck model used in WaitAnimationRandomCard. An empty value is replaced
	/// there by the literal default, and that default then stays in this field.
	/// </summary>
	public string itemSelectDeckID;

	public GameObject effectCardOpen;
	public GameObject effectCardIdle;

    [Header("========= Window Unlock Hero =========")]
    public GameObject rootWindowUnlockHero;
    public GameObject rootTweenWindowUnlockHero;
    public Image unlockHeroIconImg;
    public GameObject unlockAnimationHero;
    public GameObject unlockAnimationEffect;
    public GameObject[] startUnlockHero;
    public string itemSelectHeroID;

	[Header("======== Item Shop =======")]
    public string itemSelectID;
    /// <summary>
    /// Separates copies that share one itemID. The equip slot arrays in ShopManager store this
    /// value rather than the item ID, and selling sends it too.
    /// </summary>
    public string itemSelectUnique;
    /// <summary>
    /// Index into ShopManager's inventory slot object lists (and the craft list for items). It is
    /// used to redraw the selected entry after equipping or unequipping.
    /// </summary>
    public int itemSelectSlot;
    public GameObject rootItemShopDisplay;
    public GameObject rootWindowConfirmSellItem;
    public GameObject rootWindowConfirmSellItemAnim;
    public GameObject rootWindowDisplaySelect;
    public GameObject groupDisplay;
    public GameObject[] rankGroupDisplay;
    public GameObject rootTresureShop;
    public Transform gridLayoutItemShop;
    /// <summary>
    /// Index i pairs with ShopManager.instance.uniqueItemInSlotEquip[i]. ButtonEquipmentItemToSlot
    /// fills indexes 0 to 2, so at least three slots are expected.
    /// </summary>
    public ItemSlotPlayer[] itemSlotPlayer;
    public Image ImgDisplayItemSelect;
    public Text textNameDisplayItemSelect;
    public Text textUpgradeDisplayItemSelect;
    public Text textStatGoldDisplayItemSelect;
    public Text textStatScoreDisplayItemSelect;
    public Text textStatExpDisplayItemSelect;
    public Text textStatControlDisplayItemSelect;
    public Text textStatLuckDisplayItemSelect;
    public Image statGoldSliderItemSelect;
    public Image statScoreSliderItemSelect;
    public Image statExpSliderItemSelect;
    public Image statControlSliderItemSelect;
    public Image statLuckSliderItemSelect;
    public Text textDiscriptionDisplayItemSelect;
    public Text textPriceSell;
    public GameObject btnUpgradeDisplayItem;
    public GameObject btnEquipment;
    public GameObject btnUnEquipment;
    public GameObject btnSellItem;
    /// <summary>
    /// The inventory button passed to the last Select call. Its normal color is replaced with its
    /// highlighted color to mark the selection.
    /// </summary>
    public Button btnItemSlotSelect;

	[Header("========= Window Upgrade Item ==========")]
	public GameObject rootWindowUpgradeItem;
	public GameObject rootWindowUpgradeItemAnim;
	public GameObject rootWindowConfirmUpgradeItem;
	public GameObject rootWindowConfirmUpgradeItemAnim;
	public GameObject btnCloseItem;
	public Image imgItemUpgrade;
	public GameObject btnCallWindowConfirmUpgrade;
	public GameObject btnUpgradeWindowGold;
	public GameObject btnUpgradeWindowGem;
	public GameObject btnUpgradeWindowMax;
	public Text textPriceUpgradeGold;
	public Text textPriceUpgradeGem;
	public Text textAmountUpgrade;
	public GameObject[] rankBGUpgradeItem;
	/// <summary>
	/// Level pips in the upgrade window. The maxed branch of WaitAnimationUpgradeItemRandom
	/// switches on indexes 0 to 10, so eleven entries are needed.
	/// </summary>
	public GameObject[] objLevelItem;
	public GameObject rootOldStat;
	public GameObject rootUpgradeStat;
	public Text textLevelOld;
	public Text textLevelNew;
	public Image statSliderGoldOld;
	public Image statSliderScoreOld;
	public Image statSliderExpOld;
	public Image statSliderControlOld;
	public Image statSliderLuckOld;
	public Image statSliderGoldOld2;
	public Image statSliderScoreOld2;
	public Image statSliderExpOld2;
	public Image statSliderControlOld2;
	public Image statSliderLuckOld2;
	public Image statSliderGoldUpgrade;
	public Image statSliderScoreUpgrade;
	public Image statSliderExpUpgrade;
	public Image statSliderControlUpgrade;
	public Image statSliderLuckUpgrade;
	public Text textStatGoldOldUpgrade;
	public Text textStatScoreOldUpgrade;
	public Text textStatExpOldUpgrade;
	public Text textStatControlOldUpgrade;
	public Text textStatLuckOldUpgrade;
	public Text textStatGoldNewUpgrade;
	public Text textStatScoreNewUpgrade;
	public Text textStatExpNewUpgrade;
	public Text textStatControlNewUpgrade;
	public Text textStatLuckNewUpgrade;
	public GameObject animationItemUpgradeObject;
	public AudioSource successSound;
	public AudioSource failSound;
	public GameObject rootImgItemUpgrade;
	/// <summary>
	/// WaitAnimationUpgradeItemRandom raises and then lowers the alpha of entries 0, 1 and 2, so at
	/// least three are required.
	/// </summary>
	public Image[] glowObjectUpgrade;
	public Transform pointEffectUpgrade;
	public GameObject effectInitUpgrade;
	public GameObject effectSuccessUpgrade;
	public GameObject effectFailUpgrade;
	public GameObject stampSuccess;
	public GameObject stampFail;

	[Header("======== Item Collection =========")]
	public GameObject rootWindowCollectionItem;
	public GameObject rootWindowCollectionItemDescription;
	public GameObject rootWindowCollectionItemDescriptionAnim;
	public Transform gridItemCollection;
	public Image imgItemCD;
	public Text textNameCD;
	public Text textStatGoldCD;
	public Text textStatScoreCD;
	public Text textStatExpCD;
	public Text textStatControlCD;
	public Text textStatLuckCD;
	public Text textDiscriptionCD;
	public Image statSliderGoldCD;
	public Image statSliderScoreCD;
	public Image statSliderExpCD;
	public Image statSliderControlCD;
	public Image statSliderLuckCD;

	[Header("======== Card Shop =======")]
	public GameObject rootCardShopDisplay;
	public Transform gridLayoutCardShop;
	/// <summary>
	/// Index i pairs with ShopManager.instance.uniqueCardInSlotEquip[i]. IsCanEquipmentCard reads
	/// that array up to this array's length.
	/// </summary>
	public ItemSlotPlayer[] cardSlotPlayer;
	public GameObject groupDisplayCardInfo;
	public Image ImgDisplayCardSelect;
	public Text textNameDisplayCardSelect;
	public Text textDiscriptionDisplayCardSelect;
	public GameObject rootDeckShop;
	public Transform gridLayoutDeckShop;

	public GameObject rootWindowConfirmSellCard;
	public GameObject rootWindowConfirmSellCardAnim;
	public Text textPriceSellCard;

	public GameObject btnEquipmentCard;
	public GameObject btnUnEquipmentCard_1;
	public GameObject btnUnEquipmentCard_2;
	public GameObject btnSellCard;

	[Header("======== Card Collection =======")]
	public GameObject rootWindowCollectionCard;
	public GameObject rootWindowCollectionCardDescription;
	public GameObject rootWindowCollectionCardDescriptionAnim;
	public Transform gridCardCollection;
	public Image imgCardCD;
	public Text textCardNameCD;
	public Text textCardDiscriptionCD;

    [Header("============ Pet Collection =============")]
    public GameObject rootWindowCollectionPet;
    public GameObject rootWindowCollectionPetDescription;
    public GameObject rootWindowCollectionPetDescriptionAnim;
    public Image imgPetCD;
    public Text textPetNameCD;
    public Text textPetDiscriptionCD;
    public Transform gridPetCollection;
    public GameObject petCollectionObjectPref;
    public GameObject petCollectionButton;

    [Header("============ Promotion Purchase =============")]
    public GameObject root_Purchase;
    public GameObject root_Purchase_Anim;
    public GameObject gridPurchasePromo;
    public GameObject prefItemPurchasePromo;
    public GameObject prefItemInPurchasePromo;

    [Header("============ Window Craft Item ============")]
    public GameObject root_WindowCraftItem;
    public GameObject root_WindowCraftItem_Anim;
    public Transform gridWindowCraftItem;
    public Sprite qIcon;
    public ItemObject itemCurrent;
    public ItemObject itemNew;
	public Text craft_GoldPrice;
	/// <summary>
	/// Craft window slots. WaitAnimationCraftItem clears the sprite and rank colour of entries 0 to
	/// 3, so at least four are needed.
	/// </summary>
	public List<ItemObject> itemCraftList = new List<ItemObject>();
    /// <summary>
    /// ButtonCraftItemRandom refuses an empty value with a dialog. WaitAnimationCraftItem resets it
    /// to empty after the reveal, so each craft needs a fresh selection.
    /// </summary>
    public string itemSelectCraft;
    public GameObject efxCraftInSlot;
    public GameObject btnClose;
    public GameObject btnBuild;

    [Header("============ Window Cubic Item ============")]
    public GameObject root_WindowCubicItem;
    public GameObject root_WindowCubicItem_Anim;
    public GameObject root_WindowCubicCollect;
    public GameObject root_WindowCubicCollect_Anim;
    public WindowSell root_WindowCubicComfirm;
    public Transform gridWindowCubicItem;
    public Transform gridWindowCubicCollect;
    public GameObject itemCubicPref;
    public GameObject itemCubicCollectPref;    
    public ItemObject itemObjCubic;
    public Text cubicPriceText;
    /// <summary>
    /// Reset to empty when WaitAnimationCraftItemCubic finishes.
    /// </summary>
    public string itemSelectCubic;
    public GameObject efxCubicInSlot;
    public GameObject btnCloseCubic;
    public GameObject btnBuildCubic;

    /// <summary>
    /// Assigned in Awake. If several UIShop components exist, the last one to wake is the one other
    /// scripts reach.
    /// </summary>
    public static UIShop instance;

	/// <summary>
	/// True while WaitAnimationUpgradeHeroPetDice or WaitAnimationCraftItemCubic runs.
	/// CloseWindowItemAnim, ButtonConfirmUpgradeSelectItem and ButtonBuyItem do nothing while it is
	/// set, so the select window cannot close or take a new order mid-animation.
	/// </summary>
	[HideInInspector]public bool isPlayAnimationUpgrade;

	#endregion

	#region /// <summary> Mono Method </summary>
	/// <summary>
	/// Awake runs before any Start, so other components can already use UIShop.instance from their
	/// own Start.
	/// </summary>
	public void Awake()
    {
        instance = this;
    }

    //--- Root Shop ---------//
    public void OpenHeroShop()
    {
        // The hero, pet and dice tabs form one exclusive group: each of the three Open methods
        // turns its own root on and the other two off.
        SoundController.myInstant.playSUI("Touch_Sound02");
        rootHeroShop.SetActive(true);
        rootPetShop.SetActive(false);
        rootDiceShop.SetActive(false);
    }

    public void OpenPetShop()
    {
        SoundController.myInstant.playSUI("Touch_Sound02");
        rootHeroShop.SetActive(false);
        rootPetShop.SetActive(true);
        rootDiceShop.SetActive(false);
    }

    public void OpenDiceShop()
    {
        SoundController.myInstant.playSUI("Touch_Sound02");
        rootHeroShop.SetActive(false);
        rootPetShop.SetActive(false);
        rootDiceShop.SetActive(true);
    }

    public void OpenGoldShop()
    {
        // Gold, gem and meat form a second exclusive group that is independent of the hero, pet
        // and dice tabs.
        SoundController.myInstant.playSUI("Touch_Sound02");
        rootGoldShop.SetActive(true);
        rootGemShop.SetActive(false);
		rootMeatShop.SetActive(false);
    }

    public void OpenGemShop()
    {
        SoundController.myInstant.playSUI("Touch_Sound02");
        rootGoldShop.SetActive(false);
        rootGemShop.SetActive(true);
		rootMeatShop.SetActive(false);
	}

	public void OpenMeatShop()
	{
		SoundController.myInstant.playSUI("Touch_Sound02");
		rootGoldShop.SetActive(false);
		rootGemShop.SetActive(false);
		rootMeatShop.SetActive(true);
	}

	//--- Item Shop ---------//
	public void OpenItemShop()
	{
		// Item and card inventories share one area. Opening the item view also hides the card info
		// panel so details of a previously selected card do not stay on screen.
		SoundController.myInstant.playSUI("Touch_Sound02");
		rootItemShopDisplay.SetActive(true);
		rootCardShopDisplay.SetActive(false);
		groupDisplayCardInfo.SetActive(false);
	}

    public void OpenGroupDisplayItemShop()
    {
        // Shows the outer detail frame only. Its contents are filled by
        // SelectItemToWindowInventory.
        SoundController.myInstant.playSUI("Touch_Sound02");
        rootWindowDisplaySelect.SetActive(true);
    }

    public void CloseGroupDisplayItemShop()
    {
        SoundController.myInstant.playSUI("Touch_Sound02");
        rootWindowDisplaySelect.SetActive(false);
    }

	public void OpenCardShop()
	{
		// Hides groupDisplay so details of a previously selected item do not show over the card
		// view.
		SoundController.myInstant.playSUI("Touch_Sound02");
		rootItemShopDisplay.SetActive(false);
		rootCardShopDisplay.SetActive(true);
		groupDisplay.SetActive(false);
	}

	public void OpenTresureShop()
	{
		// Tween 0 is enabled, rewound and played forward so the open animation starts from the
		// beginning every time. Index 0 and CloseTresureShop's index 1 follow the order of the
		// UITweener components on the object.
		SoundController.myInstant.playSUI("Touch_Sound02");
		rootTresureShop.SetActive(true);
		rootTresureShop.GetComponents<UITweener>()[0].enabled = true;
		rootTresureShop.GetComponents<UITweener>()[0].ResetToBeginning();
		rootTresureShop.GetComponents<UITweener>()[0].PlayForward();
	}

	public void OpenDeckShop()
	{
		// Same open pattern as the treasure shop: activate the root, then restart tween 0 from its
		// start.
		SoundController.myInstant.playSUI("Touch_Sound02");
		rootDeckShop.SetActive(true);
		rootDeckShop.GetComponents<UITweener>()[0].enabled = true;
		rootDeckShop.GetComponents<UITweener>()[0].ResetToBeginning();
		rootDeckShop.GetComponents<UITweener>()[0].PlayForward();
	}

	//--- Collection ------//
	public void OpenWindowCollectionItem()
	{
		// Collection windows restart tween 0 on the root itself. CloseWindowCollectionItem plays
		// index 1 of the same object.
		SoundController.myInstant.playSUI("Touch_Sound02");
		rootWindowCollectionItem.SetActive(true);
		rootWindowCollectionItem.GetComponents<UITweener>()[0].ResetToBeginning();
		rootWindowCollectionItem.GetComponents<UITweener>()[0].PlayForward();
	}

	public void OpenWindowCollectionCard()
	{
		SoundController.myInstant.playSUI("Touch_Sound02");
		rootWindowCollectionCard.SetActive(true);
		rootWindowCollectionCard.GetComponents<UITweener>()[0].ResetToBeginning();
		rootWindowCollectionCard.GetComponents<UITweener>()[0].PlayForward();
	}

	//--- Upgrade Item---//
	public void OpenWindowUpgradeItem()
	{
		// ShopManager fills the upgrade window before the root is shown, so the opening tween
		// plays over current data.
		SoundController.myInstant.playSUI("Touch_Sound02");
		ShopManager.instance.AddDataToWindowUpgrade();
		rootWindowUpgradeItem.SetActive(true);
		rootWindowUpgradeItemAnim.GetComponents<UITweener>()[0].ResetToBeginning();
		rootWindowUpgradeItemAnim.GetComponents<UITweener>()[0].PlayForward();
	}

	//---  Button ------//
	public void ButtonEquipmentItemToSlot()
    {
        // Sends the equip request to ShopManager with slot argument 0 first, then mirrors the
        // change locally.
        SoundController.myInstant.playSE("+Equip");
        ShopManager.instance.EquipmentItem(itemSelectID, itemSelectUnique,0);
		if(ShopManager.instance.uniqueItemInSlotEquip != null)
		{
			// The local slots are filled in first-empty order. If slot 0 is filled and slot 1 is
			// empty, the item goes to slot 1 and slot 2 is untouched. If all three are filled, no
			// slot changes, but the detail panel and inventory entries below are still redrawn.
			if (ShopManager.instance.uniqueItemInSlotEquip[0] == string.Empty)
			{
				ShopManager.instance.uniqueItemInSlotEquip[0] = itemSelectUnique;
				itemSlotPlayer[0].rootItemObject.SetItemObject_TypeItem(itemSelectSlot, false);
			}
			else if (ShopManager.instance.uniqueItemInSlotEquip[1] == string.Empty)
			{
				ShopManager.instance.uniqueItemInSlotEquip[1] = itemSelectUnique;
				itemSlotPlayer[1].rootItemObject.SetItemObject_TypeItem(itemSelectSlot, false);
			}
			else if (ShopManager.instance.uniqueItemInSlotEquip[2] == string.Empty)
			{
				ShopManager.instance.uniqueItemInSlotEquip[2] = itemSelectUnique;
				itemSlotPlayer[2].rootItemObject.SetItemObject_TypeItem(itemSelectSlot, false);
			}

			// Selecting the same slot again rebuilds the detail panel. ThisItemIsEquip now finds
			// the unique ID, so Equip and Sell are hidden and Unequip is shown.
			SelectItemToWindowInventory(itemSelectSlot,btnItemSlotSelect);

			// The item appears in both the inventory list and the craft inventory list, so both
			// entries at itemSelectSlot are redrawn with the equipped flag true. Both lists must
			// have an entry at that index.
			ItemObject itemInventory = ShopManager.instance.itemInventorySlotObject[itemSelectSlot].GetComponent<ItemObject>();
			itemInventory.SetItemObject_TypeItem(itemSelectSlot, true);

			ItemObject itemInventoryCraft = ShopManager.instance.itemInventoryCraftObject[itemSelectSlot].GetComponent<ItemObject>();
			itemInventoryCraft.SetItemObject_TypeItem(itemSelectSlot, true);
		}
	}

	public void ButtonUnequipmentItemFromSlot()
    {
        SoundController.myInstant.playSUI("Touch_Sound02");
        // The unequip request goes out first. The loop below then clears every local slot whose
        // ItemObject holds the selected unique ID.
        ShopManager.instance.UnequipmentItem(itemSelectID, itemSelectUnique, 0);

		if (ShopManager.instance.uniqueItemInSlotEquip != null)
		{
			for (int i = 0; i < itemSlotPlayer.Length; i++)
			{
				// Matching by unique ID clears only the slot holding this exact copy, even when
				// another slot holds a copy with the same itemID.
				if (itemSlotPlayer[i].rootItemObject.uniqueSlot == itemSelectUnique)
				{
					Debug.Log("ItemSlot is : " + i);
					ShopManager.instance.uniqueItemInSlotEquip[i] = string.Empty;
					itemSlotPlayer[i].rootItemObject.SetItemObject_TypeItem(-1, false);
					itemSlotPlayer[i].rootItemObject.imgItem.sprite = null;
					itemSlotPlayer[i].rootItemObject.nameText.text = string.Empty;
					itemSlotPlayer[i].rootItemObject.passiveText.text = string.Empty;

					// All rank frames are hidden and then index 4 alone is switched on, so
					// rankObjectSlot needs at least five entries.
					for (int c = 0; c < itemSlotPlayer[i].rootItemObject.rankObjectSlot.Length; c++)
					{
						itemSlotPlayer[i].rootItemObject.rankObjectSlot[c].SetActive(false);
					}

					itemSlotPlayer[i].rootItemObject.rankObjectSlot[4].SetActive(true);
				}
			}
				
			// Passing -1 rebuilds the detail panel. itemSelectSlot changes only if
			// SelectInventoryItem returns data for -1; otherwise the redraw below uses the slot
			// selected earlier.
			SelectItemToWindowInventory(-1, btnItemSlotSelect);

			// Both the inventory and the craft inventory entries for the selection are redrawn
			// with the equipped flag false.
			ItemObject itemInventory = ShopManager.instance.itemInventorySlotObject[itemSelectSlot].GetComponent<ItemObject>();
			itemInventory.SetItemObject_TypeItem(itemSelectSlot, false);

			ItemObject itemInventoryCraft = ShopManager.instance.itemInventoryCraftObject[itemSelectSlot].GetComponent<ItemObject>();
			itemInventoryCraft.SetItemObject_TypeItem(itemSelectSlot, false);
		}
	}

	public void ButtonEquipmentCardToSlot()
	{
		SoundController.myInstant.playSE("+Equip");

		// slotIdx is 1-based. It is 1 when card slot 0 is empty, 2 when slot 0 is filled and slot
		// 1 is empty, and 0 when both are filled, in which case no request is sent and nothing
		// changes.
		int slotIdx = 0;
		if (ShopManager.instance.uniqueCardInSlotEquip[0] == string.Empty)
		{
			slotIdx = 1;
		}
		else if (ShopManager.instance.uniqueCardInSlotEquip[1] == string.Empty)
		{
			slotIdx = 2;
		}

		if (slotIdx != 0)
		{
			// Cards pass their 1-based slot number to EquipmentItem, while items pass 0.
			ShopManager.instance.EquipmentItem(itemSelectID, itemSelectUnique, slotIdx);

			if (ShopManager.instance.uniqueCardInSlotEquip != null)
			{
				// Uses the same first-empty order as slotIdx above, so the local array records the
				// card in the slot number that was sent.
				if (ShopManager.instance.uniqueCardInSlotEquip[0] == string.Empty)
				{
					ShopManager.instance.uniqueCardInSlotEquip[0] = itemSelectUnique;
					cardSlotPlayer[0].rootItemObject.SetItemObject_TypeCard(itemSelectSlot, false);
				}
				else if (ShopManager.instance.uniqueCardInSlotEquip[1] == string.Empty)
				{
					ShopManager.instance.uniqueCardInSlotEquip[1] = itemSelectUnique;
					cardSlotPlayer[1].rootItemObject.SetItemObject_TypeCard(itemSelectSlot, false);
				}

				// Rebuilding the card panel for the same slot hides Equip and Sell, since
				// ThisCardIsEquip now finds the unique ID.
				SelectCardToWindowInventory(itemSelectSlot,btnItemSlotSelect);

				ItemObject itemInventory = ShopManager.instance.cardInventorySlotObject[itemSelectSlot].GetComponent<ItemObject>();
				itemInventory.SetItemObject_TypeCard(itemSelectSlot, true);
			}
		}
	}

	public void ButtonUnequipmentCardFromSlot_1()
	{
		SoundController.myInstant.playSUI("unable");
		// The card is looked up by the unique ID held in card slot 0, so that slot must hold a
		// card. The unequip request then uses slot number 1.
		ShopManager.ItemData card = ShopManager.instance.SelectInventoryCard(ShopManager.instance.uniqueCardInSlotEquip[0]);
		string itemID = card.itemID;
		ShopManager.instance.UnequipmentItem(itemID, ShopManager.instance.uniqueCardInSlotEquip[0], 1);

		// The inventory index is found before slot 0 is cleared because the search compares
		// against that unique ID. With duplicate unique IDs, the last match wins.
		for (int i = 0; i < ShopManager.instance.cardInventoryData.Count; i++)
		{
			if (ShopManager.instance.uniqueCardInSlotEquip[0] == ShopManager.instance.cardInventoryData[i].uniqueID)
			{
				itemSelectSlot = i;
			}
		}
		// Clears the slot locally and blanks its name, passive and level labels.
		ShopManager.instance.uniqueCardInSlotEquip[0] = string.Empty;
		cardSlotPlayer[0].rootItemObject.SetItemObject_TypeCard(-1, false);
		cardSlotPlayer[0].rootItemObject.nameText.text = string.Empty;
		cardSlotPlayer[0].rootItemObject.passiveText.text = string.Empty;
		cardSlotPlayer[0].rootItemObject.levelText.text = string.Empty;

		Debug.Log("Slot Card Inventory : " + itemSelectSlot);
		SelectCardToWindowInventory(-1, btnItemSlotSelect);

		// Uses the index found above. If no inventory entry matched, itemSelectSlot keeps its
		// previous value.
		ItemObject itemInventory = ShopManager.instance.cardInventorySlotObject[itemSelectSlot].GetComponent<ItemObject>();
		itemInventory.SetItemObject_TypeCard(itemSelectSlot, false);
	}

	public void ButtonRefreshCardSlot()
	{
		// Delegates to InfoManager, which rebuilds the card inventory data.
		InfoManager.instance.RefreshDataCardInventory();
		Debug.Log("do refresh slot ");
	}

	public void ButtonUnequipmentCardFromSlot_2()
	{
		SoundController.myInstant.playSUI("unable");
		// Mirrors ButtonUnequipmentCardFromSlot_1 for card slot 1, sent as slot number 2. It also
		// blanks the inventory entry's name and passive text before redrawing it.
		ShopManager.ItemData card = ShopManager.instance.SelectInventoryCard(ShopManager.instance.uniqueCardInSlotEquip[1]);
		string itemID = card.itemID;
		ShopManager.instance.UnequipmentItem(itemID, ShopManager.instance.uniqueCardInSlotEquip[1], 2);
		// As in the slot 1 version, the index is found before the slot is cleared, and the last
		// match wins.
		for (int i = 0; i < ShopManager.instance.cardInventoryData.Count; i++)
		{
			if (ShopManager.instance.uniqueCardInSlotEquip[1] == ShopManager.instance.cardInventoryData[i].uniqueID)
			{
				itemSelectSlot = i;
			}
		}

		ShopManager.instance.uniqueCardInSlotEquip[1] = string.Empty;
		cardSlotPlayer[1].rootItemObject.SetItemObject_TypeCard(-1, false);
		cardSlotPlayer[1].rootItemObject.nameText.text = string.Empty;
		cardSlotPlayer[1].rootItemObject.passiveText.text = string.Empty;
		cardSlotPlayer[1].rootItemObject.levelText.text = string.Empty;
		SelectCardToWindowInventory(-1, btnItemSlotSelect);

		ItemObject itemInventory = ShopManager.instance.cardInventorySlotObject[itemSelectSlot].GetComponent<ItemObject>();
		itemInventory.nameText.text = string.Empty;
		itemInventory.passiveText.text = string.Empty;
		itemInventory.SetItemObject_TypeCard(itemSelectSlot, false);
	}

	public void ButtonRemoveCharacter()
	{
		// Passes windowSelectItemID as both the item ID and the unique ID, with slot argument 0.
		ShopManager.instance.UnequipmentItem(windowSelectItemID, windowSelectItemID,0);
	}

	public void CloseWindowCollectionItem()
	{
		// Plays only the closing tween, index 1, and leaves the root active.
		// CloseWindowCollectionItemByTween is the step that hides it.
		SoundController.myInstant.playSUI("Unable_Touch_Sound");
		rootWindowCollectionItem.GetComponents<UITweener>()[1].ResetToBeginning();
		rootWindowCollectionItem.GetComponents<UITweener>()[1].PlayForward();
	}

	public void CloseWindowCollectionItemByTween()
	{
		// Deactivates the root with no sound or tween, as the second half of
		// CloseWindowCollectionItem.
		rootWindowCollectionItem.SetActive(false);
	}

	public void CloseWindowCollectionCard()
	{
		// Same two-step close as the item collection: this plays tween 1, and
		// CloseWindowCollectionCardByTween deactivates the root.
		SoundController.myInstant.playSUI("Unable_Touch_Sound");
		rootWindowCollectionCard.GetComponents<UITweener>()[1].ResetToBeginning();
		rootWindowCollectionCard.GetComponents<UITweener>()[1].PlayForward();
	}

    public void CloseWindowCollectionPet()
    {
        // Plays the closing tween on the pet collection root. ButtonClosePetCollection is the
        // method that deactivates this root directly.
        SoundController.myInstant.playSUI("Unable_Touch_Sound");
        rootWindowCollectionPet.GetComponents<UITweener>()[1].ResetToBeginning();
        rootWindowCollectionPet.GetComponents<UITweener>()[1].PlayForward();
    }

	public void CloseWindowCollectionCardByTween()
	{
		rootWindowCollectionCard.SetActive(false);
	}

	public void CloseWindowUpgradeItem()
	{
		SoundController.myInstant.playSUI("Unable_Touch_Sound");
		// The closing tween runs on the Anim child, while CloseWindowUpgradeItemByTween
		// deactivates the outer root.
		rootWindowUpgradeItemAnim.GetComponents<UITweener>()[1].ResetToBeginning();
		rootWindowUpgradeItemAnim.GetComponents<UITweener>()[1].PlayForward();
	}

	public void CloseWindowUpgradeItemByTween()
	{
		rootWindowUpgradeItem.SetActive(false);
	}

	public void CloseTresureShop()
	{
		SoundController.myInstant.playSUI("Unable_Touch_Sound");
		// Re-enables close tween index 1 before restarting it, matching how OpenTresureShop
		// handles index 0.
		rootTresureShop.GetComponents<UITweener>()[1].enabled = true;
		rootTresureShop.GetComponents<UITweener>()[1].ResetToBeginning();
		rootTresureShop.GetComponents<UITweener>()[1].PlayForward();
	}

	public void CloseTresureShopByTween()
	{
		// Hides the treasure shop root once the close animation has played.
		rootTresureShop.SetActive(false);
	}

	public void CloseDeckShop()
	{
		SoundController.myInstant.playSUI("Unable_Touch_Sound");
		// Same close pattern as the treasure shop.
		rootDeckShop.GetComponents<UITweener>()[1].enabled = true;
		rootDeckShop.GetComponents<UITweener>()[1].ResetToBeginning();
		rootDeckShop.GetComponents<UITweener>()[1].PlayForward();
	}

	public void CloseDeckShopByTween()
	{
		rootDeckShop.SetActive(false);
	}

    public void CloseWindowRoot()
    {
        // Hides the select-item window at once, without the closing tween that CloseWindowItemAnim
        // plays.
        SoundController.myInstant.playSUI("Unable_Touch_Sound");
        rootWindowSelectItem.SetActive(false);
    }

    public void CloseWindowRandomPet()
    {
        // The reveal coroutines play this window's closing tween themselves. This method only
        // deactivates the root.
        rootWindowRandomPet.SetActive(false);
    }

	public void CloseWindowRandomItem()
	{
		rootWindowRandomItem.SetActive(false);
	}

	public void CloseWindowRandomCard()
	{
		rootWindowRandomCard.SetActive(false);
	}

    public void CloseWindowItemAnim()
    {
		// Ignored while isPlayAnimationUpgrade is set, so an upgrade animation that uses modelItem
		// in this window is not cut off.
		if (!isPlayAnimationUpgrade)
		{
			rootTweenWindowSelectItem.GetComponents<UITweener>()[1].enabled = true;
			rootTweenWindowSelectItem.GetComponents<UITweener>()[1].ResetToBeginning();
			rootTweenWindowSelectItem.GetComponents<UITweener>()[1].PlayForward();
		}
    }

    public void CloseWindowItemCollectionDescription()
    {
        SoundController.myInstant.playSUI("Unable_Touch_Sound");
		// The Anim child carries the tweens and the outer root is hidden by
		// CloseWindowItemCollectionDescriptionByTween.
		rootWindowCollectionItemDescriptionAnim.GetComponents<UITweener>()[1].ResetToBeginning();
		rootWindowCollectionItemDescriptionAnim.GetComponents<UITweener>()[1].PlayForward();
	}

	public void CloseWindowItemCollectionDescriptionByTween()
	{
		rootWindowCollectionItemDescription.SetActive(false);
	}

	public void CloseWindowCardCollectionDescription()
	{
		SoundController.myInstant.playSUI("Unable_Touch_Sound");
		// Same close pattern as the item collection description.
		rootWindowCollectionCardDescriptionAnim.GetComponents<UITweener>()[1].ResetToBeginning();
		rootWindowCollectionCardDescriptionAnim.GetComponents<UITweener>()[1].PlayForward();
	}

	public void CloseWindowCardCollectionDescriptionByTween()
	{
		rootWindowCollectionCardDescription.SetActive(false);
	}

    public void CloseWindowPetCollectionDescription()
    {
        SoundController.myInstant.playSUI("Unable_Touch_Sound");
        // Activates the description root before restarting close tween 1, so the tween can run
        // even if the root was inactive. CloseWindowPetCollectionDescriptionByTween hides it
        // afterwards.
        rootWindowCollectionPetDescription.SetActive(true);
        rootWindowCollectionPetDescriptionAnim.GetComponents<UITweener>()[1].ResetToBeginning();
        rootWindowCollectionPetDescriptionAnim.GetComponents<UITweener>()[1].PlayForward();
    }

    public void CloseWindowPetCollectionDescriptionByTween()
    {
        rootWindowCollectionPetDescription.SetActive(false);
    }

    public void CloseWindowSellItem()
    {
        SoundController.myInstant.playSUI("Touch_Sound02");
        // Closing tween only. CloseWindowSellItemByTween deactivates the root.
        rootWindowConfirmSellItemAnim.GetComponents<UITweener>()[1].ResetToBeginning();
        rootWindowConfirmSellItemAnim.GetComponents<UITweener>()[1].PlayForward();
    }

    public void CloseWindowSellItemByTween()
    {
        rootWindowConfirmSellItem.SetActive(false);
    }

	public void CloseWindowSellCard()
	{
		// Starts close tween 1 and deactivates the root in the same call, so the root is hidden in
		// the same frame.
		SoundController.myInstant.playSUI("Unable_Touch_Sound");
		rootWindowConfirmSellCardAnim.GetComponents<UITweener>()[1].ResetToBeginning();
		rootWindowConfirmSellCardAnim.GetComponents<UITweener>()[1].PlayForward();
		rootWindowConfirmSellCard.SetActive(false);
	}

	public void CloseWindowSellCardByTween()
	{
		rootWindowConfirmSellCard.SetActive(false);
	}

	IEnumerator DeleySound()
	{
		// Plays two sound effects 0.2 seconds apart. ButtonUpgradeItem starts it.
		SoundController.myInstant.playSE("Event_UP_o");
		yield return new WaitForSeconds(0.2f);
		SoundController.myInstant.playSE("Fx_openitem1");
	}

	IEnumerator DeleyUgrade()
	{
		btnCallWindowConfirmUpgrade.SetActive(false);
		yield return new WaitForSeconds(2f);
		btnCallWindowConfirmUpgrade.SetActive(true);
	}

    public void ButtonUpgradeItem()
    {
		// The sound coroutine starts first. Then the confirm dialog plays its closing tween, the
		// loading screen is called, and ShopManager receives the upgrade request for
		// windowSelectItemID.
		StartCoroutine(DeleySound());
		rootConfirmUpgradeSelectItemAnim.GetComponents<UITweener>()[1].ResetToBeginning();
        rootConfirmUpgradeSelectItemAnim.GetComponents<UITweener>()[1].PlayForward();
        InfoManager.instance.uiInfo.ActiveLoadingScreen(false, false);
        ShopManager.instance.UpgradeItem(windowSelectItemID);
    }

	public void ButtonConfirmUpgradeRandomItem()
	{
		// Opens the confirmation dialog for a random item upgrade. The paid choice is made
		// afterwards by ButtonUpgradeItemRandomGold or ButtonUpgradeItemRandomGem.
		SoundController.myInstant.playSE("Upgrade");
		rootWindowConfirmUpgradeItem.SetActive(true);
		rootWindowConfirmUpgradeItemAnim.GetComponents<UITweener>()[0].ResetToBeginning();
		rootWindowConfirmUpgradeItemAnim.GetComponents<UITweener>()[0].PlayForward();
	}

	public void ButtonCloseConfirmUpgradeRandomItem()
	{
		// Closing tween only. CloseConfirmUpgradeRandomItemByAnim hides the root.
		SoundController.myInstant.playSE("Discard_Back_Cancel");
		rootWindowConfirmUpgradeItemAnim.GetComponents<UITweener>()[1].ResetToBeginning();
		rootWindowConfirmUpgradeItemAnim.GetComponents<UITweener>()[1].PlayForward();
	}

	public void CloseConfirmUpgradeRandomItemByAnim()
	{
		rootWindowConfirmUpgradeItem.SetActive(false);
	}

	public void ButtonConfirmUpgradeSelectItem()
	{
		// Refused while an upgrade animation runs, so a second upgrade cannot be confirmed before
		// the first one's display has finished.
		if (!isPlayAnimationUpgrade)
		{
			rootConfirmUpgradeSelectItem.SetActive(true);
			rootConfirmUpgradeSelectItemAnim.GetComponents<UITweener>()[0].ResetToBeginning();
			rootConfirmUpgradeSelectItemAnim.GetComponents<UITweener>()[0].PlayForward();
		}
	}

	public void ButtonCloseConfirmUpgradeSelectItem()
	{
		// Closing tween only. CloseConfirmUpgradeSelectItemByAnim hides the root.
		SoundController.myInstant.playSUI("Unable_Touch_Sound");
		rootConfirmUpgradeSelectItemAnim.GetComponents<UITweener>()[1].ResetToBeginning();
		rootConfirmUpgradeSelectItemAnim.GetComponents<UITweener>()[1].PlayForward();
	}

	public void CloseConfirmUpgradeSelectItemByAnim()
	{
		rootConfirmUpgradeSelectItem.SetActive(false);
	}

	public void ButtonUpgradeItemRandomGold()
	{
		// Hides the gold and gem buttons for 5.5 seconds through HideBtnGoldGem, which blocks
		// repeat taps during that time. It then requests a random upgrade of itemSelectID and
		// itemSelectUnique paid with "Gold" and closes the confirm dialog.
		StartCoroutine(HideBtnGoldGem());
		SoundController.myInstant.playSUI("Random");
		InfoManager.instance.uiInfo.ActiveLoadingScreen(false, false);
		ShopManager.instance.UpgradeItemRandom(itemSelectID, itemSelectUnique, "Gold");
		rootWindowConfirmUpgradeItemAnim.GetComponents<UITweener>()[1].ResetToBeginning();
		rootWindowConfirmUpgradeItemAnim.GetComponents<UITweener>()[1].PlayForward();
	}

    public void ButtonCraftItemRandom()
    {
        SoundController.myInstant.playSUI("Touch_Sound02");
        // An empty selection shows a localized prompt instead of sending a craft request.
        if(itemSelectCraft != string.Empty)
        {
			ShopManager.instance.CraftBuildItem(itemSelectCraft);
		}
		else
		{
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Please select item"), null, true, false);
		}
			
    }

	public void ButtonOpenPetCollection()
	{
		SoundController.myInstant.playSUI("Touch_Sound02");
        // Opens the pet collection without a tween. ButtonClosePetCollection hides it again.
        rootWindowCollectionPet.SetActive(true);
    }
    public void ButtonOpenWindowCraftCubic()
    {
        // The cubic window is toggled directly, without tweens.
        root_WindowCubicItem.SetActive(true);
    }
	public void ButtonCloseWindowCraftCubic()
	{
		root_WindowCubicItem.SetActive(false);
	}

    public void ButtonClosePetCollection()
    {
        SoundController.myInstant.playSUI("Touch_Sound02");
        rootWindowCollectionPet.SetActive(false);
    }

    public void ButtonCloseCraftWindowSelection()
    {
        // Goes through the static instance, which in a single-UIShop scene is this same component.
        instance.root_WindowCubicCollect.SetActive(false);
    }

	IEnumerator HideBtnGoldGem()
	{
		// Both buttons come back 5.5 seconds later, whatever the upgrade result was.
		btnUpgradeWindowGem.SetActive(false);
		btnUpgradeWindowGold.SetActive(false);
		yield return new WaitForSeconds(5.5f);
		btnUpgradeWindowGem.SetActive(true);
		btnUpgradeWindowGold.SetActive(true);
	}

    public void ButtonUpgradeItemRandomGem()
    {

        // The buttons are hidden even offline. The request is sent only when the stored mainMode
        // differs from GateManager.PlayMode.Offline, so offline the tap just blocks the buttons
        // for 5.5 seconds.
        StartCoroutine(HideBtnGoldGem());
        if (PlayerPrefs.GetInt("mainMode") != (int)GateManager.PlayMode.Offline)
        {
            SoundController.myInstant.playSUI("Random");
            InfoManager.instance.uiInfo.ActiveLoadingScreen(false, false);
            ShopManager.instance.UpgradeItemRandom(itemSelectID, itemSelectUnique, "Gem");
            rootWindowConfirmUpgradeItemAnim.GetComponents<UITweener>()[1].ResetToBeginning();
            rootWindowConfirmUpgradeItemAnim.GetComponents<UITweener>()[1].PlayForward();
        }
    }

    public void ButtonBuyItem()
    {
		// Refused during an upgrade animation.
		if (!isPlayAnimationUpgrade)
		{
			SoundController.myInstant.playSUI("Touch_Sound02");
			// The buy buttons are hidden before the request is sent. They reappear only when
			// OpenWindowItem sets them again, for example through RefreshWindowItemByID.
			btnBuyGem.SetActive(false);
			btnBuyGold.SetActive(false);

			InfoManager.instance.uiInfo.ActiveLoadingScreen(false, false);
			// The first three characters choose the purchase path: IDs starting with "Egg" go to
			// BuyEgg, everything else goes to BuyItem.
			if (windowSelectItemID.Substring(0, 3) != "Egg")
			{
				ShopManager.instance.BuyItem(windowSelectItemID);
			}
			else
			{
				ShopManager.instance.BuyEgg(windowSelectItemID);
			}
		}
    }

    public void ButtonConfirmSellItem()
    {
        SoundController.myInstant.playSUI("Touch_Sound02");
        // Sells by unique ID, so only the selected copy is removed.
        ShopManager.instance.SellItem(itemSelectUnique);
    }

	public void ButtonConfirmSellCard()
	{
		SoundController.myInstant.playSUI("Touch_Sound02");
		// Cards are also sold by unique ID.
		ShopManager.instance.SellCard(itemSelectUnique);
	}

	public void ButtonCancelSellItem()
    {
        // Plays only the cancel sound. Closing the dialog is left to CloseWindowSellItem.
        SoundController.myInstant.playSUI("Unable_Touch_Sound");
    }

    public void SelectItemToSellWindow()
    {
        SoundController.myInstant.playSUI("Touch_Sound02");
        // The price comes from the catalog entry for itemSelectID, not the inventory copy, and is
        // formatted with no decimals. For example, priceGold 150 gives the GetPrice message, 150,
        // then the Gold message. With no data, nothing opens.
        ShopManager.ItemData data = ShopManager.instance.SelectItem(itemSelectID);
        if (data != null)
        {
			textPriceSell.text = LanguageSystem.Instance.GetMessage("GetPrice") + " " + data.priceGold.ToString("0") + " " + LanguageSystem.Instance.GetMessage("Gold"); 
            rootWindowConfirmSellItem.SetActive(true);
            rootWindowConfirmSellItemAnim.GetComponents<UITweener>()[0].ResetToBeginning();
            rootWindowConfirmSellItemAnim.GetComponents<UITweener>()[0].PlayForward();
        }
    }

	public void SelectCardToSellWindow()
	{
		SoundController.myInstant.playSUI("Touch_Sound02");
		// Same as the item sell window but looked up through SelectCard, and it fills the card
		// price label.
		ShopManager.ItemData data = ShopManager.instance.SelectCard(itemSelectID);
		if (data != null)
		{
			textPriceSellCard.text = LanguageSystem.Instance.GetMessage("GetPrice") + " " + data.priceGold.ToString("0") + " " + LanguageSystem.Instance.GetMessage("Gold"); 
			rootWindowConfirmSellCard.SetActive(true);
			rootWindowConfirmSellCardAnim.GetComponents<UITweener>()[0].ResetToBeginning();
			rootWindowConfirmSellCardAnim.GetComponents<UITweener>()[0].PlayForward();
		}
	}

	public void SelectItemToWindowInventory(int slotItem, Button button)
    {
        SoundController.myInstant.playSUI("Touch_Sound02");
        // The outer frame opens even when the slot has no data. In that case only the details
        // group and the sell button are hidden.
        ShopManager.ItemData data = ShopManager.instance.SelectInventoryItem(slotItem);
        rootWindowDisplaySelect.SetActive(true);
        if (data != null)
        { 
            groupDisplay.SetActive(true);
			btnItemSlotSelect = button;
			if (btnItemSlotSelect != null)
			{
				// ColorBlock is a struct, so the copy is edited and assigned back. The highlighted
				// colour then stays as the button's normal colour to mark the selection.
				ColorBlock colorBlock = btnItemSlotSelect.colors;
				colorBlock.normalColor = colorBlock.highlightedColor;
				btnItemSlotSelect.colors = colorBlock;
			}

            // The selection fields are written only here, inside the non-null branch, so an empty
            // slot leaves the previous selection in place.
            itemSelectID = data.itemID;
            itemSelectUnique = data.uniqueID;
            itemSelectSlot = slotItem;
            ImgDisplayItemSelect.sprite = data.sprite;			

			// Levels up to 10 show "LV n" with the upgrade button. Level 11 and above show Max and
			// hide the button.
			if (data.level < 11)
            {
                textUpgradeDisplayItemSelect.text = "LV "+ data.level;
                btnUpgradeDisplayItem.SetActive(true);
            }
            else
            {
                textUpgradeDisplayItemSelect.text = "Max";
                btnUpgradeDisplayItem.SetActive(false);
            }

			// Clears all rank groups, then lights the one matching C, R, E or U. Any other rank
			// leaves all four hidden.
			for (int i = 0; i < rankGroupDisplay.Length; i++)
			{
				rankGroupDisplay[i].SetActive(false);
			}

			if (data.rank == "C")
			{
				rankGroupDisplay[0].SetActive(true);
			}

			if (data.rank == "R")
			{
				rankGroupDisplay[1].SetActive(true);
			}

			if (data.rank == "E")
			{
				rankGroupDisplay[2].SetActive(true);
			}

			if (data.rank == "U")
			{
				rankGroupDisplay[3].SetActive(true);
			}

			textNameDisplayItemSelect.text = data.itemName;

			// percentA is the level bonus read from itemLevelList at index level - 1, and only for
			// levels 1 to 11. Level 0 shows the base stats. Example: statGold 20 with a percent of
			// 0.25 shows 20 + 5 = 25.0.
			float percentA = 0;
			if(data.level >= 1 && data.level <= 11)
			{
				percentA = Data.Instance.itemLevelList[data.level - 1].percent;
			}

			textStatControlDisplayItemSelect.text = (data.statControl + (data.statControl * percentA)).ToString("0.0");
			textStatExpDisplayItemSelect.text = (data.statExp + (data.statExp * percentA)).ToString("0.0");
			textStatGoldDisplayItemSelect.text = (data.statGold + (data.statGold * percentA)).ToString("0.0");
			textStatLuckDisplayItemSelect.text = (data.statLuck + (data.statLuck * percentA)).ToString("0.0");
			textStatScoreDisplayItemSelect.text = (data.statScore + (data.statScore * percentA)).ToString("0.0");

			// The bars treat 50 as full, so 25 fills to 0.5. Values above 50 give more than 1,
			// which Image.fillAmount clamps.
			statControlSliderItemSelect.fillAmount = (data.statControl + (data.statControl * percentA)) / 50;
			statExpSliderItemSelect.fillAmount = (data.statExp + (data.statExp * percentA)) / 50;
			statGoldSliderItemSelect.fillAmount = (data.statGold + (data.statGold * percentA)) / 50;
			statLuckSliderItemSelect.fillAmount = (data.statLuck + (data.statLuck * percentA)) / 50;
			statScoreSliderItemSelect.fillAmount = (data.statScore + (data.statScore * percentA)) / 50;

			textDiscriptionDisplayItemSelect.text = data.passiveNote_1;
			
			// Level 0 hides the level label.
			if(data.level > 0)
			{
				textUpgradeDisplayItemSelect.gameObject.SetActive(true);
			}
			else
			{
				textUpgradeDisplayItemSelect.gameObject.SetActive(false);
			}
		
			// The first pass sets Equip from free-slot availability. The block below sets it
			// again, so that block decides the final state.
			if(IsCanEquipmentItem() == true)
			{
				btnEquipment.SetActive(true);
			}
			else
			{
				btnEquipment.SetActive(false);
			}

            // Equipped copies show only Unequip. An unequipped copy shows Sell, and shows Equip
            // only when an unlocked empty slot exists.
            if (ThisItemIsEquip(data.uniqueID) == true)
            {
				btnEquipment.SetActive(false);
				btnUnEquipment.SetActive(true);
				btnSellItem.SetActive(false);
            }
            else
            {
				btnSellItem.SetActive(true);

				if (IsCanEquipmentItem() == true)
				{
					btnEquipment.SetActive(true);					
					btnUnEquipment.SetActive(false);
				}
				else
				{
					btnEquipment.SetActive(false);
					btnUnEquipment.SetActive(false);
				}
			}
        }
        else
        {
            // No data hides the details and the sell button while the outer frame stays open.
            groupDisplay.SetActive(false);
            btnSellItem.SetActive(false);
        }
    }

	public void SelectCardToWindowInventory(int slotItem, Button button)
	{
		SoundController.myInstant.playSUI("Touch_Sound02");
		// Card version of the inventory selection. It does not open rootWindowDisplaySelect and
		// has no unequip button to toggle; an equipped card hides both Equip and Sell.
		ShopManager.ItemData data = ShopManager.instance.SelectInventoryCard(slotItem);
		if (data != null)
		{
			groupDisplayCardInfo.SetActive(true);

			btnItemSlotSelect = button;
			if (btnItemSlotSelect != null)
			{
				ColorBlock colorBlock = btnItemSlotSelect.colors;
				colorBlock.normalColor = colorBlock.highlightedColor;
				btnItemSlotSelect.colors = colorBlock;
			}

			itemSelectID = data.itemID;
			itemSelectUnique = data.uniqueID;
			itemSelectSlot = slotItem;

			ImgDisplayCardSelect.sprite = data.sprite;

			textNameDisplayCardSelect.text = data.itemName;

			textDiscriptionDisplayCardSelect.text = data.passiveNote_1;

			// Sell starts hidden and is switched on below only for a card that is not equipped.
			btnSellCard.SetActive(false);
			Debug.Log("Select Card : IsCanEquipment : " + IsCanEquipmentCard());
			if (IsCanEquipmentCard() == true)
			{
				btnEquipmentCard.SetActive(true);
			}
			else
			{
				btnEquipmentCard.SetActive(false);
			}

			if (ThisCardIsEquip(data.uniqueID) == true)
			{
				btnEquipmentCard.SetActive(false);
				btnSellCard.SetActive(false);
			}
			else
			{
				btnSellCard.SetActive(true);

				if (IsCanEquipmentCard() == true)
				{
					btnEquipmentCard.SetActive(true);
				}
				else
				{
					btnEquipmentCard.SetActive(false);
				}
			}
		}
		else
		{
			groupDisplayCardInfo.SetActive(false);
			btnSellCard.SetActive(false);
		}
	}
	
	public bool IsCanEquipmentItem()
	{
		// Returns true when any slot has its lock overlay inactive and an empty entry in
		// uniqueItemInSlotEquip. The loop checks every slot without stopping early, which gives
		// the same result.
		bool isFound = false;
		for(int i = 0; i < itemSlotPlayer.Length; i++)
		{
			if (itemSlotPlayer[i].rootLockItemSlot.activeSelf == false && ShopManager.instance.uniqueItemInSlotEquip[i] == string.Empty)
			{
				isFound = true;
			}
		}
		return isFound;
	}
	
	public bool IsCanEquipmentCard()
	{
		// Returns true when any of the first cardSlotPlayer.Length entries of
		// uniqueCardInSlotEquip is empty. Card slots have no lock check.
		bool isFound = false;

		for (int i = 0; i < cardSlotPlayer.Length; i++)
		{
			if (ShopManager.instance.uniqueCardInSlotEquip[i] == string.Empty)
			{
				isFound = true;
			}
		}
		
		return isFound;
	}

    public bool ThisItemIsEquip(string uniqueID)
    {
        // Linear search over the equipped unique IDs. It stops at the first match.
        for (int i = 0; i < ShopManager.instance.uniqueItemInSlotEquip.Length; i++)
        {
            if (uniqueID == ShopManager.instance.uniqueItemInSlotEquip[i])
			{				
				return true;
            }
        }

        return false;
    }

	public bool ThisCardIsEquip(string uniqueID)
	{
		// Same search over the equipped card unique IDs.
		for (int i = 0; i < ShopManager.instance.uniqueCardInSlotEquip.Length; i++)
		{
			if (uniqueID == ShopManager.instance.uniqueCardInSlotEquip[i])
			{
				return true;
			}
		}

		return false;
	}

	//--- Collection ----//
	public void SelectItemCollectionToWindowDescription(string id)
	{
		// The collection view shows the catalog's base stats with no level bonus and as whole
		// numbers, on the same scale where 50 fills a bar. The id must exist in ShopManager's item
		// data, because data is dereferenced directly.
		ShopManager.ItemData data = ShopManager.instance.SelectItem(id);

		imgItemCD.sprite = data.sprite;
		textNameCD.text = data.itemName;

		textStatControlCD.text = data.statControl.ToString("0");
		textStatExpCD.text = data.statExp.ToString("0");
		textStatGoldCD.text = data.statGold.ToString("0");
		textStatLuckCD.text = data.statLuck.ToString("0");
		textStatScoreCD.text = data.statScore.ToString("0");

		statSliderGoldCD.fillAmount = data.statGold / 50;
		statSliderControlCD.fillAmount = data.statControl / 50;
		statSliderExpCD.fillAmount = data.statExp / 50;
		statSliderLuckCD.fillAmount = data.statLuck / 50;
		statSliderScoreCD.fillAmount = data.statScore / 50;

		textDiscriptionCD.text = data.passiveNote_1;

		rootWindowCollectionItemDescription.SetActive(true);
		rootWindowCollectionItemDescriptionAnim.GetComponents<UITweener>()[0].ResetToBeginning();
		rootWindowCollectionItemDescriptionAnim.GetComponents<UITweener>()[0].PlayForward();
	}

	public void SelectCardCollectionToWindowDescription(string id)
	{
		// The card id must resolve through SelectCard. Only the image, name and first passive note
		// are shown.
		ShopManager.ItemData data = ShopManager.instance.SelectCard(id);

		imgCardCD.sprite = data.sprite;
		textCardNameCD.text = data.itemName;
		textCardDiscriptionCD.text = data.passiveNote_1;

		rootWindowCollectionCardDescription.SetActive(true);
		rootWindowCollectionCardDescriptionAnim.GetComponents<UITweener>()[0].ResetToBeginning();
		rootWindowCollectionCardDescriptionAnim.GetComponents<UITweener>()[0].PlayForward();
	}

    public void SelectPetCollectionToWindowDescription(string id)
    {
        // Pet collection entries show the image, name and first passive note, looked up through
        // SelectPet.
        ShopManager.ItemData data = ShopManager.instance.SelectPet(id);

        imgPetCD.sprite = data.sprite;
        textPetNameCD.text = data.itemName;
        textPetDiscriptionCD.text = data.passiveNote_1;

        rootWindowCollectionPetDescription.SetActive(true);
        rootWindowCollectionPetDescriptionAnim.GetComponents<UITweener>()[0].ResetToBeginning();
        rootWindowCollectionPetDescriptionAnim.GetComponents<UITweener>()[0].PlayForward();
    }

	public void SelectItemToWindow(string id)
    {
        // The ID is stored before branching because OpenWindowItem reads windowSelectItemID for
        // its prefix checks. The pet collection button is hidden here and shown again only by the
        // pet and egg branches.
        windowSelectItemID = id;
		// Only the first character picks the branch: H, P, D or E. Any other ID stores the ID,
		// hides the pet collection button and opens nothing.
		string item = id.Substring(0, 1);
		petCollectionButton.SetActive(false);
		if (item == "H")
        {
            ShopManager.ItemData data = ShopManager.instance.SelectHero(id);
			if(data != null)
			{
				string passiveNote = String.Empty;
				// Each later note replaces the text built so far. Example: notes "A", empty, "C"
				// give "A", then stay "A", then become "A", two blank lines, an empty line, "C"
				// and a trailing newline, because note 2 is joined as empty.
				if (data.passiveNote_1 != String.Empty)
				{
					passiveNote = data.passiveNote_1;
				}
				if (data.passiveNote_2 != String.Empty)
				{
					passiveNote = data.passiveNote_1 + "\n\n" + data.passiveNote_2;
				}
				if (data.passiveNote_3 != String.Empty)
				{
					passiveNote = data.passiveNote_1 + "\n\n" + data.passiveNote_2 + "\n\n" + data.passiveNote_3 + "\n";
				}

				// Heroes load their model by itemID at the default scale of 100, use gold pricing
				// and play the opening tween.
				OpenWindowItem(data.sprite, data.rank, data.itemName, data.level, data.statGold, data.statScore, data.statExp, data.statControl, data.statLuck, passiveNote, data.priceGold, data.priceGem, data.priceUpgradeGold, data.isLock, false, data.isExist, true, data.itemID, true, false, 1, false);
			}
        }
		else if (item == "P")
        {
            ShopManager.ItemData data = ShopManager.instance.SelectPet(id);
			petCollectionButton.SetActive(true);
			if (data != null)
			{
				string passiveNote = String.Empty;
				if (data.passiveNote_1 != String.Empty)
				{
					passiveNote = data.passiveNote_1;
				}
				if (data.passiveNote_2 != String.Empty)
				{
					passiveNote = data.passiveNote_1 + "\n\n" + data.passiveNote_2;
				}
                if (data.passiveNote_3 != String.Empty)
				{
					passiveNote = data.passiveNote_1 + "\n\n" + data.passiveNote_2 + "\n\n" + data.passiveNote_3 + "\n";
				}

				// Pets use an extra scale of 105 and the pet placement in OpenWindowItem, and they
				// show the pet collection button.
				OpenWindowItem(data.sprite, data.rank, data.itemName, data.level, data.statGold, data.statScore, data.statExp, data.statControl, data.statLuck, passiveNote, data.priceGold, data.priceGem, data.priceUpgradeGold, data.isLock, false, data.isExist, true, data.itemID, true, true, 105, false);
			}
		}
		else if (item == "D")
        {
            ShopManager.ItemData data = ShopManager.instance.SelectDice(id);
			if (data != null)
			{
				string passiveNote = String.Empty;
				if (data.passiveNote_1 != String.Empty)
				{
					passiveNote = data.passiveNote_1;
				}
				if (data.passiveNote_2 != String.Empty)
				{
					passiveNote = data.passiveNote_1 + "\n\n" + data.passiveNote_2;
				}
                if (data.passiveNote_3 != String.Empty)
				{
					passiveNote = data.passiveNote_1 + "\n\n" + data.passiveNote_2 + "\n\n" + data.passiveNote_3 + "\n";
				}

				// Dice pass the uiinGame sprite and "1" as the model ID. In OpenWindowItem, "1"
				// keeps the sprite image visible next to the render texture image.
				OpenWindowItem(data.uiinGame, data.rank, data.itemName, data.level, data.statGold, data.statScore, data.statExp, data.statControl, data.statLuck, passiveNote, data.priceGold, data.priceGem, data.priceUpgradeGold, data.isLock, false, data.isExist, true, "1", true, false, 1, false);
			}
		}
		else if (item == "E")
		{
			petCollectionButton.SetActive(true);
			ShopManager.ItemData data = ShopManager.instance.SelectEgg(id);
            if (data != null)
            {
                bool usegold = true;
                // Eggs priced in "Gem" pass isUseGold false, which forces the gem buy button. They
                // use extra scale 1200 and only the first passive note.
                if(data.typePrice == "Gem")
                {
                    usegold = false;
                }
                /// ฟังชั่นการเปิดหน้าต่างของ item
                OpenWindowItem(data.sprite, data.rank, data.itemName, data.level, data.statGold, data.statScore, data.statExp, data.statControl, data.statLuck, data.passiveNote_1, data.priceGold, data.priceGem, data.priceUpgradeGold, data.isLock, false, data.isExist, true, data.itemID, usegold, true, 1200, false);
            }
		}
	}

	public void RefreshWindowItemByID(string id)
	{
		// Rebuilds the select window in place, and only when it is already open. useAnimation is
		// false, so the opening tween does not replay.
		if (rootWindowSelectItem.activeSelf == true)
		{
			string item = id.Substring(0, 1);
			if (item == "H")
			{
				ShopManager.ItemData data = ShopManager.instance.SelectHero(id);
				if (data != null)
				{
					// Unlike SelectItemToWindow, all three notes are always joined here, so empty
					// notes still leave blank lines.
					string passiveNote = data.passiveNote_1 + "\n\n" + data.passiveNote_2 + "\n\n" + data.passiveNote_3 + "\n";
					OpenWindowItem(data.sprite, data.rank, data.itemName, data.level, data.statGold, data.statScore, data.statExp, data.statControl, data.statLuck, passiveNote, data.priceGold, data.priceGem, data.priceUpgradeGold, data.isLock, false, data.isExist, false, data.itemID, true, false, 1, false);
				}
			}
			else if (item == "P")
			{
				ShopManager.ItemData data = ShopManager.instance.SelectPet(id);
				if (data != null)
				{
					string passiveNote = data.passiveNote_1 + "\n\n" + data.passiveNote_2 + "\n\n" + data.passiveNote_3 + "\n";
					OpenWindowItem(data.sprite, data.rank, data.itemName, data.level, data.statGold, data.statScore, data.statExp, data.statControl, data.statLuck, passiveNote, data.priceGold, data.priceGem, data.priceUpgradeGold, data.isLock, false, data.isExist, false, data.itemID, true, true, 105, false);
				}
			}
			else if (item == "D")
			{
				ShopManager.ItemData data = ShopManager.instance.SelectDice(id);
				if (data != null)
				{
					string passiveNote = data.passiveNote_1 + "\n\n" + data.passiveNote_2 + "\n\n" + data.passiveNote_3 + "\n";
					// The dice refresh passes an empty model ID with enableRaw true, so the old
					// render texture image stays visible beside the sprite instead of reloading
					// the model.
					OpenWindowItem(data.uiinGame, data.rank, data.itemName, data.level, data.statGold, data.statScore, data.statExp, data.statControl, data.statLuck, passiveNote, data.priceGold, data.priceGem, data.priceUpgradeGold, data.isLock, false, data.isExist, false, string.Empty, true, false, 1, true);
				}
			}
			else if (item == "E")
			{
				ShopManager.ItemData data = ShopManager.instance.SelectEgg(id);
				if (data != null)
				{
					bool usegold = true;
					if (data.typePrice == "Gem")
					{
						usegold = false;
					}
					/// ฟังชั่นการเปิดหน้าต่างของ item
					OpenWindowItem(data.sprite, data.rank, data.itemName, data.level, data.statGold, data.statScore, data.statExp, data.statControl, data.statLuck, data.passiveNote_1, data.priceGold, data.priceGem, data.priceUpgradeGold, data.isLock, false, data.isExist, false, data.itemID, usegold, true, 1200, false);
				}
			}
		}
	}

    public void OpenWindowRandomPet(string idMobelBundle, StateRandomPet stateRandomPet)
    {
        SoundController.myInstant.playSUI("Touch_Sound02");
        // The window and its opening tween start here. The coroutine then runs the egg stages, and
        // its final step plays the closing tween.
        rootWindowRandomPet.SetActive(true);
		rootTweenWindowRandomPet.GetComponents<UITweener>()[0].enabled = true;
		rootTweenWindowRandomPet.GetComponents<UITweener>()[0].ResetToBeginning();
		rootTweenWindowRandomPet.GetComponents<UITweener>()[0].PlayForward();
        StartCoroutine(WaitAnimationRandomPet(idMobelBundle, stateRandomPet));
    }

    public void OpenWindowCraftRandomItem(string itemID)
    {
        // No window is opened here. WaitAnimationCraftItem shows the random-item window itself
        // after its slot effect.
        StartCoroutine(WaitAnimationCraftItem(itemID));
    }
    public void OpenWindowCraftItem(string itemID)
    {
        // Starts the cubic craft reveal, which shares the random-item window with the treasure and
        // craft reveals.
        StartCoroutine(WaitAnimationCraftItemCubic(itemID));
    }

    public void OpenWindowRandomItem(string itemID)
	{
		// Opens the window that WaitAnimationRandomItem then fills. itemSelectTresureID must
		// already name the treasure model.
		rootWindowRandomItem.SetActive(true);
		rootTweenWindowRandomItem.GetComponents<UITweener>()[0].enabled = true;
		rootTweenWindowRandomItem.GetComponents<UITweener>()[0].ResetToBeginning();
		rootTweenWindowRandomItem.GetComponents<UITweener>()[0].PlayForward();
		StartCoroutine(WaitAnimationRandomItem(itemID));
	}

	public void OpenWindowRandomCard(string itemID)
	{
		// The coroutine uses itemSelectDeckID for the deck model and the cardID argument for the
		// card face.
		rootWindowRandomCard.SetActive(true);
		rootTweenWindowRandomCard.GetComponents<UITweener>()[0].enabled = true;
		rootTweenWindowRandomCard.GetComponents<UITweener>()[0].ResetToBeginning();
		rootTweenWindowRandomCard.GetComponents<UITweener>()[0].PlayForward();
		StartCoroutine(WaitAnimationRandomCard(itemID));
	}

    public void OpenWindowUpgradeHeroPetDice()
    {
        SoundController.myInstant.playSUI("Touch_Sound02");
        // Plays the upgrade display on the already-open select window and does not open a new
        // root.
        StartCoroutine(WaitAnimationUpgradeHeroPetDice());
    }

    public void OpenWindowUnlockHero(string heroID)
    {
        SoundController.myInstant.playSUI("Touch_Sound02");
        // The window opens with tween 0. The coroutine plays tween 1 after the final tap and
        // deactivates the root.
        rootWindowUnlockHero.SetActive(true);
        rootTweenWindowUnlockHero.GetComponents<UITweener>()[0].enabled = true;
        rootTweenWindowUnlockHero.GetComponents<UITweener>()[0].ResetToBeginning();
        rootTweenWindowUnlockHero.GetComponents<UITweener>()[0].PlayForward();
        StartCoroutine(WaitAnimationUnlockHero(heroID));
    }

    IEnumerator WaitAnimationUnlockHero(string heroID)
    {        
        // Resets the hero animation, effect and stars so a reused window starts from a blank
        // state.
        unlockAnimationHero.SetActive(false);
        unlockAnimationEffect.SetActive(false);

        for(int star = 0; star < startUnlockHero.Length; star++)
        {            
            startUnlockHero[star].SetActive(false);
        }

        // Stage timing: 0.5 s before the hero appears, 0.5 s before the stars, 0.2 s per star, 0.2
        // s before the effect, and 0.4 s before its idle loop.
        yield return new WaitForSeconds(0.5f);
        unlockAnimationHero.SetActive(true);
		Debug.Log(heroID.Substring(4));
		DataObject dataHero = Data.Instance.GetHeroData(heroID);
        // The icon sprite name is "HeroUIFront" plus heroID from index 4 onwards. For example,
        // "Hero0003" gives "HeroUIFront0003".
        Sprite heroIcon = LoadingAssetBundle.Instance.LoadSpriteABs("HeroUIFront" + heroID.Substring(4));
        unlockHeroIconImg.sprite = heroIcon;
        unlockAnimationHero.GetComponent<Animator>().enabled = true;
        unlockAnimationHero.GetComponent<Animator>().Play("Unlock-Hero-Play", 0, 0f);
        unlockAnimationHero.GetComponent<AudioSource>().Play();

        yield return new WaitForSeconds(0.5f);
		int amountStar = 0;
		// Star count and sound follow rank: C gives 2, R 3, E 4, U 5. Any other rank shows no
		// stars, and startUnlockHero needs at least five entries.
		if (dataHero.rank == "C")
		{
			amountStar = 2;
			SoundController.myInstant.playSUI("rank1");
		}

		if (dataHero.rank == "R")
		{
			amountStar = 3;
			SoundController.myInstant.playSUI("rank2");
		}

		if (dataHero.rank == "E")
		{
			amountStar = 4;
			SoundController.myInstant.playSUI("rank3");
		}

		if (dataHero.rank == "U")
		{
			amountStar = 5;
			SoundController.myInstant.playSUI("rank4");
		}

		for (int star = 0; star < amountStar; star++)
        {
            startUnlockHero[star].SetActive(true);
            startUnlockHero[star].transform.GetChild(0).gameObject.GetComponent<Animator>().Play("AnimateStar", 0, 0);
            yield return new WaitForSeconds(0.2f);
        }

        unlockAnimationHero.GetComponent<Animator>().Play("Unlock-Hero-Play2", 0, 0f);
        yield return new WaitForSeconds(0.2f);
        unlockAnimationEffect.SetActive(true);
        unlockAnimationEffect.GetComponent<Animator>().enabled = true;
        unlockAnimationEffect.GetComponent<Animator>().Play("Unlock-Hero-Effect", 0, 0f);
        yield return new WaitForSeconds(0.4f);
        unlockAnimationEffect.GetComponent<Animator>().Play("Unlock-Hero-Effect-Idle", 0, 0f);
        // tab next
        bool isTab = false;
        // Polls once per frame until the left mouse button goes down. Unity reports a first touch
        // as button 0 by default.
        while (isTab == false)
        {
            if(Input.GetMouseButtonDown(0))
            {
                isTab = true;
            }
            yield return null;
        }

        // After the tap, closing tween 1 plays for 0.2 s before the root is deactivated.
        rootTweenWindowUnlockHero.GetComponents<UITweener>()[1].enabled = true;
        rootTweenWindowUnlockHero.GetComponents<UITweener>()[1].ResetToBeginning();
        rootTweenWindowUnlockHero.GetComponents<UITweener>()[1].PlayForward();
        yield return new WaitForSeconds(0.2f);
        rootWindowUnlockHero.SetActive(false);
        yield return null;
    }

    IEnumerator WaitAnimationRandomPet(string petID, StateRandomPet stateRandomPet)
    {
		// Clears the UI3DWindowRandom layer from the main camera's culling mask for the reveal.
		// This coroutine does not set it back.
		HideUI3DRandom();
		// The egg model is placed under pointModelRandomPet with fixed local offsets and a large
		// scale that matches that anchor's units.
		GameObject egg = LoadingAssetBundle.Instance.InstantiateABs(petSelectEggID, Vector3.zero, Quaternion.identity);
		egg.transform.parent = pointModelRandomPet;
		egg.transform.localPosition = new Vector3(0, -65, 0);
		egg.transform.localEulerAngles = new Vector3(0, -180, 0);
		egg.transform.localScale = new Vector3(2274.899f, 2274.899f, 2274.899f);
		egg.GetComponent<Animation>().Play("Idle");

		GameObject effectIdle = Instantiate(effectIdlePet, pointEffectFrontPet.position, pointEffectFrontPet.rotation);
		effectIdle.transform.parent = pointEffectFrontPet;
		effectIdle.transform.localPosition = Vector3.zero;
		// The egg and its idle effect get layer 13 through ZenriVexStaticScript, the same layer
		// number used for every object spawned in this reveal.
		ZenriVexStaticScript.AddLayerToAllChild(egg.transform, 13);
		ZenriVexStaticScript.AddLayerToAllChild(effectIdle.transform, 13);
		
		bool isTab = false;
		// First tap: the idle effect is destroyed and the crack stage begins.
		while(isTab == false)
		{
			if(Input.GetMouseButtonDown(0))
			{
				isTab = true;
			}
			yield return null;
		}
		Destroy(effectIdle);

		GameObject effectTabOpen = Instantiate(effectTabOpenPet, pointEffectBackPet.position, pointEffectBackPet.rotation);
		effectTabOpen.transform.parent = pointEffectBackPet;
		effectTabOpen.transform.localPosition = Vector3.zero;
		ZenriVexStaticScript.AddLayerToAllChild(effectTabOpen.transform, 13);

		// The Open clip plays at speed 1.5, and the coroutine then waits 1.5 s before the next
		// stage.
		egg.GetComponent<Animation>().Play("Open");
		egg.GetComponent<Animation>()["Open"].speed = 1.5f;
		SoundController.myInstant.playSUI("egg_crack");

		yield return new WaitForSeconds(1.5f);
		SoundController.myInstant.playSUI("flip_card_short");
		Destroy(effectTabOpen);


		GameObject effectOpen = Instantiate(effectOpenPet, pointEffectFrontPet.position, pointEffectFrontPet.rotation);
		effectOpen.transform.parent = pointEffectFrontPet;
		effectOpen.transform.localPosition = Vector3.zero;
		ZenriVexStaticScript.AddLayerToAllChild(effectOpen.transform, 13);
		yield return new WaitForSeconds(1);
		SoundController.myInstant.playSUI("rank4");

		// This effect outlives the egg. It is destroyed after the pet stars in the pet branch, and
		// the money branch leaves it for its own lifetime.
		GameObject effectOpen2 = Instantiate(effectOpenPref2, pointEffectFrontPet.position, Quaternion.identity);
		effectOpen2.transform.parent = pointEffectFrontPet;
		effectOpen2.transform.localPosition = Vector3.zero;
		ZenriVexStaticScript.AddLayerToAllChild(effectOpen2.transform, 13);

		Destroy(effectOpen);
		Destroy(egg);

		// GetNewPet and UpgradePet reveal the pet model named by petID. GetMoney skips the model
		// and uses petID as the money text.
		if (stateRandomPet != StateRandomPet.GetMoney)
		{
			DataObject dataPet = Data.Instance.GetPetData(petID);

			GameObject petNew = LoadingAssetBundle.Instance.InstantiateABs(petID, Vector3.zero, Quaternion.identity);
			petNew.transform.parent = pointModelRandomPet;
			// The pet uses its own placement and scale, separate from the egg's.
			petNew.transform.localPosition = new Vector3(0, 4, 0);
			petNew.transform.localEulerAngles = new Vector3(8.25f, -136.5f, 7.29f);
			petNew.transform.localScale = new Vector3(180f, 180f, 180f);
			ZenriVexStaticScript.AddLayerToAllChild(petNew.transform, 13);

			textPetName.gameObject.SetActive(true);
			textPetName.text = dataPet.name;

			// Only UpgradePet shows the level-up badge. It is hidden again after the second tap.
			if (stateRandomPet == StateRandomPet.UpgradePet)
			{
				objLevelUp.SetActive(true);
				objLevelUp.GetComponent<Animator>().Play("LevelUp", 0, 0f);
			}

			GameObject effectClass = null;

			// Effect and star count by rank: C and R share effectClass1 with 2 and 3 stars, E uses
			// effectClass2 with 4, U uses effectClass3 with 5. Any other rank leaves effectClass
			// null, and the Instantiate below then fails.
			int amountStar = 0;
			if (dataPet.rank == "C")
			{
				effectClass = effectClass1;
				amountStar = 2;
			}

			if (dataPet.rank == "R")
			{
				effectClass = effectClass1;
				amountStar = 3;
			}

			if (dataPet.rank == "E")
			{
				effectClass = effectClass2;
				amountStar = 4;
			}

			if (dataPet.rank == "U")
			{
				effectClass = effectClass3;
				amountStar = 5;
			}

			GameObject effectClassPet = Instantiate(effectClass, pointEffectBackPet.position, pointEffectBackPet.rotation);
			effectClassPet.transform.parent = pointEffectBackPet;
			effectClassPet.transform.localPosition = Vector3.zero;
			ZenriVexStaticScript.AddLayerToAllChild(effectClassPet.transform, 13);

			// Stars light one by one, 0.2 s apart, so a rank U reveal takes 1 s.
			for (int star = 0; star < amountStar; star++)
			{
				starPet[star].SetActive(true);
				starPet[star].transform.GetChild(0).gameObject.GetComponent<Animator>().Play("AnimateStar", 0, 0);
				yield return new WaitForSeconds(0.2f);
			}

			Destroy(effectOpen2);
			// Second tap ends the pet stage and removes the model, rank effect and badge.
			isTab = false;
			while (isTab == false)
			{
				if (Input.GetMouseButtonDown(0))
				{
					isTab = true;
				}
				yield return null;
			}

			Destroy(petNew);
			Destroy(effectClassPet);
			objLevelUp.SetActive(false);
		}
		else
		{
			// The money branch shows the gold chest and the amount text, waits for a tap, then
			// hides the chest.
			ObjChestGold.SetActive(true);
			ObjChestGold.GetComponent<Animator>().Play("OpenChest");
			textMoney.gameObject.SetActive(true);
			SoundController.myInstant.playSE("fail_sound");
			textMoney.text = petID;

			GameObject effectClassPet = Instantiate(effectClass1, pointEffectBackPet.position, pointEffectBackPet.rotation);
			effectClassPet.transform.parent = pointEffectBackPet;
			effectClassPet.transform.localPosition = Vector3.zero;
			ZenriVexStaticScript.AddLayerToAllChild(effectClassPet.transform, 13);

			isTab = false;
			while (isTab == false)
			{
				if (Input.GetMouseButtonDown(0))
				{
					isTab = true;
				}
				yield return null;
			}

			Destroy(effectClassPet);
			ObjChestGold.SetActive(false);
		}

		// All star objects and labels are reset so the next reveal starts clean, whichever branch
		// ran.
		for (int star = 0; star < starPet.Length; star++)
		{
			starPet[star].SetActive(false);
		}
		textPetName.gameObject.SetActive(false);
		textMoney.gameObject.SetActive(false);

		rootTweenWindowRandomPet.GetComponents<UITweener>()[1].enabled = true;
		rootTweenWindowRandomPet.GetComponents<UITweener>()[1].ResetToBeginning();
		rootTweenWindowRandomPet.GetComponents<UITweener>()[1].PlayForward();

        // The pet shop data is refreshed after the closing tween has started.
        InfoManager.instance.RefreshDataShop_Pet();
    }

	void ShowUI3DRandom()
	{
		// Sets the layer's bit in the culling mask. If layer index n exists, 1 << n turns bit n on
		// without touching the others.
		Camera.main.cullingMask |= 1 << LayerMask.NameToLayer("UI3DWindowRandom");
	}

	void HideUI3DRandom()
	{
		// Clears the same bit with a bitwise AND of the inverted bit, leaving the other layers as
		// they were.
		Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("UI3DWindowRandom"));
	}

	IEnumerator WaitAnimationUpgradeHeroPetDice()
    {
		// Sets the flag that blocks closing, buying and confirming in the select window until the
		// end of this coroutine.
		isPlayAnimationUpgrade = true;
		HideUI3DRandom();

		DataObject dataObject = null;
        // The first character of itemSelectIDUpgrade selects hero, pet or dice data. Any other
        // prefix leaves dataObject null, and the level check below needs it.
        if (itemSelectIDUpgrade.Substring(0, 1) == "H")
        {
			dataObject = Data.Instance.GetHeroData(itemSelectIDUpgrade);
        }
        else if (itemSelectIDUpgrade.Substring(0, 1) == "P")
        {
			dataObject = Data.Instance.GetPetData(itemSelectIDUpgrade);
        }
        else if (itemSelectIDUpgrade.Substring(0, 1) == "D")
        {
			dataObject = Data.Instance.GetDiceData(itemSelectIDUpgrade);
        }

		GameObject effectInit = Instantiate(effectOpenPet, pointEffectSelectItemFront.position, pointEffectSelectItemFront.rotation);
		effectInit.transform.parent = pointEffectSelectItemFront;
		effectInit.transform.localPosition = Vector3.zero;
		// These upgrade effects use layer 9, the layer OpenWindowItem gives modelItem, instead of
		// the layer 13 used by the reveal windows.
		ZenriVexStaticScript.AddLayerToAllChild(effectInit.transform, 9);

		yield return new WaitForSeconds(0.5f);
		Destroy(effectInit);

		animSuccessObj.SetActive(true);
        animSuccessObj.GetComponent<Animator>().Play("StampDailyItem");

		GameObject effectFinish = Instantiate(effectClass1, pointEffectSelectItemBack.position, pointEffectSelectItemBack.rotation);
		effectFinish.transform.parent = pointEffectSelectItemBack;
		effectFinish.transform.localPosition = Vector3.zero;
		ZenriVexStaticScript.AddLayerToAllChild(effectFinish.transform, 9);

		// Reads the old level back from the label by skipping "LV ". Example: "LV 4" gives 4. The
		// label must hold digits after that prefix, which OpenWindowItem writes for levels below
		// 11.
		int levelOld = int.Parse(levelText.text.Substring(3));
		Debug.Log("Level Old : " + levelText.text.Substring(3));
        // The Max decision uses dataObject.level from Data, while the new number comes from the
        // label. With label "LV 4" and a data level below 10, the label becomes "LV 5".
        if (dataObject.level + 1 < 11)
        {
            levelText.text = "LV " + (levelOld + 1).ToString();        
        }
        else
        {
            levelText.text = "LV Max";
        }


		levelText.GetComponent<Animator>().Play("TextLevelUpgradeSelectItem", 0, 0f);

        // Lights one more level slot than before, 5 in the example above.
        SetSlotLevel(levelOld + 1);

        // Heroes play a win animation, crossfade to its loop after 1 s, and return to Idle at the
        // end.
        if (itemSelectIDUpgrade.Substring(0, 1) == "H")
		{
			Animation animation = modelItem.GetComponent<Animation>();
			animation.CrossFade("Start-Win");
			yield return new WaitForSeconds(1.0f);
			animation.CrossFade("Win-Loop");
		}
		
		yield return new WaitForSeconds(0.5f);
		// The finish effect is destroyed one second after this point, while the coroutine waits
		// another 0.5 s.
		Destroy(effectFinish,1f);
		yield return new WaitForSeconds(0.5f);

        if (itemSelectIDUpgrade.Substring(0, 1) == "H")
        {
            modelItem.GetComponent<Animation>().CrossFade("Idle");
        }

		// The flag is cleared before the shop refresh so the select window accepts input again as
		// soon as the data is redrawn.
		isPlayAnimationUpgrade = false;
		animSuccessObj.SetActive(false);
		// Leaves the success object's AudioSource set to play on awake but disabled.
		animSuccessObj.GetComponent<AudioSource>().playOnAwake = true;
		animSuccessObj.GetComponent<AudioSource>().enabled = false;

        if (itemSelectIDUpgrade.Substring(0, 1) == "H")
        {
            // Only the shop tab matching the upgraded prefix is refreshed.
            InfoManager.instance.RefreshDataShop_Hero();
        }
        else if (itemSelectIDUpgrade.Substring(0, 1) == "P")
        {
            InfoManager.instance.RefreshDataShop_Pet();
        }
        else if (itemSelectIDUpgrade.Substring(0, 1) == "D")
        {
            InfoManager.instance.RefreshDataShop_Dice();
        }

		Debug.Log("Finish animation upgrade (hero pet dice)");
    }
    
    public IEnumerator WaitAnimationCraftItemCubic(string itemID)
    {
        // Blocks select-window actions and hides the cubic build and close buttons for the whole
        // reveal. All of them are restored at the end.
        isPlayAnimationUpgrade = true;
        btnBuildCubic.SetActive(false);
        btnCloseCubic.SetActive(false);
        efxCubicInSlot.SetActive(true);

        // The cubic slot is emptied before the reveal: no sprite, rank colour C and a price of 0.
        itemObjCubic.imgItem.sprite = null;
        itemObjCubic.SetRankColorItem("C");
        cubicPriceText.text = "0";

        // The slot effect plays for 2 s, then the random-item window opens and 0.5 s later the
        // result is filled in.
        yield return new WaitForSeconds(2f);
        efxCubicInSlot.SetActive(false);
        rootWindowRandomItem.SetActive(true);
        rootTweenWindowRandomItem.GetComponents<UITweener>()[0].enabled = true;
        rootTweenWindowRandomItem.GetComponents<UITweener>()[0].ResetToBeginning();
        rootTweenWindowRandomItem.GetComponents<UITweener>()[0].PlayForward();

        yield return new WaitForSeconds(0.5f);

        HideUI3DRandom();
        // Cubic results come from GetCraftData, and the sprite is loaded from the data's uiid.
        DataObject dataItem = Data.Instance.GetCraftData(itemID);
        Debug.Log(itemID.Substring(0, 4) + "UI" + itemID.Substring(4));
        imgRandomItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(dataItem.uiid);
        rootItemRandomDisplay.SetActive(true);
        textItemName.gameObject.SetActive(true);
        textItemName.text = dataItem.name;

        GameObject effectClass = null;
        int amountStar = 0;

        // The rank, star and effect choice matches the random-item reveal. A rank outside C, R, E
        // and U leaves effectClass null and the Instantiate below fails.
        bgRankItem[0].SetActive(false);
        bgRankItem[1].SetActive(false);
        bgRankItem[2].SetActive(false);
        bgRankItem[3].SetActive(false);

        if (dataItem.rank == "C")
        {
            effectClass = effectClass1;
            amountStar = 2;
            bgRankItem[0].SetActive(true);
        }

        if (dataItem.rank == "R")
        {
            effectClass = effectClass1;
            amountStar = 3;
            bgRankItem[1].SetActive(true);
        }

        if (dataItem.rank == "E")
        {
            effectClass = effectClass2;
            amountStar = 4;
            bgRankItem[2].SetActive(true);
        }

        if (dataItem.rank == "U")
        {
            effectClass = effectClass3;
            amountStar = 5;
            bgRankItem[3].SetActive(true);
        }

        GameObject effectClassPet = Instantiate(effectClass, pointEffectBackItem.position, pointEffectBackItem.rotation);
        effectClassPet.transform.parent = pointEffectBackItem;
        effectClassPet.transform.localPosition = Vector3.zero;
        ZenriVexStaticScript.AddLayerToAllChild(effectClassPet.transform, 13);
        
        for (int star = 0; star < amountStar; star++)
        {
            starItem[star].SetActive(true);
            starItem[star].transform.GetChild(0).gameObject.GetComponent<Animator>().Play("AnimateStar", 0, 0);
            yield return new WaitForSeconds(0.2f);
        }
        
        // A tap closes the reveal and resets the backgrounds, stars and name label.
        bool isTab = false;
        while (isTab == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isTab = true;
            }
            yield return null;
        }
        rootItemRandomDisplay.SetActive(false);
        Destroy(effectClassPet);

        bgRankItem[0].SetActive(false);
        bgRankItem[1].SetActive(false);
        bgRankItem[2].SetActive(false);
        bgRankItem[3].SetActive(false);
        
        for (int star = 0; star < starItem.Length; star++)
        {
            starItem[star].SetActive(false);
        }
        textItemName.gameObject.SetActive(false);
        
        rootTweenWindowRandomItem.GetComponents<UITweener>()[1].enabled = true;
        rootTweenWindowRandomItem.GetComponents<UITweener>()[1].ResetToBeginning();
        rootTweenWindowRandomItem.GetComponents<UITweener>()[1].PlayForward();
        // The item inventory is refreshed and the UI3DWindowRandom layer is turned back on before
        // the buttons are restored.
        InfoManager.instance.RefreshDataItemInventory();

        ShowUI3DRandom();

        btnCloseCubic.SetActive(true);
        btnBuildCubic.SetActive(true);
        itemSelectCubic = string.Empty;
        isPlayAnimationUpgrade = false;
    }

    public IEnumerator WaitAnimationCraftItem(string itemID)
    {
        // Close and Build stay hidden until the reveal ends, so the craft window cannot be closed
        // or used again mid-reveal.
        btnClose.SetActive(false);
        btnBuild.SetActive(false);

        efxCraftInSlot.SetActive(true);
		yield return new WaitForSeconds(2f);
        efxCraftInSlot.SetActive(false);

        rootWindowRandomItem.SetActive(true);
		rootTweenWindowRandomItem.GetComponents<UITweener>()[0].enabled = true;
		rootTweenWindowRandomItem.GetComponents<UITweener>()[0].ResetToBeginning();
		rootTweenWindowRandomItem.GetComponents<UITweener>()[0].PlayForward();

		yield return new WaitForSeconds(0.5f);
        // After the first 2.5 s, the current, new and four ingredient slots are emptied and set to
        // rank colour C, and the gold price is reset to 0.
        itemCurrent.imgItem.sprite = null;
        itemNew.imgItem.sprite = null;

		itemCraftList[0].imgItem.sprite = null;
		itemCraftList[1].imgItem.sprite = null;
		itemCraftList[2].imgItem.sprite = null;
		itemCraftList[3].imgItem.sprite = null;
		craft_GoldPrice.text = "0";

        itemCurrent.SetRankColorItem("C");
        itemNew.SetRankColorItem("C");
        itemCraftList[0].SetRankColorItem("C");
		itemCraftList[1].SetRankColorItem("C");
		itemCraftList[2].SetRankColorItem("C");
		itemCraftList[3].SetRankColorItem("C");

		HideUI3DRandom();
		// Craft results come from GetItemData, and the sprite is loaded from the data's uiid.
		DataObject dataItem = Data.Instance.GetItemData(itemID);

		Debug.Log(dataItem.uiid);
		imgRandomItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(dataItem.uiid);
		rootItemRandomDisplay.SetActive(true);
		textItemName.gameObject.SetActive(true);
		textItemName.text = dataItem.name;

		GameObject effectClass = null;
		int amountStar = 0;

		bgRankItem[0].SetActive(false);
		bgRankItem[1].SetActive(false);
		bgRankItem[2].SetActive(false);
		bgRankItem[3].SetActive(false);

		// Same rank table as the other reveals: C and R use effectClass1, E effectClass2, U
		// effectClass3, with 2 to 5 stars.
		if (dataItem.rank == "C")
		{
			effectClass = effectClass1;
			amountStar = 2;
			bgRankItem[0].SetActive(true);
		}

		if (dataItem.rank == "R")
		{
			effectClass = effectClass1;
			amountStar = 3;
			bgRankItem[1].SetActive(true);
		}

		if (dataItem.rank == "E")
		{
			effectClass = effectClass2;
			amountStar = 4;
			bgRankItem[2].SetActive(true);
		}

		if (dataItem.rank == "U")
		{
			effectClass = effectClass3;
			amountStar = 5;
			bgRankItem[3].SetActive(true);
		}

		GameObject effectClassPet = Instantiate(effectClass, pointEffectBackItem.position, pointEffectBackItem.rotation);
		effectClassPet.transform.parent = pointEffectBackItem;
		effectClassPet.transform.localPosition = Vector3.zero;
		ZenriVexStaticScript.AddLayerToAllChild(effectClassPet.transform, 13);

		for (int star = 0; star < amountStar; star++)
		{
            starItem[star].SetActive(true);
            starItem[star].transform.GetChild(0).gameObject.GetComponent<Animator>().Play("AnimateStar", 0, 0);
            yield return new WaitForSeconds(0.2f);
		}
		
		// A tap closes the reveal. Cleanup then mirrors the cubic version, except that
		// isPlayAnimationUpgrade is never touched here.
		bool isTab = false;
		while (isTab == false)
		{
			if (Input.GetMouseButtonDown(0))
			{
				isTab = true;
			}
			yield return null;
		}
		rootItemRandomDisplay.SetActive(false);
		Destroy(effectClassPet);

		bgRankItem[0].SetActive(false);
		bgRankItem[1].SetActive(false);
		bgRankItem[2].SetActive(false);
		bgRankItem[3].SetActive(false);
		for (int star = 0; star < starItem.Length; star++)
		{
			starItem[star].SetActive(false);
		}
		textItemName.gameObject.SetActive(false);

		rootTweenWindowRandomItem.GetComponents<UITweener>()[1].enabled = true;
		rootTweenWindowRandomItem.GetComponents<UITweener>()[1].ResetToBeginning();
		rootTweenWindowRandomItem.GetComponents<UITweener>()[1].PlayForward();
		InfoManager.instance.RefreshDataItemInventory();
        ShowUI3DRandom();
        btnClose.SetActive(true);
        btnBuild.SetActive(true);
        // Clearing the selection means ButtonCraftItemRandom will prompt again until a new item is
        // chosen.
        itemSelectCraft = string.Empty;
    }

	IEnumerator WaitAnimationRandomItem(string itemID)
	{
		// The treasure model is spawned at pointTreasure, moved onto layer 13 and then parented
		// with unit scale and zero offset.
		HideUI3DRandom();
		DataObject tresure = Data.Instance.GetTresureData(itemSelectTresureID);
		GameObject objTreasure = LoadingAssetBundle.Instance.InstantiateABs(itemSelectTresureID, pointTreasure.position, pointTreasure.rotation);
		ZenriVexStaticScript.AddLayerToAllChild(objTreasure.transform, 13);
		objTreasure.transform.SetParent(pointTreasure);
		objTreasure.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		objTreasure.transform.localPosition = Vector3.zero;
		// Start plays for 1 s, then Idle loops with an idle effect until the first tap.
		objTreasure.GetComponent<Animator>().Play("Start",0,0);

		SoundController.myInstant.playSE("+Equip");
		yield return new WaitForSeconds(1.0f);

		objTreasure.GetComponent<Animator>().Play("Idle", 0, 0);

		GameObject effectIdle = Instantiate(effectIdlePet, pointEffectFrontItem.position,pointEffectFrontItem.rotation);
		effectIdle.transform.parent = pointEffectFrontItem;
		effectIdle.transform.localPosition = Vector3.zero;
		ZenriVexStaticScript.AddLayerToAllChild(effectIdle.transform, 13);
		
		//tab next
		bool isTab = false;
		while (isTab == false)
		{
			if (Input.GetMouseButtonDown(0))
			{
				isTab = true;
			}
			yield return null;
		}

		// The tap effect is created at the front point but parented under the back point and
		// snapped to its origin.
		GameObject effectTapOpen = Instantiate(effectTabOpenPet, pointEffectFrontItem.position, Quaternion.identity);
		effectTapOpen.transform.parent = pointEffectBackItem;
		effectTapOpen.transform.localPosition = Vector3.zero;
		ZenriVexStaticScript.AddLayerToAllChild(effectTapOpen.transform, 13);

		SoundController.myInstant.playSUI("Touch_Sound02");
		// Open plays for 1 s, and about 0.9 s later the treasure and the last open effect are
		// removed before the item is shown.
		objTreasure.GetComponent<Animator>().Play("Open", 0, 0);

		SoundController.myInstant.playSE("FX_openitem");
		yield return new WaitForSeconds(1.0f);
		Destroy(effectIdle);
		Destroy(effectTapOpen);

		SoundController.myInstant.playSUI("flip_card_short");

		yield return new WaitForSeconds(0.5f);
		SoundController.myInstant.playSUI("Upgrade");

		GameObject effectOpen2 = Instantiate(effectOpenPref2, pointEffectFrontItem.position, pointEffectFrontItem.rotation);
		effectOpen2.transform.parent = pointEffectFrontItem;
		effectOpen2.transform.localPosition = Vector3.zero;
		ZenriVexStaticScript.AddLayerToAllChild(effectOpen2.transform, 13);

		yield return new WaitForSeconds(0.4f);
		Destroy(effectOpen2);
		Destroy(objTreasure);

		DataObject dataItem = Data.Instance.GetItemData(itemID);
		Debug.Log(itemID.Substring(0,4) + "UI" + itemID.Substring(4));
		// The sprite name inserts "UI" after the first four characters of itemID. For example,
		// "Item0005" gives "ItemUI0005".
		imgRandomItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(itemID.Substring(0, 4) + "UI" + itemID.Substring(4));
		rootItemRandomDisplay.SetActive(true);
		textItemName.gameObject.SetActive(true);
		textItemName.text = dataItem.name;

        GameObject effectClass = null;
        int amountStar = 0;

        bgRankItem[0].SetActive(false);
        bgRankItem[1].SetActive(false);
        bgRankItem[2].SetActive(false);
        bgRankItem[3].SetActive(false);

        // Same rank table as the craft reveals. The item data's rank must be C, R, E or U for
        // effectClass to be set.
        if (dataItem.rank == "C")
        {
            effectClass = effectClass1;
            amountStar = 2;
            bgRankItem[0].SetActive(true);
        }

        if (dataItem.rank == "R")
        {
            effectClass = effectClass1;
            amountStar = 3;
            bgRankItem[1].SetActive(true);
        }

        if (dataItem.rank == "E")
        {
            effectClass = effectClass2;
            amountStar = 4;
            bgRankItem[2].SetActive(true);
        }

        if (dataItem.rank == "U")
        {
            effectClass = effectClass3;
            amountStar = 5;
            bgRankItem[3].SetActive(true);
        }

        GameObject effectClassPet = Instantiate(effectClass, pointEffectBackItem.position, pointEffectBackItem.rotation);
        effectClassPet.transform.parent = pointEffectBackItem;
        effectClassPet.transform.localPosition = Vector3.zero;
        ZenriVexStaticScript.AddLayerToAllChild(effectClassPet.transform, 13);

        for (int star = 0; star < amountStar; star++)
        {
            starItem[star].SetActive(true);
            starItem[star].transform.GetChild(0).gameObject.GetComponent<Animator>().Play("AnimateStar", 0, 0);
            yield return new WaitForSeconds(0.2f);
        }

        // Second tap closes the window and refreshes the item inventory.
        isTab = false;
        while (isTab == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isTab = true;
            }
            yield return null;
        }

        rootItemRandomDisplay.SetActive(false);
        Destroy(effectClassPet);

        bgRankItem[0].SetActive(false);
        bgRankItem[1].SetActive(false);
        bgRankItem[2].SetActive(false);
        bgRankItem[3].SetActive(false);
        for (int star = 0; star < starItem.Length; star++)
        {
            starItem[star].SetActive(false);
        }
        textItemName.gameObject.SetActive(false);
        
        rootTweenWindowRandomItem.GetComponents<UITweener>()[1].enabled = true;
        rootTweenWindowRandomItem.GetComponents<UITweener>()[1].ResetToBeginning();
        rootTweenWindowRandomItem.GetComponents<UITweener>()[1].PlayForward();
        InfoManager.instance.RefreshDataItemInventory();
    }

	public IEnumerator WaitAnimationRandomCard(string cardID)
	{
		// Unlike the other reveals, this one turns the UI3DWindowRandom layer on at the start.
		ShowUI3DRandom();
		
		// An empty deck selection falls back to the literal default deck, and the field keeps that
		// value afterwards.
		if (itemSelectDeckID == string.Empty)
		{
			itemSelectDeckID = "Deck0001";
		}

		GameObject modelDeck = LoadingAssetBundle.Instance.InstantiateABs(itemSelectDeckID, Vector3.zero, Quaternion.identity);
		modelDeck.transform.parent = pointModelDeckCard;
		modelDeck.transform.localPosition = Vector3.zero;
		ZenriVexStaticScript.AddLayerToAllChild(modelDeck.transform, 13);

		// The card face is "CardUI" plus cardID from index 4 onwards, and the data key puts "Card"
		// back in front. For example, "Card0012" gives "CardUI0012" and then "Card0012".
		string newCardID = "CardUI" + cardID.Substring(4);
		Debug.Log(newCardID);
		// The Deck component on the spawned model receives the card sprite, name and first passive
		// note before any animation plays.
		modelDeck.GetComponent<Deck>().imgCard.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(newCardID);
		DataObject dataObj = Data.Instance.GetCardData("Card" + newCardID.Substring(6));
		modelDeck.GetComponent<Deck>().nameCard.text = dataObj.name;
		modelDeck.GetComponent<Deck>().discriptionCard.text = dataObj.passiveNote_1;
		Debug.Log(dataObj.passiveDetail_1);
		Debug.Log(dataObj.passiveNote_1);
		Debug.Log(dataObj.shotNote);

		Animator deckAnimator = modelDeck.GetComponent<Animator>();
		// StartDeck plays for 1 s, then IdleDeck loops with an idle effect until the first tap.
		deckAnimator.Play("StartDeck", 0, 0);
		SoundController.myInstant.playSE("+Equip");
		yield return new WaitForSeconds(1.0f);
		deckAnimator.Play("IdleDeck", 0, 0f);

		GameObject effectIdle = Instantiate(effectIdlePet, pointEffectBackCard.position, Quaternion.identity);
		effectIdle.transform.parent = pointEffectBackCard;
		effectIdle.transform.localPosition = Vector3.zero;
		ZenriVexStaticScript.AddLayerToAllChild(effectIdle.transform, 13);

		//tab next
		bool isNextState = false;
		while (isNextState == false)
		{
			if (Input.GetMouseButtonDown(0))
			{
				isNextState = true;
			}
			yield return null;
		}
		Destroy(effectIdle);

		// Open sequence: WaitOpenDeck, 0.1 s, two effect instances with flip and open sounds, 0.4
		// s, OpenDeck, another 0.4 s, then a card idle effect for 2 s before IdleCard.
		deckAnimator.Play("WaitOpenDeck", 0, 0f);
		yield return new WaitForSeconds(0.1f);
		// This first instance stays at its spawn point without a parent. The smoke instance below
		// is parented to the back card point.
		GameObject effectOpen = Instantiate(effectOpenPref, pointEffectFrontCard.position, Quaternion.identity);
		SoundController.myInstant.playSE("flip_card_short");

		GameObject effectOpenSmoke = Instantiate(effectOpenPref, pointEffectFrontCard.position, Quaternion.identity);
		effectOpenSmoke.transform.parent = pointEffectBackCard;
		effectOpenSmoke.transform.localPosition = Vector3.zero;
		ZenriVexStaticScript.AddLayerToAllChild(effectOpen.transform, 13);
		SoundController.myInstant.playSE("cardopen");
		SoundController.myInstant.playSUI("flip_card_short");
		yield return new WaitForSeconds(0.4f);
		Destroy(effectOpenSmoke);

		deckAnimator.Play("OpenDeck", 0, 0f);
		SoundController.myInstant.playSUI("Upgrade");
		yield return new WaitForSeconds(0.4f);
		Destroy(effectOpen);

		GameObject effectIdleCard = Instantiate(effectCardIdle, pointEffectBackCard.position, Quaternion.identity);
		effectIdleCard.transform.parent = pointEffectBackCard;
		effectIdleCard.transform.localPosition = Vector3.zero;
		ZenriVexStaticScript.AddLayerToAllChild(effectIdleCard.transform, 13);

		yield return new WaitForSeconds(2f);
		deckAnimator.Play("IdleCard", 0, 0f);
		
		//tab next
		isNextState = false;
		// Second tap removes the deck and its idle effect, plays closing tween 1 and refreshes the
		// card inventory.
		while (isNextState == false)
		{
			if (Input.GetMouseButtonDown(0))
			{
				isNextState = true;
			}
			yield return null;
		}
		Destroy(effectIdleCard);
		
		Destroy(modelDeck);

		rootTweenWindowRandomCard.GetComponents<UITweener>()[1].enabled = true;
		rootTweenWindowRandomCard.GetComponents<UITweener>()[1].ResetToBeginning();
		rootTweenWindowRandomCard.GetComponents<UITweener>()[1].PlayForward();
		InfoManager.instance.RefreshDataCardInventory();
	}

	public IEnumerator WaitAnimationUpgradeItemRandom(bool isSuccess)
	{
		// Close and the confirm trigger are hidden for the reveal. Only btnCloseItem is turned
		// back on at the end.
		btnCloseItem.SetActive(false);
		btnCallWindowConfirmUpgrade.SetActive(false);
		// Only the sound matching the result is active and played.
		if (isSuccess)
		{
			successSound.gameObject.SetActive(true);
			failSound.gameObject.SetActive(false);
			successSound.Play();
		}
		else
		{
			successSound.gameObject.SetActive(false);
			failSound.gameObject.SetActive(true);
			failSound.Play();
		}
		// UpgradeItem plays for 0.6 s, the item image's Active state for 0.3 s, then both switch
		// to their loop states while the glow builds.
		animationItemUpgradeObject.GetComponent<Animator>().Play("UpgradeItem", 0, 0);
		yield return new WaitForSeconds(0.6f);
		rootImgItemUpgrade.GetComponent<Animator>().Play("Active", 0, 0);
		yield return new WaitForSeconds(0.3f);
		GameObject effectInit = Instantiate(effectInitUpgrade, Vector3.zero, Quaternion.identity);
		effectInit.transform.parent = pointEffectUpgrade;
		effectInit.transform.localPosition = Vector3.zero;
		ZenriVexStaticScript.AddLayerToAllChild(effectInit.transform, 13);
		rootImgItemUpgrade.GetComponent<Animator>().Play("LoopImgUpgrateItem");
		animationItemUpgradeObject.GetComponent<Animator>().Play("LoopUpgrateItem");

		// The glow's alpha rises by 0.33 per second for about 3 seconds of frame time, reaching
		// roughly 0.99 whatever the frame rate.
		float countTime = 0;
		while (countTime < 3)
		{
			glowObjectUpgrade[0].color += new Color(0, 0, 0, 1.0f) * 0.33f * Time.deltaTime;
			glowObjectUpgrade[1].color += new Color(0, 0, 0, 1.0f) * 0.33f * Time.deltaTime;
			glowObjectUpgrade[2].color += new Color(0, 0, 0, 1.0f) * 0.33f * Time.deltaTime;
			yield return null;
			countTime += Time.deltaTime;
		}
		Destroy(effectInit);

		GameObject effectComplete = null;
		rootImgItemUpgrade.GetComponent<Animator>().Play("Emtry",0,0);
		animationItemUpgradeObject.GetComponent<Animator>().Play("FinishUpgradeItem",0,0);
		// On success the old and new stat panels are filled from the inventory copy found by
		// itemSelectUnique. On failure only the fail effect and stamp are shown.
		if (isSuccess)
		{
			effectComplete = Instantiate(effectSuccessUpgrade, Vector3.zero, Quaternion.identity);
			ShopManager.ItemData data = ShopManager.instance.SelectInventoryItem(itemSelectUnique);
			float percentA = 0;
			float percentB = 0;
			// Here the current bonus is read at index level and the next one at level + 1, both
			// only below 11. Example: level 3 uses entries 3 and 4.
			if (data.level < 11 && data.level < Data.Instance.itemLevelList.Count)
			{
				percentA = Data.Instance.itemLevelList[data.level].percent;
				if (data.level + 1 < 11)
				{
					percentB = Data.Instance.itemLevelList[data.level + 1].percent;
				}
			}
			// Each stat is shown as base plus base times the percent, on a bar where 50 is full.
			// Example: statScore 30 with percent 0.2 gives 36.0 and a fill of 0.72.
			statSliderGoldOld.fillAmount = (data.statGold + (data.statGold * percentA)) / 50;
			statSliderScoreOld.fillAmount = (data.statScore + (data.statScore * percentA)) / 50;
			statSliderExpOld.fillAmount = (data.statExp + (data.statExp * percentA)) / 50;
			statSliderControlOld.fillAmount = (data.statControl + (data.statControl * percentA)) / 50;
			statSliderLuckOld.fillAmount = (data.statLuck + (data.statLuck * percentA)) / 50;
			statSliderGoldOld2.fillAmount = (data.statGold + (data.statGold * percentA)) / 50;
			statSliderScoreOld2.fillAmount = (data.statScore + (data.statScore * percentA)) / 50;
			statSliderExpOld2.fillAmount = (data.statExp + (data.statExp * percentA)) / 50;
			statSliderControlOld2.fillAmount = (data.statControl + (data.statControl * percentA)) / 50;
			statSliderLuckOld2.fillAmount = (data.statLuck + (data.statLuck * percentA)) / 50;
			statSliderGoldUpgrade.fillAmount = (data.statGold + (data.statGold * percentB)) / 50;
			statSliderScoreUpgrade.fillAmount = (data.statScore + (data.statScore * percentB)) / 50;
			statSliderExpUpgrade.fillAmount = (data.statExp + (data.statExp * percentB)) / 50;
			statSliderControlUpgrade.fillAmount = (data.statControl + (data.statControl * percentB)) / 50;
			statSliderLuckUpgrade.fillAmount = (data.statLuck + (data.statLuck * percentB)) / 50;
			
			textStatGoldOldUpgrade.text = (data.statGold + (data.statGold * percentA)).ToString("0.0");
			textStatScoreOldUpgrade.text = (data.statScore + (data.statScore * percentA)).ToString("0.0");
			textStatExpOldUpgrade.text = (data.statExp + (data.statExp * percentA)).ToString("0.0");
			textStatControlOldUpgrade.text = (data.statControl + (data.statControl * percentA)).ToString("0.0");
			textStatLuckOldUpgrade.text = (data.statLuck + (data.statLuck * percentA)).ToString("0.0");
			textStatGoldNewUpgrade.text = (data.statGold + (data.statGold * percentB)).ToString("0.0");
			textStatScoreNewUpgrade.text = (data.statScore + (data.statScore * percentB)).ToString("0.0");
			textStatExpNewUpgrade.text = (data.statExp + (data.statExp * percentB)).ToString("0.0");
			textStatControlNewUpgrade.text = (data.statControl + (data.statControl * percentB)).ToString("0.0");
			textStatLuckNewUpgrade.text = (data.statLuck + (data.statLuck * percentB)).ToString("0.0");

			// All pips are cleared, then level + 1 of them are lit. Level 3 lights pips 0 to 3.
			for (int i = 0; i < objLevelItem.Length; i++)
			{
				objLevelItem[i].SetActive(false);
			}
			// Below the cap the labels read "LV level+1" to "LV level+2". Level 3 shows "LV 4" to
			// "LV 5", and the next-stat panel stays visible.
			if (data.level + 1 < 11)
			{
				for (int i = 0; i < data.level + 1; i++)
				{
					objLevelItem[i].SetActive(true);
				}

				if (data.level + 1 < 11)
				{
					textLevelOld.text = "LV " + (data.level + 1);
				}
				else
				{
					textLevelOld.text = "Max";
				}

				if (data.level + 2 < 11)
				{
					textLevelNew.text = "LV " + (data.level + 2);
				}
				else
				{
					textLevelNew.text = "Max" ;
				}

				textAmountUpgrade.text = "LV " + (data.level + 1);
				textAmountUpgrade.GetComponent<Animator>().Play("TextLevelUpgrade", 0, 0);

				rootUpgradeStat.SetActive(true);
			}
			else
			{
				// At the cap all eleven pips are lit and the next-stat panel is hidden. The new
				// label reads Max only when the level is exactly 11.
				for (int i = 0; i < 11; i++)
				{
					objLevelItem[i].SetActive(true);
				}
				textLevelOld.text = "LV " + (data.level + 1);
				if(data.level == 11)
				{
					textLevelNew.text = "Max";
				}
				else
				{
					textLevelNew.text = "LV " + (data.level + 2);
				}
				rootUpgradeStat.SetActive(false);
			}

			stampSuccess.SetActive(true);
			stampSuccess.GetComponent<Animator>().Play("StampDailyItem");
		}
		else
		{
			effectComplete = Instantiate(effectFailUpgrade, Vector3.zero, Quaternion.identity);
			stampFail.SetActive(true);
			stampFail.GetComponent<Animator>().Play("StampDailyItem");
		}

		// Whichever effect was created is placed under the upgrade point on layer 13.
		effectComplete.transform.parent = pointEffectUpgrade;
		effectComplete.transform.localPosition = Vector3.zero;
		ZenriVexStaticScript.AddLayerToAllChild(effectComplete.transform, 13);

		// Fades the glow for about 1 second at 1 alpha per second, then sets it exactly to
		// transparent white so rounding from frame times leaves no residue.
		countTime = 0;
		while (countTime < 1)
		{
			glowObjectUpgrade[0].color -= new Color(0, 0, 0, 1.0f) * 1 * Time.deltaTime;
			glowObjectUpgrade[1].color -= new Color(0, 0, 0, 1.0f) * 1 * Time.deltaTime;
			glowObjectUpgrade[2].color -= new Color(0, 0, 0, 1.0f) * 1 * Time.deltaTime;
			yield return null;
			countTime += Time.deltaTime;
		}
		stampSuccess.SetActive(false);
		stampFail.SetActive(false);

		glowObjectUpgrade[0].color = new Color(1f, 1f, 1f, 0f);
		glowObjectUpgrade[1].color = new Color(1f, 1f, 1f, 0f);
		glowObjectUpgrade[2].color = new Color(1f, 1f, 1f, 0f);
		// The effect is left for 2 s while the coroutine waits 1.5 s, refreshes the inventory and
		// brings the close button back.
		Destroy(effectComplete, 2f);

		yield return new WaitForSeconds(1.5f);
		InfoManager.instance.RefreshDataItemInventory();
		btnCloseItem.SetActive(true);
	}

	public void OpenWindowPreviewDice()
	{
        // The flag stops a second preview coroutine from starting while one is running. Leftover
        // models from an earlier preview are destroyed first.
        if (isOpenWindowPreview == false)
        {
            isOpenWindowPreview = true;
			for (int i = 0; i < dicePreview.Count; i++)
			{
				Destroy(dicePreview[i]);
			}
			dicePreview.Clear();
			StartCoroutine(IEOpenWindowPreviewDice(windowSelectItemID));
		}
	}

	/// <summary>
	/// Holds the preview models spawned by IEOpenWindowPreviewDice so opening or closing the
	/// preview can destroy any still alive. Entries already destroyed by their 4 s timer stay
	/// listed until Clear.
	/// </summary>
	List<GameObject> dicePreview = new List<GameObject>();
	
	public void CloseWindowPreviewDice()
	{
		// Clearing the flag ends the preview coroutine's loop on its next frame, and the listed
		// models are destroyed right away.
		isOpenWindowPreview = false;  
		for (int i = 0; i < dicePreview.Count; i++)
		{
			Destroy(dicePreview[i]);
		}
		dicePreview.Clear();

		SoundController.myInstant.playSUI("Unable_Touch_Sound");
        Debug.Log("Close window preview dice");
        CloseWindowPreviewDiceByAnim();
    }

	public void CloseWindowPreviewDiceByAnim()
	{
        // Also clears the flag, so hiding the window this way ends the spawn loop as well.
        rootWindowPreviewDice.SetActive(false);
        isOpenWindowPreview = false;
    }

    IEnumerator IEOpenWindowPreviewDice(string diceID)
	{
        // The raw preview image is hidden here and this coroutine never re-enables it.
        rootWindowPreviewDice.SetActive(true);
        rootTweenPreviewDice.GetComponents<UITweener>()[0].enabled = true;
        rootTweenPreviewDice.GetComponents<UITweener>()[0].ResetToBeginning();
        rootTweenPreviewDice.GetComponents<UITweener>()[0].PlayForward();
		rawImgPreviewDice.gameObject.SetActive(false);
        // countTime starts at 5, so the first model spawns on the first frame. After that a model
        // spawns every 5 s and each one is destroyed after 4 s, leaving about a 1 s gap with
        // nothing shown.
        float countTime = 5f;
        while (isOpenWindowPreview == true)
        {
            countTime += Time.deltaTime;
            if (countTime >= 5f)
            {                
				Debug.Log("Preview ID : " + diceID);
				GameObject model = LoadingAssetBundle.Instance.InstantiateABs(diceID, Vector3.zero, Quaternion.identity);
                if (model != null)
				{
					// Preview models use layer 12, separate from the select window's layer 9 and
					// the reveal windows' layer 13.
					ZenriVexStaticScript.AddLayerToAllChild(model.transform, 12);
					model.transform.parent = pointModelWindowPreview;
					model.transform.localPosition = Vector3.zero;
					model.transform.localScale = new Vector3(120f, 120f, 120f);
					model.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
					dicePreview.Add(model);
				}

				Destroy(model, 4f);
				countTime = 0f;
            }
            yield return null;
        }
        yield return null;
    }

	public void OpenWindowItem(Sprite _sprite, string _rank, string _name, int _level, float _goldStat, float _scoreStat, float _expStat, float _controlStat, float _luckStat, string _skillDescript, int _priceBuyGold, int _priceBuyGem, int _priceUpgrade, bool isLock, bool isShowItemSlot, bool isExist,bool useAnimation, string idModelBundle = "", bool isUseGold = true, bool useExtraScale = false, float scale = 1f, bool enableRaw = false)
	{
		// The grid's local y is set back to 0 while x and z are kept, so each opening starts from
		// the same vertical offset.
		rootWindowSelectItem.SetActive(true);
		gridSelect.transform.localPosition = new Vector3(gridSelect.transform.localPosition.x, 0, gridSelect.transform.localPosition.z);

		// Refresh calls pass false, which updates the contents without replaying the opening
		// tween.
		if (useAnimation)
		{
			rootTweenWindowSelectItem.GetComponents<UITweener>()[0].enabled = true;
			rootTweenWindowSelectItem.GetComponents<UITweener>()[0].ResetToBeginning();
			rootTweenWindowSelectItem.GetComponents<UITweener>()[0].PlayForward();

		}

		// The previous model is destroyed on every call, including calls without a model ID.
		if (modelItem != null)
		{
			Destroy(modelItem);
		}

		// A model ID gets a fresh 1024x1024 ARGB32 render texture with a 24-bit depth buffer. The
		// old texture is first detached from the camera, released and destroyed, so each call owns
		// exactly one texture.
		if (idModelBundle != string.Empty)
		{
			if (renderTexture != null)
			{
				cameraRenderTexture.targetTexture = null;
				renderTexture.Release();
				Destroy(renderTexture);
			}
			renderTexture = new RenderTexture(1024, 1024, 24);
			renderTexture.format = RenderTextureFormat.ARGB32;
			renderTexture.depth = 24;
			cameraRenderTexture.targetTexture = renderTexture;

			// "1" is the value SelectItemToWindow passes for dice. It keeps the sprite image
			// visible along with the raw image, while other IDs hide the sprite and show only the
			// 3D model.
			if (idModelBundle == "1")
			{
				imgItem.gameObject.SetActive(true);
			}
			else
			{
				imgItem.gameObject.SetActive(false);
			}

			rawImgItem.gameObject.SetActive(true);
			rawImgItem.texture = renderTexture;
			// modelItem stays null if the bundle yields no object. Placement and layer 9 are
			// applied only when an instance came back.
			modelItem = LoadingAssetBundle.Instance.InstantiateABs(idModelBundle, Vector3.zero, Quaternion.identity);
			if (modelItem != null)
			{
				ZenriVexStaticScript.AddLayerToAllChild(modelItem.transform, 9);

				modelItem.transform.parent = pointModel;
				// The default scale is 100. Callers with useExtraScale pass their own value: 105
				// for pets, 1200 for eggs.
				if (!useExtraScale)
				{
					modelItem.transform.localScale = new Vector3(100f, 100f, 100f);
				}
				else
				{
					modelItem.transform.localScale = new Vector3(scale, scale, scale);
				}
				if (idModelBundle[0] != 'P') // Not Pet
				{
					modelItem.transform.localPosition = Vector3.zero;
					modelItem.transform.localEulerAngles = new Vector3(0, 180, 0);
				}
				else // Pet
				{
					modelItem.transform.localPosition = new Vector3(0, 7, 0);
					modelItem.transform.localEulerAngles = new Vector3(14.98698f, 141.5338f, -11.59537f);
				}
			}
		}
		else
		{
			// Without a model ID only the sprite is shown, unless enableRaw keeps the previous
			// render texture image visible too.
			imgItem.gameObject.SetActive(true);
			rawImgItem.gameObject.SetActive(false);
			if (enableRaw)
			{
				rawImgItem.gameObject.SetActive(true);
			}
		}

		imgItem.sprite = _sprite;

		itemName.text = _name;

		// Levels 0 to 10 show "LV n" with "LV n+1" as next. Level 11 and above show Max on all
		// three labels and hide the next-stat group.
		if (_level < 11)
		{
			levelText.text = "LV " + _level;
			levelStatText.text = "LV " + _level;
			levelStatTextNext.text = "LV " + (_level + 1);
		}
		else
		{
			levelText.text = "LV Max";
			levelStatText.text = "LV Max";
			levelStatTextNext.text = "LV Max";

			groupStatNext.SetActive(false);
		}

		// Level 0 is read as level 1 for the bonus lookup, and the level labels and next-stat
		// group are hidden. Any other level is used as is.
		int levelNow = 1;
		if (_level == 0)
		{
			levelNow = 1;
			groupStatNext.SetActive(false);
			groupStatOld.SetActive(true);
			levelText.gameObject.SetActive(false);
			levelStatText.gameObject.SetActive(false);
		}
		else
		{
			levelNow = _level;
			groupStatOld.SetActive(true);
			levelText.gameObject.SetActive(true);
			levelStatText.gameObject.SetActive(true);

			if (_level < 11)
			{
				groupStatNext.SetActive(true);
			}
			else
			{
				groupStatNext.SetActive(false);
			}
		}
		// The bonus tables are chosen by ID prefix: Hero, Dice or Pet. Other IDs, such as eggs,
		// keep both percents at 0. percentA comes from index levelNow - 1 and percentB from index
		// levelNow when that index exists. Example: level 3 reads entries 2 and 3.
		float percentA = 0;
		float percentB = 0;
		if (windowSelectItemID.Length >= 4)
		{
			if (windowSelectItemID.Substring(0, 4) == "Hero")
			{
				percentA = Data.Instance.heroLevelList[levelNow - 1].percent;
				if (levelNow < Data.Instance.heroLevelList.Count)
				{
					percentB = Data.Instance.heroLevelList[levelNow].percent;
				}
			}
			else if (windowSelectItemID.Substring(0, 4) == "Dice")
			{
				percentA = Data.Instance.diceLevelList[levelNow - 1].percent;
				if (levelNow < Data.Instance.diceLevelList.Count)
				{
					percentB = Data.Instance.diceLevelList[levelNow].percent;
				}
			}
			else if (windowSelectItemID.Substring(0, 3) == "Pet")
			{
				percentA = Data.Instance.petLevelList[levelNow - 1].percent;
				if (levelNow < Data.Instance.petLevelList.Count)
				{
					percentB = Data.Instance.petLevelList[levelNow].percent;
				}
			}
		}
		// Current bars and the first set of next bars both use percentA, while the second set of
		// next bars uses percentB. Example: gold 10 with percents 0.1 and 0.2 gives 11.0 and 12.0,
		// fills 0.22 and 0.24.
		goldStatSlider.fillAmount = (_goldStat + (_goldStat * percentA))/50;
		scoreStatSlider.fillAmount = (_scoreStat + (_scoreStat * percentA)) / 50;
		expStatSlider.fillAmount = (_expStat + (_expStat * percentA)) / 50;
		controlStatSlider.fillAmount = (_controlStat + (_controlStat * percentA)) / 50;
		luckStatSlider.fillAmount = (_luckStat + (_luckStat * percentA)) / 50;

		goldStatSliderNext.fillAmount = (_goldStat + (_goldStat * percentA)) / 50;
		scoreStatSliderNext.fillAmount = (_scoreStat + (_scoreStat * percentA)) / 50;
		expStatSliderNext.fillAmount = (_expStat + (_expStat * percentA)) / 50;
		controlStatSliderNext.fillAmount = (_controlStat + (_controlStat * percentA)) / 50;
		luckStatSliderNext.fillAmount = (_luckStat + (_luckStat * percentA)) / 50;

		goldStatSliderNext2.fillAmount = (_goldStat + (_goldStat * percentB)) / 50;
		scoreStatSliderNext2.fillAmount = (_scoreStat + (_scoreStat * percentB)) / 50;
		expStatSliderNext2.fillAmount = (_expStat + (_expStat * percentB)) / 50;
		controlStatSliderNext2.fillAmount = (_controlStat + (_controlStat * percentB)) / 50;
		luckStatSliderNext2.fillAmount = (_luckStat + (_luckStat * percentB)) / 50;

		textStatGoldOld.text = (_goldStat + (_goldStat * percentA)).ToString("0.0");
		textStatScoreOld.text = (_scoreStat + (_scoreStat * percentA)).ToString("0.0");
		textStatExpOld.text = (_expStat + (_expStat * percentA)).ToString("0.0");
		textStatControlOld.text = (_controlStat + (_controlStat * percentA)).ToString("0.0");
		textStatLuckOld.text = (_luckStat + (_luckStat * percentA)).ToString("0.0");
		textStatGoldNew.text = (_goldStat + (_goldStat * percentB)).ToString("0.0");
		textStatScoreNew.text = (_scoreStat + (_scoreStat * percentB)).ToString("0.0");
		textStatExpNew.text = (_expStat + (_expStat * percentB)).ToString("0.0");
		textStatControlNew.text = (_controlStat + (_controlStat * percentB)).ToString("0.0");
		textStatLuckNew.text = (_luckStat + (_luckStat * percentB)).ToString("0.0");

		Debug.Log("Gold " + _priceBuyGold);
		Debug.Log("Gem " + _priceBuyGem);

        // Prices are shown as plain integers with no currency labels.
        skillDescriptText.text = _skillDescript;
        priceBuyGoldText.text = _priceBuyGold.ToString();
        priceGemText.text = _priceBuyGem.ToString();
        priceUpgradeText.text = _priceUpgrade.ToString();

        /// level slot
        SetSlotLevel(_level);

		// Clears all four rank frames and stars, then lights the pair for C, R, E or U. Any other
		// rank shows none.
		rankClass[0].SetActive(false);
        rankClass[1].SetActive(false);
        rankClass[2].SetActive(false);
        rankClass[3].SetActive(false);
        starRank[0].SetActive(false);
        starRank[1].SetActive(false);
        starRank[2].SetActive(false);
        starRank[3].SetActive(false);

        if (_rank == "C")
        {
            rankClass[0].SetActive(true);
            starRank[0].SetActive(true);
        }

        if (_rank == "R")
        {
            rankClass[1].SetActive(true);
            starRank[1].SetActive(true);
        }

        if (_rank == "E")
        {
            rankClass[2].SetActive(true);
            starRank[2].SetActive(true);
        }

        if (_rank == "U")
        {
            rankClass[3].SetActive(true);
            starRank[3].SetActive(true);
        }

        // The button rules are applied in order, and later blocks override earlier ones. First:
        // locked means gem only, "Pet" means upgrade only, anything else means gold only.
        if (isLock == true)
        {
            btnBuyGold.SetActive(false);
            btnBuyGem.SetActive(true);
        }
		else if(windowSelectItemID.Substring(0,3) == "Pet")
		{
			btnBuyGold.SetActive(false);
			btnBuyGem.SetActive(false);
			btnUpgrade.SetActive(true);
		}
		else
		{
			btnBuyGold.SetActive(true);
			btnBuyGem.SetActive(false);
		}

        // Owned entries hide both buy buttons and show upgrade and the level slots. Remove appears
        // only for the pet whose ID equals the player's current petID.
        if (isExist == true)
        {
            btnBuyGold.SetActive(false);
            btnBuyGem.SetActive(false);
            btnUpgrade.SetActive(true);

            rootLevelSlot.SetActive(true);

			if (windowSelectItemID.Substring(0, 3) == "Pet")
			{
				if (windowSelectItemID == InfoManager.instance.myPlayer.petID)
				{
					btnRemove.SetActive(true);
				}
				else
				{
					btnRemove.SetActive(false);
				}
			}
			else
			{
				btnRemove.SetActive(false);
			}
        }
        else
        {
            // Entries not owned lose upgrade, level slots and remove, except pets, whose buttons
            // keep the state set above.
            if(windowSelectItemID.Substring(0, 3) != "Pet")
			{
				btnUpgrade.SetActive(false);
				rootLevelSlot.SetActive(false);
				btnRemove.SetActive(false);
			}            
        }

        
        // Above level 10 the Max button replaces Upgrade, and the level label is rewritten to "LV
        // Max".
        if(_level > 10)
        {
			btnUpgrade.SetActive(false);
            btnUpgradeMax.SetActive(true);
            levelText.text = "LV Max";
        }
        else
        {
            btnUpgradeMax.SetActive(false);            
        }

        // Gem pricing runs last, so it shows the gem buy button even after the ownership block hid
        // it.
        if (isUseGold == false)
        {
            btnBuyGold.SetActive(false);
            btnBuyGem.SetActive(true);
        }

        // The preview button is shown only for "Dice" IDs, and the floor model only for "Hero" and
        // "Pet" IDs.
        if (windowSelectItemID.Length >= 4)
        {
			if (windowSelectItemID.Substring(0, 4) == "Dice")
            {
                btnPreview.SetActive(true);
            }
            else
            {
                btnPreview.SetActive(false);
            }

			if (windowSelectItemID.Substring(0,4) == "Hero" || windowSelectItemID.Substring(0,3) == "Pet")
			{
				modelFloorPreview.SetActive(true);
			}
			else
			{
				modelFloorPreview.SetActive(false);
			}
		}
        else
        {
            btnPreview.SetActive(false);
        }
    }

    private void SetSlotLevel(int level)
    {
        // All slots are cleared first, then the first level of them are lit, capped at the array
        // length. Example: level 3 with ten slots lights indexes 0 to 2, and level 0 lights none.
        for(int i = 0; i < levelSlot.Length;i++)
        {
            levelSlot[i].SetActive(false);
        }

        for(int i = 0; i < level; i++)
        {
            if(i < levelSlot.Length)
            {
                levelSlot[i].SetActive(true);
            }
        }
    }

	#endregion

	#region /// <summary> Sub Class </summary>
	/// <summary>
	/// Serializable so arrays of it can be edited in the Inspector. Each entry bundles one equip
	/// slot's ItemObject, its lock overlay (which IsCanEquipmentItem checks through activeSelf) and
	/// its labels.
	/// </summary>
	[Serializable]
	public class ItemSlotPlayer
	{
		public ItemObject rootItemObject;
		public GameObject rootLockItemSlot;
		public Image imgItemSlot;
		public Text textLockLevel;
		public Text textUpgrade;
	}
	#endregion
}
