using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//	The lucky draw: the cards offered (lucky card ids are the skill ids 0 to 23) and their faces.
public class InGameLuckyDraw : MonoBehaviour {
	public static InGameLuckyDraw myInstant;
	/// <summary>
	/// Must not exceed allCardCount, because each draw removes one id from the pool.
	/// </summary>
	public int cardCount = 3;
	public int allCardCount = 24;

	void Awake () {
		myInstant = this;
	}

	//	Different cards for the player to pick one of, packed as "id,id,id,".
	public string randomCard(int playerIndex){
		List<int> cardPool = new List<int>();
		for(int i=0;i<allCardCount;i++){
			cardPool.Add(i);
		}
		string packString = string.Empty;
		for(int i=0;i<cardCount;i++){
			// Removing the drawn id keeps the picks distinct, e.g. "7,0,19," with a trailing
			// comma.
			int randomIndex = Random.Range(0, cardPool.Count);
			packString += cardPool[randomIndex] + ",";
			cardPool.RemoveAt(randomIndex);
		}
		return packString;
	}

	public void setFrontCardTo(Transform frontCardTran, int cardInt){
		// Loads from Resources by id, e.g. id 7 loads "LuckyCard7".
		frontCardTran.GetComponent<Image>().sprite = Resources.Load<Sprite>("Game/UI/LuckyDraw/LuckyCard" + cardInt);
		frontCardTran.GetComponentInChildren<Text>().text = InGameLocalizer.myInstant.GetLuckyDesc(cardInt);
	}
}
