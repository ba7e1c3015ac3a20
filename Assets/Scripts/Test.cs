using UnityEngine;

public class Test : MonoBehaviour
{
		// Use this for initialization
		void Start ()
		{
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (Input.GetMouseButtonDown (0)) {
						// Each left click sends a "Test" request and logs the result text.
						CallWWWManager.Instance.CallWWW ("Test", Callback, null, false, string.Empty);
				}
		}

		public void Callback (Result result)
		{
				Debug.Log (result.text);
		}
}
