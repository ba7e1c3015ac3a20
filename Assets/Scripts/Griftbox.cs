/*
 * A serializable pair of an item id and its value, one for each gift box.
 */
using UnityEngine;

[System.Serializable]
public class Griftbox {
	public string itemID;
	public int value;
}
