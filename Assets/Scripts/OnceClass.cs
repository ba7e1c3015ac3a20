/*
 * Pairs a character with a breakBool flag and holds no behaviour.
 */
using UnityEngine;

public class OnceClass {
	public CharacterClass			character;
	public bool						breakBool;
}
