/*
 * Sends named calls to one server script as a form POST, each in its own coroutine, and hands a
 * Result to the caller's callback. A call can cache its successful reply in PlayerPrefs. The cache
 * name is built from the call, the cache key and the parameter values. The cached reply is reused
 * while the local and server data versions match. isDone is false while any request is pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CallWWWManager : MonoBehaviour {

	public static CallWWWManager Instance;

	public delegate void FunctionCallback(Result result);

	public class DataOption
	{
		public List<string> fieldName = new List<string>();
		public List<object> fieldParam = new List<object>();
	}

	/// <summary>
	/// True only when no request is waiting; countCalling holds the number of requests in flight.
	/// </summary>
	public bool isDone = true;
	int countCalling = 0;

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

	/// <summary>
	/// On a cache hit the callback runs before CallWWW returns, because StartCoroutine runs the
	/// coroutine up to its first yield at once.
	/// </summary>
	public void CallWWW(string name, FunctionCallback callback, DataOption option = null, bool useCache = false, string cacheKey = "")
	{
		StartCoroutine(WaitCallWWW(name, callback, option, useCache, cacheKey));
	}

	public IEnumerator WaitCallWWW(string name, FunctionCallback callback, DataOption option = null, bool useCache = false, string cacheKey = "")
	{
		Result result = new Result();
		// For example, GetDataShop with key HeroData and params id, "", HeroData, yes gives
		// "Cache_GetDataShop_HeroData_id__HeroData_yes"; the empty value leaves a double
		// underscore.
		string cacheName = "Cache_" + name + "_" + cacheKey + (option != null ? "_" + string.Join("_", option.fieldParam) : "");

		if (useCache && IsCacheUpToDate() && PlayerPrefs.HasKey(cacheName))
		{
			result.text = PlayerPrefs.GetString(cacheName);
			if (callback != null)
			{
				callback(result);
			}
			yield break;
		}

		WWWForm form = new WWWForm();
		form.AddField("call", name);
		if (option != null)
		{
			for (int i = 0; i < option.fieldName.Count; i++)
			{
				// Names and values pair by position, and each value is sent through ToString.
				form.AddField(option.fieldName[i], option.fieldParam[i].ToString());
			}
		}

		countCalling++;
		isDone = false;

		WWW www = new WWW(ControlDevelop.instance.url + "DiceLegend.php", form);
		yield return www;

		countCalling--;
		// When calls overlap, isDone turns true again only when the last of them ends.
		isDone = countCalling == 0;

		// The callback gets one of three results: an error with empty text, a placeholder text
		// when the reply is empty, or the reply itself, and only the last is cached.
		if (www.error != null)
		{
			result.error = www.error;
			result.text = string.Empty;
		}
		else if (string.IsNullOrEmpty(www.text))
		{
			result.text = "Nothing return form www";
		}
		else
		{
			result.text = www.text;
			if (useCache)
			{
				PlayerPrefs.SetString(cacheName, result.text);
			}
		}

		if (callback != null)
		{
			callback(result);
		}
	}

	bool IsCacheUpToDate()
	{
		// isClearData makes every call skip the cache, though successful replies are still written
		// to it.
		if (ControlDevelop.instance.isClearData)
		{
			return false;
		}
		return PlayerPrefs.GetString("UpdateDataVersion_Local") == PlayerPrefs.GetString("UpdateDataVersion_Server");
	}
}
