/*
 * Builds and shows a detail window for one player in the current match. PrepareAsset must run
 * first: it reads every player in the game's player list into an InfoDat snapshot and spawns each
 * player's hero and pet model, hidden, under playerPos and petPos in player order. ShowInfoData
 * then fills the window from one snapshot and shows only that player's models, toggling children
 * by index. AssignFunction is how list buttons open the window for their player.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGamePlayerInfo : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake so other scripts can reach the one active window through this field.
	/// </summary>
	public static InGamePlayerInfo myInstant;
	public GameObject infoWindow;
	public Text level;
	public Text pname;
	public Text gold;
	public Text score;
	public Text exp;
	public Text control;
	public Text luck;
	public Image[] fillStat;
	public Transform playerPos;
	public Transform playerStar;
	public Transform petPos;
	public Transform petStar;
	public Image diceImg;
	public Transform diceStar;
	public Image[] itemImg;
	public Text[] itemLevel;
	public Transform[] itemRank;
	public GameObject addFriend;

	InfoDat[] infoData;
	/// <summary>
	/// Size of infoData; ShowInfoData also uses it as the count of model children under playerPos
	/// and petPos.
	/// </summary>
	int pnum=0;//number of player

	void Awake(){
		myInstant=this;	
	}

	void Start () {
	
	}
	
	public void PrepareAsset(){
		print("EnterPrepareAsset");
		MainGameClass mg = GameMainScrip.myInstant.thisGame;
		pnum = mg.playerList.Count;
		infoData = new InfoDat[pnum];
		// One child goes under playerPos and one under petPos per player, in the same order as
		// playerList, so child i belongs to player i.
		for(int i=0;i<pnum;i++){
			PlayerClass p=mg.playerList[i];
			infoData[i] = new InfoDat();
			infoData[i].level= p.lv;
			infoData[i].name = p.name;
			infoData[i].scoreStat=p.sumScore;
			infoData[i].goldStat=p.sumGold;
			infoData[i].expStat=p.sumExp;
			infoData[i].controlStat=p.sumControl;
			infoData[i].luckStat=p.sumLuck;
			// The asset name is the first character's id padded to four digits, e.g. id 7 gives
			// "Hero0007".
			infoData[i].playerModel=LoadingAssetBundle.Instance.InstantiateABs("Hero"+p.characterList[0].id.ToString("D4"),playerPos.position, Quaternion.identity);
			infoData[i].playerModel.transform.SetParent(playerPos);
			infoData[i].playerModel.transform.localScale = Vector3.one*100;
			infoData[i].playerModel.SetActive(false);
			infoData[i].playerRank = GetRankInt(p.characterList[0].rank);
			int pet = GetPetIndex(p);
			// A pet only counts when GetPetIndex finds it after index 0. Otherwise an empty
			// GameObject is parented instead, so petPos still gets exactly one child per player.
			if(pet > 0){
				infoData[i].petModel=LoadingAssetBundle.Instance.InstantiateABs("Pet"+p.characterList[pet].id.ToString("D4"),petPos.position, Quaternion.identity);
				infoData[i].petModel.transform.SetParent(petPos); 
				infoData[i].petModel.transform.localScale = Vector3.one*100;
				infoData[i].petRank = GetRankInt(p.characterList[pet].rank);
			}else{
				infoData[i].petModel = new GameObject();
				// A rank of -1 matches no star child, so no pet star is lit.
				infoData[i].petRank = -1;
			}
			infoData[i].petModel.SetActive(false);
			infoData[i].petModel.transform.SetParent(petPos); 

			infoData[i].diceImg=LoadingAssetBundle.Instance.LoadSpriteABs("DiceUIIN"+p.dice.id.ToString("D4"));
			infoData[i].diceRank = GetRankInt(p.dice.rank);

			infoData[i].itemSpr=new Sprite[3];
			infoData[i].itemLevel=new int[3];
			infoData[i].itemRank=new int[3];
			// There are always three item slots. Slots beyond the player's item count get level
			// -1, which ShowInfoData treats as empty.
			for(int j=0;j<3;j++){
				if(j<p.itemList.Count){
				infoData[i].itemSpr[j]=LoadingAssetBundle.Instance.LoadSpriteABs("ItemUI"+p.itemList[j].id.ToString("D4"));
				infoData[i].itemLevel[j]=p.itemList[j].lv;
				infoData[i].itemRank[j] = GetRankInt(p.itemList[j].rank);
				}else{
					infoData[i].itemSpr[j]=new Sprite();
					infoData[i].itemLevel[j]=-1;
					infoData[i].itemRank[j]=0;
				}
			}

		}
	}
	public void ShowInfoData(int id){
		level.text=infoData[id].level.ToString();
		pname.text=infoData[id].name;
		gold.text=infoData[id].goldStat.ToString();;
		score.text=infoData[id].scoreStat.ToString();;
		exp.text=infoData[id].expStat.ToString();;
		control.text=infoData[id].controlStat.ToString();;
		luck.text=infoData[id].luckStat.ToString();;
		// Stats are shown as a share of 100, e.g. a gold stat of 45 fills the bar to 0.45.
		fillStat[0].fillAmount=infoData[id].goldStat/100f;
		fillStat[1].fillAmount=infoData[id].scoreStat/100f;
		fillStat[2].fillAmount=infoData[id].expStat/100f;
		fillStat[3].fillAmount=infoData[id].controlStat/100f;
		fillStat[4].fillAmount=infoData[id].luckStat/100f;

		// This relies on each player having exactly one model under playerPos and one under
		// petPos, as PrepareAsset sets up.
		for(int i=0;i<pnum;i++){
			playerPos.GetChild(i).gameObject.SetActive(i==id);
			petPos.GetChild(i).gameObject.SetActive(i==id);
		}
		diceImg.sprite=infoData[id].diceImg;
		for(int i=0;i<3;i++){
			print("infoData[id].itemLevel[i]: "+infoData[id].itemLevel[i]);
			// Empty slots have level -1, so they are hidden by clearing the sprite and making the
			// image fully transparent.
			if(infoData[id].itemLevel[i]>0){
			itemImg[i].sprite=infoData[id].itemSpr[i];
			itemImg[i].color=Color.white;
			itemLevel[i].text="Lv."+infoData[id].itemLevel[i].ToString();
			}else{
				itemImg[i].sprite=null;
				itemImg[i].color=Color.clear;
				itemLevel[i].text=string.Empty;
			}
		}

		// Star children are indexed by rank (C=0, R=1, E=2, U=3). Only the child equal to the rank
		// is lit, so -1 lights none. All star groups are assumed to have at least as many children
		// as playerStar.
		for(int i=0;i<playerStar.childCount;i++){
			playerStar.GetChild(i).gameObject.SetActive(i==infoData[id].playerRank);
			petStar.GetChild(i).gameObject.SetActive(i==infoData[id].petRank);
			diceStar.GetChild(i).gameObject.SetActive(i==infoData[id].diceRank);

			for(int j=0;j<3;j++){
				itemRank[j].GetChild(i).gameObject.SetActive(i==infoData[id].itemRank[j]);
			}
		}


		infoWindow.SetActive(true);
	}

	public void AssignFunction(Button btn,int id){
		// The listener captures id, so each button keeps showing its own player.
		btn.onClick.AddListener(delegate{
			ShowInfoData(id);
		});
	}

	int GetPetIndex(PlayerClass player){
		for(int i=0;i<player.characterList.Count;i++){
			if(player.characterList[i].type == CharacterClass.CharType.pet){
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Unknown rank letters give -1, which leaves all stars off.
	/// </summary>
	int GetRankInt(string rname){
		switch (rname) {
		case "C":
			return 0;
		case "R":
			return 1;
		case "E":
			return 2;
		case "U":
			return 3;
		default:
			return -1;
		}
	}
}

/// <summary>
/// Snapshot of one player's display values and spawned assets, filled once by PrepareAsset.
/// </summary>
public class InfoDat{
	public int level;
	public string name;
	public float goldStat;
	public float scoreStat;
	public float expStat;
	public float controlStat;
	public float luckStat;
	public GameObject playerModel;
	public int playerRank;
	public GameObject petModel;
	public int petRank;
	public Sprite diceImg;
	public int diceRank;
	public Sprite[] itemSpr;
	public int[] itemLevel;
	public int[] itemRank;

}
