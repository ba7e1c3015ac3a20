/*
 * Loads each entry of bundleNameList through Resources once, one a frame, and writes progress into
 * the MessageDialog text. When all are loaded it sets IsDone and calls the callback. loadedBundle
 * remembers what was loaded, so a later LoadAssetAll loads only new names. The two helpers load a
 * prefab or a sprite by path from Resources.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class LoadingAssetBundle : MonoBehaviour {

	public static LoadingAssetBundle Instance;

	public List<string> bundleNameList = new List<string>();

	public bool IsDone = false;
	public int getAmountNewUpdate = 0;
	public int getAmountUpdateCurrent = 0;

	List<string> loadedBundle = new List<string>();

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (this != Instance)
		{
			Destroy(gameObject);
		}
	}

	public void LoadAssetAll(UnityAction callback)
	{
		IsDone = false;
		StartCoroutine(IELoadAssetAll(callback));
	}

	IEnumerator IELoadAssetAll(UnityAction callback)
	{
		getAmountUpdateCurrent = 0;
		getAmountNewUpdate = 0;
		for (int i = 0; i < bundleNameList.Count; i++)
		{
			if (loadedBundle.Contains(bundleNameList[i]) == false)
			{
				// The first pass counts the names still to load, so progress reads e.g. "(1/3)"
				// through "(3/3)".
				getAmountNewUpdate++;
			}
		}

		for (int i = 0; i < bundleNameList.Count; i++)
		{
			if (loadedBundle.Contains(bundleNameList[i]))
			{
				continue;
			}
			MessageDialog.instance.messageText = "Loading " + bundleNameList[i] + " (" + (getAmountUpdateCurrent + 1) + "/" + getAmountNewUpdate + ")";
			Debug.Log(MessageDialog.instance.messageText);
			Resources.Load(bundleNameList[i]);
			loadedBundle.Add(bundleNameList[i]);
			getAmountUpdateCurrent++;
			// Yields a frame after each load so the new message can show.
			yield return null;
		}

		// With nothing left to load this is reached in the first frame, and the callback still
		// runs.
		MessageDialog.instance.messageText = "Loading complete";
		IsDone = true;
		if (callback != null)
		{
			callback();
		}
	}

	public GameObject InstantiateABs(string name, Vector3 position, Quaternion rotation)
	{
		return Instantiate(Resources.Load<GameObject>(name), position, rotation);
	}

	public Sprite LoadSpriteABs(string name)
	{
		return Resources.Load<Sprite>(name);
	}
}
