/*
 * On Start, waits 0.1 s, restricts autorotation to landscape, and forces landscape if the screen
 * is taller than wide. After 0.3 s more, it loads the scene at build index 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class SettingSceneScrip : MonoBehaviour {

	public static SettingSceneScrip myInstant;

	public GameObject canvasObj;

    private void Start()
    {
        StartCoroutine(IESetRes());
    }

    IEnumerator IESetRes()
    {

        yield return new WaitForSeconds(0.1f);
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;

        if (Screen.width < Screen.height)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        yield return new WaitForSeconds(0.2f);
		Screen.orientation = ScreenOrientation.AutoRotation;
        yield return new WaitForSeconds(0.1f);
		
        SceneManager.LoadScene(1);
    }
	
	/// <summary>
	/// Restarts the whole sequence, which also ends by loading scene 1; touchChangeScene loads it
	/// with no orientation step.
	/// </summary>
	public void touchSetRes()
	{
        StartCoroutine(IESetRes());
	}
	public void touchChangeScene(){
		SceneManager.LoadScene(1);
	}
	
	void OnGUI()
	{
	}
	
	void Update(){
	}
}
