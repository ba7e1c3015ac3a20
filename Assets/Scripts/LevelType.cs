/// <summary>
/// Lists four kinds, Hero, Dice, Pet and Item, that a LevelType value can name.
/// </summary>
public enum LevelType {
	Hero,
	Dice,
	Pet,
	Item
}
