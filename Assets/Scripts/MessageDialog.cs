/*
 * A single dialog that persists across scenes shows a message with optional OK and Cancel buttons.
 * OK runs the callback passed to ShowMessageDialog, and Cancel discards it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MessageDialog : MonoBehaviour {

	public static MessageDialog instance;

	public GameObject rootDialog;
	public Text textMessage;
	public GameObject buttonOk;
	public GameObject buttonCancel;

	public string messageText;

	UnityAction callbackOk;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (this != instance)
		{
			// A second copy, such as one from a reloaded scene, destroys itself, so the first
			// instance and its inspector references stay in use.
			Destroy(gameObject);
		}
	}

	public void ShowMessageDialog(string message, UnityAction callback = null, bool isShowOk = true, bool isShowCancel = false)
	{
		Debug.Log("[MessageDialog] " + message);
		messageText = message;
		textMessage.text = message;
		callbackOk = callback;

		buttonOk.SetActive(isShowOk);
		buttonCancel.SetActive(isShowCancel);
		rootDialog.SetActive(true);
	}

	public void ButtonOk()
	{
		rootDialog.SetActive(false);
		UnityAction callback = callbackOk;
		// The callback is cleared before it is called. If the callback opens another dialog, that
		// dialog's new callback survives instead of being wiped here.
		callbackOk = null;
		if (callback != null)
		{
			callback();
		}
	}

	public void ButtonCancel()
	{
		rootDialog.SetActive(false);
		callbackOk = null;
	}
}
