/*
 * Runs the end of each turn in the networked board game: coin pickups where a player stands, a
 * two-phase handshake through Photon room custom properties, resyncing a non-master client from
 * the master's packed game string, and moving play to the next player. IECheckWinAndChangeTurn is
 * the entry point. It runs WaitForChangeTurn, then VerifyReconnect while any player has reconnect
 * status, then DoChangeTurn. DoChangeTurn starts the win effect, shows a tutorial step, or calls
 * changeTurn. The handshake uses the room keys "PlayerStatus<i>" and "PlayerFinishWait<i>" (string
 * "true"/"false") and "nowMasterIndex", and writes per-slot countdowns into waitFloat.
 * lastTurnString holds the last packed state this client published or saw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameMainScrip : Photon.MonoBehaviour
{
    #region addObject

    /// <summary>
    /// Places a supply-drop object on field onfield at the last point of its pathNormal, raised 0.5
    /// units. It registers the object as a supply TrapClass in that field's trapOnList, so trap
    /// resync and trap handling see it. pathNormal must hold at least one point, or the Count - 1
    /// index is -1.
    /// </summary>
    private void addSupplyDrop(int onfield)
    {
        GameObject playerSupplyDrop = (GameObject)Instantiate(Resources.Load("Game/Prefab/SupplyDrops/SupplyDrops"));
        playerSupplyDrop.transform.SetParent(objectGroup);
        playerSupplyDrop.transform.localPosition = thisGame.fieldList[onfield].pathNormal[thisGame.fieldList[onfield].pathNormal.Count - 1] + (new Vector3(0, 0.5f, 0f));
        // Created at zero scale, so it is not visible until its scale is changed.
        playerSupplyDrop.transform.localScale = new Vector3(0, 0, 0);
        playerSupplyDrop.transform.localRotation = Quaternion.identity;
        TrapClass newTrap = new TrapClass();
        newTrap.trapType = TrapClass.TrapType.supply;
        newTrap.obj = playerSupplyDrop;
        thisGame.fieldList[onfield].trapOnList.Add(newTrap);
    }

    #endregion

    #region after rolldice

    /// <summary>
    /// Handles the field under the player's first character. Each coin trap there plays a sound,
    /// gives 5 gold and 100 score, spawns a pickup particle that lives one second, and destroys the
    /// coin object. The whole trapOnList is then cleared. Entries of other types are dropped from
    /// the list as well, and this method leaves their objects alone.
    /// </summary>
    IEnumerator IETrapEffect(int playerSubjectInt)
    {
        int tempThisPlayerOn = thisGame.playerList[playerSubjectInt].characterList[0].onField;

        for (int s = 0; s < thisGame.fieldList[tempThisPlayerOn].trapOnList.Count; s++)
        {
            TrapClass tempTrap = thisGame.fieldList[tempThisPlayerOn].trapOnList[s];
            if (tempTrap.trapType == TrapClass.TrapType.coin)
            {
                SoundController.myInstant.playSE("Coin");
                GameUiController.myInstant.addGoldPlayer(thisGame.playerList[playerSubjectInt], 5);
                GameUiController.myInstant.addScorePlayer(thisGame.playerList[playerSubjectInt], 100);
                GameObject coinEffect = (GameObject)Instantiate(Resources.Load("Game/particle/getCoin"), tempTrap.obj.transform.position, Quaternion.identity);
                Destroy(coinEffect, 1f);
                Destroy(tempTrap.obj);
            }
        }
        thisGame.fieldList[tempThisPlayerOn].trapOnList.Clear();
        // The only yield is taken when iamPlayer.index is 99. Otherwise the coroutine runs to the
        // end in the frame it starts.
        if (iamPlayer.index == 99)
        {
            yield return null;
        }
    }

    /// <summary>
    /// The order matters. All clients first pass the shared handshake, so they stand at the same
    /// point. Then the turn is logged as ended. Then, if anyone is reconnecting, the reconnect wait
    /// runs. Only after all of this does the turn actually change.
    /// </summary>
    IEnumerator IECheckWinAndChangeTurn()
    {
        Debug.Log("check win = " + iamPlayer.index);
        yield return StartCoroutine(WaitForChangeTurn());
        InGameLog.log.EndTurnLog();
        if (HasReconnectPlayer())
        {
            Debug.Log("sentVerify 1");
            yield return StartCoroutine(VerifyReconnect());
            //wait another player till reconnected
        }
        Debug.Log("Do change turn");
        DoChangeTurn();
    }
    #region reconnect
    /// <summary>
    /// The master packs the current thisGame and broadcasts it with masterSendReconnectToAll. Every
    /// client, the master included, then polls once per frame until no player has reconnect status.
    /// Nothing in this method changes those statuses, so the loop ends only when another path
    /// updates them.
    /// </summary>
    IEnumerator VerifyReconnect()
    {
        if (PhotonNetwork.player.IsMasterClient)
        {
            Debug.Log("I send reconnect");
            string tempPack = InGamePacking.myInstant.packingThisGame(thisGame);
            MyPUN.myInstant.masterSendReconnectToAll(tempPack);
        }
        Debug.Log("start wait reconnect");
        while (HasReconnectPlayer())
        {
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("end wait reconnect " + thisGame.eventInt);
    }
    /// <summary>
    /// Acts only on the master. It broadcasts the autoplay flag false for playerId to all players;
    /// other clients ignore the call.
    /// </summary>
    public void GetReadyReconnect(string playerId)
    {
        if (PhotonNetwork.player.IsMasterClient)
        {
            Debug.Log("send auto 1");
            MyPUN.myInstant.sendAutoPlayToAllPlayer(playerId, false);
        }
    }
    #endregion
    /// <summary>
    /// On the master, the packed state is published as room property "ThisGame" and kept in
    /// lastTurnString. A non-master waits with no timeout until CheckThisGameChange sees a new
    /// value; that call also stores the value in lastTurnString. It then packs its own state. If
    /// the two strings differ, the master's copy is unpacked and applied to thisGame section by
    /// section: characters, players, discarded cards, then traps.
    /// </summary>
    IEnumerator VerifyThisGame()
    {
        if (PhotonNetwork.player.IsMasterClient)
        {
            string tempPack = InGamePacking.myInstant.packingThisGame(thisGame);
            ExitGames.Client.Photon.Hashtable setRoomPro = new ExitGames.Client.Photon.Hashtable() { { "ThisGame", tempPack } };
            PhotonNetwork.room.SetCustomProperties(setRoomPro);
            lastTurnString = tempPack;
        }
        else
        {
            while (!CheckThisGameChange())
            {
                yield return new WaitForEndOfFrame();
            }
            string packString = InGamePacking.myInstant.packingThisGame(thisGame);
            // The whole packed strings are compared. Any difference at all triggers the full pass
            // below, and that pass then decides section by section what to change.
            if (packString != lastTurnString)
            {

                // unpackerCompare is the master's state. Values are copied into the existing
                // thisGame objects rather than replacing them, so their obj references to scene
                // objects are kept.
                MainGameClass unpackerCompare = InGamePacking.myInstant.unpackingThisGame(lastTurnString);
                thisGame.eventInt = unpackerCompare.eventInt;
                //check all character
                int sizeChar = unpackerCompare.allCharInGameList.Count;
                int onFieldTemp = -1;
                int onFieldUnpack = -1;
                int index = -1;
                for (int a = 0; a < sizeChar; a++)
                {
                    thisGame.allCharInGameList[a].id = unpackerCompare.allCharInGameList[a].id;
                    thisGame.allCharInGameList[a].inGameid = unpackerCompare.allCharInGameList[a].inGameid;
                    thisGame.allCharInGameList[a].type = unpackerCompare.allCharInGameList[a].type;
                    thisGame.allCharInGameList[a].lv = unpackerCompare.allCharInGameList[a].lv;
                    thisGame.allCharInGameList[a].gender = unpackerCompare.allCharInGameList[a].gender;
                    thisGame.allCharInGameList[a].statsGold = unpackerCompare.allCharInGameList[a].statsGold;
                    thisGame.allCharInGameList[a].statsExp = unpackerCompare.allCharInGameList[a].statsExp;
                    thisGame.allCharInGameList[a].statsScore = unpackerCompare.allCharInGameList[a].statsScore;
                    thisGame.allCharInGameList[a].statsDiceControl = unpackerCompare.allCharInGameList[a].statsDiceControl;
                    thisGame.allCharInGameList[a].statsLuck = unpackerCompare.allCharInGameList[a].statsLuck;
                    thisGame.allCharInGameList[a].blockSkillThisTurn = unpackerCompare.allCharInGameList[a].blockSkillThisTurn;
                    thisGame.allCharInGameList[a].onJail = unpackerCompare.allCharInGameList[a].onJail;
                    //character on field
                    onFieldTemp = thisGame.allCharInGameList[a].onField;
                    onFieldUnpack = unpackerCompare.allCharInGameList[a].onField;
                    // Example: local character a is on field 3 and the master has it on field 7.
                    // It is removed from field 3's charOnList, gets onField 7, and is teleported
                    // to field 7's pathNormal[0]. It is then added to field 7's charOnList. The
                    // character must be listed in its old field's charOnList for the removal.
                    if (onFieldTemp != onFieldUnpack)
                    {
                        index = CheckRepeatChara(thisGame.fieldList[onFieldTemp].charOnList, thisGame.allCharInGameList[a]);
                        thisGame.fieldList[onFieldTemp].charOnList.RemoveAt(index);

                        thisGame.allCharInGameList[a].onField = onFieldUnpack;
                        thisGame.allCharInGameList[a].obj.transform.position = thisGame.fieldList[onFieldUnpack].pathNormal[0];

                        index = CheckRepeatChara(thisGame.fieldList[onFieldUnpack].charOnList, thisGame.allCharInGameList[a]);
                        // If the character is already listed on the new field, that entry is
                        // removed instead of a second one being added.
                        if (index != -1)
                        {
                            thisGame.fieldList[onFieldUnpack].charOnList.RemoveAt(index);
                        }
                        else
                        {
                            thisGame.fieldList[onFieldUnpack].charOnList.Add(thisGame.allCharInGameList[a]);
                        }
                    }
                }
                //check all player
                int sizePlayer = unpackerCompare.playerList.Count;
                int sizecardList = -1;
                // Players are also matched by position. Gold, gem, exp and score are copied only
                // when they differ, and the UI is refreshed only for the local player. Gold and
                // gem are shown as start plus in-game gain. For example, goldStart 200 with
                // goldGetInGame 35 shows 235. Exp and score show the in-game value alone.
                for (int a = 0; a < sizePlayer; a++)
                {
                    thisGame.playerList[a].index = unpackerCompare.playerList[a].index;
                    if (thisGame.playerList[a].goldGetInGame != unpackerCompare.playerList[a].goldGetInGame)
                    {
                        thisGame.playerList[a].goldGetInGame = unpackerCompare.playerList[a].goldGetInGame;
                        // Reference comparison: true only when this list entry is the same object
                        // as iamPlayer.
                        if (iamPlayer == thisGame.playerList[a])
                        {
                            GameUiController.myInstant.SetGoldPlayer(iamPlayer.goldStart + thisGame.playerList[a].goldGetInGame);
                        }
                    }
                    if (thisGame.playerList[a].gemGetInGame != unpackerCompare.playerList[a].gemGetInGame)
                    {
                        thisGame.playerList[a].gemGetInGame = unpackerCompare.playerList[a].gemGetInGame;
                        if (iamPlayer == thisGame.playerList[a])
                        {
                            GameUiController.myInstant.SetGemPlayer(iamPlayer.gemStart + thisGame.playerList[a].gemGetInGame);
                        }
                    }
                    
                    if (thisGame.playerList[a].expGetInGame != unpackerCompare.playerList[a].expGetInGame)
                    {
                        thisGame.playerList[a].expGetInGame = unpackerCompare.playerList[a].expGetInGame;
                        if (iamPlayer == thisGame.playerList[a])
                        {
                            GameUiController.myInstant.SetExpPlayer(thisGame.playerList[a].expGetInGame);
                        }

                    }
                    if (thisGame.playerList[a].scoreGetInGame != unpackerCompare.playerList[a].scoreGetInGame)
                    {
                        thisGame.playerList[a].scoreGetInGame = unpackerCompare.playerList[a].scoreGetInGame;
                        if (iamPlayer == thisGame.playerList[a])
                        {
                            GameUiController.myInstant.SetScorePlayer(thisGame.playerList[a].scoreGetInGame);
                        }

                    }
                    thisGame.playerList[a].neverAuto = unpackerCompare.playerList[a].neverAuto;

                    // Only moves into discard are synced. A card the master has discarded but this
                    // client has not is destroyed by its position z. Other location differences
                    // are left as they are.
                    sizecardList = unpackerCompare.playerList[a].cardList.Count;
                    for (int z = 0; z < sizecardList; z++)
                    {
                        if (unpackerCompare.playerList[a].cardList[z].location == ActiveCardClass.CardLocation.discard)
                        {
                            if (thisGame.playerList[a].cardList[z].location != ActiveCardClass.CardLocation.discard)
                            {
                                InGameActiveCard.myInstant.DestroyCardByIndex(thisGame.playerList[a], z);
                            }
                        }
                    }


                }
                //check all trap in field
                int sizeField = thisGame.fieldList.Count;
                int tarTrapCount = -1;
                int sourceTrapCount = -1;
                bool isNeedRefresh = false;
                // Each field's traps are compared in order: first the count, then each entry's
                // type, and for matching types the trapId. Any mismatch destroys every local trap
                // object and empties the list, and tarTrapCount is set to 0 so the rebuild below
                // runs. Example: local [coin] against master [coin, supply] differs in count, so
                // the field is cleared and both traps are recreated. When everything matches,
                // tarTrapCount stays non-zero and nothing is rebuilt.
                for (int z = 0; z < sizeField; z++)
                {
                    sourceTrapCount = unpackerCompare.fieldList[z].trapOnList.Count;
                    tarTrapCount = thisGame.fieldList[z].trapOnList.Count;
                    isNeedRefresh = false;
                    if (sourceTrapCount == tarTrapCount)
                    {
                        for (int zaa = 0; zaa < sourceTrapCount; zaa++)
                        {
                            if (thisGame.fieldList[z].trapOnList[zaa].trapType == unpackerCompare.fieldList[z].trapOnList[zaa].trapType)
                            {
                                if (thisGame.fieldList[z].trapOnList[zaa].trapId != unpackerCompare.fieldList[z].trapOnList[zaa].trapId)
                                {
                                    isNeedRefresh = true;
                                    break;
                                }
                            }
                            else
                            {
                                isNeedRefresh = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        isNeedRefresh = true;
                    }
                    if (isNeedRefresh)
                    {
                        //remove all trap
                        for (int g = 0; g < tarTrapCount; g++)
                        {
                            Destroy(thisGame.fieldList[z].trapOnList[g].obj);
                        }
                        thisGame.fieldList[z].trapOnList.Clear();
                        // A fresh list replaces the cleared one, so rebuilt traps go into a new
                        // list object.
                        thisGame.fieldList[z].trapOnList = new List<TrapClass>();
                        tarTrapCount = 0;
                    }
                    // The rebuild runs only when the master has traps and the local list is now
                    // empty. If the master has none, a mismatch simply leaves the field cleared.
                    if (sourceTrapCount > 0 && tarTrapCount == 0)
                    {
                        //create trap
                        foreach (TrapClass unpackTrap in unpackerCompare.fieldList[z].trapOnList)
                        {
                            // A coin is rebuilt as a new TrapClass with value 5 and the coin
                            // prefab, 0.2 units above the field's first path point. Its animation
                            // starts after z * 0.2 seconds, so a coin on field 10 starts after 2
                            // seconds.
                            if (unpackTrap.trapType == TrapClass.TrapType.coin)
                            {
                                TrapClass newTrap = new TrapClass();
                                newTrap.trapValue = 5;
                                newTrap.trapType = TrapClass.TrapType.coin;
                                thisGame.fieldList[z].trapOnList.Add(newTrap);
                                GameObject trapObj = (GameObject)Instantiate(Resources.Load("Game/Prefab/Coin"), thisGame.fieldList[z].pathNormal[0] + (new Vector3(0, 0.2f, 0f)), Quaternion.identity);
                                newTrap.obj = trapObj;
                                trapObj.transform.SetParent(objectGroup);
                                StartCoroutine(playCoinAnimateAfter(trapObj, z * 0.2f));
                                newTrap.obj = trapObj;
                            }
                            else if (unpackTrap.trapType == TrapClass.TrapType.supply)
                            {
                                // A supply drop is rebuilt through addSupplyDrop, so it sits at
                                // the field's last path point, not the first.
                                addSupplyDrop(z);
                            }
                            else if (unpackTrap.trapType == TrapClass.TrapType.obstracle)
                            {
                                // An obstracle is rebuilt as a new TrapClass with value 0 and the
                                // obstarcle1 prefab, placed at the field's first path point.
                                TrapClass newTrap = new TrapClass();
                                newTrap.trapValue = 0;
                                newTrap.trapType = TrapClass.TrapType.obstracle;
                                thisGame.fieldList[z].trapOnList.Add(newTrap);
                                GameObject trapObj = (GameObject)Instantiate(Resources.Load("Game/Prefab/Obstarcle/obstarcle1"), thisGame.fieldList[z].pathNormal[0], Quaternion.identity);
                                trapObj.transform.LookAt(thisGame.fieldList[z].pathNormal[0]);
                                newTrap.obj = trapObj;
                                trapObj.transform.SetParent(objectGroup);
                            }
                            else
                            {
                                // Any other type is treated as a skill trap. The master's unpacked
                                // TrapClass itself is kept, and its object is built from that
                                // skill's visual effect.
                                unpackTrap.obj = CreateTrapObject(SkillData.Instance.getSkillOfflineBySkillID(unpackTrap.trapId), z);
                                thisGame.fieldList[z].trapOnList.Add(unpackTrap);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Loads the skill's visual-effect asset. If none is found, it uses an empty GameObject, so
    /// callers always get an object back. The object is placed at the field's first path point and
    /// parented under objectGroup.
    /// </summary>
    GameObject CreateTrapObject(SkillClass skillUse, int fieldNum)
    {
        Object tempG = GetVEffectObject(skillUse.vEffect);
        GameObject tempGO = null;
        if (tempG != null)
        {
            tempGO = (GameObject)Instantiate(tempG);
        }
        else
        {
            tempGO = new GameObject();
        }
        tempGO.transform.position = thisGame.fieldList[fieldNum].pathNormal[0];
        tempGO.transform.SetParent(objectGroup);
        return tempGO;
    }
    /// <summary>
    /// A linear search by reference that returns the index of the first entry that is tar. It
    /// returns -1 when tar is absent or the list is empty.
    /// </summary>
    int CheckRepeatChara(List<CharacterClass> charList, CharacterClass tar)
    {
        int tarNum = charList.Count;
        int sameIndex = -1;
        for (int i = 0; i < tarNum; i++)
        {
            if (charList[i] == tar)
            {
                sameIndex = i;
                break;
            }
        }
        return sameIndex;
    }
    /// <summary>
    /// Compares room property "ThisGame" with lastTurnString. On a change it also stores the new
    /// value, so the next call returns false until the property changes again. The property must
    /// already exist in the room.
    /// </summary>
    bool CheckThisGameChange()
    {
        bool compareChange = false;
        if (PhotonNetwork.room.CustomProperties["ThisGame"].ToString() != lastTurnString)
        {
            compareChange = true;
            lastTurnString = PhotonNetwork.room.CustomProperties["ThisGame"].ToString();
        }
        return compareChange;
    }
    /// <summary>
    /// If the goal is reached, the win effect starts; in the tutorial at step 410 the tutorial is
    /// shown instead. If the goal is not reached, tutorial steps 40, 100, 150, 170, 240, 280 and
    /// 370 show the tutorial, and the turn does not advance here. Step 40 is first moved to 50. Any
    /// other case calls changeTurn.
    /// </summary>
    void DoChangeTurn()
    {
        if (CheckGoalReach())
        {
            if (thisGame.mainMode == MainGameClass.MainMode.tutorial)
            {
                if (thisGame.nowEventGameInt == 410)
                {
                    showTutorial();
                }
                else
                {
                    StartCoroutine(IECallWinEffect());
                }
            }
            else
            {
                StartCoroutine(IECallWinEffect());
            }
        }
        else
        {
            if (thisGame.mainMode == MainGameClass.MainMode.tutorial)
            {
                if (thisGame.nowEventGameInt == 40)
                {
                    thisGame.nowEventGameInt = 50;
                    showTutorial();
                }
                else if (thisGame.nowEventGameInt == 100)
                {
                    showTutorial();
                }
                else if (thisGame.nowEventGameInt == 150)
                {
                    showTutorial();
                }
                else if (thisGame.nowEventGameInt == 170)
                {
                    showTutorial();
                }
                else if (thisGame.nowEventGameInt == 240)
                {
                    showTutorial();
                }
                else if (thisGame.nowEventGameInt == 280)
                {
                    showTutorial();
                }
                else if (thisGame.nowEventGameInt == 370)
                {
                    showTutorial();
                }
                else
                {
                    changeTurn();
                }
            }
            else
            {
                changeTurn();
            }
        }
    }

    /// <summary>
    /// True as soon as one player has reconnect status. An empty player list gives false.
    /// </summary>
    bool HasReconnectPlayer()
    {
        bool isHas = false;
        for (int a = 0; a < thisGame.playerList.Count; a++)
        {
            if (thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.reconnect)
            {
                isHas = true;
                break;
            }
        }
        return isHas;
    }
    /// <summary>
    /// Phase one: this client marks its own PlayerStatus "true" and waits until every active player
    /// has done the same. ai, reconnect, disconnect and leave players do not count as active. Phase
    /// two: it marks PlayerFinishWait "true". The master then waits for all active players to
    /// finish and resets both keys for every slot. A non-master waits until it sees that reset.
    /// Each phase has a 15-second countdown, shown in waitFloat for the slots still being waited
    /// on.
    /// </summary>
    public IEnumerator WaitForChangeTurn()
    {
        SendReadyForNextTurn();
        float countWaitSec = 15;
        string oldMaster = string.Empty;
        bool isChangeMaster = false;
        while (!CheckAllReadyEndturn())
        {
            for (int a = 0; a < thisGame.maxPlayer; a++)
            {
                if (thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.ai || thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.reconnect || thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.disconnect || thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.leave)
                {
                    // -1 in waitFloat means this slot is not being waited on.
                    waitFloat[a] = -1;
                }
                else
                {
                    if (PhotonNetwork.room.CustomProperties["PlayerStatus" + a.ToString()].ToString() == "false")
                    {
                        waitFloat[a] = countWaitSec;
                        // The countdown is shared, not per player. Once it reaches zero, every
                        // player still "false" is kicked. If that player is the Photon master, the
                        // master role moves to this client, and the old master's ID is remembered.
                        if (countWaitSec <= 0)
                        {
                            if (MyPUN.myInstant.isMasterPlayerID(thisGame.playerList[a].playerID))
                            {
                                oldMaster = thisGame.playerList[a].playerID;
                                isChangeMaster = true;
                                MyPUN.myInstant.setMasterToPlayerID(iamPlayer.playerID);
                            }
                            //timeout set as fack dead
                            MyPUN.myInstant.sendKickPlayerToAllPlayer(a);
                        }
                    }
                    else
                    {
                        waitFloat[a] = -1;
                    }
                }
            }
            InGamePlayerList.myInstant.UpdateConnectStatus();
            // Example: at 60 frames per second each pass subtracts about 0.0167, so the 15 seconds
            // run out after roughly 900 frames.
            countWaitSec -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        SendFinishWait();
        // Waits until Photon reports a different master, so the IsMasterClient check below
        // reflects the takeover.
        if (isChangeMaster)
        {
            while (MyPUN.myInstant.getMasterID() == oldMaster)
            {
                yield return null;
            }
        }

        // The master announces its own slot in nowMasterIndex. Non-master clients read that value
        // to know whose timeout to run.
        if (PhotonNetwork.player.IsMasterClient)
        {
            //check all done or not
            countWaitSec = 15;
            ExitGames.Client.Photon.Hashtable setMasterIndex = new ExitGames.Client.Photon.Hashtable() { { "nowMasterIndex", iamPlayer.index } };
            PhotonNetwork.room.SetCustomProperties(setMasterIndex);

            while (!CheckAllFinishWait())
            {
                for (int a = 0; a < thisGame.maxPlayer; a++)
                {
                    if (thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.ai || thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.reconnect || thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.disconnect || thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.leave)
                    {
                        waitFloat[a] = -1;
                    }
                    else
                    {
                        if (PhotonNetwork.room.CustomProperties["PlayerFinishWait" + a.ToString()].ToString() == "false")
                        {
                            waitFloat[a] = countWaitSec;
                            if (countWaitSec <= 0)
                            {
                                // A finish-wait timeout works like the ready timeout: the stalled
                                // player is kicked, and this client takes the master role if the
                                // stalled player held it.
                                if (MyPUN.myInstant.isMasterPlayerID(thisGame.playerList[a].playerID))
                                {
                                    MyPUN.myInstant.setMasterToPlayerID(iamPlayer.playerID);
                                }
                                //timeout set as fack dead
                                MyPUN.myInstant.sendKickPlayerToAllPlayer(a);
                            }
                        }
                        else
                        {
                            waitFloat[a] = -1;
                        }
                    }
                }
                InGamePlayerList.myInstant.UpdateConnectStatus();
                countWaitSec -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            // Resets both keys for every slot up to maxPlayer, inactive slots included. This lets
            // the next turn's handshake start from "false" and satisfies the non-master exit
            // check.
            for (int a = 0; a < thisGame.maxPlayer; a++)
            {
                PlayerClass tempPlayer = thisGame.playerList[a];
                ExitGames.Client.Photon.Hashtable setRoomPro = new ExitGames.Client.Photon.Hashtable() { { "PlayerStatus" + a.ToString(), "false" } };
                PhotonNetwork.room.SetCustomProperties(setRoomPro);
                setRoomPro = new ExitGames.Client.Photon.Hashtable() { { "PlayerFinishWait" + a.ToString(), "false" } };
                PhotonNetwork.room.SetCustomProperties(setRoomPro);
                waitFloat[a] = -1;
            }
        }
        else
        {
            //verify nowMasterIndex wait for the dall done signal
            countWaitSec = 15;
            // CheckMasterFinishWait is true only when no slot holds "true" in either key, which
            // happens once the master's reset has arrived.
            while (!CheckMasterFinishWait())
            {
                // Read each pass and cast to int. The master must have set it at the earlier
                // SetCustomProperties call.
                int masterIndex = (int)PhotonNetwork.room.CustomProperties["nowMasterIndex"];
                for (int a = 0; a < thisGame.maxPlayer; a++)
                {
                    // Only the master's slot counts down. On timeout this client kicks the master,
                    // takes the master role if it is still held by that slot, and writes the full
                    // reset itself, so the exit check can pass.
                    if (a == masterIndex)
                    {
                        waitFloat[a] = countWaitSec;
                        if (countWaitSec <= 0)
                        {
                            if (MyPUN.myInstant.isMasterPlayerID(thisGame.playerList[a].playerID))
                            {
                                MyPUN.myInstant.setMasterToPlayerID(iamPlayer.playerID);
                            }
                            //timeout set as fack dead
                            MyPUN.myInstant.sendKickPlayerToAllPlayer(a);
                            //master fail -> everyone go next turn
                            for (int b = 0; b < thisGame.maxPlayer; b++)
                            {
                                PlayerClass tempPlayer = thisGame.playerList[b];
                                ExitGames.Client.Photon.Hashtable setRoomPro = new ExitGames.Client.Photon.Hashtable() { { "PlayerStatus" + b.ToString(), "false" } };
                                PhotonNetwork.room.SetCustomProperties(setRoomPro);
                                setRoomPro = new ExitGames.Client.Photon.Hashtable() { { "PlayerFinishWait" + b.ToString(), "false" } };
                                PhotonNetwork.room.SetCustomProperties(setRoomPro);
                                waitFloat[b] = -1;
                            }
                        }
                    }
                    else
                    {
                        waitFloat[a] = -1;
                    }
                }
                InGamePlayerList.myInstant.UpdateConnectStatus();
                countWaitSec -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            // The non-master also writes "false" for every slot once the wait ends, repeating the
            // master's reset from this client.
            for (int a = 0; a < thisGame.maxPlayer; a++)
            {
                PlayerClass tempPlayer = thisGame.playerList[a];
                ExitGames.Client.Photon.Hashtable setRoomPro = new ExitGames.Client.Photon.Hashtable() { { "PlayerStatus" + a.ToString(), "false" } };
                PhotonNetwork.room.SetCustomProperties(setRoomPro);
                setRoomPro = new ExitGames.Client.Photon.Hashtable() { { "PlayerFinishWait" + a.ToString(), "false" } };
                PhotonNetwork.room.SetCustomProperties(setRoomPro);
                waitFloat[a] = -1;
            }
        }
        InGamePlayerList.myInstant.UpdateConnectStatus();
    }

    /// <summary>
    /// Finds the player by playerID and marks them leave. The ID must be in playerList, because a
    /// miss gives index -1.
    /// </summary>
    public void allGetLeavePlayer(string playerID)
    {
        int tempIndex = myInstant.thisGame.playerList.FindIndex(d => d.playerID.Equals(playerID));
        thisGame.playerList[tempIndex].playerStatus = PlayerClass.PlayerStatus.leave;
        InGamePlayerList.myInstant.UpdateConnectStatus();
    }

    /// <summary>
    /// Marks the slot disconnect and refreshes the player list. If the kicked slot is this client,
    /// it disconnects itself after half a second.
    /// </summary>
    public void allGetKickPlayer(int playerIndex)
    {
        Debug.Log("kick player = " + playerIndex);
        thisGame.playerList[playerIndex].playerStatus = PlayerClass.PlayerStatus.disconnect;
        InGamePlayerList.myInstant.UpdateConnectStatus();
        if(iamPlayer.index == playerIndex)
        {
             StartCoroutine(IEKickSelfDelay(0.5f));
        }
    }

    /// <summary>
    /// After the delay, it increments this client's room counter "countKick&lt;index&gt;". For
    /// example, a value of 2 becomes 3; the key must already hold an int. It then waits 0.1
    /// seconds, stops coroutines across the game managers, shows the waiting UI and disconnects
    /// from Photon.
    /// </summary>
    IEnumerator IEKickSelfDelay(float delayFloat)
    {
        yield return new WaitForSeconds(delayFloat);
        ExitGames.Client.Photon.Hashtable setRoomPro = new ExitGames.Client.Photon.Hashtable() { { "countKick" + iamPlayer.index, (int)PhotonNetwork.room.CustomProperties["countKick" + iamPlayer.index] + 1 } };
        PhotonNetwork.room.SetCustomProperties(setRoomPro);
        yield return new WaitForSeconds(0.1f);
        myStopAllCoroutines();
        GameUiController.myInstant.showWaitOtherPlayer();
        PhotonNetwork.Disconnect();
    }

    /// <summary>
    /// Stops coroutines on this component and on each listed singleton manager. Every myInstant
    /// used here must be set, or the call fails partway.
    /// </summary>
    public void myStopAllCoroutines()
    {
        StopAllCoroutines();
        GameUiController.myInstant.StopAllCoroutines();
        MyPUN.myInstant.StopAllCoroutines();
        InGameTimeManager.myInstant.StopAllCoroutines();
        InGameAutoPlay.myInstant.StopAllCoroutines();
        DiceControlGauge.myInstant.StopAllCoroutines();
        InGameChestDraw.myInstant.StopAllCoroutines();
        InGameSupplyDrop.myInstant.StopAllCoroutines();
        InGameAI.myInstant.StopAllCoroutines();
        InGameActiveCard.myInstant.StopAllCoroutines();
        InGamePlayerList.myInstant.StopAllCoroutines();
        InGameResult.myInstant.StopAllCoroutines();
        InGameLocalizer.myInstant.StopAllCoroutines();
        InGameLuckyDraw.myInstant.StopAllCoroutines();
        InGameNameTag.myInstant.StopAllCoroutines();
        InGamePacking.myInstant.StopAllCoroutines();
        InGamePlayerInfo.myInstant.StopAllCoroutines();
        InGameSkillUI.myInstant.StopAllCoroutines();
    }

    /// <summary>
    /// Polls once per frame until thisGame.eventInt equals the argument. The test is exact
    /// equality, so if the counter has already moved past the value, the wait never ends.
    /// </summary>
    public IEnumerator WaitForEvent(int eventInt)
    {
        while (eventInt != thisGame.eventInt)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Offline this is always true. Online, inactive players are skipped, and any active slot whose
    /// PlayerStatus is "false" means not done. Any value other than "false" counts as ready.
    /// </summary>
    bool CheckAllReadyEndturn()
    {
        bool isDone = true;
        if (GlobalSettings.isOnline)
        {
            for (int a = 0; a < thisGame.maxPlayer; a++)
            {
                if (thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.ai || thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.reconnect || thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.disconnect || thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.leave)
                {
                    continue;
                }
                if (PhotonNetwork.room.CustomProperties["PlayerStatus" + a.ToString()].ToString() == "false")
                {
                    isDone = false;
                    break;
                }
            }
        }
        return isDone;
    }

    /// <summary>
    /// Works like CheckAllReadyEndturn but uses the PlayerFinishWait keys, and it has no offline
    /// shortcut. The keys must exist for every active slot.
    /// </summary>
    bool CheckAllFinishWait()
    {
        bool isDone = true;
        for (int a = 0; a < thisGame.maxPlayer; a++)
        {
            if (thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.ai || thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.reconnect || thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.disconnect || thisGame.playerList[a].playerStatus == PlayerClass.PlayerStatus.leave)
            {
                continue;
            }
            if (PhotonNetwork.room.CustomProperties["PlayerFinishWait" + a.ToString()].ToString() == "false")
            {
                isDone = false;
                break;
            }
        }
        return isDone;
    }
    /// <summary>
    /// Unlike the other checks, this one looks at every slot regardless of status. Any "true" in
    /// either key means the reset has not been seen yet.
    /// </summary>
    bool CheckMasterFinishWait()
    {
        bool isDone = true;

        for (int a = 0; a < thisGame.maxPlayer; a++)
        {
            if (PhotonNetwork.room.CustomProperties["PlayerStatus" + a.ToString()].ToString() == "true" || PhotonNetwork.room.CustomProperties["PlayerFinishWait" + a.ToString()].ToString() == "true")
            {
                isDone = false;
                break;
            }
        }
        return isDone;
    }
    void OnGUI()
    {
    }
    /// <summary>
    /// Sets this client's PlayerStatus key to "true". It does nothing when there is no room.
    /// </summary>
    void SendReadyForNextTurn()
    {
        if (PhotonNetwork.room != null)
        {
            ExitGames.Client.Photon.Hashtable setRoomPro = new ExitGames.Client.Photon.Hashtable() { { "PlayerStatus" + iamPlayer.index.ToString(), "true" } };
            PhotonNetwork.room.SetCustomProperties(setRoomPro);
        }
    }
    /// <summary>
    /// Sets this client's PlayerFinishWait key to "true". It does nothing when there is no room.
    /// </summary>
    void SendFinishWait()
    {
        if (PhotonNetwork.room != null)
        {
            ExitGames.Client.Photon.Hashtable setRoomPro = new ExitGames.Client.Photon.Hashtable() { { "PlayerFinishWait" + iamPlayer.index.ToString(), "true" } };
            PhotonNetwork.room.SetCustomProperties(setRoomPro);
        }
    }
    /// <summary>
    /// Online, it first increments the room counter "contReconnect". It then moves to the next turn
    /// cyclically. For example, with maxPlayer 4, turn 3 wraps to 0 and nowGameRound increases; any
    /// other turn adds 1. nowCoundTurn counts every change. After the tutorial hooks, it points the
    /// camera and turn arrow at the new player's first character. A negative moreTurn skips the
    /// turn.
    /// </summary>
    public void changeTurn()
    {
        if (GlobalSettings.isOnline)
        {
            if (PhotonNetwork.room != null)
            {
                ExitGames.Client.Photon.Hashtable setRoomPro = new ExitGames.Client.Photon.Hashtable() { { "contReconnect", (int)PhotonNetwork.room.CustomProperties["contReconnect"] + 1 } };
                PhotonNetwork.room.SetCustomProperties(setRoomPro);
            }
        }

        // The wrap test is against maxPlayer - 1, so slots are used in order 0 to maxPlayer - 1,
        // whatever their status.
        if (thisGame.nowPlayerTurn == thisGame.maxPlayer - 1)
        {
            thisGame.nowPlayerTurn = 0;
            thisGame.nowGameRound++;
        }
        else
        {
            thisGame.nowPlayerTurn++;
        }
        print("nowPlayerTurn = " + thisGame.nowPlayerTurn);
        thisGame.nowCoundTurn++;
        //check tutorial
        if (thisGame.mainMode == MainGameClass.MainMode.tutorial)
        {
            if (thisGame.nowEventGameInt == 20)
            {
                thisGame.nowEventGameInt = 30;
                showTutorial();
            }
            else if (thisGame.nowEventGameInt == 55)
            {
                thisGame.nowEventGameInt = 60;
                showTutorial();
            }
            else if (thisGame.nowEventGameInt == 120)
            {
                showTutorial();
            }
            else if (thisGame.nowEventGameInt == 140)
            {
                thisGame.nowEventGameInt = 150;
            }
            else if (thisGame.nowEventGameInt == 400)
            {
                showTutorial();
            }
        }
        #region realChangetutorial
        //meaning   do it every end turn
        thisGame.playerList[thisGame.nowPlayerTurn].doubleCount = 0;
        CharacterClass tempChara = thisGame.playerList[thisGame.nowPlayerTurn].characterList[0];
        GameObject tempCharaObj = tempChara.obj;
        MyCamcontrol.myInstant.followTran = tempCharaObj.transform;
        MyCamcontrol.myInstant.followSpeedFloat = 2;

        turnArrowObj[thisGame.nowPlayerTurn].SetActive(true);
        // The turn arrow is placed one unit above the character, and the second child of
        // underCharObj is switched on.
        turnArrowObj[thisGame.nowPlayerTurn].transform.position = new Vector3(tempCharaObj.transform.position.x, tempCharaObj.transform.position.y + 1, tempCharaObj.transform.position.z);
        thisGame.playerList[thisGame.nowPlayerTurn].characterList[0].underCharObj.transform.GetChild(1).gameObject.SetActive(true);
        CancelFollowChara(tempChara);

        InGamePlayerList.myInstant.ActivePlayer(thisGame.nowPlayerTurn);
        InGameNameTag.myInstant.SendToTop(thisGame.nowPlayerTurn);
        // A negative moreTurn marks skipped turns. Each skip raises it by one. Example: -2 skips
        // this turn and becomes -1, the next turn is skipped too and it becomes 0, and the turn
        // after that is played normally.
        if (thisGame.playerList[thisGame.nowPlayerTurn].moreTurn >= 0)
        {
            //count turn when start
            InGameLog.log.NewTurnLog();
            thisGame.playerList[thisGame.nowPlayerTurn].ready = false;

            // Only the client whose turn it is draws one card and gets the your-turn banner and
            // voice. Every client starts the roll-dice wait.
            if (thisGame.nowPlayerTurn == iamPlayer.index)
            {
                InGameActiveCard.myInstant.DrawCard(1);
                GameUiController.myInstant.showYourTurn();
                SoundController.myInstant.playVoice("myTurn");
            }
            
            StartCoroutine(startEventWaitForRolldice());
        }
        else
        {
            if (thisGame.nowPlayerTurn == iamPlayer.index)
            {
                GameUiController.myInstant.showYourTurn();
                SoundController.myInstant.playVoice("myTurn");
            }
            thisGame.playerList[thisGame.nowPlayerTurn].moreTurn++;
            StartCoroutine(skipTurn());
        }
        #endregion
    }
    /// <summary>
    /// Shows the field counts and starts the play timer. After 0.1 seconds, the current player's
    /// client opens the dice gauge, passing the first character's onJail flag, and allows actions.
    /// Every client then raises eventInt and sets the stage to waitForRolldice. That raised
    /// eventInt is the value a WaitForEvent caller can match.
    /// </summary>
    IEnumerator startEventWaitForRolldice()
    {
        Debug.Log("start time roll dice = " + thisGame.eventInt);

        showCountField();
        InGameTimeManager.myInstant.startCountTimePlay();

        yield return new WaitForSeconds(0.1f);

        if (thisGame.nowPlayerTurn == iamPlayer.index)
        {
            DiceControlGauge.myInstant.startShowRollDice(iamPlayer.characterList[0].onJail);
            GameUiController.myInstant.canActionBool = true;
        }
        thisGame.eventInt++;
        thisGame.gameStage = MainGameClass.GameStage.waitForRolldice;
    }

    #endregion
}
