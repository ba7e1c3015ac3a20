/*
 * Opens url with Application.OpenURL when the button is pressed, unless url is empty.
 */
using UnityEngine;

public class ButtonLinkNotice : MonoBehaviour {
	public string url;

	public void ButtonOpenLink() {
		if(url != string.Empty)
			Application.OpenURL(url);
	}
}
