/*
 * Shows the Version string that PatchAndLogin saved in PlayerPrefs, or nothing if it's unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionDisplay : MonoBehaviour {


	// Use this for initialization
	void Start () {
        Text text = GetComponent<Text>();
        text.text = PlayerPrefs.GetString("Version");
	}
}
