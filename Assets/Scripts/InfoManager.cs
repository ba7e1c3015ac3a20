/*
 * Loads and refreshes the main menu's data from the server and keeps the menu UI in step with it.
 * Start shows a loading screen and runs WaitLoadData, which awaits the data tables, player,
 * mailbox, rank, friend, quest, shop and inventory requests one after another, then queries store
 * products and fades the screen in. The public Refresh methods are entry points for other scripts:
 * each starts a coroutine that re-requests player data plus the related ShopManager data, then
 * redraws the affected window. Requests go through CallWWWManager.WaitCallWWW with paired field
 * name and value lists, and replies go to the Callback_ methods passed in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Facebook.Unity;
using Prime31;

public partial class InfoManager : MonoBehaviour 
{
	public UIInfo uiInfo;
	public ShopManager shopManger;
	public SettingWindow settingWindow;

	public string gameplay_SceneName;
	public List<PlayerData> playerDataList = new List<PlayerData>();
	public List<PlayerData> playerDataFBIdsList = new List<PlayerData>();
	public List<PlayerData> playerDataGameIdsList = new List<PlayerData>();
	public List<FriendData> friendIDList = new List<FriendData>();
	public List<RankObject> friendRankObject = new List<RankObject>();
	public List<RankObject> friendFbWindowObject = new List<RankObject>();
	public List<RankObject> friendGameWindowObject = new List<RankObject>();
	public List<RankObject> friendRequestWindowObject = new List<RankObject>();
	public List<RewardObject> rewardObjectList = new List<RewardObject>();
	public List<NoticeObject> inboxObjectList = new List<NoticeObject>();
	public List<QuestObject> questObjectList = new List<QuestObject>();

	public PlayerData myPlayer;
	public RankObject myRankObject;
	private List<RankObject> fbIDGetPictureForFriendTab = new List<RankObject>();
	public List<RankObject> rankObjectPictureFriend = new List<RankObject>();

	/// <summary>
	/// Set in Awake; if several instances wake, the last one set is the one other scripts reach.
	/// </summary>
	public static InfoManager instance;

	/// <summary>
	/// Reset to 0 in WaitLoadData just before the first GetPictureRankObject call.
	/// </summary>
	private int countRankPicture;

	private bool isLoadWindowObject;
	private bool isLogdWindowObject2;
	private bool isLoadWindowObject3;

	private string debug;
	private Vector2 scrollVec;


	public string typeStat;
	public string shopCrashType;

	public bool isOpenWindow;
	public bool isOpenWindow2;

	/// <summary>
	/// True until the first GetWorldRank call, which then sends only userid and typesort and clears
	/// it.
	/// </summary>
	public bool isFristLoadRank;
	/// <summary>
	/// While true, RefreshWorldRankDown and RefreshWorldRankUp do nothing, so no new rank page is
	/// requested.
	/// </summary>
	public bool isLoadingRankPicture;

	/// <summary>
	/// Sent as startpositionrank on DESC requests after the first; Awake sets it to 0.
	/// </summary>
	public int startGetWorldRankDown;
	/// <summary>
	/// Sent as startpositionrank on ASC requests after the first, but only when non-zero; at 0 the
	/// ASC request carries no start position.
	/// </summary>
	public int startGetWorldRankUp;

	public int positionDefaultWorldRank;

	/// <summary>
	/// Holds the sort direction of the most recent GetWorldRank request.
	/// </summary>
	public string typeSortRank;

	public ButtonLinkNotice btnLockNotice;
	private RankObject selectRankObject;

	public int dailyDaySelect;
	[HideInInspector]
	public float currentTimeButton;
	public float deleyButton;

	/// <summary>
	/// Store keys in the same order as the product list built in WaitLoadData: gems first, then
	/// purchase entries.
	/// </summary>
	public string[] allSkus;

	/// <summary>
	/// False from Awake until the last step of WaitLoadData.
	/// </summary>
	private bool isFullLoad;

	/// <summary>
	/// Checked before GetPicutreFriend is started, so a friend picture load already running is not
	/// started a second time.
	/// </summary>
	private bool isRuningGetPicFriend;

	public string selectIslandID;

	public bool isWaitCollect;
	/// <summary>
	/// EventLevelUp shows the level-up window only when this is true.
	/// </summary>
	public bool isLevelUpWindow;
	
	bool isOpenIslandFirstTime;



	List<NoticeData> noticeDataList = new List<NoticeData>();
	public List<SkuDetail> skuDetailList = new List<SkuDetail>();

	private string promotionDaily = string.Empty;
	private string promotionCheckIn = string.Empty;


	/// <summary>
	/// Runs before any Start, so other scripts' Start methods can use instance and find the rank
	/// paging state reset.
	/// </summary>
	void Awake()
	{
		isFullLoad = false;
		instance = this;
		isFristLoadRank = true;
		startGetWorldRankDown = 0;
		startGetWorldRankUp = 0;
		isLoadingRankPicture = false;

	}

	void Start()
	{
		uiInfo.InitScreenLoading ();

		// The loading screen is set up first, so it covers the whole WaitLoadData chain.
		StartCoroutine (WaitLoadData());

		isOpenWindow = false;
		isOpenWindow2 = false;

		// Invoke looks InitSound up by its name string, so renaming that method stops the call
		// without a compile error.
		Invoke ("InitSound", 0.2f);

		Ads.instance.Init ();

	}

	void LogoutFB()
	{
		if(FB.IsLoggedIn)FB.LogOut();
	}

	void InitSound()
	{
		SoundController.myInstant.switchBGM (0);
	}

	public void RefreshDataPlayer(bool showLoading = false)
	{
		StartCoroutine (GetDataPlayer(showLoading));
	}

	public void RefreshData_AfterBuyHero()
	{
		StartCoroutine (WaitRefresh_AfterBuyHero());
	}

	public void RefreshDataShop_Hero()
	{
		StartCoroutine (WaitRefreshDataShop_Hero());
	}

	public void RefreshAfterRecieveMail()
	{
		StartCoroutine (WaitRefresAfterRecieveMail ());
	}

	public void RefreshDataShop_Pet()
	{
		StartCoroutine (WaitRefreshDataShop_Pet());
	}

	public void RefreshDataShop_Dice()
	{
		StartCoroutine (WaitRefreshDataShop_Dice());
	}

	public void RefreshDataItemInventory()
	{
		StartCoroutine (WaitRefreshDataItemInventory());
	}

	public void RefreshDataCardInventory()
	{
		StartCoroutine (WaitRefreshDataCardInventory());
	}

	/// <summary>
	/// Skipped while isLoadingRankPicture is true. Otherwise it fetches the DESC page from
	/// startGetWorldRankDown and then loads the pictures for it.
	/// </summary>
	public void RefreshWorldRankDown()
	{
		if (!isLoadingRankPicture) {
			
			StartCoroutine (WaitRefreshWorldRankDown());

		}
	}

	public void RefreshWorldRankUp()
	{
		if (!isLoadingRankPicture) {

			StartCoroutine (WaitRefreshWorldRankUp());

		}
	}


	/// <summary>
	/// Avatar loading starts only after the rank page request has finished.
	/// </summary>
	IEnumerator WaitRefreshWorldRankDown()
	{
		yield return StartCoroutine (GetWorldRank ("DESC"));

		GetPictureRankObject ();
	}

	IEnumerator WaitRefreshWorldRankUp()
	{
		yield return StartCoroutine (GetWorldRank ("ASC"));

		GetPictureRankObject ();
	}



	/// <summary>
	/// Reloads hero, pet and dice shop data, then the shop's player data and the item and card
	/// inventories, and this object's player data last. Each step waits for the one before it.
	/// </summary>
	IEnumerator WaitRefresAfterRecieveMail()
	{
		yield return StartCoroutine (shopManger.WaitGetDataSop_Hero ());

		yield return StartCoroutine (shopManger.WaitGetDataSop_Pet ());

		yield return StartCoroutine (shopManger.WaitGetData_Dice ());

		yield return StartCoroutine (ShopManager.instance.GetDataPlayer());

		yield return StartCoroutine (ShopManager.instance.WaitGetDataInventory ("ItemData", ShopManager.instance.Callback_GetInventoryItem));
		yield return StartCoroutine (ShopManager.instance.WaitGetDataInventory ("CardData", ShopManager.instance.Callback_GetInventoryCard));

		yield return StartCoroutine (GetDataPlayer());

	}


	IEnumerator WaitRefreshDataShop_Hero()
	{
		// Not yielded, so this player request runs alongside the hero shop request and may finish
		// after the window refresh. The other shop refreshes wait for it first.
		StartCoroutine (GetDataPlayer ());

		yield return StartCoroutine (shopManger.WaitGetDataSop_Hero ());

		ShopManager.instance.uiShop.RefreshWindowItemByID (ShopManager.instance.uiShop.windowSelectItemID);

	}

	/// <summary>
	/// Player and hero data are reloaded before the window refresh, then the unlock window opens
	/// for ShopManager.buyItemID.
	/// </summary>
	IEnumerator WaitRefresh_AfterBuyHero()
	{
		yield return StartCoroutine (GetDataPlayer ());

		yield return StartCoroutine (shopManger.WaitGetDataSop_Hero ());

		ShopManager.instance.uiShop.RefreshWindowItemByID (ShopManager.instance.uiShop.windowSelectItemID);

		UIShop.instance.OpenWindowUnlockHero (ShopManager.instance.buyItemID);
	}

	IEnumerator WaitRefreshDataShop_Pet()
	{
		yield return StartCoroutine (GetDataPlayer ());

		yield return StartCoroutine (shopManger.WaitGetDataSop_Pet ());

		ShopManager.instance.uiShop.RefreshWindowItemByID (ShopManager.instance.uiShop.windowSelectItemID);

	}

	IEnumerator WaitRefreshDataShop_Dice()
	{
		yield return StartCoroutine (GetDataPlayer ());

		yield return StartCoroutine (shopManger.WaitGetData_Dice ());

		ShopManager.instance.uiShop.RefreshWindowItemByID (ShopManager.instance.uiShop.windowSelectItemID);

	}

	/// <summary>
	/// The item and card inventory coroutines each show and hide the loading screen themselves.
	/// Purchase data is reloaded after both, and only then is ManageDataPurchase run.
	/// </summary>
	IEnumerator WaitRefreshAfterPurchasePromo()
	{
		uiInfo.ActiveLoadingScreen (false,false);

		yield return StartCoroutine (WaitRefreshDataItemInventory());
		yield return StartCoroutine (WaitRefreshDataCardInventory());

		yield return StartCoroutine (Data.Instance.GetPurchaseData());


		ShopManager.instance.ManageDataPurchase ();

	}

	/// <summary>
	/// Cached item data is cleared and the slot and craft objects are destroyed before the request,
	/// so the rebuild starts from empty lists. groupDisplay is hidden here and not shown again in
	/// this method.
	/// </summary>
	IEnumerator WaitRefreshDataItemInventory()
	{

		uiInfo.ActiveLoadingScreen (false,false);

		UIShop.instance.groupDisplay.SetActive (false);

		ShopManager.instance.itemInventoryData.Clear ();

		ShopManager.instance.DestroyGameObjectList (ShopManager.instance.itemInventorySlotObject);
		ShopManager.instance.DestroyGameObjectList (ShopManager.instance.itemInventoryCraftObject);

		yield return StartCoroutine (GetDataPlayer());

		yield return StartCoroutine (ShopManager.instance.GetDataPlayer());

		yield return StartCoroutine (ShopManager.instance.WaitGetDataInventory ("ItemData", ShopManager.instance.Callback_GetInventoryItem));
		yield return StartCoroutine (ShopManager.instance.WaitGetDataInventory ("CraftData", ShopManager.instance.Callback_GetInventoryCraft));

		ShopManager.instance.AddDataToWindowUpgrade ();

		uiInfo.DeactiveLoadingScreen ();
	}

	/// <summary>
	/// Same pattern as the item refresh, but only for cards: clear the cache, destroy the slots,
	/// re-request player and card inventory.
	/// </summary>
	IEnumerator WaitRefreshDataCardInventory()
	{
		uiInfo.ActiveLoadingScreen (false,false);

		ShopManager.instance.cardInventoryData.Clear ();

		ShopManager.instance.DestroyGameObjectList (ShopManager.instance.cardInventorySlotObject);

		yield return StartCoroutine (GetDataPlayer());

		yield return StartCoroutine (ShopManager.instance.GetDataPlayer());

		yield return StartCoroutine (ShopManager.instance.WaitGetDataInventory ("CardData", ShopManager.instance.Callback_GetInventoryCard));

		uiInfo.DeactiveLoadingScreen ();
	}



	/// <summary>
	/// Preview models and shop data are removed at once. The rebuild runs in
	/// WaitRefreshInfoDataAll, which hides the loading screen shown here only when it ends.
	/// </summary>
	public void RefreshInfoDataAll()
	{
		uiInfo.ActiveLoadingScreen (false,false);

		if (uiInfo.heroInfoModel != null)
			Destroy (uiInfo.heroInfoModel);

		if (uiInfo.petInfoModel != null)
			Destroy (uiInfo.petInfoModel);

		ShopManager.instance.ClearAllDataShop();

		StartCoroutine (WaitRefreshInfoDataAll ());

	}

	public void RefreshAfterPurchasePromotion()
	{
		StartCoroutine (WaitRefreshAfterPurchasePromo());
	}

	/// <summary>
	/// Shop data and inventories must arrive before ManageDataPurchase and the window refresh that
	/// read them.
	/// </summary>
	IEnumerator WaitRefreshInfoDataAll ()
	{
		yield return StartCoroutine (GetDataPlayer());
		yield return StartCoroutine (ShopManager.instance.WaitGetDataShop (false));
		yield return StartCoroutine (ShopManager.instance.WaitGetDataShop2 (false));
		yield return StartCoroutine (ShopManager.instance.WaitGetDataInventoryItemAndCard (false));

		yield return StartCoroutine (Data.Instance.GetPurchaseData());
		ShopManager.instance.ManageDataPurchase ();


		ShopManager.instance.uiShop.RefreshWindowItemByID (ShopManager.instance.uiShop.windowSelectItemID);
		ShopManager.instance.AddDataToWindowUpgrade ();

		uiInfo.DeactiveLoadingScreen ();
	}

	public void RefreshFriendCoolDown()
	{
		StartCoroutine (WaitRefreshFriendCoolDown ());
	}

	/// <summary>
	/// The friend list is fetched, sorted and rebuilt as objects before any friend picture loading
	/// starts.
	/// </summary>
	IEnumerator WaitRefreshFriendCoolDown()
	{
		yield return StartCoroutine (GetAllFriend());

		SortAllFriendRank ();

		GenerateRankFriendObject ();

		if (!isRuningGetPicFriend) {

			StartCoroutine (GetPicutreFriend ());

		}

	}



	/// <summary>
	/// The static data tables load first. Player data comes next, because GetWorldRank and
	/// GetAllFriend read myPlayer.userID.
	/// </summary>
	IEnumerator WaitLoadData ()
	{
		

		uiInfo.ActiveLoadingScreen(true,false);

		yield return StartCoroutine (Data.Instance.GetCraftData());
		yield return StartCoroutine (SkillData.Instance.GetSkillData());
		yield return StartCoroutine (Data.Instance.GetHeroData());
		yield return StartCoroutine (Data.Instance.GetDiceData());
		yield return StartCoroutine (Data.Instance.GetPetData());
		yield return StartCoroutine (Data.Instance.GetItemData());
		yield return StartCoroutine (Data.Instance.GetDeckData());
		yield return StartCoroutine (Data.Instance.GetCardData());
		yield return StartCoroutine (Data.Instance.GetTresureData());
		yield return StartCoroutine (Data.Instance.GetEggData());
		yield return StartCoroutine (Data.Instance.GetGoldData());
		yield return StartCoroutine (Data.Instance.GetGemData());
		yield return StartCoroutine (Data.Instance.GetMeatData());

		yield return StartCoroutine (Data.Instance.GetIslandData());
		yield return StartCoroutine (Data.Instance.GetPurchaseData());
		yield return StartCoroutine (Data.Instance.GetLevelList());
		



		yield return StartCoroutine (GetDataPlayer());

		yield return StartCoroutine (GetDataMailboxNotShow ());

		yield return StartCoroutine (GetWorldRank());

		yield return StartCoroutine (GetAllFriend());

		SortAllFriendRank ();


		GenerateRankFriendObject ();

		// Not yielded, so friend pictures load in the background while the rest of the chain
		// continues.
		if (!isRuningGetPicFriend) {
			
			StartCoroutine (GetPicutreFriend ());

		}

		yield return StartCoroutine (WaitGetDataWorldRankReward ());

		yield return StartCoroutine (UpdateDataQuest ());

		yield return StartCoroutine (ShopManager.instance.WaitGetDataShop(false));
		yield return StartCoroutine (ShopManager.instance.WaitGetDataShop2(false));

		yield return StartCoroutine (ShopManager.instance.WaitGetData ("ItemData", ShopManager.instance.Callback_GetDataItem));

		yield return StartCoroutine (ShopManager.instance.WaitGetData ("CardData", ShopManager.instance.Callback_GetDataCard));

		yield return StartCoroutine (ShopManager.instance.WaitGetData ("TresureData", ShopManager.instance.Callback_GetDataTresure));

		yield return StartCoroutine (ShopManager.instance.WaitGetData ("DeckData", ShopManager.instance.Callback_GetDataDeck));

		yield return StartCoroutine (ShopManager.instance.WaitGetDataInventory ("ItemData", ShopManager.instance.Callback_GetInventoryItem));
		yield return StartCoroutine (ShopManager.instance.WaitGetDataInventory ("CardData", ShopManager.instance.Callback_GetInventoryCard));
		yield return StartCoroutine (ShopManager.instance.WaitGetDataInventory ("CraftData", ShopManager.instance.Callback_GetInventoryCraft));

		yield return StartCoroutine (WaitGetDataIsland());

		yield return StartCoroutine (GetDataQuest());



		ShopManager.instance.ManageDataPurchase ();

		// Example: 3 gem entries and 2 purchase entries give skus[0..2] from gems and skus[3..4]
		// from purchases.
		List<DataObject> productObjList = new List<DataObject>();

		for (int y = 0; y < Data.Instance.gemList.Count; y++) {

			productObjList.Add (Data.Instance.gemList [y]);

		}

		productObjList.AddRange (Data.Instance.purchaseList);

		// Billing must be initialised before queryInventory is called with the SKU list.
		GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

		string[] skus = new string[productObjList.Count];
		for (int u = 0; u < skus.Length; u++) {
			
			skus [u] = productObjList [u].keyStoreAndroid;

		}

		allSkus = skus;
		
		GoogleIAB.queryInventory (skus);

		ShowPictureInMyRankObject ();

		// The counter is reset so GetPictureRankObject starts from the first rank object.
		countRankPicture = 0;

		GetPictureRankObject ();

		SoundController.myInstant.startPlayBGM ();

		uiInfo.DeactiveLoadingScreenAll ();

		// On iOS and Android, an empty logged-in type triggers a prompt to bind the account. A
		// successful bind reloads LoginScene; a failure only shows a message.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (PlaypassSDK.getLoggedInType () == string.Empty) {
				MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("bindnow"), delegate() {
					PlaypassSDK.bindingAccount(delegate(string message) {
						uiInfo.DeactiveLoadingScreen ();
						Debug.Log("Playpass bind account : " + message);
						MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("bindsuccess"), delegate() {
							Application.LoadLevel("LoginScene");
						}, true, false);
					}, delegate(string message) {
						uiInfo.DeactiveLoadingScreen ();
						MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("bindfail"), null, true, false);
					});
				}, true, true);
			}
		}
		ButtonWorldRank();

		UIFadeBlackScreen.instance.FadeToWhite (CallbackFade_ToWhite);



		ShopManager.instance.ManagePetCollection ();

		// Copying the server version into the local key marks the local data as matching the
		// server once the full load is done.
		string updateVersion = PlayerPrefs.GetString ("UpdateDataVersion_Server");

		PlayerPrefs.SetString ("UpdateDataVersion_Local",updateVersion);

		Debug.Log (PlayerPrefs.GetString ("UpdateDataVersion_Local"));

		isFullLoad = true;

	}

	/// <summary>
	/// Waits until loadingScreenFull is inactive. If no level-up is pending it ends there;
	/// otherwise it plays the animation from frame 0, ignores input for 2 seconds, then closes the
	/// window on the next left-button press.
	/// </summary>
	IEnumerator EventLevelUp()
	{
		bool isPass = false;

		while (uiInfo.loadingScreenFull.activeSelf) {
			
			yield return null;

		}
		

		if (isLevelUpWindow) {
			
			uiInfo.root_WindowLevelup.SetActive (true);

			uiInfo.root_WindowLevelup.transform.GetChild (0).GetComponent<Animator> ().Play ("LevelUp_animation", 0, 0f);
			
			yield return new WaitForSeconds (2f);

			while (!isPass) {

				if (Input.GetMouseButtonDown (0)) {

					isPass = true;

				}

				yield return null;

			}

			uiInfo.root_WindowLevelup.SetActive (false);

		}
	}

	#region Get DataList


	/// <summary>
	/// fieldName and fieldParam are paired by position, so both lists must keep the order userid,
	/// facebookid. DeactiveLoadingScreen runs whether or not showLoading was set, so a loading
	/// screen shown by a caller is hidden here too.
	/// </summary>
	IEnumerator GetDataPlayer (bool showLoading = false)
	{
		if (showLoading)
			uiInfo.ActiveLoadingScreen (false,false);

		CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption ();
		dataOption.fieldName.Add ("userid");
		dataOption.fieldName.Add ("facebookid");

		if (FB.IsLoggedIn) 
		{
			// Both branches send the device UDID as userid; facebookid is empty when not logged in
			// to Facebook.
			dataOption.fieldParam.Add (SaveDataOnDevice.GetUDID ());
			dataOption.fieldParam.Add (SaveDataOnDevice.GetFacebookID ());
		}
		else
		{
			dataOption.fieldParam.Add (SaveDataOnDevice.GetUDID ());
			dataOption.fieldParam.Add (string.Empty);
		}


		yield return StartCoroutine (CallWWWManager.Instance.WaitCallWWW ("GetDataPlayer", Callback_GetDataPlayer, dataOption));

		uiInfo.DeactiveLoadingScreen ();

	}


	/// <summary>
	/// The first call sends userid and typesort only. Later DESC calls add startGetWorldRankDown,
	/// and later ASC calls add startGetWorldRankUp only when it is non-zero. Example: a second call
	/// with "ASC" and startGetWorldRankUp at 0 sends only userid and typesort ASC.
	/// </summary>
	IEnumerator GetWorldRank(string typeSort = "DESC")
	{
		CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption ();

		typeSortRank = typeSort;

		if (isFristLoadRank) {

			dataOption.fieldName.Add ("userid");
			dataOption.fieldParam.Add (myPlayer.userID);
			
			isFristLoadRank = false;

		}
		else {

			if (typeSort == "DESC") {
				
				dataOption.fieldName.Add ("startpositionrank");
				dataOption.fieldParam.Add (startGetWorldRankDown);

			} else {
				
				if (startGetWorldRankUp != 0) {
					
					dataOption.fieldName.Add ("startpositionrank");
					dataOption.fieldParam.Add (startGetWorldRankUp);

					Debug.Log ("======== Send Start Point Rank up ====== : " + startGetWorldRankUp);

				}

			}

			dataOption.fieldName.Add ("userid");
			dataOption.fieldParam.Add (myPlayer.userID);

		}

		dataOption.fieldName.Add ("typesort");
		dataOption.fieldParam.Add (typeSort);

		yield return StartCoroutine (CallWWWManager.Instance.WaitCallWWW ("GetWorldRank", Callback_GetWorldRank, dataOption));

	}

	/// <summary>
	/// Needs myPlayer.userID, so it must follow a completed GetDataPlayer.
	/// </summary>
	IEnumerator GetAllFriend()
	{
		CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption ();
		dataOption.fieldName.Add ("userid");
		dataOption.fieldParam.Add (myPlayer.userID);

		yield return StartCoroutine (CallWWWManager.Instance.WaitCallWWW ("GetFriendList", Callback_GetFriendList, dataOption));

	}

	/// <summary>
	/// Sends the same userid and facebookid pair as GetDataPlayer.
	/// </summary>
	IEnumerator UpdateDataQuest()
	{
		CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption ();
		dataOption.fieldName.Add ("userid");
		dataOption.fieldName.Add ("facebookid");

		if (FB.IsLoggedIn) 
		{
			dataOption.fieldParam.Add (SaveDataOnDevice.GetUDID ());
			dataOption.fieldParam.Add (SaveDataOnDevice.GetFacebookID ());
		}
		else
		{
			dataOption.fieldParam.Add (SaveDataOnDevice.GetUDID ());
			dataOption.fieldParam.Add (string.Empty);
		}

		yield return StartCoroutine (CallWWWManager.Instance.WaitCallWWW ("UpdateDataQuest", Callback_UpdateQuest, dataOption));	
	}

	/// <summary>
	/// Shows the loading screen but does not hide it. In WaitLoadData, the later
	/// DeactiveLoadingScreenAll call covers that.
	/// </summary>
	IEnumerator GetDataQuest()
	{
		uiInfo.ActiveLoadingScreen (false,false);

		CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption ();
		dataOption.fieldName.Add ("userid");
		dataOption.fieldName.Add ("facebookid");

		if (FB.IsLoggedIn) 
		{
			dataOption.fieldParam.Add (SaveDataOnDevice.GetUDID ());
			dataOption.fieldParam.Add (SaveDataOnDevice.GetFacebookID ());
		}
		else
		{
			dataOption.fieldParam.Add (SaveDataOnDevice.GetUDID ());
			dataOption.fieldParam.Add (string.Empty);
		}

		yield return StartCoroutine (CallWWWManager.Instance.WaitCallWWW ("GetDataQuest", Callback_GetDataQuest, dataOption));	
	}



	#endregion

}
