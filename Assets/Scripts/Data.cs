/*
 * Loads the game's catalog (heroes, dice, pets, items, decks, cards, eggs, treasures, currency
 * packs, crafts, islands, purchases and level tables) from the server into lists on a singleton
 * that survives scene loads, and posts player results and quest progress back. Most fetch
 * coroutines clear their list, request shop rows through CallWWWManager, and parse them into
 * DataObjects in a matching Callback_ method. They then set the shared typeDescription field and
 * request descriptions, whose callback reads that field to pick the list that receives names and
 * notes, so fetches must run one after another. Lookup methods search the lists by id, and the
 * WithStatus variants return a copy whose five stats are raised by the percentage the level tables
 * give for a level. Player results pass a check against PlayerPrefs values before posting, and
 * quest updates wait in a static queue that a single coroutine drains one request at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using MiniJSON;

/// <summary>
/// Awake overwrites Instance each time it runs, so the most recently awakened Data component is the
/// one the rest of the game reaches through Data.Instance and whose lists it reads.
/// </summary>
public class Data : MonoBehaviour 
{
    /// <summary>
    /// Static so that the static Callback_UpdatingQuest can reach it; Awake takes it from the same
    /// GameObject, so it stays null if that object has no QuestUpdateUI component.
    /// </summary>
    public static QuestUpdateUI questUpdateUI;
	
	/// <summary>
	/// One pending quest progress report; its condition and amount are posted as the conditionquest
	/// and amountTime fields by WaitQuestUpdating.
	/// </summary>
	public class QueueQuest
	{
		public string condition;
		public int amount;
	}
	
	/// <summary>
	/// A first-in, first-out queue shared by every Data instance: AddQuestToQueue appends to it,
	/// WaitQuestUpdating removes from index 0, and Callback_UpdatingQuest checks its Count to
	/// decide whether to refresh the quest UI.
	/// </summary>
	public static List<QueueQuest> queueQuestList = new List<QueueQuest>();
	
	public static Data Instance;
	
	/// <summary>
	/// Catalog lists, each cleared by its fetch coroutine and refilled by its callback. The lookup
	/// methods return the stored DataObject references themselves, so a caller that edits a
	/// returned object edits the catalog entry.
	/// </summary>
	public List<DataObject> craftList = new List<DataObject>();
	public List<DataObject> heroList = new List<DataObject>();
	public List<DataObject> diceList = new List<DataObject>();
	public List<DataObject> eggList = new List<DataObject>();
	public List<DataObject> petList = new List<DataObject>();
	public List<DataObject> itemList = new List<DataObject>();
	public List<DataObject> deckList = new List<DataObject>();
	public List<DataObject> cardList = new List<DataObject>();
	public List<DataObject> goldList = new List<DataObject>();
	public List<DataObject> gemList = new List<DataObject>();
	public List<DataObject> meatList = new List<DataObject>();
	public List<DataObject> tresureList = new List<DataObject>();
	public List<DataObject> islandList = new List<DataObject>();
	public List<DataObject> purchaseList = new List<DataObject>();
	/// <summary>
	/// Rows of level and percent for each progression type, filled together by
	/// Callback_GetLevelList and read by GetPercentThisLevel when the WithStatus methods scale
	/// stats.
	/// </summary>
	public List<Level> heroLevelList = new List<Level>();
	public List<Level> petLevelList = new List<Level>();
	public List<Level> diceLevelList = new List<Level>();
	public List<Level> itemLevelList = new List<Level>();
	
	string fbUserID;
	/// <summary>
	/// Holds the kind of the description request now in flight. Each fetch coroutine sets it just
	/// before GetDescription, and Callback_GetDescriptionData reads it to choose its target list,
	/// so two overlapping fetches would merge descriptions into whichever list was named last.
	/// </summary>
	string typeDescription;
	/// <summary>
	/// Set while WaitQuestUpdating is draining the queue, so AddQuestToQueue starts no second drain
	/// coroutine.
	/// </summary>
	[HideInInspector]
	public bool isUpdating = false;

	/// <summary>
	/// Keeps this object alive across scene loads, so the catalog loaded at startup stays available
	/// after the error dialogs send the game back to LoginScene.
	/// </summary>
	public void Awake () 
	{
		DontDestroyOnLoad(this);
		Instance = this;
        questUpdateUI = GetComponent<QuestUpdateUI>();
	}
	
	#region GetLocalData
	
	/// <summary>
	/// List.Find gives the first entry whose id matches and returns null when none does, the same
	/// result as the hand-written loops below.
	/// </summary>
	public DataObject GetCraftData(string id)
	{
		DataObject craftData = craftList.Find(o=>o.id == id);
		return craftData;
	}

    /// <summary>
    /// Linear search that stops at the first matching id and returns null on a miss or an empty
    /// list; the lookups that follow for dice, eggs, gold, gems, meat, pets, decks, items, cards
    /// and purchases work the same way on their own lists.
    /// </summary>
    public DataObject GetHeroData(string id)
    {
        DataObject data = null;
        for (int i = 0; i < heroList.Count; i++)
        {
            if (heroList[i].id == id)
            {
                data = heroList[i];
                break;
            }
        }
        return data;
    }

    public DataObject GetDiceData(string id)
    {
        DataObject data = null;
        for (int i = 0; i < diceList.Count; i++)
        {
            if (diceList[i].id == id)
            {
                data = diceList[i];
                break;
            }
        }
        return data;
    }

    public DataObject GetEggData(string id)
    {
        DataObject data = null;
        for (int i = 0; i < eggList.Count; i++)
        {
            if (eggList[i].id == id)
            {
                data = eggList[i];
                break;
            }
        }
        return data;
    }

    /// <summary>
    /// Gold entries are filled by Callback_GetGoldData, whose gemPrice comes from the server's
    /// PriceGem key, so this lookup carries a gem cost and not a gold cost.
    /// </summary>
    public DataObject GetGoldData(string id)
    {
        DataObject data = null;
        for (int i = 0; i < goldList.Count; i++)
        {
            if (goldList[i].id == id)
            {
                data = goldList[i];
                break;
            }
        }
        return data;
    }

    public DataObject GetGemData(string id)
    {
        DataObject data = null;
        for (int i = 0; i < gemList.Count; i++)
        {
            if (gemList[i].id == id)
            {
                data = gemList[i];
                break;
            }
        }
        return data;
    }

    public DataObject GetMeatData(string id)
    {
        DataObject data = null;
        for (int i = 0; i < meatList.Count; i++)
        {
            if (meatList[i].id == id)
            {
                data = meatList[i];
                break;
            }
        }
        return data;
    }

	public DataObject GetPetData(string id)
	{
		DataObject data = null;
		for (int i = 0; i < petList.Count; i++) 
		{
			if(petList[i].id == id)
			{
				data = petList[i];
				break;
			}
		}
		return data;
	}
	
	public DataObject GetDeckData(string id)
	{
		DataObject data = null;
		for (int i = 0; i < deckList.Count; i++) 
		{
			if(deckList[i].id == id)
			{
				data = deckList[i];
				break;
			}
		}
		return data;
	}

	public DataObject GetItemData(string id)
	{
		DataObject data = null;
		for (int i = 0; i < itemList.Count; i++) 
		{
			if(itemList[i].id == id)
			{
				data = itemList[i];
				break;
			}
		}
		return data;
	}

	public DataObject GetCardData(string id)
	{
		DataObject data = null;
		for (int i = 0; i < cardList.Count; i++) 
		{
			if(cardList[i].id == id)
			{
				data = cardList[i];
				break;
			}
		}
		return data;
	}

	/// <summary>
	/// purchaseList is filled only by Callback_GetPurchaseData and gets no description merge, so
	/// entries found here have no names or notes.
	/// </summary>
	public DataObject GetPurchaseData(string id)
	{
		DataObject data = null;
		for (int i = 0; i < purchaseList.Count; i++) 
		{
			if(purchaseList[i].id == id)
			{
				data = purchaseList[i];
				break;
			}
		}
		return data;
	}

	//By Level

	public DataObject GetHeroWithStatus(string id , int level)
	{
		// Starts as a blank DataObject and not as null, so an unknown id still yields a copy built
		// from default field values and never a null, unlike GetHeroData.
		DataObject data = new DataObject();
		for (int i = 0; i < heroList.Count; i++) 
		{
			if(heroList[i].id == id)
			{
				data = heroList[i];
				break;
			}
		}
		// Looks up the hero level table; a level with no row gives 0, and the stats below then
		// stay at their base values.
		float percentIncreaseStat = GetPercentThisLevel(level,LevelType.Hero);
		// A fresh object receives the copied fields, so the catalog entry keeps its base stats and
		// repeated calls do not compound the increase.
		DataObject hero = new DataObject();
		hero.id = data.id;
		hero.uiid = data.uiid;
		hero.name = data.name;
		hero.nameEN = data.nameEN;
		hero.nameTH = data.nameTH;
		hero.goldPrice = data.goldPrice;
		hero.gemPrice = data.gemPrice;
		hero.codeUnlock = data.codeUnlock;
		hero.rank = data.rank;
		hero.skill_1 = data.skill_1 ;
		hero.skill_2 = data.skill_2 ;
		hero.skill_3 = data.skill_3 ;
		hero.statGold = data.statGold ;
		hero.statScore = data.statScore;
		hero.statExp = data.statExp ;
		hero.statControl = data.statControl ;
		hero.statLuck = data.statLuck;
		hero.passiveDetail_1 = data.passiveDetail_1;
		hero.passiveDetail_2 = data.passiveDetail_2;
		hero.passiveDetail_3 = data.passiveDetail_3;
		// The language-specific notes are copied, but shotNote, passiveNote_1 to passiveNote_3 and
		// unlockNote, which the description merge fills, are not carried into this copy; name and
		// passiveDetail_1 to passiveDetail_3 are.
		hero.shotNoteTH = data.shotNoteTH;
		hero.shotNoteEN = data.shotNoteEN;
		hero.passiveNoteTH_1 = data.passiveNoteTH_1;
		hero.passiveNoteTH_2 = data.passiveNoteTH_2;
		hero.passiveNoteTH_3 = data.passiveNoteTH_3;
		hero.passiveNoteEN_1 = data.passiveNoteEN_1;
		hero.passiveNoteEN_2 = data.passiveNoteEN_2;
		hero.passiveNoteEN_3 = data.passiveNoteEN_3;
		hero.unlockNoteTH = data.unlockNoteTH;
		hero.unlockNoteEN = data.unlockNoteEN;

		// The copy takes its level from the catalog entry; the level argument only chooses the
		// percentage.
		hero.level = data.level;
		// Each stat becomes base times (1 + percent). With statControl 10 and percent 0.25 the
		// result is 10 + 10 × 0.25 = 12.5; with percent 0 it stays 10.
		hero.statControl += (data.statControl * percentIncreaseStat);
		hero.statExp += (data.statExp * percentIncreaseStat);
		hero.statGold += (data.statGold * percentIncreaseStat);
		hero.statLuck += (data.statLuck * percentIncreaseStat);
		hero.statScore += (data.statScore * percentIncreaseStat);
		return hero;
	}

	/// <summary>
	/// Same construction as GetHeroWithStatus, scaled by the pet level table; an unknown id also
	/// yields a copy of a blank object.
	/// </summary>
	public DataObject GetPetWithStatus(string id , int level)
	{
		DataObject data = new DataObject();
		for (int i = 0; i < petList.Count; i++) 
		{
			if(petList[i].id == id)
			{
				data = petList[i];
				break;
			}
		}
		float percentIncreaseStat = GetPercentThisLevel(level,LevelType.Pet);
		DataObject pet = new DataObject();
		pet.id = data.id;
		pet.uiid = data.uiid;
		pet.name = data.name;
		pet.nameEN = data.nameEN;
		pet.nameTH = data.nameTH;
		pet.goldPrice = data.goldPrice;
		pet.gemPrice = data.gemPrice;
		pet.codeUnlock = data.codeUnlock;
		pet.rank = data.rank;
		pet.skill_1 = data.skill_1 ;
		pet.skill_2 = data.skill_2 ;
		pet.skill_3 = data.skill_3 ;
		pet.statGold = data.statGold ;
		pet.statScore = data.statScore;
		pet.statExp = data.statExp ;
		pet.statControl = data.statControl ;
		pet.statLuck = data.statLuck;
		pet.passiveDetail_1 = data.passiveDetail_1;
		pet.passiveDetail_2 = data.passiveDetail_2;
		pet.passiveDetail_3 = data.passiveDetail_3;
		pet.shotNoteTH = data.shotNoteTH;
		pet.shotNoteEN = data.shotNoteEN;
		pet.passiveNoteTH_1 = data.passiveNoteTH_1;
		pet.passiveNoteTH_2 = data.passiveNoteTH_2;
		pet.passiveNoteTH_3 = data.passiveNoteTH_3;
		pet.passiveNoteEN_1 = data.passiveNoteEN_1;
		pet.passiveNoteEN_2 = data.passiveNoteEN_2;
		pet.passiveNoteEN_3 = data.passiveNoteEN_3;
		pet.unlockNoteTH = data.unlockNoteTH;
		pet.unlockNoteEN = data.unlockNoteEN;
		
		pet.level = data.level;
		pet.statControl += (data.statControl * percentIncreaseStat);
		pet.statExp += (data.statExp * percentIncreaseStat);
		pet.statGold += (data.statGold * percentIncreaseStat);
		pet.statLuck += (data.statLuck * percentIncreaseStat);
		pet.statScore += (data.statScore * percentIncreaseStat);
		return pet;
	}

	/// <summary>
	/// Same construction as the hero version, scaled by the dice level table.
	/// </summary>
	public DataObject GetDiceWithStatus(string id , int level)
	{
		DataObject data = new DataObject();
		for (int i = 0; i < diceList.Count; i++) 
		{
			if(diceList[i].id == id)
			{
				data = diceList[i];
				break;
			}
		}
		float percentIncreaseStat = GetPercentThisLevel(level,LevelType.Dice);
		DataObject dice = new DataObject();
		dice.id = data.id;
		dice.uiid = data.uiid;
		// Only the dice copy carries uiin, which Callback_GetDiceData fills from DiceUIInGame; the
		// other WithStatus copies leave it unset.
		dice.uiin = data.uiin;
		dice.name = data.name;
		dice.nameEN = data.nameEN;
		dice.nameTH = data.nameTH;
		dice.goldPrice = data.goldPrice;
		dice.gemPrice = data.gemPrice;
		dice.codeUnlock = data.codeUnlock;
		dice.rank = data.rank;
		dice.skill_1 = data.skill_1 ;
		dice.skill_2 = data.skill_2 ;
		dice.skill_3 = data.skill_3 ;
		dice.statGold = data.statGold ;
		dice.statScore = data.statScore;
		dice.statExp = data.statExp ;
		dice.statControl = data.statControl ;
		dice.statLuck = data.statLuck;
		dice.passiveDetail_1 = data.passiveDetail_1;
		dice.passiveDetail_2 = data.passiveDetail_2;
		dice.passiveDetail_3 = data.passiveDetail_3;
		dice.shotNoteTH = data.shotNoteTH;
		dice.shotNoteEN = data.shotNoteEN;
		dice.passiveNoteTH_1 = data.passiveNoteTH_1;
		dice.passiveNoteTH_2 = data.passiveNoteTH_2;
		dice.passiveNoteTH_3 = data.passiveNoteTH_3;
		dice.passiveNoteEN_1 = data.passiveNoteEN_1;
		dice.passiveNoteEN_2 = data.passiveNoteEN_2;
		dice.passiveNoteEN_3 = data.passiveNoteEN_3;
		dice.unlockNoteTH = data.unlockNoteTH;
		dice.unlockNoteEN = data.unlockNoteEN;
		
		dice.level = data.level;
		dice.statControl += (data.statControl * percentIncreaseStat);
		dice.statExp += (data.statExp * percentIncreaseStat);
		dice.statGold += (data.statGold * percentIncreaseStat);
		dice.statLuck += (data.statLuck * percentIncreaseStat);
		dice.statScore += (data.statScore * percentIncreaseStat);
		return dice;
	}

	/// <summary>
	/// Same construction as the hero version, scaled by the item level table. The copy leaves out
	/// the resource ids, resource amounts and priceCraft that Callback_GetItemData stores, so
	/// callers needing crafting costs must read GetItemData instead.
	/// </summary>
	public DataObject GetItemWithStatus(string id , int level)
	{
		DataObject data = new DataObject();
		for (int i = 0; i < itemList.Count; i++) 
		{
			if(itemList[i].id == id)
			{
				data = itemList[i];
				break;
			}
		}
		float percentIncreaseStat = GetPercentThisLevel(level,LevelType.Item);
		DataObject item = new DataObject();
		item.id = data.id;
		item.uiid = data.uiid;
		item.name = data.name;
		item.nameEN = data.nameEN;
		item.nameTH = data.nameTH;
		item.goldPrice = data.goldPrice;
		item.gemPrice = data.gemPrice;
		item.codeUnlock = data.codeUnlock;
		item.rank = data.rank;
		item.skill_1 = data.skill_1 ;
		item.skill_2 = data.skill_2 ;
		item.skill_3 = data.skill_3 ;
		item.statGold = data.statGold ;
		item.statScore = data.statScore;
		item.statExp = data.statExp ;
		item.statControl = data.statControl ;
		item.statLuck = data.statLuck;
		item.passiveDetail_1 = data.passiveDetail_1;
		item.passiveDetail_2 = data.passiveDetail_2;
		item.passiveDetail_3 = data.passiveDetail_3;
		item.shotNoteTH = data.shotNoteTH;
		item.shotNoteEN = data.shotNoteEN;
		item.passiveNoteTH_1 = data.passiveNoteTH_1;
		item.passiveNoteTH_2 = data.passiveNoteTH_2;
		item.passiveNoteTH_3 = data.passiveNoteTH_3;
		item.passiveNoteEN_1 = data.passiveNoteEN_1;
		item.passiveNoteEN_2 = data.passiveNoteEN_2;
		item.passiveNoteEN_3 = data.passiveNoteEN_3;
		item.unlockNoteTH = data.unlockNoteTH;
		item.unlockNoteEN = data.unlockNoteEN;
		
		item.level = data.level;
		item.statControl += (data.statControl * percentIncreaseStat);
		item.statExp += (data.statExp * percentIncreaseStat);
		item.statGold += (data.statGold * percentIncreaseStat);
		item.statLuck += (data.statLuck * percentIncreaseStat);
		item.statScore += (data.statScore * percentIncreaseStat);
		return item;
	}

	/// <summary>
	/// Searches tresureList, which Callback_GetTresureData fills and whose descriptions arrive
	/// under the type name "Treasure".
	/// </summary>
	public DataObject GetTresureData(string id)
	{
		DataObject data = null;
		for (int i = 0; i < tresureList.Count; i++) 
		{
			if(tresureList[i].id == id)
			{
				data = tresureList[i];
				break;
			}
		}
		return data;
	}
	
	/// <summary>
	/// islandList is built wholly from description rows in Callback_GetDescriptionData, so these
	/// entries carry only an id, a name and notes.
	/// </summary>
	public DataObject GetIslandData(string id)
	{
		DataObject data = null;
		for (int i = 0; i < islandList.Count; i++) 
		{
			if(islandList[i].id == id)
			{
				data = islandList[i];
				break;
			}
		}
		return data;
	}

	/// <summary>
	/// Returns the live list and not a copy, so edits by a caller change what GetPercentThisLevel
	/// reads; any value besides the four handled types returns null.
	/// </summary>
	public List<Level> GetLevelList(LevelType levelType)
	{
        if (levelType == LevelType.Hero)
        {
            return heroLevelList;
        }
        else if (levelType == LevelType.Dice)
        {
            return diceLevelList;
        }
        else if (levelType == LevelType.Pet)
        {
            return petLevelList;
        }
        else if (levelType == LevelType.Item)
        {
            return itemLevelList;
        }
        return null;
	}
	
	/// <summary>
	/// Returns the percent of the first row whose level equals the argument and 0 when no row
	/// matches or the list is still empty. For example, rows (1, 0), (2, 0.1) and (3, 0.2) with
	/// level 3 return 0.2.
	/// </summary>
	public float GetPercentThisLevel(int level , LevelType levelType)
	{
		if (levelType == LevelType.Hero) 
		{
			for (int i = 0; i < heroLevelList.Count; i++)
			{
				if(level == heroLevelList[i].level)
					return heroLevelList[i].percent;
			}
		} 
		else if(levelType == LevelType.Dice)
		{
			for (int i = 0; i < diceLevelList.Count; i++)
			{
				if(level == diceLevelList[i].level)
					return diceLevelList[i].percent;
			}
		}
		else if(levelType == LevelType.Pet)
		{
			for (int i = 0; i < petLevelList.Count; i++)
			{
				if(level == petLevelList[i].level)
					return petLevelList[i].percent;
			}
		}
		else if(levelType == LevelType.Item)
		{
			for (int i = 0; i < itemLevelList.Count; i++)
			{
				if(level == itemLevelList[i].level)
					return itemLevelList[i].percent;
			}
		}
		return 0f;
	}

    /// <summary>
    /// Gathers a number from each craft entry whose rank is not "U". Characters at positions 5 to 8
    /// of the id are parsed as an int, so an id whose four characters there are "0012" adds 12. An
    /// id shorter than nine characters throws from Substring, and non-digits there throw from
    /// int.Parse.
    /// </summary>
    public List<int> GetMaterialList()
    {
        List<int> materialList = new List<int>();

        foreach(DataObject data in craftList)
        {
            if (data.rank != "U")
            {
                int num = int.Parse(data.id.Substring(5 , 4));
                materialList.Add(num);
            }
        }

        return materialList;
    }
	
	#endregion
	
	#region SendData
    /// <summary>
    /// Entry point for posting a player's totals. The network call runs only when the arguments
    /// agree with values already held in PlayerPrefs; win, lose, uniqueSlot, roomProcress and
    /// finishTutorial are not part of that check.
    /// </summary>
    public void SendDataPlayer(int score, int rank, int gold, int gem, int exp, int win, int lose, string uniqueSlot = "", string playerID = "", string roomProcress = "", string finishTutorial = "", string material = "", CallWWWManager.FunctionCallback callback = null)
    {
        // Score, rank, gold, gem and exp must equal the stored ints and material the stored
        // string, all six at once. PlayerPrefs.GetInt returns 0 for a missing key, so an unset key
        // matches only a 0 argument.
        if (score == PlayerPrefs.GetInt("S1") &&
            rank == PlayerPrefs.GetInt("A2") &&
            gold == PlayerPrefs.GetInt("Q3") &&
            gem == PlayerPrefs.GetInt("W4") &&
            exp == PlayerPrefs.GetInt("T6") &&
            material == PlayerPrefs.GetString("R5"))
        {
            UnityEngine.Debug.Log("Send Data Pass");
            // The end-game log entry is written before the post starts, so it is recorded even if
            // the request that follows fails.
            AddPlayerLog.Instance.Ingame_AddLogPlayerResultEndGame(playerID, score, rank, exp, roomProcress, roomProcress);
            // Runs as a coroutine, so this method returns before the server answers; the outcome
            // reaches the caller only through callback.
            StartCoroutine(WaitSendDataPlayer(score, rank, gold, gem, exp, win, lose, uniqueSlot, playerID, roomProcress, finishTutorial, material, callback));
        }
        else
        {
            // On a mismatch nothing is posted and the callback is never invoked, so callers
            // waiting on it get no signal.
            UnityEngine.Debug.Log("Send Data Not Pass");
        }
    }

    #endregion

    #region GetData

    /// <summary>
    /// Posts locationkey and type to GetDescriptionData. The callback ignores the type argument and
    /// reads typeDescription, so callers set that field first.
    /// </summary>
    public IEnumerator GetDescription(string locationKey , string type)
	{
		CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
		dataOption.fieldName.Add("locationkey");
		dataOption.fieldParam.Add(locationKey);
		
		dataOption.fieldName.Add("type");
		dataOption.fieldParam.Add(type);
		
		yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("GetDescriptionData" , Callback_GetDescriptionData , dataOption , true , type));
	}
	
	/// <summary>
	/// Shop rows must come first because the description step merges by ID into entries that
	/// already exist; descriptions for IDs not yet loaded are dropped.
	/// </summary>
	public IEnumerator GetCraftData()
	{
		craftList.Clear();
		yield return StartCoroutine (WaitGetData ("CraftData", Callback_GetCraftData));
		
		// typeDescription must be assigned after WaitGetData finishes and before GetDescription,
		// since the description callback reads it to choose craftList.
		typeDescription = "Craft";
		yield return StartCoroutine(GetDescription(LanguageSystem.Instance.nationTypeSelect , "Craft"));
	}
	
	/// <summary>
	/// Same two-step sequence as GetCraftData for heroes; after it, hero entries carry both the
	/// shop fields and the merged description fields.
	/// </summary>
	public IEnumerator GetHeroData()
	{
		heroList.Clear();
		yield return StartCoroutine (WaitGetData ("HeroData", Callback_GetHeroData));

		typeDescription = "Hero";
		yield return StartCoroutine(GetDescription(LanguageSystem.Instance.nationTypeSelect , "Hero"));
	}
	
	public IEnumerator GetDiceData()
	{
		diceList.Clear();
		yield return StartCoroutine (WaitGetData ("DiceData", Callback_GetDiceData));

		typeDescription = "Dice";
		yield return StartCoroutine(GetDescription(LanguageSystem.Instance.nationTypeSelect , "Dice"));
	}
	
	public IEnumerator GetEggData()
	{
		eggList.Clear();
		yield return StartCoroutine (WaitGetData ("EggData", Callback_GetEggData));

		typeDescription = "Egg";
		yield return StartCoroutine(GetDescription(LanguageSystem.Instance.nationTypeSelect , "Egg"));
	}
	
	public IEnumerator GetPetData()
	{
		petList.Clear();
		yield return StartCoroutine (WaitGetData ("PetData", Callback_GetPetData));

		typeDescription = "Pet";
		yield return StartCoroutine(GetDescription(LanguageSystem.Instance.nationTypeSelect , "Pet"));
	}
	
	public IEnumerator GetItemData()
	{
		itemList.Clear();
		yield return StartCoroutine (WaitGetData ("ItemData", Callback_GetItemData));

		typeDescription = "Item";
		yield return StartCoroutine(GetDescription(LanguageSystem.Instance.nationTypeSelect , "Item"));
	}

	public IEnumerator GetDeckData()
	{
		deckList.Clear();
		yield return StartCoroutine (WaitGetData ("DeckData", Callback_GetDeckData));

		typeDescription = "Deck";
		yield return StartCoroutine(GetDescription(LanguageSystem.Instance.nationTypeSelect , "Deck"));
	}

	public IEnumerator GetCardData()
	{
		cardList.Clear();
		yield return StartCoroutine (WaitGetData ("CardData", Callback_GetCardData));
		
		typeDescription = "Card";
		yield return StartCoroutine(GetDescription(LanguageSystem.Instance.nationTypeSelect , "Card"));
	}
	
	public IEnumerator GetTresureData()
	{
		tresureList.Clear();
		yield return StartCoroutine (WaitGetData ("TresureData", Callback_GetTresureData));
		
		// The shop request uses "TresureData", but the description type and typeDescription use
		// "Treasure", the string the description callback compares against.
		typeDescription = "Treasure";
		yield return StartCoroutine(GetDescription(LanguageSystem.Instance.nationTypeSelect , "Treasure"));
	}

	public IEnumerator GetGoldData()
	{
		goldList.Clear();
		yield return StartCoroutine (WaitGetData ("GoldData", Callback_GetGoldData));
		
		typeDescription = "Gold";
		yield return StartCoroutine(GetDescription(LanguageSystem.Instance.nationTypeSelect , "Gold"));
	}

	public IEnumerator GetGemData()
	{
		gemList.Clear();
		yield return StartCoroutine (WaitGetData ("GemData", Callback_GetGemData));
		
		typeDescription = "Gem";
		yield return StartCoroutine(GetDescription(LanguageSystem.Instance.nationTypeSelect , "Gem"));
	}


	public IEnumerator GetMeatData()
	{
		meatList.Clear();
		yield return StartCoroutine (WaitGetData ("MeatData", Callback_GetMeatData));
		
		typeDescription = "Meat";
		yield return StartCoroutine(GetDescription(LanguageSystem.Instance.nationTypeSelect , "Meat"));
	}

	/// <summary>
	/// Purchases get no description step, so this coroutine leaves typeDescription untouched.
	/// </summary>
	public IEnumerator GetPurchaseData()
	{
		purchaseList.Clear();
		yield return StartCoroutine (WaitGetPurchase (Callback_GetPurchaseData));
	}
	
	/// <summary>
	/// Makes no shop request: the list is cleared here and the description callback creates every
	/// island entry itself, since its Island branch adds entries instead of merging.
	/// </summary>
	public IEnumerator GetIslandData()
	{
		islandList.Clear();
		typeDescription = "Island";
		yield return StartCoroutine(GetDescription(LanguageSystem.Instance.nationTypeSelect , "Island"));
	}
	
	/// <summary>
	/// All four tables are cleared together because one response fills all four; the request sends
	/// no form fields.
	/// </summary>
	public IEnumerator GetLevelList()
	{
		heroLevelList.Clear();
		diceLevelList.Clear();
		itemLevelList.Clear();
		petLevelList.Clear();
		yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("GetLevelList" , Callback_GetLevelList , null , false , string.Empty));
	}
	
	/// <summary>
	/// Identifies the player only by the device UDID, unlike WaitGetData, which also sends the
	/// Facebook id.
	/// </summary>
	public IEnumerator WaitGetPurchase(CallWWWManager.FunctionCallback callback)
	{
		CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
		dataOption.fieldName.Add("userid");
		dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
		
		yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("GetDataPurchase" , callback , dataOption , false , string.Empty));
	}
	
	/// <summary>
	/// fieldName and fieldParam are matched by position, so the four names here and the four values
	/// added below must keep the same order.
	/// </summary>
	public IEnumerator WaitGetData(string typeShop , CallWWWManager.FunctionCallback callback)
	{
		CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
		dataOption.fieldName.Add("userid");
		dataOption.fieldName.Add("facebookid");
		dataOption.fieldName.Add("typeshop");
		dataOption.fieldName.Add("data");
		
		// When Facebook is not logged in, an empty string keeps the facebookid slot filled so the
		// positions still line up.
		if(FB.IsLoggedIn)
		{
			dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
			dataOption.fieldParam.Add(SaveDataOnDevice.GetFacebookID());
		}
		else
		{
			dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
			dataOption.fieldParam.Add(string.Empty);
		}

        UnityEngine.Debug.Log("WaitGetData : " + typeShop);
		
		dataOption.fieldParam.Add(typeShop);
		// The fourth value, for the field named data, is always the literal "yes".
		dataOption.fieldParam.Add("yes");
		yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("GetDataShop" , callback , dataOption , true , typeShop));
	}

	/// <summary>
	/// Starts the reward request and returns at once; the result arrives through callback and
	/// Callback_SendDataPlayer.
	/// </summary>
	public void RewardAds(CallWWWManager.FunctionCallback callback)
	{
        StartCoroutine(WaitRewardAds(callback));
	}


	public IEnumerator WaitRewardAds(CallWWWManager.FunctionCallback callback)
	{
		CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
		dataOption.fieldName.Add("userid");
		dataOption.fieldParam.Add(InfoManager.instance.myPlayer.userID);
        // Delegate combination: when callback is null the result is just Callback_SendDataPlayer;
        // otherwise both run, the caller's first, so the player data refresh follows every reward
        // response.
        callback += Callback_SendDataPlayer;

		yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("AdsReward" , callback , dataOption , false , string.Empty));
	}

    /// <summary>
    /// Builds a twelve-field form; the names below and the values added after them must stay in the
    /// same order, since they are paired by position.
    /// </summary>
    public IEnumerator WaitSendDataPlayer(int score, int rank, int gold, int gem, int exp, int win, int lose , string uniqueSlot , string playerID , string roomProcress , string finishTutorial , string material, CallWWWManager.FunctionCallback callback)
	{
		CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
		dataOption.fieldName.Add("userid");
		dataOption.fieldName.Add("tutorial");
		dataOption.fieldName.Add("score");
		dataOption.fieldName.Add("rank");
		dataOption.fieldName.Add("gold");
		dataOption.fieldName.Add("gem");
		dataOption.fieldName.Add("exp");
        dataOption.fieldName.Add("uniqueslot");
		dataOption.fieldName.Add("roomprocress");
		dataOption.fieldName.Add("win");
		dataOption.fieldName.Add("lose");
		dataOption.fieldName.Add("material");
		
        // SendDataPlayer defaults playerID to an empty string, which falls back here to the device
        // UDID.
        if (playerID == string.Empty)
        {
            dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
        }
        else
        {
            dataOption.fieldParam.Add(playerID);
        }
		dataOption.fieldParam.Add(finishTutorial);
		dataOption.fieldParam.Add(score);
		dataOption.fieldParam.Add(rank);
		dataOption.fieldParam.Add(gold);
		dataOption.fieldParam.Add(gem);
		dataOption.fieldParam.Add(exp);
        dataOption.fieldParam.Add(uniqueSlot);
		dataOption.fieldParam.Add(roomProcress);
		dataOption.fieldParam.Add(win);
		dataOption.fieldParam.Add(lose);
		dataOption.fieldParam.Add(material);
        // The caller's callback runs first, then Callback_SendDataPlayer shows any error and
        // refreshes the player data.
        callback += Callback_SendDataPlayer;
		yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("SendDataPlayer" , callback , dataOption , false , string.Empty));
	}

	#endregion

	#region Callback_GetData

	/// <summary>
	/// Shared by every description request; which list it updates depends only on typeDescription
	/// at the time the response arrives.
	/// </summary>
	private void Callback_GetDescriptionData(Result result)
	{
		// Every callback here handles errors the same way: log the error, show the localized error
		// dialog, and load LoginScene when the dialog is dismissed, leaving the list as it was.
		if(result.error != null)
		{
			Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () => 
			{
				Application.LoadLevel("LoginScene");
			} , true , false);
		}
		else
		{
			// The response is '|'-separated JSON objects, each needing ID, Name, PassiveNote1 to
			// PassiveNote3, ShotNote and UnlockCondition keys; a missing key throws
			// KeyNotFoundException and stops the remaining rows.
			string[] textSplit = result.text.Split('|');

		
			// Maps typeDescription to a catalog list; "Island" and "Purchase" map to nothing here,
			// so only the Island branch below handles those rows, and a purchase type would do
			// nothing.
			List<DataObject> objectList = null;
			if(typeDescription == "Hero"){objectList = heroList;}
			if(typeDescription == "Pet"){objectList = petList;}
			if(typeDescription == "Dice"){objectList = diceList;}
			if(typeDescription == "Deck"){objectList = deckList;}
			if(typeDescription == "Item"){objectList = itemList;}
			if(typeDescription == "Card"){objectList = cardList;}
			if(typeDescription == "Egg"){objectList = eggList;}
			if(typeDescription == "Treasure"){objectList = tresureList;}
			if(typeDescription == "Gold"){objectList = goldList;}
			if(typeDescription == "Gem"){objectList = gemList;}
			if(typeDescription == "Meat"){objectList = meatList;}
			if(typeDescription == "Craft"){objectList = craftList;}

			// Island rows create new entries and do not merge, so calling this without the clear
			// in GetIslandData would append duplicate islands.
			if(typeDescription == "Island")
			{
				for(int i = 0 ; i < textSplit.Length ; i++)
				{
					Dictionary<string,object> descriptionDatas = Json.Deserialize(textSplit[i]) as Dictionary<string,object>;
					DataObject island = new DataObject();
					island.id = descriptionDatas["ID"].ToString();
					island.name = descriptionDatas["Name"].ToString();
					// PassiveNote1 to PassiveNote3 are written to both passiveDetail and
					// passiveNote fields, so the two sets hold the same text.
					island.passiveDetail_1 = descriptionDatas["PassiveNote1"].ToString();
					island.passiveDetail_2 = descriptionDatas["PassiveNote2"].ToString();
					island.passiveDetail_3 = descriptionDatas["PassiveNote3"].ToString();
					island.shotNote = descriptionDatas["ShotNote"].ToString();
					island.passiveNote_1 = descriptionDatas["PassiveNote1"].ToString();
					island.passiveNote_2 = descriptionDatas["PassiveNote2"].ToString();
					island.passiveNote_3 = descriptionDatas["PassiveNote3"].ToString();
					island.unlockNote = descriptionDatas["UnlockCondition"].ToString();
					islandList.Add(island);
				}
			}

			// Merges each description row into every entry with the same ID. Entries with no
			// matching row keep their old text, and when two rows share an ID the later one wins.
			if(objectList != null)
			{
				for(int i = 0 ; i < textSplit.Length ; i++)
				{
					// A row that does not deserialize to a JSON object makes the as-cast give
					// null, and indexing it then throws, which ends the merge for all later rows.
					Dictionary<string,object> descriptionDatas = Json.Deserialize(textSplit[i]) as Dictionary<string,object>;
					for (int j = 0; j < objectList.Count; j++) 
					{
						if(objectList[j].id == descriptionDatas["ID"].ToString())
						{
							objectList[j].passiveDetail_1 = descriptionDatas["PassiveNote1"].ToString();
							objectList[j].passiveDetail_2 = descriptionDatas["PassiveNote2"].ToString();
							objectList[j].passiveDetail_3 = descriptionDatas["PassiveNote3"].ToString();
							objectList[j].name = descriptionDatas["Name"].ToString();
							objectList[j].shotNote = descriptionDatas["ShotNote"].ToString();
							objectList[j].passiveNote_1 = descriptionDatas["PassiveNote1"].ToString();
							objectList[j].passiveNote_2 = descriptionDatas["PassiveNote2"].ToString();
							objectList[j].passiveNote_3 = descriptionDatas["PassiveNote3"].ToString();
							objectList[j].unlockNote = descriptionDatas["UnlockCondition"].ToString();
						}
					}
				}

				if(typeDescription == "Hero"){heroList = objectList;}
				if(typeDescription == "Pet"){petList = objectList;}
				if(typeDescription == "Dice"){diceList = objectList;}
				if(typeDescription == "Deck"){deckList = objectList;}
				if(typeDescription == "Item"){itemList = objectList;}
				if(typeDescription == "Card"){cardList = objectList;}
				if(typeDescription == "Egg"){eggList = objectList;}
				if(typeDescription == "Treasure"){tresureList = objectList;}
				if(typeDescription == "Gold"){goldList = objectList;}
				if(typeDescription == "Gem"){gemList = objectList;}
				if(typeDescription == "Meat"){meatList = objectList;}
				// For crafts, each entry also gets a tile in the shop's cubic collection grid. The
				// tiles are added only when UIShop.instance exists, and tiles from an earlier load
				// are not removed here.
				if(typeDescription == "Craft")
				{
					craftList = objectList;
					for (int i = 0; i < craftList.Count; i++) 
					{
						if(UIShop.instance != null)
						{
							GameObject item = (GameObject)Instantiate(UIShop.instance.itemCubicCollectPref, UIShop.instance.gridWindowCubicCollect);
							// Resets the tile's local scale to 1 after parenting, so the grid's
							// scale does not shrink or stretch the tile.
							item.transform.localScale = new Vector3(1, 1, 1);
							ItemObject itemObject = item.GetComponent<ItemObject>();
							itemObject.itemID = craftList[i].id;
							itemObject.SetRankColorItem(craftList[i].rank);
							// The sprite comes from the asset bundle under the entry's uiid, so
							// the bundle must already be loaded when the craft descriptions
							// arrive.
							itemObject.imgItem.sprite = LoadingAssetBundle.Instance.LoadSpriteABs(craftList[i].uiid);
							itemObject.craftCubic = ItemObject.CraftCubic.Select;
							// name is filled by the merge just above, so the tile shows the
							// description's Name and not a field from the shop row.
							itemObject.nameText.text = craftList[i].name;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Purchase rows are separated by '/' instead of '|', and each row is split on '!' into the
	/// JSON object and a purchased flag.
	/// </summary>
	private void Callback_GetPurchaseData(Result result)
	{
		if(result.error != null)
		{
			UnityEngine.Debug.Log("[Puchase Promotion Error]:" + result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () => 
			{
				Application.LoadLevel("LoginScene");
			} , true , false);
		}
		else
		{
			Debug.Log(result.text);

			string[] textSplit = result.text.Split('/');
			for(int j = 0 ; j < textSplit.Length ; j++)
			{
				string[] subSplit = textSplit[j].Split('!');
				Dictionary<string,object> getDatas = Json.Deserialize(subSplit[0]) as Dictionary<string,object>; 
				DataObject dataObject = new DataObject();
				dataObject.id = getDatas["PurchaseID"].ToString();
				dataObject.uiid = getDatas["ProductUI"].ToString();
				dataObject.priceFull = getDatas["PriceTextFull"].ToString();
				dataObject.priceDiscount = getDatas["PriceTextDiscount"].ToString();
				dataObject.type = getDatas["Type"].ToString();
				dataObject.rewardFormat = getDatas["RewardID"].ToString();
				dataObject.valueNormalFormat = getDatas["ValueNormal"].ToString();
				dataObject.valueSpecialFormat = getDatas["ValueSpecial"].ToString();
				dataObject.keyStoreIOS = getDatas["KeyIOS"].ToString();
				dataObject.keyStoreAndroid = getDatas["KeyAndroid"].ToString();
				// bool.Parse accepts "true" or "false" in any letter case; a row with no '!' has
				// no second part, and reading subSplit[1] then throws IndexOutOfRangeException.
				dataObject.isPurchased = bool.Parse(subSplit[1]);
				purchaseList.Add(dataObject);

			}
		}
	}
	
	/// <summary>
	/// Craft rows come as '|'-separated records whose first '/'-separated part is JSON; the
	/// remaining parts are ignored.
	/// </summary>
	private void Callback_GetCraftData(Result result)
	{
		if(result.error != null)
		{
			Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () => 
			{
				Application.LoadLevel("LoginScene");
			} , true , false);
		}
		else
		{
            UnityEngine.Debug.Log("Callback_GetCraftData : " + result.text);

			string[] textSplit = result.text.Split('|');
			for(int j = 0 ; j < textSplit.Length ; j++)
			{
				string[] subSplit = textSplit[j].Split('/');
				Dictionary<string,object> getDatas = Json.Deserialize(subSplit[0]) as Dictionary<string,object>; 

                UnityEngine.Debug.Log("CraftID : " + getDatas["CraftID"].ToString());
				DataObject dataObject = new DataObject();
				dataObject.id = getDatas["CraftID"].ToString();
				dataObject.uiid = getDatas["CraftUIID"].ToString();
				dataObject.rank = getDatas["Rank"].ToString();
				// Price and SellPrice must be integer text; int.Parse throws on decimals or empty
				// values and stops the rest of the rows.
				dataObject.priceCubic = int.Parse(getDatas["Price"].ToString());
				dataObject.sellPriceCubic = int.Parse(getDatas["SellPrice"].ToString());
				craftList.Add(dataObject);
			}
		}
	}
	
	/// <summary>
	/// Hero records need at least five '/'-separated parts, because part 4 holds the level; a
	/// record with fewer parts throws IndexOutOfRangeException.
	/// </summary>
	private void Callback_GetHeroData(Result result)
	{
		if(result.error != null)
		{
			Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () => 
			{
				Application.LoadLevel("LoginScene");
			} , true , false);
		}
		else
		{
            UnityEngine.Debug.Log("Callback_GetHeroData :" + result.text);

			string[] textSplit = result.text.Split('|');
			for(int j = 0 ; j < textSplit.Length ; j++)
			{
				string[] subSplit = textSplit[j].Split('/');
				Dictionary<string,object> getDatas = Json.Deserialize(subSplit[0]) as Dictionary<string,object>; 

				DataObject dataObject = new DataObject();
				dataObject.id = getDatas["HeroID"].ToString();
				dataObject.rank = getDatas["Rank"].ToString();
				dataObject.skill_1 = getDatas["Skill_1"].ToString();
				dataObject.skill_2 = getDatas["Skill_2"].ToString();
				dataObject.skill_3 = getDatas["Skill_3"].ToString();
				// float.Parse uses the device's current culture, so the decimal separator in the
				// server's text must match it.
				dataObject.statGold = float.Parse(getDatas["StatGold"].ToString());
				dataObject.statScore = float.Parse(getDatas["StatScore"].ToString());
				dataObject.statExp = float.Parse(getDatas["StatExp"].ToString());
				dataObject.statControl = float.Parse(getDatas["StatControl"].ToString());
				dataObject.statLuck = float.Parse(getDatas["StatLuck"].ToString());
				dataObject.uiid = getDatas["HeroUIID"].ToString();
				dataObject.nameEN = getDatas["HeroNameEN"].ToString();
				dataObject.nameTH = getDatas["HeroNameTH"].ToString();
				dataObject.goldPrice = getDatas["GoldPrice"].ToString();
				dataObject.gemPrice = getDatas["GemPrice"].ToString();
				dataObject.codeUnlock = getDatas["CodeUnLock"].ToString();
				dataObject.shotNoteTH = getDatas["ShotNoteTH"].ToString();
				dataObject.shotNoteEN = getDatas["ShotNoteEN"].ToString();
				dataObject.passiveNoteTH_1 = getDatas["PassiveNoteTH_1"].ToString();
				dataObject.passiveNoteTH_2 = getDatas["PassiveNoteTH_2"].ToString();
				dataObject.passiveNoteTH_3 = getDatas["PassiveNoteTH_3"].ToString();
				dataObject.passiveNoteEN_1 = getDatas["PassiveNoteEN_1"].ToString();
				dataObject.passiveNoteEN_2 = getDatas["PassiveNoteEN_2"].ToString();
				dataObject.passiveNoteEN_3 = getDatas["PassiveNoteEN_3"].ToString();
				dataObject.unlockNoteTH = getDatas["UnlockNoteTH"].ToString();
				dataObject.unlockNoteEN = getDatas["UnlockNoteEN"].ToString();
				// An empty fifth part leaves level at the default value of DataObject, which
				// GetHeroWithStatus copies to its result unchanged.
				if(subSplit[4] != string.Empty)
				{
					dataObject.level = int.Parse(subSplit[4]);
				}
				heroList.Add(dataObject);
			}
		}
	}
	
	/// <summary>
	/// Dice rows carry a single Skill, stored in skill_1, and an in-game UI id that only dice have.
	/// </summary>
	private void Callback_GetDiceData(Result result)
	{
		if(result.error != null)
		{
			Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () => 
			{
				Application.LoadLevel("LoginScene");
			} , true , false);
		}
		else
		{
			string[] textSplit = result.text.Split('|');
			for(int j = 0 ; j < textSplit.Length ; j++)
			{
				string[] subSplit = textSplit[j].Split('/');
				Dictionary<string,object> getDatas = Json.Deserialize(subSplit[0]) as Dictionary<string,object>; 
				
				DataObject dataObject = new DataObject();
				dataObject.id = getDatas["DiceID"].ToString();
				dataObject.rank = getDatas["Rank"].ToString();
				dataObject.skill_1 = getDatas["Skill"].ToString();
				dataObject.statGold = float.Parse(getDatas["StatGold"].ToString());
				dataObject.statScore = float.Parse(getDatas["StatScore"].ToString());
				dataObject.statExp = float.Parse(getDatas["StatExp"].ToString());
				dataObject.statControl = float.Parse(getDatas["StatControl"].ToString());
				dataObject.statLuck = float.Parse(getDatas["StatLuck"].ToString());
				dataObject.uiid = getDatas["DiceUIID"].ToString();
				dataObject.uiin = getDatas["DiceUIInGame"].ToString();
				dataObject.nameEN = getDatas["DiceNameEN"].ToString();
				dataObject.nameTH = getDatas["DiceNameTH"].ToString();
				dataObject.goldPrice = getDatas["GoldPrice"].ToString();
				dataObject.gemPrice = getDatas["GemPrice"].ToString();
				dataObject.codeUnlock = getDatas["CodeUnLock"].ToString();
				dataObject.shotNoteTH = getDatas["ShotNoteTH"].ToString();
				dataObject.shotNoteEN = getDatas["ShotNoteEN"].ToString();
				dataObject.passiveNoteEN_1 = getDatas["PassiveNoteEN_1"].ToString();
				dataObject.passiveNoteEN_2 = getDatas["PassiveNoteEN_2"].ToString();
				dataObject.passiveNoteEN_3 = getDatas["PassiveNoteEN_3"].ToString();
				
				dataObject.passiveNoteTH_1 = getDatas["PassiveNoteTH_1"].ToString();
				dataObject.passiveNoteTH_2 = getDatas["PassiveNoteTH_2"].ToString();
				dataObject.passiveNoteTH_3 = getDatas["PassiveNoteTH_3"].ToString();
				
				dataObject.unlockNoteEN = getDatas["UnlockNoteEN"].ToString();
				dataObject.unlockNoteTH = getDatas["UnlockNoteTH"].ToString();
				diceList.Add(dataObject);
			}
		}
	}
	
	private void Callback_GetPetData(Result result)
	{
		if(result.error != null)
		{
			Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () => 
			{
				Application.LoadLevel("LoginScene");
			} , true , false);
		}
		else
		{
			string[] textSplit = result.text.Split('|');
			for(int j = 0 ; j < textSplit.Length ; j++)
			{
				string[] subSplit = textSplit[j].Split('/');
				Dictionary<string,object> getDatas = Json.Deserialize(subSplit[0]) as Dictionary<string,object>; 
				
				DataObject dataObject = new DataObject();
				dataObject.id = getDatas["PetID"].ToString();
				dataObject.rank = getDatas["Rank"].ToString();
				dataObject.skill_1 = getDatas["Skill"].ToString();
				dataObject.statGold = float.Parse(getDatas["StatGold"].ToString());
				dataObject.statScore = float.Parse(getDatas["StatScore"].ToString());
				dataObject.statExp = float.Parse(getDatas["StatExp"].ToString());
				dataObject.statControl = float.Parse(getDatas["StatControl"].ToString());
				dataObject.statLuck = float.Parse(getDatas["StatLuck"].ToString());
				dataObject.uiid = getDatas["PetUIID"].ToString();
				dataObject.nameEN = getDatas["PetNameEN"].ToString();
				dataObject.nameTH = getDatas["PetNameTH"].ToString();
				dataObject.goldPrice = getDatas["GoldPrice"].ToString();
				dataObject.gemPrice = getDatas["GemPrice"].ToString();
				dataObject.codeUnlock = getDatas["CodeUnLock"].ToString();
				dataObject.passiveNoteEN_1 = getDatas["PassiveNoteEN_1"].ToString();
				dataObject.passiveNoteEN_2 = getDatas["PassiveNoteEN_2"].ToString();
				dataObject.passiveNoteEN_3 = getDatas["PassiveNoteEN_3"].ToString();
				
				dataObject.passiveNoteTH_1 = getDatas["PassiveNoteTH_1"].ToString();
				dataObject.passiveNoteTH_2 = getDatas["PassiveNoteTH_2"].ToString();
				dataObject.passiveNoteTH_3 = getDatas["PassiveNoteTH_3"].ToString();
				
				dataObject.unlockNoteTH = getDatas["UnlockNoteTH"].ToString();
				dataObject.unlockNoteEN = getDatas["UnlockNoteEN"].ToString();
				petList.Add(dataObject);
			}
		}
	}
	
	/// <summary>
	/// Item rows require the stat keys, while resource ids, resource amounts and PriceCraft are
	/// read only when present, so an item without crafting data keeps default values for them.
	/// </summary>
	private void Callback_GetItemData(Result result)
	{
		if(result.error != null)
		{
			Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () => 
			{
				Application.LoadLevel("LoginScene");
			} , true , false);
		}
		else
		{
			string[] textSplit = result.text.Split('|');
			for(int j = 0 ; j < textSplit.Length ; j++)
			{
				string[] subSplit = textSplit[j].Split('/');
				Dictionary<string,object> getDatas = Json.Deserialize(subSplit[0]) as Dictionary<string,object>; 
				
				DataObject dataObject = new DataObject();
				dataObject.id = getDatas["ItemID"].ToString();
				dataObject.uiid = getDatas["ItemUIID"].ToString();
				dataObject.rank = getDatas["Rank"].ToString();
				dataObject.skill_1 = getDatas["Skill"].ToString();
				dataObject.statGold = float.Parse(getDatas["StatGold"].ToString());
				dataObject.statScore = float.Parse(getDatas["StatScore"].ToString());
				dataObject.statExp = float.Parse(getDatas["StatExp"].ToString());
				dataObject.statControl = float.Parse(getDatas["StatControl"].ToString());
				dataObject.statLuck = float.Parse(getDatas["StatLuck"].ToString());

				// ContainsKey guards each optional key, so a missing key is skipped instead of
				// throwing, unlike the required keys above.
				if(getDatas.ContainsKey("ResourceID1"))
					dataObject.resourceID1 = getDatas["ResourceID1"].ToString();

				if(getDatas.ContainsKey("ResourceID2"))
					dataObject.resourceID2 = getDatas["ResourceID2"].ToString();

				if(getDatas.ContainsKey("ResourceID3"))
					dataObject.resourceID3 = getDatas["ResourceID3"].ToString();

				if(getDatas.ContainsKey("ResourceID4"))
					dataObject.resourceID4 = getDatas["ResourceID4"].ToString();

				if(getDatas.ContainsKey("ResourceAmount1"))
					dataObject.resourceAmount1 = int.Parse(getDatas["ResourceAmount1"].ToString());

				if(getDatas.ContainsKey("ResourceAmount2"))
					dataObject.resourceAmount2 = int.Parse(getDatas["ResourceAmount2"].ToString());

				if(getDatas.ContainsKey("ResourceAmount3"))
					dataObject.resourceAmount3 = int.Parse(getDatas["ResourceAmount3"].ToString());

				if(getDatas.ContainsKey("ResourceAmount4"))
					dataObject.resourceAmount4 = int.Parse(getDatas["ResourceAmount4"].ToString());

				if(getDatas.ContainsKey("PriceCraft"))
					dataObject.priceCraft = int.Parse(getDatas["PriceCraft"].ToString());

				itemList.Add(dataObject);
			}
		}
	}
	
	/// <summary>
	/// Deck rows carry only price data; names and notes arrive later through the description merge
	/// for type "Deck".
	/// </summary>
	private void Callback_GetDeckData(Result result)
	{
		if(result.error != null)
		{
			Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () => 
			{
				Application.LoadLevel("LoginScene");
			} , true , false);
		}
		else
		{
			string[] textSplit = result.text.Split('|');
			for(int j = 0 ; j < textSplit.Length ; j++)
			{
				string[] subSplit = textSplit[j].Split('/');
				Dictionary<string,object> getDatas = Json.Deserialize(subSplit[0]) as Dictionary<string,object>; 
				
				DataObject dataObject = new DataObject();
				dataObject.id = getDatas["DeckID"].ToString();
				dataObject.uiid = getDatas["DeckUIID"].ToString();
				dataObject.goldPrice = getDatas["GoldPrice"].ToString();
				dataObject.gemPrice = getDatas["GemPrice"].ToString();
				dataObject.typePrice = getDatas["TypePrice"].ToString();
				deckList.Add(dataObject);
			}
		}
	}
	
	/// <summary>
	/// Gold packs are priced in gems: PriceGem fills gemPrice, and ValueNormal and ValueSpecial
	/// must be integer text.
	/// </summary>
	private void Callback_GetGoldData(Result result)
	{
		if(result.error != null)
		{
			Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () => 
			{
				Application.LoadLevel("LoginScene");
			} , true , false);
		}
		else
		{
			string[] textSplit = result.text.Split('|');
			for(int j = 0 ; j < textSplit.Length ; j++)
			{
				string[] subSplit = textSplit[j].Split('/');
				Dictionary<string,object> getDatas = Json.Deserialize(subSplit[0]) as Dictionary<string,object>; 
				
				DataObject dataObject = new DataObject();
				dataObject.id = getDatas["GoldID"].ToString();
				dataObject.uiid = getDatas["GoldUIID"].ToString();
				dataObject.gemPrice = getDatas["PriceGem"].ToString();
				dataObject.valueNormal = int.Parse(getDatas["ValueNormal"].ToString());
				dataObject.valueSpecial = int.Parse(getDatas["ValueSpecial"].ToString());
				goldList.Add(dataObject);
			}
		}
	}
	
	/// <summary>
	/// Gem rows hold the store keys for both platforms and the price as text, along with three
	/// integer amounts, including ValueSpecialOneTime, which only gems have.
	/// </summary>
	private void Callback_GetGemData(Result result)
	{
		if(result.error != null)
		{
			Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () => 
			{
				Application.LoadLevel("LoginScene");
			} , true , false);
		}
		else
		{
			string[] textSplit = result.text.Split('|');
			for(int j = 0 ; j < textSplit.Length ; j++)
			{
				string[] subSplit = textSplit[j].Split('/');
				Dictionary<string,object> getDatas = Json.Deserialize(subSplit[0]) as Dictionary<string,object>; 
				
				DataObject dataObject = new DataObject();
				dataObject.id = getDatas["GemID"].ToString();
				dataObject.uiid = getDatas["GemUIID"].ToString();
				dataObject.keyStoreIOS = getDatas["KeyIOS"].ToString();
				dataObject.keyStoreAndroid = getDatas["KeyAndroid"].ToString();
				dataObject.realPrice = getDatas["Price"].ToString();
				dataObject.valueNormal = int.Parse(getDatas["ValueNormal"].ToString());
				dataObject.valueSpecial = int.Parse(getDatas["ValueSpecial"].ToString());
				dataObject.valueSpecialOneTime = int.Parse(getDatas["ValueSpecialOneTime"].ToString());
				gemList.Add(dataObject);
			}
		}
	}

	/// <summary>
	/// Meat rows share the gold row layout: a gem price plus normal and special integer amounts.
	/// </summary>
	private void Callback_GetMeatData(Result result)
	{
		if(result.error != null)
		{
			Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () => 
			{
				Application.LoadLevel("LoginScene");
			} , true , false);
		}
		else
		{
			string[] textSplit = result.text.Split('|');
			for(int j = 0 ; j < textSplit.Length ; j++)
			{
				string[] subSplit = textSplit[j].Split('/');
				Dictionary<string,object> getDatas = Json.Deserialize(subSplit[0]) as Dictionary<string,object>; 
				
				DataObject dataObject = new DataObject();
				dataObject.id = getDatas["MeatID"].ToString();
				dataObject.uiid = getDatas["MeatUIID"].ToString();
				dataObject.gemPrice = getDatas["PriceGem"].ToString();
				dataObject.valueNormal = int.Parse(getDatas["ValueNormal"].ToString());
				dataObject.valueSpecial = int.Parse(getDatas["ValueSpecial"].ToString());
				meatList.Add(dataObject);
			}
		}
	}

	/// <summary>
	/// Egg rows carry gold price, gem price and typePrice, all kept as text.
	/// </summary>
	private void Callback_GetEggData(Result result)
	{
		if(result.error != null)
		{
			Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () => 
			{
				Application.LoadLevel("LoginScene");
			} , true , false);
		}
		else
		{
			string[] textSplit = result.text.Split('|');
			for(int j = 0 ; j < textSplit.Length ; j++)
			{
				string[] subSplit = textSplit[j].Split('/');
				Dictionary<string,object> getDatas = Json.Deserialize(subSplit[0]) as Dictionary<string,object>; 
				
				DataObject dataObject = new DataObject();
				dataObject.id = getDatas["EggID"].ToString();
				dataObject.uiid = getDatas["EggUIID"].ToString();
				dataObject.goldPrice = getDatas["GoldPrice"].ToString();
				dataObject.gemPrice = getDatas["GemPrice"].ToString();
				dataObject.typePrice = getDatas["TypePrice"].ToString();
				eggList.Add(dataObject);
			}
		}
	}
	
	/// <summary>
	/// Card rows store SkillID in skill_1 and carry no UI id or prices.
	/// </summary>
	private void Callback_GetCardData(Result result)
	{
		if(result.error != null)
		{
			Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () => 
			{
				Application.LoadLevel("LoginScene");
			} , true , false);
		}
		else
		{
			string[] textSplit = result.text.Split('|');
			for(int j = 0 ; j < textSplit.Length ; j++)
			{
				string[] subSplit = textSplit[j].Split('/');
				Dictionary<string,object> getDatas = Json.Deserialize(subSplit[0]) as Dictionary<string,object>; 
				
				DataObject dataObject = new DataObject();
				dataObject.id = getDatas["CardID"].ToString();
				dataObject.rank = getDatas["Rank"].ToString();
				dataObject.skill_1 = getDatas["SkillID"].ToString();
				cardList.Add(dataObject);
			}
		}
	}
	
	/// <summary>
	/// The server keys use the Tresure spelling, while the matching descriptions come in under the
	/// type name "Treasure".
	/// </summary>
	private void Callback_GetTresureData(Result result)
	{
		if(result.error != null)
		{
			Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () => 
			{
				Application.LoadLevel("LoginScene");
			} , true , false);
		}
		else
		{
			string[] textSplit = result.text.Split('|');
            UnityEngine.Debug.Log("Callback_GetTresureData : " + result.text);

			for(int j = 0 ; j < textSplit.Length ; j++)
			{
				string[] subSplit = textSplit[j].Split('/');
				Dictionary<string,object> getDatas = Json.Deserialize(subSplit[0]) as Dictionary<string,object>; 
				
				DataObject dataObject = new DataObject();
				dataObject.id = getDatas["TresureID"].ToString();
				dataObject.uiid = getDatas["TresureUIID"].ToString();
				dataObject.rank = getDatas["Rank"].ToString();
				dataObject.goldPrice = getDatas["GoldPrice"].ToString();
				dataObject.gemPrice = getDatas["GemPrice"].ToString();
				dataObject.typePrice = getDatas["TypePrice"].ToString();
				tresureList.Add(dataObject);
			}
		}
	}
	
	/// <summary>
	/// The response holds four '!'-separated sections in the fixed order hero, dice, pet, item; a
	/// response with fewer than four sections throws IndexOutOfRangeException before any table is
	/// filled.
	/// </summary>
	public void Callback_GetLevelList(Result result)
	{
		if(result.error != null)
		{
			Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () => 
			{
				Application.LoadLevel("LoginScene");
			} , true , false);
		}
		else
		{
			// Within a section, rows are '|'-separated JSON objects with integer Level and float
			// Percent. Rows are appended in server order, and GetPercentThisLevel uses the first
			// row for a repeated level.
			string[] textSplit = result.text.Split('!');
			string[] textHero = textSplit[0].Split('|');
			string[] textDice = textSplit[1].Split('|');
			string[] textPet = textSplit[2].Split('|');
			string[] textItem = textSplit[3].Split('|');
			
			for(int i = 0 ; i < textHero.Length ; i++)
			{
				Dictionary<string,object> getDatas = Json.Deserialize(textHero[i]) as Dictionary<string,object>;
				Level level = new Level();
				level.level = int.Parse(getDatas["Level"].ToString());
				level.percent = float.Parse(getDatas["Percent"].ToString());
				
				heroLevelList.Add(level);
			}
			
			for(int i = 0 ; i < textDice.Length ; i++)
			{
				Dictionary<string,object> getDatas = Json.Deserialize(textDice[i]) as Dictionary<string,object>;
				Level level = new Level();
				level.level = int.Parse(getDatas["Level"].ToString());
				level.percent = float.Parse(getDatas["Percent"].ToString());
				
				diceLevelList.Add(level);
			}
			
			for(int i = 0 ; i < textPet.Length ; i++)
			{
				Dictionary<string,object> getDatas = Json.Deserialize(textPet[i]) as Dictionary<string,object>;
				Level level = new Level();
				level.level = int.Parse(getDatas["Level"].ToString());
				level.percent = float.Parse(getDatas["Percent"].ToString());
				
				petLevelList.Add(level);
			}
			
			for(int i = 0 ; i < textItem.Length ; i++)
			{
				Dictionary<string,object> getDatas = Json.Deserialize(textItem[i]) as Dictionary<string,object>;
				Level level = new Level();
				level.level = int.Parse(getDatas["Level"].ToString());
				level.percent = float.Parse(getDatas["Percent"].ToString());
				
				itemLevelList.Add(level);
			}
		}
	}

	/// <summary>
	/// Also called after reward and player-data posts. The refresh below is not in an else branch,
	/// so it runs after an error as well as after success, whenever InfoManager exists.
	/// </summary>
	public void Callback_SendDataPlayer(Result result)
	{
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () =>
            {
                Application.LoadLevel("LoginScene");
            }, true, false);
        }
        if (InfoManager.instance != null)
        {
            InfoManager.instance.RefreshDataPlayer(true);
        }
	}


    #endregion

    /// <summary>
    /// Queues the report first and starts the drain only when none is running; a report added while
    /// a drain is waiting on the server is picked up by that same drain's loop.
    /// </summary>
    public void AddQuestToQueue(string condition , int amount)
    {
		QueueQuest queue = new QueueQuest();
		queue.condition = condition;
		queue.amount = amount;
		
		queueQuestList.Add(queue);
		
        if (!isUpdating)
        {
            StartCoroutine(WaitQuestUpdating());
        }
	}
	
	/// <summary>
	/// Posts queued reports one at a time, waiting for each response before starting the next,
	/// until the queue is empty, and then clears isUpdating.
	/// </summary>
	IEnumerator WaitQuestUpdating()
	{
		isUpdating = true;
		
		while(queueQuestList.Count > 0)
		{
			CallWWWManager.DataOption dataOption = new CallWWWManager.DataOption();
			dataOption.fieldName.Add("userid");
			dataOption.fieldName.Add("conditionquest");
			dataOption.fieldName.Add("amountTime");
			
			dataOption.fieldParam.Add(SaveDataOnDevice.GetUDID());
			dataOption.fieldParam.Add(queueQuestList[0].condition);
			dataOption.fieldParam.Add(queueQuestList[0].amount);
			
			// The head is removed before the request is sent, so a failed request is not retried,
			// and Callback_UpdatingQuest sees a Count of 0 once the last queued report is in
			// flight.
			queueQuestList.RemoveRange(0 , 1);
			yield return StartCoroutine(CallWWWManager.Instance.WaitCallWWW("UpdatingQuest", Callback_UpdatingQuest, dataOption, false, string.Empty));
		}
		
		// If the object is destroyed or the coroutine stopped mid-drain, this line never runs and
		// isUpdating stays true, so later AddQuestToQueue calls only queue reports.
		isUpdating = false;
	}
	
	/// <summary>
	/// Static because it reads only the static queue and the static questUpdateUI.
	/// </summary>
	private static void Callback_UpdatingQuest(Result result)
	{
		if(result.error != null)
		{
			Debug.Log(result.error);
			MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), () => 
			{
				Application.LoadLevel("LoginScene");
			} , true , false);
		}
		else
		{
            UnityEngine.Debug.Log("Updating Quest : " + result.text + result.text.Length);
            // Ignores empty responses and the literal "Nothing return form www" text, which is
            // treated as carrying no quest data.
            if (result.text != "Nothing return form www" && !string.IsNullOrEmpty(result.text))
            {
                // The UI is refreshed only when no reports are waiting, so with several queued
                // reports only the response to the last one updates the quest display.
                if (queueQuestList.Count == 0)
                {
                    questUpdateUI.UpdateUIQuest(result.text);
                }
            }
		}
	}
}
