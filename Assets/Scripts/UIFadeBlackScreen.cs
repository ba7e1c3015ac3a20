/*
 * Moves imageFade's alpha toward 1 or 0 at speed per second. Starting a fade stops the running
 * one, whose callback then never runs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;

public class UIFadeBlackScreen : MonoBehaviour {

	public static UIFadeBlackScreen instance;

	public Image imageFade;
	public float speed = 2f;

	void Awake()
	{
		instance = this;
	}

	public void FadeToBlack(UnityAction callback)
	{
		StopAllCoroutines();
		StartCoroutine(IEFade(1f, callback));
	}

	public void FadeToWhite(UnityAction callback)
	{
		StopAllCoroutines();
		StartCoroutine(IEFade(0f, callback));
	}

	IEnumerator IEFade(float alpha, UnityAction callback)
	{
		imageFade.gameObject.SetActive(true);
		Color color = imageFade.color;
		// MoveTowards lands exactly on the target, so this loop ends; at speed 2 a full fade takes
		// 0.5 s.
		while (color.a != alpha)
		{
			color.a = Mathf.MoveTowards(color.a, alpha, speed * Time.deltaTime);
			imageFade.color = color;
			yield return null;
		}

		if (alpha == 0f)
		{
			imageFade.gameObject.SetActive(false);
		}

		if (callback != null)
		{
			callback();
		}
	}
}
