/*
 * Keeps one list of player event lines that lasts across scene loads. Each public method formats
 * its values into a detail text and passes it to AddLog with an event type. AddLog joins userID,
 * type and detail with spaces, stores the line and prints it with a [PlayerLog] prefix.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddPlayerLog : MonoBehaviour {

	public static AddPlayerLog Instance;

	/// <summary>
	/// Grows with every logged event; nothing in this class removes a line.
	/// </summary>
	public List<string> logList = new List<string>();

	void Awake()
	{
		// The first instance becomes Instance and survives scene loads; any later copy, such as
		// one in a reloaded scene, destroys itself, so every caller reaches the same list.
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (this != Instance)
		{
			Destroy(gameObject);
		}
	}

	public void AddLogBuyItem_Gold(string userID, string itemID, int amount, int price)
	{
		AddLog(userID, "BuyGold", itemID + " x" + amount + " price " + price);
	}

	public void AddLogBuyItem_Gem(string userID, string itemID, int amount, int price)
	{
		AddLog(userID, "BuyGem", itemID + " x" + amount + " price " + price);
	}

	public void AddLogUpgrade(string userID, string itemID, int amount, int level, int price)
	{
		AddLog(userID, "Upgrade", itemID + " x" + amount + " level " + level + " price " + price);
	}

	public void AddLogUpgradeStatus(string userID, string itemID, int amount, int level, bool isSuccess)
	{
		// For example, AddLogUpgradeStatus("u1", "A", 1, 3, false) stores "u1 UpgradeStatus A x1
		// level 3 fail".
		AddLog(userID, "UpgradeStatus", itemID + " x" + amount + " level " + level + (isSuccess ? " success" : " fail"));
	}

	public void AddLogRecieve(string userID, string itemID, int amount)
	{
		AddLog(userID, "Recieve", itemID + " x" + amount);
	}

	public void AddLogRecieveToMail(string userID, string itemID, int amount)
	{
		AddLog(userID, "RecieveToMail", itemID + " x" + amount);
	}

	public void AddLogRecieveIsland(string userID, string itemID, int amount)
	{
		AddLog(userID, "RecieveIsland", itemID + " x" + amount);
	}

	public void AddLogPlayerSelectItem(string userID, string itemID)
	{
		AddLog(userID, "SelectItem", itemID);
	}

	public void Ingame_AddLogPlayerResultEndGame(string userID, int score, int rank, int exp, string roomName, string roomProcess)
	{
		AddLog(userID, "ResultEndGame", "score " + score + " rank " + rank + " exp " + exp + " room " + roomName + " " + roomProcess);
	}

	void AddLog(string userID, string type, string detail)
	{
		// Each part is joined with a single space, so a userID or detail that holds spaces can't
		// be split back apart by spaces alone.
		string log = userID + " " + type + " " + detail;
		logList.Add(log);
		Debug.Log("[PlayerLog] " + log);
	}
}
