using UnityEngine;
using System.Collections.Generic;

public class MainGameClass {
	public enum GameMode{normal};
	//	start is the same value as beforeGame: nothing sets either; the 45-second connection wait runs while
	//	the phase is start, and the master deals the who-plays-first cards while it is beforeGame.
	public enum GamePhase{beforeGame,selectWhoFirst,gameing,endGame,start = beforeGame};
	public enum GameStage{eventing,waitForRolldice,waitForSelectFirstCard,waitForSelectLuckyDraw,waitForSelectChestDraw,waitForSelectChestChoose,waitForSelectSupply};
	//	The numbers are the saved "mainMode": 0 normal, 2 set by InGameSetMainMode.setPresentMode, 3 tutorial.
	public enum MainMode{normal = 0,present = 2,tutorial = 3};

	public GameMode					gameMode;
	public GamePhase				gamePhase = GamePhase.beforeGame;
	public GameStage				gameStage = GameStage.eventing;
	/// <summary>
	/// LoginSystem saves MainMode.tutorial to "mainMode" as an int for a new player, so these
	/// numbers must stay as they are.
	/// </summary>
	public MainMode					mainMode = MainMode.normal;
	public int						maxPlayer;
	public int						nowPlayer;
	public int						nowPlayerTurn;
	public int						nowEventGameInt;
	public int						nowGameRound;
	public int						nowCoundTurn;
	public int						nowCoundChar;
	public int						maxDiceScore;
	public List<FieldClass>			fieldList = new List<FieldClass>();
	public List<PlayerClass>		playerList = new List<PlayerClass>();
	public List<CharacterClass>		allCharInGameList = new List<CharacterClass>();
	public int						eventInt;
	public int						map;
}
