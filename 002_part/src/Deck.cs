using UnityEngine;
using UnityEngine.UI;

// The deck model's card face: the card that came out of a bought deck shows here (UIShop.WaitAnimationRandomCard).
public class Deck : MonoBehaviour
{
	public Image imgCard;
	public Text nameCard;
	public Text discriptionCard;
}
