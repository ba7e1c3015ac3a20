/*
 * Builds the end-of-match result screen. CallResult parses the ranking list, creates one hidden
 * result card per player under resultGroup, then hands off to SetSummary. SetSummary works out
 * each player's rewards from rank, in-game gains and percentage bonuses, and adds non-auto and
 * character bonuses through CalBonus. It then fills and reveals each card, and for the local
 * player saves the totals to PlayerPrefs, sends them through Data and updates quests. Afterwards
 * the Photon room is closed, and two seconds later SkipDisplay may jump every card to its totals;
 * the winner animation runs once every card has called FinishDisplay, or on a skip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class InGameResult : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awakened instance; other scripts reach the result screen
	/// through it.
	/// </summary>
	public static InGameResult myInstant;
	public Transform resultGroup;
	public Sprite[] skillSprite;

	/// <summary>
	/// One panel controller per player, indexed by player index, rebuilt on every CallResult.
	/// </summary>
	ResultPanelControl[] resultScript;
	public GameObject resultPanel;
	public GameObject continueBar;

	int playerNum = 0;
	int selfID = 0;
	/// <summary>
	/// Index of the player ranked 1; read by SetWinner and CalculateTitle.
	/// </summary>
	int winnernum = 0;
	/// <summary>
	/// Counts FinishDisplay calls; the winner animation starts when it equals playerNum.
	/// </summary>
	int finCount = 0;

	/// <summary>
	/// Per-player totals after every bonus; used by CalculateTitle, SkipDisplay and the data saved
	/// and sent for the local player.
	/// </summary>
	ResultStat[] finalGain;
	/// <summary>
	/// Stays false until two seconds after the summary starts, so SkipDisplay does nothing before
	/// then.
	/// </summary>
	bool skipAble = false;

	void Awake()
	{
		myInstant = this;
	}
	
	void Start()
	{
	}

	public void CallResult(string[] repacking)
	{	
		// Without a game controller selfID keeps its previous value (0 at first), and that value
		// decides which card is marked as the local player's.
		if(GameMainScrip.myInstant!=null){
			selfID = GameMainScrip.myInstant.iamPlayer.index;
		}

		// Removes cards left from any earlier call before the new ones are made.
		foreach(Transform child in resultGroup)
		{
			Destroy(child.gameObject);
		}

		// The last entry of repacking is not a rank and is skipped, so {"2","1","x"} gives two
		// players ranked 2 and 1; each rank entry must parse as an int or int.Parse throws.
		playerNum = repacking.Length-1;
		int[] packListRank = new int[playerNum];
		for(int i=0;i<playerNum;i++)
		{
			packListRank[i] = int.Parse(repacking[i]);
		}

		resultScript = new ResultPanelControl[playerNum];
		for(int i=0;i<playerNum;i++)
		{
			GameObject tempPanel = Instantiate(resultPanel);
			tempPanel.name = "ResultCard"+i;
			tempPanel.transform.SetParent(resultGroup); 
			tempPanel.transform.localPosition = new Vector3(0, 0, 0);
			tempPanel.transform.localRotation = Quaternion.identity;
			tempPanel.transform.localScale = new Vector3(1, 1, 1);
			resultScript[i] = tempPanel.GetComponent<ResultPanelControl>();
			if(i==selfID){
				resultScript[i].SetIsSelf();
			}
			// Cards stay hidden until SetSummary has filled them.
			tempPanel.SetActive(false);
		}

		SetSummary(packListRank);
	}

	/// <summary>
	/// Needs GameMainScrip.myInstant, since it reads the player list and local index directly;
	/// rankList[i], playerList[i] and resultScript[i] all refer to the same player.
	/// </summary>
	void SetSummary(int[] rankList)
	{
		int baseGold = 0,rankGold = 0,scoreIn = 0;
		int rankPlayer = 0;

		ResultStat[] resultList = new ResultStat[playerNum];
		finalGain = new ResultStat[playerNum];

		for(int i=0;i<playerNum;i++)
		{
			PlayerClass tempPlayer = GameMainScrip.myInstant.thisGame.playerList[i];

			//Temp ranking base gold cal
			rankPlayer = rankList[i];

			baseGold = 0;
			rankGold = 0;
			scoreIn = 0;

			// With playerNum 4, rank 1 gives countRanking 3 and baseGold 2000 plus the extra 500 =
			// 2500, while rank 4 gives countRanking 0 and baseGold 500; the rankGold set here is
			// always replaced by the rank chain below.
			int countRanking = playerNum-rankPlayer;
			baseGold += (countRanking+1)*500;
			if(countRanking == 3){
				baseGold += 500;
			}else{
				rankGold = -50;
			}

			if(rankPlayer == 1){
				rankGold = 50;
				scoreIn = 1000;
			}else if(rankPlayer == 2){
				rankGold = -50;
				scoreIn = 500;
			}else if(rankPlayer == 3){
				rankGold = -50;
				scoreIn = 250;
			}else{
				rankGold = -50;
				scoreIn = 100;
			}

			resultList[i] = new ResultStat();
			// Integer division: rank 1 (scoreIn 1000) with 1500 in-game score gives 50 + 2500/1000
			// = 52.
			resultList[i].rank = rankGold + ((scoreIn+tempPlayer.scoreGetInGame)/1000);
			resultList[i].score = scoreIn + tempPlayer.scoreGetInGame;
			resultList[i].gold = baseGold + tempPlayer.goldGetInGame;
			resultList[i].gem = tempPlayer.gemGetInGame;
			resultList[i].exp = tempPlayer.expGetInGame;

			float bonusScorePercent = tempPlayer.sumScore;
			float bonusExpPercent = tempPlayer.sumExp;
			float bonusGoldPercent = tempPlayer.sumGold;

			// Percent bonuses are whole numbers, so sumScore 10 turns a score of 2500 into 2750;
			// gold gets its bonus only when positive.
			resultList[i].score += Mathf.RoundToInt(resultList[i].score*(bonusScorePercent*0.01f)); 
			if(resultList[i].gold>0){
				resultList[i].gold += Mathf.RoundToInt(resultList[i].gold*(bonusGoldPercent*0.01f)); 
			}
			resultList[i].exp += Mathf.RoundToInt(resultList[i].exp*(bonusExpPercent*0.01f));

			// First stat row on the card, with no icon; CalBonus adds further rows.
			resultScript[i].AddStat(new int[]{resultList[i].rank,resultList[i].score,resultList[i].gold,resultList[i].exp},null);

			// finalGain starts as a copy of these totals and CalBonus adds to it, while resultList
			// keeps the values the bonuses are computed from.
			finalGain[i] = new ResultStat(-1,resultList[i].rank,resultList[i].score,resultList[i].gold,resultList[i].gem,resultList[i].exp);
			CalBonus(i,tempPlayer,resultList[i],finalGain[i]);

			// Only the local player's totals are saved, sent and counted toward quests.
			if(GameMainScrip.myInstant.iamPlayer.index == i){

				string packMater = InGameMaterial.myInstant.GetMaterialString();

				PlayerPrefs.SetInt("S1",finalGain[i].score);
				PlayerPrefs.SetInt("A2",finalGain[i].rank);
				PlayerPrefs.SetInt("Q3",finalGain[i].gold);
				PlayerPrefs.SetInt("W4",finalGain[i].gem);
				PlayerPrefs.SetInt("T6",finalGain[i].exp);
				PlayerPrefs.SetString("R5",packMater);

				int win = 0,lose = 0;
				// First place counts as a win, every other rank as a loss.
				if(rankList[i]==1){
					win = 1;
					UpdatingQuest.instance.UpdateQuest("Win", 1); // Update Quest
				}else{
					lose = 1;
					UpdatingQuest.instance.UpdateQuest("Lose", 1); // Update Quest
				}

				Data.Instance.SendDataPlayer(finalGain[i].score,finalGain[i].rank,finalGain[i].gold,finalGain[i].gem,finalGain[i].exp,
				                             win,lose,GetRemoveCard(tempPlayer),GameMainScrip.myInstant.iamPlayer.playerID,
				                             string.Empty,string.Empty,packMater,null);

				PlayerLog tempLog = InGameLog.log.GetThisPlayerLog();

				UpdatingQuest.instance.UpdateQuest("RollCount", tempLog.rollCount); // Update Quest
				UpdatingQuest.instance.UpdateQuest("MaxRoll", tempLog.maxRoll); // Update Quest
				UpdatingQuest.instance.UpdateQuest("WalkStep", tempLog.walkStep); // Update Quest
				UpdatingQuest.instance.UpdateQuest("Stair", tempLog.stair); // Update Quest
				UpdatingQuest.instance.UpdateQuest("Fall", tempLog.fall); // Update Quest
				UpdatingQuest.instance.UpdateQuest("ActivateTrap", tempLog.activateTrap); // Update Quest
				UpdatingQuest.instance.UpdateQuest("StuckTrap", tempLog.stuckTrap); // Update Quest
				UpdatingQuest.instance.UpdateQuest("EscapeTrap", tempLog.escapeTrap); // Update Quest
				UpdatingQuest.instance.UpdateQuest("SkipTurn", tempLog.skipTurn); // Update Quest
				UpdatingQuest.instance.UpdateQuest("LuckyDraw", tempLog.luckyDraw); // Update Quest
				UpdatingQuest.instance.UpdateQuest("ChestDraw", tempLog.chestDraw); // Update Quest
				UpdatingQuest.instance.UpdateQuest("SupplyDrop", tempLog.supplyDrop); // Update Quest
				UpdatingQuest.instance.UpdateQuest("HitObstacle", tempLog.hitObstacle); // Update Quest
				UpdatingQuest.instance.UpdateQuest("CardUsed", tempLog.cardUsed); // Update Quest
				UpdatingQuest.instance.UpdateQuest("Play", 1); // Update Quest
				UpdatingQuest.instance.UpdateQuest("GoldMaker", tempPlayer.goldGetInGame); // Update Quest
				UpdatingQuest.instance.UpdateQuest("ScoreRun", tempPlayer.scoreGetInGame); // Update Quest

			}

			// Records the winner's index for SetWinner and CalculateTitle.
			if(rankList[i]==1){
				winnernum = i;
			}

			resultScript[i].SetName(tempPlayer.name);
			// CalculateTitle reads finalGain[i], which is complete for this player by now.
			resultScript[i].SetTitle(CalculateTitle(i));
			// The avatar loads in a coroutine and may arrive after the card is shown.
			StartCoroutine(GetFBAvatar(i));

			// The first character's id is zero-padded to four digits, so id 12 loads
			// HeroUIFront0012.
			Sprite tempTexturePlayer = LoadingAssetBundle.Instance.LoadSpriteABs("HeroUIFront"+tempPlayer.characterList[0].id.ToString("D4"));
			resultScript[i].SetPlayerAvatar(tempTexturePlayer);	
		
			resultScript[i].gameObject.SetActive(true);
			resultScript[i].Initial();
		}

		// Closes and hides the Photon room once results are shown.
		PhotonNetwork.room.IsOpen = false;
		PhotonNetwork.room.IsVisible = false;

		StartCoroutine(CountdownSkipAble());
	}

	/// <summary>
	/// Requests a Facebook picture only when the player has an fbID; on a failed request the card
	/// keeps its current image.
	/// </summary>
	IEnumerator GetFBAvatar(int index)
	{
		string sprString = string.Empty;
		sprString = GameMainScrip.myInstant.thisGame.playerList[index].fbID;

		if(sprString!=string.Empty){
			WWW www = new WWW("https://graph.facebook.com/v2.4/"+sprString+"/picture");
			yield return www;
			
			if (www.error == null)
			{
				// The sprite covers the whole downloaded texture with a centred pivot.
				Rect rec = new Rect(0, 0, www.texture.width, www.texture.height);
				Vector2 pivot = new Vector2(0.5f, 0.5f);
				resultScript[index].SetFBImg(Sprite.Create (www.texture,rec,pivot));
			}
		}

		yield return null;
	}

	/// <summary>
	/// Adds bonuses to finalStat, computed from baseStat (the totals after percentage bonuses), and
	/// adds one card row per bonus that is not all zero.
	/// </summary>
	void CalBonus(int id,PlayerClass tempPlayer, ResultStat baseStat, ResultStat finalStat){

		// A player who never used auto play gets 10% more gold (only when gold is positive) and
		// exp, so 800 exp adds 80; the row uses skillSprite[0].
		if(tempPlayer.neverAuto == true){
			ResultStat nonAutoStat = new ResultStat();
			nonAutoStat.refid = 0;

			if(baseStat.gold>0){
				nonAutoStat.gold = Mathf.RoundToInt(baseStat.gold*0.10f);
			}
			nonAutoStat.exp = Mathf.RoundToInt(baseStat.exp*0.10f);

			finalStat.gold += nonAutoStat.gold;
			finalStat.exp  += nonAutoStat.exp;

			resultScript[id].AddStat(new int[]{nonAutoStat.rank,nonAutoStat.score,nonAutoStat.gold,nonAutoStat.exp},skillSprite[0]);
		}

		int playerUsingCharacter = tempPlayer.characterList.Count;
		for(int i=0;i<playerUsingCharacter;i++){

			ResultStat charBonus = new ResultStat();
			int level = tempPlayer.characterList[i].lv;
			float percent = 0f;

			// refid picks the skillSprite icon; character ids other than 0 and 1 give no bonus.
			switch(tempPlayer.characterList[i].id){
			case 0 :
				charBonus.refid = 1;
				// Exp bonus is the level in percent, with level 11 raised to 13%; gold uses
				// level/4 percent with integer division, so level 7 gives 1% and level 11 gives
				// 2%.
				percent = 0.01f*level;
				if(level==11){
					percent = 0.13f;
				}
				charBonus.exp = Mathf.RoundToInt(baseStat.exp*percent);
				if(baseStat.gold>0){
					percent = 0.01f*(level/4);
					charBonus.gold = Mathf.RoundToInt(baseStat.gold*percent);
				}
				break;
				
			case 1 :
				charBonus.refid = 2;
				level = tempPlayer.characterList[i].lv;
				// 1% at level 1 plus 2% per further level: level 3 gives 5%, so 400 exp adds 20.
				percent = 0.01f*(1+(level-1)*2);
				charBonus.exp = Mathf.RoundToInt(baseStat.exp*percent);
				break;

			default :
				charBonus.refid = -1;
				break;
			}

			if(charBonus.refid!=-1){
				finalStat.rank += charBonus.rank;
				finalStat.score += charBonus.score;
				finalStat.gold += charBonus.gold;
				finalStat.exp  += charBonus.exp;
				finalStat.gem += charBonus.gold;

				int count = 0;
				bool isNotZero = true;

				int[] listKaPoy = new int[]{charBonus.rank,charBonus.score,charBonus.gold,charBonus.exp};
				
				// count reaches 4 only when all four values are zero, and then no row is added.
				for(int j=0;j<4;j++){
					if(listKaPoy[j] == 0){
						count++;
					}
					if(count == 4){
						isNotZero = false;
					}
				}
				
				if(isNotZero){
					resultScript[id].AddStat(listKaPoy,skillSprite[charBonus.refid]);
				}
			}
		}
	}

	/// <summary>
	/// Each call marks one card as done; the winner animation starts when the count reaches
	/// playerNum.
	/// </summary>
	public void FinishDisplay()
	{
		finCount++;
		if (finCount == playerNum)
		{
			StartCoroutine(SetWinner(winnernum));
		}
	}

	public void SkipDisplay()
	{
		// Sets each card straight to its finalGain totals, clears skipAble so a skip happens once,
		// then starts the winner animation.
		if(skipAble){
			for(int i=0;i<playerNum;i++)
			{
				resultScript[i].JumpToStat(new int[]{finalGain[i].rank,finalGain[i].score,finalGain[i].gold,finalGain[i].exp});
			}
			skipAble = false;
			StartCoroutine(SetWinner(winnernum));
		}
	}

	IEnumerator CountdownSkipAble()
	{
		yield return new WaitForSeconds(2);
		skipAble = true;
	}

	IEnumerator SetWinner(int winNum)
	{
		resultScript[winNum].anim.SetTrigger("Win");
		
		for (int i = 0; i < playerNum; i++)
		{
			if (i != winNum)
			{
				resultScript[i].anim.SetTrigger("Lose");
				// (i - winNum)/|i - winNum| is -1 or 1, so each loser moves 30 units away from the
				// winner: with winNum 1, card 0 moves left and card 2 right.
				Vector3 pos = resultScript[i].transform.localPosition + Vector3.right * 30.0f * (i - winNum) / Mathf.Abs(i - winNum);
				StartCoroutine(MoveTo(resultScript[i].gameObject, pos, 0.1f));
			}
		}
		// continueBar appears one second after the win and lose triggers are set.
		yield return new WaitForSeconds(1.0f);
		continueBar.SetActive(true);

	}

	/// <summary>
	/// Advances by the share of time elapsed each frame; the final assignment leaves the object
	/// exactly on toPosition.
	/// </summary>
	IEnumerator MoveTo(GameObject senderObject, Vector3 toPosition, float time)
	{
		Vector3 startPosition = senderObject.transform.localPosition;
		float percentMove = 0;
		while (percentMove < 1f)
		{
			yield return null;
			percentMove += Time.deltaTime / time;
			senderObject.transform.localPosition = Vector3.Lerp(startPosition, toPosition, percentMove);
		}
		senderObject.transform.localPosition = toPosition;
	}

	/// <summary>
	/// Winner-only titles are checked first; if none applies, the general chain runs and its first
	/// matching condition wins.
	/// </summary>
	string CalculateTitle(int id){

		string title = string.Empty;

		InGameLog tempLog = InGameLog.log;
		InGameLocalizer locTitle = InGameLocalizer.myInstant;
		MainGameClass nowGame = GameMainScrip.myInstant.thisGame;

		if(id==winnernum){ // winner only
			// A winner with 3 falls and 2 activated traps gets title 1 even in round 4.
			if(tempLog.GetFallCount(id)+tempLog.GetActivateTrapCount(id)>=5){
				title = locTitle.GetTitle(1);
			}else if(nowGame.nowGameRound<=5){
				title = locTitle.GetTitle(2);				
			}else if(nowGame.nowGameRound<=7){
				title = locTitle.GetTitle(3);
			}

			if(title!=string.Empty){
				return title;
			}
		}

		// Gold is checked before score, so 6000 gold with 30000 score gives title 5, not 6.
		if(finalGain[id].gold>=10000){
			title = locTitle.GetTitle(4);
		}else if(finalGain[id].gold>=5000){
			title = locTitle.GetTitle(5);
		}else if(finalGain[id].score>=25000){
			title = locTitle.GetTitle(6);
		}else if(finalGain[id].score>=20000){
			title = locTitle.GetTitle(7);
		}else if(tempLog.GetMaxRoll(id)<7){
			title = locTitle.GetTitle(8);
		}else if(tempLog.GetStairCount(id)>=5){
			title = locTitle.GetTitle(9);
		}else if(tempLog.GetFallCount(id)>=5){
			title = locTitle.GetTitle(10);
		}else if(tempLog.GetActivateTrapCount(id)>=5){
			title = locTitle.GetTitle(11);
		}else if(tempLog.GetStuckTrapCount(id)>=3){
			title = locTitle.GetTitle(12);
		}else if(tempLog.GetLuckyCount(id)>=3){
			title = locTitle.GetTitle(13);
		}else if(tempLog.GetChestCount(id)>=3){
			title = locTitle.GetTitle(14);
		}else if(tempLog.GetHitObstracleCount(id)>=3){
			title = locTitle.GetTitle(15);
		}else if(tempLog.GetUseCardCount(id)>=5){
			title = locTitle.GetTitle(16);
		}else if(tempLog.GetRollCount(id)>=20){
			title = locTitle.GetTitle(17);
		}else if(tempLog.GetWalkCount(id)>=150){
			title = locTitle.GetTitle(18);
		}else{
			// Fallback when no condition matches.
			title = locTitle.GetTitle(-1);
		}

		return title;
	}

	/// <summary>
	/// Every card adds a comma and a discarded card first adds its slot: three cards with only the
	/// second discarded, slot 7, give ",7,,".
	/// </summary>
	string GetRemoveCard(PlayerClass player)
	{
		string returnString = string.Empty;
		for (int i=0; i<player.cardList.Count; i++)
		{
			if(player.cardList[i].location == ActiveCardClass.CardLocation.discard)
				returnString += player.cardList[i].cardUniqueSlot;
			returnString +=",";
		}
		return returnString;
	}

	public void BroadCastEmotion(int index)
	{
		if(GameMainScrip.myInstant!=null){
			// Sends the local player's index with the chosen emotion over MyPUN.
			MyPUN.myInstant.SendResultEmo(selfID,index);
		}
	}

	public void GetEmotion(int pindex,int emoindex)
	{
		// Shows the emotion on the card of player pindex.
		resultScript[pindex].ShowEmotion(emoindex);
	}
}

/// <summary>
/// Reward bundle; the parameterless constructor sets refid -1, which CalBonus treats as no bonus
/// source.
/// </summary>
public class ResultStat
{
	public int refid;
	public int baseid;
	public int rank;
	public int score;
	public int gold;
	public int gem;
	public int exp;

	public ResultStat(){
		refid = -1;
		rank = 0;
		score = 0;
		gold = 0;
		gem = 0;
		exp = 0;
	}
	
	public ResultStat(int id,int rnk,int scr,int gld,int gm,int ex){
		refid = id;
		rank = rnk;
		score = scr;
		gold = gld;
		gem = gm;
		exp = ex;
	}
}
