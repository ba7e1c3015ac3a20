using UnityEngine;
using UnityEngine.UI;

//	One active card in the card menu: its picture, name and text, and which card it is.
public class ActiveCardHandler : MonoBehaviour {
	public Image cardImg;
	public Text cardName;
	public Text cardDesc;
	public int listID;
	public int skillID;
	/// <summary>
	/// Starts empty rather than null, like cardUniqueSlot on the card data.
	/// </summary>
	public string uniqueSlot = string.Empty;
}
