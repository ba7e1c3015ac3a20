/*
 * Keeps one instance across scenes and records each sound request as "channel:name" in playedList,
 * along with a log line. No AudioSource is touched here. BGM requests are recorded only after
 * startPlayBGM has set isPlayBGM.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundController : MonoBehaviour {

	public static SoundController myInstant;

	public List<string> playedList = new List<string>();
	public int bgmIndex = 0;
	public bool isPlayBGM = false;

	void Awake()
	{
		if (myInstant == null)
		{
			myInstant = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (this != myInstant)
		{
			Destroy(gameObject);
		}
	}

	public void playSE(string name)
	{
		Play("SE", name);
	}

	public void playSUI(string name)
	{
		Play("SUI", name);
	}

	public void playVoice(string name)
	{
		Play("Voice", name);
	}

	public void startPlayBGM()
	{
		isPlayBGM = true;
		Play("BGM", bgmIndex.ToString());
	}

	public void switchBGM(int index)
	{
		// The index is stored even while BGM is off, so a later startPlayBGM plays it.
		bgmIndex = index;
		if (isPlayBGM)
		{
			Play("BGM", bgmIndex.ToString());
		}
	}

	void Play(string channel, string name)
	{
		playedList.Add(channel + ":" + name);
		Debug.Log("[Sound] " + channel + " " + name);
	}
}
