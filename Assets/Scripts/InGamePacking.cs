/*
 * Turns a MainGameClass state into one delimited text string and builds a fresh state back from
 * such a string. packingThisGame writes sixteen top-level segments, each followed by "/DHG/". Each
 * nested collection uses its own field delimiter, plus a matching "/DHE.../" delimiter between
 * records, so a split at one level never cuts into a deeper one. unpackingThisGame reads
 * everything by position, so both sides must keep the same field order. Object links travel as
 * numbers: a character's owner as a player index, and its leader and followers as inGameid values.
 * The reader resolves these against the new players and characters once those exist.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// A MonoBehaviour so a scene object can expose it through myInstant; apart from that reference its
/// methods keep no state between calls.
/// </summary>
public class InGamePacking : MonoBehaviour {
	/// <summary>
	/// Set in Awake and null until then; each Awake overwrites it, so with several instances
	/// callers reach whichever woke last.
	/// </summary>
	public static InGamePacking myInstant;

	void Awake () {
		myInstant = this;
	}

	/// <summary>
	/// Writes the sixteen values in a fixed order, each followed by "/DHG/", with enums written as
	/// their int values. Because the string ends with the delimiter, splitting it gives a trailing
	/// empty seventeenth segment that the reader never touches.
	/// </summary>
	public string packingThisGame(MainGameClass sendGame){
		string retString = string.Empty;
		retString += ((int)sendGame.gameMode) + "/DHG/";
		retString += ((int)sendGame.gamePhase) + "/DHG/";
		retString += ((int)sendGame.gameStage) + "/DHG/";
		retString += ((int)sendGame.mainMode) + "/DHG/";
		retString += (sendGame.maxPlayer) + "/DHG/";
		retString += (sendGame.nowPlayer) + "/DHG/";
		retString += (sendGame.nowPlayerTurn) + "/DHG/";
		retString += (sendGame.nowEventGameInt) + "/DHG/";
		retString += (sendGame.nowGameRound) + "/DHG/";
		retString += (sendGame.nowCoundTurn) + "/DHG/";
		retString += (sendGame.maxDiceScore) + "/DHG/";
		// Fields, players and characters are nested strings; none of their delimiters contains
		// "/DHG/", which is what lets the top-level split leave them whole.
		retString += packingFieldList(sendGame.fieldList) + "/DHG/";
		retString += packingPlayerList(sendGame.playerList) + "/DHG/";
		// Depth 0 makes the character delimiters "/DHC0/" and "/DHEC0/"; unpackingThisGame must
		// pass the same 0 to read them.
		int charListCount = 0;
		retString += packingCharacterList(sendGame.allCharInGameList,charListCount) + "/DHG/";
		retString += sendGame.eventInt + "/DHG/";
		retString += sendGame.map + "/DHG/";
		return retString;
	}
	/// <summary>
	/// Reads segments 0 to 15 by position, so any change to packingThisGame's order must be
	/// mirrored here. A missing segment or non-numeric text makes the array index or int.Parse
	/// throw, and nothing here catches it.
	/// </summary>
	public MainGameClass unpackingThisGame(string packString){
		MainGameClass retThis = new MainGameClass();
		string[] dataSeg = packString.Split(new string[]{"/DHG/"},System.StringSplitOptions.None);
		retThis.gameMode = (MainGameClass.GameMode)int.Parse(dataSeg[0]);
		retThis.gamePhase = (MainGameClass.GamePhase)int.Parse(dataSeg[1]);
		retThis.gameStage = (MainGameClass.GameStage)int.Parse(dataSeg[2]);
		retThis.mainMode = (MainGameClass.MainMode)int.Parse(dataSeg[3]);
		retThis.maxPlayer = int.Parse(dataSeg[4]);
		retThis.nowPlayer = int.Parse(dataSeg[5]);
		retThis.nowPlayerTurn = int.Parse(dataSeg[6]);
		retThis.nowEventGameInt = int.Parse(dataSeg[7]);
		retThis.nowGameRound = int.Parse(dataSeg[8]);
		retThis.nowCoundTurn = int.Parse(dataSeg[9]);
		retThis.maxDiceScore = int.Parse(dataSeg[10]);
		retThis.fieldList = unpackingFieldList(dataSeg[11]);
		// Players must be read before characters, because unpackingCharacterList looks up each
		// owner in retThis.playerList by index.
		retThis.playerList = unpackingPlayerList(dataSeg[12]);
		int charListCount = 0;
		retThis.allCharInGameList = unpackingCharacterList(dataSeg[13],charListCount,retThis);
		retThis.eventInt = int.Parse(dataSeg[14]);
		retThis.map = int.Parse(dataSeg[15]);
		// Each player's characterList holds placeholders carrying only inGameid, a leader
		// placeholder and nested follower placeholders. This pass swaps each placeholder for the
		// matching object in allCharInGameList, so a player and the shared list end up holding the
		// same instances.
		for(int i=0;i<retThis.playerList.Count;i++){
			PlayerClass tempPlayer = retThis.playerList[i];
			for(int j=0;j<tempPlayer.characterList.Count;j++){
				CharacterClass tempChar = tempPlayer.characterList[j];
				CharacterClass realChar = makeTempCharToRealChar(tempChar,retThis);
				if(realChar != null){
					// Inserting at j pushes the placeholder to j+1, where Remove finds it, so the
					// real character ends at position j and the list order is kept.
					tempPlayer.characterList.Insert(j,realChar);
					tempPlayer.characterList.Remove(tempChar);
				}else{
					// A placeholder with no match in allCharInGameList is dropped; j steps back so
					// the element that slid into position j is checked next.
					tempPlayer.characterList.RemoveAt(j);
					j--;
				}
			}
		}
		return retThis;
	}
	/// <summary>
	/// Finds the real character by inGameid, then resolves the placeholder's followers the same way
	/// by recursion and appends each one found to the real character's followersCharList. Unmatched
	/// followers are skipped, and an unmatched senderChar returns null. Only inGameid and
	/// followersCharList of the placeholder are read; the real leader was already set by
	/// unpackingCharacterList.
	/// </summary>
	private CharacterClass makeTempCharToRealChar(CharacterClass senderChar,MainGameClass newMainGame){
		// FindIndex returns -1 when no character has that inGameid.
		int realIndex = newMainGame.allCharInGameList.FindIndex(d=>d.inGameid == senderChar.inGameid);
		if(realIndex != -1){
			CharacterClass retChar = newMainGame.allCharInGameList[realIndex];
			for(int i=0;i<senderChar.followersCharList.Count;i++){
				CharacterClass followChar = senderChar.followersCharList[i];
				CharacterClass newChild = makeTempCharToRealChar(followChar,newMainGame);
				if(newChild != null){
					// The Contains check stops a follower from being added twice when the same
					// real character is reached again, through another player or another path.
					if(!retChar.followersCharList.Contains(newChild)){
						retChar.followersCharList.Add(newChild);
					}
				}
			}
			return retChar;
		}
		return null;
	}
	/// <summary>
	/// Each player becomes a record of 32 fields, each ending in "/DHP/". Text fields such as
	/// playerID, name, fbID and materialGetInGame are written as they are, so they must not contain
	/// this level's delimiters or any enclosing one. Float sums use the invariant culture so the
	/// decimal point is always '.' whatever the device locale.
	/// </summary>
	private string packingPlayerList(List<PlayerClass> sendPlayerList){
		string retString = string.Empty;
		for(int i=0;i<sendPlayerList.Count;i++){
			PlayerClass tempPlayer = sendPlayerList[i];
			retString += tempPlayer.playerID + "/DHP/";
			retString += ((int)tempPlayer.playerStatus) + "/DHP/";
			retString += tempPlayer.index + "/DHP/";
			retString += tempPlayer.name + "/DHP/";
			// Booleans go out as "1" or "0"; the reader treats anything other than "1" as false.
			retString += (tempPlayer.ready == true ? "1" : "0") + "/DHP/";
			retString += tempPlayer.lv + "/DHP/";
			retString += tempPlayer.goldStart + "/DHP/";
			retString += tempPlayer.gemStart + "/DHP/";
			retString += tempPlayer.goldGetInGame + "/DHP/";
			retString += tempPlayer.gemGetInGame + "/DHP/";
			retString += tempPlayer.expGetInGame + "/DHP/";
			retString += tempPlayer.scoreGetInGame + "/DHP/";
			retString += packingIntList(tempPlayer.rollCheckScore) + "/DHP/";
			retString += ((int)tempPlayer.checkScoreSelect) + "/DHP/";
			retString += ((int)tempPlayer.setDiceDirection) + "/DHP/";
			retString += tempPlayer.moreTurn + "/DHP/";
			retString += (tempPlayer.oneByOneBool == true ? "1" : "0") + "/DHP/";
			retString += ((int)tempPlayer.setDiceEven) + "/DHP/";
			retString += tempPlayer.setDiceAmountInt + "/DHP/";
			int charListCount = 0;
			// Depth 0 again: a player's characters use "/DHC0/", their followers "/DHC1/", and so
			// on down the follower tree.
			retString += packingCharacterGameIdList(tempPlayer.characterList,charListCount) + "/DHP/";
			retString += packingDice(tempPlayer.dice) + "/DHP/";
			retString += packingItems(tempPlayer.itemList) + "/DHP/";
			retString += packingCardList(tempPlayer.cardList) + "/DHP/";
			// lv is written a second time here; the reader assigns both positions 5 and 23, so
			// this later copy is the one that stays.
			retString += tempPlayer.lv + "/DHP/";
			retString += tempPlayer.sumScore.ToString(CultureInfo.InvariantCulture) + "/DHP/";
			retString += tempPlayer.sumGold.ToString(CultureInfo.InvariantCulture) + "/DHP/";
			retString += tempPlayer.sumExp.ToString(CultureInfo.InvariantCulture) + "/DHP/";
			retString += tempPlayer.sumControl.ToString(CultureInfo.InvariantCulture) + "/DHP/";
			retString += tempPlayer.sumLuck.ToString(CultureInfo.InvariantCulture) + "/DHP/";
			retString += tempPlayer.fbID + "/DHP/";
			retString += tempPlayer.doubleCount + "/DHP/";
			retString += tempPlayer.materialGetInGame + "/DHP/";
			// The record delimiter goes only between records, so a single player produces no
			// "/DHEP/" at all and the reader's split yields exactly one record.
			if(i != sendPlayerList.Count-1){
				retString += "/DHEP/";
			}
		}
		return retString;
	}
	/// <summary>
	/// Splits into records on "/DHEP/" and each record on "/DHP/", then reads fields at the
	/// positions packingPlayerList wrote. There's no empty-string check here: an empty string gives
	/// one empty record whose parsing throws, so the string must hold at least one player. The
	/// characterList read here holds only id placeholders, which unpackingThisGame replaces
	/// afterwards.
	/// </summary>
	private List<PlayerClass> unpackingPlayerList(string packString){
		List<PlayerClass> retList = new List<PlayerClass>();
		string[] playerStr = packString.Split(new string[]{"/DHEP/"},System.StringSplitOptions.None);
		for(int i=0;i<playerStr.Length;i++){
			PlayerClass tempPlayer = new PlayerClass();
			string[] playerSubStr = playerStr[i].Split(new string[]{"/DHP/"},System.StringSplitOptions.None);
			tempPlayer.playerID = playerSubStr[0];
			tempPlayer.playerStatus = (PlayerClass.PlayerStatus)int.Parse(playerSubStr[1]);
			tempPlayer.index = int.Parse(playerSubStr[2]);
			tempPlayer.name = playerSubStr[3];
			if(playerSubStr[4] == "1"){
				tempPlayer.ready = true;
			}else{
				tempPlayer.ready = false;
			}
			tempPlayer.lv = int.Parse(playerSubStr[5]);
			tempPlayer.goldStart = int.Parse(playerSubStr[6]);
			tempPlayer.gemStart = int.Parse(playerSubStr[7]);
			tempPlayer.goldGetInGame = int.Parse(playerSubStr[8]);
			tempPlayer.gemGetInGame = int.Parse(playerSubStr[9]);
			tempPlayer.expGetInGame = int.Parse(playerSubStr[10]);
			tempPlayer.scoreGetInGame = int.Parse(playerSubStr[11]);
			tempPlayer.rollCheckScore = unpackingIntList(playerSubStr[12]);
			tempPlayer.checkScoreSelect = (PlayerClass.CheckScoreSelect)int.Parse(playerSubStr[13]);
			tempPlayer.setDiceDirection = (PlayerClass.SetDiceDirection)int.Parse(playerSubStr[14]);
			tempPlayer.moreTurn = int.Parse(playerSubStr[15]);
			if(playerSubStr[16] == "1"){
				tempPlayer.oneByOneBool = true;
			}else{
				tempPlayer.oneByOneBool = false;
			}
			tempPlayer.setDiceEven = (PlayerClass.SetDiceEven)int.Parse(playerSubStr[17]);
			tempPlayer.setDiceAmountInt = int.Parse(playerSubStr[18]);
			int charListCount = 0;
			tempPlayer.characterList = unpackingCharacterGameIdList(playerSubStr[19],charListCount);
			tempPlayer.dice = unpackingDice(playerSubStr[20]);
			tempPlayer.itemList = unpackingItems(playerSubStr[21]);
			tempPlayer.cardList = unpackingCardList(playerSubStr[22]);
			tempPlayer.lv = int.Parse(playerSubStr[23]);
			tempPlayer.sumScore = float.Parse(playerSubStr[24], CultureInfo.InvariantCulture);
			tempPlayer.sumGold = float.Parse(playerSubStr[25], CultureInfo.InvariantCulture);
			tempPlayer.sumExp = float.Parse(playerSubStr[26], CultureInfo.InvariantCulture);
			tempPlayer.sumControl = float.Parse(playerSubStr[27], CultureInfo.InvariantCulture);
			tempPlayer.sumLuck = float.Parse(playerSubStr[28], CultureInfo.InvariantCulture);
			tempPlayer.fbID = playerSubStr[29];
			tempPlayer.doubleCount = int.Parse(playerSubStr[30]);
			tempPlayer.materialGetInGame = playerSubStr[31];
			retList.Add(tempPlayer);
		}
		return retList;
	}
	/// <summary>
	/// Sends only the owner's index followed by "/DHP/", for example "2/DHP/"; a null owner gives
	/// an empty string.
	/// </summary>
	private string packingPlayerIndex(PlayerClass sendPlayer){
		string retString = string.Empty;
		if(sendPlayer != null){
			PlayerClass tempPlayer = sendPlayer;
			retString += tempPlayer.index + "/DHP/";
		}
		return retString;
	}
	/// <summary>
	/// Returns a bare PlayerClass holding just index, which unpackingCharacterList uses to find the
	/// real player. For an empty string nothing is parsed and index keeps the PlayerClass default.
	/// </summary>
	private PlayerClass unpackingPlayerIndex(string packString){
		PlayerClass retThis = new PlayerClass();
		if(packString != string.Empty){
			string[] playerStr = packString.Split(new string[]{"/DHP/"},System.StringSplitOptions.None);
			retThis.index = int.Parse(playerStr[0]);
		}
		return retThis;
	}
	/// <summary>
	/// Each field record has five parts ending in "/DHF/", and records are joined by "/DHEF/". Path
	/// points and traps are nested strings with their own delimiters.
	/// </summary>
	private string packingFieldList(List<FieldClass> sendFieldList){
		string retString = string.Empty;
		for(int i=0;i<sendFieldList.Count;i++){
			FieldClass tempField = sendFieldList[i];
			retString += ((int)tempField.fieldType)+"/DHF/";
			retString += tempField.gotoFieldInt+"/DHF/";
			retString += packingV3List(tempField.pathNormal)+"/DHF/";
			retString += packingV3List(tempField.pathEvent)+"/DHF/";
			retString += packingTrapList(tempField.trapOnList)+"/DHF/";
			if(i != sendFieldList.Count-1){
				retString += "/DHEF/";
			}
		}
		return retString;
	}
	/// <summary>
	/// Like the player reader, it has no empty-string check, so the string is expected to hold at
	/// least one field record.
	/// </summary>
	private List<FieldClass> unpackingFieldList(string packString){
		List<FieldClass> retList = new List<FieldClass>();
		string[] fieldStr = packString.Split(new string[]{"/DHEF/"},System.StringSplitOptions.None);
		for(int i=0;i<fieldStr.Length;i++){
			FieldClass tempField = new FieldClass();
			string[] fieldSubStr = fieldStr[i].Split(new string[]{"/DHF/"},System.StringSplitOptions.None);
			tempField.fieldType = (FieldClass.FieldType)int.Parse(fieldSubStr[0]);
			tempField.gotoFieldInt = int.Parse(fieldSubStr[1]);
			tempField.pathNormal = unpackingV3List(fieldSubStr[2]);
			tempField.pathEvent = unpackingV3List(fieldSubStr[3]);
			tempField.trapOnList = unpackingTrapList(fieldSubStr[4]);
			retList.Add(tempField);
		}
		return retList;
	}
	/// <summary>
	/// A trap record holds id, type as int, callSkillID and value, each ending in "/DHT/", and
	/// records are joined by "/DHET/". A trap with id 3, type 1, skill 0 and value 5 gives
	/// "3/DHT/1/DHT/0/DHT/5/DHT/".
	/// </summary>
	private string packingTrapList(List<TrapClass> sendTrapList){
		string retString = string.Empty;
		for(int i=0;i<sendTrapList.Count;i++){
			TrapClass trapClass = sendTrapList[i];
			retString += trapClass.trapId + "/DHT/";
			retString += ((int)trapClass.trapType) + "/DHT/";
			retString += trapClass.callSkillID + "/DHT/";
			retString += trapClass.trapValue + "/DHT/";
			if(i != sendTrapList.Count-1){
				retString += "/DHET/";
			}
		}
		return retString;
	}
	private List<TrapClass> unpackingTrapList(string packString){
		List<TrapClass> retList = new List<TrapClass>();
		string[] trapStr = packString.Split(new string[]{"/DHET/"},System.StringSplitOptions.None);
		// An empty string, meaning no traps, still splits into one empty element, so this check is
		// what returns an empty list instead of parsing that element.
		if(packString != string.Empty){
			for(int i=0;i<trapStr.Length;i++){
				TrapClass trapClass = new TrapClass();
				string[] trapSubStr = trapStr[i].Split(new string[]{"/DHT/"},System.StringSplitOptions.None);
				trapClass.trapId = int.Parse(trapSubStr[0]);
				trapClass.trapType = (TrapClass.TrapType)int.Parse(trapSubStr[1]);
				trapClass.callSkillID = int.Parse(trapSubStr[2]);
				trapClass.trapValue = int.Parse(trapSubStr[3]);	
				retList.Add(trapClass);
			}
		}
		return retList;
	}
	/// <summary>
	/// Writes the full state of each character as nineteen fields. Delimiters are built from
	/// charListCount: "/DHC{n}/" between fields and "/DHEC{n}/" between records. The owner goes out
	/// as a player index and the leader as its inGameid, with -1 for none, because only plain
	/// values fit the string. Statuses and skills nest with their own delimiters.
	/// </summary>
	private string packingCharacterList(List<CharacterClass> sendCharList,int charListCount){
		string retString = string.Empty;
		int myCharListCount = charListCount;
		for(int i=0;i<sendCharList.Count;i++){
			CharacterClass tempChar = sendCharList[i];
			retString += tempChar.id + "/DHC" + myCharListCount+ "/";
			retString += tempChar.inGameid + "/DHC" + myCharListCount+ "/";
			retString += ((int)tempChar.type) + "/DHC" + myCharListCount+ "/";
			// packingPlayerIndex already ends in "/DHP/", so for owner index 2 this field reads
			// "2/DHP/" before the "/DHC0/"; for no owner it is empty.
			retString += packingPlayerIndex(tempChar.playerOwner) + "/DHC" + myCharListCount+ "/";
			retString += (tempChar.lv) + "/DHC" + myCharListCount+ "/";
			retString += (tempChar.statsGold.ToString(CultureInfo.InvariantCulture)) + "/DHC" + myCharListCount+ "/";
			retString += (tempChar.statsExp.ToString(CultureInfo.InvariantCulture)) + "/DHC" + myCharListCount+ "/";
			retString += (tempChar.statsScore.ToString(CultureInfo.InvariantCulture)) + "/DHC" + myCharListCount+ "/";
			retString += (tempChar.statsDiceControl.ToString(CultureInfo.InvariantCulture)) + "/DHC" + myCharListCount+ "/";
			retString += (tempChar.statsLuck.ToString(CultureInfo.InvariantCulture)) + "/DHC" + myCharListCount+ "/";
			retString += (tempChar.blockSkillThisTurn == true ? "1" : "0") + "/DHC" + myCharListCount+ "/";
			retString += (tempChar.onJail == true ? "1" : "0") + "/DHC" + myCharListCount+ "/";
			retString += (tempChar.onField) + "/DHC" + myCharListCount+ "/";
			retString += (tempChar.walkSpeed.ToString(CultureInfo.InvariantCulture)) + "/DHC" + myCharListCount+ "/";
			if(tempChar.followingChar != null){
				retString += (tempChar.followingChar.inGameid) + "/DHC" + myCharListCount+ "/";
			}else{
				retString += ("-1") + "/DHC" + myCharListCount+ "/";
			}
			retString += (tempChar.rank) + "/DHC" + myCharListCount+ "/";
			retString += packingStatusList(tempChar.nowStatusList) + "/DHC" + myCharListCount+ "/";
			retString += ((int)tempChar.gender) + "/DHC" + myCharListCount+ "/";
			retString += packingSkillList(tempChar.skillList) + "/DHC" + myCharListCount+ "/";
			if(i != sendCharList.Count-1){
				retString += ("/DHEC" + myCharListCount+ "/");
			}
		}
		return retString;
	}
	/// <summary>
	/// Reads records written by packingCharacterList with the same depth. newMainGame.playerList
	/// must already be filled, since the owner index is used as a position in that list; this
	/// requires each player's index to equal its place in playerList.
	/// </summary>
	private List<CharacterClass> unpackingCharacterList(string packString,int charListCount,MainGameClass newMainGame){
		List<CharacterClass> retList = new List<CharacterClass>();
		// An empty string means no characters; the list stays empty and the leader pass below has
		// nothing to do.
		if(packString != string.Empty){
			int myCharListCount = charListCount;
			string[] charsStr = packString.Split(new string[]{"/DHEC" + myCharListCount+ "/"},System.StringSplitOptions.None);
			for(int i=0;i<charsStr.Length;i++){
				CharacterClass tempChar = new CharacterClass();
				string[] charSubStr = charsStr[i].Split(new string[]{"/DHC" + myCharListCount+ "/"},System.StringSplitOptions.None);
				tempChar.id = int.Parse(charSubStr[0]);
				tempChar.inGameid = int.Parse(charSubStr[1]);
				tempChar.type = (CharacterClass.CharType)int.Parse(charSubStr[2]);
				tempChar.playerOwner = unpackingPlayerIndex(charSubStr[3]);
				// Only index -1 skips the lookup, and the character then keeps the bare
				// PlayerClass with index -1 rather than null.
				if(tempChar.playerOwner.index != -1){
					tempChar.playerOwner = newMainGame.playerList[tempChar.playerOwner.index];
				}
				tempChar.lv = int.Parse(charSubStr[4]);
				tempChar.statsGold = float.Parse(charSubStr[5], CultureInfo.InvariantCulture);
				tempChar.statsExp = float.Parse(charSubStr[6], CultureInfo.InvariantCulture);
				tempChar.statsScore = float.Parse(charSubStr[7], CultureInfo.InvariantCulture);
				tempChar.statsDiceControl = float.Parse(charSubStr[8], CultureInfo.InvariantCulture);
				tempChar.statsLuck = float.Parse(charSubStr[9], CultureInfo.InvariantCulture);
				if(charSubStr[10] == "1"){
					tempChar.blockSkillThisTurn = true;
				}else{
					tempChar.blockSkillThisTurn = false;
				}
				if(charSubStr[11] == "1"){
					tempChar.onJail = true;
				}else{
					tempChar.onJail = false;
				}
				tempChar.onField = int.Parse(charSubStr[12]);
				tempChar.walkSpeed = float.Parse(charSubStr[13], CultureInfo.InvariantCulture);
				// The leader may be a record not read yet, so a placeholder holding only its
				// inGameid is stored and replaced in the pass below.
				CharacterClass tempFollowChar = new CharacterClass ();
				tempFollowChar.inGameid = int.Parse(charSubStr[14]);
				tempChar.followingChar = tempFollowChar;
				tempChar.rank = charSubStr[15];
				tempChar.nowStatusList = unpackingStatusList(charSubStr[16]);
				tempChar.gender = (CharacterClass.Gender)int.Parse(charSubStr[17]);
				tempChar.skillList = unpackingSkillList(charSubStr[18]);
				retList.Add(tempChar);
			}
		}
		//-------- change followingChar --------
		foreach(CharacterClass tempChar in retList){
			// Swaps each leader placeholder for the character in this list with the same inGameid.
			// For -1, or any id not in the list, Find returns null, so a leader sent as -1 comes
			// back as null.
			tempChar.followingChar = retList.Find(d=>d.inGameid == tempChar.followingChar.inGameid);
		}
		//-------- change followingChar --------
		return retList;
	}
	/// <summary>
	/// Writes only the link structure of a player's characters: inGameid, the leader, and the
	/// followers by recursion. charListCount is a copy, so the increment only changes the value
	/// passed to children: depth n uses "/DHC{n}/" and "/DHEC{n}/", and followers use depth n+1.
	/// For character 5 with no leader and one follower 7 that has neither, depth 0 gives
	/// "5/DHC0/-1/DHC//DHC0/7/DHC1/-1/DHC//DHC1//DHC1//DHC0/".
	/// </summary>
	private string packingCharacterGameIdList(List<CharacterClass> sendCharList,int charListCount){
		string retString = string.Empty;
		int myCharListCount = charListCount;
		charListCount++;
		for(int i=0;i<sendCharList.Count;i++){
			CharacterClass tempChar = sendCharList[i];
			retString += (tempChar.inGameid) + "/DHC" + myCharListCount+ "/";
			retString += packingCharacterGameId(tempChar.followingChar) + "/DHC" + myCharListCount+ "/";
			// The recursion ends only when it reaches an empty followersCharList, so follower
			// chains must not loop back to an earlier character.
			retString += packingCharacterGameIdList(tempChar.followersCharList,charListCount) + "/DHC" + myCharListCount+ "/";
			
			if(i != sendCharList.Count-1){
				retString += ("/DHEC" + myCharListCount+ "/");
			}
		}
		return retString;
	}
	/// <summary>
	/// Mirrors packingCharacterGameIdList with the same depth counting. The objects it builds carry
	/// only inGameid, a leader placeholder and follower placeholders, and makeTempCharToRealChar
	/// resolves them later.
	/// </summary>
	private List<CharacterClass> unpackingCharacterGameIdList(string packString,int charListCount){
		List<CharacterClass> retList = new List<CharacterClass>();
		if(packString != string.Empty){
			int myCharListCount = charListCount;
			charListCount++;
			string[] charsStr = packString.Split(new string[]{"/DHEC" + myCharListCount+ "/"},System.StringSplitOptions.None);
			for(int i=0;i<charsStr.Length;i++){
				CharacterClass tempChar = new CharacterClass();
				string[] charSubStr = charsStr[i].Split(new string[]{"/DHC" + myCharListCount+ "/"},System.StringSplitOptions.None);
				tempChar.inGameid = int.Parse(charSubStr[0]);
				// The field here looks like "5/DHC/" or "-1/DHC/"; the resulting leader
				// placeholder is never resolved, since only inGameid and followers are read
				// afterwards.
				tempChar.followingChar = unpackingCharacterGameId(charSubStr[1]);
				tempChar.followersCharList = unpackingCharacterGameIdList(charSubStr[2],charListCount);
				retList.Add(tempChar);
			}
		}
		return retList;
	}
	/// <summary>
	/// A null leader is written as -1 so the field is never empty.
	/// </summary>
	private string packingCharacterGameId(CharacterClass sendChar){
		string retString = string.Empty;
		if(sendChar != null){
			retString += (sendChar.inGameid) + "/DHC/";
		}else{
			retString += ("-1") + "/DHC/";
		}
		return retString;
	}
	/// <summary>
	/// An empty string leaves inGameid at the CharacterClass default; otherwise the part before
	/// "/DHC/" is parsed, -1 included.
	/// </summary>
	private CharacterClass unpackingCharacterGameId(string packString){
		CharacterClass retThis = new CharacterClass();
		if(packString != string.Empty){
			string[] charStr = packString.Split(new string[]{"/DHC/"},System.StringSplitOptions.None);
			retThis.inGameid = int.Parse(charStr[0]);
		}
		return retThis;
	}
	/// <summary>
	/// The dice is one record of eight fields ending in "/DHD/". It is read without a null check,
	/// so every player being packed needs a dice.
	/// </summary>
	private string packingDice(ItemClass sendDice){
		string retString = string.Empty;
		retString += (sendDice.id) + "/DHD/";
		retString += (sendDice.lv) + "/DHD/";
		retString += (sendDice.statsGold.ToString(CultureInfo.InvariantCulture)) + "/DHD/";
		retString += (sendDice.statsExp.ToString(CultureInfo.InvariantCulture)) + "/DHD/";
		retString += (sendDice.statsScore.ToString(CultureInfo.InvariantCulture)) + "/DHD/";
		retString += (sendDice.statsDiceControl.ToString(CultureInfo.InvariantCulture)) + "/DHD/";
		retString += (sendDice.statsLuck.ToString(CultureInfo.InvariantCulture)) + "/DHD/";
		retString += (sendDice.rank) + "/DHD/";
		return retString;
	}
	/// <summary>
	/// There is no empty check, so the player record must carry a full dice entry of at least eight
	/// parts.
	/// </summary>
	private ItemClass unpackingDice(string packString){
		ItemClass retThis = new ItemClass();
		string[] diceStr = packString.Split(new string[]{"/DHD/"},System.StringSplitOptions.None);
		retThis.id = int.Parse(diceStr[0]);
		retThis.lv = int.Parse(diceStr[1]);
		retThis.statsGold = float.Parse(diceStr[2], CultureInfo.InvariantCulture);
		retThis.statsExp = float.Parse(diceStr[3], CultureInfo.InvariantCulture);
		retThis.statsScore = float.Parse(diceStr[4], CultureInfo.InvariantCulture);
		retThis.statsDiceControl = float.Parse(diceStr[5], CultureInfo.InvariantCulture);
		retThis.statsLuck = float.Parse(diceStr[6], CultureInfo.InvariantCulture);
		retThis.rank = (diceStr[7]);
		return retThis;
	}
	/// <summary>
	/// Items use "/DHI/" between fields and "/DHEI/" between records, with floats in the invariant
	/// culture; rank is free text and must avoid those delimiters.
	/// </summary>
	private string packingItems(List<ItemClass> sendItem){
		string retString = string.Empty;
		for(int i=0;i<sendItem.Count;i++){
			ItemClass sendThis = sendItem[i];
			retString += (sendThis.id) + "/DHI/";
			retString += (sendThis.lv) + "/DHI/";
			retString += (sendThis.statsGold.ToString(CultureInfo.InvariantCulture)) + "/DHI/";
			retString += (sendThis.statsExp.ToString(CultureInfo.InvariantCulture)) + "/DHI/";
			retString += (sendThis.statsScore.ToString(CultureInfo.InvariantCulture)) + "/DHI/";
			retString += (sendThis.statsDiceControl.ToString(CultureInfo.InvariantCulture)) + "/DHI/";
			retString += (sendThis.statsLuck.ToString(CultureInfo.InvariantCulture)) + "/DHI/";
			retString += (sendThis.rank) + "/DHI/";
			if(i != sendItem.Count-1){
				retString += "/DHEI/";
			}
		}
		return retString;
	}
	/// <summary>
	/// An empty string means no items; otherwise each record is read by position like the dice.
	/// </summary>
	private List<ItemClass> unpackingItems(string packString){
		List<ItemClass> retList = new List<ItemClass>();
		if(packString != string.Empty){
			string[] itemStr = packString.Split(new string[]{"/DHEI/"},System.StringSplitOptions.None);
			for(int i=0;i<itemStr.Length;i++){
				ItemClass tempItem = new ItemClass();
				string[] itemSubStr = itemStr[i].Split(new string[]{"/DHI/"},System.StringSplitOptions.None);
				print("ItemSubString"+itemSubStr);
				tempItem.id = int.Parse(itemSubStr[0]);
				tempItem.lv = int.Parse(itemSubStr[1]);
				tempItem.statsGold = float.Parse(itemSubStr[2], CultureInfo.InvariantCulture);
				tempItem.statsExp = float.Parse(itemSubStr[3], CultureInfo.InvariantCulture);
				tempItem.statsScore = float.Parse(itemSubStr[4], CultureInfo.InvariantCulture);
				tempItem.statsDiceControl = float.Parse(itemSubStr[5], CultureInfo.InvariantCulture);
				tempItem.statsLuck = float.Parse(itemSubStr[6], CultureInfo.InvariantCulture);
				tempItem.rank = (itemSubStr[7]);
				retList.Add(tempItem);
			}
		}
		return retList;
	}
	/// <summary>
	/// Same eight-field layout as the dice, with "/DHPET/" as the delimiter.
	/// </summary>
	private string packingPet(PetClass sendPet){
		string retString = string.Empty;
		retString += sendPet.id + "/DHPET/";
		retString += sendPet.lv + "/DHPET/";
		retString += sendPet.statsGold.ToString(CultureInfo.InvariantCulture) + "/DHPET/";
		retString += sendPet.statsExp.ToString(CultureInfo.InvariantCulture) + "/DHPET/";
		retString += sendPet.statsScore.ToString(CultureInfo.InvariantCulture) + "/DHPET/";
		retString += sendPet.statsDiceControl.ToString(CultureInfo.InvariantCulture) + "/DHPET/";
		retString += sendPet.statsLuck.ToString(CultureInfo.InvariantCulture) + "/DHPET/";
		retString += sendPet.rank + "/DHPET/";
		return retString;
	}
	/// <summary>
	/// Reads the eight fields in packingPet's order; there is no empty check.
	/// </summary>
	private PetClass unpackingPet(string packString){
		PetClass retThis = new PetClass();
		string[] petStr = packString.Split(new string[]{"/DHPET/"},System.StringSplitOptions.None);
		retThis.id =int.Parse( petStr[0]);
		retThis.lv =int.Parse( petStr[1]);
		retThis.statsGold =float.Parse( petStr[2], CultureInfo.InvariantCulture);
		retThis.statsExp =float.Parse( petStr[3], CultureInfo.InvariantCulture);
		retThis.statsScore =float.Parse( petStr[4], CultureInfo.InvariantCulture);
		retThis.statsDiceControl =float.Parse( petStr[5], CultureInfo.InvariantCulture);
		retThis.statsLuck =float.Parse( petStr[6], CultureInfo.InvariantCulture);
		retThis.rank = (petStr[7]);
		return retThis;
	}
	/// <summary>
	/// Cards use "/DHA/" between fields and "/DHEA/" between records. cardUniqueSlot, cardName and
	/// cardDesc are written as they are, so they must not contain these or any enclosing delimiter.
	/// </summary>
	private string packingCardList(List<ActiveCardClass> sendCardList){
		string retString = string.Empty;
		for(int i=0;i<sendCardList.Count;i++){
			ActiveCardClass sendThis = sendCardList[i];
			retString += (sendThis.cardIDInt) + "/DHA/";
			retString += ((int)sendThis.status) + "/DHA/";
			retString += ((int)sendThis.location) + "/DHA/";
			retString += (sendThis.cardUniqueSlot) + "/DHA/";
			retString += (sendThis.callSkillID) + "/DHA/";
			retString += (sendThis.cardName) + "/DHA/";
			retString += (sendThis.cardDesc) + "/DHA/";
			if(i != sendCardList.Count-1){
				retString += "/DHEA/";
			}
		}
		return retString;
	}
	/// <summary>
	/// An empty string means no cards; otherwise each record is split and read by position.
	/// </summary>
	private List<ActiveCardClass> unpackingCardList(string packString){
		List<ActiveCardClass> retList = new List<ActiveCardClass>();
		if(packString != string.Empty){
			string[] cardStr = packString.Split(new string[]{"/DHEA/"},System.StringSplitOptions.None);
			for(int i=0;i<cardStr.Length;i++){
				ActiveCardClass tempCard = new ActiveCardClass();
				string[] cardSubStr = cardStr[i].Split(new string[]{"/DHA/"},System.StringSplitOptions.None);
				tempCard.cardIDInt = int.Parse(cardSubStr[0]);
				tempCard.status = (ActiveCardClass.CardStatus)int.Parse(cardSubStr[1]);
				tempCard.location = (ActiveCardClass.CardLocation)int.Parse(cardSubStr[2]);
				tempCard.cardUniqueSlot = (cardSubStr[3]);
				tempCard.callSkillID = int.Parse(cardSubStr[4]);
				tempCard.cardName =(cardSubStr[5]);
				tempCard.cardDesc = (cardSubStr[6]);
				retList.Add(tempCard);
			}
		}
		return retList;
	}
	/// <summary>
	/// Each status is type as int, turnInt and statusValue, each ending in "/DHS/", with "/DHES/"
	/// between records.
	/// </summary>
	private string packingStatusList(List<StatusClass> statList){
		string retString = string.Empty;
		for(int i=0;i<statList.Count;i++){
			StatusClass tempStat = statList[i];
			retString += ((int)tempStat.type) + "/DHS/";
			retString += (tempStat.turnInt) + "/DHS/";
			retString += (tempStat.statusValue) + "/DHS/";
			if(i != statList.Count-1){
				retString += "/DHES/";
			}
		}
		return retString;
	}
	/// <summary>
	/// An empty string means no statuses; otherwise each record's three fields are parsed as ints.
	/// </summary>
	private List<StatusClass> unpackingStatusList(string packString){
		List<StatusClass> retList = new List<StatusClass>();
		if(packString != string.Empty){
			string[] statStr = packString.Split(new string[]{"/DHES/"},System.StringSplitOptions.None);
			for(int i=0;i<statStr.Length;i++){
				StatusClass stat = new StatusClass();
				string[] statSubStr = statStr[i].Split(new string[]{"/DHS/"},System.StringSplitOptions.None);
				stat.type = (StatusClass.StatusType)int.Parse(statSubStr[0]);
				stat.turnInt = int.Parse(statSubStr[1]);
				stat.statusValue = int.Parse(statSubStr[2]);
				retList.Add(stat);
			}
		}
		return retList;
	}
	/// <summary>
	/// Each skill is 23 fields ending in "/DHK/", with "/DHEK/" between records. Enums go out as
	/// ints, and the text fields (name, callSkill strings, animations, extraString) are written as
	/// they are.
	/// </summary>
	private string packingSkillList(List<SkillClass> skillList){
		string retString = string.Empty;
		for(int i=0;i<skillList.Count;i++){
			SkillClass tempSkill = skillList[i];
			retString += tempSkill.id + "/DHK/";
			retString += tempSkill.name + "/DHK/";
			retString += ((int)tempSkill.skillFrom) + "/DHK/";
			retString += ((int)tempSkill.checkOn) + "/DHK/";
			retString += ((int)tempSkill.direction) + "/DHK/";
			retString += (tempSkill.rangeStart) + "/DHK/";
			retString += (tempSkill.rangeEnd) + "/DHK/";
			retString += ((int)tempSkill.effectToTarget) + "/DHK/";
			retString += ((int)tempSkill.condition) + "/DHK/";
			retString += ((int)tempSkill.effect) + "/DHK/";
			retString += ((int)tempSkill.vEffect) + "/DHK/";
			retString += (tempSkill.chance) + "/DHK/";
			retString += (tempSkill.valueStart) + "/DHK/";
			retString += (tempSkill.valueEnd) + "/DHK/";
			retString += (tempSkill.roundEffect) + "/DHK/";
			retString += (tempSkill.callSkillForSelf) + "/DHK/";
			retString += (tempSkill.callSkillForTarget) + "/DHK/";
			retString += (tempSkill.sAnimation) + "/DHK/";
			retString += (tempSkill.oAnimation) + "/DHK/";
			retString += ((int)tempSkill.oEmotion) + "/DHK/";
			retString += ((int)tempSkill.usePerTurn) + "/DHK/";
			retString += ((int)tempSkill.nextAction) + "/DHK/";
			retString += (tempSkill.extraString) + "/DHK/";
			if(i != skillList.Count-1){
				retString += "/DHEK/";
			}
		}
		return retString;
	}
	/// <summary>
	/// Reads the 23 fields by position; any change to packingSkillList's order has to be mirrored
	/// here.
	/// </summary>
	private List<SkillClass> unpackingSkillList(string packString){
		List<SkillClass> retList = new List<SkillClass>();
		if(packString != string.Empty){
			string[] skillStr = packString.Split(new string[]{"/DHEK/"},System.StringSplitOptions.None);
			for(int i=0;i<skillStr.Length;i++){
				SkillClass tempSkill = new SkillClass();
				string[] skillSubStr = skillStr[i].Split(new string[]{"/DHK/"},System.StringSplitOptions.None);
				tempSkill.id = int.Parse(skillSubStr[0]);
				tempSkill.name = (skillSubStr[1]);
				tempSkill.skillFrom = (SkillClass.SkillFrom)int.Parse(skillSubStr[2]);
				tempSkill.checkOn = (SkillClass.CheckOn)int.Parse(skillSubStr[3]);
				tempSkill.direction = (SkillClass.Direction)int.Parse(skillSubStr[4]);
				tempSkill.rangeStart =int.Parse( skillSubStr[5]);
				tempSkill.rangeEnd = int.Parse(skillSubStr[6]);
				tempSkill.effectToTarget = (SkillClass.EffectToTarget)int.Parse(skillSubStr[7]);
				tempSkill.condition = (SkillClass.Condition)int.Parse(skillSubStr[8]);
				tempSkill.effect = (SkillClass.Effect)int.Parse(skillSubStr[9]);
				tempSkill.vEffect = (SkillClass.VEffect)int.Parse(skillSubStr[10]);
				tempSkill.chance = int.Parse(skillSubStr[11]);
				tempSkill.valueStart = int.Parse(skillSubStr[12]);
				tempSkill.valueEnd = int.Parse(skillSubStr[13]);
				tempSkill.roundEffect = int.Parse(skillSubStr[14]);
				tempSkill.callSkillForSelf = (skillSubStr[15]);
				tempSkill.callSkillForTarget = (skillSubStr[16]);
				tempSkill.sAnimation = (skillSubStr[17]);
				tempSkill.oAnimation = (skillSubStr[18]);
				tempSkill.oEmotion = (SkillClass.EmotionSkill)int.Parse(skillSubStr[19]);
				tempSkill.usePerTurn = (SkillClass.UsedPerTurn)int.Parse(skillSubStr[20]);
				tempSkill.nextAction = (SkillClass.NextAction)int.Parse(skillSubStr[21]);
				tempSkill.extraString = (skillSubStr[22]);
				retList.Add(tempSkill);
			}
		}
		return retList;
	}
	/// <summary>
	/// Each point becomes "x,y,z/DHV3/" with invariant-culture floats, so (1.5, 0, 2) gives
	/// "1.5,0,2/DHV3/". A comma-decimal locale would write "1,5" and break the comma split on the
	/// reading side.
	/// </summary>
	private string packingV3List(List<Vector3> sendV3List){
		string retString = string.Empty;
		for(int i=0;i<sendV3List.Count;i++){
			Vector3 tempV3 = sendV3List[i];
			retString += tempV3.x.ToString(CultureInfo.InvariantCulture) + "," + tempV3.y.ToString(CultureInfo.InvariantCulture) + "," + tempV3.z.ToString(CultureInfo.InvariantCulture) + "/DHV3/";
		}
		return retString;
	}
	/// <summary>
	/// The trailing delimiter leaves an empty last element, and an empty list packs to one empty
	/// element; both are skipped by the check below.
	/// </summary>
	private List<Vector3> unpackingV3List(string packString){
		List<Vector3> retList = new List<Vector3>();
		string[] v3Str = packString.Split(new string[]{"/DHV3/"},System.StringSplitOptions.None);
		for(int i=0;i<v3Str.Length;i++){
			if(v3Str[i] != string.Empty){
				string[] v3SubStr = v3Str[i].Split(new string[]{","},System.StringSplitOptions.None);
				retList.Add(new Vector3(float.Parse(v3SubStr[0], CultureInfo.InvariantCulture),float.Parse(v3SubStr[1], CultureInfo.InvariantCulture),float.Parse(v3SubStr[2], CultureInfo.InvariantCulture)));
			}
		}
		return retList;
	}
	/// <summary>
	/// Each value is followed by ';', so [3, 5] becomes "3;5;" and an empty list becomes an empty
	/// string.
	/// </summary>
	private string packingIntList(List<int> intList){
		string retString = string.Empty;
		for(int i=0;i<intList.Count;i++){
			retString += (intList[i]).ToString() + ";";
		}
		return retString;
	}
	/// <summary>
	/// Splitting "3;5;" gives "3", "5" and "", and the empty part is skipped, returning [3, 5]; an
	/// empty string returns an empty list.
	/// </summary>
	private List<int> unpackingIntList(string packString){
		List<int> retList = new List<int>();
		string[] intStr = packString.Split(new string[]{";"},System.StringSplitOptions.None);
		for(int i=0;i<intStr.Length;i++){
			if(intStr[i] != string.Empty){
				retList.Add(int.Parse(intStr[i]));
			}
		}
		return retList;
	}
}
