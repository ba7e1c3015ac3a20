/*
 * Keeps a static instance set in Start and forwards quest progress to Data's queue. The instance
 * stays null until Start has run, so callers can't use it before then.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UpdatingQuest : MonoBehaviour {

    public static UpdatingQuest instance;

    public void Start()
    {
        instance = this;
    }

    public void UpdateQuest(string condition, int amount)
    {
        Data.Instance.AddQuestToQueue(condition, amount);
    }

    private void Callback_UpdatingQuest(Result result)
    {
        // A failed request shows an error dialog, and confirming it returns to LoginScene.
        if (result.error != null)
        {
            Debug.Log(result.error);
            MessageDialog.instance.ShowMessageDialog(LanguageSystem.Instance.GetMessage("Error"), delegate ()
            {
                Application.LoadLevel("LoginScene");
            }, true, false);
        }
        else
        {
            Debug.Log("QuestUpdating : " + result.text);
        }
    }
}
