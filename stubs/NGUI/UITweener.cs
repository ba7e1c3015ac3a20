// Stand-in for NGUI's tween base UITweener: only what the game calls. Played forward, its factor runs
// from 0 to 1 over the duration, and the component disables itself at the end, as NGUI's tweens do.
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float tweenFactor { get; private set; }

	public void ResetToBeginning() { tweenFactor = 0f; }

	public void PlayForward() { enabled = true; }

	void Update()
	{
		tweenFactor = Mathf.Clamp01(tweenFactor + Time.deltaTime / duration);
		if (tweenFactor >= 1f) enabled = false;
	}
}
