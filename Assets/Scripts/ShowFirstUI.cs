using UnityEngine;

public class ShowFirstUI : MonoBehaviour {

	// Use this for initialization
	public void Start () {
        // Sets the flag each time this starts; nothing here clears it.
        PlayerPrefs.SetInt("ShowFirstUI", 1);
	}
	
}
