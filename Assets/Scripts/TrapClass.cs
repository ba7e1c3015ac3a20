/*
 * Holds one trap's fields and has no behaviour of its own; trapType starts as none.
 */
using UnityEngine;

public class TrapClass {
	public enum TrapType{none,coin,material,obstracle,supply,trigger,underfoot,collectible};

	public int						trapId;
	public TrapType					trapType = TrapType.none;
	public int						callSkillID;
	public int						trapValue;
	public GameObject				obj;
}
