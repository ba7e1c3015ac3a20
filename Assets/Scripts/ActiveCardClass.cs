/*
 * Holds one active card's data: its id, whether it can be used, where it lies (hand, bench or
 * discard), slot, skill, name and text.
 */
using UnityEngine;

public class ActiveCardClass {
	public enum CardStatus{useable,cantUse};
	public enum CardLocation{onHand,bench,discard};

	public int						cardIDInt;
	public CardStatus				status = CardStatus.useable;
	public CardLocation				location = CardLocation.bench;
	public string					cardUniqueSlot = string.Empty;
	public int						callSkillID;
	public string					cardName = string.Empty;
	public string					cardDesc = string.Empty;
}
