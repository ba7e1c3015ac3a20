/*
 * Keeps one object across scenes that holds the server url and the isClearData switch that
 * CallWWWManager reads.
 */
using UnityEngine;

public class ControlDevelop : MonoBehaviour {

	public static ControlDevelop instance;
	public static string key;

	public string url;
	public bool isClearData;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (this != instance)
		{
			Destroy(gameObject);
		}
	}
}
