using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// Runs the broadcast line across its strip, from the right edge until it has left on the left.
[RequireComponent(typeof(Text))]
public class TextBoardcast : MonoBehaviour {
	public float speed = 100f;
	public float width = 800f;
	public bool isPlaying;

	public void Play() {
		isPlaying = true;
		StopAllCoroutines();
		StartCoroutine(Run());
	}

	IEnumerator Run() {
		RectTransform rect = GetComponent<RectTransform>();
		// Stops once the text's right edge passes the strip's left edge. Example: width 800 and
		// text 300 wide run x from 400 to -700, 11 s at speed 100.
		float endX = -(width / 2f) - GetComponent<Text>().preferredWidth;
		rect.anchoredPosition = new Vector2(width / 2f, rect.anchoredPosition.y);
		while(rect.anchoredPosition.x > endX) {
			rect.anchoredPosition = new Vector2(rect.anchoredPosition.x - speed * Time.deltaTime, rect.anchoredPosition.y);
			yield return null;
		}
		isPlaying = false;
	}
}
