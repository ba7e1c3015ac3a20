using UnityEngine;

//	The rolled dice: shows the number each die came up with.
public class DiceShowNumber : MonoBehaviour {
	[System.Serializable]
	public class DiceFace {
		public Transform[] dice;		//	one face a number, 1 to 6

		/// <summary>
		/// Activates only dice[number - 1]. For example, Show(3) leaves only dice[2] visible. A
		/// number outside 1..dice.Length hides every face.
		/// </summary>
		public void Show(int number){
			for(int i=0;i<dice.Length;i++){
				dice[i].gameObject.SetActive(i == number - 1);
			}
		}
	}
	public DiceFace diceLeft;
	public DiceFace diceRight;

	public void SetDiceNumberLeft(int number){
		diceLeft.Show(number);
	}

	public void SetDiceNumberRight(int number){
		diceRight.Show(number);
	}
}
