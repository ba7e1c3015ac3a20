/*
 * Shows a label from the button table on this object's Text component and checks it every frame,
 * so a language change appears without reloading the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextSelectLanguage : MonoBehaviour {

    public Text text;
    public string refType;

    private void Start()
    {
        text = GetComponent<Text>();
        if (LanguageSystem.Instance != null)
        {
            if (refType != null)
            {
                text.text = LanguageSystem.Instance.GetTextButton(refType);
            }
        }
    }
    private void Update()
    {
        if (LanguageSystem.Instance != null)
        {
            if (refType != null)
            {
                // Compares first, so the Text is reassigned only when the label has changed.
                if (text.text != LanguageSystem.Instance.GetTextButton(refType))
                    text.text = LanguageSystem.Instance.GetTextButton(refType);
            }
           
        }
    }
}
