using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-player game state. Strings and lists start empty rather than null, so they can be read
/// before they are filled.
/// </summary>
public class PlayerClass {
	//	Online is the same value as play (a person playing his own turns): the turn timer tests Online
	//	to force auto play, the auto play button switches between play and autoPlay.
	public enum PlayerStatus{play,ai,autoPlay,disconnect,reconnect,leave,Online = play};
	public enum CheckScoreSelect{none,selectHigh,selectLow,userSelect};
	//	forword is the same value as forward: the code sets the one and tests the other.
	public enum SetDiceDirection{forward,backward,forword = forward};
	//	normal is the same value as none: ResetDiceStatus sets normal, the dice roll tests none.
	public enum SetDiceEven{none,even,odd,normal = none};
	public enum WalkEffect{normal,teleport,redbull};

	public string					playerID = string.Empty;
	public PlayerStatus				playerStatus = PlayerStatus.play;
	/// <summary>
	/// Starts at -1, which is never a valid list index.
	/// </summary>
	public int						index = -1;
	public string					name = string.Empty;
	public bool						ready;
	public bool						neverAuto = true;
	public int						lv;
	public int						goldStart;
	public int						gemStart;
	public int						goldGetInGame;
	public int						gemGetInGame;
	public int						expGetInGame;
	public int						scoreGetInGame;
	public string					materialGetInGame = string.Empty;
	public List<int>				rollCheckScore = new List<int>();
	public CheckScoreSelect			checkScoreSelect = CheckScoreSelect.none;
	public SetDiceDirection			setDiceDirection = SetDiceDirection.forward;
	public int						moreTurn;
	public bool						oneByOneBool;
	public SetDiceEven				setDiceEven = SetDiceEven.none;
	/// <summary>
	/// Starts at 2 and is not reset by anything shown here.
	/// </summary>
	public int						setDiceAmountInt = 2;
	public int						doubleCount;
	public WalkEffect				walkEff = WalkEffect.normal;
	public List<CharacterClass>		characterList = new List<CharacterClass>();
	public ItemClass				dice = new ItemClass();
	public List<ItemClass>			itemList = new List<ItemClass>();
	public List<ActiveCardClass>	cardList = new List<ActiveCardClass>();
	/// <summary>
	/// The sums are floats, while the in-game gains above are whole numbers.
	/// </summary>
	public float					sumScore;
	public float					sumGold;
	public float					sumExp;
	public float					sumControl;
	public float					sumLuck;
	public string					fbID = string.Empty;
}
