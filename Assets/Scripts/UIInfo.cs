/*
 * Runs the main-menu interface of the game. It shows and hides the loading overlays, writes the
 * player's level and currencies into the header, builds rank rows, and swaps the 3D hero and pet
 * previews. It also runs the coroutines that animate the daily login, check-in, gift box and
 * island reward collection. Nearly every field is a scene reference set in the Inspector, and the
 * class has no Update loop, so all its work happens when its public methods and coroutines are
 * invoked. The daily-login coroutine ends by asking InfoManager for check-in data, and the reward
 * coroutines refresh player data through InfoManager when they finish. The daily-login and
 * check-in windows share the private skipDailyLogin flag, which SkipDailyLogin sets to close
 * whichever one is waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIInfo : MonoBehaviour
{
    public GameObject loadingScreenShop;
    public GameObject loadingScreen;
    public GameObject loadingScreenFull;
    public GameObject windowMatchMaking;
    public Image imageFullLoad;
    public Sprite iconGold;
    public Sprite iconGem;
    public Sprite iconFP;
    public GameObject rankObjectPrefab;
    public GameObject rankObjectFriendPrefab;
    /// <summary>
    /// Filled by InitScreenLoading in asset-number order. ActiveLoadingScreen(true) picks one entry
    /// at random for each full loading screen, so this list must hold at least one sprite before
    /// that call.
    /// </summary>
    public List<Sprite> fullScreenLoadBG = new List<Sprite>();
    /// <summary>
    /// viewHeroPet receives the info-panel models made by CreateHeroDisplay and CreatePetDisplay,
    /// and viewHeroPetMulti receives the multiplayer copies made from the same IDs.
    /// </summary>
    public ViewHero viewHeroPet;
    public ViewHero viewHeroPetMulti;

    [Header("======== Root Screen Object ========")]
    public GameObject rootMainMenuInfo;
    public GameObject rootShop;
    public GameObject rootShopAnim;
    public GameObject rootShop2;
    public GameObject rootShop2Anim;
    public GameObject rootItemAndCardShop;
    public GameObject rootItemAndCardShopAnim;
    public GameObject rootSettingWindow;
    public GameObject rootSettingWindowAnim;

    [Header("======== Root Rank Scroll ==========")]
    public GameObject panel_Rank;
    public GameObject rootWorldRank;
    public GameObject rootFriendRank;
    public ScrollRect scrollRectWolrdRank;
    public ScrollRect scrollRectFriendRank;

    [Header("======== Root Grid Rank Scroll ==========")]
    public Transform gridScrollRankWorld;
    public Transform gridScrollRankFriend;

    [Header("======== Point Display 3d Model ==========")]
    public Transform pointDisplayHero;
    public Transform pointDisplayPet;
    public Transform pointDisplayDice;
    public Image diceDisplay;
    public Image itemSlot_1_Display;
    public Image itemSlot_2_Display;
    public Image itemSlot_3_Display;
    public Text itemSlot_1_UpgradeDisplay;
    public Text itemSlot_2_UpgradeDisplay;
    public Text itemSlot_3_UpgradeDisplay;
    public GameObject[] itemSlot_1_RankDisplay;
    public GameObject[] itemSlot_2_RankDisplay;
    public GameObject[] itemSlot_3_RankDisplay;
    /// <summary>
    /// CreateHeroDisplay needs at least four badges here, indexed 0 for rank C, 1 for R, 2 for E
    /// and 3 for U, and it hides every entry before turning one on.
    /// </summary>
    public GameObject[] rankHeroDisplay;
    public GameObject[] rankPetDisplay;
    public GameObject[] rankDiceDisplay;

    /// <summary>
    /// These Multiplay fields mirror the info-panel set above. CreateHeroDisplay and
    /// CreatePetDisplay always fill both sets from the same asset ID in a single call.
    /// </summary>
    public Transform pointDisplayHeroMultiplay;
    public Transform pointDisplayPetMultiplay;
    public Transform pointDisplayDiceMultiplay;
    public Image diceDisplayMultiplay;
    public Image itemSlot_1_DisplayMultiplay;
    public Image itemSlot_2_DisplayMultiplay;
    public Image itemSlot_3_DisplayMultiplay;
    public Text itemSlot_1_UpgradeDisplayMultiplay;
    public Text itemSlot_2_UpgradeDisplayMultiplay;
    public Text itemSlot_3_UpgradeDisplayMultiplay;
    public GameObject[] itemSlot_1_RankDisplayMultiplay;
    public GameObject[] itemSlot_2_RankDisplayMultiplay;
    public GameObject[] itemSlot_3_RankDisplayMultiplay;
    /// <summary>
    /// Follows the same four-slot rank rule as rankHeroDisplay and is used for the multiplayer hero
    /// copy.
    /// </summary>
    public GameObject[] rankHeroDisplayMultiplay;
    public GameObject[] rankPetDisplayMultiplay;
    public GameObject[] rankDiceDisplayMultiplay;

    [Header("======== Info Player ==========")]
    public Image gradeLevel;
    public Text textLevel;
    /// <summary>
    /// The gold, gem and meat texts are parsed back with int.Parse by the reward and meat
    /// animations, so they must hold plain digits only, with no separators or suffixes.
    /// </summary>
    public Text textGold;
    public Text textGem;
    public Text textMeat;
    public Text textCubic;
    /// <summary>
    /// Shows the hh:mm:ss countdown written by IECountTimeMeat, which hides it once meat reaches
    /// the cap.
    /// </summary>
    public Text textTimeMeat;

    public Text textFriendPt;

    public RankObject myRankObject;

    public GameObject btnSetting;
    public GameObject btnInbox;
    public GameObject btnFriend;
    public GameObject btnIsland;
    public GameObject btnShopHero;
    public GameObject btnShopItem;
    public GameObject btnMission;
    public GameObject btnOpenInviteInGame;
    public GameObject btnNotice;

    public GameObject btnAddMeat;
    public GameObject btnAddGold;
    public GameObject btnAddGem;

    public GameObject btnActiveCard;

    public GameObject btnWorlRankReward;

    public GameObject btnCraft;
    public GameObject btnCraftCubic;

    [Header("======== Window Friend ========")]
    public GameObject rootWindowFriend;
    public GameObject rootWindowFriendAnim;
    public Transform gridScrollFriendFacebook;
    public Transform gridScrollFriendGame;
    public Transform gridScrollRequestFriend;
    public GameObject friendTabObject;
    public GameObject friendRequestTabObject;
    public GameObject rootFriendGroup;
    public GameObject rootFriendRequest;
    public GameObject rootScrollFbFriend;
    public GameObject rootScrollGameFriend;
    public GameObject rootAddFriend;
    public GameObject rootInviteFriend;
    public InputField inputReferID;

    public GameObject rewardObjectPref;
    public Transform gridRewardObject;
    public Text textAmountInvite;

    public GameObject friendNotiObj;
    public Text friendNotiText;

    [Header("======== Window Inbox ========")]
    public GameObject rootWindowInbox;
    public GameObject rootWindowInboxAnim;
    public Transform gridScrollInbox;
    public GameObject inboxObjectPref;
    public GameObject notiInbox;
    public Text notiAountInbox;

    [Header("======== Window Notice ========")]
    public GameObject rootWindowNotice;
    public GameObject rootWindowNoticeAnim;
    public Transform gridNoticeInbox;
    public GameObject noticeObjectPref;
    public Image imageNoticeUrl;
    public Text titleNoticeDescription;
    public Text textNoticeDescription;

    [Header("======= Window Quest =========")]
    public GameObject rootWindowQuest;
    public GameObject rootWindowQuestAnim;
    public GameObject rootDailyQuest;
    public GameObject rootWeeklyQuest;
    public GameObject rootAchievement;
    public Transform gridScrollQuestDaily;
    public Transform gridScrollQuestWeekly;
    public Transform gridScrollQuestAchievement;
    public GameObject questObjectPref;

    public Sprite sprite_BoyGame;
    public Sprite sprite_GirlGame;
    public Sprite sprite_DoubleDice;
    public Sprite sprite_GetGoldGem;
    public Sprite sprite_LuckyEvent;
    public Sprite sprite_OnTrap;
    public Sprite sprite_OpenTresure;
    public Sprite sprite_Play;
    public Sprite sprite_Score;
    public Sprite sprite_UpStair;
    public Sprite sprite_Upgrade;
    public Sprite sprite_UseBuyCard;
    public Sprite sprite_WalkStep;
    public Sprite sprite_Win;

    [Header("======= Window Island ==========")]
    public GameObject rootWindowIsland;
    public GameObject rootWindowIslandAnim;
    /// <summary>
    /// Indexed 0 to 4 by SpawnEffectIsland, matching island IDs "0001" to "0005" in
    /// WaitAnimationCollectReward.
    /// </summary>
    public IslandObject[] isLand;
    public GameObject specialObjectIsland;
    public GameObject specialObjectIsland2;
    public SelectionMenuIsland selectionMenuIsland;
    public GameObject rootWindowInfoIsland;
    public GameObject islandAds;

    public GameObject rootIslandImg0001;
    public GameObject rootIslandImg0002;
    public GameObject rootIslandImg0003;
    public GameObject rootIslandImg0004;
    public GameObject rootIslandImg0005;
    public GameObject rootIslandUpgradeImg0001_Curent;
    public GameObject rootIslandUpgradeImg0002_Curent;
    public GameObject rootIslandUpgradeImg0003_Curent;
    public GameObject rootIslandUpgradeImg0004_Curent;
    public GameObject rootIslandUpgradeImg0005_Curent;
    public GameObject rootIslandUpgradeImg0001_Next;
    public GameObject rootIslandUpgradeImg0002_Next;
    public GameObject rootIslandUpgradeImg0003_Next;
    public GameObject rootIslandUpgradeImg0004_Next;
    public GameObject rootIslandUpgradeImg0005_Next;
    public GameObject rootIslandUpgradeCurrent;
    public GameObject rootIslandUpgradeNext;
    public GameObject[] islandInfoImg_0001;
    public GameObject[] islandInfoImg_0002;
    public GameObject[] islandInfoImg_0003;
    public GameObject[] islandInfoImg_0004;
    public GameObject[] islandInfoImg_0005;
    public GameObject[] islandUpgradeImg_0001_Curent;
    public GameObject[] islandUpgradeImg_0002_Curent;
    public GameObject[] islandUpgradeImg_0003_Curent;
    public GameObject[] islandUpgradeImg_0004_Curent;
    public GameObject[] islandUpgradeImg_0005_Curent;
    public GameObject[] islandUpgradeImg_0001_Next;
    public GameObject[] islandUpgradeImg_0002_Next;
    public GameObject[] islandUpgradeImg_0003_Next;
    public GameObject[] islandUpgradeImg_0004_Next;
    public GameObject[] islandUpgradeImg_0005_Next;

    public Text textNameInfo;
    public Text textTimeInfo;
    public Text textDetailInfo;
    public Text textDetailInfo2;
    public Text textDeatilStory;

    public GameObject rootWindowUpgradeIsland;
    public Image imgCurrentIsland;
    public Image imgUpgradeIsland;
    public GameObject btnUpgradeIsland;

    public Text textPriceUpgrade;
    public Text textNameUpgradeCurrent;
    public Text textDetailUpgradeCurrent;
    public Text textDetailUpgradeCurrent2;
    public Text textNameUpgradeNext;
    public Text textDetailUpgradeNext;
    public Text textDetailUpgradeNext2;

    /// <summary>
    /// effectSmoke is cloned by both spawn methods and destroyed after 1.5 seconds. effectCollect
    /// is cloned at each arrival point of a flying icon and destroyed after 1 second.
    /// </summary>
    public GameObject effectSmoke;
    public GameObject effectCollect;

    public GameObject islandNotiObj;
    public Text islandNotiText;

    [Header("=========== Multiplayer ========")]
    public GameObject panel_InviteMultiplayer;
    public GameObject rootScrollMultiplayerList;
    public GameObject rootInviteMultiplayerList;
    public Transform gridScrollInviteFriendInGame;
    public Transform gridScrollInviteFriendFacebook;
    public GameObject inviteMultiPlayPref;

    public GameObject inviteWindowTab_Obj;
    public Image inviteWindowTab_Picture;
    public Text inviteWindowTab_Name;

    /// <summary>
    /// buttonGo is the target that the meat icon flies to in WaitAnimationPlayWithMeat, so it must
    /// carry a PlayUIAnimation component.
    /// </summary>
    public GameObject buttonPlay;
    public GameObject buttonGo;
    public GameObject buttonReady;
    public GameObject buttonCancelReady;
    public GameObject buttonPlayMaster;
    public GameObject buttonOpenInviteInGame;

    /// <summary>
    /// These hidden fields hold the preview instances currently on screen, so the next
    /// CreateHeroDisplay or CreatePetDisplay call can destroy them before storing replacements.
    /// </summary>
    [HideInInspector]
    public GameObject heroInfoModel;
    [HideInInspector]
    public GameObject petInfoModel;
    [HideInInspector]
    public GameObject heroMultiplayerModel;
    [HideInInspector]
    public GameObject petMultiplayerModel;

    [Header("=========== Island ========")]
    public GameObject objectGold;
    public GameObject objectGem;
    public GameObject objectMeat;
    public GameObject objectExp;
    public GameObject objectCard;

    /// <summary>
    /// The start points are the centres of the ±30-unit scatter where collected icons appear. The
    /// end points are where the icons fly to, and each end point must carry a PlayUIAnimation
    /// component.
    /// </summary>
    public Transform goldPointStart;
    public Transform gemPointStart;
    public Transform meatPointStart;
    public Transform expPointStart;

    public Transform goldPointEnd;
    public Transform gemPointEnd;
    public Transform meatPointEnd;
    public Transform expPointEnd;

    [Header("=========== Boardcast ===========")]
    public GameObject root_Boardcast;
    public Text boardcastText;

    public GameObject rootCardOpenWindow;
    public Transform pointEffectCardFront;
    public Transform pointEffectCardBack;

    [Header("============ Window Profile ============")]
    public GameObject root_WindowProfile;
    public GameObject root_WindowProfile_Anim;
    public WindowProfile windowProfile;
    public Transform windowProfile_PointHero;
    public Transform windowProfile_PointPet;
    public Image windowProfile_ImgDice;
    public Image windowProfile_Item_1;
    public Image windowProfile_Item_2;
    public Image windowProfile_Item_3;
    public InputField windowProfile_ID;
    public Text windowProfile_LevelItem_1;
    public Text windowProfile_LevelItem_2;
    public Text windowProfile_LevelItem_3;
    public Image windowProfile_FillGoldStatus;
    public Image windowProfile_FillScoreStatus;
    public Image windowProfile_FillExpStatus;
    public Image windowProfile_FillControlStatus;
    public Image windowProfile_FillLuckStatus;
    public Text windowProfile_TextGoldStatus;
    public Text windowProfile_TextScoreStatus;
    public Text windowProfile_TextExpStatus;
    public Text windowProfile_TextControlStatus;
    public Text windowProfile_TextLuckStatus;
    public GameObject[] windowProfile_StarHero;
    public GameObject[] windowProfile_StarPet;
    public GameObject[] windowProfile_StarDice;
    public GameObject[] windowProfile_RankItem_1;
    public GameObject[] windowProfile_RankItem_2;
    public GameObject[] windowProfile_RankItem_3;
    public Sprite imgNonFacebook;
    public Image windowProfile_Picture;
    public Text windowProfile_PlayerLevel;
    public Text windowProfile_RankScore;
    public Text windowProfile_PlayerName;
    public Text windowProfile_Ranking;
    public Text windowProfile_Win;
    public GameObject windowProfile_ButtonSendMeat;
    public GameObject windowProfile_ButtonAddFriend;

    public GameObject windowProfile_ModelHero;
    public GameObject windowProfile_ModelPet;

    [Header("============ Daily Login ============")]
    public GameObject root_DailyLogin;
    public GameObject root_DailyLogin_Anim;
    public GameObject itemDailyPref;
    public Image dailyNewsImg;
    public Transform dailyGridItem;

    [Header("============ Check-In Login =============")]
    public GameObject root_CheckInLogin;
    public GameObject root_CheckInLogin_Anim;
    public GameObject itemCheckInPref;
    public Image checkInNewsImg;
    /// <summary>
    /// Both arrays need four entries, one per check-in page, because ActiveCheckInPage and
    /// WaitAnimationCheckInLogin index them 0 to 3.
    /// </summary>
    public GameObject[] checkInActiveSelect;
    public Transform[] checkInGridItem;
    /// <summary>
    /// Kept within 0 to 3 by NextCheckIn and PerviosCheckIn, and reset to 0 each time
    /// WaitAnimationCheckInLogin builds the pages.
    /// </summary>
    public int checkInPage;

    [Header("============ Item Code =============")]
    public GameObject root_ItemCode;

    [Header("============ Window Griftbox =============")]
    public GameObject root_Griftbox;
    /// <summary>
    /// griftboxSprite provides the random cover art put back on every box after a reveal. The order
    /// of griftboxObjList is the order WaitOpenGriftbox uses to pair boxes with prize-list entries.
    /// </summary>
    public Sprite[] griftboxSprite;
    public GriftboxObject[] griftboxObjList;
    [HideInInspector]
    public GriftboxObject griftboxSelect;
    public Text griftboxFriendPoint;

    [Header("============ Window Level Up ==============")]
    public GameObject root_WindowLevelup;
    public Transform gridWindowLvUpItemReward;
    public GameObject windowLvUpRewardObj;
    public Text windowLvUpLevelText;

    [Header("============ Item Code =============")]
    public InputField itemCodeInput;

    [Header("============ WorldRank Window ============")]
    public GameObject root_WindowWorldRankObject;
    public GameObject root_WindowWorldRankObject_Anim;
    public WorldRankReward[] worldRankList;
    public List<GameObject> windowLvUpRewardList = new List<GameObject>();
    public Text timeWorlRankReward;

    /// <summary>
    /// Cleared as the very last step of WaitOpenGriftbox, after the covers have been restored and
    /// player data refreshed.
    /// </summary>
    public bool isOpenGriftbox;

    /// <summary>
    /// Seconds left on the meat timer, counted down by IECountTimeMeat. isCountTimeMeat is true
    /// from the start of that coroutine until it exits.
    /// </summary>
    public int timeMeat;
    public bool isCountTimeMeat;

    public float currentVecRank;
    public float currentTime;

    /// <summary>
    /// Seconds left on the world-rank reward timer, counted down by IECountWorldRankReward. That
    /// coroutine sets isCountWorldRankReward to true when it starts.
    /// </summary>
    public int timeWorldRankReward;
    public bool isCountWorldRankReward;

    /// <summary>
    /// Set to true by Start and again by BeginDragWorldRank.
    /// </summary>
    public bool canRefreshRank;

    /// <summary>
    /// Tries every name from Screen0000 to Screen0999 in the asset bundle and appends each sprite
    /// that exists, so the numbers may have gaps. The list is not cleared first, so calling this
    /// again appends the same sprites a second time.
    /// </summary>
    public void InitScreenLoading()
    {
        for (int i = 0; i < 1000; i++)
        {
            string baseStr = "Screen";
            string endStr = "0000";

            // Pads the index to four digits: 7 becomes "0007", 42 becomes "0042" and 512 becomes
            // "0512".
            if (i < 10)
                endStr = "000" + i;
            else if (i >= 10 && i < 100)
                endStr = "00" + i;
            else if (i >= 100 && i < 1000)
                endStr = "0" + i;

            Sprite setSprite = LoadingAssetBundle.Instance.LoadSpriteABs(baseStr + endStr);
            // A name with no matching sprite returns null and is simply skipped.
            if (setSprite != null)
                fullScreenLoadBG.Add(setSprite);
        }
    }

    /// <summary>
    /// Shows either the small overlay or the full-screen overlay with a random background. The
    /// match-making window can open only together with the full overlay.
    /// </summary>
    public void ActiveLoadingScreen(bool useFullLoading = false, bool isMatchMaking = false)
    {
        if (!useFullLoading)
        {
            // The small overlay is brought forward only while the full overlay is hidden.
            // SetAsLastSibling would otherwise draw it on top of the full one.
            if (loadingScreenFull.activeSelf == false)
            {
                loadingScreen.transform.SetAsLastSibling();
                loadingScreen.SetActive(true);
            }
        }
        else
        {
            // The integer Random.Range excludes its upper bound, so with 5 sprites the index is 0
            // to 4. An empty list leaves no valid index to pick.
            int randNum = UnityEngine.Random.Range(0, fullScreenLoadBG.Count);
            imageFullLoad.sprite = fullScreenLoadBG[randNum];
            loadingScreenFull.transform.SetAsLastSibling();
            loadingScreenFull.SetActive(true);

            if (isMatchMaking)
                windowMatchMaking.SetActive(true);
        }
    }

    /// <summary>
    /// Hides only the small overlay. Sending it to the first sibling position puts it behind its
    /// siblings before it is turned off.
    /// </summary>
    public void DeactiveLoadingScreen()
    {
        loadingScreen.transform.SetAsFirstSibling();
        loadingScreen.SetActive(false);
    }

    /// <summary>
    /// Hides both overlays and moves each behind its siblings. windowMatchMaking is left as it is.
    /// </summary>
    public void DeactiveLoadingScreenAll()
    {
        loadingScreen.transform.SetAsFirstSibling();
        loadingScreen.SetActive(false);
        loadingScreenFull.transform.SetAsFirstSibling();
        loadingScreenFull.SetActive(false);
    }

    public void SetInfoPlayer(int level, int gold, int gem, int meat, int friendPoint, float exp, float expNext, int cubic)
    {
        // For example, exp 30 and expNext 120 give a fill of 0.25. expNext must be non-zero for
        // the ratio to mean anything.
        gradeLevel.fillAmount = exp / expNext;

        textLevel.text = level.ToString();
        textGold.text = gold.ToString();
        textGem.text = gem.ToString();
        textMeat.text = meat.ToString();
        textCubic.text = cubic.ToString();
        textFriendPt.text = friendPoint.ToString();
    }

    public void SetMyRankObject(int number, string playerName, int scorePoint)
    {
        // Adds a trailing period to the rank number, so 7 is shown as "7.".
        myRankObject.number.text = number + ".";
        myRankObject.name.text = playerName;
        myRankObject.point.text = scorePoint.ToString();
    }

    /// <summary>
    /// Instantiates the row at the grid's world position and then parents it. Because the parent
    /// setter keeps the world transform, the local scale is reset to 1 so the grid's scale does not
    /// shrink or stretch the row. The prefab must carry a RankObject, which is returned so the
    /// caller can keep a handle to the row.
    /// </summary>
    public RankObject CreateRankObject(int number, string playerName, int scorePoint, Transform grid, string typeSort)
    {
        GameObject rankObject = Instantiate(rankObjectPrefab, grid.position, grid.rotation);
        rankObject.transform.parent = grid.transform;
        rankObject.transform.localScale = new Vector3(1, 1, 1);

        // With "ASC", each new row is moved to the top, so rows created in order 1, 2, 3 end up
        // shown as 3, 2, 1. Any other value leaves rows in creation order.
        if (typeSort == "ASC")
            rankObject.transform.SetAsFirstSibling();

        RankObject returnObj = rankObject.GetComponent<RankObject>();
        returnObj.number.text = number.ToString() + ".";
        returnObj.name.text = playerName;
        returnObj.point.text = scorePoint.ToString();
        return returnObj;
    }

    /// <summary>
    /// Uses the same parent-and-reset-scale steps as CreateRankObject, but with the friend prefab
    /// and no sort option, so rows always follow creation order.
    /// </summary>
    public RankObject CreateRankObjectFriend(int number, string playerName, int scorePoint, Transform grid)
    {
        GameObject rankObject = Instantiate(rankObjectFriendPrefab, grid.position, grid.rotation);
        rankObject.transform.parent = grid.transform;
        rankObject.transform.localScale = new Vector3(1, 1, 1);

        RankObject returnObj = rankObject.GetComponent<RankObject>();
        returnObj.number.text = number.ToString() + ".";
        returnObj.name.text = playerName;
        returnObj.point.text = scorePoint.ToString();
        return returnObj;
    }

    public void CreateHeroDisplay(string heroID)
    {
        // Loads the same asset twice, once for the info panel and once for the multiplayer panel,
        // before the old previews are removed.
        GameObject heroDisplay = LoadingAssetBundle.Instance.InstantiateABs(heroID, pointDisplayHero.position, pointDisplayHero.rotation);
        GameObject heroDisplayMultiplayer = LoadingAssetBundle.Instance.InstantiateABs(heroID, pointDisplayHeroMultiplay.position, pointDisplayHeroMultiplay.rotation);

        // The old previews are destroyed even if the new loads returned null. In that case the
        // field still points at a destroyed object, which Unity compares as equal to null.
        if (heroInfoModel != null)
            Destroy(heroInfoModel);
        if (heroMultiplayerModel != null)
            Destroy(heroMultiplayerModel);


        if (heroDisplay != null)
        {
            // Passes layer 10 to ZenriVexStaticScript.AddLayerToAllChild for the whole model
            // hierarchy.
            ZenriVexStaticScript.AddLayerToAllChild(heroDisplay.transform, 10);
            heroDisplay.transform.parent = pointDisplayHero;
            // The info copy sits 400 units along its parent's local forward axis, at 120 times
            // scale, turned 180 degrees about Y. The multiplayer copy below uses the same scale
            // and turn but stays at the parent's origin.
            heroDisplay.transform.localPosition = Vector3.zero + Vector3.forward * 400;
            heroDisplay.transform.localScale = new Vector3(120, 120, 120);
            heroDisplay.transform.localEulerAngles = new Vector3(0, 180, 0);
            heroInfoModel = heroDisplay;

            // All badges are hidden first so at most one is shown. A rank other than C, R, E or U
            // leaves every badge hidden.
            for (int i = 0; i < rankHeroDisplay.Length; i++)
            {
                rankHeroDisplay[i].SetActive(false);
            }

            DataObject dataHero = Data.Instance.GetHeroData(heroID);

            if (dataHero != null)
            {
                if (dataHero.rank == "C")
                {
                    rankHeroDisplay[0].SetActive(true);
                }
                else if (dataHero.rank == "R")
                {
                    rankHeroDisplay[1].SetActive(true);
                }
                else if (dataHero.rank == "E")
                {
                    rankHeroDisplay[2].SetActive(true);
                }
                else if (dataHero.rank == "U")
                {
                    rankHeroDisplay[3].SetActive(true);
                }
                // viewHeroPet receives the model only when hero data was found. The multiplayer
                // viewer below receives its model whenever its instance loaded.
                viewHeroPet.modelHero = heroInfoModel;
            }
        }
        if (heroDisplayMultiplayer != null)
        {
            ZenriVexStaticScript.AddLayerToAllChild(heroDisplayMultiplayer.transform, 10);
            heroDisplayMultiplayer.transform.parent = pointDisplayHeroMultiplay;
            heroDisplayMultiplayer.transform.localPosition = Vector3.zero;
            heroDisplayMultiplayer.transform.localScale = new Vector3(120, 120, 120);
            heroDisplayMultiplayer.transform.localEulerAngles = new Vector3(0, 180, 0);
            heroMultiplayerModel = heroDisplayMultiplayer;

            for (int i = 0; i < rankHeroDisplayMultiplay.Length; i++)
            {
                rankHeroDisplayMultiplay[i].SetActive(false);
            }

            DataObject dataHero = Data.Instance.GetHeroData(heroID);

            if (dataHero != null)
            {
                if (dataHero.rank == "C")
                {
                    rankHeroDisplayMultiplay[0].SetActive(true);
                }
                else if (dataHero.rank == "R")
                {
                    rankHeroDisplayMultiplay[1].SetActive(true);
                }
                else if (dataHero.rank == "E")
                {
                    rankHeroDisplayMultiplay[2].SetActive(true);
                }
                else if (dataHero.rank == "U")
                {
                    rankHeroDisplayMultiplay[3].SetActive(true);
                }
            }

            viewHeroPetMulti.modelHero = heroMultiplayerModel;
        }
    }

    /// <summary>
    /// Follows the same load, destroy-old and parent steps as CreateHeroDisplay, but at 200 times
    /// scale and with no rank badges. Each viewer is updated whenever its own copy loaded.
    /// </summary>
    public void CreatePetDisplay(string petID)
    {
        GameObject petDisplay = LoadingAssetBundle.Instance.InstantiateABs(petID, pointDisplayPet.position, pointDisplayPet.rotation);
        GameObject petDisplayMultiplayer = LoadingAssetBundle.Instance.InstantiateABs(petID, pointDisplayPetMultiplay.position, pointDisplayPetMultiplay.rotation);

        if (petInfoModel != null)
            Destroy(petInfoModel);
        if (petMultiplayerModel != null)
            Destroy(petMultiplayerModel);

        if (petDisplay != null)
        {
            ZenriVexStaticScript.AddLayerToAllChild(petDisplay.transform, 10);
            petDisplay.transform.parent = pointDisplayPet;
            petDisplay.transform.localPosition = Vector3.zero;
            petDisplay.transform.localScale = new Vector3(200, 200, 200);
            petDisplay.transform.localEulerAngles = new Vector3(0, 180, 0);
            petInfoModel = petDisplay;
            viewHeroPet.modelPet = petInfoModel;
        }
        if (petDisplayMultiplayer != null)
        {
            ZenriVexStaticScript.AddLayerToAllChild(petDisplayMultiplayer.transform, 10);
            petDisplayMultiplayer.transform.parent = pointDisplayPetMultiplay;
            petDisplayMultiplayer.transform.localPosition = Vector3.zero;
            petDisplayMultiplayer.transform.localScale = new Vector3(200, 200, 200);
            petDisplayMultiplayer.transform.localEulerAngles = new Vector3(0, 180, 0);
            petMultiplayerModel = petDisplayMultiplayer;

            viewHeroPetMulti.modelPet = petMultiplayerModel;
        }
    }

    /// <summary>
    /// Parents a smoke effect to the island so it follows that island, pushes it 300 units back on
    /// local z, and destroys it after 1.5 seconds.
    /// </summary>
    public void SpawnEffectIsland(int index)
    {
        GameObject effect = Instantiate(effectSmoke, isLand[index].gameObject.transform.position, Quaternion.identity);
        effect.transform.SetParent(isLand[index].gameObject.transform);
        effect.transform.localPosition = new Vector3(0, 0, -300);
        Destroy(effect, 1.5f);
    }

    /// <summary>
    /// Places the smoke at a world position with no parent and destroys it after 1.5 seconds.
    /// </summary>
    public void SpawnEffectGriftBox(Vector3 position)
    {
        GameObject effect = Instantiate(effectSmoke, position, Quaternion.identity);
        Destroy(effect, 1.5f);
    }

    //============== Daily Login ==============
    public IEnumerator WaitAnimationDailyLogin(string result)
    {
        // A result of "Close" skips all parsing and goes straight to hiding the window and asking
        // for check-in data. Otherwise the result is split on '|': field 0 is JSON with a "Data"
        // key, field 1 is the number of days already stamped, field 2 is today's item index or -1,
        // and fields 3 and 4 go to the mail log.
        if (result != "Close")
        {
            Debug.Log(result);
            string[] splitData = result.Split('|');

            // The result must have at least five '|' fields. The log is written only when both
            // fields 3 and 4 are non-empty, and field 4 must parse as an int.
            if (splitData[3] != string.Empty && splitData[4] != string.Empty)
            {
                AddPlayerLog.Instance.AddLogRecieveToMail(InfoManager.instance.myPlayer.userID, splitData[3], int.Parse(splitData[4]));
            }

            var dict = MiniJSON.Json.Deserialize(splitData[0]) as Dictionary<string, object>;
            // Data entries are separated by '!' and their fields by '/'. An entry whose code is
            // empty, such as one left by a trailing '!', creates no item.
            string[] splitDailyData = dict["Data"].ToString().Split('!');
            ItemDailyLogin itemDailySelect = null;

            for (int i = 0; i < splitDailyData.Length; i++)
            {
                string[] splitItem = splitDailyData[i].Split('/');
                if (splitItem[0] != string.Empty)
                {
                    GameObject obj = Instantiate(itemDailyPref, dailyGridItem.position, dailyGridItem.rotation);
                    obj.transform.parent = dailyGridItem;
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    ItemDailyLogin itemObj = obj.GetComponent<ItemDailyLogin>();

                    // Each code must be at least four characters long because the first check
                    // reads four. The prefix gains "UI", so "Pet12" loads "PetUI12" and "Gold3"
                    // loads "GoldUI3". These checks are independent ifs, not else-ifs.
                    if (splitItem[0].Substring(0, 4) == "Hero")
                    {
                        itemObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("HeroUI" + splitItem[0].Substring(4));
                    }
                    if (splitItem[0].Substring(0, 3) == "Pet")
                    {
                        itemObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("PetUI" + splitItem[0].Substring(3));
                    }
                    if (splitItem[0].Substring(0, 4) == "Dice")
                    {
                        itemObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("DiceUI" + splitItem[0].Substring(4));
                    }
                    if (splitItem[0].Substring(0, 4) == "Gold")
                    {
                        itemObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("GoldUI" + splitItem[0].Substring(4));
                    }
                    if (splitItem[0].Substring(0, 3) == "Gem")
                    {
                        itemObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("GemUI" + splitItem[0].Substring(3));
                    }
                    if (splitItem[0].Substring(0, 4) == "Item")
                    {
                        itemObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("ItemUI" + splitItem[0].Substring(4));
                    }
                    if (splitItem[0].Substring(0, 4) == "Card")
                    {
                        itemObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("CardUI" + splitItem[0].Substring(4));
                    }

                    // Field 3 supplies the text for TH and field 4 for EN, so each entry needs at
                    // least five '/' fields. Any other language keeps the prefab's text.
                    if (splitItem[3] != string.Empty && LanguageSystem.Instance.nationTypeSelect == "TH")
                    {
                        itemObj.textItem.text = splitItem[3];
                    }
                    if (splitItem[4] != string.Empty && LanguageSystem.Instance.nationTypeSelect == "EN")
                    {
                        itemObj.textItem.text = splitItem[4];
                    }

                    // The day label comes from the entry's position, so a skipped empty entry
                    // still uses up a day number.
                    itemObj.textDay.text = "Day " + (i + 1).ToString();

                    // For example, field 1 "3" shows the idle stamp on the first three entries and
                    // hides it on the rest.
                    if (i < int.Parse(splitData[1]))
                    {
                        itemObj.stampItem.SetActive(true);
                        itemObj.stampItem.GetComponent<Animator>().Play("IdleDailyItem", 0, 0f);
                    }
                    else
                    {
                        itemObj.stampItem.SetActive(false);
                    }

                    // Stores the item at today's index so it can be stamped with an animation
                    // after the window opens.
                    if (int.Parse(splitData[2]) == i)
                    {
                        itemDailySelect = itemObj;
                    }
                }
            }

            // When ShowFirstUI is 1 and there is a reward today, opens the login and notice
            // windows with a touch sound. The block below then resets and plays the same opening
            // tweens again.
            if (PlayerPrefs.GetInt("ShowFirstUI") == 1 && int.Parse((splitData[2]).ToString()) != -1)
            {
                root_DailyLogin.SetActive(true);
                root_DailyLogin_Anim.GetComponents<UITweener>()[0].ResetToBeginning();
                root_DailyLogin_Anim.GetComponents<UITweener>()[0].PlayForward();

                rootWindowNotice.SetActive(true);
                SoundController.myInstant.playSUI("Touch_Sound02");
                rootWindowNoticeAnim.GetComponents<UITweener>()[0].ResetToBeginning();
                rootWindowNoticeAnim.GetComponents<UITweener>()[0].PlayForward();
            }

            // Any value other than -1 opens both windows. Resetting each tweener to the beginning
            // makes the open animation restart from its first frame.
            if (int.Parse((splitData[2]).ToString()) != -1)
            {
                root_DailyLogin.SetActive(true);
                root_DailyLogin_Anim.GetComponents<UITweener>()[0].ResetToBeginning();
                root_DailyLogin_Anim.GetComponents<UITweener>()[0].PlayForward();

                rootWindowNotice.SetActive(true);
                rootWindowNoticeAnim.GetComponents<UITweener>()[0].ResetToBeginning();
                rootWindowNoticeAnim.GetComponents<UITweener>()[0].PlayForward();

                // One second after opening, today's stamp appears with the StampDailyItem
                // animation. Another second follows before the window starts waiting for input.
                if (itemDailySelect != null)
                {
                    yield return new WaitForSeconds(1f);
                    itemDailySelect.stampItem.SetActive(true);
                    itemDailySelect.stampItem.GetComponent<Animator>().Play("StampDailyItem", 0, 0f);
                    yield return new WaitForSeconds(1f);
                }

                // The flag is reset before waiting so that a tap made earlier cannot close the
                // window at once. SkipDailyLogin ends the wait.
                skipDailyLogin = false;
                while (!skipDailyLogin)
                {
                    yield return null;
                }

                // The second UITweener plays the close animation, and the 0.2-second wait lets it
                // run before the root is hidden. The anim object therefore needs at least two
                // tweeners, in open-then-close order.
                root_DailyLogin_Anim.GetComponents<UITweener>()[1].ResetToBeginning();
                root_DailyLogin_Anim.GetComponents<UITweener>()[1].PlayForward();
                yield return new WaitForSeconds(0.2f);
            }
        }

        root_DailyLogin.SetActive(false);

        // This runs on every path, including "Close", which chains the daily window into loading
        // the check-in window.
        InfoManager.instance.GetDataCheckInLogin_Call();
    }

    /// <summary>
    /// Uses the same '|' layout as the daily login, except that field 0 holds up to four JSON pages
    /// separated by '#', one for each entry of checkInGridItem.
    /// </summary>
    public IEnumerator WaitAnimationCheckInLogin(string result)
    {
        Debug.Log("WaitAnimationCheckInLogin : " + result);

        string[] splitData = result.Split('|');

        if (splitData[3] != string.Empty && splitData[4] != string.Empty)
        {
            AddPlayerLog.Instance.AddLogRecieveToMail(InfoManager.instance.myPlayer.userID, splitData[3], int.Parse(splitData[4]));
        }

        string[] splitCheckInData = splitData[0].Split('#');
        ItemDailyLogin itemDailySelect = null;

        for (int i = 0; i < splitCheckInData.Length; i++)
        {
            var dict = MiniJSON.Json.Deserialize(splitCheckInData[i]) as Dictionary<string, object>;
            string[] splitDailyData = dict["Data"].ToString().Split('!');

            for (int ii = 0; ii < splitDailyData.Length; ii++)
            {
                string[] splitItem = splitDailyData[ii].Split('/');
                if (splitItem[0] != string.Empty)
                {
                    // Page i fills checkInGridItem[i], so the number of pages must not exceed that
                    // array's length.
                    GameObject obj = Instantiate(itemCheckInPref, checkInGridItem[i].position, checkInGridItem[i].rotation);
                    obj.transform.parent = checkInGridItem[i];
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    ItemDailyLogin itemObj = obj.GetComponent<ItemDailyLogin>();

                    if (splitItem[0].Substring(0, 4) == "Hero")
                    {
                        itemObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("HeroUI" + splitItem[0].Substring(4));
                    }
                    if (splitItem[0].Substring(0, 3) == "Pet")
                    {
                        itemObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("PetUI" + splitItem[0].Substring(3));
                    }
                    if (splitItem[0].Substring(0, 4) == "Dice")
                    {
                        itemObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("DiceUI" + splitItem[0].Substring(4));
                    }
                    if (splitItem[0].Substring(0, 4) == "Gold")
                    {
                        itemObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("GoldUI" + splitItem[0].Substring(4));
                    }
                    if (splitItem[0].Substring(0, 3) == "Gem")
                    {
                        itemObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("GemUI" + splitItem[0].Substring(3));
                    }
                    if (splitItem[0].Substring(0, 4) == "Item")
                    {
                        itemObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("ItemUI" + splitItem[0].Substring(4));
                    }
                    if (splitItem[0].Substring(0, 4) == "Card")
                    {
                        itemObj.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs("CardUI" + splitItem[0].Substring(4));
                    }

                    // The label is just the day number, and the text always comes from field 2,
                    // whatever the selected language.
                    itemObj.textDay.text = (ii + 1).ToString();
                    itemObj.textItem.text = splitItem[2];

                    // Only the first page uses field 1 for stamps and can hold today's item. Every
                    // later page starts with no stamps shown.
                    if (i == 0)
                    {
                        if (ii < int.Parse(splitData[1]))
                        {
                            itemObj.stampItem.SetActive(true);
                            itemObj.stampItem.GetComponent<Animator>().Play("IdleDailyItem", 0, 0f);
                        }
                        else
                        {
                            itemObj.stampItem.SetActive(false);
                        }
                    }
                    else
                    {
                        itemObj.stampItem.SetActive(false);
                    }

                    if (int.Parse(splitData[2]) == ii && i == 0)
                    {
                        itemDailySelect = itemObj;
                    }
                }
            }
        }

        // Each build returns to page 0, with only its selector and grid active.
        checkInPage = 0;
        checkInActiveSelect[0].SetActive(true);
        checkInActiveSelect[1].SetActive(false);
        checkInActiveSelect[2].SetActive(false);
        checkInActiveSelect[3].SetActive(false);

        checkInGridItem[0].gameObject.SetActive(true);
        checkInGridItem[1].gameObject.SetActive(false);
        checkInGridItem[2].gameObject.SetActive(false);
        checkInGridItem[3].gameObject.SetActive(false);

        if (PlayerPrefs.GetInt("ShowFirstUI") == 1 && int.Parse((splitData[2]).ToString()) != -1)
        {
            root_CheckInLogin.SetActive(true);
            root_CheckInLogin_Anim.GetComponents<UITweener>()[0].ResetToBeginning();
            root_CheckInLogin_Anim.GetComponents<UITweener>()[0].PlayForward();
        }

        // Any day other than -1 opens the window and follows the same stamp, wait-for-skip and
        // close sequence as the daily login.
        if (int.Parse((splitData[2]).ToString()) != -1)
        {
            root_CheckInLogin.SetActive(true);
            root_CheckInLogin_Anim.GetComponents<UITweener>()[0].ResetToBeginning();
            root_CheckInLogin_Anim.GetComponents<UITweener>()[0].PlayForward();

            if (itemDailySelect != null)
            {
                yield return new WaitForSeconds(1f);
                itemDailySelect.stampItem.SetActive(true);
                itemDailySelect.stampItem.GetComponent<Animator>().Play("StampDailyItem", 0, 0f);
                yield return new WaitForSeconds(1f);
            }

            skipDailyLogin = false;
            while (!skipDailyLogin)
            {
                yield return null;
            }

            root_CheckInLogin_Anim.GetComponents<UITweener>()[1].ResetToBeginning();
            root_CheckInLogin_Anim.GetComponents<UITweener>()[1].PlayForward();
            yield return new WaitForSeconds(0.2f);
        }

        root_CheckInLogin.SetActive(false);

        // The notice window opens here only when ShowFirstUI is 1. The flag is then set to 0, so
        // later check-ins skip both the first-show branch and this notice.
        if (PlayerPrefs.GetInt("ShowFirstUI") == 1)
            InfoManager.instance.ButtonOpenNotice();

        PlayerPrefs.SetInt("ShowFirstUI", 0);
    }

    /// <summary>
    /// Shared by both login coroutines: each sets it to false before its wait, and SkipDailyLogin
    /// sets it to true to end whichever wait is running.
    /// </summary>
    private bool skipDailyLogin;
    public void SkipDailyLogin()
    {
        skipDailyLogin = true;
    }

    public void NextCheckIn()
    {
        // For example, pressing Next on page 3 gives 4, which is clamped back to 3.
        checkInPage++;

        if (checkInPage >= 3)
            checkInPage = 3;

        ActiveCheckInPage();
    }

    public void PerviosCheckIn()
    {
        checkInPage--;

        if (checkInPage <= 0)
            checkInPage = 0;

        ActiveCheckInPage();
    }

    /// <summary>
    /// Turns on exactly one selector and one grid, the pair at checkInPage, and turns off the other
    /// three pairs.
    /// </summary>
    void ActiveCheckInPage()
    {
        for (int i = 0; i < 4; i++)
        {
            if (checkInPage == i)
            {
                checkInActiveSelect[i].SetActive(true);
                checkInGridItem[i].gameObject.SetActive(true);
            }
            else
            {
                checkInActiveSelect[i].SetActive(false);
                checkInGridItem[i].gameObject.SetActive(false);
            }
        }
    }

    //============== Daily Login ==============

    public IEnumerator WaitAnimationPlayWithMeat()
    {
        // Uses the same flying-icon pattern as the island rewards, but with a single meat icon
        // that flies from near meatPointEnd to buttonGo.
        float[] deleyObjList = new float[1];
        float[] countDeleyObject = new float[1];
        GameObject[] objectList = new GameObject[1];

        for (int i = 0; i < 1; i++)
        {
            objectList[i] = Instantiate(objectMeat, objectMeat.transform.position, objectMeat.transform.rotation);
            objectList[i].transform.SetParent(rootMainMenuInfo.transform, false);
            objectList[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 25);
            objectList[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 26);
            // The integer RandomRange excludes its maximum, so the start offset is -30 to 29 units
            // on each axis around meatPointEnd, with coordinates cut to whole numbers.
            objectList[i].transform.position = new Vector3(UnityEngine.Random.RandomRange((int)meatPointEnd.position.x - 30, (int)meatPointEnd.position.x + 30), UnityEngine.Random.RandomRange((int)meatPointEnd.position.y - 30, (int)meatPointEnd.position.y + 30), objectList[i].transform.position.z);
            // Each icon's delay is 0.05 seconds times its index. Here index 0 means the icon
            // leaves at once, while the eight-icon versions stagger up to 0.35 seconds.
            deleyObjList[i] = i * 0.05f;
        }

        bool isPlayAnim = true;
        float speedMove = 5f;

        while (isPlayAnim)
        {
            for (int i = 0; i < countDeleyObject.Length; i++)
            {
                countDeleyObject[i] += Time.deltaTime;
                if (countDeleyObject[i] >= deleyObjList[i])
                {
                    // A Lerp factor of 5 × deltaTime moves the icon about 8% of the remaining
                    // distance per frame at 60 fps. It approaches the target but never exactly
                    // reaches it, which is why arrival is tested against a 5-unit radius.
                    objectList[i].transform.position = Vector3.Lerp(objectList[i].transform.position, buttonGo.transform.position, speedMove * Time.deltaTime);
                }

                if (Vector3.Distance(objectList[i].transform.position, buttonGo.transform.position) < 5f)
                {
                    // The activeSelf guard makes the pulse and collect effect fire once per icon,
                    // even though the distance test keeps passing on later frames.
                    if (objectList[i].activeSelf)
                    {
                        buttonGo.GetComponent<PlayUIAnimation>().Play();
                        GameObject obj = Instantiate(effectCollect, buttonGo.transform.position, buttonGo.transform.rotation);
                        obj.transform.SetParent(buttonGo.transform);
                        obj.transform.localPosition -= (Vector3.forward * 200);
                        Destroy(obj, 1f);
                    }
                    objectList[i].SetActive(false);

                    // The loop ends when the last icon, which starts latest, comes within range.
                    if (i == countDeleyObject.Length - 1)
                    {
                        isPlayAnim = false;
                    }
                }
            }

            yield return null;
        }

        isPlayAnim = true;
        // Lowers the displayed meat by one, using the number parsed from the text rather than
        // player data.
        int meat = int.Parse(textMeat.text);
        meat--;
        textMeat.text = meat.ToString();
    }

    public void PlayAnimationOpenGriftBox(GriftboxObject griftbox, List<Griftbox> griftboxs)
    {
        // Runs on this component, so it stops if this object is disabled or destroyed.
        StartCoroutine(WaitOpenGriftbox(griftbox, griftboxs));
    }

    /// <summary>
    /// The prize list needs an entry for every box in griftboxObjList. Codes starting with Gold or
    /// Gem become sprite names with "UI" inserted, so "Gem5" loads "GemUI5".
    /// </summary>
    public IEnumerator WaitOpenGriftbox(GriftboxObject griftbox, List<Griftbox> griftboxs)
    {
        //Cool effect griftbox here
        SpawnEffectGriftBox(griftbox.transform.position);

        string itemType = string.Empty;
        string itemID = string.Empty;

        if (griftboxs[0].itemID.Substring(0, 4) == "Gold")
        {
            itemType = "Gold";
            itemID = griftboxs[0].itemID.Substring(4);
        }
        else if (griftboxs[0].itemID.Substring(0, 3) == "Gem")
        {
            itemType = "Gem";
            itemID = griftboxs[0].itemID.Substring(3);
        }

        griftbox.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(itemType + "UI" + itemID);
        griftbox.textValue.text = griftboxs[0].value.ToString();

        // The chosen box swaps its cover for the prize straight away, before the others are
        // revealed.
        griftbox.griftboxRoot.gameObject.SetActive(false);
        griftbox.itemRoot.gameObject.SetActive(true);
        // the first prize is the chosen box's: box 0 shows the one drawn in the chosen box's place
        griftboxs[0] = griftboxs[Array.IndexOf(griftboxObjList, griftbox)];

        // After one second, the other boxes are revealed one by one, 0.2 seconds apart, each with
        // its own smoke effect.
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < griftboxObjList.Length; i++)
        {
            if (griftboxObjList[i] != griftbox)
            {
                string itemTypeS = string.Empty;
                string itemIDS = string.Empty;

                if (griftboxs[i].itemID.Substring(0, 4) == "Gold")
                {
                    itemType = "Gold";
                    itemID = griftboxs[i].itemID.Substring(4);
                }
                else if (griftboxs[i].itemID.Substring(0, 3) == "Gem")
                {
                    itemType = "Gem";
                    itemID = griftboxs[i].itemID.Substring(3);
                }

                //Cool effect griftbox here
                SpawnEffectGriftBox(griftboxObjList[i].transform.position);

                griftboxObjList[i].imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(itemType + "UI" + itemID);
                griftboxObjList[i].textValue.text = griftboxs[i].value.ToString();

                griftboxObjList[i].griftboxRoot.gameObject.SetActive(false);
                griftboxObjList[i].itemRoot.gameObject.SetActive(true);

                yield return new WaitForSeconds(0.2f);
            }
        }

        // All prizes stay visible for three seconds. Then every box gets a random cover sprite
        // again and its item is hidden.
        yield return new WaitForSeconds(3f);

        for (int i = 0; i < griftboxObjList.Length; i++)
        {
            griftboxObjList[i].griftboxRoot.sprite = griftboxSprite[UnityEngine.Random.Range(0, griftboxSprite.Length)];
            griftboxObjList[i].griftboxRoot.gameObject.SetActive(true);
            griftboxObjList[i].itemRoot.gameObject.SetActive(false);
        }

        yield return null;

        InfoManager.instance.RefreshDataPlayer(false);

        isOpenGriftbox = false;
    }

    /// <summary>
    /// islandID selects the reward: "0001" exp, "0002" gold, "0003" meat, "0004" card and "0005"
    /// gem. The exp branch adds amountReward to the current exp, while the gold, meat and gem
    /// branches treat it as the new total to count up to.
    /// </summary>
    public IEnumerator WaitAnimationCollectReward(string islandID, string cardID, int amountReward)
    {
        if (islandID == "0001")
        {
            SpawnEffectIsland(0);

            float[] deleyObjList = new float[8];
            float[] countDeleyObject = new float[8];
            GameObject[] objectList = new GameObject[8];

            SoundController.myInstant.playSE("whale_item");

            for (int i = 0; i < 8; i++)
            {
                objectList[i] = Instantiate(objectExp, objectExp.transform.position, objectExp.transform.rotation);
                objectList[i].transform.SetParent(rootWindowIsland.transform, false);
                objectList[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 25);
                objectList[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 26);
                objectList[i].transform.position = new Vector3(UnityEngine.Random.RandomRange((int)expPointStart.transform.position.x - 30, (int)expPointStart.transform.position.x + 30), UnityEngine.Random.RandomRange((int)expPointStart.transform.position.y - 30, (int)expPointStart.transform.position.y + 30), objectList[i].transform.position.z);
                deleyObjList[i] = i * 0.05f;
            }

            bool isPlayAnim = true;
            float speedMove = 5f;

            while (isPlayAnim)
            {
                for (int i = 0; i < countDeleyObject.Length; i++)
                {
                    countDeleyObject[i] += Time.deltaTime;
                    if (countDeleyObject[i] >= deleyObjList[i])
                    {
                        objectList[i].transform.position = Vector3.Lerp(objectList[i].transform.position, expPointEnd.position, speedMove * Time.deltaTime);
                    }

                    if (Vector3.Distance(objectList[i].transform.position, expPointEnd.position) < 5f)
                    {
                        if (objectList[i].activeSelf)
                        {
                            expPointEnd.GetComponent<PlayUIAnimation>().Play();
                            GameObject obj = Instantiate(effectCollect, expPointEnd.position, expPointEnd.rotation);
                            obj.transform.SetParent(expPointEnd);
                            obj.transform.localPosition -= (Vector3.forward * 200);
                            Destroy(obj, 1f);
                        }
                        objectList[i].SetActive(false);

                        if (i == countDeleyObject.Length - 1)
                        {
                            isPlayAnim = false;
                        }
                    }
                }

                yield return null;
            }

            isPlayAnim = true;

            // For example, exp 40, reward 20 and expNext 120 give a target ratio of 0.5.
            Debug.Log((float)(InfoManager.instance.myPlayer.exp + amountReward) / (float)InfoManager.instance.myPlayer.expNext);

            float count = 0;

            while (isPlayAnim)
            {
                // Below expNext, the fill moves toward the new ratio at 1 unit per second. If the
                // reward reaches or passes expNext, the fill runs to 1 instead. In either case the
                // count check below stops the loop after about 2 seconds.
                if (InfoManager.instance.myPlayer.exp + amountReward < InfoManager.instance.myPlayer.expNext)
                {
                    if (gradeLevel.fillAmount >= (float)(InfoManager.instance.myPlayer.exp + amountReward) / (float)InfoManager.instance.myPlayer.expNext)
                    {
                        isPlayAnim = false;
                    }

                    gradeLevel.fillAmount = Mathf.MoveTowards(gradeLevel.fillAmount, (float)(InfoManager.instance.myPlayer.exp + amountReward) / (float)InfoManager.instance.myPlayer.expNext, 1f * Time.deltaTime);
                }
                else
                {
                    if (gradeLevel.fillAmount >= 1f)
                    {
                        isPlayAnim = false;
                    }

                    gradeLevel.fillAmount = Mathf.MoveTowards(gradeLevel.fillAmount, 1f, 1f * Time.deltaTime);
                }

                yield return null;

                if (count >= 2f)
                {
                    isPlayAnim = false;
                }

                count += Time.deltaTime;
            }
        }
        else if (islandID == "0002")
        {
            SpawnEffectIsland(1);

            float[] deleyObjList = new float[8];
            float[] countDeleyObject = new float[8];
            GameObject[] objectList = new GameObject[8];

            SoundController.myInstant.playSE("whale_item");

            for (int i = 0; i < 8; i++)
            {
                objectList[i] = Instantiate(objectGold, objectGold.transform.position, objectGold.transform.rotation);
                objectList[i].transform.SetParent(rootWindowIsland.transform, false);
                objectList[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 25);
                objectList[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 26);
                objectList[i].transform.position = new Vector3(UnityEngine.Random.RandomRange((int)goldPointStart.transform.position.x - 30, (int)goldPointStart.transform.position.x + 30), UnityEngine.Random.RandomRange((int)goldPointStart.transform.position.y - 30, (int)goldPointStart.transform.position.y + 30), objectList[i].transform.position.z);
                deleyObjList[i] = i * 0.05f;
            }

            bool isPlayAnim = true;
            float speedMove = 5f;

            while (isPlayAnim)
            {
                for (int i = 0; i < countDeleyObject.Length; i++)
                {
                    countDeleyObject[i] += Time.deltaTime;
                    if (countDeleyObject[i] >= deleyObjList[i])
                    {
                        objectList[i].transform.position = Vector3.Lerp(objectList[i].transform.position, goldPointEnd.position, speedMove * Time.deltaTime);
                    }

                    if (Vector3.Distance(objectList[i].transform.position, goldPointEnd.position) < 5f)
                    {
                        if (objectList[i].activeSelf)
                        {
                            goldPointEnd.GetComponent<PlayUIAnimation>().Play();
                            GameObject obj = Instantiate(effectCollect, goldPointEnd.position, goldPointEnd.rotation);
                            obj.transform.SetParent(goldPointEnd);
                            obj.transform.localPosition -= (Vector3.forward * 200);
                            Destroy(obj, 1f);
                        }
                        objectList[i].SetActive(false);

                        if (i == countDeleyObject.Length - 1)
                        {
                            isPlayAnim = false;
                        }
                    }
                }

                yield return null;
            }

            isPlayAnim = true;
            float gold = int.Parse(textGold.text);
            // For example, shown text "100" and amountReward 400 give val 300, so the counter
            // rises 300 per second and reaches 400 after about 1 second. If amountReward is at or
            // below the shown value, the first frame snaps straight to it.
            int val = amountReward - int.Parse(textGold.text);

            Debug.Log(gold.ToString());

            while (isPlayAnim)
            {
                gold += (val * Time.deltaTime);

                if (gold >= amountReward)
                {
                    isPlayAnim = false;
                    gold = amountReward;
                }

                textGold.text = ((int)gold).ToString();

                yield return null;
            }
        }
        else if (islandID == "0003")
        {
            SpawnEffectIsland(2);

            float[] deleyObjList = new float[8];
            float[] countDeleyObject = new float[8];
            GameObject[] objectList = new GameObject[8];

            SoundController.myInstant.playSE("whale_item");

            for (int i = 0; i < 8; i++)
            {
                objectList[i] = Instantiate(objectMeat, objectMeat.transform.position, objectMeat.transform.rotation);
                objectList[i].transform.SetParent(rootWindowIsland.transform, false);
                objectList[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 25);
                objectList[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 26);
                objectList[i].transform.position = new Vector3(UnityEngine.Random.RandomRange((int)meatPointStart.transform.position.x - 30, (int)meatPointStart.transform.position.x + 30), UnityEngine.Random.RandomRange((int)meatPointStart.transform.position.y - 30, (int)meatPointStart.transform.position.y + 30), objectList[i].transform.position.z);
                deleyObjList[i] = i * 0.05f;
            }

            bool isPlayAnim = true;
            float speedMove = 5f;

            while (isPlayAnim)
            {
                for (int i = 0; i < countDeleyObject.Length; i++)
                {
                    countDeleyObject[i] += Time.deltaTime;
                    if (countDeleyObject[i] >= deleyObjList[i])
                    {
                        objectList[i].transform.position = Vector3.Lerp(objectList[i].transform.position, meatPointEnd.position, speedMove * Time.deltaTime);
                    }

                    if (Vector3.Distance(objectList[i].transform.position, meatPointEnd.position) < 5f)
                    {
                        if (objectList[i].activeSelf)
                        {
                            meatPointEnd.GetComponent<PlayUIAnimation>().Play();
                            GameObject obj = Instantiate(effectCollect, meatPointEnd.position, meatPointEnd.rotation);
                            obj.transform.SetParent(meatPointEnd);
                            obj.transform.localPosition -= (Vector3.forward * 200);
                            Destroy(obj, 1f);
                        }
                        objectList[i].SetActive(false);

                        if (i == countDeleyObject.Length - 1)
                        {
                            isPlayAnim = false;
                        }
                    }
                }

                yield return null;
            }

            isPlayAnim = true;
            float meat = int.Parse(textMeat.text);
            // The meat counter counts up to amountReward as a total, in the same way as the gold
            // branch.
            int val = amountReward - int.Parse(textMeat.text);

            Debug.Log(meat.ToString());

            while (isPlayAnim)
            {
                meat += (val * Time.deltaTime);

                if (meat >= amountReward)
                {
                    isPlayAnim = false;
                    meat = amountReward;
                }

                textMeat.text = ((int)meat).ToString();

                yield return null;
            }
        }
        else if (islandID == "0004")
        {
            SpawnEffectIsland(3);

            // cardID is split on commas and only the first card opens the random-card window. The
            // card inventory is refreshed right away, without waiting for that window.
            string[] splitCard = cardID.Split(',');
            string cardStr = "CardUI" + splitCard[0].Substring(4);
            ShopManager.instance.uiShop.OpenWindowRandomCard(splitCard[0]);

            InfoManager.instance.RefreshDataCardInventory();
        }
        else if (islandID == "0005")
        {
            SpawnEffectIsland(4);

            float[] deleyObjList = new float[8];
            float[] countDeleyObject = new float[8];
            GameObject[] objectList = new GameObject[8];

            SoundController.myInstant.playSE("whale_item");

            for (int i = 0; i < 8; i++)
            {
                objectList[i] = Instantiate(objectGem, objectGem.transform.position, objectGem.transform.rotation);
                objectList[i].transform.SetParent(rootWindowIsland.transform, false);
                objectList[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 25);
                objectList[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 26);
                objectList[i].transform.position = new Vector3(UnityEngine.Random.RandomRange((int)gemPointStart.transform.position.x - 30, (int)gemPointStart.transform.position.x + 30), UnityEngine.Random.RandomRange((int)gemPointStart.transform.position.y - 30, (int)gemPointStart.transform.position.y + 30), objectList[i].transform.position.z);
                deleyObjList[i] = i * 0.05f;
            }

            bool isPlayAnim = true;
            float speedMove = 5f;

            while (isPlayAnim)
            {
                for (int i = 0; i < countDeleyObject.Length; i++)
                {
                    countDeleyObject[i] += Time.deltaTime;
                    if (countDeleyObject[i] >= deleyObjList[i])
                    {
                        objectList[i].transform.position = Vector3.Lerp(objectList[i].transform.position, gemPointEnd.position, speedMove * Time.deltaTime);
                    }

                    if (Vector3.Distance(objectList[i].transform.position, gemPointEnd.position) < 5f)
                    {
                        if (objectList[i].activeSelf)
                        {
                            gemPointEnd.GetComponent<PlayUIAnimation>().Play();
                            GameObject obj = Instantiate(effectCollect, gemPointEnd.position, gemPointEnd.rotation);
                            obj.transform.SetParent(gemPointEnd);
                            obj.transform.localPosition -= (Vector3.forward * 200);
                            Destroy(obj, 1f);
                        }

                        objectList[i].SetActive(false);

                        if (i == countDeleyObject.Length - 1)
                        {
                            isPlayAnim = false;
                        }
                    }
                }

                yield return null;
            }

            isPlayAnim = true;
            float gem = int.Parse(textGem.text);
            // The gem counter counts up to amountReward as a total, in the same way as the gold
            // branch.
            int val = amountReward - int.Parse(textGem.text);

            Debug.Log(gem.ToString());

            while (isPlayAnim)
            {
                gem += (val * Time.deltaTime);

                if (gem >= amountReward)
                {
                    isPlayAnim = false;
                    gem = amountReward;
                }

                textGem.text = ((int)gem).ToString();

                yield return null;
            }
        }

        // Every branch, including an unknown island ID, ends by refreshing player and island data
        // and clearing isWaitCollect.
        InfoManager.instance.RefreshDataPlayer(false);
        InfoManager.instance.GetDataIsland();
        InfoManager.instance.isWaitCollect = false;
    }

    /// <summary>
    /// Updates the text before each one-second wait and decrements afterward. A starting value of
    /// zero or less skips the loop and leaves the text unchanged.
    /// </summary>
    public IEnumerator IECountWorldRankReward()
    {
        isCountWorldRankReward = true;
        while (timeWorldRankReward > 0)
        {
            //  0 = 00d 00h 00m 00s, 301 = 00d 00h 05m 01s, 3601 = 00d 01h 00m 01s, 86400 = 01d 00h 00m 00s
            int sec = timeWorldRankReward;
            // For example, 90061 gives day 1, then hour (90061 mod 86400) / 3600 = 1, minute 61 /
            // 60 = 1 and second 1, shown as "01d 01h 01m 01s".
            int day = sec / ((60 * 60) * 24);
            int hr = (sec % ((60 * 60) * 24)) / (60 * 60);
            int min = (sec - ((sec / (60 * 60)) * (60 * 60))) / 60;
            int secNew = sec % 60;

            string dayStr = string.Empty;
            string minStr = string.Empty;
            string hrStr = string.Empty;
            string secStr = string.Empty;

            // Each part is padded to two digits. Days of 100 or more simply show three digits.
            if (min < 10)
            {
                minStr = "0" + min;
            }
            else
            {
                minStr = string.Empty + min;
            }

            if (hr < 10)
            {
                hrStr = "0" + hr;
            }
            else
            {
                hrStr = string.Empty + hr;
            }

            if (secNew < 10)
            {
                secStr = "0" + secNew;
            }
            else
            {
                secStr = string.Empty + secNew;
            }

            if (day < 10)
            {
                dayStr = "0" + day;
            }
            else
            {
                dayStr = string.Empty + day;
            }

            timeWorlRankReward.text = dayStr + "d " + hrStr + "h " + minStr + "m " + secStr + "s";

            yield return new WaitForSeconds(1f);

            timeWorldRankReward--;

            if (timeWorldRankReward <= 0)
                timeWorlRankReward.text = "00d 00h 00m 00s";
        }
    }

    /// <summary>
    /// Counts down one second per loop and writes hh:mm:ss. isInCount records whether at least one
    /// tick happened.
    /// </summary>
    public IEnumerator IECountTimeMeat()
    {
        isCountTimeMeat = true;
        bool isInCount = false;

        while (timeMeat > 0)
        {
            isInCount = true;
            //  0 = 00:00:00, 301 = 00:05:01, 3601 = 01:00:01, 86400 = 24:00:00
            int sec = timeMeat;
            // Hours are not folded into days, so a value above 86400 shows more than 24 hours.
            int hr = sec / (60 * 60);
            int min = (sec - ((sec / (60 * 60)) * (60 * 60))) / 60;
            int secNew = sec % 60;

            string minStr = string.Empty;
            string hrStr = string.Empty;
            string secStr = string.Empty;

            if (min < 10)
            {
                minStr = "0" + min;
            }
            else
            {
                minStr = string.Empty + min;
            }

            if (hr < 10)
            {
                hrStr = "0" + hr;
            }
            else
            {
                hrStr = string.Empty + hr;
            }

            if (secNew < 10)
            {
                secStr = "0" + secNew;
            }
            else
            {
                secStr = string.Empty + secNew;
            }

            textTimeMeat.text = string.Empty + hrStr + ":" + minStr + ":" + secStr;

            yield return new WaitForSeconds(1f);

            timeMeat--;

            // When the timer reaches zero and myPlayer.meat + 1 is below 10, it restarts at 60
            // seconds and the loop continues. Otherwise the loop exits.
            if (timeMeat <= 0)
            {
                textTimeMeat.text = "00:00:00";

                if (InfoManager.instance.myPlayer.meat + 1 < 10)
                {
                    timeMeat = 60;
                }
            }
        }

        // At 10 or more, the timer text is zeroed and hidden.
        if (InfoManager.instance.myPlayer.meat + 1 >= 10)
        {
            textTimeMeat.text = "00:00:00";
            textTimeMeat.gameObject.SetActive(false);
        }

        // The meat text shows myPlayer.meat + 1 only if the countdown ran at least one tick.
        // Player data is then refreshed and isCountTimeMeat is cleared.
        if (isInCount)
        {
            textMeat.text = (InfoManager.instance.myPlayer.meat + 1).ToString();
        }
        InfoManager.instance.RefreshDataPlayer(false);
        isCountTimeMeat = false;
    }

    public void Start()
    {
        canRefreshRank = true;
    }

    public void BeginDragWorldRank()
    {
        canRefreshRank = true;
    }

    public void RefreshWorldRank(Vector2 vec2)
    {
    }

    /// <summary>
    /// Marked serializable so each worldRankList entry, pairing an item image with its amount text,
    /// can be edited in the Inspector.
    /// </summary>
    [System.Serializable]
    public class WorldRankReward
    {
        public Image imgItem;
        public Text textAmount;
    }
}
