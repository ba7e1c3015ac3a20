/*
 * Keeps the statistics of one game: counters in a PlayerLog for each player, the field each hero
 * stood on at its turn start, every dice score rolled and a text line for each turn.
 * InitialGameLog is a coroutine that waits until the game has players and then resets all lists.
 * Around each turn, game code calls NewTurnLog, any number of Log methods, then EndTurnLog. The
 * getters read the counters back, and PrintLog dumps them and the turn lines to the console.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameLog : MonoBehaviour {
	public static InGameLog log;

	/// <summary>
	/// Indexed by player index, and kept the same length as historyStepList.
	/// </summary>
	private List<PlayerLog>			playerLogList = new List<PlayerLog>();
	private List<int>				historyStepList = new List<int>();		//	field each player's hero stood on when its last turn began
	private List<int>				rollList = new List<int>();
	private List<string>			turnLogList = new List<string>();
	private string					nowTurnString = string.Empty;

	void Awake () {
		log = this;
	}

	public IEnumerator InitialGameLog(){
		while(GameMainScrip.myInstant.thisGame.playerList.Count == 0){
			yield return null;
		}
		MainGameClass nowGame = GameMainScrip.myInstant.thisGame;
		playerLogList.Clear();
		historyStepList.Clear();
		rollList.Clear();
		turnLogList.Clear();
		for(int i=0;i<nowGame.playerList.Count;i++){
			playerLogList.Add(new PlayerLog());
			// A player with no characters starts from field 0.
			historyStepList.Add(nowGame.playerList[i].characterList.Count > 0 ? nowGame.playerList[i].characterList[0].onField : 0);
		}
	}

	/// <summary>
	/// A negative index means the player whose turn it is. An index past the end grows both lists
	/// with fresh entries (history step 0), so any index of 0 or more can be used.
	/// </summary>
	PlayerLog GetLog(int playerIndex){
		if(playerIndex < 0){
			playerIndex = GameMainScrip.myInstant.thisGame.nowPlayerTurn;
		}
		while(playerLogList.Count <= playerIndex){
			playerLogList.Add(new PlayerLog());
			historyStepList.Add(0);
		}
		return playerLogList[playerIndex];
	}

	void AddTurnLog(string text){
		// Every piece ends with a space; roll 5 then walk 5 gives "roll 5 walk 5 ".
		nowTurnString += text + " ";
	}

	public void NewTurnLog(){
		MainGameClass nowGame = GameMainScrip.myInstant.thisGame;
		int turn = nowGame.nowPlayerTurn;
		GetLog(turn);
		// Reads the first character's field, so the current player needs at least one character.
		historyStepList[turn] = nowGame.playerList[turn].characterList[0].onField;
		// Overwrites any text not yet stored by EndTurnLog; e.g. "Round 3 player 1 on 12: ".
		nowTurnString = "Round " + nowGame.nowGameRound + " player " + turn + " on " + historyStepList[turn] + ": ";
	}

	public void EndTurnLog(){
		// A second EndTurnLog with nothing logged since stores nothing.
		if(nowTurnString != string.Empty){
			turnLogList.Add(nowTurnString);
			nowTurnString = string.Empty;
		}
	}

	public void LogRollDice(int score, int playerIndex = -1){
		PlayerLog tempLog = GetLog(playerIndex);
		tempLog.rollCount++;
		tempLog.maxRoll = Mathf.Max(tempLog.maxRoll, score);
		rollList.Add(score);
		AddTurnLog("roll " + score);
	}

	public void LogWalkStep(int step, int playerIndex = -1){
		// Steps count by size, so a walk back of -3 adds 3 like a walk forward, while the turn
		// text keeps "walk -3".
		GetLog(playerIndex).walkStep += Mathf.Abs(step);
		AddTurnLog("walk " + step);
	}

	public void LogStair(int playerIndex = -1){
		GetLog(playerIndex).stair++;
		AddTurnLog("stair");
	}

	public void LogFall(int playerIndex = -1){
		GetLog(playerIndex).fall++;
		AddTurnLog("fall");
	}

	public void LogActivateTrap(int playerIndex = -1){
		GetLog(playerIndex).activateTrap++;
		AddTurnLog("trap");
	}

	public void LogStuckTrap(int playerIndex = -1){
		GetLog(playerIndex).stuckTrap++;
		AddTurnLog("stuck");
	}

	public void LogEscapeTrap(int playerIndex = -1){
		GetLog(playerIndex).escapeTrap++;
		AddTurnLog("escape");
	}

	public void LogSkipTurn(int playerIndex = -1){
		GetLog(playerIndex).skipTurn++;
		AddTurnLog("skip");
	}

	public void LogHitObstracle(int playerIndex = -1){
		GetLog(playerIndex).hitObstacle++;
		AddTurnLog("obstacle");
	}

	public void LogLuckyDraw(int cardId, int playerIndex = -1){
		GetLog(playerIndex).luckyDraw++;
		AddTurnLog("lucky " + cardId);
	}

	public void LogChestDraw(int cardId, int playerIndex = -1){
		GetLog(playerIndex).chestDraw++;
		AddTurnLog("chest " + cardId);
	}

	public void LogSupplyDrop(int cardId, int playerIndex = -1){
		GetLog(playerIndex).supplyDrop++;
		AddTurnLog("supply " + cardId);
	}

	public void LogCardUsed(int cardId, int playerIndex = -1){
		GetLog(playerIndex).cardUsed++;
		AddTurnLog("card " + cardId);
	}

	/// <summary>
	/// Each getter goes through GetLog, so -1 reads the current player, and an unseen index first
	/// adds a fresh entry.
	/// </summary>
	public int GetRollCount(int playerIndex){ return GetLog(playerIndex).rollCount; }
	public int GetMaxRoll(int playerIndex){ return GetLog(playerIndex).maxRoll; }
	public int GetWalkCount(int playerIndex){ return GetLog(playerIndex).walkStep; }
	public int GetStairCount(int playerIndex){ return GetLog(playerIndex).stair; }
	public int GetFallCount(int playerIndex){ return GetLog(playerIndex).fall; }
	public int GetActivateTrapCount(int playerIndex){ return GetLog(playerIndex).activateTrap; }
	public int GetStuckTrapCount(int playerIndex){ return GetLog(playerIndex).stuckTrap; }
	public int GetLuckyCount(int playerIndex){ return GetLog(playerIndex).luckyDraw; }
	public int GetChestCount(int playerIndex){ return GetLog(playerIndex).chestDraw; }
	public int GetHitObstracleCount(int playerIndex){ return GetLog(playerIndex).hitObstacle; }
	public int GetUseCardCount(int playerIndex){ return GetLog(playerIndex).cardUsed; }

	public int GetHistoryStep(int playerIndex){
		// Called first so historyStepList is long enough for playerIndex.
		GetLog(playerIndex);
		return historyStepList[playerIndex];
	}

	//	The score rolled most often in this game (the higher one on a tie).
	public int GetMostRoll(){
		int mostRoll = 0;
		int mostCount = 0;
		foreach(int score in rollList){
			// Counts each score by scanning the whole list. Rolls 3, 5, 3, 5 give 3 a count of 2
			// first, then 5 ties at 2 and wins as the higher. An empty list returns 0.
			int count = rollList.FindAll(d=>d == score).Count;
			if(count > mostCount || (count == mostCount && score > mostRoll)){
				mostRoll = score;
				mostCount = count;
			}
		}
		return mostRoll;
	}

	public PlayerLog GetThisPlayerLog(){
		// Uses the local player's index from GameMainScrip.myInstant.iamPlayer.
		return GetLog(GameMainScrip.myInstant.iamPlayer.index);
	}

	public void PrintLog(){
		for(int i=0;i<playerLogList.Count;i++){
			PlayerLog tempLog = playerLogList[i];
			print("Player " + i + " roll " + tempLog.rollCount + " maxRoll " + tempLog.maxRoll + " walk " + tempLog.walkStep + " stair " + tempLog.stair
			      + " fall " + tempLog.fall + " trap " + tempLog.activateTrap + " stuck " + tempLog.stuckTrap + " escape " + tempLog.escapeTrap
			      + " skip " + tempLog.skipTurn + " lucky " + tempLog.luckyDraw + " chest " + tempLog.chestDraw + " supply " + tempLog.supplyDrop
			      + " obstacle " + tempLog.hitObstacle + " card " + tempLog.cardUsed);
		}
		// Only stored turns print; text of a turn not yet ended with EndTurnLog is left out.
		foreach(string turnString in turnLogList){
			print(turnString);
		}
	}
}
