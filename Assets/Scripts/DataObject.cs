/*
 * Holds one record's data with no behaviour: ids, rank, type and level, three skill ids, five
 * stats, names, notes, prices, crafting resources and store values. Its fields are only filled and
 * read elsewhere. Several price fields are strings, while the cubic and craft costs are ints, so
 * the two kinds are read differently.
 */
using UnityEngine;
using System.Collections;

public class DataObject {

	public string id;
	public string uiid;
	public string uiin;
	public string rank;
	public string type;
	public int level;

	public string skill_1;
	public string skill_2;
	public string skill_3;

	public float statGold;
	public float statScore;
	public float statExp;
	public float statControl;
	public float statLuck;

	public string name;
	public string nameEN;
	public string nameTH;
	public string goldPrice;
	public string gemPrice;
	public string typePrice;
	public string realPrice;
	public string codeUnlock;

	/// <summary>
	/// Each note comes as an EN and a TH field; the unsuffixed fields below are a third field of
	/// the same kind, with no language suffix.
	/// </summary>
	public string shotNoteEN;
	public string shotNoteTH;
	public string passiveNoteEN_1;
	public string passiveNoteEN_2;
	public string passiveNoteEN_3;
	public string passiveNoteTH_1;
	public string passiveNoteTH_2;
	public string passiveNoteTH_3;
	public string unlockNoteEN;
	public string unlockNoteTH;
	public string shotNote;
	public string passiveNote_1;
	public string passiveNote_2;
	public string passiveNote_3;
	public string unlockNote;
	public string passiveDetail_1;
	public string passiveDetail_2;
	public string passiveDetail_3;

	public int priceCubic;
	public int sellPriceCubic;
	public int priceCraft;
	/// <summary>
	/// The four resource ids pair with the four amounts by number, e.g. resourceID2 with
	/// resourceAmount2.
	/// </summary>
	public string resourceID1;
	public string resourceID2;
	public string resourceID3;
	public string resourceID4;
	public int resourceAmount1;
	public int resourceAmount2;
	public int resourceAmount3;
	public int resourceAmount4;

	public int valueNormal;
	public int valueSpecial;
	public int valueSpecialOneTime;
	/// <summary>
	/// One store key for each platform, iOS and Android.
	/// </summary>
	public string keyStoreIOS;
	public string keyStoreAndroid;

	public string priceFull;
	public string priceDiscount;
	public string rewardFormat;
	public string valueNormalFormat;
	public string valueSpecialFormat;
	public bool isPurchased;
}
