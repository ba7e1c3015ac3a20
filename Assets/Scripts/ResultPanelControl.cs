/*
 * Counts one player's result stats on screen: each queued entry of stat deltas, optionally
 * preceded by a skill icon animation, is tweened onto text fields, and the panel also shows
 * emotion icons. AddStat queues entries, and Initial sets up the arrays and starts StartCount,
 * which reads the head entry and raises the targets. Update then tweens toward those targets. When
 * all stats arrive, Update dequeues the entry and either restarts StartCount or, with the queue
 * empty, calls InGameResult.myInstant.FinishDisplay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;

using UnityEngine.SceneManagement;


public class ResultPanelControl : MonoBehaviour
{
    //Variable
    private List<int[]> statList = new List<int[]>();
    private List<Sprite> spriteList = new List<Sprite>();

    public Image playerImg, fbImg;
    public Text playerName, titleName, rankText;

    public Animator skillAnim;
    private Image skillImage;

    public Transform statsGroup;
    private Text[] allStat;
    public Transform addGroup;
    private Text[] allAdd;

    public Animator emoAnim;
    public GameObject emoShow;
    private Animator emoShowAnim;
    private Image emoShowImg;
    /// <summary>
    /// Sprites in the child order of emoAnim's transform; ShowEmotion indexes this by emoid, so an
    /// id at or above the child count throws.
    /// </summary>
    private Sprite[] allEmo;
    private int emoNum;

    public Color addColor = Color.yellow;
    public Color minusColor = Color.red;

    private bool isHideEmo = false;
    private bool isEmoDelay = false;

    private bool firstInit = true;
    private bool isSelf = false;

    // Animation Component
    public Animator anim;

    /// <summary>
    /// statsGroup and addGroup each need at least this many children carrying a Text.
    /// </summary>
    private int statNum = 4;

    /// <summary>
    /// curStat is the shown, tweening value and tarStat the running total of all deltas read so
    /// far; curAdd is the head entry's delta and addRate this frame's step.
    /// </summary>
    private float[] curStat, tarStat;
    private float[] curAdd, addRate;

    private bool isAdding = false;
    public float sec = 0.5f;

    private int finishCount = 0;

    void Start ()
    {
        emoShowImg = emoShow.GetComponent<Image>();
        emoShowAnim = GetComponent<Animator>();

        emoNum = emoAnim.transform.childCount;
        allEmo = new Sprite[emoNum];
        for (int i = 0; i < emoNum; i++)
        {
            allEmo[i] = emoAnim.transform.GetChild(i).GetComponent<Image>().sprite;
        }

        skillImage = skillAnim.GetComponentInChildren<Image>();
    }

    public void Initial()
    {
        anim = GetComponent<Animator>();

        allStat = new Text[statNum];
        allAdd = new Text[statNum];

        curStat = new float[statNum];
        tarStat = new float[statNum];

        curAdd = new float[statNum];
        addRate = new float[statNum];

        for (int i = 0; i < statNum; i++)
        {
            allStat[i] = statsGroup.GetChild(i).GetComponent<Text>();
            allStat[i].text = "0";
            allAdd[i] = addGroup.GetChild(i).GetComponent<Text>();
            allAdd[i].text = string.Empty;

            curStat[i] = 0;
            tarStat[i] = 0;
            curAdd[i] = 0;
            addRate[i] = 0;
        }
        
        // On its first run StartCount waits two seconds, which gives AddStat time to queue an
        // entry before statList[0] is read.
        StartCoroutine(StartCount());
    }
    
    void Update ()
    {
        if (isAdding)
        {
            for (int i = 0; i < statNum; i++)
            {
                // The second test lets an all-zero entry finish: StartCount has already set
                // finishCount to statNum, the step is zero, the snap check passes and the entry is
                // dequeued.
                if (curStat[i] != tarStat[i] || finishCount == statNum)
                {
                    // The step scales with the whole delta, so any delta takes about sec seconds:
                    // a delta of 10 with sec 0.5 and a 0.02 s frame moves 0.4 per frame and ends
                    // after 25 frames.
                    addRate[i] = curAdd[i] * Time.deltaTime / sec;
                    curStat[i] += addRate[i];

                    //Last Update
                    if (Mathf.Abs(curStat[i] - tarStat[i]) <= Mathf.Abs(addRate[i]))
                    {
                        curStat[i] = tarStat[i];
                        addRate[i] = 0;

                        if (finishCount < statNum) finishCount++;
                        if (finishCount == statNum)
                        {
                            isAdding = false;

                            statList.RemoveAt(0);
                            spriteList.RemoveAt(0);

                            finishCount = 0;

                            if (statList.Count > 0)
                            {
                                StartCoroutine(StartCount());
                            }
                            else
                            {
                                InGameResult.myInstant.FinishDisplay();
                            }
                        }
                    }
                    DisplayStat();
                }
            }
        }
    }

    void DisplayStat()
    {
        for (int i = 0; i < statNum; i++)
        {
            allStat[i].text = Mathf.Round(curStat[i]).ToString();

            // Shows the amount still to count, so the text shrinks toward empty as curStat nears
            // tarStat.
            allAdd[i].text = Mathf.Round(tarStat[i] - curStat[i]).ToString();

            if (Mathf.Round(tarStat[i] - curStat[i]) > 0)
            {
                allAdd[i].text = "+" + allAdd[i].text;
            }
            else if (Mathf.Round(tarStat[i] - curStat[i]) == 0)
            {
                allAdd[i].text = string.Empty;
            }

            if (curStat[i] >= 0) { allStat[i].color = addColor; }
            else { allStat[i].color = minusColor; }
        }
    }

    public void AddStat(int[] add, Sprite skillSprite)
    {
        print(skillSprite);
        PrepareValue(add, skillSprite);
    }

    /// <summary>
    /// Sets current and target to the given totals, which ends any count; FinishDisplay is still
    /// called if a count was running, so the caller is notified.
    /// </summary>
    public void JumpToStat(int[] stat)
    {
        StopAllCoroutines();
        if (isAdding)
        {
            InGameResult.myInstant.FinishDisplay();
        }
        isAdding = false;
        for (int i = 0; i < statNum; i++)
        {
            curStat[i] = stat[i];
            tarStat[i] = stat[i];
        }
        
        DisplayStat();
    }

    void PrepareValue(int[] add, Sprite spr)
    {
        statList.Add(add);
        spriteList.Add(spr);
    }
    
    IEnumerator StartCount()
    {
        if (firstInit)
        {
            yield return new WaitForSeconds(2);
            firstInit = false;
        }

        // A null sprite skips the skill animation and its two-second wait.
        if (spriteList[0] != null)
        {
            skillImage.sprite = spriteList[0];
            skillAnim.SetTrigger("ToggleSkill");
            yield return new WaitForSeconds(2);
        }

        for (int i = 0; i < statNum; i++)
        {
            print(statList[0][i]);

            curAdd[i] = statList[0][i];
            addRate[i] = 0;

            // Targets accumulate, so each entry's delta is added on top of all earlier entries.
            tarStat[i] += curAdd[i];

            if (curAdd[i] == 0) 
            {
                finishCount++;
            }
        }

        for (int i = 0; i < statNum; i++)
        {
            allAdd[i].text = Mathf.Round(curAdd[i]).ToString();
            if (curAdd[i] > 0)
            {
                allAdd[i].text = "+" + allAdd[i].text;
                allAdd[i].color = addColor;
            }
            else if (curAdd[i] == 0)
            {
                allAdd[i].text = string.Empty;
            }
            else
            {
                allAdd[i].color = minusColor;
            }
        }

        yield return new WaitForSeconds(1);
        isAdding = true;
    }

    //==========

    public void SetName(string name)
    {
        playerName.text = name;
    }

    public void SetTitle(string title)
    {
        titleName.text = title;
    }

    public void SetPlayerAvatar(Sprite spr)
    {
        playerImg.sprite = spr;
    }

    public void SetFBImg(Sprite spr)
    {
        fbImg.sprite = spr;
    }

    /// <summary>
    /// Returns the live array, not a copy, so its values keep changing while counting runs.
    /// </summary>
    public float[] GetCurScore()
    {
        return curStat;
    }

    /// <summary>
    /// Marks the panel as the local player's own: it becomes interactable and its emotion picker
    /// starts hidden.
    /// </summary>
    public void SetIsSelf()
    {
        GetComponent<CanvasGroup>().interactable = true;
        isSelf = true;
        isHideEmo = true;
    }

    /// <summary>
    /// Ignored during the two-second delay after an emotion is shown. Only the own panel flips the
    /// picker's isHide, but every panel hides the shown emotion.
    /// </summary>
    public void ToggleEmotion()
    {
        if (!isEmoDelay)
        {
            if (isSelf)
            {
                isHideEmo = !isHideEmo;
                emoAnim.SetBool("isHide", isHideEmo);
            }
            emoShow.SetActive(false);
        }
    }

    public void ShowEmotion (int emoid)
    {
        print("ShowEmotion: " + emoid);

        // On the own panel this runs only while the picker is open, and ToggleEmotion then closes
        // it; other panels never set isHideEmo, so they always show the emotion.
        if (!isHideEmo)
        {
            ToggleEmotion();
            emoShowImg.sprite = allEmo[emoid];
            if (!emoShow.activeSelf)
            {
                emoShow.SetActive(true);
            }
            emoShowAnim.SetTrigger("Reset");
            if (isSelf)
            {
                StartCoroutine(SetEmoDelay());
            }
        }
    }

    IEnumerator SetEmoDelay ()
    {
        isEmoDelay = true;
        yield return new WaitForSeconds(2);
        isEmoDelay = false;
    }
}
