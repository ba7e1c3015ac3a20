using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plain data for one character or pet in a match; its lists start empty.
/// </summary>
public class CharacterClass {
	//	The code names the one field "type" two ways: CharType and Type. Only character (a player's hero)
	//	and pet are ever set; main, player, hero and enemy all mean that hero, as against its pet.
	//	An enum can't have a second name, so Type holds the same CharType values as constants.
	public enum CharType{character,pet,main = character,player = character};
	public static class Type{
		public const CharType hero = CharType.character, enemy = CharType.character, player = CharType.character;
	}
	public enum Gender{boy,girl,man};

	public int						id;
	public int						inGameid;
	public CharType					type = CharType.character;
	public PlayerClass				playerOwner;
	public int						lv;
	public string					rank = string.Empty;
	public float					statsGold;
	public float					statsExp;
	public float					statsScore;
	public float					statsDiceControl;
	public float					statsLuck;
	public bool						blockSkillThisTurn;
	public bool						onJail;
	public int						onField;
	public float					walkSpeed;
	public int						moveCount;
	public bool						tempNowWalkBackBool;
	public Gender					gender = Gender.boy;
	public CharacterClass			followingChar;
	/// <summary>
	/// Nothing here keeps followingChar and followersCharList in step; each is set on its own.
	/// </summary>
	public List<CharacterClass>		followersCharList = new List<CharacterClass>();
	public List<StatusClass>		nowStatusList = new List<StatusClass>();
	public List<SkillClass>			skillList = new List<SkillClass>();
	public List<QueueClass>			queueList = new List<QueueClass>();
	public GameObject				obj;
	public GameObject				underCharObj;
	public GameObject				followCharObj;
}
