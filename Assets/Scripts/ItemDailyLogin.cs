/*
 * Holds the UI parts of one daily login day: item image and text, day text and a stamp.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDailyLogin : MonoBehaviour {
	public Image imgItem;
	public Text textItem;
	public Text textDay;
	public GameObject stampItem;
}
