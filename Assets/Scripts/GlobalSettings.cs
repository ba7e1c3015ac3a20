using UnityEngine;

/// <summary>
/// Process-wide settings kept as static fields, shared by every scene.
/// </summary>
public class GlobalSettings {

	// true while the game goes through a Photon room (RoomMatching), false for the offline game
	public static bool isOnline = false;
}
