using UnityEngine;

// The game's ads: no ad network can be had here, so nothing is shown and nothing is rewarded.
public class Ads : MonoBehaviour {

	public static Ads instance;

	void Awake() {
		// Each new Ads replaces instance; earlier copies are not destroyed.
		instance = this;
	}

	public void Init() {
		Debug.Log("Ads : no ad network");
	}
}
