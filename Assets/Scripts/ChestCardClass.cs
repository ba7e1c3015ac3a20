using UnityEngine;//Unity Library for calling Unity Monobehaviour and other built in function
using UnityEngine.Events;//This library is for unity event

/// <summary>
/// Plain data class, not a MonoBehaviour, so cards are built with new and are never attached to a
/// GameObject.
/// </summary>
public class ChestCardClass {//This is the Custom Class that represents a card given from a chest
	public Type type;//This is the variable  to store the card type
	public enum Type{Gold,Gem,Score};//This is the variable which store the value in differents forms like  Gold,Gem and Score.

	public Grade grade;// This is the  variable to store the card grade
	public enum Grade{low,normal,high};//This is the  variable which store the value in differents forms like low,normal and high

	public int value;// This is the variable which store the actual value
	//for card back type card
	public int idInt = -1;// Id of the card, -1 by default
	public int randomPoint;
}
