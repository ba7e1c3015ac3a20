using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

// The setting window of the menu (and the game scene's volume): volume, language, refer ID,
// and the item code / bind account buttons that InfoManager shows or hides.
public class SettingWindow : MonoBehaviour {
	public Dropdown dropdown;
	public GameObject buttonItemCode;
	public GameObject buttonBindAccount;
	public Slider sliderVolume;
	public Text textReferID;

	string[] languageList = new string[] { "EN", "TH", "CN", "JP", "KR", "VN", "ID" };

	// the saved volume, for every sound of the scene
	public void InitialVolume() {
		// Falls back to 1, full volume, when no "Volume" has been saved yet.
		AudioListener.volume = PlayerPrefs.GetFloat("Volume", 1f);
	}

	public void GetSettingData(string referID) {
		textReferID.text = referID;

		InitialVolume();
		// The listener is taken off while the slider is set, so this assignment does not call
		// ChangeVolume and save the same value again.
		sliderVolume.onValueChanged.RemoveAllListeners();
		sliderVolume.value = AudioListener.volume;
		sliderVolume.onValueChanged.AddListener(ChangeVolume);

		List<string> options = new List<string>(languageList);
		dropdown.ClearOptions();
		dropdown.AddOptions(options);
		// IndexOf gives -1 for a language missing from languageList; Mathf.Max turns that into 0,
		// "EN".
		dropdown.value = Mathf.Max(0, options.IndexOf(LanguageSystem.Instance.nationTypeSelect));
		dropdown.onValueChanged.AddListener(ChangeLanguage);
	}

	public void ChangeVolume(float volume) {
		AudioListener.volume = volume;
		PlayerPrefs.SetFloat("Volume", volume);
	}

	// the texts of a language are loaded by the login scene: go back there to load them
	public void ChangeLanguage(int index) {
		// Picking the language already in use returns here, so no scene reload happens.
		if(languageList[index] == LanguageSystem.Instance.nationTypeSelect)
			return;
		LanguageSystem.Instance.nationTypeSelect = languageList[index];
		PlayerPrefs.SetString("Langague", languageList[index]);
		Application.LoadLevel("LoginScene");
	}
}
