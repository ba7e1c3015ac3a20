/*
 * Rolls status ailments, picks skill targets by board position, and settles what happens when a
 * character finishes walking: its followers get walkToField entries that move them toward it. A
 * follower's entry is made by retargeting the first non-fixValue walkToField entry already in its
 * queue, or else by appending a new one; IEStartEventQueue is started for that follower only when
 * its queue was empty. Walk-end handling reads the walker's onField and tempNowWalkBackBool, may
 * clear that flag, then turns the walker and plays Idle. Card events roll the skill's chance, then
 * either end the turn or run the skill for the current player's first character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;


public partial class GameMainScrip : Photon.MonoBehaviour
{
    /// <summary>
    /// Returns true only when the character carries the given status and that status's roll
    /// succeeds. Random.Range(0, 100) yields 0 to 99, so "rand &lt;= 40" passes on 41 of 100
    /// values: confuse 41%, shock 21%, judgement 51%, plus 16%, and slow always passes when
    /// present. Any other status type returns false even if the character has it.
    /// </summary>
    bool CheckAilment(CharacterClass charWalker,StatusClass.StatusType status) {
        bool getOut = false, haveIt = false;
        // Stops at the first match, so duplicate entries of one status do not raise the odds.
        foreach (var i in charWalker.nowStatusList) {
            if (i.type == status) {
                getOut = true;break;
            }
        }
        if (getOut) {
            // One roll serves whichever branch matches, and its sound plays only on success.
            int rand = Random.Range(0, 100);
            if (status == StatusClass.StatusType.confuse) {
                if (rand <= 40) {
                    SoundController.myInstant.playSE("walk_negative");
                    haveIt = true;
                }
            }
            else if (status == StatusClass.StatusType.shock) {
                if (rand <= 20) {
                    SoundController.myInstant.playSE("shock_se");
                    haveIt = true;
                }
            }
            else if (status == StatusClass.StatusType.judgement) {
                if (rand <= 50) {
                    SoundController.myInstant.playSE("QuestSe");
                    haveIt = true;
                }
            }
            else if (status == StatusClass.StatusType.slow) {
                haveIt = true;
            }
            else if (status == StatusClass.StatusType.plus) {
                if (rand <= 15) {
                    SoundController.myInstant.playSE("Event_UP");
                    haveIt = true;
                }
            }
        }
        return haveIt;
    }
    /// <summary>
    /// Ranges are offsets from the user's field. Example: user on 5, rangeStart 1, rangeEnd 3 gives
    /// front targets on 6 to 8, and selfAround adds 2 to 4. Only enemies other than the user are
    /// taken, and a direction outside the three handled ones returns an empty list.
    /// </summary>
    List<CharacterClass> checkCharInRank(SkillClass skillCheck, CharacterClass charUse) {
        List<CharacterClass> listReturn = new List<CharacterClass>();
        List<CharacterClass> charInField = thisGame.allCharInGameList;
        if (skillCheck.direction == SkillClass.Direction.front) {
            foreach (var j in charInField) {
                if (j.onField >= charUse.onField + skillCheck.rangeStart && j.onField <= charUse.onField + skillCheck.rangeEnd &&
                    j.type == CharacterClass.Type.enemy && j != charUse) {
                    if (!listReturn.Contains(j)) {
                        listReturn.Add(j);
                    }
                }

            }
        }
        else if (skillCheck.direction == SkillClass.Direction.selfAround) {
            foreach (var j in charInField)
            {
                if (j.type == CharacterClass.Type.enemy && j != charUse)
                {
                    if ((j.onField >= charUse.onField + skillCheck.rangeStart && j.onField <= charUse.onField + skillCheck.rangeEnd) ||
                      ((j.onField <= charUse.onField - skillCheck.rangeStart && j.onField >= charUse.onField - skillCheck.rangeEnd)))
                    {
                        if (!listReturn.Contains(j))
                        {
                            listReturn.Add(j);
                        }
                    }
                }
            }
        }
        else if(skillCheck.direction == SkillClass.Direction.allPlace){
            // allPlace has no type filter and no exclusion of the user: it takes the first
            // character of every player.
            foreach (var j in thisGame.playerList)
            {
                listReturn.Add(j.characterList[0]);
            }
        }
        return listReturn;

    }
    /// <summary>
    /// Runs after a walk. On a forward walk, the followers move toward the walker. On a backward
    /// walk, they move only when this queue entry is the last walk, and the back flag is then
    /// cleared. A backward walk that is not the last leaves followers untouched.
    /// </summary>
    IEnumerator IEEndWalk(QueueClass senderQueue) {
        CharacterClass charWalker = senderQueue.character;

        int tempThisCharOn = charWalker.onField;
        if (!charWalker.tempNowWalkBackBool) {
            // Count - 1 is the last field index. At the end only followers with the same
            // playerOwner are sent, and they go onto the walker's own field rather than behind it.
            if(charWalker.onField == thisGame.fieldList.Count - 1) {
                foreach (var j in charWalker.followersCharList) {
                    if (j.playerOwner == charWalker.playerOwner) {
                        QueueClass tempQ = new QueueClass();
                        tempQ.type = QueueClass.Type.walkToField;
                        tempQ.value = tempThisCharOn;
                        tempQ.lastWalk = true;
                        tempQ.character = j;
                        // Only the first walkToField entry without fixValue is retargeted;
                        // fixValue entries keep their targets, and if all are fixed a new entry is
                        // appended.
                        if (j.queueList.Count > 0) {
                            List<QueueClass> findWalk = j.queueList.FindAll(m => m.type == QueueClass.Type.walkToField);
                            bool replace = false;
                            foreach (var k in findWalk) {
                                if (!k.fixValue) {
                                    k.value = tempQ.value;
                                    k.lastWalk = tempQ.lastWalk;
                                    replace = true;
                                    break;
                                }
                            }
                            if (!replace) {
                                j.queueList.Add(tempQ);
                            }
                        }
                        else {
                            // A queue that was empty has no running processor, so one is started
                            // here; a non-empty queue only gets the entry added.
                            j.queueList.Add(tempQ);
                            StartCoroutine(IEStartEventQueue(j));
                        }
                    }
                }
            }
            else {
                foreach (var j in charWalker.followersCharList) {
                QueueClass tempQ = new QueueClass();
                tempQ.type = QueueClass.Type.walkToField;
                // Followers line up one field behind the walker; a walker on field 0 gives -1,
                // which IEWalkingToFieldQueue clamps to 0 when the entry runs.
                tempQ.value = tempThisCharOn - 1;
                tempQ.lastWalk = true;
                tempQ.character = j;
                if (j.queueList.Count > 0) {
                    List<QueueClass> findWalk = j.queueList.FindAll(m => m.type == QueueClass.Type.walkToField);
                    bool replace = false;
                    foreach (var k in findWalk) {
                        if (!k.fixValue) {
                            k.value = tempQ.value;
                            k.lastWalk = tempQ.lastWalk;
                            replace = true;
                            break;
                        }
                    }
                    if (!replace) {
                        j.queueList.Add(tempQ);
                    }
                }
                else {
                    j.queueList.Add(tempQ);
                    StartCoroutine(IEStartEventQueue(j));
                }
            }
        }
        }
        else if (senderQueue.lastWalk && charWalker.tempNowWalkBackBool) {
            // Cleared before setCharLookNextField below, so the walker is turned using the forward
            // direction.
            charWalker.tempNowWalkBackBool = false;
            foreach (var j in charWalker.followersCharList) {
                QueueClass tempQ = new QueueClass();
                tempQ.type = QueueClass.Type.walkToField;
                tempQ.value = tempThisCharOn - 1;      
                tempQ.character = j;
                tempQ.lastWalk = true;             
                if (j.queueList.Count > 0) {
                    List<QueueClass> findWalk = j.queueList.FindAll(m => m.type == QueueClass.Type.walkToField);
                    bool replace = false;
                    foreach (var k in findWalk) {
                        if (!k.fixValue) {
                            k.value = tempQ.value;
                            k.lastWalk = tempQ.lastWalk;
                            replace = true;
                            break;
                        }
                    }
                    if (!replace) {
                        j.queueList.Add(tempQ);
                    }
                }
                else {
                    j.queueList.Add(tempQ);
                    StartCoroutine(IEStartEventQueue(j));
                }
            }
        }
        setCharLookNextField(charWalker,charWalker.tempNowWalkBackBool);
        charWalker.obj.GetComponent<Animation>().Play("Idle");
        yield return null;
    }
    /// <summary>
    /// Steps one field per IEWalking call toward senderQueue.value. Example: on 3 with target 6,
    /// walkValue is Clamp(3, -1, 1) = 1, three times. The loop ends only when onField equals the
    /// target.
    /// </summary>
    IEnumerator IEWalkingToFieldQueue(QueueClass senderQueue) {
        CharacterClass charWalker = senderQueue.character;
        int tempThisCharOn = charWalker.onField;
        while(tempThisCharOn != senderQueue.value) {
            // Writing the clamp back into senderQueue.value keeps the stored target inside the
            // board for later reads of this entry.
            senderQueue.value = Mathf.Clamp(senderQueue.value, 0, thisGame.fieldList.Count - 1);
            int walkValue = Mathf.Clamp(senderQueue.value - tempThisCharOn, -1, 1);
            yield return StartCoroutine(IEWalking(walkValue, charWalker));
            tempThisCharOn = charWalker.onField;
        }
        // Unlike IEEndWalk, a forward walk here moves followers only when the walker reached the
        // last field, and those entries get lastWalk false.
        if (!charWalker.tempNowWalkBackBool) {
            if (charWalker.onField == thisGame.fieldList.Count - 1) {
                foreach (var j in charWalker.followersCharList) {
                    if (j.playerOwner == charWalker.playerOwner) {
                        QueueClass tempQ = new QueueClass();
                        tempQ.type = QueueClass.Type.walkToField;
                        tempQ.value = tempThisCharOn;
                        tempQ.lastWalk = false;
                        tempQ.character = j;
                        if (j.queueList.Count > 0) {
                            List<QueueClass> findWalk = j.queueList.FindAll(m => m.type == QueueClass.Type.walkToField);
                            bool replace = false;
                            foreach (var k in findWalk) {
                                if (!k.fixValue) {
                                    k.value = tempQ.value;
                                    k.lastWalk = tempQ.lastWalk;
                                    replace = true;
                                    break;
                                }
                            }
                            if (!replace) {
                                j.queueList.Add(tempQ);
                            }
                        }
                        else {
                            j.queueList.Add(tempQ);
                            StartCoroutine(IEStartEventQueue(j));
                        }
                    }
                }
            }
        }
        else if (senderQueue.lastWalk && charWalker.tempNowWalkBackBool) {
            // Same back-walk ending as in IEEndWalk: the flag is reset first, then each follower
            // is queued one field behind with lastWalk true.
            charWalker.tempNowWalkBackBool = false;
            foreach (var j in charWalker.followersCharList) {
                QueueClass tempQ = new QueueClass();
                tempQ.type = QueueClass.Type.walkToField;
                tempQ.value = tempThisCharOn - 1;
                tempQ.character = j;
                tempQ.lastWalk = true;

                if (j.queueList.Count > 0) {
                    List<QueueClass> findWalk = j.queueList.FindAll(m => m.type == QueueClass.Type.walkToField);
                    bool replace = false;
                    foreach (var k in findWalk) {
                        if (!k.fixValue) {
                            k.value = tempQ.value;
                            k.lastWalk = tempQ.lastWalk;
                            replace = true;
                            break;
                        }
                    }
                    if (!replace) {
                        j.queueList.Add(tempQ);
                    }
                }
                else {
                    j.queueList.Add(tempQ);
                    StartCoroutine(IEStartEventQueue(j));
                }
            }
        }
        // Reads the flag after any reset above, so a finished back walk faces forward again.
        setCharLookNextField(charWalker, charWalker.tempNowWalkBackBool);
        charWalker.obj.GetComponent<Animation>().Play("Idle");
    }
    /// <summary>
    /// Queues every follower one field behind the walker. lastWalk is left at the QueueClass
    /// default, and a retargeted entry receives that same value.
    /// </summary>
    void setFollowCharToFollow(CharacterClass charWalker) {
        foreach (var j in charWalker.followersCharList) {
            QueueClass tempQ = new QueueClass();
            tempQ.type = QueueClass.Type.walkToField;
            tempQ.value = charWalker.onField - 1;
            tempQ.character = j;
            if (j.queueList.Count > 0) {
                List<QueueClass> findWalk = j.queueList.FindAll(m => m.type == QueueClass.Type.walkToField);
                bool replace = false;
                foreach (var k in findWalk) {
                    if (!k.fixValue) {
                        k.value = tempQ.value;
                        k.lastWalk = tempQ.lastWalk;
                        replace = true;
                        break;
                    }
                }
                if (!replace) {
                    j.queueList.Add(tempQ);
                }
            }
            else {
                j.queueList.Add(tempQ);
                StartCoroutine(IEStartEventQueue(j));
            }
        }
    }
    /// <summary>
    /// A chance of exactly 100 skips the roll. Otherwise the event proceeds when rand (0 to 99) is
    /// at most chance: chance 30 passes on 31 values. A failed roll ends without any effect.
    /// </summary>
    public IEnumerator IEStartEventWithCard(int cardIdInt) {
        SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(cardIdInt);
        if(tempSkill.chance != 100) {
            int rand = Random.Range(0, 100);
            if(rand > tempSkill.chance) {
                yield break;
            }
        }
        // The acting character is the first character of the player whose turn it is.
        PlayerClass tempPlayerSubject = thisGame.playerList[thisGame.nowPlayerTurn];
        CharacterClass user = tempPlayerSubject.characterList[0];
        if (tempSkill.effect == SkillClass.Effect.pass) {
            // A pass effect waits one second and then hands the turn to checkEndTurn without
            // applying any skill.
            yield return new WaitForSeconds(1.0f);
            checkEndTurn(tempPlayerSubject);
        }
        else {
            yield return StartCoroutine(IESkillEffect(user, tempSkill));
        }
    }
    /// <summary>
    /// If the character already has queued events, a walkValue entry of 0 is appended so it runs in
    /// order; otherwise the zero walk starts at once and this coroutine waits for it.
    /// </summary>
    IEnumerator AddWalkZero(CharacterClass charSubject) {
        if (charSubject.queueList.Count > 0) {
            QueueClass tempQ = new QueueClass();
            tempQ.type = QueueClass.Type.walkValue;
            tempQ.value = 0;
            tempQ.lastWalk = false;
            tempQ.character = charSubject;
            charSubject.queueList.Add(tempQ);
        }
        else {
            yield return StartCoroutine(startWalkEvent(0, charSubject));
        }
    }
    IEnumerator IESkillEffect(CharacterClass charSubject, SkillClass skillUse) {
        // Forwards to the three-argument overload with true and waits for it to finish before
        // returning.
        yield return StartCoroutine(IESkillEffect(charSubject, skillUse, true));     
    }
}
