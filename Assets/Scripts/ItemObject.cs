/*
 * Drives one slot of the shop, inventory and crafting UI. It fills the slot's labels, image, level
 * pips and rank markers either from explicit arguments or from ShopManager inventory lookups, then
 * routes clicks back to UIShop and ShopManager. The two SetItemObject overloads differ in how the
 * picture is shown: one has a camera render a 3D model into a RenderTexture, the other uses a
 * plain sprite. Both end with SetSlotLevel, the rank-marker switch and SetUI. The type-specific
 * setters store itemID, uniqueSlot, slotItem and isEquip, which the Select, Use, Equip and Buy
 * handlers later read, and those handlers share a debounce timestamp held on InfoManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ItemObject : MonoBehaviour
{
    /// <summary>
    /// Rank order matters: the craft preview moves up a rank by casting rankState plus one, so C,
    /// R, E and U must stay consecutive, and their positions match rankObjectSlot indexes 0 to 3.
    /// </summary>
    public enum RankItem
    {
        C,
        R,
        E,
        U,
        RB
    }

    /// <summary>
    /// Picks what SelectThisItemInInventory does while the cubic window is open: Select loads this
    /// craft item into the cubic preview, Build opens the collect window, Sell opens the sell
    /// confirmation, and Null does nothing there.
    /// </summary>
    public enum CraftCubic
    {
        Null,
        Build,
        Select,
        Sell
    }

    /// <summary>
    /// An empty string marks an empty slot; the select handlers check its Length before acting, and
    /// the purchase handlers dispatch on its prefix.
    /// </summary>
    public string itemID;
    /// <summary>
    /// Per-instance inventory key; the selection handlers find this slot's Button by matching it
    /// against ShopManager's slot objects, and EquipItem sends it to ShopManager.
    /// </summary>
    public string uniqueSlot;

    public Image imgItem;
    public RawImage rawImgItem;
    public Transform pointModel;
    public GameObject modelItem;

    public GameObject rootLockDetail;
    public GameObject rootGoldPrice;
    public GameObject rootGemPrice;
    public GameObject rootLevel;
    public GameObject btnBuy;
    public GameObject btnUse;
    public GameObject btnSelection;
    public GameObject btnAddLevel;

    public GameObject[] levelSlot;
    public Text nameText;
    public Text rankText;
    public Text levelText;
    public Text priceGoldText;
    public Text priceGemText;
    public Text detailLockText;
    public Text priceUnlockText;
    public Text passiveText;
	
	/// <summary>
	/// Created afresh by the model overload of SetItemObject and set as cameraRenderTexture's
	/// target, so rawImgItem shows what that camera renders.
	/// </summary>
	public RenderTexture renderTexture;
    public Camera cameraRenderTexture;

    /// <summary>
    /// Last rank shown by the rank setters; read when this slot is chosen for the cubic or craft
    /// preview.
    /// </summary>
    public RankItem rankState;
    public GameObject[] rankObjectSlot;
    /// <summary>
    /// Button colors captured in Start; applied back to the previously selected slot when the
    /// clicked object has no Button of its own.
    /// </summary>
    public ColorBlock colorBlock;

    /// <summary>
    /// Set by the inventory setters; an equipped item cannot be chosen for crafting.
    /// </summary>
    public bool isEquip;

    public CraftCubic craftCubic;
	
	[HideInInspector]
	public int slotItem = 0;

    public void Start()
    {
		// Only the normal, highlighted and pressed colors and the multiplier are copied, so the
		// other ColorBlock fields keep the defaults of new ColorBlock(). Slots without a Button
		// keep whatever colorBlock the inspector gave them.
		Button batm_btn = this.GetComponent<Button>();
		if(batm_btn != null )
		{
			colorBlock = new ColorBlock();
			colorBlock.normalColor = batm_btn.colors.normalColor;
			colorBlock.highlightedColor   = batm_btn.colors.highlightedColor;
			colorBlock.pressedColor       = batm_btn.colors.pressedColor;
			colorBlock.colorMultiplier    = batm_btn.colors.colorMultiplier;
		}
    }

    /// <summary>
    /// Shows a 3D model through a render texture instead of a sprite. The isEquip parameter shadows
    /// the field, so it only reaches SetUI and leaves the field unchanged. The text fields, images,
    /// camera and pointModel are used without null checks here, so they must be assigned.
    /// </summary>
    public void SetItemObject(string _itemID, string name ,string rank, GameObject model,
        string priceGold,string priceGem, bool isLock, string detailLock,string _passiveText,
        bool isGem = false, bool isExist = false, bool isEquip = false, int level = 1,
        bool isEgg = false, bool useExtraScale = false, float scale = 1f , bool useExtraRotate = false)
    {

		// A new 350 by 350 texture with an 8-bit depth buffer is made on every call, and the
		// camera is pointed at it so the raw image shows the camera's view.
		renderTexture = new RenderTexture(350,350,8);
		renderTexture.format = RenderTextureFormat.ARGBHalf;
		renderTexture.depth  = 8;
		
		cameraRenderTexture.targetTexture = renderTexture;
		
		// The sprite image and the raw image are shown one at a time; the sprite overload flips
		// both back.
		imgItem.gameObject.SetActive(false);
		rawImgItem.gameObject.SetActive(true);
		rawImgItem.texture = renderTexture;

        itemID = _itemID;
        nameText.text = name;
        rankText.text = rank;
        passiveText.text = _passiveText;
        // Levels up to 10 print as LV n, and anything above 10 (for example 11) prints LV Max. The
        // add-level button appears only for an owned item below that cap.
        if (level > 10)
        {
            levelText.text = "LV Max";
            if (btnAddLevel != null)
            {
                if (!isExist)
                {
                    btnAddLevel.SetActive(false);
                }
                else
                {
					btnAddLevel.SetActive(false);
				}
			}
        }
        else
        {
            levelText.text = "LV " + level;
            if (btnAddLevel != null)
            {
                if (!isExist)
                {
                     btnAddLevel.SetActive(false);
                }
                else
                {
					btnAddLevel.SetActive(true);
				}
			}
        }

        if (model != null)
        {
            // Puts the model and all its children on layer 8, then parents it under pointModel at
            // the local origin.
            ZenriVexStaticScript.AddLayerToAllChild(model.transform, 8);
            model.transform.parent = pointModel;
            model.transform.localPosition = Vector3.zero;
            // The default scale is 40 on each axis and the default facing is 180 degrees about Y;
            // the optional flags swap in the caller's scale and a fixed tilted angle.
            if (!useExtraScale)
            {
                model.transform.localScale = new Vector3(40, 40, 40);
            }
            else
            {
                model.transform.localScale = new Vector3(scale, scale, scale);
            }

            if (!useExtraRotate)
            {
                model.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                model.transform.localEulerAngles = new Vector3(15, 150, -7.10f);
            }
        }

        priceGoldText.text = priceGold;
        priceUnlockText.text = priceGold;
        priceGemText.text = priceGem;
        detailLockText.text = detailLock;


        // Level pips are set before SetUI, which later hides rootLevel for items that are not
        // owned.
        SetSlotLevel(level);

        // All rank markers are cleared first, so at most one shows. A rank string other than C, R,
        // E or U leaves none lit and rankState unchanged. Index 3 is read, so a non-empty array
        // needs at least four entries.
        for (int i = 0; i < rankObjectSlot.Length; i++)
        {
            rankObjectSlot[i].SetActive(false);
        }

        if (rankObjectSlot.Length > 0)
        {
            if (rank == "C")
            {
                rankObjectSlot[0].SetActive(true);
                rankState = RankItem.C;
            }
            else if (rank == "R")
            {
                rankObjectSlot[1].SetActive(true);
                rankState = RankItem.R;
            }
            else if (rank == "E")
            {
                rankObjectSlot[2].SetActive(true);
                rankState = RankItem.E;
            }
            else if (rank == "U")
            {
                rankObjectSlot[3].SetActive(true);
                rankState = RankItem.U;
            }
        }

        SetUI(isGem, isLock, isExist, isEquip, isEgg);
    }

    /// <summary>
    /// Sprite variant in which most UI references are null-checked, though rankObjectSlot and
    /// levelSlot must still be non-null arrays.
    /// </summary>
    public void SetItemObject(string _itemID, string name, string rank, Sprite sprite,
    string priceGold, string priceGem, bool isLock, string detailLock,string _passiveText,
    bool isGem = false, bool isExist = false, bool isEquip = false, int level = 1,
    bool isEgg = false)
    {
        itemID = _itemID;
		if(nameText != null)
		{
			nameText.text = name;
		}
		if(rankText != null)
		{
			 rankText.text = rank;
		}
		if(passiveText != null)
		{
			passiveText.text = _passiveText;
		}
		
		// Same level cap as the model overload: above 10 the label shows LV Max and the add-level
		// button stays hidden.
		if (level > 10)
		{

			if(levelText != null)
			{
			    levelText.text = "LV Max";
			}
			if (btnAddLevel != null)
			{
				if (!isExist)
				{	
					btnAddLevel.SetActive(false);	
				}else
				{
					btnAddLevel.SetActive(false);
				}
			}
		}   
        else
        {
			if(levelText != null)
            {
				levelText.text = "LV " + level;
			}
            if (btnAddLevel != null)
            {
                if (!isExist)
                {
                    btnAddLevel.SetActive(false);
                }
                else
                {
					btnAddLevel.SetActive(true);
				}
			}
        }

		
		// Switches back to the sprite view and hides the model anchor, undoing what the model
		// overload turned on.
		if(imgItem != null)
		{
			imgItem.gameObject.SetActive(true);
		}
		if(rawImgItem != null)
		{
			rawImgItem.gameObject.SetActive(false);
		}

        if (imgItem != null)
        {
            imgItem.sprite = sprite;
        }
		
		if(pointModel != null)
		{
			pointModel.gameObject.SetActive(false);
		}


        // A null gold price leaves both gold labels showing their previous text.
        if (priceGold != null)
        {
            if(priceUnlockText != null)
            {
                priceUnlockText.text = priceGold;
            }   
        }
		if (priceGold != null)
		{
			priceGoldText.text = priceGold;
		}

		if(priceGemText != null)
		{
            priceGemText.text = priceGem;
		}
		
		if(detailLockText != null)
		{
            detailLockText.text = detailLock;
		}

        // From here on the flow matches the model overload: level pips, then rank markers, then
        // SetUI.
        SetSlotLevel(level);

        for (int i = 0; i < rankObjectSlot.Length; i++)
        {
            rankObjectSlot[i].SetActive(false);
        }

        if (rankObjectSlot.Length > 0)
        {
            if (rank == "C")
            {
                rankObjectSlot[0].SetActive(true);
                rankState = RankItem.C;
            }
            else if (rank == "R")
            {
                rankObjectSlot[1].SetActive(true);
                rankState = RankItem.R;
            }
            else if (rank == "E")
            {
                rankObjectSlot[2].SetActive(true);
                rankState = RankItem.E;
            }
            else if (rank == "U")
            {
                rankObjectSlot[3].SetActive(true);
                rankState = RankItem.U;
            }
        }

        SetUI(isGem, isLock, isExist, isEquip, isEgg);
    }
	
    /// <summary>
    /// Fills an inventory slot from ShopManager's item list by index. A null result means the index
    /// holds no item, and the slot is reset to its empty look. Name, sprite and level come from the
    /// inventory record, while the passive text comes from the item's data entry.
    /// </summary>
    public void SetItemObject_TypeItem(int _slotItem = 0 ,bool _isEquip = false)
    {
        ShopManager.ItemData selected = ShopManager.instance.SelectInventoryItem(_slotItem);
        if (selected != null)
        {
            DataObject data = Data.Instance.GetItemData(selected.itemID);
            itemID = selected.itemID;
            uniqueSlot = selected.uniqueID;
            if (imgItem != null)
            {
                imgItem.sprite = selected.sprite;
            }
            if (passiveText != null)
            {
                passiveText.text = data.passiveDetail_1;
            }

            if (nameText != null)
            {
                nameText.text = selected.itemName;
            }
            // The cap matches SetItemObject but the label differs: level 10 shows LV 10, and 11 or
            // more shows Max.
            if (selected.level < 11)
            {
                if (levelText != null)
                {
                    levelText.text = "LV " + selected.level;
                }
            }
            else
            {
                if (levelText != null)
                {
                    levelText.text = "Max";
                }
            }

            slotItem = _slotItem;
            isEquip = _isEquip;

            // Here an equipped item shows rootLockDetail.
            if (isEquip)
            {
                if (rootLockDetail != null)
                {
                    rootLockDetail.SetActive(true);
                }
            }
            else
            {
                if (rootLockDetail != null)
                {
                    rootLockDetail.SetActive(false);
                }
            }

            // A level of zero or below hides the level area.
            if (selected.level <= 0)
            {
                if (rootLevel != null)
                {
                    rootLevel.SetActive(false);
                }
            }
            else
            {
                if(rootLevel != null)
                {
                    rootLevel.SetActive(true);
                }
            }

            for (int i = 0; i < rankObjectSlot.Length; i++)
            {
                rankObjectSlot[i].SetActive(false);
            }

            // Slot 0 is always switched on and rankState starts as C; a higher rank then lights
            // its own slot as well, so an E item shows slots 0 and 2.
            if (rankObjectSlot.Length > 0)
            {

                rankObjectSlot[0].SetActive(true);
                rankState = RankItem.C;

                if (selected.rank == "R")
                {
                    rankObjectSlot[1].SetActive(true);
                    rankState = RankItem.R;
                }
                else if (selected.rank == "E")
                {
                    rankObjectSlot[2].SetActive(true);
                    rankState = RankItem.E;
                }
                else if (selected.rank == "U")
                {
                    rankObjectSlot[3].SetActive(true);
                    rankState = RankItem.U;
                }

            }

        }
        else
        {
            // For an empty slot the IDs become empty so the select handlers treat it as empty, and
            // the fifth rank marker, when present, is shown alone.
            itemID = string.Empty;
            uniqueSlot = string.Empty;

            if (imgItem != null)
            {
                imgItem.sprite = null;
            }

            for (int i = 0; i < rankObjectSlot.Length; i++)
            {
                rankObjectSlot[i].SetActive(false);
            }

            if (rankObjectSlot.Length >= 5)
            {
                rankObjectSlot[4].SetActive(true);
            }
            if (rootLevel != null)
            {
                rootLevel.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Fills a slot from the crafting inventory by ID and shows the stack amount in the level
    /// label, so an amount of 3 reads x3. The sprite comes from the asset-bundle loader using the
    /// data entry's uiid.
    /// </summary>
    public void SetItemObject_TypeCraft(string craftID)
    {
        ShopManager.InventoryItem selected = ShopManager.instance.GetInventoryCraft(craftID);
        if (selected != null)
        {
            DataObject data = Data.Instance.GetCraftData(selected.itemID);
            itemID = selected.itemID;
            if (imgItem != null)
            {
                imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(data.uiid);
            }
            if (levelText != null)
            {
                levelText.text = "x" + selected.amount;
            }
            if (nameText != null)
            {
                nameText.text = data.name;
            }

            // Slot 0 is switched on and rankState starts as C; R, E or U additionally lights its
            // own slot and replaces rankState.
            if (rankObjectSlot.Length > 0)
            {
             
                    rankObjectSlot[0].SetActive(true);
                    rankState = RankItem.C;

                    if (data.rank == "R")
                    {
                        rankObjectSlot[1].SetActive(true);
                        rankState = RankItem.R;
                    }
                    else if (data.rank == "E")
                    {
                        rankObjectSlot[2].SetActive(true);
                        rankState = RankItem.E;
                    }
                    else if (data.rank == "U")
                    {
                        rankObjectSlot[3].SetActive(true);
                        rankState = RankItem.U;
                    }

            }

        }
        else
        {
            // A missing inventory entry resets the slot the same way as the item setter does.
            itemID = string.Empty;
            uniqueSlot = string.Empty;

            if (imgItem != null)
            {
                imgItem.sprite = null;
            }

            for (int i = 0; i < rankObjectSlot.Length; i++)
            {
                rankObjectSlot[i].SetActive(false);
            }

            if (rankObjectSlot.Length >= 5)
            {
                rankObjectSlot[4].SetActive(true);
            }
            if (rootLevel != null)
            {
                rootLevel.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Card counterpart of the item setter. imgItem, nameText, passiveText and rootLockDetail are
    /// used without null checks, so they must be assigned. When no card exists at the index, only
    /// the IDs and sprite are reset, and the labels keep their earlier text.
    /// </summary>
    public void SetItemObject_TypeCard(int _slotItem = 0, bool _isEquip = false)
    {
        ShopManager.ItemData selected = ShopManager.instance.SelectInventoryCard(_slotItem);
        if (selected != null)
        {
            itemID = selected.itemID;
            uniqueSlot = selected.uniqueID;
            imgItem.sprite = selected.sprite;
            nameText.text = selected.itemName;
            passiveText.text = selected.passiveNote_1;

            slotItem = _slotItem;
            isEquip = _isEquip;


            if (isEquip)
            {
                rootLockDetail.SetActive(true);
            }
            else
            {
                rootLockDetail.SetActive(false);
            }
        }
        else
        {
            itemID = string.Empty;
            uniqueSlot = string.Empty;

            if (imgItem != null)
            {
                imgItem.sprite = null;
            }
        }
    }
	
    /// <summary>
    /// Applies the five flags in a fixed order, and later blocks override earlier ones. If isLock
    /// and isExist are both true, rootLockDetail is first shown and the passive panel hidden, then
    /// the isExist block hides rootLockDetail again while the panel stays hidden. isEquip hides buy
    /// and use and shows the selection button, and isEgg then hides that selection button again
    /// along with the rank label's parent.
    /// </summary>
    private void SetUI(bool isGem, bool isLock, bool isExist , bool isEquip ,bool isEgg)
    {
        if (isGem)
        {
            if(rootGemPrice != null)
            {
                rootGemPrice.SetActive(true);
            }
            if(rootGoldPrice != null)
            {
                rootGoldPrice.SetActive(false);
            }
        }
        else
        {
            if (rootGemPrice != null)
            {
                rootGemPrice.SetActive(false);
            }
            if(rootGoldPrice != null)
            {
                rootGoldPrice.SetActive(true);
            }
        }

        if (isLock)
        {
            if(rootLockDetail != null)
            {
                rootLockDetail.SetActive(true);
            }

            if(passiveText != null)
            {
                // The passive label's parent is toggled, so the whole passive panel hides with it.
                passiveText.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            if(rootLockDetail != null)
            {
                rootLockDetail.SetActive(false);
            }

            if(passiveText != null)
            {
                passiveText.transform.parent.gameObject.SetActive(true);
            }
        }

        if (isExist)
        {
            if(rootLockDetail != null)
            {
                rootLockDetail.SetActive(false);
            }

            if(btnBuy != null)
            {
                btnBuy.SetActive(false);
            }


            if(btnUse != null)
            {
                btnUse.SetActive(true);
            }

        }
        else
        {
            if(btnBuy != null)
            {
                btnBuy.SetActive(true);
            }

            if(btnUse != null)
            {
                btnUse.SetActive(false);
            }
            
            // An item that is not owned never shows its level area, whatever its level.
            if(rootLevel != null)
            {
                rootLevel.SetActive(false);
            }
        }


        if (isEquip)
        {   
            if(rootLockDetail != null)
            {
                rootLockDetail.SetActive(false);
            }
            
            if(btnBuy != null)
            {
                btnBuy.SetActive(false);
            }

            
            if(btnUse != null)
            {
                btnUse.SetActive(false);
            }

            
            if(btnSelection != null)
            {
                btnSelection.SetActive(true);
            }
        }
        else
        {
            
            if(btnSelection != null)
            {
                btnSelection.SetActive(false);
            }
        }


        if (isEgg)
        {
            
            if(rootLockDetail != null)
            {
                rootLockDetail.SetActive(false);
            }

            if(btnSelection != null)
            {
                btnSelection.SetActive(false);
            }

            if(rankText != null)
            {
                rankText.transform.parent.gameObject.SetActive(false);
            }
            
        }
    }

    /// <summary>
    /// Turns every pip off, then lights the first level pips. For example, level 3 with 5 pips
    /// lights indexes 0 to 2; a level above the pip count lights all of them, and zero or a
    /// negative level lights none.
    /// </summary>
    private void SetSlotLevel(int level)
    {
        for (int i = 0; i < levelSlot.Length; i++)
        {
            levelSlot[i].SetActive(false);
        }

        for (int i = 0; i < level; i++)
        {
            if (i < levelSlot.Length)
            {
                levelSlot[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Plays a UI sound and asks UIShop to show this item in its window by itemID.
    /// </summary>
    public void SelectThisItem()
    {
        SoundController.myInstant.playSUI("Random1");
        UIShop.instance.SelectItemToWindow(this.itemID);
    }

    /// <summary>
    /// Click handler that ignores clicks during the upgrade animation. With the item and card shop
    /// open and no cubic window, an empty slot clears UIShop's selection and returns, while a
    /// filled slot hands its slotItem and Button to UIShop and carries on. Next comes the cubic
    /// branch or, failing that, the craft-window branch. The first block and the cubic branch
    /// cannot both run, because they test the cubic window's visibility in opposite ways.
    /// </summary>
    public void SelectThisItemInInventory()
    {

        if (UIShop.instance.isPlayAnimationUpgrade)
        {
            return;
        }

        if (InfoManager.instance.uiInfo.rootItemAndCardShop.activeSelf && !ShopManager.instance.uiShop.root_WindowCubicItem.activeSelf)
        {
            if (this.itemID.Length > 0)
            {
                // The previously selected slot takes on this button's colors. If this object has
                // no Button, the previous slot instead gets back the colorBlock that its own
                // ItemObject saved in Start.
                Button currentSelectButton = this.GetComponent<Button>();
                if(currentSelectButton != null)
                {
                    if(UIShop.instance.btnItemSlotSelect != null)
                    {
                        ColorBlock colors = currentSelectButton.colors;
                        UIShop.instance.btnItemSlotSelect.colors = colors;
                    }
                }
                else
                {
                    if (UIShop.instance.btnItemSlotSelect != null)
                    {
                        UIShop.instance.btnItemSlotSelect.colors = UIShop.instance.btnItemSlotSelect.gameObject.GetComponent<ItemObject>().colorBlock;
                        Debug.Log(UIShop.instance.btnItemSlotSelect.name);
                    }
                }


                Debug.Log("Doing : " + this.itemID);

                // Finds the slot object in ShopManager's item list with the same uniqueSlot and
                // uses its Button; with no match, the button found above is passed on, and it may
                // be null.
                for (int i = 0; i < ShopManager.instance.itemInventorySlotObject.Count; i++)
                {
                    if (this.uniqueSlot == ShopManager.instance.itemInventorySlotObject[i].GetComponent<ItemObject>().uniqueSlot)
                    {
                        currentSelectButton = ShopManager.instance.itemInventorySlotObject[i].GetComponent<Button>();
                        break;
                    }
                }

                UIShop.instance.SelectItemToWindowInventory(slotItem , currentSelectButton);


            }
            else
            {
                UIShop.instance.groupDisplay.SetActive(false);

                UIShop.instance.itemSelectUnique = string.Empty;
                UIShop.instance.itemSelectID = string.Empty;
                UIShop.instance.btnSellItem.SetActive(false);

                return;
            }

        }

        if (ShopManager.instance.uiShop.root_WindowCubicItem.activeSelf)
        {
            Debug.Log("Select Cubic");

            // Select needs a non-empty ID. It copies this craft item's sprite, name, rank and
            // cubic price into the cubic preview slot, then closes the collect window.
            if (craftCubic == CraftCubic.Select)
            {
                if (itemID.Length <= 0) return;

                UIShop.instance.itemSelectCubic = itemID;
                DataObject setStoneData = Data.Instance.GetCraftData(itemID);

                ShopManager.instance.uiShop.itemObjCubic.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(setStoneData.uiid);
                ShopManager.instance.uiShop.itemObjCubic.nameText.text = setStoneData.name;
                ShopManager.instance.uiShop.itemObjCubic.SetRankColorItem(rankState);
                ShopManager.instance.uiShop.cubicPriceText.text = setStoneData.priceCubic.ToString();

                UIShop.instance.root_WindowCubicCollect.SetActive(false);
            }
            else if(craftCubic == CraftCubic.Build)
            {
                UIShop.instance.root_WindowCubicCollect.SetActive(true);
            }
            else if(craftCubic == CraftCubic.Sell)
            {
                UIShop.instance.root_WindowCubicComfirm.gameObject.SetActive(true);

                // Sell reads the inventory stack and the data entry for this ID, then passes the
                // sell price and the held amount to the confirmation window.
                ShopManager.InventoryItem invenItem = ShopManager.instance.GetInventoryCraft(itemID);
                DataObject craftdata = Data.Instance.GetCraftData(itemID);

                UIShop.instance.root_WindowCubicComfirm.Setup(itemID, craftdata.sellPriceCubic , invenItem.amount);
            }
        }
        else if (ShopManager.instance.uiShop.root_WindowCraftItem.activeSelf)
        {
            Debug.Log("Select Craft");

            // Craft selection stops for empty slots and for equipped items, which show a localized
            // message instead.
            if (itemID.Length <= 0) return;
            if(isEquip)
            {
                MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("This item is used"), null, true, false);
                return;
            }

            // The selection is stored by uniqueSlot rather than itemID, so two copies of the same
            // item stay distinct.
            UIShop.instance.itemSelectCraft = uniqueSlot;

            // U has no next rank, so for it only the selection is stored and the preview is left
            // as it was.
            if (rankState != RankItem.U)
            {

                DataObject data = Data.Instance.GetItemData(itemID);
                // The preview sprite key is the item ID with UI inserted after its fourth
                // character, so ABCD01 becomes ABCDUI01; the ID therefore needs at least four
                // characters.
                ShopManager.instance.uiShop.itemCurrent.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(itemID.Insert(4, "UI"));
                ShopManager.instance.uiShop.itemCurrent.SetRankColorItem(rankState);
                // The new item's rank is the next enum value, so R becomes E.
                ShopManager.instance.uiShop.itemNew.SetRankColorItem((RankItem)((int)rankState + 1));
                ShopManager.instance.uiShop.itemNew.imgItem.sprite = ShopManager.instance.uiShop.qIcon;


                // All four resource columns are reset before filling, so a recipe with fewer
                // resources leaves the rest blank; itemCraftList must hold at least four entries.
                ShopManager.instance.uiShop.itemCraftList[0].imgItem.sprite = null;
                ShopManager.instance.uiShop.itemCraftList[1].imgItem.sprite = null;
                ShopManager.instance.uiShop.itemCraftList[2].imgItem.sprite = null;
                ShopManager.instance.uiShop.itemCraftList[3].imgItem.sprite = null;

                ShopManager.instance.uiShop.itemCraftList[0].passiveText.text = string.Empty;
                ShopManager.instance.uiShop.itemCraftList[1].passiveText.text = string.Empty;
                ShopManager.instance.uiShop.itemCraftList[2].passiveText.text = string.Empty;
                ShopManager.instance.uiShop.itemCraftList[3].passiveText.text = string.Empty;

				            ShopManager.instance.uiShop.itemCraftList[0].SetRankColorItem(RankItem.C);
                            ShopManager.instance.uiShop.itemCraftList[1].SetRankColorItem(RankItem.C);
                            ShopManager.instance.uiShop.itemCraftList[2].SetRankColorItem(RankItem.C);
                            ShopManager.instance.uiShop.itemCraftList[3].SetRankColorItem(RankItem.C);

                // The data entry's four resource IDs and amounts pair with itemCraftList by index.
                string[] resourceID = new string[] { data.resourceID1 , data.resourceID2 , data.resourceID3 , data.resourceID4 };
                int[] resourceAmount = new int[] { data.resourceAmount1 , data.resourceAmount2 , data.resourceAmount3 , data.resourceAmount4};

                for(int i = 0; i < resourceID.Length; i++)
                {
                    // Only a non-empty resource ID fills its column. A missing craft data entry
                    // leaves the sprite blank, but the count is still shown.
                    if(resourceID[i] != string.Empty)
                    {

                        DataObject DataCraft = Data.Instance.GetCraftData(resourceID[i]);
                        if(DataCraft != null)
                        {
                            ShopManager.instance.uiShop.itemCraftList[i].imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(DataCraft.uiid);
                            ShopManager.instance.uiShop.itemCraftList[i].SetRankColorItem(DataCraft.rank);
                        }
                        ShopManager.InventoryItem Invenitem = ShopManager.instance.GetInventoryCraft(resourceID[i]);

                        // The count reads held/needed, with held in lime when it covers the need
                        // and red otherwise. For example, 3 held of 5 needed shows a red 3 and an
                        // orange 5, and a missing inventory entry shows a red 0.
                        if (Invenitem != null)
                        {
                            if (Invenitem.amount >= resourceAmount[i])
                            {
                                ShopManager.instance.uiShop.itemCraftList[i].passiveText.text = ("<color=lime>"+Invenitem.amount+"</color>"+"/"+"<color=orange>"+resourceAmount[i]+"</color>");
                            }
                            else
                            {
                                ShopManager.instance.uiShop.itemCraftList[i].passiveText.text = ("<color=red>"+Invenitem.amount+"</color>"+"/"+"<color=orange>"+resourceAmount[i]+"</color>");
                            }
                        }
                        else
                        {
                            ShopManager.instance.uiShop.itemCraftList[i].passiveText.text = ("<color=red>"+"0"+"</color>"+"/"+"<color=orange>"+resourceAmount[i]+"</color>");
                        }

                    }
                }

                // The gold cost of crafting comes from the selected item's data entry.
                ShopManager.instance.uiShop.craft_GoldPrice.text = data.priceCraft.ToString();

            }

        }
    }

    /// <summary>
    /// Shows the marker for a rank given as text and records it in rankState. Slots 0 to 3 are
    /// cleared, so a non-empty array needs at least four; unknown text leaves all four off and
    /// rankState unchanged, and slot 4 is never touched.
    /// </summary>
    public void SetRankColorItem(string rank)
    {
        if(rankObjectSlot.Length > 0)
        {
            rankObjectSlot[0].SetActive(false);
            rankObjectSlot[1].SetActive(false);
            rankObjectSlot[2].SetActive(false);
            rankObjectSlot[3].SetActive(false);

            if (rank == "C")
            {
                rankObjectSlot[0].SetActive(true);
                rankState = RankItem.C;
            }
            else if (rank == "R")
            {
                rankObjectSlot[1].SetActive(true);
                rankState = RankItem.R;
            }
            else if (rank == "E")
            {
                rankObjectSlot[2].SetActive(true);
                rankState = RankItem.E;
            }
            else if (rank == "U")
            {
                rankObjectSlot[3].SetActive(true);
                rankState = RankItem.U;
            }
        }
    }

    /// <summary>
    /// Enum counterpart used by the craft and cubic previews. RB matches none of the branches, so
    /// it clears the markers and keeps the previous rankState.
    /// </summary>
    public void SetRankColorItem(RankItem rank)
    {
        if (rankObjectSlot.Length > 0)
        {
            rankObjectSlot[0].SetActive(false);
            rankObjectSlot[1].SetActive(false);
            rankObjectSlot[2].SetActive(false);
            rankObjectSlot[3].SetActive(false);

            if (rank == RankItem.C)
            {
                rankObjectSlot[0].SetActive(true);
                rankState = RankItem.C;
            }
            else if (rank == RankItem.R)
            {
                rankObjectSlot[1].SetActive(true);
                rankState = RankItem.R;
            }
            else if (rank == RankItem.E)
            {
                rankObjectSlot[2].SetActive(true);
                rankState = RankItem.E;
            }
            else if (rank == RankItem.U)
            {
                rankObjectSlot[3].SetActive(true);
                rankState = RankItem.U;
            }
        }
    }


    /// <summary>
    /// Card version of inventory selection, without the upgrade-animation or window checks. It
    /// recolors the previous selection the same way, finds this card's Button by uniqueSlot in
    /// ShopManager's card list, and hands slotItem and that Button to UIShop. An empty slot hides
    /// the card info and clears the selection.
    /// </summary>
    public void SelectThisCardInInventory()
    {

        if (this.itemID.Length > 0)
        {
            Button currentSelectButton = this.GetComponent<Button>();
            if (currentSelectButton != null)
            {
                if (UIShop.instance.btnItemSlotSelect != null)
                {
                    ColorBlock colors = currentSelectButton.colors;
                    UIShop.instance.btnItemSlotSelect.colors = colors;
                }
            }
            else
            {
                if (UIShop.instance.btnItemSlotSelect != null)
                {
                    UIShop.instance.btnItemSlotSelect.colors = UIShop.instance.btnItemSlotSelect.gameObject.GetComponent<ItemObject>().colorBlock;
                    Debug.Log(UIShop.instance.btnItemSlotSelect.name);
                }
            }


            Debug.Log("Doing : " + this.itemID);

            for (int i = 0; i < ShopManager.instance.cardInventorySlotObject.Count; i++)
            {
                if (this.uniqueSlot == ShopManager.instance.cardInventorySlotObject[i].GetComponent<ItemObject>().uniqueSlot)
                {
                    currentSelectButton = ShopManager.instance.cardInventorySlotObject[i].GetComponent<Button>();
                    break;
                }
            }
            UIShop.instance.SelectCardToWindowInventory(slotItem , currentSelectButton);
        }
        else
        {
            UIShop.instance.groupDisplayCardInfo.SetActive(false);

            UIShop.instance.itemSelectUnique = string.Empty;
            UIShop.instance.itemSelectID = string.Empty;
            UIShop.instance.btnSellCard.SetActive(false);
        }

    }

    /// <summary>
    /// Debounced equip by item ID, with itemID passed as both arguments. Presses within
    /// InfoManager.deleyButton seconds of the last accepted press are ignored: with a delay of 0.5,
    /// a press at 10.3 after one at 10.0 does nothing. Ignored presses leave the timestamp
    /// unchanged, and the other buy and equip handlers share it.
    /// </summary>
    public void UseThisItem()
    {
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }
		
        ShopManager.instance.EquipmentItem(itemID , itemID );
        InfoManager.instance.currentTimeButton = Time.time;
    }
    /// <summary>
    /// Like UseThisItem, but sends uniqueSlot as the second argument. The loading-screen calls run
    /// before the debounce check, so they happen even on an ignored press.
    /// </summary>
    public void EquipItem()
    {
		InfoManager.instance.uiInfo.ActiveLoadingScreen(false,false);
		InfoManager.instance.uiInfo.ActiveLoadingScreen(false,false);
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }

        ShopManager.instance.EquipmentItem(itemID, this.uniqueSlot);
        InfoManager.instance.currentTimeButton = Time.time;
    }

    /// <summary>
    /// Hides the buy button for one second of scaled game time via WaitForSeconds, then shows it
    /// again.
    /// </summary>
    IEnumerator HideBtn()
    {
        btnBuy.SetActive(false);
        yield return new WaitForSeconds(1);
        btnBuy.SetActive(true);
    }
    /// <summary>
    /// The button is hidden only after the debounce check passes.
    /// </summary>
    public void BuyEgg()
    {
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }

        StartCoroutine(HideBtn());
        ShopManager.instance.BuyEgg(itemID);
        InfoManager.instance.currentTimeButton = Time.time;
    }
	
	/// <summary>
	/// Here HideBtn starts before the debounce check, so even an ignored press hides the buy button
	/// for a second; the loading-screen call also runs first.
	/// </summary>
	public void BuyTresure()
    {
		InfoManager.instance.uiInfo.ActiveLoadingScreen(false,false);
        StartCoroutine(HideBtn());
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }

        ShopManager.instance.BuyTrsure(itemID);
        InfoManager.instance.currentTimeButton = Time.time;
    }
	
	/// <summary>
	/// The loading-screen call runs before the debounce check, and the button is hidden only once
	/// the check passes.
	/// </summary>
	public void BuyDeck()
    {
		InfoManager.instance.uiInfo.ActiveLoadingScreen(false,false);
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }

        StartCoroutine(HideBtn());
        ShopManager.instance.BuyDeck(itemID);
        InfoManager.instance.currentTimeButton = Time.time;
    }

    /// <summary>
    /// Dispatches on the ID prefix, checking Gold, then Gem, then Meat. itemID needs at least four
    /// characters, because the first Substring(0, 4) runs before any other test. The timestamp is
    /// updated in every case, including when no prefix matches and when the gem purchase waits on
    /// account binding.
    /// </summary>
    public void BuyGoldAndGem()
    {
        if (Time.time - InfoManager.instance.currentTimeButton < InfoManager.instance.deleyButton)
        {
            return;
        }

        if (itemID.Substring(0, 4) == "Gold")
        {
            ShopManager.instance.BuyGold(itemID);
        }
        else if (itemID.Substring(0, 3) == "Gem")
        {
			
			// A guest or empty account type must bind an account first. A dialog offers binding;
			// success starts the gem purchase with a Pending status, and failure shows a localized
			// message.
			if(InfoManager.instance.myPlayer.typeID == "GUEST" || InfoManager.instance.myPlayer.typeID == string.Empty )
			{
				MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("bindnow"),()=>
				{
					
					PlaypassSDK.bindingAccount((message) => 
					{ 
						Debug.Log("Playpass bind account : " + message); 
						
						ShopManager.instance.BuyGem(itemID ,string.Empty,string.Empty ,"Pending"); 
						
					}, 
					(message) => 
					{ 
						MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("bindfail") , null ,true ,false);
					});
					
				},true,true);
			}
			else
			{
				ShopManager.instance.BuyGem(itemID ,string.Empty,string.Empty ,"Pending"); 
			}
        }
        else if (itemID.Substring(0, 4) == "Meat")
        {
            ShopManager.instance.BuyMeat(itemID);
        }
        InfoManager.instance.currentTimeButton = Time.time;
    }


    /// <summary>
    /// The three collection handlers pass itemID to the matching description window on the shop UI.
    /// </summary>
    public void OpenItemCollectionDescription()
    {
        ShopManager.instance.uiShop.SelectItemCollectionToWindowDescription(this.itemID);
    }
    public void OpenCardCollectionDescription()
    {
        ShopManager.instance.uiShop.SelectCardCollectionToWindowDescription(this.itemID);
    }
    public void OpenPetCollectionDescription()
    {
        ShopManager.instance.uiShop.SelectPetCollectionToWindowDescription(this.itemID);
    }
}
