/*
 * Holds the name text, image and amount text for one promotion entry.
 */
using UnityEngine;

using UnityEngine.UI;

public class ItemInPurchasePromo : MonoBehaviour
{
	public Text name;
	public Image img;
	public Text amount;
} 
