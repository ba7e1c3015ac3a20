/*
 * Fades the CanvasGroup over fadeTime seconds. FadeIn activates the object and goes from 0 to 1;
 * FadeOut goes from the current alpha to 0, then deactivates the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CanvasGroup))]
public class UIFade : MonoBehaviour {
	public float fadeTime = 0.5f;

	public void FadeIn() {
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(Fade(0f, 1f, false));
	}

	public void FadeOut() {
		// Unity can't start a coroutine on an inactive object, so a hidden one is skipped.
		if(!gameObject.activeInHierarchy)
			return;
		StopAllCoroutines();
		StartCoroutine(Fade(GetComponent<CanvasGroup>().alpha, 0f, true));
	}

	IEnumerator Fade(float from, float to, bool hideAtEnd) {
		CanvasGroup group = GetComponent<CanvasGroup>();
		float count = 0f;
		group.alpha = from;
		while(count < fadeTime) {
			count += Time.deltaTime;
			group.alpha = Mathf.Lerp(from, to, count / fadeTime);
			yield return null;
		}
		group.alpha = to;
		if(hideAtEnd)
			gameObject.SetActive(false);
	}
}
