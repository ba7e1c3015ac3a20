/*
 * Runs the end of a turn, the end-of-game ranking, the step-count markers and the placement and
 * tweened movement of characters on board fields, all on the shared state in thisGame.
 * checkEndTurn is the hub: skipTurn feeds into it after the skip animation, and it either replays
 * the roll through rollDiceAgain or hands off to IECheckWinAndChangeTurn. CallWin computes every
 * player's rank from board position with tie-breaks and passes the joined ranks to the result
 * screen. The field-slot helpers lay out up to eight characters around a field's end point, and
 * the move coroutines use walkOnceList so only the latest move per character keeps running. The
 * remaining helpers resolve followers, nearest typed fields and chance-based skill effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameMainScrip : Photon.MonoBehaviour
{
    //skip turn cause of die
    private IEnumerator skipTurn()
    {
        // Logs the skip before any visual change, so the log entry is written even if the
        // coroutine is stopped during one of its waits.
        InGameLog.log.LogSkipTurn();


        // Only the first character of the current player takes part in a skipped turn; the rest of
        // this file reads characterList[0] the same way.
        CharacterClass charWalker = thisGame.playerList[thisGame.nowPlayerTurn].characterList[0];
        PlayerClass tempPlayerWalk = charWalker.playerOwner;
        //update status
        turnArrowObj[thisGame.nowPlayerTurn].SetActive(false);
        // Child 1 under the character is the marker that rollDiceAgain turns on for the active
        // character; it is turned off here because this player will not roll.
        charWalker.underCharObj.transform.GetChild(1).gameObject.SetActive(false);
        charWalker.obj.GetComponent<Animation>().Play("Idle");

        // The two one-second waits pace idle, then the trap voice and lose animation, so the pose
        // is seen before the turn is handed on.
        yield return new WaitForSeconds(1f);

        SoundController.myInstant.playVoice("Event_Trap");
        charWalker.obj.GetComponent<Animation>().Play("Start-Lose");

        yield return new WaitForSeconds(1f);

        // The turn only continues when the player is flagged ready; otherwise the coroutine ends
        // here and nothing in this method moves the game on.
        if (tempPlayerWalk.ready)
        {
            checkEndTurn(tempPlayerWalk);
        }
    }   


    //////////////
    //roll dice again
    public IEnumerator rollDiceAgain()
    {
        //update status
        thisGame.playerList[thisGame.nowPlayerTurn].ready = false;
        // Clears ready first, then waits for WaitForChangeTurn to finish before moving the camera
        // and arrow, so the extra roll starts after that coroutine's work is done.
        yield return StartCoroutine(WaitForChangeTurn());

        // Camera, arrow and marker all follow the current player's first character, matching the
        // character checkEndTurn reads moveCount from.
        GameObject tempPlayerCharObj = thisGame.playerList[thisGame.nowPlayerTurn].characterList[0].obj;

        // followSpeedFloat is set together with the target so the camera pans to the character at
        // this speed.
        MyCamcontrol.myInstant.followTran = tempPlayerCharObj.transform;
        MyCamcontrol.myInstant.followSpeedFloat = 2;

        turnArrowObj[thisGame.nowPlayerTurn].SetActive(true);
        // Puts the turn arrow one unit above the character's current position on the y axis.
        turnArrowObj[thisGame.nowPlayerTurn].transform.position = new Vector3(tempPlayerCharObj.transform.position.x, tempPlayerCharObj.transform.position.y + 1, tempPlayerCharObj.transform.position.z);

        // Turns back on the marker that skipTurn disables, showing this character is active again.
        thisGame.playerList[thisGame.nowPlayerTurn].characterList[0].underCharObj.transform.GetChild(1).gameObject.SetActive(true);


        // Started rather than yielded, so this coroutine ends as soon as the dice wait begins.
        StartCoroutine(startEventWaitForRolldice());
    }

    //////////////////
    //check end turn ( or further status xD )
    private void checkEndTurn(PlayerClass senderPlayer)
    {
        //update Status
        print("Do Check Endturn");

        //check -4 must not use card...
        if (thisGame.nowGameRound >= 2)
        {
            // From round 2 on, every card with ID 11 held by any player is set to cantUse at each
            // end-of-turn check; before round 2 their status is left as it is.
            for (int i = 0; i < thisGame.playerList.Count; i++)
            {
                PlayerClass tempPlayerCheck = thisGame.playerList[i];
                for (int j = 0; j < tempPlayerCheck.cardList.Count; j++)
                {
                    int tempCardID = tempPlayerCheck.cardList[j].cardIDInt;

                    if (tempCardID == 11)
                    {
                        tempPlayerCheck.cardList[j].status = ActiveCardClass.CardStatus.cantUse;
                    }
                }

            }
        }

        //max step
        if (thisGame.maxDiceScore < senderPlayer.characterList[0].moveCount)
        {
            // Keeps the highest moveCount seen at the end of any turn, for example 7 then 12 then
            // 9 leaves maxDiceScore at 12. It must run before moveCount is cleared in the else
            // branch below.
            thisGame.maxDiceScore = senderPlayer.characterList[0].moveCount;
        }

        // An extra turn is granted only while moreTurn is above zero and no player's first
        // character stands on the last field. The single & evaluates CheckGoalReach on every call,
        // even when moreTurn is zero.
        if (senderPlayer.moreTurn > 0 & !CheckGoalReach())  //have more turn after Dice18 and Goal not reach
        {
            // Each extra roll uses up one moreTurn, so a value of 2 gives two more rolls before
            // the turn passes.
            senderPlayer.moreTurn--;

            // The your-turn banner and voice are only shown on the client whose player index
            // matches the player rolling again.
            if (thisGame.nowPlayerTurn == iamPlayer.index)
            {
                GameUiController.myInstant.showYourTurn();
                SoundController.myInstant.playVoice("myTurn");

            }
            // moveCount is not reset on this path, so moves from the extra roll add to the same
            // count checked against maxDiceScore.
            StartCoroutine(rollDiceAgain());

        }
        else
        {
            // The win check and turn change is started before moveCount is cleared and
            // CountStatusTurn runs, so those two steps happen in the same frame, before the
            // coroutine gets past its first yield.
            StartCoroutine(IECheckWinAndChangeTurn());

            //count charMoveCount
            senderPlayer.characterList[0].moveCount = 0;//clear move count

            //update Status
            CountStatusTurn();
        }
    }
    /// <summary>
    /// Returns true as soon as any player's first character is on the last field index,
    /// fieldList.Count - 1; with 30 fields that is index 29.
    /// </summary>
    private bool CheckGoalReach()
    {
        bool reachBool = false;
        for (int i = 0; i < thisGame.playerList.Count; i++)
        {
            int charOnFieldInt = thisGame.playerList[i].characterList[0].onField;

            if (charOnFieldInt == thisGame.fieldList.Count - 1)
            {
                reachBool = true;
                break;
            }
        }
        return reachBool;
    }

    /// <summary>
    /// Public entry that starts the end-game coroutine, so callers need not run it as a coroutine
    /// themselves.
    /// </summary>
    public void CallWin()
    {
        StartCoroutine(IECallWinEffect());
    }
    private IEnumerator IECallWinEffect()
    {
        // Sets the phase to endGame first, before any wait, so other code reading gamePhase sees
        // the game as over during the sound and result delays.
        thisGame.gamePhase = MainGameClass.GamePhase.endGame;
        bool isSelfWin = false;
        int rankCount = 1;

        // Snapshot of each player's field index taken once, so the ranking below compares fixed
        // positions.
        int[] fieldNum = new int[thisGame.playerList.Count];

        string rankString = string.Empty;
        for (int i = 0; i < thisGame.playerList.Count; i++)
        {
            fieldNum[i] = thisGame.playerList[i].characterList[0].onField;
        }
        // Rank is 1 plus the number of players placed ahead. A further field is ahead. On a tie
        // with the player whose turn it is, that player is ahead. On any other tie, the one with
        // the higher GetHistoryStep value is ahead, and if not, the higher scoreGetInGame.
        // Example: fields 20, 15, 20 with player 2 on turn gives player 0 rank 2, player 1 rank 3,
        // and player 2 rank 1 unless its history step or score is below player 0's.
        for (int i = 0; i < thisGame.playerList.Count; i++)
        {
            // Reset for each player, because rankCount counts only the players ahead of player i.
            rankCount = 1;
            for (int j = 0; j < thisGame.playerList.Count; j++)
            {
                if (i != j)
                {
                    if (fieldNum[i] < fieldNum[j])
                    {
                        rankCount++;
                    }
                    else if (fieldNum[i] == fieldNum[j])
                    {

                        // When the tied rival j is the player whose turn it is, i drops one place
                        // without the step or score comparison.
                        if (j != thisGame.nowPlayerTurn)
                        {
                            // The score is only compared when i's history step is not lower, so
                            // for example steps 5 and 5 fall through to the scores while steps 4
                            // and 5 decide the pair by step alone.
                            if (InGameLog.log.GetHistoryStep(i) < InGameLog.log.GetHistoryStep(j))
                            {
                                rankCount++;
                            }
                            else if (thisGame.playerList[i].scoreGetInGame < thisGame.playerList[j].scoreGetInGame)
                            {
                                rankCount++;
                            }
                        }
                        else
                        {
                            rankCount++;
                        }
                    }
                }
            }
            // Only the local player's own rank decides whether the win or lose voice plays. Two
            // players can both reach rank 1 when neither counts the other as ahead.
            if (rankCount == 1 && i == iamPlayer.index) //iam winer~~~
            {
                isSelfWin = true;
            }

            // Builds one entry per player in player order with a trailing comma, for example
            // "2,3,1," for three players, which is what IEShowResult receives.
            rankString += string.Empty + rankCount + ",";
        }

        SoundController.myInstant.playSE("endgame");

        // The end-game sound, a 0.5 second pause, the win or lose voice and a further second all
        // happen before the result screen opens.
        yield return new WaitForSeconds(0.5f);

        if (isSelfWin)
        {
            SoundController.myInstant.playVoice("imWin");
        }
        else
        {
            SoundController.myInstant.playVoice("imLose");
        }

        yield return new WaitForSeconds(1f);

        StartCoroutine(GameUiController.myInstant.IEShowResult(rankString));
    }

    //////////////////
    //count field func
    private void showCountField()
    {
        //getpos from current pos and direction ( dir = true, plus ^^)
        PlayerClass currentPlayerTurn = thisGame.playerList[thisGame.nowPlayerTurn];
        // The markers count fields outward from this position in the direction the player has set
        // for the dice.
        int currentPlayerOnField = currentPlayerTurn.characterList[0].onField;

        if (currentPlayerTurn.setDiceDirection == PlayerClass.SetDiceDirection.forward)
        {
            // Up to 12 markers, numbered 1 to 12. Markers past the board's end are skipped, so
            // from field 25 on a 30-field board only 1 to 4 appear.
            for (int i = 1; i <= 12; i++)
            {
                if (currentPlayerOnField + i <= thisGame.fieldList.Count - 1)
                {
                    // Each marker sits on the first path point of its field, raised 0.05 on y and
                    // turned 90 degrees about x so it lies flat.
                    Vector3 tempNormal = thisGame.fieldList[currentPlayerOnField + i].pathNormal[0];
                    GameObject tempObj = Instantiate(Resources.Load("Game/Prefab/CountField/countField"), tempNormal + new Vector3(0, 0.05f, 0), Quaternion.Euler(90, 0, 0)) as GameObject;
                    tempObj.name = "countFiled" + i;
                    // The marker's child 0 Text shows its distance from the character.
                    tempObj.transform.GetChild(0).GetComponent<Text>().text = string.Empty + i;
                    countFieldObjList.Add(tempObj);

                    //start aniamtion !!!! LOL
                    StartCoroutine(delayPlayAnimate(tempObj, 0.5f * i));
                }
            }
        }
        else
        {

            // Same as the forward case but counting down the board, stopping at field 0.
            for (int i = 1; i <= 12; i++)
            {
                if (currentPlayerOnField - i >= 0)
                {
                    Vector3 tempNormal = thisGame.fieldList[currentPlayerOnField - i].pathNormal[0];
                    GameObject tempObj = Instantiate(Resources.Load("Game/Prefab/CountField/countField"), tempNormal + new Vector3(0, 0.05f, 0), Quaternion.Euler(90, 0, 0)) as GameObject;
                    tempObj.name = "countFiled" + i;
                    tempObj.transform.GetChild(0).GetComponent<Text>().text = string.Empty + i;
                    countFieldObjList.Add(tempObj);

                    //start aniamtion !!!! LOL
                    StartCoroutine(delayPlayAnimate(tempObj, 0.5f * i));
                }
            }

        }
    }
    /// <summary>
    /// Destroys the markers with delays rising by 0.1 seconds per marker, so they vanish in the
    /// order they were made. The list is cleared at once, and the objects are still in the scene
    /// until their delays pass.
    /// </summary>
    public void removeCountField()
    {
        for (int i = 0; i < countFieldObjList.Count; i++)
        {
            Destroy(countFieldObjList[i], 0.1f * i);
        }
        countFieldObjList.Clear();
    }
    /// <summary>
    /// Plays the marker's animate state after the given delay.
    /// </summary>
    private IEnumerator delayPlayAnimate(GameObject sendObj, float delayFloat)
    {
        yield return new WaitForSeconds(delayFloat);
        // The marker may already have been destroyed by removeCountField before its delay ends;
        // Unity's null check on a destroyed object is true, so the animation is skipped.
        if (sendObj != null)
        {
            sendObj.GetComponent<Animator>().Play("animate");
        }

    }

    ///////////// <char on field thing>
    //get character on target field except char
    private List<CharacterClass> subFieldGetCharOnFieldExcept(CharacterClass exceptChar, int fieldInt)
    {
        // Returns a new list, so callers can change it without touching the field's own
        // charOnList.
        List<CharacterClass> tempCharList = new List<CharacterClass>();

        //get char on field
        List<CharacterClass> tempCharFieldList = thisGame.fieldList[fieldInt].charOnList;

        foreach (CharacterClass tempChar in tempCharFieldList)
        {
            if (tempChar != exceptChar)
            {
                tempCharList.Add(tempChar);
            }
        }

        return tempCharList;
    }
    /// <summary>
    /// Returns the world position one character should stand at on a field: the field's last path
    /// point, shifted by a fixed slot offset chosen from the number of characters on the field and
    /// the character's index there.
    /// </summary>
    private Vector3 subFieldGetUnitPositionUnit(CharacterClass charSender, int fieldInt)
    {
        FieldClass tempField = thisGame.fieldList[fieldInt];
        // Offset step is 0.2 units, and 0.4 on field 0.
        float stapValue = 0.2f;

        if (fieldInt == 0)
        {
            stapValue = 0.4f;
        }


        // If the character is not in the field's list, this last path point is returned with no
        // offset.
        Vector3 finalPosition = tempField.pathNormal[tempField.pathNormal.Count - 1];
        int tempCharIndex = tempField.charOnList.FindIndex(d => d == charSender);

        if (tempCharIndex != -1)
        {
            //get direction
            Vector3 forwardPosition = Vector3.zero;
            Vector3 lookAtPosition = Vector3.zero;
            // The facing comes from the field's end toward the next field's start; the last field
            // has no next field, so it uses the previous field's end toward this field's start.
            if (fieldInt == thisGame.fieldList.Count - 1)
            {
                FieldClass lastField = thisGame.fieldList[fieldInt - 1];
                forwardPosition = lastField.pathNormal[lastField.pathNormal.Count - 1];
                lookAtPosition = tempField.pathNormal[0];
            }
            else
            {

                FieldClass nextField = thisGame.fieldList[fieldInt + 1];
                forwardPosition = tempField.pathNormal[tempField.pathNormal.Count - 1];
                lookAtPosition = nextField.pathNormal[0];
            }
            // A temporary object is placed and turned with LookAt only to read its forward and
            // right vectors, then destroyed.
            GameObject ghostGob = new GameObject();
            ghostGob.transform.position = forwardPosition;
            ghostGob.transform.LookAt(lookAtPosition);

            Vector3 forwardDir = ghostGob.transform.forward;
            Vector3 rightDir = ghostGob.transform.right;

            Destroy(ghostGob);

            if (tempCharIndex >= 0)
            {
                float extraForward = 0;
                float extraRight = 0;

                // Slot layout by how many characters share the field. With 2, index 0 goes 0.2
                // right and index 1 goes 0.2 left; with 4 each takes one corner.
                switch (tempField.charOnList.Count)
                {
                    case 1:
                        extraForward = 0;
                        extraRight = 0;
                        break;
                    case 2:
                        switch (tempCharIndex)
                        {
                            case 0:
                                extraRight = stapValue;
                                break;
                            case 1:
                                extraRight = -stapValue;
                                break;
                        }
                        break;
                    case 3:
                        switch (tempCharIndex)
                        {
                            case 0:
                                extraForward = stapValue;
                                break;
                            case 1:
                                extraForward = -stapValue;
                                extraRight = stapValue;
                                break;
                            case 2:
                                extraForward = -stapValue;
                                extraRight = -stapValue;
                                break;
                        }
                        break;
                    case 4:
                        switch (tempCharIndex)
                        {
                            case 0:
                                extraForward = stapValue;
                                extraRight = -stapValue;
                                break;
                            case 1:
                                extraForward = stapValue;
                                extraRight = stapValue;
                                break;
                            case 2:
                                extraForward = -stapValue;
                                extraRight = stapValue;
                                break;
                            case 3:
                                extraForward = -stapValue;
                                extraRight = -stapValue;
                                break;
                        }
                        break;
                    // With five characters, index 0 gets no case and stays at the center point
                    // with the other four at the corners.
                    case 5:
                        switch (tempCharIndex)
                        {
                            case 1:
                                extraForward = stapValue;
                                extraRight = -stapValue;
                                break;
                            case 2:
                                extraForward = stapValue;
                                extraRight = stapValue;
                                break;
                            case 3:
                                extraForward = -stapValue;
                                extraRight = stapValue;
                                break;
                            case 4:
                                extraForward = -stapValue;
                                extraRight = -stapValue;
                                break;
                        }
                        break;
                    case 6:
                        switch (tempCharIndex)
                        {
                            case 0:
                                extraForward = stapValue;
                                extraRight = stapValue;
                                break;
                            case 1:
                                extraRight = stapValue;
                                break;
                            case 2:
                                extraForward = -stapValue;
                                extraRight = stapValue;
                                break;
                            case 3:
                                extraForward = stapValue;
                                extraRight = -stapValue;
                                break;
                            case 4:
                                extraRight = -stapValue;
                                break;
                            case 5:
                                extraForward = -stapValue;
                                extraRight = -stapValue;
                                break;
                        }
                        break;
                    // With seven characters, index 4 gets no case and stays at the center.
                    case 7:
                        switch (tempCharIndex)
                        {
                            case 0:
                                extraRight = stapValue;
                                break;
                            case 1:
                                extraForward = -stapValue;
                                extraRight = stapValue;
                                break;
                            case 2:
                                extraForward = -stapValue;
                                break;
                            case 3:
                                extraForward = stapValue;
                                break;
                            case 5:
                                extraRight = -stapValue;
                                break;
                            case 6:
                                extraForward = -stapValue;
                                extraRight = -stapValue;
                                break;
                        }
                        break;
                    case 8:
                        switch (tempCharIndex)
                        {
                            case 0:
                                extraForward = stapValue;
                                break;
                            case 1:
                                extraRight = stapValue;
                                break;
                            case 2:
                                    extraRight = -stapValue;
                                break;
                            case 3:
                                extraForward = -stapValue;
                                break;
                            case 4:
                                extraForward = stapValue;
                                extraRight = stapValue;
                                break;
                            case 5:
                                extraForward = stapValue;
                                extraRight = -stapValue;
                                break;
                            case 6:
                                extraForward = -stapValue;
                                extraRight = stapValue;
                                break;
                            case 7:
                                extraForward = -stapValue;
                                extraRight = -stapValue;
                                break;
                        }
                        break;
                    // From nine characters up, slots repeat by index modulo 9. Remainder 8 gets no
                    // offset, so index 8 stays at the center and index 9 shares index 0's slot.
                    default:
                        switch (tempCharIndex % 9)
                        {
                            case 0:
                                extraForward = stapValue;
                                break;
                            case 1:
                                extraRight = stapValue;
                                break;
                            case 2:
                                extraRight = -stapValue;
                                break;
                            case 3:
                                extraForward = -stapValue;
                                break;
                            case 4:
                                extraForward = stapValue;
                                extraRight = stapValue;
                                break;
                            case 5:
                                extraForward = stapValue;
                                extraRight = -stapValue;
                                break;
                            case 6:
                                extraForward = -stapValue;
                                extraRight = stapValue;
                                break;
                            case 7:
                                extraForward = -stapValue;
                                extraRight = -stapValue;
                                break;
                        }
                        break;
                }

                // Offsets are applied along the field's facing and its right, so the layout turns
                // with the board. For example, index 0 of two at step 0.2 ends 0.2 units to the
                // right of the end point.
                finalPosition = forwardDir * extraForward + rightDir * extraRight + finalPosition;
            }
        }
        return finalPosition;
    }
    /// <summary>
    /// Moves every character on the field except the given one into its slot, using the same layout
    /// as subFieldGetUnitPositionUnit, and then waits as long as the slowest of those moves.
    /// </summary>
    private IEnumerator IESubFieldMoveForAllExcept(CharacterClass dontMoveChar, int fieldInt)
    {
        float maxTime = 0f;

        FieldClass tempField = thisGame.fieldList[fieldInt];
        float stapValue = 0.2f;
        // Same step sizes as the single-character version, so the positions here agree with the
        // ones it returns.
        if (fieldInt == 0)
        {
            stapValue = 0.4f;
        }


        // An empty field skips all movement, and maxTime stays 0, so the final wait lasts zero
        // seconds.
        if (tempField.charOnList.Count > 0)
        {
            Vector3 forwardPosition = Vector3.zero;
            Vector3 lookAtPosition = Vector3.zero;
            if (fieldInt == thisGame.fieldList.Count - 1)
            {
                FieldClass lastField = thisGame.fieldList[fieldInt - 1];
                forwardPosition = lastField.pathNormal[lastField.pathNormal.Count - 1];
                lookAtPosition = tempField.pathNormal[0];
            }
            else
            {
                FieldClass nextField = thisGame.fieldList[fieldInt + 1];
                forwardPosition = tempField.pathNormal[tempField.pathNormal.Count - 1];
                lookAtPosition = nextField.pathNormal[0];
            }

            GameObject ghostGob = new GameObject();
            ghostGob.transform.position = forwardPosition;
            ghostGob.transform.LookAt(lookAtPosition);

            Vector3 forwardDir = ghostGob.transform.forward;
            Vector3 rightDir = ghostGob.transform.right;

            Destroy(ghostGob);

            ///////get index
            int fixedCharIndex = tempField.charOnList.FindIndex(d => d == dontMoveChar);

            for (int i = 0; i < tempField.charOnList.Count; i++)
            {
                if (i != fixedCharIndex)
                {
                    float extraForward = 0;
                    float extraRight = 0;

                    switch (tempField.charOnList.Count)
                    {
                        case 1:
                            extraForward = 0;
                            extraRight = 0;
                            break;
                        case 2:
                            switch (i)
                            {
                                case 0:
                                    extraRight = stapValue;
                                    break;
                                case 1:
                                    extraRight = -stapValue;
                                    break;
                            }
                            break;
                        case 3:
                            switch (i)
                            {
                                case 0:
                                    extraForward = stapValue;
                                    break;
                                case 1:
                                    extraForward = -stapValue;
                                    extraRight = stapValue;
                                    break;
                                case 2:
                                    extraForward = -stapValue;
                                    extraRight = -stapValue;
                                    break;
                            }
                            break;
                        case 4:
                            switch (i)
                            {
                                case 0:
                                    extraForward = stapValue;
                                    extraRight = -stapValue;
                                    break;
                                case 1:
                                    extraForward = stapValue;
                                    extraRight = stapValue;
                                    break;
                                case 2:
                                    extraForward = -stapValue;
                                    extraRight = stapValue;
                                    break;
                                case 3:
                                    extraForward = -stapValue;
                                    extraRight = -stapValue;
                                    break;
                            }
                            break;
                        case 5:
                            switch (i)
                            {
                                case 1:
                                    extraForward = stapValue;
                                    extraRight = -stapValue;
                                    break;
                                case 2:
                                    extraForward = stapValue;
                                    extraRight = stapValue;
                                    break;
                                case 3:
                                    extraForward = -stapValue;
                                    extraRight = stapValue;
                                    break;
                                case 4:
                                    extraForward = -stapValue;
                                    extraRight = -stapValue;
                                    break;
                            }
                            break;
                        case 6:
                            switch (i)
                            {
                                case 0:
                                    extraForward = stapValue;
                                    extraRight = stapValue;
                                    break;
                                case 1:
                                    extraRight = stapValue;
                                    break;
                                case 2:
                                    extraForward = -stapValue;
                                    extraRight = stapValue;
                                    break;
                                case 3:
                                    extraForward = stapValue;
                                    extraRight = -stapValue;
                                    break;
                                case 4:
                                    extraRight = -stapValue;
                                    break;
                                case 5:
                                    extraForward = -stapValue;
                                    extraRight = -stapValue;
                                    break;
                            }
                            break;
                        case 7:
                            switch (i)
                            {
                                case 0:
                                    extraRight = stapValue;
                                    break;
                                case 1:
                                    extraForward = -stapValue;
                                    extraRight = stapValue;
                                    break;
                                case 2:
                                    extraForward = -stapValue;
                                    break;
                                case 3:
                                    extraForward = stapValue;
                                    break;
                                case 5:
                                    extraRight = -stapValue;
                                    break;
                                case 6:
                                    extraForward = -stapValue;
                                    extraRight = -stapValue;
                                    break;
                            }
                            break;
                        case 8:
                            switch (i)
                            {
                                case 0:
                                    extraForward = stapValue;
                                    break;
                                case 1:
                                    extraRight = stapValue;
                                    break;
                                case 2:
                                    extraRight = -stapValue;
                                    break;
                                case 3:
                                    extraForward = -stapValue;
                                    break;
                                case 4:
                                    extraForward = stapValue;
                                    extraRight = stapValue;
                                    break;
                                case 5:
                                    extraForward = stapValue;
                                    extraRight = -stapValue;
                                    break;
                                case 6:
                                    extraForward = -stapValue;
                                    extraRight = stapValue;
                                    break;
                                case 7:
                                    extraForward = -stapValue;
                                    extraRight = -stapValue;
                                    break;
                            }
                            break;
                        default:
                            switch (i % 9)
                            {
                                case 0:
                                    extraForward = stapValue;
                                    break;
                                case 1:
                                    extraRight = stapValue;
                                    break;
                                case 2:
                                    extraRight = -stapValue;
                                    break;
                                case 3:
                                    extraForward = -stapValue;
                                    break;
                                case 4:
                                    extraForward = stapValue;
                                    extraRight = stapValue;
                                    break;
                                case 5:
                                    extraForward = stapValue;
                                    extraRight = -stapValue;
                                    break;
                                case 6:
                                    extraForward = -stapValue;
                                    extraRight = stapValue;
                                    break;
                                case 7:
                                    extraForward = -stapValue;
                                    extraRight = -stapValue;
                                    break;
                            }
                            break;
                    }

                    // Same formula as the single-character version: slot offset along the field's
                    // facing and right, added to the field's last path point.
                    Vector3 buff = forwardDir * extraForward + rightDir * extraRight + tempField.pathNormal[tempField.pathNormal.Count - 1];

                    ////////////v do animation lal XD
                    GameObject charObj = tempField.charOnList[i].obj;
                    // The character turns toward its target slot before it starts to move.
                    charObj.GetComponent<UpdateLookAt>().SetLookAt(buff);

                    Vector3 charPosition = charObj.transform.position;
                    // Time is distance times 1, then multiplied by walkSpeed, so a 0.4 unit move
                    // at walkSpeed 0.5 takes 0.2 seconds.
                    float tempTime = CalculateDistTime(charPosition, buff, 1f);

                    // Keeps the longest move time, so the wait below lasts until every moved
                    // character should have arrived.
                    if (maxTime < tempField.charOnList[i].walkSpeed * tempTime)
                    {
                        maxTime = tempField.charOnList[i].walkSpeed * tempTime;
                    }
                    // Each move runs as its own coroutine, so all characters move at once.
                    StartCoroutine(myMoveCharOnceAndLook(tempField.charOnList[i], buff, tempField.charOnList[i].walkSpeed * tempTime));
                }
            }

        }
        // Waits the longest time rather than yielding on each move, so callers can yield on this
        // coroutine and continue once the layout is settled.
        yield return new WaitForSeconds(maxTime);
    }
    ///////////// </char on field thing>

    //play emotion !
    public void playEmotion(CharacterClass tempChar, string emotionString)
    {
        // The name tag is chosen by the owning player's index, not the character's.
        int nameTagInt = tempChar.playerOwner.index;
        // The sprite is loaded from Resources under Game/UI/Emo by the given name.
        Sprite tempSprite = Resources.Load<Sprite>("Game/UI/Emo/" + emotionString);

        InGameNameTag.myInstant.ShowEmo(nameTagInt, tempSprite);
    }

    /////////////////////// CUSTOM COROUTINE
    //move walk once and stop
    IEnumerator MoveTo(GameObject senderObject, Vector3 toPosition, float time)
    {
        // Linear move from the position at start to toPosition over the given seconds, one step
        // per frame.
        Vector3 startPosition = senderObject.transform.position;
        float percentMove = 0;


        while (percentMove < 1)
        {
            // Yields before the first step, so the object does not move in the frame the coroutine
            // starts.
            yield return null;  //do nothing

            // Progress grows by the frame's share of the total time. With time 0 the step is
            // infinite, so the loop ends after one frame.
            percentMove += Time.deltaTime / time;
            senderObject.transform.position = Vector3.Lerp(startPosition, toPosition, percentMove);

        }

        // Snaps exactly to the target, since progress usually passes 1 on the last frame.
        senderObject.transform.position = toPosition;
    }

    //scale to coroutine
    IEnumerator myScaleTo(GameObject senderObject, Vector3 toScale, float time)
    {
        // Same frame-by-frame linear scheme as MoveTo, applied to localScale.
        Vector3 startScale = senderObject.transform.localScale;
        float percentScale = 0;


        while (percentScale < 1)
        {
            yield return null;  //do nothing

            percentScale += Time.deltaTime / time;
            senderObject.transform.localScale = Vector3.Lerp(startScale, toScale, percentScale);

        }

        senderObject.transform.localScale = toScale;
    }

    //move walk once and stop
    IEnumerator myMoveCharOnceTo(CharacterClass senderChar, Vector3 toPosition, float time)
    {
        // The new OnceClass entry marks this as the character's current move in walkOnceList.
        OnceClass myOnce = new OnceClass();
        myOnce.character = senderChar;

        // If the same character already has a move running, its breakBool is set and its entry
        // removed, so the older coroutine stops on its next frame and only this move keeps driving
        // the object.
        int tempQueueIndex = walkOnceList.FindIndex(d => d.character == myOnce.character);
        if (tempQueueIndex != -1)
        {
            OnceClass tempFondOnce = walkOnceList[tempQueueIndex];
            tempFondOnce.breakBool = true;
            walkOnceList.Remove(tempFondOnce);
        }
        walkOnceList.Add(myOnce);


        GameObject senderObject = senderChar.obj;
        Vector3 startPosition = senderObject.transform.position;
        float percentMove = 0;

        while (percentMove < 1)
        {
            yield return null;  //do nothing
            // Checked every frame so a newer move for this character can stop this one partway.
            if (!myOnce.breakBool)
            {
                percentMove += Time.deltaTime / time;
                senderObject.transform.position = Vector3.Lerp(startPosition, toPosition, percentMove);
            }
            else
            {
                // A stopped move leaves the object where it was and does not snap it to its
                // target.
                walkOnceList.Remove(myOnce);
                yield break;
            }
        }

        // A finished move snaps to the target and removes its own entry, so later moves for this
        // character find none to stop.
        senderObject.transform.position = toPosition;
        walkOnceList.Remove(myOnce);
    }

    /// <summary>
    /// Same cancellable move as myMoveCharOnceTo, but on arrival the character also turns along the
    /// board.
    /// </summary>
    IEnumerator myMoveCharOnceAndLook(CharacterClass senderChar, Vector3 toPosition, float time)
    {
        OnceClass myOnce = new OnceClass();
        myOnce.character = senderChar;

        int tempQueueIndex = walkOnceList.FindIndex(d => d.character == myOnce.character);
        if (tempQueueIndex != -1)
        {
            OnceClass tempFondOnce = walkOnceList[tempQueueIndex];
            tempFondOnce.breakBool = true;
            walkOnceList.Remove(tempFondOnce);
        }
        walkOnceList.Add(myOnce);


        GameObject senderObject = senderChar.obj;
        Vector3 startPosition = senderObject.transform.position;
        float percentMove = 0;
        
        while (percentMove < 1)
        {
            yield return null;  //do nothing
            if (!myOnce.breakBool)
            {
                percentMove += Time.deltaTime / time;
                senderObject.transform.position = Vector3.Lerp(startPosition, toPosition, percentMove);
            }
            else
            {
                walkOnceList.Remove(myOnce);
                yield break;
            }
        }

        senderObject.transform.position = toPosition;
        // The turn happens only on a finished move, using the character's tempNowWalkBackBool to
        // pick facing back or ahead.
        setCharLookNextField(senderChar, senderChar.tempNowWalkBackBool);
        walkOnceList.Remove(myOnce);
    }

    /// <summary>
    /// Arcs a character's object to a point, moving a separate ghost so the character's own
    /// rotation is kept.
    /// </summary>
    IEnumerator ProjectileTo(CharacterClass senderChar, Vector3 toPosition)
    {
        yield return StartCoroutine(ProjectileTo(senderChar.obj.transform, toPosition, true));
    }

    /// <summary>
    /// Flies a transform on a ballistic arc to toPosition. With ignoreRotation a ghost object takes
    /// the path and the real transform copies only its position; otherwise the transform itself is
    /// turned and moved.
    /// </summary>
    IEnumerator ProjectileTo(Transform sendertransform, Vector3 toPosition, bool ignoreRotation)
    {
        float gravity = 60;                 // this does not depend on the values you put in
        float firingAngle = 70;             // the higher this value the higher the arc
        GameObject ghost = null;                           //for ignore rotation, use a ghost

        Transform projectObject;
        if (ignoreRotation)
        {
            ghost = new GameObject("ghost");
            ghost.transform.position = sendertransform.position;
            projectObject = ghost.transform;
        }
        else
        {
            projectObject = sendertransform;
        }


        float target_Distance = Vector3.Distance(projectObject.position, toPosition);
        // From range R = v² sin(2θ) / g, this is v squared. For a distance of 2 at 70 degrees with
        // gravity 60: sin 140° is about 0.643, so v² is about 187, v about 13.7, Vx about 4.67, Vy
        // about 12.8, and the flight lasts about 0.43 seconds.
        float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);
        float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
        float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);
        // Flight time is the straight-line distance over the horizontal speed.
        float flightDuration = target_Distance / Vx;

        // Points the moving object's z axis at the target, so Translate's local z step heads
        // toward it.
        projectObject.rotation = Quaternion.LookRotation(toPosition - projectObject.position);
        float elapse_time = 0;
        Vector3 current = projectObject.position;
        while (elapse_time < flightDuration)
        {            
            // Local y speed drops by gravity over time, so the object rises and then falls, while
            // local z moves at a constant Vx.
            projectObject.Translate(0, (Vy - (gravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);
            if (ignoreRotation)
            {
                // With ignoreRotation, only the position is copied from the ghost, so the real
                // object keeps its rotation throughout.
                sendertransform.position = projectObject.position;
            }
            else
            {
                Vector3 eular = projectObject.position - current;
                // Without ignoreRotation, child 0 is turned along this frame's motion; the
                // transform must have at least one child.
                projectObject.GetChild(0).forward = eular.normalized;
            }
            elapse_time += Time.deltaTime;
            current = projectObject.position;
            yield return null;
        }
        // Snaps to the exact target, since the last frame's step can stop short or overshoot.
        sendertransform.transform.position = toPosition;
        // The ghost is removed when one was used; otherwise the flown object itself is destroyed
        // on arrival.
        if (ghost != null)
        {
            Destroy(ghost);
        }
        else
        {
            Destroy(sendertransform.gameObject);
        }
    }
    
    /// <summary>
    /// set character looking at back or next field
    /// </summary>
    private void setCharLookNextField(CharacterClass senderChar, bool lookBackBool)
    {
        // The facing is worked out from field path points, so the character's position only sets
        // the start point when no edge case replaces it.
        FieldClass tempField = thisGame.fieldList[senderChar.onField];

        Vector3 forwardPosition = senderChar.obj.transform.position;
        Vector3 lookAtPosition = Vector3.zero;
        if (lookBackBool)                                                           //look back
        {
            // Field 0 has no previous field, so facing back uses the direction from field 1's
            // start toward field 0's start.
            if (senderChar.onField == 0)
            {
                FieldClass nextField = thisGame.fieldList[senderChar.onField + 1];
                forwardPosition = nextField.pathNormal[0];
                lookAtPosition = tempField.pathNormal[0];
            }
            else
            {
                FieldClass lastField = thisGame.fieldList[senderChar.onField - 1];
                lookAtPosition = lastField.pathNormal[lastField.pathNormal.Count - 1];
            }
        }
        else
        {
            // The last field has no next field, so facing ahead uses the previous field's end
            // toward this field's start.
            if (senderChar.onField == thisGame.fieldList.Count - 1)
            {
                FieldClass lastField = thisGame.fieldList[senderChar.onField - 1];
                forwardPosition = lastField.pathNormal[lastField.pathNormal.Count - 1];
                lookAtPosition = tempField.pathNormal[0];
            }
            else
            {
                FieldClass nextField = thisGame.fieldList[senderChar.onField + 1];
                lookAtPosition = nextField.pathNormal[0];
            }
        }

        // A temporary object turned with LookAt gives the unit direction, then is destroyed.
        GameObject ghostGob = new GameObject();
        ghostGob.transform.position = forwardPosition;
        ghostGob.transform.LookAt(lookAtPosition);

        Vector3 lookDir = ghostGob.transform.forward;
        Destroy(ghostGob);

        // The look target is one unit from the character along that direction, so only the
        // direction matters.
        senderChar.obj.GetComponent<UpdateLookAt>().SetLookAt(senderChar.obj.transform.position + lookDir);
    }
    /// <summary>
    /// Returns the straight-line distance times multiplier; from (0,0,0) to (3,4,0) with multiplier
    /// 1 this is 5.
    /// </summary>
    float CalculateDistTime(Vector3 from, Vector3 to, float multiplier)
    {
        float difX = to.x - from.x;
        float difY = to.y - from.y;
        float difZ = to.z - from.z;

        float dist = Mathf.Sqrt((difX * difX) + (difY * difY) + (difZ * difZ));
        float inputTime = multiplier * dist;
        return inputTime;
    }
    /// <summary>
    /// Depth-first collection of direct and indirect followers, so if A is followed by B and B by
    /// C, A's list is B then C. Contains keeps each character once.
    /// </summary>
    List<CharacterClass> getAllFollowersChar(CharacterClass subjectChar)
    {
        List<CharacterClass> returnCharList = new List<CharacterClass>();

        foreach (CharacterClass charClass in subjectChar.followersCharList)
        {
            if (!returnCharList.Contains(charClass))
                returnCharList.Add(charClass);
            List<CharacterClass> tempChars = getAllFollowersChar(charClass);
            foreach (CharacterClass charClass2 in tempChars)
            {
                if (!returnCharList.Contains(charClass2))
                    returnCharList.Add(charClass2);
            }
        }

        return returnCharList;
    }
    /// <summary>
    /// Searches the first maxPlayer entries of playerList for the character's owner; the last match
    /// is kept, and -1 is returned if the owner is not found.
    /// </summary>
    int GetPlayerIndex(CharacterClass chara)
    {
        int currentPlayerIndex = -1;
        PlayerClass currentPlayer = chara.playerOwner;
        for (int i = 0; i < thisGame.maxPlayer; i++)
        {
            if (currentPlayer == thisGame.playerList[i])
            {
                currentPlayerIndex = i;
            }
        }
        return currentPlayerIndex;
    }
    /// <summary>
    /// Searches outward from the character's field, at each distance checking ahead before behind,
    /// and returns the first field of type 6 or 7, or -1 if none is found.
    /// </summary>
    int GetNearestTresureField(CharacterClass target)
    {
        int nearestTresureFieldIndex = -1;
        // Distances run from 0 up to ceil(count / 2) - 1; a 21-field board gives 11 steps,
        // distances 0 to 10. Distance 0 checks the character's own field.
        int max = (int)Mathf.Ceil(thisGame.fieldList.Count / 2f);
        int targetField = target.onField;
        for (int i = 0; i < max; i++)
        {
            // Each side is bounds-checked on its own, so near an end the search goes on in the
            // other direction only.
            if ((targetField + i) < thisGame.fieldList.Count)
            {
                if (CheckTresureField(targetField + i))
                {
                    nearestTresureFieldIndex = targetField + i;
                    break;
                }
            }
            if (targetField - i >= 0)
            {
                if (CheckTresureField(targetField - i))
                {
                    nearestTresureFieldIndex = targetField - i;
                    break;
                }
            }
        }
        return nearestTresureFieldIndex;
    }
    bool CheckTresureField(int fieldID)
    {
        bool isTresure = false;
        // The field type is compared as its integer value.
        int type = (int)thisGame.fieldList[fieldID].fieldType;
        if (type == 6 || type == 7)
        {
            isTresure = true;
        }
        return isTresure;
    }
    /// <summary>
    /// Short form that accepts a skill from any phase.
    /// </summary>
    int CheckCharaWithEffect(CharacterClass target, SkillClass.Effect effect)
    {
        return CheckCharaWithEffect(target, effect, "any");
    }
    /// <summary>
    /// Returns the index of the first skill with the given effect that applies in this phase and
    /// passes its chance roll, or -1. Skills that match but fail the roll let the search go on to
    /// later skills.
    /// </summary>
    int CheckCharaWithEffect(CharacterClass target, SkillClass.Effect effect, string phase)
    {
        int result = -1;
        int chance;
        for (int j = 0; j < target.skillList.Count; j++)
        {
            if (target.skillList[j].effect == effect)
            {
                // A skill applies when the phase is "any", when it comes from an active card
                // whatever its checkOn, or when its checkOn name equals the phase string.
                if (phase == "any" || target.skillList[j].skillFrom == SkillClass.SkillFrom.activeCard ||
                    phase == target.skillList[j].checkOn.ToString())
                {
                    // Random.Range with ints gives 0 to 99, so chance 30 passes on rolls 0 to 29,
                    // a 30 percent hit rate; chance 0 never passes and 100 or more always does.
                    chance = Random.Range(0, 100);
                    if (chance < target.skillList[j].chance)
                    {
                        result = j;

                        //effect
                        Object vEffectObject = GetVEffectObject(target.skillList[j].vEffect);

                        if (vEffectObject != null)
                        {
                            GameObject vEffect = (GameObject)Instantiate((GameObject)vEffectObject);
                            vEffect.transform.position = target.obj.transform.position;
                            vEffect.transform.localScale = Vector3.one;
                        }

                        // Stops at the first success, so at most one effect is shown per call.
                        break;
                    }
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Breaks follow links. If the character itself passes a followChara roll, only its own link to
    /// the character it follows is removed; otherwise each of its direct and indirect followers
    /// rolls, and those that pass leave whom they follow.
    /// </summary>
    void CancelFollowChara(CharacterClass target)
    {
        // This roll can also spawn the skill's visual effect, since CheckCharaWithEffect makes it
        // on success.
        if (CheckCharaWithEffect(target, SkillClass.Effect.followChara) != -1)
        {
            if (target.followingChar != null)
            {
                CharacterClass followedTarget = target.followingChar;
                // The link is cleared on both sides, the follower's reference and the leader's
                // list, so neither keeps a stale entry.
                target.followingChar = null;
                followedTarget.followersCharList.Remove(target);
            }
        }
        else
        {
            // The follower list is gathered before any link is removed, so removals in the loop do
            // not change which characters are checked.
            List<CharacterClass> followersChara = getAllFollowersChar(target);
            foreach (CharacterClass charClass in followersChara)
            {
                if (CheckCharaWithEffect(charClass, SkillClass.Effect.followChara) != -1)
                {
                    if (charClass.followingChar != null)
                    {
                        CharacterClass followedTarget = charClass.followingChar;
                        charClass.followingChar = null;
                        followedTarget.followersCharList.Remove(charClass);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Prints each player's first-character field, then every character listed on each field with
    /// its owner's name, for comparing the two records.
    /// </summary>
    private void DebugFieldList()
    {
        //on field
        for (int ii = 0; ii < thisGame.playerList.Count; ii++)
        {
            print(thisGame.playerList[ii].name + " : " + thisGame.playerList[ii].characterList[0].onField);
        }

        for (int ii = 0; ii < thisGame.fieldList.Count; ii++)
        {
            foreach (CharacterClass tempChar in thisGame.fieldList[ii].charOnList)
            {
                print("AtField" + ii + " :" + tempChar.playerOwner.name);
            }
        }
    }

    //////acess set
    public bool CheckInitial()
    {
        // Read-only access to iamNewBool for other classes.
        return iamNewBool;
    }

    ///////////DEBUG
    public void DebugLog()
    {
        // Passes through to the game log's PrintLog.
        InGameLog.log.PrintLog();
    }
}
