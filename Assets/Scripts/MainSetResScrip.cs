/*
 * After a one-second delay, limits autorotation to the two landscape orientations, forces
 * LandscapeLeft on Android or whenever the screen is taller than wide, caps the frame rate at 30
 * and keeps the screen from sleeping.
 */
using UnityEngine;
using System.Collections;

public class MainSetResScrip : MonoBehaviour {

	// Use this for initialization
	void  Start () {
	    StartCoroutine(IESetRes());
	}
    
    IEnumerator IESetRes()
    {
        yield return new WaitForSeconds(1f);

        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Turns any platform that is still in portrait at this point to landscape.
        if (Screen.width < Screen.height)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        yield return new WaitForSeconds(0.1f);
    }
}
