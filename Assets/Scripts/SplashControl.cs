/*
 * Plays the splash sequence: after one second it fades the overlay Image from opaque to clear,
 * then, through nested callbacks, waits four seconds and fades it back to opaque before loading
 * LoginScene. Each fade first snaps alpha to its start value, waits, then steps alpha by
 * Time.smoothDeltaTime each frame, so a full fade takes about a second at speed 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashControl : MonoBehaviour {
	public Image fadeColorObject;

	void Start () {

		StartCoroutine(PlayMovTex(null,1));

		StartCoroutine(FadeWhite(()=>{
			StartCoroutine(FadeBlack(()=>{
				Application.LoadLevel("LoginScene");
			},4));
		},1));
	}

	public System.Collections.IEnumerator PlayMovTex(Callback callback,float deley) {  
		yield return new WaitForSeconds(deley);
		
		if (callback != null) {
			callback();
		}
	}

	public System.Collections.IEnumerator FadeBlack(Callback callback,float deley) {  
		float speed =1;
		fadeColorObject.color = new Color(fadeColorObject.color.r, fadeColorObject.color.g, fadeColorObject.color.b, 0);
		yield return new WaitForSeconds(deley);
		while (fadeColorObject.color.a < 1) {
			fadeColorObject.color  += new Color(0,0,0,1) * speed * Time.smoothDeltaTime;
			yield return null;
		}
		if (callback != null) {
			callback();
		}
	}
	
	public IEnumerator FadeWhite(Callback callback,float deley) { 
		float speed =1;
		fadeColorObject.color = new Color(fadeColorObject.color.r, fadeColorObject.color.g, fadeColorObject.color.b, 1);
		yield return new WaitForSeconds(deley);
		while (fadeColorObject.color.a > 0) {
			fadeColorObject.color -= new Color(0,0,0,1) * speed * Time.smoothDeltaTime;
			yield return null;
		}
		if (callback != null) {
			callback();
		}
		
	}
	/// <summary>
	/// Parameterless callback run when a coroutine finishes; a null callback is skipped.
	/// </summary>
	public delegate void Callback();
	private static Callback adi;
}
