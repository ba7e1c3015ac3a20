/*
 * Plain data for one pet: id, level, rank text and five float stats.
 */
using UnityEngine;

public class PetClass {
	public int						id;
	public int						lv;
	public string					rank = string.Empty;
	public float					statsGold;
	public float					statsExp;
	public float					statsScore;
	public float					statsDiceControl;
	public float					statsLuck;
}
