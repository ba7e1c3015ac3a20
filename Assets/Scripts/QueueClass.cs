/*
 * One queued step: its Type, an int value with two flags, and the character it concerns.
 */
using UnityEngine;

public class QueueClass {
	public enum Type{non,walkValue,walkToField,endWalk,ladder,snake,jail,luckyDraw,chestDraw,getSupplyDrop,useSkill,waitAllFollowEndQueue};

	public Type						type = Type.non;
	public int						value;
	public bool						lastWalk;
	public bool						fixValue;
	public CharacterClass			character;
}
