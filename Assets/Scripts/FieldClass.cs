/*
 * Describes one board square: its kind (ladder, snake, jail, chest and so on), gotoFieldInt, two
 * lists of path points, and the traps and characters now on it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldClass {
	public enum FieldType{normal,ladder,endLadder,snake,endSnake,jail,chest,bigChest,luckyDraw};

	public FieldType				fieldType = FieldType.normal;
	public int						gotoFieldInt;
	public List<Vector3>			pathNormal = new List<Vector3>();
	public List<Vector3>			pathEvent = new List<Vector3>();
	public List<TrapClass>			trapOnList = new List<TrapClass>();
	public List<CharacterClass>		charOnList = new List<CharacterClass>();
	public GameObject				obj;
}
