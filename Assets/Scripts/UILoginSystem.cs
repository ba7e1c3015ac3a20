/*
 * Holds Inspector-assigned references to the login screen's panels, input fields and hero
 * selection widgets, and makes them reachable through a static instance. Its only behavior is
 * publishing itself as that instance in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
public class UILoginSystem : MonoBehaviour {
    public GameObject rootSelectNation;
    public GameObject rootWaitStart;
    public GameObject rootLoginButton;
    public GameObject rootInputEnterName;
    public GameObject rootInputInvitorID; 
    public GameObject rootConfirmCancleInvitorID;
    public GameObject rootSelectHero;
    public GameObject rootConfirmSelectHero;

    public GameObject rootSelectHeroLeft;
    public GameObject rootSelectHeroRight;
    public GameObject buttonSelectHeroOk;
    public GameObject buttonSelectHeroBack;
    public GameObject rootSelectHeroText;
    public GameObject rootWindowStatusHero;
    public Text heroNameText;
    public Text descriptionSkillText;
    public GameObject iconHero0000;
    public GameObject iconHero0001;
    public Image fillGoldStat;
    public Image fillScoreStat;
    public Image fillExpStat;
    public Image fillControlStat;
    public Image fillLuckStat;
    public Text textGoldStat;
    public Text textScoreStat;
    public Text textExpStat;
    public Text textControlStat;
    public Text textLuckStat;

    public GameObject starPref;
    public GameObject modelFloorPref;
    /// <summary>
    /// HideInInspector only hides the field; it stays public and can be set from code.
    /// </summary>
    [HideInInspector]
    public GameObject heroModelLeft;
    [HideInInspector]
    public GameObject heroModelRight;
    public Transform pointCenterSelectHero;
    public Transform pointLeftSelectHero;

    public InputField inputPlayerName;
    public InputField inputInvitorID;
    public GameObject buttonConfirmInputName;

    public GameObject buttonChangeID;
    public InputField inputRestoreID;

    /// <summary>
    /// Set in Start rather than Awake, so it is null during other scripts' Awake and until this
    /// object's Start runs; a copy that starts later overwrites it.
    /// </summary>
    public static UILoginSystem instance;
    public void Start()
    {
        instance = this;
    }
}
