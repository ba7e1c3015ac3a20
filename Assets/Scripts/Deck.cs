using UnityEngine;
using UnityEngine.UI;

// The deck model UIShop opens: the card drawn shows its picture, name and description on it.
public class Deck : MonoBehaviour {
	/// <summary>
	/// Holds only references to UI elements. The class has no logic of its own.
	/// </summary>
	public Image imgCard;
	public Text nameCard;
	public Text discriptionCard;
}
