/*
 * Drives the power-gauge dice roll and turns its result into dice values. startShowRollDice opens
 * the panel and arms one press; onPressDown starts a 0–100 value bouncing in Update, and onPressUp
 * either sends it after a one-second pause or cancels, while autoRollFor sends a random value
 * instead. willSendRollDiceWithPower passes the value to MyPUN, and allGetRollDiceWithPower
 * combines it with the roller's dice-control stats, even/odd setting or scripted tutorial rolls to
 * build a score list. IEShowDiceEffect then shows the dice, the total and the target field,
 * handles a stored check roll, and starts the board event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class DiceControlGauge : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so it holds the last instance that woke.
	/// </summary>
	public static DiceControlGauge myInstant;

	public GameObject rollDicePanelObj;
	public GameObject rollDiceButtonObj;
	public GameObject controllerObj;
	public GameObject markControlGateObj;

	public Transform particleTran;
	public Transform particle2Tran;

	/// <summary>
	/// True while the button is held; Update moves the gauge only while it is set.
	/// </summary>
	private bool pressDownBool;
	/// <summary>
	/// Direction of the gauge sweep: true climbs toward 100, false falls toward 0.
	/// </summary>
	private bool goUpBool;
	/// <summary>
	/// Units per second; at 170 a full 0 to 100 sweep takes about 0.59 seconds.
	/// </summary>
	private float gaugeSpeedFloat = 170;
	/// <summary>
	/// Arms one press per showing: set only by startShowRollDice, cleared by the first onPressDown
	/// or by endRollDice.
	/// </summary>
	private bool canPressBool;
	/// <summary>
	/// Current gauge value, kept in 0..100 by Update and sent as the roll power.
	/// </summary>
	private float rollValueFloat;

	public GameObject tableForDice;
	public GameObject popupDiceScoreObj;

	void Awake () {
		myInstant = this;
	}

	void Start () {
	
	}

	/// <summary>
	/// Fades the panel in, enables the button and arms a press; jailBool toggles the panel's first
	/// child, and the card UI stays usable until a press or a roll turns it off.
	/// </summary>
	public void startShowRollDice(bool jailBool)
	{
		StartCoroutine(GameUiController.myInstant.IECanvasGroupFade(rollDicePanelObj, true, 0.25f, true));
		rollDiceButtonObj.GetComponent<Button>().interactable = true;
		rollDicePanelObj.transform.GetChild(0).gameObject.SetActive(jailBool);
		canPressBool = true;

		InGameActiveCard.myInstant.SetUseableState(true);
	}

	public void hideRollDice()
	{
		StartCoroutine(GameUiController.myInstant.IECanvasGroupFade(rollDicePanelObj, false, 0.25f, true));
	}

	/// <summary>
	/// Rolls on a player's behalf with a random power from 0 to 100, since the int overload of
	/// Random.Range excludes 101. If the gauge was being held, the button is disabled and the gauge
	/// and particles are hidden before the value is sent.
	/// </summary>
	public void autoRollFor(int playerIndex)
	{
		rollValueFloat = Random.Range(0, 101);
		if(pressDownBool)
		{	
			rollDiceButtonObj.GetComponent<Button>().interactable = false;
			StartCoroutine(GameUiController.myInstant.IECanvasGroupFade(controllerObj, false, 0.25f, true));
			particleTran.GetComponent<ParticleSystem>().Stop(true);
		}
		willSendRollDiceWithPower(playerIndex, rollValueFloat);

		InGameActiveCard.myInstant.SetUseableState(false);
	}


	// Update is called once per frame
	void Update () {
	
		// While held, bounces rollValueFloat between 0 and 100 and redraws the bar and the
		// particles from it.
		if(pressDownBool)
		{
			if(goUpBool)
			{
				rollValueFloat += gaugeSpeedFloat * Time.deltaTime;
				// Clamping at the ends keeps the value inside 0..100 before the sweep turns; at 60
				// fps one frame adds about 2.83, so 99 becomes 101.83 and is clamped to 100.
				if(rollValueFloat >= 100)
				{
					rollValueFloat = 100;
					goUpBool = false;
				}
			}
			else
			{
				rollValueFloat -= gaugeSpeedFloat * Time.deltaTime;
				if(rollValueFloat <= 0)
				{
					rollValueFloat = 0;
					goUpBool = true;
				}
			}
			RectTransform tempGateRect = markControlGateObj.GetComponent<RectTransform>();
			// The bar is 410 units wide at a full gauge and scales linearly, so a value of 50
			// gives 205.
			SetSize(tempGateRect, new Vector2(410 * rollValueFloat / 100, tempGateRect.rect.size.y));
			movePatical(rollValueFloat);
		}
	}

	/// <summary>
	/// Places both particle transforms on an arc of radius 450 centred at (211, -430), whose top is
	/// at (211, 20). The value maps to an angle from -27 degrees at 0 to 26 at 100, and 0.1 * PI /
	/// 18 equals PI / 180, so the angle is converted from degrees to radians. Example: at 0,
	/// sin(-27°) ≈ -0.454 and cos ≈ 0.891 give roughly (7, -29).
	/// </summary>
	void movePatical(float senderValueFloat)
	{
		float tempAngleFloat = 63 + (53 * senderValueFloat / 100) - 90;
		float tempRadiusFloat = 18;
		float tempRadianFloat = 0.1f * tempAngleFloat * Mathf.PI / tempRadiusFloat;
		float tempZeroXFloat = 211;
		float tempZeroYFloat = 20 - 450;
		float tempLengthFloat = 450;
		float newX = tempZeroXFloat + (Mathf.Sin(tempRadianFloat) * tempLengthFloat);
		float newY = tempZeroYFloat + (Mathf.Cos(tempRadianFloat) * tempLengthFloat);
		particleTran.localPosition = new Vector3(newX, newY, 0);
		particle2Tran.localPosition = new Vector3(newX, newY, 0);

		float tempRotateRange = 90;
		float newAngle = -60 - tempRotateRange * senderValueFloat / 100;
		particleTran.localRotation = new Quaternion(0, 0, newAngle, 100);
	}

	/// <summary>
	/// Resizes a RectTransform to newSize while keeping its pivot in place, by splitting the size
	/// change between offsetMin and offsetMax according to the pivot. Example: with pivot x 0 and a
	/// width change of +20, offsetMin.x stays and offsetMax.x gains 20, so the bar grows to the
	/// right.
	/// </summary>
	void SetSize(RectTransform trans, Vector2 newSize)
	{
		Vector2 oldSize = trans.rect.size;
		Vector2 deltaSize = newSize - oldSize;
		trans.offsetMin = trans.offsetMin - new Vector2(deltaSize.x * trans.pivot.x, deltaSize.y * trans.pivot.y);
		trans.offsetMax = trans.offsetMax + new Vector2(deltaSize.x * (1f - trans.pivot.x), deltaSize.y * (1f - trans.pivot.y));
	}

	/// <summary>
	/// Starts the gauge at 0 going up, shows the controller and plays the particles. Nothing
	/// happens unless a press is armed, and the press disarms it, so a second press in the same
	/// showing is ignored until startShowRollDice runs again.
	/// </summary>
	public void onPressDown()
	{
		if(canPressBool)
		{
			canPressBool = false;
			rollValueFloat = 0;
			StartCoroutine(GameUiController.myInstant.IECanvasGroupFade(controllerObj, true, 0.25f, true));

			pressDownBool = true;
			goUpBool = true;
			particleTran.GetComponent<ParticleSystem>().Play(true);

			InGameActiveCard.myInstant.SetUseableState(false);
		}
	}

	public void onPressUp()
	{
        // Commits the roll only if the gauge was running, actions are allowed, the game is waiting
        // for a roll, no press delay is pending and the timer is in phase 1; otherwise the gauge
        // is cancelled without sending anything, and since canPressBool is already false the
        // player cannot press again in this showing.
        if(pressDownBool && GameUiController.myInstant.canActionBool && GameMainScrip.myInstant.thisGame.gameStage == MainGameClass.GameStage.waitForRolldice && GameUiController.myInstant.delayPressInt == 0 && InGameTimeManager.myInstant.timePhace == 1)
		{
            // Setting the delay, blocking actions and moving to eventing before sending makes any
            // repeated release fail the check above.
            GameUiController.myInstant.delayPressInt = 10;
            GameUiController.myInstant.canActionBool = false;
            GameMainScrip.myInstant.thisGame.gameStage = MainGameClass.GameStage.eventing;

            // Clearing this stops Update, freezing the gauge at the released value that
            // IEEndAnimate sends later.
            pressDownBool = false;
			MyPUN.myInstant.sendReadyAndEventing(GameMainScrip.myInstant.iamPlayer.index);
			StartCoroutine(IEEndAnimate());
		}
		else
		{
			pressDownBool = false;
			rollDiceButtonObj.GetComponent<Button>().interactable = false;
			StartCoroutine(GameUiController.myInstant.IECanvasGroupFade(controllerObj, false, 0.25f, true));
			particleTran.GetComponent<ParticleSystem>().Stop(true);
		}
	}

	/// <summary>
	/// Keeps the frozen gauge on screen for one second, then hides it and sends rollValueFloat for
	/// the local player.
	/// </summary>
	IEnumerator IEEndAnimate()
	{
		rollDiceButtonObj.GetComponent<Button>().interactable = false;
		yield return new WaitForSeconds(1);
		StartCoroutine(GameUiController.myInstant.IECanvasGroupFade(controllerObj, false, 0.25f, true));
		particleTran.GetComponent<ParticleSystem>().Stop(true);
        print("send from 2");
        willSendRollDiceWithPower(GameMainScrip.myInstant.iamPlayer.index, rollValueFloat);
	}

	/// <summary>
	/// Disarms the press, disables the button and fades the panel out.
	/// </summary>
	public void endRollDice()
	{
		canPressBool = false;
		rollDiceButtonObj.GetComponent<Button>().interactable = false;
		hideRollDice();
	}

	/// <summary>
	/// Only forwards to MyPUN.sendDiceWithPowerToAllPlayer; both the manual and the automatic path
	/// pass through here.
	/// </summary>
	public void willSendRollDiceWithPower(int playerIndex, float gaugeFloat)
	{
		MyPUN.myInstant.sendDiceWithPowerToAllPlayer(playerIndex, gaugeFloat);
	}

	/// <summary>
	/// Handles a roll result for playerIndex. If the local player is the roller, their roll and
	/// card UI is closed; the player is marked ready, the stage moves to eventing and the turn
	/// timer stops. It then builds the list of die values and starts IEShowDiceEffect; the gauge
	/// value only matters in normal mode when dice control succeeds.
	/// </summary>
	public void allGetRollDiceWithPower(int playerIndex, float gaugeFloat)
	{
		
		if(GameMainScrip.myInstant.iamPlayer.index == playerIndex)
		{
			endRollDice();
			InGameActiveCard.myInstant.confirmGroup.SetActive(false);
			InGameActiveCard.myInstant.CloseCardMenu();
		}
		GameUiController.myInstant.canActionBool = false;

		GameMainScrip.myInstant.thisGame.playerList[playerIndex].ready = true;
		GameMainScrip.myInstant.thisGame.gameStage = MainGameClass.GameStage.eventing;
        print("stopTime");
        InGameTimeManager.myInstant.stopCountTime();

		PlayerClass tempPlayer = GameMainScrip.myInstant.thisGame.playerList[playerIndex];
		int tempDiceAmountInt = tempPlayer.setDiceAmountInt;
		List<int> tempScoreList = new List<int>();
		// Drawn from 0..99, so the control total below acts as a percentage chance: a total of 30
		// succeeds on draws 0 to 29.
		int tempControllerSuccessNumber = Random.Range(0, 100);
		bool tempControllBoolInt = false;
        if (GameMainScrip.myInstant.thisGame.mainMode == MainGameClass.MainMode.normal)
        {
            // The control total is the lead character's stat plus the dice's stat plus the stats
            // of followers whose owner is this player.
            float tempDiceControlFloat = 0;
            tempDiceControlFloat += tempPlayer.characterList[0].statsDiceControl;
            tempDiceControlFloat += tempPlayer.dice.statsDiceControl;
            for (int g = 0; g < tempPlayer.characterList[0].followersCharList.Count; g++)
            {
                CharacterClass tempChar = tempPlayer.characterList[0].followersCharList[g];
                if (tempChar.playerOwner == tempPlayer)
                {
                    tempDiceControlFloat += tempChar.statsDiceControl;
                }
            }
            // With no even/odd setting, a successful control picks a band for the sum from the
            // gauge: below 25, below 50, below 75, or 75 and up (250 / 10 and the others are
            // integer divisions).
            if (tempPlayer.setDiceEven == PlayerClass.SetDiceEven.none)
            {
                if (tempControllerSuccessNumber < tempDiceControlFloat)
                {
                    tempControllBoolInt = true;
                    int tempMinNumberInt = 0;
                    int tempMaxNumberInt = 0;
                    if (gaugeFloat < 250 / 10)
                    {
                        if (tempDiceAmountInt == 1)
                        {
                            tempMinNumberInt = 1;
                            tempMaxNumberInt = 2;
                        }
                        else
                        {
                            tempMinNumberInt = 2;
                            tempMaxNumberInt = 4;
                        }
                    }
                    else if (gaugeFloat < 500 / 10)
                    {
                        if (tempDiceAmountInt == 1)
                        {
                            tempMinNumberInt = 2;
                            tempMaxNumberInt = 3;
                        }
                        else
                        {
                            tempMinNumberInt = 5;
                            tempMaxNumberInt = 7;
                        }
                    }
                    else if (gaugeFloat < 750 / 10)
                    {
                        if (tempDiceAmountInt == 1)
                        {
                            tempMinNumberInt = 4;
                            tempMaxNumberInt = 5;
                        }
                        else
                        {
                            tempMinNumberInt = 7;
                            tempMaxNumberInt = 9;
                        }
                    }
                    else
                    {
                        if (tempDiceAmountInt == 1)
                        {
                            tempMinNumberInt = 5;
                            tempMaxNumberInt = 6;
                        }
                        else
                        {
                            tempMinNumberInt = 10;
                            tempMaxNumberInt = 12;
                        }
                    }

                    if (tempDiceAmountInt == 1)
                    {
                        // The maximum gets + 1 because the int Random.Range excludes its upper
                        // bound, so band 5..6 gives 5 or 6.
                        int tempSelectedNumber = Random.Range(tempMinNumberInt, tempMaxNumberInt + 1);
                        tempScoreList.Add(tempSelectedNumber);
                    }
                    else
                    {
                        // The first die comes from a clamped range and the second from what is
                        // left of the band. Example with gauge 80 (band 10..12): the first die is
                        // 4..6; if it is 4 the second comes from Range(6, 7) and is 6, and if it
                        // is 6 the second is 4..6, giving totals of 10 to 12.
                        int tempFirstDice = Random.Range(Mathf.Clamp(tempMinNumberInt - 6, 1, 6), Mathf.Clamp(tempMaxNumberInt, 1, 7));
                        tempScoreList.Add(tempFirstDice);
                        int tempSecondDice = Random.Range(Mathf.Clamp(tempMinNumberInt - tempFirstDice, 1, 7), Mathf.Clamp((tempMaxNumberInt + 1) - tempFirstDice, 1, 7));
                        tempScoreList.Add(tempSecondDice);
                    }
                }
                else
                {
                    // Failed control: each die is a fair 1..6 roll.
                    for (int i = 0; i < tempDiceAmountInt; i++)
                    {
                        int tempSelectedNumber = Random.Range(1, 6 + 1);
                        tempScoreList.Add(tempSelectedNumber);
                    }
                }
            }
            else if (tempPlayer.setDiceEven == PlayerClass.SetDiceEven.even)
            {
                if (tempControllerSuccessNumber < tempDiceControlFloat)
                {
                    tempControllBoolInt = true;
                    // Even mode with control: the gauge band gives a list of even target sums, one
                    // is picked, and it is split across the dice the same way as above.
                    List<int> tempStateList = new List<int>();
                    if (gaugeFloat < 250 / 10)
                    {
                        if (tempDiceAmountInt == 1)
                        {
                            tempStateList.Add(2);
                        }
                        else
                        {
                            tempStateList.Add(2);
                            tempStateList.Add(4);
                        }
                    }
                    else if (gaugeFloat < 500 / 10)
                    {
                        if (tempDiceAmountInt == 1)
                        {
                            tempStateList.Add(2);
                        }
                        else
                        {
                            tempStateList.Add(6);
                        }
                    }
                    else if (gaugeFloat < 750 / 10)
                    {
                        if (tempDiceAmountInt == 1)
                        {
                            tempStateList.Add(4);
                        }
                        else
                        {
                            tempStateList.Add(8);
                        }
                    }
                    else
                    {
                        if (tempDiceAmountInt == 1)
                        {
                            tempStateList.Add(6);
                        }
                        else
                        {
                            tempStateList.Add(10);
                            tempStateList.Add(12);
                        }
                    }

                    if (tempDiceAmountInt == 1)
                    {
                        int tempindex = Random.Range(0, tempStateList.Count);
                        int tempNumber = tempStateList[tempindex];
                        tempScoreList.Add(tempNumber);
                    }
                    else
                    {
                        int tempindex = Random.Range(0, tempStateList.Count);
                        int tempNumber = tempStateList[tempindex];
                        int tempFirstDice = Random.Range(Mathf.Clamp(tempNumber - 6, 1, 6), Mathf.Clamp(tempNumber, 1, 7));
                        tempScoreList.Add(tempFirstDice);
                        int tempSecondDice = Random.Range(Mathf.Clamp(tempNumber - tempFirstDice, 1, 7), Mathf.Clamp((tempNumber + 1) - tempFirstDice, 1, 7));
                        tempScoreList.Add(tempSecondDice);
                    }
                }
                else
                {
                    // Even mode without control: all dice but the last roll 1..6, and the last
                    // draws 2, 4 or 6 and drops by 1 when the running sum is odd, so the total is
                    // always even. Example: first die 3, last draw 4 becomes 3, total 6.
                    int sumNumberInt = 0;
                    for (int i = 0; i < tempDiceAmountInt; i++)
                    {
                        if (i < tempDiceAmountInt - 1)
                        {
                            int tempSelectedNumber = Random.Range(1, 6 + 1);
                            sumNumberInt += tempSelectedNumber;
                            tempScoreList.Add(tempSelectedNumber);
                        }
                        else
                        {
                            int tempSelectedNumber = Random.Range(1, 3 + 1);
                            tempSelectedNumber *= 2;
                            if (sumNumberInt % 2 == 1)
                            {
                                tempSelectedNumber--;
                            }
                            sumNumberInt += tempSelectedNumber;
                            tempScoreList.Add(tempSelectedNumber);
                        }
                    }
                }
            }
            else if (tempPlayer.setDiceEven == PlayerClass.SetDiceEven.odd)
            {
                if (tempControllerSuccessNumber < tempDiceControlFloat)
                {
                    tempControllBoolInt = true;
                    // Odd mode with control uses odd target sums for each band; with one die the
                    // top band also gives 5.
                    List<int> tempStateList = new List<int>();
                    if (gaugeFloat < 250 / 10)
                    {
                        if (tempDiceAmountInt == 1)
                        {
                            tempStateList.Add(1);
                        }
                        else
                        {
                            tempStateList.Add(3);
                        }
                    }
                    else if (gaugeFloat < 500 / 10)
                    {
                        if (tempDiceAmountInt == 1)
                        {
                            tempStateList.Add(3);
                        }
                        else
                        {
                            tempStateList.Add(5);
                            tempStateList.Add(7);
                        }
                    }
                    else if (gaugeFloat < 750 / 10)
                    {
                        if (tempDiceAmountInt == 1)
                        {
                            tempStateList.Add(5);
                        }
                        else
                        {
                            tempStateList.Add(7);
                            tempStateList.Add(9);
                        }
                    }
                    else
                    {
                        if (tempDiceAmountInt == 1)
                        {
                            tempStateList.Add(5);
                        }
                        else
                        {
                            tempStateList.Add(11);
                        }
                    }

                    if (tempDiceAmountInt == 1)
                    {
                        int tempindex = Random.Range(0, tempStateList.Count);
                        int tempNumber = tempStateList[tempindex];
                        tempScoreList.Add(tempNumber);
                    }
                    else
                    {
                        int tempindex = Random.Range(0, tempStateList.Count);
                        int tempNumber = tempStateList[tempindex];
                        int tempFirstDice = Random.Range(Mathf.Clamp(tempNumber - 6, 1, 6), Mathf.Clamp(tempNumber, 1, 7));
                        tempScoreList.Add(tempFirstDice);
                        int tempSecondDice = Random.Range(Mathf.Clamp(tempNumber - tempFirstDice, 1, 7), Mathf.Clamp((tempNumber + 1) - tempFirstDice, 1, 7));
                        tempScoreList.Add(tempSecondDice);
                    }
                }
                else
                {
                    // Mirrors the even case but lowers the last die when the running sum is even,
                    // so the total is odd; with one die the sum starts at 0 and the die is 1, 3 or
                    // 5.
                    int sumNumberInt = 0;
                    for (int i = 0; i < tempDiceAmountInt; i++)
                    {
                        if (i < tempDiceAmountInt - 1)
                        {
                            int tempSelectedNumber = Random.Range(1, 6 + 1);
                            sumNumberInt += tempSelectedNumber;
                            tempScoreList.Add(tempSelectedNumber);
                        }
                        else
                        {
                            int tempSelectedNumber = Random.Range(1, 3 + 1);
                            tempSelectedNumber *= 2;
                            if (sumNumberInt % 2 == 0)
                            {
                                tempSelectedNumber--;
                            }
                            sumNumberInt += tempSelectedNumber;
                            tempScoreList.Add(tempSelectedNumber);
                        }
                    }
                }
            }
        }
        else if (GameMainScrip.myInstant.thisGame.mainMode == MainGameClass.MainMode.tutorial)
        {
            print("roll dice at event = " + GameMainScrip.myInstant.thisGame.nowEventGameInt);
			// Tutorial mode uses scripted pairs keyed by the current tutorial step, and most
			// branches also move the step forward; any other step rolls fair dice. Because this is
			// an else-if chain, a step moved here (such as 155 to 160) is not matched again until
			// the next roll.
			if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 40)
			{
				tempScoreList.Add(6);
				tempScoreList.Add(4);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 50)
			{
				GameMainScrip.myInstant.thisGame.nowEventGameInt = 55;
				tempScoreList.Add(3);
				tempScoreList.Add(4);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 70)
			{
				tempScoreList.Add(5);
				tempScoreList.Add(5);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 100)
			{
				tempScoreList.Add(6);
				tempScoreList.Add(3);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 110)
			{
				GameMainScrip.myInstant.thisGame.nowEventGameInt = 120;
				tempScoreList.Add(2);
				tempScoreList.Add(4);
				// Marked as controlled, so the score popup uses the control sprite and sound for
				// this scripted roll.
				tempControllBoolInt = true;
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 155)
			{
				GameMainScrip.myInstant.thisGame.nowEventGameInt = 160;
				tempScoreList.Add(4);
				tempScoreList.Add(6);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 160)
			{
				GameMainScrip.myInstant.thisGame.nowEventGameInt = 170;
				tempScoreList.Add(5);
				tempScoreList.Add(3);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 180)
			{
				GameMainScrip.myInstant.thisGame.nowEventGameInt = 190;
				tempScoreList.Add(2);
				tempScoreList.Add(6);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 190)
			{
				GameMainScrip.myInstant.thisGame.nowEventGameInt = 200;
				tempScoreList.Add(3);
				tempScoreList.Add(3);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 210)
			{
				GameMainScrip.myInstant.thisGame.nowEventGameInt = 220;
				tempScoreList.Add(2);
				tempScoreList.Add(5);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 220)
			{
				GameMainScrip.myInstant.thisGame.nowEventGameInt = 230;
				tempScoreList.Add(6);
				tempScoreList.Add(6);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 230)
			{
				GameMainScrip.myInstant.thisGame.nowEventGameInt = 240;
				tempScoreList.Add(3);
				tempScoreList.Add(5);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 250)
			{
				GameMainScrip.myInstant.thisGame.nowEventGameInt = 260;
				tempScoreList.Add(2);
				tempScoreList.Add(4);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 280)
			{
				GameMainScrip.myInstant.thisGame.nowEventGameInt = 290;
				tempScoreList.Add(3);
				tempScoreList.Add(2);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 290)
			{
				GameMainScrip.myInstant.thisGame.nowEventGameInt = 300;
				tempScoreList.Add(5);
				tempScoreList.Add(6);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 340)
			{
				GameMainScrip.myInstant.thisGame.nowEventGameInt = 350;
				tempScoreList.Add(5);
				tempScoreList.Add(5);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 350)
			{
				GameMainScrip.myInstant.thisGame.nowEventGameInt = 360;
				tempScoreList.Add(3);
				tempScoreList.Add(3);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 360)
			{
				GameMainScrip.myInstant.thisGame.nowEventGameInt = 370;
				tempScoreList.Add(5);
				tempScoreList.Add(4);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 390)
			{
				tempScoreList.Add(4);
				tempScoreList.Add(3);
			}
			else if(GameMainScrip.myInstant.thisGame.nowEventGameInt == 400)
			{
				GameMainScrip.myInstant.thisGame.nowEventGameInt = 410;
				tempScoreList.Add(1);
				tempScoreList.Add(4);
			}
			else
			{
	            for (int i = 0; i < tempDiceAmountInt; i++)
	            {
	                int tempSelectedNumber = Random.Range(1, 6 + 1);
					tempScoreList.Add(tempSelectedNumber);
				}
			}
        }

		// A non-empty test field replaces the list with a single value; int.Parse throws if the
		// text is not an integer.
		if (GameUiController.myInstant.testNextDiceScore.text != string.Empty)
		{
			tempScoreList.Clear();
			tempScoreList.Add(int.Parse(GameUiController.myInstant.testNextDiceScore.text));
		}
		GameMainScrip.myInstant.removeCountField();
		StartCoroutine(IEShowDiceEffect(playerIndex, tempScoreList, tempControllBoolInt));

	}

	/// <summary>
	/// Waits one frame, then shows the roll: it spawns the roller's dice model, sets the faces,
	/// totals the values, plays the voice and the popup, points the arrow at the landing field and
	/// cleans up. An empty list skips all of this.
	/// </summary>
	IEnumerator IEShowDiceEffect(int playerIndex, List<int> diceScoreList, bool diceControllBoolInt)
	{
		yield return null;
		PlayerClass tempPlayerRoller = GameMainScrip.myInstant.thisGame.playerList[playerIndex];
		int diceScoreInt = 0;

		if (diceScoreList.Count > 0)
		{
			tableForDice.SetActive(true);
			// The asset name pads the dice id to four digits, so id 7 loads Dice0007.
			GameObject tempDiceObject = (GameObject) LoadingAssetBundle.Instance.InstantiateABs("Dice" + tempPlayerRoller.dice.id.ToString("D4"), new Vector3(0, 0, 0), Quaternion.identity);
			tempDiceObject.layer = 20;
			tempDiceObject.transform.SetParent(tableForDice.transform.GetChild(0));
			tempDiceObject.transform.localPosition = new Vector3(0, 0, 0);
			tempDiceObject.transform.localScale = new Vector3(120, 120, 120);

			for (int i = 0; i < diceScoreList.Count; i++)
			{
				int tempScore = diceScoreList[i];
				int tempScoreDiceShow = 1;
				// Values outside 1..6 show face 1 but still count in full toward the total; only
				// the first two entries set faces, and later ones only add to the total.
				if (tempScore >= 1 && tempScore <= 6)
				{
					tempScoreDiceShow = tempScore;
				}

				if (i == 0)
				{
					DiceShowNumber diceShowNumberScrip = tempDiceObject.GetComponent<DiceShowNumber>();
					if (diceShowNumberScrip != null)
					{
						diceShowNumberScrip.SetDiceNumberLeft(tempScoreDiceShow);
					}
				}
				else if (i == 1)
				{
					DiceShowNumber diceShowNumberScrip = tempDiceObject.GetComponent<DiceShowNumber>();
					if (diceShowNumberScrip != null)
					{
						diceShowNumberScrip.SetDiceNumberRight(tempScoreDiceShow);
					}
				}
				diceScoreInt += tempScore;
			}

			if (diceScoreList.Count == 1)
			{
				// With one value the right die's object is destroyed, leaving a single die.
				Destroy(tempDiceObject.GetComponent<DiceShowNumber>().diceRight.dice[0].parent.gameObject);
			}

			yield return new WaitForSeconds(2.2f);

			// Totals 1..12 play the voice named after them; any other total, such as a large test
			// value, plays "wow".
			if (diceScoreInt >= 1 && diceScoreInt <= 12)
			{
				SoundController.myInstant.playVoice("dice" + diceScoreInt);
			}
			else
			{
				SoundController.myInstant.playVoice("wow");
			}

			ShowDiceScore(diceControllBoolInt, diceScoreInt);
		
			// Two equal values count as a double and add a sound and a 0.4 second pause.
			if (diceScoreList.Count == 2)
			{
				if (diceScoreList[0] == diceScoreList[1])
				{
					SoundController.myInstant.playSUI("RollDice_Double");
					yield return new WaitForSeconds(0.4f);
				}
			}

			// The landing field is the lead character's field plus the total, clamped to the
			// board: on field 38 of 40 with a total of 5, index 43 is clamped to 39.
			FieldClass tempTargetField = GameMainScrip.myInstant.thisGame.fieldList[Mathf.Clamp(tempPlayerRoller.characterList[0].onField + diceScoreInt, 0, GameMainScrip.myInstant.thisGame.fieldList.Count - 1)];
			GameMainScrip.myInstant.targetArrowObj.SetActive(true);

			

			// The arrow sits above the last point of the field's path, 1 unit up if a character is
			// on the field and 0.1 otherwise.
			if (tempTargetField.charOnList.Count > 0)
			{
				GameMainScrip.myInstant.targetArrowObj.transform.position = new Vector3(tempTargetField.pathNormal[tempTargetField.pathNormal.Count - 1].x, tempTargetField.pathNormal[tempTargetField.pathNormal.Count - 1].y + 1, tempTargetField.pathNormal[tempTargetField.pathNormal.Count - 1].z);
			}
			else
			{
				GameMainScrip.myInstant.targetArrowObj.transform.position = new Vector3(tempTargetField.pathNormal[tempTargetField.pathNormal.Count - 1].x, tempTargetField.pathNormal[tempTargetField.pathNormal.Count - 1].y + 0.1f, tempTargetField.pathNormal[tempTargetField.pathNormal.Count - 1].z);
			}

			yield return new WaitForSeconds(1f);

			popupDiceScoreObj.SetActive(false);

			Destroy(tempDiceObject);
			tableForDice.SetActive(false);
		}
		else
		{
			yield return null;
		}


		//	for check
		if(tempPlayerRoller.checkScoreSelect != PlayerClass.CheckScoreSelect.none)
		{
			// Check rolls: the first roll is stored and GameMainScrip.rollDiceAgain is started,
			// and the early exit keeps this roll from starting an event.
			if(tempPlayerRoller.rollCheckScore.Count == 0)
			{
				print("CollectData");
				
				// Stores this list object itself, not a copy.
				tempPlayerRoller.rollCheckScore = diceScoreList;
				StartCoroutine(GameMainScrip.myInstant.rollDiceAgain());
				InGameActiveCard.myInstant.SetCardState(false);

				yield break;
			}
			else
			{
				if(tempPlayerRoller.checkScoreSelect == PlayerClass.CheckScoreSelect.userSelect)
				{

				}
				else
				{
					int tempFirstSum = 0;
					int tempSecondSum = 0;

					for (int j = 0; j < tempPlayerRoller.rollCheckScore.Count; j++)
					{
						int tempScore = tempPlayerRoller.rollCheckScore[j];
						tempFirstSum += tempScore;
					}

					for (int j = 0; j < diceScoreList.Count; j++)
					{
						int tempScore = diceScoreList[j];
						tempSecondSum += tempScore;
					}

					// The stored roll replaces the new one only when its sum is strictly higher
					// (or, for selectLow, strictly lower), so ties keep the second roll. It is
					// copied because rollCheckScore is cleared below, which would otherwise empty
					// the chosen list.
					if(tempPlayerRoller.checkScoreSelect == PlayerClass.CheckScoreSelect.selectHigh)
					{
						if(tempFirstSum > tempSecondSum)
						{
							diceScoreList = new List<int>(tempPlayerRoller.rollCheckScore);
						}
					}
					else if(tempPlayerRoller.checkScoreSelect == PlayerClass.CheckScoreSelect.selectLow)
					{
						if(tempFirstSum < tempSecondSum)
						{
							diceScoreList = new List<int>(tempPlayerRoller.rollCheckScore);
						}
					}
				}
				InGameActiveCard.myInstant.SetCardState(true);
				// Resetting the stored roll and the mode lets the next roll run normally.
				tempPlayerRoller.rollCheckScore.Clear();
				tempPlayerRoller.checkScoreSelect = PlayerClass.CheckScoreSelect.none;
			}
		}

		// At tutorial steps 70, 200 and 390 the tutorial is shown instead of starting the event
		// for this roll.
		if (GameMainScrip.myInstant.thisGame.mainMode == MainGameClass.MainMode.tutorial)
		{
			if (GameMainScrip.myInstant.thisGame.nowEventGameInt == 70)
			{
				GameMainScrip.myInstant.showTutorial();
			}
			else if (GameMainScrip.myInstant.thisGame.nowEventGameInt == 200)
			{
				GameMainScrip.myInstant.showTutorial();
			}
			else if (GameMainScrip.myInstant.thisGame.nowEventGameInt == 390)
			{
				GameMainScrip.myInstant.showTutorial();
			}
			else
			{
				StartCoroutine(GameMainScrip.myInstant.IEStartEventWithRolldice(playerIndex, diceScoreList));
			}
		}
		else
		{
			StartCoroutine(GameMainScrip.myInstant.IEStartEventWithRolldice(playerIndex, diceScoreList));
		}
	}

	/// <summary>
	/// Shows the total in the popup, using DiceScoreCircle1 for a controlled roll and
	/// DiceScoreCircle0 otherwise; only a controlled roll plays the control sound. IEShowDiceEffect
	/// hides the popup again.
	/// </summary>
	public void ShowDiceScore(bool diceControllBoolInt, int score)
	{
		popupDiceScoreObj.SetActive(true);
		string tempRelevantNumber = (diceControllBoolInt) ? "1" : "0";
		var tempSprite = Resources.Load<Sprite>("Game/UI/RollDice/DiceScoreCircle" + tempRelevantNumber);
		popupDiceScoreObj.GetComponent<Image>().sprite = tempSprite;
		if(diceControllBoolInt)
		{
			SoundController.myInstant.playSE("RollDiceControl");
		}
		popupDiceScoreObj.transform.GetComponentInChildren<Text>().text = score.ToString();
	}
}
