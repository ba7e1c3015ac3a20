using UnityEngine;
using System.Collections.Generic;

//	The materials this player picked up in the game, kept as the ids the game packs: "id,id,...,".
public class InGameMaterial : MonoBehaviour {
	public static InGameMaterial myInstant;
	private List<int> materialList = new List<int>();

	void Awake () {
		myInstant = this;
	}

	/// <summary>
	/// Replaces the list. Empty parts, such as the one after the trailing comma, are skipped.
	/// </summary>
	public void SetupMaterial(string packString){
		materialList.Clear();
		foreach(string idString in packString.Split(',')){
			if(idString != string.Empty){
				materialList.Add(int.Parse(idString));
			}
		}
	}

	/// <summary>
	/// One entry per unit, so repeats mean quantity: amount 3 of id 2 packs as "2,2,2,". An amount
	/// of zero or less adds nothing.
	/// </summary>
	public void AddMaterial(int materialId, int amount){
		for(int i=0;i<amount;i++){
			materialList.Add(materialId);
		}
	}

	public string GetMaterialString(){
		string retString = string.Empty;
		foreach(int materialId in materialList){
			retString += materialId + ",";
		}
		return retString;
	}
}
