/*
 * Caches the attached Button on Start; ShowText and HideText only write a log line each.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonState : MonoBehaviour {

	Button button;

    

	// Use this for initialization
	void Start () 
	{
		button = GetComponent<Button>();
	}
    public void ShowText()
    {
        Debug.Log("SHOW");
    }
    public void HideText()
    {
        Debug.Log("HIDE");
    }	
}
