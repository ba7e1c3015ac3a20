/*
 * Runs a turn countdown against PhotonNetwork.time and shows it as a shrinking bar. A start method
 * records the start time, sets the allowed seconds and enters the counting phase. Update then
 * resizes the bar each frame, adds a three-second grace period with the bar hidden, and calls
 * timeEnd once that also passes. timeEnd reads the current game stage and asks MyPUN to switch on
 * auto-play for players who have not acted. Other scripts reach the manager through the static
 * instance set in Awake.
 */
using UnityEngine;


public class InGameTimeManager : MonoBehaviour
{

    public static InGameTimeManager myInstant;

    double timeSecPerTurn;  // default time in game is 15sec.
    double selectCardSec;   // default time of selectCard game is 5sec.
    [HideInInspector]
    public int timePhace; // -1 = nothing, 1 = count time, 2 = extend time
    public Transform timeBarMarkTran;
    public GameObject timeBarObj;
    /// <summary>
    /// Seconds allowed after startTime. When counting ends, Update adds 3 to it, which creates the
    /// grace period.
    /// </summary>
    double endTimePlus;
    double startTime;

    [HideInInspector]
    public double timeLeftDouble;

    void Awake()
    {
        myInstant = this;
    }

    // Use this for initialization
    void Start()
    {
        endTimePlus = 1;
        timeSecPerTurn = 15;
        selectCardSec = 5;
        timeLeftDouble = 0;
        timePhace = -1;
        // The full bar size is captured before updateTimeBar(0) shrinks the bar. Every later width
        // is a fraction of this value.
        barSize = timeBarMarkTran.GetComponent<RectTransform>().sizeDelta;
        updateTimeBar(0);
    }

    void startSetUp()
    {
        RectTransform canRect = GameUiController.myInstant.canvasCam.GetComponent<RectTransform>();
        RectTransform rctTran = timeBarMarkTran.GetChild(0).GetComponent<RectTransform>();
        GameUiController.SetSize(rctTran, new Vector2(canRect.rect.size.x, rctTran.rect.size.y));
    }

    public void startCountTimePlay()
    {
        startTime = PhotonNetwork.time;
        endTimePlus = timeSecPerTurn;
        timePhace = 1;
    }

    public void startCountTimeSelectCard()
    {
        startTime = PhotonNetwork.time;
        endTimePlus = selectCardSec;
        timePhace = 1;
    }

    public void stopCountTime()
    {
        Debug.Log("stopTime");
        timePhace = -1;
        updateTimeBar(0);
    }

    Vector2 barSize;

    void Update()
    {
        if (timePhace == 1)
        {
            // Once the deadline passes, it is pushed 3 seconds later and the bar is hidden. Phase
            // 2 then only waits for the new deadline.
            if (PhotonNetwork.time > startTime + endTimePlus)
            {
                endTimePlus += 3;
                updateTimeBar(0);
                timePhace = 2;
            }
            else
            {
                // In tutorial mode startTime is reset every frame, so the bar stays full and the
                // deadline is never reached.
                if (GameMainScrip.myInstant.thisGame.mainMode == MainGameClass.MainMode.tutorial)
                {
                    startTime = PhotonNetwork.time;
                }

                // Fraction of time remaining. For example, 6 s elapsed of 15 gives 1 - 0.4 = 0.6
                // of the bar width. The clamp below keeps the value within 0 to 1.
                float timeLeft = (float)((PhotonNetwork.time - startTime) / endTimePlus);
                timeLeft = 1 - timeLeft;

                if (timeLeft < 0)
                {
                    timeLeft = 0;
                }
                else if (timeLeft > 1)
                {
                    timeLeft = 1;
                }

                updateTimeBar(timeLeft);
            }
        }
        else if (timePhace == 2)
        {
            if (PhotonNetwork.time > startTime + endTimePlus)
            {
                // The phase is cleared before timeEnd is called, so timeEnd runs once per
                // countdown.
                timePhace = -1;
                timeEnd();
            }
        }

	}

    void updateTimeBar(float percent)
    {
        RectTransform rctTran = timeBarMarkTran.GetComponent<RectTransform>();
        GameUiController.SetSize(rctTran, new Vector2(barSize.x * percent, barSize.y));

        // At zero or below, the whole bar object is hidden rather than drawn with no width.
        if (percent <= 0)
        {
            timeBarObj.SetActive(false);
        }
        else
        {
            timeBarObj.SetActive(true);
        }
    }

    void timeEnd()
    {
        Debug.Log("time end");

        // While first cards are being chosen, every online player who is not ready gets auto-play.
        // The other stages check only the player whose turn it is.
        if (GameMainScrip.myInstant.thisGame.gameStage == MainGameClass.GameStage.waitForSelectFirstCard)
        {
            for (int i = 0; i < GameMainScrip.myInstant.thisGame.maxPlayer; i++)
            {
                PlayerClass player = GameMainScrip.myInstant.thisGame.playerList[i];
                if (player.playerStatus == PlayerClass.PlayerStatus.Online && !player.ready)
                {
                    MyPUN.myInstant.sendAutoPlayToAllPlayer(player.playerID, true);
                }
            }
        }
        else if (GameMainScrip.myInstant.thisGame.gameStage == MainGameClass.GameStage.waitForSelectLuckyDraw ||
            GameMainScrip.myInstant.thisGame.gameStage == MainGameClass.GameStage.waitForSelectChestDraw ||
            GameMainScrip.myInstant.thisGame.gameStage == MainGameClass.GameStage.waitForSelectChestChoose ||
            GameMainScrip.myInstant.thisGame.gameStage == MainGameClass.GameStage.waitForSelectSupply)
        {
            PlayerClass player = GameMainScrip.myInstant.thisGame.playerList[GameMainScrip.myInstant.thisGame.nowPlayerTurn];

            if (player.playerStatus == PlayerClass.PlayerStatus.Online && !player.ready)
            {
                MyPUN.myInstant.sendAutoPlayToAllPlayer(player.playerID, true);
            }
        }
        else if (GameMainScrip.myInstant.thisGame.gameStage == MainGameClass.GameStage.waitForRolldice)
        {
            PlayerClass player = GameMainScrip.myInstant.thisGame.playerList[GameMainScrip.myInstant.thisGame.nowPlayerTurn];

            // Unlike the selection stages, dice rolling does not check the ready flag. An online
            // current player is auto-played whenever time runs out.
            if (player.playerStatus == PlayerClass.PlayerStatus.Online)
            {
                MyPUN.myInstant.sendAutoPlayToAllPlayer(player.playerID, true);
            }
        }
    }
}
