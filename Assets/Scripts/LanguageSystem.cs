/*
 * Keeps one persistent localization object that maps a reference key and the selected language
 * code to display text. It holds one table for messages and one for button labels, plus a list of
 * names to mask. Awake registers the first instance and loads the saved language. Lookups scan the
 * lists in order and return the key itself when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageSystem : MonoBehaviour {
    /// <summary>
    /// Compared with each Nationnal.nationType during lookups; Awake loads it from PlayerPrefs and
    /// uses "EN" when nothing is saved.
    /// </summary>
    public string nationTypeSelect;
    
    [System.Serializable]
    public class Nationnal
    {
        public string nationType;
        public string textMessage;
    }

    [System.Serializable]
    public class LanguageSet
    {
        public string refType;
        public Nationnal[] nationList;
    }
    public List<LanguageSet> languegaList = new List<LanguageSet>();
    public List<LanguageSet> languegaButtonList = new List<LanguageSet>();

    /// <summary>
    /// Each entry is masked by RestrictConvert, whatever its case.
    /// </summary>
    public List<string> restrictNameList = new List<string>();

    //Instance
    static LanguageSystem instance;

    public static LanguageSystem Instance
    {
        get
        {
            // Searches the scene when Instance is read before any Awake has run, and marks the
            // found object to survive scene loads.
            if (instance == null)
            {
                instance = FindObjectOfType<LanguageSystem>();
                if(instance != null)
                    DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    void Awake()
    {
        // The first instance becomes the singleton; any later copy, such as one in a scene loaded
        // later, destroys its whole GameObject.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != instance)
        {
            Destroy(this.gameObject);
        }

        nationTypeSelect = PlayerPrefs.GetString("Langague", "EN");
    }

    public string RestrictConvert(string input)
    {
        // The whole result is lowercased, not just the masked parts, so "BadGuy" with "bad"
        // restricted becomes "***guy".
        string buffer = input.ToLower();

        for (int i = 0; i < restrictNameList.Count; i++)
        {
            string replaceStr = string.Empty;
            for (int j = 0; j < restrictNameList[i].Length; j++)
                replaceStr += "*";

            buffer = buffer.Replace(restrictNameList[i].ToLower(), replaceStr);
        }

        return buffer;
    }

    
    /// <summary>
    /// Returns the text of the first entry that has both this key and the selected language;
    /// entries lacking that language are passed over, and with no match the key comes back
    /// unchanged, so a missing translation shows the raw key.
    /// </summary>
    public string GetMessage(string refType)
    {
        for (int i = 0; i < languegaList.Count; i++)
        {
            if (refType == languegaList[i].refType)
            {
                for (int k = 0; k < languegaList[i].nationList.Length; k++)
                {
                    if (nationTypeSelect == languegaList[i].nationList[k].nationType)
                    {
                        return languegaList[i].nationList[k].textMessage;
                    }
                }
            }
        }

        return refType;
    }

    /// <summary>
    /// Same lookup as GetMessage, but a '$' in the found text is replaced by spacialStr, so "Hello
    /// $" with "Ann" gives "Hello Ann".
    /// </summary>
    public string GetMessage(string refType, string spacialStr)
    {
        for (int i = 0; i < languegaList.Count; i++)
        {
            if (refType == languegaList[i].refType)
            {
                for (int k = 0; k < languegaList[i].nationList.Length; k++)
                {
                    if (nationTypeSelect == languegaList[i].nationList[k].nationType)
                    {
                        string buffer = string.Empty;

                        for (int j = 0; j < languegaList[i].nationList[k].textMessage.Length; j++)
                        {
                            if (languegaList[i].nationList[k].textMessage[j] == '$')
                            {
                                buffer = languegaList[i].nationList[k].textMessage;
                                buffer = buffer.Remove(j, 1);
                                buffer = buffer.Insert(j, spacialStr);
                            }
                        }


                        return buffer;
                    }
                }
            }
        }
        return refType;
    }

    /// <summary>
    /// Same lookup rules as GetMessage, applied to the button label table.
    /// </summary>
    public string GetTextButton(string refType)
    {
        for (int i = 0; i < languegaButtonList.Count; i++)
        {
            if (refType == languegaButtonList[i].refType)
            {
                for (int k = 0; k < languegaButtonList[i].nationList.Length; k++)
                {
                    if (nationTypeSelect == languegaButtonList[i].nationList[k].nationType)
                    {
                        return languegaButtonList[i].nationList[k].textMessage;
                    }
                }
            }
        }
        return refType;
    }
}
