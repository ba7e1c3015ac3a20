/*
 * Asks InfoManager to show the notice matching this button's id.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeButton : MonoBehaviour {
	public string id;
	public Text title;

	public void ButtonShowNotice() {
		InfoManager.instance.ShowNoticeWithID(id);
	}
}
