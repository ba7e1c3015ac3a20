/*
 * Static wrappers over PlayerPrefs, so every caller shares the same keys for the login identity:
 * FirstLogin, UDID, FacebookID and TYPEID. The getters return an empty string when a key is unset.
 */
using UnityEngine;

public class SaveDataOnDevice : MonoBehaviour {


    //---- Getter
    public static bool IsLoggedIn()
    {
        // Any stored value other than empty or "No", such as "Yes", counts as logged in.
        if (PlayerPrefs.GetString("FirstLogin", "") == "" || PlayerPrefs.GetString("FirstLogin", "") == "No")
        {
            return false;
        }

        return true;
    }

    public static string GetUDID()
    {
        return PlayerPrefs.GetString("UDID", "");
    }

    public static string GetFacebookID()
    {
        return PlayerPrefs.GetString("FacebookID", "");
    }

    public static string GetTypeID()
    {
        return PlayerPrefs.GetString("TYPEID", "");
    }



    //---- Setter
    public static void SetLoggedIn(string value)
    {
        PlayerPrefs.SetString("FirstLogin", value);
    }

    public static void SetFbUserID(string fbID)
    {
        PlayerPrefs.SetString("FacebookID", fbID);
    }

    /// <summary>
    /// All four UDID setters write the same key, so the last one called wins. This one uses the
    /// device's own identifier.
    /// </summary>
    public static void SetUDIDFirstTime()
    {
        PlayerPrefs.SetString("UDID", SystemInfo.deviceUniqueIdentifier);
    }

    public static void SetUDIDFromRegister(string UDID)
    {
        PlayerPrefs.SetString("UDID", UDID);
    }

    public static void SetUDIDWithLoginByFB(string UDID)
    {
        PlayerPrefs.SetString("UDID", UDID);
    }

    public static void SetUDIDWithPlaySDK(string UDID)
    {
        PlayerPrefs.SetString("UDID", UDID);
    }

    public static void SetTypeID(string typeID)
    {
        PlayerPrefs.SetString("TYPEID", typeID);
    }
}
