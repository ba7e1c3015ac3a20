/*
 * Writes 2 to the mainMode PlayerPrefs key when setPresentMode is called.
 */
using UnityEngine;

public class InGameSetMainMode : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	void Update()
	{
	}
	
	public void setPresentMode()
	{
		PlayerPrefs.SetInt("mainMode",2);
	}
}
