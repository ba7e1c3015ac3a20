/*
 * Moves one character across the board field by field as a coroutine, applying the skill, trap and
 * field rules that fire along the way. A positive walkValue runs the forward loop, where each step
 * checks the walker's own selfWillWalk skills and then other characters' otherWillWalk skills
 * before moving. A negative walkValue runs the backward loop, which only moves. Every step updates
 * thisGame.fieldList charOnList, charWalker.onField and followers' queue entries. A character that
 * follows no one then resolves landing traps, walk-end skills and the landed field type, appending
 * QueueClass entries for the event queue; insertEventBool marks that an event has taken over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameMainScrip : Photon.MonoBehaviour
{
    /// <summary>
    /// Walks charWalker walkValue fields, forward when positive and backward when negative; zero
    /// moves nothing and goes straight to the landing phase. walkValue is rewritten inside both
    /// loops (frighten, block, moveCount, ailments), so each loop's bound can shift while it runs.
    /// Several branches end the coroutine with yield break, which also skips the landing phase and
    /// leaves the rest of the move to the queue entries they added.
    /// </summary>
    private IEnumerator IEWalking(int walkValue, CharacterClass charWalker)
    {
        // Read once and used for the score, experience, gold and material rewards given on each
        // step.
        PlayerClass playerOwner = charWalker.playerOwner;
        // Working copy of the walker's field index. Each step moves this first and writes it back
        // to charWalker.onField only after charOnList and followers are updated. Knock, snake and
        // push effects move the real character, so the code re-reads onField into this copy after
        // them.
        int tempThisCharOn = charWalker.onField;
        // Cleared so that only adjustments made by effects during this walk are folded into
        // walkValue after each step.
        charWalker.moveCount = 0;
        // The camera tracks only a player character that leads; followers and non-player
        // characters leave the camera target as it was.
        if (charWalker.type == CharacterClass.Type.player && charWalker.followingChar == null)
        {
            MyCamcontrol.myInstant.followTran = charWalker.obj.transform;
        }
        GameObject tempWalkerObj = charWalker.obj;
        // Records the walk direction on the character so other code can tell a backward walk from
        // a forward one; the jail landing later resets it to false.
        if (walkValue < 0)
        {
            charWalker.tempNowWalkBackBool = true;
        }
        else
        {
            charWalker.tempNowWalkBackBool = false;
        }
        // Set when a skill, obstacle or event has taken over this step or the walk; while true,
        // the remaining skill checks are skipped and, in the forward loop, the one-field move for
        // this step is not made.
        bool insertEventBool = false;

        // Walk forward.
        for (int i = 0; i < walkValue; i++)
        {
            insertEventBool = false;
            // The last field is the goal; reaching it ends the forward walk and any remaining
            // steps are dropped.
            if (tempThisCharOn == thisGame.fieldList.Count - 1)
            {
                break;
            }
            // Only a leading character triggers skills; a follower just steps and the landing
            // phase below is skipped for it as well.
            if (charWalker.followingChar == null)
            {
                // One roll is shared by all of the walker's selfWillWalk skills on this step and
                // is re-rolled only inside the goLadder branch.
                int randomChance = Random.Range(0, 100);
                foreach (SkillClass tempCharSkill in charWalker.skillList)
                {
                    if (insertEventBool)
                        continue;
                    // Each self skill is tested once per other player character, so with no other
                    // player character in the game none of these skills can fire. goLadder and
                    // downHole end the coroutine when they fire; teleportFor and knock do not set
                    // insertEventBool, so they can run once for each other character that sits
                    // inside their range.
                    foreach (CharacterClass tempOtherChar in thisGame.allCharInGameList)
                    {
                        if (insertEventBool || tempOtherChar == charWalker
                            || tempOtherChar.type != CharacterClass.Type.player
                            || tempCharSkill.checkOn != SkillClass.CheckOn.selfWillWalk)
                            continue;

                        // goLadder needs the walker to be standing on a ladder field, a forward
                        // walk and a roll below the skill's chance.
                        if (tempCharSkill.effect == SkillClass.Effect.goLadder)
                        {
                            if (thisGame.fieldList[charWalker.onField].fieldType == FieldClass.FieldType.ladder
                                && walkValue > 0 && randomChance < tempCharSkill.chance)
                            {
                                InGameSkillUI.myInstant.DisplaySkill(charWalker.id, tempCharSkill.id, 1);
                                yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
                                randomChance = Random.Range(0, 100);
                                // callSkillForSelf holds a numeric skill id as text; the looked-up
                                // skill needs its own second roll against its chance before
                                // IESkillEffect applies it to the walker.
                                SkillClass selfSkill = SkillData.Instance.getSkillOfflineBySkillID(int.Parse(tempCharSkill.callSkillForSelf));
                                if (randomChance < selfSkill.chance)
                                {
                                    yield return StartCoroutine(IESkillEffect(charWalker, selfSkill));
                                }
                                tempWalkerObj.GetComponent<Animation>().Play(tempCharSkill.sAnimation);
                                yield return new WaitForSeconds(0.5f);
                                // The first queue entry is neutralised by setting its type to non
                                // and value to 0, and two entries are appended: a ladder climb and
                                // a walkValue carrying the steps not yet taken. With walkValue 5
                                // at i 2 the new entry holds 3.
                                charWalker.queueList[0].type = QueueClass.Type.non;
                                charWalker.queueList[0].value = 0;
                                QueueClass newClass = new QueueClass();
                                newClass.type = QueueClass.Type.ladder;
                                newClass.character = charWalker;
                                charWalker.queueList.Add(newClass);
                                QueueClass walkClass = new QueueClass();
                                walkClass.type = QueueClass.Type.walkValue;
                                walkClass.value = walkValue - i;
                                walkClass.lastWalk = false;
                                walkClass.character = charWalker;
                                charWalker.queueList.Add(walkClass);
                                // yield break ends the whole coroutine, so no landing checks run
                                // here; the queued ladder and walkValue entries continue the
                                // movement.
                                walkValue = 0;
                                insertEventBool = true;
                                yield break;
                            }
                        }
                        else if (tempCharSkill.effect == SkillClass.Effect.downHole)
                        {
                            // downHole fires only on a snake field and with a roll below the
                            // skill's chance; unlike goLadder it does not require a forward walk.
                            if (thisGame.fieldList[charWalker.onField].fieldType == FieldClass.FieldType.snake
                                && randomChance < tempCharSkill.chance)
                            {
                                InGameSkillUI.myInstant.DisplaySkill(charWalker.id, tempCharSkill.id, 1);
                                yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
                                tempWalkerObj.GetComponent<Animation>().Play(tempCharSkill.sAnimation);
                                yield return new WaitForSeconds(0.5f);
                                randomChance = Random.Range(0, 100);
                                SkillClass selfSkill = SkillData.Instance.getSkillOfflineBySkillID(int.Parse(tempCharSkill.callSkillForSelf));
                                if (randomChance < selfSkill.chance)
                                {
                                    yield return StartCoroutine(IESkillEffect(charWalker, selfSkill));
                                }
                                // IEFieldEffectSnake moves the walker down the snake before the
                                // coroutine ends; the queue is not extended in this branch.
                                yield return StartCoroutine(IEFieldEffectSnake(charWalker));
                                tempThisCharOn = charWalker.onField;
                                insertEventBool = true;
                                yield break;
                            }
                        }
                        else if (tempOtherChar.onField >= charWalker.onField + tempCharSkill.rangeStart
                                 && tempOtherChar.onField <= charWalker.onField + tempCharSkill.rangeEnd)
                        {
                            if (tempCharSkill.effect == SkillClass.Effect.teleportFor)
                            {
                                if (randomChance < tempCharSkill.chance)
                                {
                                    InGameSkillUI.myInstant.DisplaySkill(charWalker.id, tempCharSkill.id, 1);
                                    yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
                                    charWalker.obj.GetComponent<Animation>().Play(tempCharSkill.sAnimation);
                                    List<CharacterClass> charEffectList = new List<CharacterClass>();
                                    List<CharacterClass> ghostCharList = new List<CharacterClass>();
                                    // Random.Range with int arguments excludes its upper bound, so
                                    // the +1 makes valueEnd itself reachable; the same pattern is
                                    // used for every value roll below.
                                    int randomValue = Random.Range(tempCharSkill.valueStart, tempCharSkill.valueEnd + 1);
                                    // Keeps the landing field at or above 0: a target on field 2
                                    // with a roll of -5 is set to -2 and lands on field 0.
                                    if (tempOtherChar.onField + randomValue < 0)
                                    {
                                        randomValue = tempOtherChar.onField * -1;
                                    }
                                    int toField = tempOtherChar.onField + randomValue;
                                    // The log entry is written only for a backward shift, with the
                                    // distance as a positive number.
                                    if (randomValue < 0)
                                    {
                                        GameUiController.myInstant.showLogWithMessage(0, charWalker.playerOwner.name, tempOtherChar.playerOwner.name, randomValue * -1);
                                    }
                                    // Every player character inside the range is moved to the same
                                    // toField, including the walker itself when the range covers
                                    // its own field.
                                    foreach (CharacterClass affectedChar in thisGame.allCharInGameList)
                                    {
                                        if (affectedChar.onField >= charWalker.onField + tempCharSkill.rangeStart
                                            && affectedChar.onField <= charWalker.onField + tempCharSkill.rangeEnd
                                            && affectedChar.type == CharacterClass.Type.player)
                                        {
                                            charEffectList.Add(affectedChar);
                                            // A placeholder character with an empty GameObject is
                                            // added to toField's charOnList so the destination's
                                            // layout counts the arrivals while the real characters
                                            // are still travelling.
                                            CharacterClass ghostChar = new CharacterClass();
                                            ghostChar.obj = new GameObject("ghost");
                                            ghostChar.obj.AddComponent<UpdateLookAt>();
                                            ghostCharList.Add(ghostChar);
                                            Vector3 ghostPosition = thisGame.fieldList[toField].pathNormal[0];
                                            ghostChar.obj.transform.position = ghostPosition;
                                            // The mover leaves the old field's charOnList now, but
                                            // its onField is only changed after the layouts below
                                            // have started.
                                            thisGame.fieldList[affectedChar.onField].charOnList.Remove(affectedChar);
                                            thisGame.fieldList[toField].charOnList.Add(ghostChar);
                                        }
                                    }
                                    // Re-lays out each source field without the characters that
                                    // left, then the destination with the ghosts in place.
                                    foreach (CharacterClass effectChar in charEffectList)
                                    {
                                        StartCoroutine(IESubFieldMoveForAllExcept(null, effectChar.onField));
                                    }
                                    StartCoroutine(IESubFieldMoveForAllExcept(null, toField));
                                    yield return new WaitForSeconds(0.1f);
                                    // onField and charOnList are updated before ProjectileTo
                                    // starts; the projectile coroutines are not awaited, only the
                                    // fixed half-second wait that follows.
                                    foreach (CharacterClass movedChar in charEffectList)
                                    {
                                        movedChar.onField = toField;
                                        if (!thisGame.fieldList[toField].charOnList.Contains(movedChar))
                                        {
                                            thisGame.fieldList[toField].charOnList.Add(movedChar);
                                        }
                                        Vector3 landPosition = thisGame.fieldList[toField].pathNormal[0];
                                        StartCoroutine(ProjectileTo(movedChar, landPosition));
                                    }
                                    yield return new WaitForSeconds(0.5f);
                                    // Ghosts are taken out of the list at once, but their
                                    // GameObjects are destroyed one second later by the delayed
                                    // Destroy.
                                    foreach (CharacterClass ghost in ghostCharList)
                                    {
                                        thisGame.fieldList[toField].charOnList.Remove(ghost);
                                        Destroy(ghost.obj, 1f);
                                    }
                                    ghostCharList.Clear();
                                    StartCoroutine(IESubFieldMoveForAllExcept(null, toField));
                                    // After landing, each moved character collects what lies on
                                    // its new field, is released from jail and has its following
                                    // state refreshed.
                                    foreach (CharacterClass landedChar in charEffectList)
                                    {
                                        CheckCollectible(landedChar, landedChar.onField);
                                        landedChar.onJail = false;
                                        setFollowCharToFollow(landedChar);
                                    }
                                }
                            }
                            else if (tempCharSkill.effect == SkillClass.Effect.knock && charWalker.onField != 0)
                            {
                                InGameSkillUI.myInstant.DisplaySkill(charWalker.id, tempCharSkill.id, 1);
                                yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
                                // knockList is emptied and seeded with the walker before
                                // KnockPlayer runs; every character left in knockList afterwards
                                // is put back into its field's charOnList if absent and that field
                                // is re-laid out.
                                ClearKnockList();
                                knockList.Add(charWalker);
                                yield return StartCoroutine(KnockPlayer(tempOtherChar, Random.Range(tempCharSkill.valueStart, tempCharSkill.valueEnd + 1), 0f));
                                foreach (CharacterClass knockedChar in knockList)
                                {
                                    if (!thisGame.fieldList[knockedChar.onField].charOnList.Contains(knockedChar))
                                    {
                                        thisGame.fieldList[knockedChar.onField].charOnList.Add(knockedChar);
                                    }
                                    StartCoroutine(IESubFieldMoveForAllExcept(null, knockedChar.onField));
                                }
                            }
                        }
                    }
                }

                // A fresh roll shared by all other characters' otherWillWalk skills on this step.
                randomChance = Random.Range(0, 100);
                // The tutorial forces the outcome: at event 400 the roll is 0 so any skill with a
                // chance above 0 fires, otherwise 999 so only a chance above 999 could fire.
                if (thisGame.mainMode == MainGameClass.MainMode.tutorial)
                {
                    if (thisGame.nowEventGameInt == 400)
                    {
                        randomChance = 0;
                    }
                    else
                    {
                        randomChance = 999;
                    }
                }
                // A walker holding an immuneMoveTo skill skips every otherWillWalk reaction.
                // CheckCharaWithEffect returns an index into the character's skillList, or -1 when
                // no such skill exists.
                if (CheckCharaWithEffect(charWalker, SkillClass.Effect.immuneMoveTo) == -1)
                {
                    foreach (CharacterClass tempOtherChar in thisGame.allCharInGameList)
                    {
                        if (insertEventBool)
                            continue;
                        foreach (SkillClass tempOtherSkill in tempOtherChar.skillList)
                        {
                            // A reaction needs an otherWillWalk skill with forward direction,
                            // owned by someone other than the walker, whose range around its owner
                            // covers the walker's current field. Owner on 8 with range -2..0
                            // reacts while the walker is on 6, 7 or 8. The owner's type is not
                            // checked here.
                            if (insertEventBool
                                || tempOtherSkill.checkOn != SkillClass.CheckOn.otherWillWalk
                                || tempOtherChar == charWalker
                                || tempOtherSkill.direction != SkillClass.Direction.forward
                                || tempThisCharOn < tempOtherChar.onField + tempOtherSkill.rangeStart
                                || tempThisCharOn > tempOtherChar.onField + tempOtherSkill.rangeEnd)
                                continue;

                            // A walker holding a dispelSkill skill tied to selfWillWalk can cancel
                            // any reaction except untrap that would have fired. The dispel needs
                            // its own roll, which also replaces randomChance for the later checks
                            // of this skill whether or not the dispel succeeds.
                            int dispelIndex = CheckCharaWithEffect(charWalker, SkillClass.Effect.dispelSkill, "selfWillWalk");
                            if (dispelIndex != -1 && tempOtherSkill.effect != SkillClass.Effect.untrap && randomChance < tempOtherSkill.chance)
                            {
                                randomChance = Random.Range(0, 100);
                                SkillClass evadeSkill = charWalker.skillList[dispelIndex];
                                if (randomChance < evadeSkill.chance)
                                {
                                    InGameSkillUI.myInstant.DisplaySkill(charWalker.id, evadeSkill.id, 1);
                                    yield return StartCoroutine(IESkillEffect(charWalker, SkillData.Instance.getSkillOfflineBySkillID(int.Parse(evadeSkill.callSkillForSelf)), true));
                                    // A successful dispel leaves this owner's skill loop before
                                    // the reaction runs, so that owner's remaining skills are
                                    // skipped on this step; the next owner is still checked.
                                    break;
                                }
                            }
                            // frighten repeats while rolls succeed and steps remain, each success
                            // subtracting a rolled value from walkValue. walkValue 5 at i 1 gives
                            // walkLeft 4; a success of 2 makes walkValue 3 and walkLeft 2, then
                            // the next roll decides whether it repeats.
                            if (tempOtherSkill.effect == SkillClass.Effect.frighten)
                            {
                                int walkLeft = walkValue - i;
                                bool useingSkill = true;
                                while (walkLeft > 0 && useingSkill)
                                {
                                    if (randomChance < tempOtherSkill.chance)
                                    {
                                        InGameSkillUI.myInstant.DisplaySkill(tempOtherChar.id, tempOtherSkill.id, 1);
                                        yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
                                        GameUiController.myInstant.showLogWithMessage(1, tempOtherChar.playerOwner.name, charWalker.playerOwner.name, -1);
                                        tempOtherChar.obj.GetComponent<UpdateLookAt>().SetLookAt(tempWalkerObj.transform.position);
                                        tempWalkerObj.GetComponent<Animation>().Play("Run");
                                        yield return new WaitForSeconds(0.1f);
                                        playEmotion(charWalker, tempOtherSkill.oEmotion.ToString());
                                        tempOtherChar.obj.GetComponent<Animation>().Play(tempOtherSkill.sAnimation);
                                        tempWalkerObj.GetComponent<Animation>().Play(tempOtherSkill.oAnimation);
                                        // walkValue can drop below zero here: walkValue 1 at i 0
                                        // with a roll of 3 gives -2. The current step still moves
                                        // forward, the forward loop then ends, and the backward
                                        // loop walks the walker back 2 fields.
                                        int randomValue = Random.Range(tempOtherSkill.valueStart, tempOtherSkill.valueEnd + 1);
                                        walkValue -= randomValue;
                                        walkLeft = walkValue - i;
                                        yield return new WaitForSeconds(1f);
                                        tempOtherChar.obj.GetComponent<Animation>().Play("Idle");
                                        // Re-rolled for the next repetition; at tutorial event 400
                                        // it is forced to 999, so frighten fires there only once.
                                        randomChance = Random.Range(0, 100);
                                        if (thisGame.mainMode == MainGameClass.MainMode.tutorial && thisGame.nowEventGameInt == 400)
                                        {
                                            randomChance = 999;
                                        }
                                    }
                                    else
                                    {
                                        useingSkill = false;
                                    }
                                }
                                // The frightening character turns back to face along the board
                                // after the exchange.
                                setCharLookNextField(tempOtherChar, false);
                                // Exactly zero steps left ends the walk; a negative walkLeft lets
                                // this step go on and leaves the reversal to the backward loop.
                                if (walkLeft == 0)
                                {
                                    insertEventBool = true;
                                    break;
                                }
                            }
                            else if (tempOtherSkill.effect == SkillClass.Effect.knock)
                            {
                                if (randomChance < tempOtherSkill.chance)
                                {
                                    InGameSkillUI.myInstant.DisplaySkill(tempOtherChar.id, tempOtherSkill.id, 1);
                                    yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
                                    tempOtherChar.obj.GetComponent<UpdateLookAt>().SetLookAt(tempWalkerObj.transform.position);
                                    tempOtherChar.obj.GetComponent<Animation>().Play(tempOtherSkill.sAnimation);
                                    yield return new WaitForSeconds(0.1f);
                                    tempWalkerObj.GetComponent<Animation>().Play(tempOtherSkill.oAnimation);
                                    // Clamped so the walker never lands below field 0: walker on 1
                                    // with a roll of -3 is knocked back by 1 only.
                                    int randomValue = Random.Range(tempOtherSkill.valueStart, tempOtherSkill.valueEnd + 1);
                                    if (tempThisCharOn + randomValue < 0)
                                    {
                                        randomValue = tempThisCharOn * -1;
                                    }
                                    if (randomValue < 0)
                                    {
                                        GameUiController.myInstant.showLogWithMessage(2, tempOtherChar.playerOwner.name, charWalker.playerOwner.name, randomValue * -1);
                                    }
                                    ClearKnockList();
                                    // knockList is emptied before KnockPlayer and read afterwards
                                    // to re-register each knocked character on its field and
                                    // re-lay out that field.
                                    yield return StartCoroutine(KnockPlayer(charWalker, randomValue, 0f));
                                    foreach (CharacterClass knockedChar in knockList)
                                    {
                                        if (!thisGame.fieldList[knockedChar.onField].charOnList.Contains(knockedChar))
                                        {
                                            thisGame.fieldList[knockedChar.onField].charOnList.Add(knockedChar);
                                        }
                                        StartCoroutine(IESubFieldMoveForAllExcept(null, knockedChar.onField));
                                    }
                                    // The walker was moved by the knock, so the working field
                                    // index is re-read before the step continues.
                                    tempThisCharOn = charWalker.onField;
                                    setCharLookNextField(tempOtherChar, false);
                                    setCharLookNextField(charWalker, false);
                                    tempOtherChar.obj.GetComponent<Animation>().Play("Idle");
                                    charWalker.obj.GetComponent<Animation>().Play("Idle");
                                    // The text "-1" means no follow-up; any other value is parsed
                                    // as a card id and that event is awaited.
                                    if (tempOtherSkill.callSkillForTarget != "-1")
                                    {
                                        yield return StartCoroutine(IEStartEventWithCard(int.Parse(tempOtherSkill.callSkillForTarget)));
                                    }
                                    if (walkValue - i == 0)
                                    {
                                        insertEventBool = true;
                                        break;
                                    }
                                }
                            }
                            else if (tempOtherSkill.effect == SkillClass.Effect.block)
                            {
                                if (randomChance < tempOtherSkill.chance)
                                {
                                    InGameSkillUI.myInstant.DisplaySkill(tempOtherChar.id, tempOtherSkill.id, 1);
                                    yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
                                    GameUiController.myInstant.showLogWithMessage(3, tempOtherChar.playerOwner.name, charWalker.playerOwner.name, 0);
                                    tempOtherChar.obj.GetComponent<Animation>().Play(tempOtherSkill.sAnimation);
                                    charWalker.obj.GetComponent<Animation>().Play(tempOtherSkill.oAnimation);
                                    setCharLookNextField(charWalker, false);
                                    playEmotion(charWalker, tempOtherSkill.oEmotion.ToString());
                                    SoundController.myInstant.playSE("block");
                                    yield return new WaitForSeconds(0.5f);
                                    charWalker.obj.GetComponent<Animation>().Play("Idle");
                                    // No endWalk is queued here; the landing phase below still
                                    // runs for a leading walker.
                                    walkValue = 0;
                                    insertEventBool = true;
                                }
                            }
                            else if (tempOtherSkill.effect == SkillClass.Effect.untrap)
                            {
                                if (randomChance < tempOtherSkill.chance && tempOtherChar.onJail)
                                {
                                    InGameSkillUI.myInstant.DisplaySkill(charWalker.id, tempOtherSkill.id, 1);
                                    yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
                                    tempOtherChar.onJail = false;
                                    tempOtherChar.obj.GetComponent<Animation>().Play(tempOtherSkill.sAnimation);
                                    yield return new WaitForSeconds(0.2f);
                                }
                            }
                            else
                            {
                                print("CheckEfffective");
                                if (randomChance < tempOtherSkill.chance && CheckSkillEffective(tempOtherChar, tempOtherSkill))
                                {
                                    print("Do Skill");
                                    InGameSkillUI.myInstant.DisplaySkill(tempOtherChar.id, tempOtherSkill.id, 1);
                                    yield return StartCoroutine(IESkillEffect(tempOtherChar, tempOtherSkill, false));
                                }
                            }
                        }
                    }
                }
            }

            // The actual one-field move, skipped when any event above took over this step.
            if (!insertEventBool)
            {
                tempWalkerObj.GetComponent<Animation>().Play("Run");
                // Each forward field walked by a player character earns 100 score and 10
                // experience; the backward loop pays the same.
                if (charWalker.type == CharacterClass.Type.player)
                {
                    GameUiController.myInstant.addScorePlayer(playerOwner, 100);
                    GameUiController.myInstant.addExpPlayer(playerOwner, 10);
                }
                // The walker is removed from the field it is leaving first, so the supply-drop
                // test below sees that field without it.
                thisGame.fieldList[tempThisCharOn].charOnList.Remove(charWalker);
                StartCoroutine(IESubFieldMoveForAllExcept(null, tempThisCharOn));
                // A supply drop can appear on the field being left when its index is a multiple of
                // 3, it is neither the start nor the goal, it has no traps and is now empty, and
                // its type is normal, endLadder or endSnake. Leaving an empty normal field 6 adds
                // a drop there; field 7 never gets one.
                if (tempThisCharOn % 3 == 0 && tempThisCharOn != 0 && tempThisCharOn != thisGame.fieldList.Count - 1
                    && thisGame.fieldList[tempThisCharOn].trapOnList.Count == 0
                    && thisGame.fieldList[tempThisCharOn].charOnList.Count == 0)
                {
                    if (thisGame.fieldList[tempThisCharOn].fieldType == FieldClass.FieldType.normal
                        || thisGame.fieldList[tempThisCharOn].fieldType == FieldClass.FieldType.endLadder
                        || thisGame.fieldList[tempThisCharOn].fieldType == FieldClass.FieldType.endSnake)
                    {
                        addSupplyDrop(tempThisCharOn);
                    }
                }
                // walked skills fire on every forward field: each skill rolls its own chance and,
                // when it passes, its own value in valueStart..valueEnd.
                foreach (SkillClass skillUse in charWalker.skillList)
                {
                    if (skillUse.checkOn != SkillClass.CheckOn.walked)
                        continue;
                    int chance = Random.Range(0, 100);
                    if (chance >= skillUse.chance)
                        continue;
                    int randomValue = Random.Range(skillUse.valueStart, skillUse.valueEnd + 1);
                    if (skillUse.effect == SkillClass.Effect.getGold)
                    {
                        GameUiController.myInstant.addGoldPlayer(playerOwner, randomValue);
                    }
                    if (skillUse.effect == SkillClass.Effect.getMaterial)
                    {
                        // A random material id is added to the owner's comma-separated in-game
                        // record, for example "12,", and shown in the material UI only when the
                        // owner is the local player.
                        List<int> materialList = Data.Instance.GetMaterialList();
                        int materialId = materialList[Random.Range(0, materialList.Count)];
                        playerOwner.materialGetInGame = playerOwner.materialGetInGame + materialId + ",";
                        if (playerOwner == iamPlayer)
                        {
                            InGameMaterial.myInstant.AddMaterial(materialId, 1);
                        }
                    }
                    else if (skillUse.effect == SkillClass.Effect.dropTrap)
                    {
                        // The trap is laid on the field being left, since the index advances only
                        // after this loop.
                        TrapClass trap = GenerateTrap(skillUse.extraString);
                        // A new trigger trap replaces the first trigger trap already on that
                        // field, whose object is destroyed; other trap types stack.
                        if (trap.trapType == TrapClass.TrapType.trigger)
                        {
                            for (int trapIndex = 0; trapIndex < thisGame.fieldList[tempThisCharOn].trapOnList.Count; trapIndex++)
                            {
                                TrapClass oldTrap = thisGame.fieldList[tempThisCharOn].trapOnList[trapIndex];
                                if (oldTrap.trapType == TrapClass.TrapType.trigger)
                                {
                                    Destroy(oldTrap.obj);
                                    thisGame.fieldList[tempThisCharOn].trapOnList.Remove(oldTrap);
                                    break;
                                }
                            }
                        }
                        // callSkillForTarget must parse as an integer skill id; it becomes the
                        // skill the trap applies when triggered.
                        trap.callSkillID = int.Parse(skillUse.callSkillForTarget);
                        // The trap uses the skill's visual effect prefab when one is found,
                        // otherwise an empty GameObject, so trap.obj is never null afterwards.
                        Object effectObject = GetVEffectObject(skillUse.vEffect);
                        GameObject effectPrefab = null;
                        if (effectObject != null)
                        {
                            effectPrefab = (GameObject)effectObject;
                        }
                        if (effectPrefab != null)
                        {
                            trap.obj = Instantiate<GameObject>(effectPrefab);
                        }
                        else
                        {
                            trap.obj = new GameObject();
                        }
                        trap.obj.transform.position = thisGame.fieldList[tempThisCharOn].pathNormal[0];
                        trap.obj.transform.SetParent(objectGroup);
                        thisGame.fieldList[tempThisCharOn].trapOnList.Add(trap);
                    }
                    else if (skillUse.effect == SkillClass.Effect.blendPotion)
                    {
                        // The potion goes one field forward or back with equal odds, limited to
                        // the board. 0 doubles as "no target", so a throw that would land on field
                        // 0 is skipped as well.
                        int throwField = 0;
                        int potionID = Random.Range(0, 5);
                        if (Random.Range(0, 100) < 50)
                        {
                            if (tempThisCharOn + 1 < thisGame.fieldList.Count)
                            {
                                throwField = tempThisCharOn + 1;
                            }
                        }
                        else if (tempThisCharOn - 1 >= 0)
                        {
                            throwField = tempThisCharOn - 1;
                        }
                        // break leaves the walked-skill loop, so later walked skills are not
                        // rolled on this step.
                        if (throwField == 0)
                        {
                            break;
                        }
                        InGameSkillUI.myInstant.DisplaySkill(charWalker.id, skillUse.id, 1);
                        yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
                        TrapClass thisPotion = new TrapClass();
                        thisPotion.trapType = TrapClass.TrapType.collectible;
                        thisPotion.obj = (GameObject)Instantiate(GetVEffectObject(skillUse.vEffect));
                        thisPotion.obj.transform.position = thisGame.fieldList[throwField].pathNormal[0];
                        thisPotion.obj.transform.SetParent(objectGroup);
                        thisPotion.trapId = skillUse.id;
                        // The potion is stored as a collectible on the chosen field; its
                        // callSkillID is 850 plus a random 0..4, and trapValue is one more than
                        // maxPlayer.
                        thisPotion.callSkillID = 850 + potionID;
                        thisPotion.trapValue = thisGame.maxPlayer + 1;
                        thisGame.fieldList[throwField].trapOnList.Add(thisPotion);
                    }
                }
                // Advances the working index by one field; the walker is added to the new field's
                // list only if absent.
                tempThisCharOn++;
                if (!thisGame.fieldList[tempThisCharOn].charOnList.Contains(charWalker))
                {
                    thisGame.fieldList[tempThisCharOn].charOnList.Add(charWalker);
                }
                // Each follower gets a walkToField entry for the field just left, so it trails one
                // field behind. A busy queue has its first walkToField entry whose fixValue is
                // false retargeted, and the entry is appended only when none qualifies. An empty
                // queue gets the entry and a new IEStartEventQueue run to process it.
                foreach (CharacterClass follower in charWalker.followersCharList)
                {
                    QueueClass followQueue = new QueueClass();
                    followQueue.type = QueueClass.Type.walkToField;
                    followQueue.value = tempThisCharOn - 1;
                    followQueue.lastWalk = false;
                    followQueue.character = follower;
                    if (follower.queueList.Count > 0)
                    {
                        List<QueueClass> walkQueues = follower.queueList.FindAll(q => q.type == QueueClass.Type.walkToField);
                        bool updated = false;
                        foreach (QueueClass queue in walkQueues)
                        {
                            if (!queue.fixValue)
                            {
                                queue.value = followQueue.value;
                                queue.lastWalk = followQueue.lastWalk;
                                updated = true;
                                break;
                            }
                        }
                        if (!updated)
                        {
                            follower.queueList.Add(followQueue);
                        }
                    }
                    else
                    {
                        follower.queueList.Add(followQueue);
                        StartCoroutine(IEStartEventQueue(follower));
                    }
                }
                // onField is committed only now; the layout of the new field is awaited before
                // collectibles are checked.
                charWalker.onField = tempThisCharOn;
                yield return StartCoroutine(IESubFieldMoveForAllExcept(null, tempThisCharOn));
                CheckCollectible(charWalker, tempThisCharOn);
                if (charWalker.type == CharacterClass.Type.player)
                {
                    // Obstacles and underfoot traps apply only to player characters.
                    if (DestroyObstracle(tempThisCharOn))
                    {
                        InGameLog.log.LogHitObstracle();
                        GameUiController.myInstant.showLogWithMessage(4, charWalker.playerOwner.name, string.Empty, 0);
                        // Unless the walker is immune, hitting an obstacle plays the damage
                        // animation and ends the walk on this field; an immune walker keeps going.
                        if (CheckCharaWithEffect(charWalker, SkillClass.Effect.immuneMoveTo) == -1)
                        {
                            charWalker.obj.GetComponent<Animation>().Play("Damage");
                            yield return new WaitForSeconds(0.8f);
                            setCharLookNextField(charWalker, false);
                            charWalker.obj.GetComponent<Animation>().Play("Idle");
                            walkValue = 0;
                            insertEventBool = true;
                        }
                    }
                    if (!insertEventBool)
                    {
                        // CheckUnderfootTrap returns the skill id the trap applies, or -1 for
                        // none. A cancelTrap skill tied to selfWillWalk runs ActiveDispelSkill
                        // instead of the trap's skill.
                        int trapSkill = CheckUnderfootTrap(tempThisCharOn);
                        if (trapSkill != -1)
                        {
                            int fid = CheckCharaWithEffect(charWalker, SkillClass.Effect.cancelTrap, "selfWillWalk");
                            if (fid == -1)
                            {
                                SkillClass hitSkill = SkillData.Instance.getSkillOfflineBySkillID(trapSkill);
                                yield return StartCoroutine(IESkillEffect(charWalker, hitSkill, false));
                            }
                            else
                            {
                                yield return ActiveDispelSkill(charWalker, fid);
                            }
                        }
                    }
                }
            }

            // Effects during the step can add to moveCount; the total is folded into walkValue,
            // floored at 0 for a forward walk. walkValue 3 with moveCount -5 gives -2, floored to
            // 0, ending the loop.
            if (charWalker.moveCount != 0)
            {
                walkValue += charWalker.moveCount;
                if (walkValue < 0)
                {
                    walkValue = 0;
                }
                charWalker.moveCount = 0;
            }
            // Ailments are checked after every step that leaves a non-zero walkValue.
            if (walkValue != 0)
            {
                // shock sets walkValue to 0, which ends the loop on the next bound check.
                if (CheckAilment(charWalker, StatusClass.StatusType.shock))
                {
                    walkValue = 0;
                    insertEventBool = true;
                }
                // plus moves walkValue one further from zero, so each step on which CheckAilment
                // reports it adds one more step.
                if (CheckAilment(charWalker, StatusClass.StatusType.plus))
                {
                    if (walkValue < 0)
                    {
                        walkValue--;
                    }
                    else if (walkValue > 0)
                    {
                        walkValue++;
                    }
                }
                // confuse reverses the rest of the walk: the remaining steps are queued with the
                // opposite sign and the coroutine ends, skipping the landing phase.
                if (CheckAilment(charWalker, StatusClass.StatusType.confuse))
                {
                    QueueClass confuseQueue = new QueueClass();
                    confuseQueue.type = QueueClass.Type.walkValue;
                    // Remaining steps are walkValue - (i + 1) because this step is already done.
                    // walkValue 5 at i 1 leaves 3, queued as -3 to be walked backward.
                    confuseQueue.value = (walkValue - (i + 1)) * -1;
                    confuseQueue.lastWalk = false;
                    confuseQueue.character = charWalker;
                    charWalker.queueList.Add(confuseQueue);
                    walkValue = 0;
                    insertEventBool = true;
                    yield break;
                }
            }
        }

        // Walk backward.
        for (int i = 0; i > walkValue; i--)
        {
            // Field 0 is the start; the backward walk stops there and remaining steps are dropped.
            if (tempThisCharOn == 0)
            {
                break;
            }
            tempWalkerObj.GetComponent<Animation>().Play("Run");
            if (charWalker.type == CharacterClass.Type.player)
            {
                GameUiController.myInstant.addScorePlayer(playerOwner, 100);
                GameUiController.myInstant.addExpPlayer(playerOwner, 10);
            }
            // Same ordering as the forward move: leave and re-lay out the old field, step the
            // working index, then join the new field if absent.
            thisGame.fieldList[tempThisCharOn].charOnList.Remove(charWalker);
            StartCoroutine(IESubFieldMoveForAllExcept(null, tempThisCharOn));
            tempThisCharOn--;
            if (!thisGame.fieldList[tempThisCharOn].charOnList.Contains(charWalker))
            {
                thisGame.fieldList[tempThisCharOn].charOnList.Add(charWalker);
            }
            foreach (CharacterClass follower in charWalker.followersCharList)
            {
                // A follower already on the walker's new field or on the field just left gets no
                // entry; others are sent to the field just left, tempThisCharOn + 1.
                if (follower.onField == tempThisCharOn || follower.onField == tempThisCharOn + 1)
                    continue;
                QueueClass followQueue = new QueueClass();
                followQueue.type = QueueClass.Type.walkToField;
                followQueue.value = tempThisCharOn + 1;
                followQueue.lastWalk = false;
                followQueue.character = follower;
                if (follower.queueList.Count > 0)
                {
                    List<QueueClass> walkQueues = follower.queueList.FindAll(q => q.type == QueueClass.Type.walkToField);
                    bool updated = false;
                    foreach (QueueClass queue in walkQueues)
                    {
                        if (!queue.fixValue)
                        {
                            queue.value = followQueue.value;
                            queue.lastWalk = followQueue.lastWalk;
                            updated = true;
                            break;
                        }
                    }
                    if (!updated)
                    {
                        follower.queueList.Add(followQueue);
                    }
                }
                else
                {
                    follower.queueList.Add(followQueue);
                    StartCoroutine(IEStartEventQueue(follower));
                }
            }
            // onField is written, the layout awaited and collectibles checked on each field passed
            // while walking back.
            charWalker.onField = tempThisCharOn;
            yield return StartCoroutine(IESubFieldMoveForAllExcept(null, tempThisCharOn));
            CheckCollectible(charWalker, tempThisCharOn);

            // The floor here is the other way: a total above 0 becomes 0, so moveCount can shorten
            // but not reverse a backward walk.
            if (charWalker.moveCount != 0)
            {
                walkValue += charWalker.moveCount;
                if (walkValue > 0)
                {
                    walkValue = 0;
                }
                charWalker.moveCount = 0;
            }
            if (walkValue != 0)
            {
                if (CheckAilment(charWalker, StatusClass.StatusType.shock))
                {
                    walkValue = 0;
                    insertEventBool = true;
                }
                // For a backward walk plus moves walkValue one toward zero, one step fewer, and
                // also sets insertEventBool.
                if (CheckAilment(charWalker, StatusClass.StatusType.plus))
                {
                    if (walkValue > 0)
                    {
                        walkValue--;
                    }
                    else if (walkValue < 0)
                    {
                        walkValue++;
                    }
                    insertEventBool = true;
                }
                // confuse again reverses the remainder and ends the coroutine.
                if (CheckAilment(charWalker, StatusClass.StatusType.confuse))
                {
                    QueueClass confuseQueue = new QueueClass();
                    confuseQueue.type = QueueClass.Type.walkValue;
                    // With walkValue -5 at i -1 the remainder is (i - 1) - walkValue = -2 + 5 = 3,
                    // queued as a forward walk of 3.
                    confuseQueue.value = (i - 1) - walkValue;
                    confuseQueue.lastWalk = false;
                    confuseQueue.character = charWalker;
                    charWalker.queueList.Add(confuseQueue);
                    walkValue = 0;
                    insertEventBool = true;
                    yield break;
                }
            }
        }

        // The landing phase runs only for a character that follows no one.
        if (charWalker.followingChar == null)
        {
            targetArrowObj.SetActive(false);
            tempWalkerObj.GetComponent<Animation>().Play("Idle");
            insertEventBool = false;
            // One roll is shared by all of the walker's selfWalkEnd skills below.
            int randomChance = Random.Range(0, 100);
            // For a player character the loop handles what lies on the landing field one pass at a
            // time through DestroyObstracle, checkGetSupplyDrop or CheckTriggerTrap, and leaves
            // only once the field's trapOnList is empty.
            while (charWalker.type == CharacterClass.Type.player && thisGame.fieldList[tempThisCharOn].trapOnList.Count > 0)
            {
                if (charWalker.type == CharacterClass.Type.player)
                {
                    if (DestroyObstracle(tempThisCharOn))
                    {
                        InGameLog.log.LogHitObstracle();
                        GameUiController.myInstant.showLogWithMessage(4, charWalker.playerOwner.name, string.Empty, 0);
                        if (CheckCharaWithEffect(charWalker, SkillClass.Effect.immuneMoveTo) == -1)
                        {
                            if (charWalker.type == CharacterClass.Type.player)
                            {
                                charWalker.obj.GetComponent<Animation>().Play("Damage");
                            }
                            yield return new WaitForSeconds(0.5f);
                        }
                        setCharLookNextField(charWalker, false);
                        charWalker.obj.GetComponent<Animation>().Play("Idle");
                    }
                    else if (checkGetSupplyDrop(charWalker))
                    {
                        // A supply drop appends an endWalk entry and then a getSupplyDrop entry,
                        // and marks the event so later landing checks are skipped.
                        QueueClass endWalkQueue = new QueueClass();
                        endWalkQueue.type = QueueClass.Type.endWalk;
                        endWalkQueue.character = charWalker;
                        endWalkQueue.lastWalk = true;
                        charWalker.queueList.Add(endWalkQueue);
                        QueueClass supplyQueue = new QueueClass();
                        supplyQueue.type = QueueClass.Type.getSupplyDrop;
                        supplyQueue.value = 0;
                        supplyQueue.character = charWalker;
                        charWalker.queueList.Add(supplyQueue);
                        insertEventBool = true;
                    }
                    else
                    {
                        yield return StartCoroutine(CheckTriggerTrap(charWalker));
                    }
                }
            }
            // Trigger traps may have moved the walker, so the working index is re-read before
            // field-based checks.
            tempThisCharOn = charWalker.onField;

            if (!insertEventBool)
            {
                foreach (SkillClass tempCharSkill in charWalker.skillList)
                {
                    if (tempCharSkill.checkOn != SkillClass.CheckOn.selfWalkEnd)
                        continue;
                    // checkCharInRank returns the characters inside the skill's range; a
                    // selfWalkEnd skill fires only with at least one of them and a roll below its
                    // chance.
                    List<CharacterClass> charInRank = checkCharInRank(tempCharSkill, charWalker);
                    if (randomChance >= tempCharSkill.chance || charInRank.Count <= 0)
                        continue;

                    // giveGold pays each character in range its own rolled amount and then pays
                    // the walker a separate roll, with a coin effect destroyed after one second
                    // for each.
                    if (tempCharSkill.effect == SkillClass.Effect.giveGold)
                    {
                        InGameSkillUI.myInstant.DisplaySkill(charWalker.id, tempCharSkill.id, 1);
                        yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
                        GameUiController.myInstant.showLogWithMessage(5, charWalker.playerOwner.name, string.Empty, 0);
                        charWalker.obj.GetComponent<Animation>().Play(tempCharSkill.sAnimation);
                        yield return new WaitForSeconds(0.1f);
                        foreach (CharacterClass rankChar in charInRank)
                        {
                            rankChar.obj.GetComponent<Animation>().Play(tempCharSkill.oAnimation);
                            int goldValue = Random.Range(tempCharSkill.valueStart, tempCharSkill.valueEnd + 1);
                            GameUiController.myInstant.addGoldPlayer(rankChar.playerOwner, goldValue);
                            SoundController.myInstant.playSE("Coin");
                            GameObject coinEffect = (GameObject)Instantiate(Resources.Load("Game/particle/getCoin"), rankChar.obj.transform.position, Quaternion.identity);
                            Destroy(coinEffect, 1f);
                        }
                        int selfGoldValue = Random.Range(tempCharSkill.valueStart, tempCharSkill.valueEnd + 1);
                        GameUiController.myInstant.addGoldPlayer(charWalker.playerOwner, selfGoldValue);
                        SoundController.myInstant.playSE("Coin");
                        GameObject selfCoinEffect = (GameObject)Instantiate(Resources.Load("Game/particle/getCoin"), charWalker.obj.transform.position, Quaternion.identity);
                        Destroy(selfCoinEffect, 1f);
                        yield return new WaitForSeconds(1f);
                        foreach (CharacterClass rankChar in charInRank)
                        {
                            rankChar.obj.GetComponent<Animation>().Play("Idle");
                        }
                        charWalker.obj.GetComponent<Animation>().Play("Idle");
                    }
                    else if (tempCharSkill.effect == SkillClass.Effect.callSkill)
                    {
                        InGameSkillUI.myInstant.DisplaySkill(charWalker.id, tempCharSkill.id, 1);
                        yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
                        charWalker.obj.GetComponent<Animation>().Play(tempCharSkill.sAnimation);
                        yield return new WaitForSeconds(1f);
                        foreach (CharacterClass charEffect in charInRank)
                        {
                            // The walker's callSkill first cancels each affected character's
                            // following, then moves it one field at a time: those at or behind the
                            // walker go to four fields behind the walker, those ahead to four
                            // fields ahead.
                            CancelFollowChara(charEffect);
                            if (charEffect.onField <= charWalker.onField)
                            {
                                // Floored at field 0. Walker on 10 and target on 9 give pushTo 6
                                // and three steps back; a target already at 5 gives -1 and does
                                // not move.
                                int pushTo = charWalker.onField - 4;
                                if (pushTo < 0)
                                {
                                    pushTo = 0;
                                }
                                int realPushValue = charEffect.onField - pushTo;
                                for (int step = 0; step < realPushValue; step++)
                                {
                                    thisGame.fieldList[charEffect.onField].charOnList.Remove(charEffect);
                                    StartCoroutine(IESubFieldMoveForAllExcept(null, charEffect.onField));
                                    Vector3 fromPosition = thisGame.fieldList[charEffect.onField].pathNormal[0];
                                    Vector3 toPosition = thisGame.fieldList[charEffect.onField - 1].pathNormal[0];
                                    // The look target is one field ahead, capped at the goal
                                    // field, so the pushed character faces forward while sliding
                                    // back.
                                    Vector3 lookPosition = thisGame.fieldList[Mathf.Min(charEffect.onField + 1, thisGame.fieldList.Count - 1)].pathNormal[0];
                                    charEffect.onField--;
                                    if (!thisGame.fieldList[charEffect.onField].charOnList.Contains(charEffect))
                                    {
                                        thisGame.fieldList[charEffect.onField].charOnList.Add(charEffect);
                                    }
                                    StartCoroutine(IESubFieldMoveForAllExcept(charEffect, charEffect.onField));
                                    charEffect.obj.GetComponent<UpdateLookAt>().SetLookAt(lookPosition);
                                    // Each one-field slide is awaited before the next, with the
                                    // duration from CalculateDistTime on the two field positions.
                                    float distanceSum = CalculateDistTime(fromPosition, toPosition, 0.2f);
                                    yield return StartCoroutine(myMoveCharOnceTo(charEffect, toPosition, distanceSum));
                                    // Followers of the pushed character are retargeted after every
                                    // single-field slide with the same retarget-or-append rule
                                    // used for the walker's followers.
                                    foreach (CharacterClass follower in charEffect.followersCharList)
                                    {
                                        QueueClass followQueue = new QueueClass();
                                        followQueue.type = QueueClass.Type.walkToField;
                                        followQueue.value = charEffect.onField - 1;
                                        followQueue.lastWalk = false;
                                        followQueue.character = follower;
                                        if (follower.queueList.Count > 0)
                                        {
                                            List<QueueClass> walkQueues = follower.queueList.FindAll(q => q.type == QueueClass.Type.walkToField);
                                            bool updated = false;
                                            foreach (QueueClass queue in walkQueues)
                                            {
                                                if (!queue.fixValue)
                                                {
                                                    queue.value = followQueue.value;
                                                    queue.lastWalk = followQueue.lastWalk;
                                                    updated = true;
                                                    break;
                                                }
                                            }
                                            if (!updated)
                                            {
                                                follower.queueList.Add(followQueue);
                                            }
                                        }
                                        else
                                        {
                                            follower.queueList.Add(followQueue);
                                            StartCoroutine(IEStartEventQueue(follower));
                                        }
                                    }
                                }
                                setCharLookNextField(charEffect, false);
                            }
                            else
                            {
                                // Capped at the goal field. Walker on 10 and target on 12 give
                                // pushTo 14 and two steps forward.
                                int pushTo = charWalker.onField + 4;
                                if (pushTo > thisGame.fieldList.Count - 1)
                                {
                                    pushTo = thisGame.fieldList.Count - 1;
                                }
                                int realPushValue = pushTo - charEffect.onField;
                                for (int step = 0; step < realPushValue; step++)
                                {
                                    thisGame.fieldList[charEffect.onField].charOnList.Remove(charEffect);
                                    StartCoroutine(IESubFieldMoveForAllExcept(null, charEffect.onField));
                                    Vector3 fromPosition = thisGame.fieldList[charEffect.onField].pathNormal[0];
                                    Vector3 toPosition = thisGame.fieldList[charEffect.onField + 1].pathNormal[0];
                                    charEffect.onField++;
                                    if (!thisGame.fieldList[charEffect.onField].charOnList.Contains(charEffect))
                                    {
                                        thisGame.fieldList[charEffect.onField].charOnList.Add(charEffect);
                                    }
                                    StartCoroutine(IESubFieldMoveForAllExcept(charEffect, charEffect.onField));
                                    charEffect.obj.GetComponent<UpdateLookAt>().SetLookAt(toPosition);
                                    float distanceSum = CalculateDistTime(fromPosition, toPosition, 0.2f);
                                    yield return StartCoroutine(myMoveCharOnceTo(charEffect, toPosition, distanceSum));
                                    foreach (CharacterClass follower in charEffect.followersCharList)
                                    {
                                        QueueClass followQueue = new QueueClass();
                                        followQueue.type = QueueClass.Type.walkToField;
                                        followQueue.value = charEffect.onField - 1;
                                        followQueue.lastWalk = false;
                                        followQueue.character = follower;
                                        if (follower.queueList.Count > 0)
                                        {
                                            List<QueueClass> walkQueues = follower.queueList.FindAll(q => q.type == QueueClass.Type.walkToField);
                                            bool updated = false;
                                            foreach (QueueClass queue in walkQueues)
                                            {
                                                if (!queue.fixValue)
                                                {
                                                    queue.value = followQueue.value;
                                                    queue.lastWalk = followQueue.lastWalk;
                                                    updated = true;
                                                    break;
                                                }
                                            }
                                            if (!updated)
                                            {
                                                follower.queueList.Add(followQueue);
                                            }
                                        }
                                        else
                                        {
                                            follower.queueList.Add(followQueue);
                                            StartCoroutine(IEStartEventQueue(follower));
                                        }
                                    }
                                }
                                setCharLookNextField(charEffect, false);
                            }
                        }
                        yield return new WaitForSeconds(1f);
                        charWalker.obj.GetComponent<Animation>().Play("Idle");
                    }
                    else if (tempCharSkill.effect == SkillClass.Effect.hook)
                    {
                        InGameSkillUI.myInstant.DisplaySkill(charWalker.id, tempCharSkill.id, 1);
                        yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
                        charWalker.obj.GetComponent<Animation>().Play(tempCharSkill.sAnimation);
                        int randomCharEffect = Random.Range(0, charInRank.Count);
                        CharacterClass tempCharEffect = charInRank[randomCharEffect];
                        int moveValue = tempCharEffect.onField - charWalker.onField;
                        yield return new WaitForSeconds(0.1f);
                        for (int step = 0; step < moveValue; step++)
                        {
                            thisGame.fieldList[charWalker.onField].charOnList.Remove(charWalker);
                            StartCoroutine(IESubFieldMoveForAllExcept(null, charWalker.onField));
                            Vector3 fromPosition = thisGame.fieldList[charWalker.onField].pathNormal[0];
                            Vector3 toPosition = thisGame.fieldList[charWalker.onField + 1].pathNormal[0];
                            charWalker.onField++;
                            if (!thisGame.fieldList[charWalker.onField].charOnList.Contains(charWalker))
                            {
                                thisGame.fieldList[charWalker.onField].charOnList.Add(charWalker);
                            }
                            StartCoroutine(IESubFieldMoveForAllExcept(charWalker, charWalker.onField));
                            tempWalkerObj.GetComponent<UpdateLookAt>().SetLookAt(toPosition);
                            float distanceSum = CalculateDistTime(fromPosition, toPosition, 0.2f);
                            yield return StartCoroutine(myMoveCharOnceTo(charWalker, toPosition, distanceSum));
                        }
                        // Followers are retargeted once after the whole pull, not per field.
                        foreach (CharacterClass follower in charWalker.followersCharList)
                        {
                            QueueClass followQueue = new QueueClass();
                            followQueue.type = QueueClass.Type.walkToField;
                            followQueue.value = tempThisCharOn - 1;
                            followQueue.lastWalk = false;
                            followQueue.character = follower;
                            if (follower.queueList.Count > 0)
                            {
                                List<QueueClass> walkQueues = follower.queueList.FindAll(q => q.type == QueueClass.Type.walkToField);
                                bool updated = false;
                                foreach (QueueClass queue in walkQueues)
                                {
                                    if (!queue.fixValue)
                                    {
                                        queue.value = followQueue.value;
                                        queue.lastWalk = followQueue.lastWalk;
                                        updated = true;
                                        break;
                                    }
                                }
                                if (!updated)
                                {
                                    follower.queueList.Add(followQueue);
                                }
                            }
                            else
                            {
                                follower.queueList.Add(followQueue);
                                StartCoroutine(IEStartEventQueue(follower));
                            }
                        }
                        charWalker.obj.GetComponent<Animation>().Play("Idle");
                        yield return StartCoroutine(IESubFieldMoveForAllExcept(null, charWalker.onField));
                        // The pull ends by queueing a useSkill entry with the id from
                        // callSkillForSelf and marking the event, so otherWalkEnd skills and the
                        // field type below are skipped and no endWalk is queued in this branch.
                        QueueClass newQueueClass = new QueueClass();
                        newQueueClass.type = QueueClass.Type.useSkill;
                        newQueueClass.character = charWalker;
                        newQueueClass.value = int.Parse(tempCharSkill.callSkillForSelf);
                        charWalker.queueList.Add(newQueueClass);
                        insertEventBool = true;
                    }
                    else if (randomChance < tempCharSkill.chance && CheckSkillEffective(charWalker, tempCharSkill))
                    {
                        InGameSkillUI.myInstant.DisplaySkill(charWalker.id, tempCharSkill.id, 1);
                        yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
                        yield return StartCoroutine(IESkillEffect(charWalker, tempCharSkill));
                    }
                }
            }

            // Other characters' otherWalkEnd skills react to where the walker stopped; one fresh
            // roll is shared by all of them.
            if (!insertEventBool)
            {
                randomChance = Random.Range(0, 100);
                foreach (CharacterClass tempOtherChar in thisGame.allCharInGameList)
                {
                    foreach (SkillClass tempOtherSkill in tempOtherChar.skillList)
                    {
                        if (tempOtherSkill.checkOn != SkillClass.CheckOn.otherWalkEnd || charWalker == tempOtherChar)
                            continue;
                        // A skill reacts only when its owner's range, as computed by
                        // checkCharInRank, contains the walker; its effect then covers everyone in
                        // that range. insertEventBool is not re-checked inside this loop.
                        List<CharacterClass> charInRank = checkCharInRank(tempOtherSkill, tempOtherChar);
                        if (randomChance >= tempOtherSkill.chance || !charInRank.Contains(charWalker))
                            continue;

                        // Same payout as the walker's giveGold, with the skill owner taking the
                        // place of the walker.
                        if (tempOtherSkill.effect == SkillClass.Effect.giveGold)
                        {
                            InGameSkillUI.myInstant.DisplaySkill(tempOtherChar.id, tempOtherSkill.id, 1);
                            yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
                            tempOtherChar.obj.GetComponent<Animation>().Play(tempOtherSkill.sAnimation);
                            yield return new WaitForSeconds(0.1f);
                            foreach (CharacterClass rankChar in charInRank)
                            {
                                rankChar.obj.GetComponent<Animation>().Play(tempOtherSkill.oAnimation);
                                int goldValue = Random.Range(tempOtherSkill.valueStart, tempOtherSkill.valueEnd + 1);
                                GameUiController.myInstant.addGoldPlayer(rankChar.playerOwner, goldValue);
                                SoundController.myInstant.playSE("Coin");
                                GameObject coinEffect = (GameObject)Instantiate(Resources.Load("Game/particle/getCoin"), rankChar.obj.transform.position, Quaternion.identity);
                                Destroy(coinEffect, 1f);
                            }
                            int ownerGoldValue = Random.Range(tempOtherSkill.valueStart, tempOtherSkill.valueEnd + 1);
                            GameUiController.myInstant.addGoldPlayer(tempOtherChar.playerOwner, ownerGoldValue);
                            SoundController.myInstant.playSE("Coin");
                            GameObject ownerCoinEffect = (GameObject)Instantiate(Resources.Load("Game/particle/getCoin"), tempOtherChar.obj.transform.position, Quaternion.identity);
                            Destroy(ownerCoinEffect, 1f);
                            yield return new WaitForSeconds(1f);
                            foreach (CharacterClass rankChar in charInRank)
                            {
                                rankChar.obj.GetComponent<Animation>().Play("Idle");
                            }
                            tempOtherChar.obj.GetComponent<Animation>().Play("Idle");
                        }
                        else if (tempOtherSkill.effect == SkillClass.Effect.callSkill)
                        {
                            InGameSkillUI.myInstant.DisplaySkill(tempOtherChar.id, tempOtherSkill.id, 1);
                            yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
                            tempOtherChar.obj.GetComponent<Animation>().Play(tempOtherSkill.sAnimation);
                            yield return new WaitForSeconds(1f);
                            foreach (CharacterClass charEffect in charInRank)
                            {
                                // Pushes are measured from the skill owner: characters at or
                                // behind it go to owner field minus 4, floored at 0, and those
                                // ahead go to owner field plus 4, capped at the goal.
                                if (charEffect.onField <= tempOtherChar.onField)
                                {
                                    int pushTo = tempOtherChar.onField - 4;
                                    if (pushTo < 0)
                                    {
                                        pushTo = 0;
                                    }
                                    int realPushValue = charEffect.onField - pushTo;
                                    for (int step = 0; step < realPushValue; step++)
                                    {
                                        thisGame.fieldList[charEffect.onField].charOnList.Remove(charEffect);
                                        StartCoroutine(IESubFieldMoveForAllExcept(null, charEffect.onField));
                                        Vector3 fromPosition = thisGame.fieldList[charEffect.onField].pathNormal[0];
                                        Vector3 toPosition = thisGame.fieldList[charEffect.onField - 1].pathNormal[0];
                                        Vector3 lookPosition = thisGame.fieldList[charEffect.onField + 1].pathNormal[0];
                                        charEffect.onField--;
                                        if (!thisGame.fieldList[charEffect.onField].charOnList.Contains(charEffect))
                                        {
                                            thisGame.fieldList[charEffect.onField].charOnList.Add(charEffect);
                                        }
                                        StartCoroutine(IESubFieldMoveForAllExcept(charEffect, charEffect.onField));
                                        charEffect.obj.GetComponent<UpdateLookAt>().SetLookAt(lookPosition);
                                        float distanceSum = CalculateDistTime(fromPosition, toPosition, 0.2f);
                                        yield return StartCoroutine(myMoveCharOnceTo(charEffect, toPosition, distanceSum));
                                        foreach (CharacterClass follower in charEffect.followersCharList)
                                        {
                                            QueueClass followQueue = new QueueClass();
                                            followQueue.type = QueueClass.Type.walkToField;
                                            followQueue.value = charEffect.onField - 1;
                                            followQueue.lastWalk = false;
                                            followQueue.character = follower;
                                            if (follower.queueList.Count > 0)
                                            {
                                                List<QueueClass> walkQueues = follower.queueList.FindAll(q => q.type == QueueClass.Type.walkToField);
                                                bool updated = false;
                                                foreach (QueueClass queue in walkQueues)
                                                {
                                                    if (!queue.fixValue)
                                                    {
                                                        queue.value = followQueue.value;
                                                        queue.lastWalk = followQueue.lastWalk;
                                                        updated = true;
                                                        break;
                                                    }
                                                }
                                                if (!updated)
                                                {
                                                    follower.queueList.Add(followQueue);
                                                }
                                            }
                                            else
                                            {
                                                follower.queueList.Add(followQueue);
                                                StartCoroutine(IEStartEventQueue(follower));
                                            }
                                        }
                                    }
                                    setCharLookNextField(charEffect, false);
                                }
                                else
                                {
                                    int pushTo = tempOtherChar.onField + 4;
                                    if (pushTo > thisGame.fieldList.Count - 1)
                                    {
                                        pushTo = thisGame.fieldList.Count - 1;
                                    }
                                    int realPushValue = pushTo - charEffect.onField;
                                    for (int step = 0; step < realPushValue; step++)
                                    {
                                        thisGame.fieldList[charEffect.onField].charOnList.Remove(charEffect);
                                        StartCoroutine(IESubFieldMoveForAllExcept(null, charEffect.onField));
                                        Vector3 fromPosition = thisGame.fieldList[charEffect.onField].pathNormal[0];
                                        Vector3 toPosition = thisGame.fieldList[charEffect.onField + 1].pathNormal[0];
                                        charEffect.onField++;
                                        if (!thisGame.fieldList[charEffect.onField].charOnList.Contains(charEffect))
                                        {
                                            thisGame.fieldList[charEffect.onField].charOnList.Add(charEffect);
                                        }
                                        StartCoroutine(IESubFieldMoveForAllExcept(charEffect, charEffect.onField));
                                        charEffect.obj.GetComponent<UpdateLookAt>().SetLookAt(toPosition);
                                        float distanceSum = CalculateDistTime(fromPosition, toPosition, 0.2f);
                                        yield return StartCoroutine(myMoveCharOnceTo(charEffect, toPosition, distanceSum));
                                        foreach (CharacterClass follower in charEffect.followersCharList)
                                        {
                                            QueueClass followQueue = new QueueClass();
                                            followQueue.type = QueueClass.Type.walkToField;
                                            followQueue.value = charEffect.onField - 1;
                                            followQueue.lastWalk = false;
                                            followQueue.character = follower;
                                            if (follower.queueList.Count > 0)
                                            {
                                                List<QueueClass> walkQueues = follower.queueList.FindAll(q => q.type == QueueClass.Type.walkToField);
                                                bool updated = false;
                                                foreach (QueueClass queue in walkQueues)
                                                {
                                                    if (!queue.fixValue)
                                                    {
                                                        queue.value = followQueue.value;
                                                        queue.lastWalk = followQueue.lastWalk;
                                                        updated = true;
                                                        break;
                                                    }
                                                }
                                                if (!updated)
                                                {
                                                    follower.queueList.Add(followQueue);
                                                }
                                            }
                                            else
                                            {
                                                follower.queueList.Add(followQueue);
                                                StartCoroutine(IEStartEventQueue(follower));
                                            }
                                        }
                                    }
                                    setCharLookNextField(charEffect, false);
                                }
                            }
                            yield return new WaitForSeconds(1f);
                            tempOtherChar.obj.GetComponent<Animation>().Play("Idle");
                            // The walker may have been pushed, so the working index is re-read
                            // before the field type is looked up.
                            tempThisCharOn = charWalker.onField;
                        }
                        else if (CheckSkillEffective(tempOtherChar, tempOtherSkill))
                        {
                            InGameSkillUI.myInstant.DisplaySkill(tempOtherChar.id, tempOtherSkill.id, 1);
                            yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
                            yield return StartCoroutine(IESkillEffect(tempOtherChar, tempOtherSkill));
                        }
                    }
                }
            }

            // The landed field type decides what is queued next; most branches append endWalk
            // first and then the field's own event.
            if (!insertEventBool)
            {
                FieldClass.FieldType landedFieldType = thisGame.fieldList[tempThisCharOn].fieldType;
                if (landedFieldType == FieldClass.FieldType.luckyDraw)
                {
                    QueueClass endWalkQueue = new QueueClass();
                    endWalkQueue.type = QueueClass.Type.endWalk;
                    endWalkQueue.character = charWalker;
                    endWalkQueue.lastWalk = true;
                    charWalker.queueList.Add(endWalkQueue);
                    QueueClass luckyDrawQueue = new QueueClass();
                    luckyDrawQueue.type = QueueClass.Type.luckyDraw;
                    luckyDrawQueue.character = charWalker;
                    charWalker.queueList.Add(luckyDrawQueue);
                }
                else if (landedFieldType == FieldClass.FieldType.chest)
                {
                    QueueClass endWalkQueue = new QueueClass();
                    endWalkQueue.type = QueueClass.Type.endWalk;
                    endWalkQueue.character = charWalker;
                    endWalkQueue.lastWalk = true;
                    charWalker.queueList.Add(endWalkQueue);
                    QueueClass chestQueue = new QueueClass();
                    chestQueue.type = QueueClass.Type.chestDraw;
                    chestQueue.value = 0;
                    chestQueue.character = charWalker;
                    charWalker.queueList.Add(chestQueue);
                }
                else if (landedFieldType == FieldClass.FieldType.bigChest)
                {
                    QueueClass endWalkQueue = new QueueClass();
                    endWalkQueue.type = QueueClass.Type.endWalk;
                    endWalkQueue.character = charWalker;
                    endWalkQueue.lastWalk = true;
                    charWalker.queueList.Add(endWalkQueue);
                    QueueClass chestQueue = new QueueClass();
                    chestQueue.type = QueueClass.Type.chestDraw;
                    chestQueue.value = 1;
                    chestQueue.character = charWalker;
                    charWalker.queueList.Add(chestQueue);
                }
                else if (landedFieldType == FieldClass.FieldType.ladder)
                {
                    // The ladder climb is queued only when the queue holds a single entry, and it
                    // is followed by a walkValue entry of 0 in place of an endWalk.
                    if (charWalker.queueList.Count == 1)
                    {
                        yield return new WaitForSeconds(0.5f);
                        QueueClass newClass = new QueueClass();
                        newClass.type = QueueClass.Type.ladder;
                        newClass.character = charWalker;
                        charWalker.queueList.Add(newClass);
                        QueueClass walkClass = new QueueClass();
                        walkClass.type = QueueClass.Type.walkValue;
                        walkClass.value = 0;
                        walkClass.lastWalk = false;
                        walkClass.character = charWalker;
                        charWalker.queueList.Add(walkClass);
                    }
                }
                else if (landedFieldType == FieldClass.FieldType.snake)
                {
                    int fid = CheckCharaWithEffect(charWalker, SkillClass.Effect.dispelSnake);
                    if (fid == -1)
                    {
                        yield return new WaitForSeconds(0.5f);
                        yield return StartCoroutine(IEFieldEffectSnake(charWalker));
                        tempThisCharOn = charWalker.onField;
                    }
                    else
                    {
                        yield return ActiveDispelSkill(charWalker, fid);
                    }
                }
                else if (landedFieldType == FieldClass.FieldType.jail)
                {
                    charWalker.tempNowWalkBackBool = false;
                    setCharLookNextField(charWalker, charWalker.tempNowWalkBackBool);
                    yield return new WaitForSeconds(0.1f);
                    // Without the dispel, an endWalk entry and a jail entry are queued; this
                    // endWalk leaves lastWalk at its default.
                    int fid = CheckCharaWithEffect(charWalker, SkillClass.Effect.cancelTrap, "active");
                    if (fid == -1)
                    {
                        QueueClass jailQueue = new QueueClass();
                        jailQueue.type = QueueClass.Type.endWalk;
                        jailQueue.character = charWalker;
                        charWalker.queueList.Add(jailQueue);
                        jailQueue = new QueueClass();
                        jailQueue.type = QueueClass.Type.jail;
                        jailQueue.character = charWalker;
                        charWalker.queueList.Add(jailQueue);
                    }
                    else
                    {
                        yield return StartCoroutine(ActiveDispelSkill(charWalker, fid));
                    }
                }
                else
                {
                    QueueClass endWalkQueue = new QueueClass();
                    endWalkQueue.type = QueueClass.Type.endWalk;
                    endWalkQueue.character = charWalker;
                    endWalkQueue.lastWalk = true;
                    charWalker.queueList.Add(endWalkQueue);
                }
            }
        }
    }
}
