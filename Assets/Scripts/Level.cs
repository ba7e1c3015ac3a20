/*
 * A plain pair of a level number and a percent value.
 */
using UnityEngine;
using System.Collections;

public class Level {

	public int level;
	public float percent;
}
