/*
 * Sets up the screen once at load: landscape-only autorotation, a 30 fps target, no sleep, and
 * logging enabled only when the IsDevelop preference is 1 or when running in the Windows editor.
 * Awake also publishes the instance in a static field. Start then runs a coroutine that forces
 * landscape if the screen is taller than wide, before restoring autorotation.
 */
using UnityEngine;
using System.Collections;

public class SetResolution : MonoBehaviour {

	public static SetResolution instant;
	public float scale = 0.5f;

	public void Awake()
	{
		instant = this;
		
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;

		if(Application.platform == RuntimePlatform.Android){
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}

		Application.targetFrameRate = 30;
		Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;

		if (PlayerPrefs.GetInt("IsDevelop") == 1) {
						Debug.logger.logEnabled = true;
				} else {
						if (Application.platform == RuntimePlatform.WindowsEditor) {
								Debug.logger.logEnabled = true;
						} else {
								Debug.logger.logEnabled = false;
						}
				}
	}

	void Start () {
        StartCoroutine(IESetRes());
	}
	
	public IEnumerator IESetRes(){
		
		yield return new WaitForSeconds(0.1f);
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		
		if(Screen.width < Screen.height ){
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
		
		yield return new WaitForSeconds(0.2f);
		// After 0.2 s, AutoRotation takes over, limited by the flags above to the two landscape
		// sides.
		Screen.orientation = ScreenOrientation.AutoRotation;
		yield return new WaitForSeconds(0.1f);
		
	}
	
	void OnLevelWasLoaded(int level) {
	}
}
