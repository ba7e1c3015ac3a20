/*
 * Builds the match roster on the master client and hands it to every client. masterSetUpPlayer
 * turns each connected Photon player's custom properties into a PlayerClass with a hero, dice,
 * optional pet, items and cards. It then fills the remaining seats up to maxPlayer with AI
 * players, walks every created character to attach skills and a gender, and grants an item-set
 * skill; each stat source is added into its owner's sum fields as it is created.
 * IEMasterSendThisGameToAllPlayer packs the finished thisGame and sends it, and
 * allGetThisGameFromMaster and allGetReconnect unpack it on each client, find the local player as
 * iamPlayer and run map, card and player-list setup before turns begin. These methods share
 * thisGame, iamPlayer and iamNewBool, and clearing iamNewBool keeps the reconnect setup from
 * running after a client has already initialised.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System;
using ExitGames.Client.Photon;
using Facebook.Unity;
using Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public partial class GameMainScrip : Photon.MonoBehaviour
{

    /// <summary>
    /// Runs on the master and appends to thisGame.playerList and thisGame.allCharInGameList. Each
    /// player's index matches its position in playerList only when that list starts empty. Humans
    /// take indexes 0 to nowPlayer-1 and AI players nowPlayer to maxPlayer-1, and nowPlayer must
    /// not exceed the length of PhotonNetwork.playerList.
    /// </summary>
    void masterSetUpPlayer()
    {
        print("SETUP: Player");
        //Online and Offline
        if (thisGame.mainMode == MainGameClass.MainMode.normal)
        {
            // Seat i is read from the i-th Photon player. Every property read in this loop is
            // expected to be present, because ToString and int.Parse are applied to it directly.
            for (int i = 0; i < thisGame.nowPlayer; i++)
            {
                PlayerClass tempPlayer = new PlayerClass();
                PhotonPlayer tempPhotonPlayer = PhotonNetwork.playerList[i];
                tempPlayer.playerID = tempPhotonPlayer.CustomProperties["UserID"].ToString();
                tempPlayer.name = tempPhotonPlayer.NickName;
                tempPlayer.lv = int.Parse(tempPhotonPlayer.CustomProperties["PlayerLv"].ToString());
                tempPlayer.goldStart = int.Parse(tempPhotonPlayer.CustomProperties["Gold"].ToString());
                tempPlayer.gemStart = int.Parse(tempPhotonPlayer.CustomProperties["Gem"].ToString());
                tempPlayer.index = i;

                // Compares the local client's UserID with this seat's, so iamPlayer becomes the
                // same object that is added to playerList; on the master this picks out the
                // master's own seat.
                if(PhotonNetwork.player.CustomProperties["UserID"].ToString().Equals(tempPlayer.playerID))
                {
                    iamPlayer = tempPlayer;
                }

                thisGame.playerList.Add(tempPlayer);

                CharacterClass tempChar = new CharacterClass();
                tempChar.playerOwner = tempPlayer;
                tempChar.type = CharacterClass.CharType.character;
                // Hero IDs carry a four-letter prefix before four digits, so
                // "Hero0003".Substring(4, 4) gives "0003", which parses to 3. This is the same
                // form the AI branch rebuilds with "Hero" + D4. The full string, not the parsed
                // number, is passed to GetHeroWithStatus.
                tempChar.id = int.Parse(tempPhotonPlayer.CustomProperties["HeroID"].ToString().Substring(4, 4));
                // Post-increment hands out the counter's current value and then advances it, so
                // heroes and pets get consecutive inGameid values in creation order, for example 5
                // for this hero and 6 for its pet.
                tempChar.inGameid = thisGame.nowCoundChar++;
                tempChar.lv = int.Parse(tempPhotonPlayer.CustomProperties["HeroLevel"].ToString());
                tempChar.onField = 0;
                // Fetches the stat block for this hero at its level. Its five stats are copied
                // onto the character and also added into the player's running sums.
                DataObject tempData = Data.Instance.GetHeroWithStatus(tempPhotonPlayer.CustomProperties["HeroID"].ToString(), tempChar.lv);
                tempChar.statsGold = tempData.statGold;
                tempChar.statsExp = tempData.statExp;
                tempChar.statsScore = tempData.statScore;
                tempChar.statsDiceControl = tempData.statControl;
                tempChar.statsLuck = tempData.statLuck;
                tempChar.rank = tempData.rank;

                tempPlayer.characterList.Add(tempChar);
                thisGame.allCharInGameList.Add(tempChar);
                // The sums keep growing through dice, pet and items. With a hero statGold of 4,
                // dice 2, pet 1 and one item 3, sumGold rises by 10 in total.
                tempPlayer.sumGold += tempData.statGold;
                tempPlayer.sumExp += tempData.statExp;
                tempPlayer.sumScore += tempData.statScore;
                tempPlayer.sumControl += tempData.statControl;
                tempPlayer.sumLuck += tempData.statLuck;

                // The dice is an object already held by PlayerClass; only its fields are set here.
                // Its ID uses the same four-letter prefix as the hero ID.
                tempPlayer.dice.id = int.Parse(tempPhotonPlayer.CustomProperties["DiceID"].ToString().Substring(4, 4));
                tempPlayer.dice.lv = int.Parse(tempPhotonPlayer.CustomProperties["DiceLevel"].ToString());
                DataObject tempDiceData = Data.Instance.GetDiceWithStatus(tempPhotonPlayer.CustomProperties["DiceID"].ToString(), tempPlayer.dice.lv);
                tempPlayer.dice.statsGold = tempDiceData.statGold;
                tempPlayer.dice.statsExp = tempDiceData.statExp;
                tempPlayer.dice.statsScore = tempDiceData.statScore;
                tempPlayer.dice.statsDiceControl = tempDiceData.statControl;
                tempPlayer.dice.statsLuck = tempDiceData.statLuck;
                tempPlayer.dice.rank = tempDiceData.rank;
                tempPlayer.sumGold += tempDiceData.statGold;
                tempPlayer.sumExp += tempDiceData.statExp;
                tempPlayer.sumScore += tempDiceData.statScore;
                tempPlayer.sumControl += tempDiceData.statControl;
                tempPlayer.sumLuck += tempDiceData.statLuck;

                // An empty PetID string means the player has no pet, but the property itself must
                // still exist.
                if (tempPhotonPlayer.CustomProperties["PetID"].ToString() != string.Empty)
                {
                    CharacterClass tempPet = new CharacterClass();
                    // The pet is appended after the hero, so it sits at characterList index 1. Its
                    // fields are filled in after it has been added to both lists.
                    tempPlayer.characterList.Add(tempPet);
                    thisGame.allCharInGameList.Add(tempPet);
                    tempPet.type = CharacterClass.CharType.pet;
                    tempPet.playerOwner = tempPlayer;
                    // Pet IDs have a three-letter prefix, hence Substring(3, 4). "Pet0008" parses
                    // to 8, and the lookup below rebuilds "Pet0008" from that number with D4
                    // padding.
                    tempPet.id = int.Parse(tempPhotonPlayer.CustomProperties["PetID"].ToString().Substring(3, 4));
                    tempPet.inGameid = thisGame.nowCoundChar++;
                    tempPet.lv = int.Parse(tempPhotonPlayer.CustomProperties["PetLevel"].ToString());
                    tempPet.walkSpeed = 0.3f;
                    DataObject tempPetData = Data.Instance.GetPetWithStatus("Pet" + tempPet.id.ToString("D4"), tempPet.lv);
                    tempPet.statsGold = tempPetData.statGold;
                    tempPet.statsExp = tempPetData.statExp;
                    tempPet.statsScore = tempPetData.statScore;
                    tempPet.statsDiceControl = tempPetData.statControl;
                    tempPet.statsLuck = tempPetData.statLuck;
                    tempPet.rank = tempPetData.rank;
                    tempPlayer.sumGold += tempPetData.statGold;
                    tempPlayer.sumExp += tempPetData.statExp;
                    tempPlayer.sumScore += tempPetData.statScore;
                    tempPlayer.sumControl += tempPetData.statControl;
                    tempPlayer.sumLuck += tempPetData.statLuck;

                    // Links pet and hero in both directions. The skill pass later uses
                    // followingChar to give each pet's skill to the hero it follows.
                    tempPet.followingChar = tempPlayer.characterList[0];
                    tempPlayer.characterList[0].followersCharList.Add(tempPet);
                }


                //Item
                SumItemStat(tempPhotonPlayer, tempPlayer);




                //Card
                for (int j = 1; j <= 2; j++)
                {
                    // Reads two card slots, keyed "CardID_1" and "CardID_2". An empty slot is
                    // skipped, so cardList ends with zero to two cards, each starting useable on
                    // the bench.
                    ActiveCardClass tmpCard = new ActiveCardClass();
                    if (tempPhotonPlayer.CustomProperties["CardID_" + j].ToString() != string.Empty)
                    {
                        // Uses the same four-character prefix parsing as the hero ID. cardDesc and
                        // cardName both receive the full ID string.
                        tmpCard.cardIDInt = int.Parse(tempPhotonPlayer.CustomProperties["CardID_" + j].ToString().Substring(4, 4));
                        tmpCard.cardUniqueSlot = tempPhotonPlayer.CustomProperties["CardID_" + j + "_UniqueSlot"].ToString();
                        tmpCard.cardDesc = tempPhotonPlayer.CustomProperties["CardID_" + j].ToString();
                        tmpCard.cardName = tempPhotonPlayer.CustomProperties["CardID_" + j].ToString();
                        tmpCard.status = ActiveCardClass.CardStatus.useable;
                        tmpCard.location = ActiveCardClass.CardLocation.bench;
                        tempPlayer.cardList.Add(tmpCard);
                    }
                }

            }
        }
        else if (thisGame.mainMode == MainGameClass.MainMode.tutorial)
        {
            //Prepare Player
            for (int i = 0; i < thisGame.nowPlayer; i++)
            {
                // The tutorial uses the same identity fields as normal mode, but gemGetInGame is
                // preset to 1.
                PlayerClass tempPlayer = new PlayerClass();
                PhotonPlayer tempPhotonPlayer = PhotonNetwork.playerList[i];
                tempPlayer.playerID = tempPhotonPlayer.CustomProperties["UserID"].ToString();
                tempPlayer.name = tempPhotonPlayer.NickName;
                tempPlayer.lv = int.Parse(tempPhotonPlayer.CustomProperties["PlayerLv"].ToString());
                tempPlayer.goldStart = int.Parse(tempPhotonPlayer.CustomProperties["Gold"].ToString());
                tempPlayer.gemStart = int.Parse(tempPhotonPlayer.CustomProperties["Gem"].ToString());
                tempPlayer.gemGetInGame = 1;
                tempPlayer.index = i;

                if (PhotonNetwork.player.CustomProperties["UserID"].ToString().Equals(tempPlayer.playerID))
                {
                    iamPlayer = tempPlayer;
                }

                thisGame.playerList.Add(tempPlayer);
                //Card
                for (int j = 1; j <= 1; j++)
                {
                    // The tutorial gets exactly one card with fixed ID 9. Only slot 1's
                    // unique-slot property is read from Photon.
                    ActiveCardClass tmpCard = new ActiveCardClass();
                    if (j == 1)
                    {
                        tmpCard.cardIDInt = 9;
                        tmpCard.cardUniqueSlot = tempPhotonPlayer.CustomProperties["CardID_" + j + "_UniqueSlot"].ToString();
                        tmpCard.cardDesc = "Card0009";
                        tmpCard.cardName = "Card0009";
                        tmpCard.status = ActiveCardClass.CardStatus.useable;
                        tmpCard.location = ActiveCardClass.CardLocation.bench;
                        tempPlayer.cardList.Add(tmpCard);
                    }
                }

                // The hero is added to both lists first and then filled in through
                // characterList[0].
                CharacterClass tmpChar = new CharacterClass();
                tempPlayer.characterList.Add(tmpChar);
                thisGame.allCharInGameList.Add(tmpChar);
                tempPlayer.characterList[0].playerOwner = tempPlayer;
                tempPlayer.characterList[0].type = CharacterClass.CharType.character;
                tempPlayer.characterList[0].id = int.Parse(tempPhotonPlayer.CustomProperties["HeroID"].ToString().Substring(4, 4));
                tempPlayer.characterList[0].inGameid = thisGame.nowCoundChar++;
                // The level is fixed at 11 whatever the HeroLevel property holds. That level
                // drives both the stat lookup below and the skill levels set in the skill pass.
                tempPlayer.characterList[0].lv = 11;
                tempPlayer.characterList[0].onField = 0;

                DataObject tempData = Data.Instance.GetHeroWithStatus(tempPhotonPlayer.CustomProperties["HeroID"].ToString(), tempPlayer.characterList[0].lv);
                // Only rank is copied onto the character here; the five stats go only into the
                // player's sums. The dice below is treated the same way.
                tempPlayer.characterList[0].rank = tempData.rank;

                tempPlayer.sumGold += tempData.statGold;
                tempPlayer.sumExp += tempData.statExp;
                tempPlayer.sumScore += tempData.statScore;
                tempPlayer.sumControl += tempData.statControl;
                tempPlayer.sumLuck += tempData.statLuck;

                tempPlayer.dice.id = int.Parse(tempPhotonPlayer.CustomProperties["DiceID"].ToString().Substring(4, 4));
                tempPlayer.dice.lv = int.Parse(tempPhotonPlayer.CustomProperties["DiceLevel"].ToString());
                DataObject tempDiceData = Data.Instance.GetDiceWithStatus(tempPhotonPlayer.CustomProperties["DiceID"].ToString(), tempPlayer.dice.lv);

                tempPlayer.dice.rank = tempDiceData.rank;
                tempPlayer.sumGold += tempDiceData.statGold;
                tempPlayer.sumExp += tempDiceData.statExp;
                tempPlayer.sumScore += tempDiceData.statScore;
                tempPlayer.sumControl += tempDiceData.statControl;
                tempPlayer.sumLuck += tempDiceData.statLuck;
            }
        }


        //Prepare AI
        List<int> listAIFullIndex = new List<int>();
        // Picks AI profiles at random without replacement, one per empty seat.
        List<int> listAIRandomIndex = new List<int>();
        // The pool holds every AI number from 0 to getMaxAI()-1.
        for (int i = 0; i < InGameAI.myInstant.getMaxAI(); i++)
        {
            listAIFullIndex.Add(i);
        }
        // Random.Range(int, int) excludes its upper bound, so the drawn index is valid while the
        // pool is non-empty, and removing each drawn entry makes every pick distinct. For example,
        // with a pool of 0–4, maxPlayer 4 and nowPlayer 1, three draws might give 3, then 0, then
        // 4. getMaxAI() must be at least maxPlayer - nowPlayer, or the pool runs out.
        for (int i = 0; i < thisGame.maxPlayer - thisGame.nowPlayer; i++)
        {
            int randomIndexAI = UnityEngine.Random.Range(0, listAIFullIndex.Count);
            listAIRandomIndex.Add(listAIFullIndex[randomIndexAI]);
            listAIFullIndex.RemoveAt(randomIndexAI);
        }
        listAIFullIndex.Clear();
        //Setup name
        for (int i = thisGame.nowPlayer; i < thisGame.maxPlayer; i++)
        {
            // The mode is checked again for each AI seat.
            if (thisGame.mainMode == MainGameClass.MainMode.normal)
            {
                PlayerClass tempPlayerAI = new PlayerClass();
                // i - nowPlayer maps a seat to its draw: with nowPlayer 2, seat 2 uses
                // listAIRandomIndex[0] and seat 3 uses [1].
                AIClass tempAI = InGameAI.myInstant.getAINumber(listAIRandomIndex[i - thisGame.nowPlayer]);
                // The ID is built from the seat index, for example "AI3", so each AI seat gets a
                // different playerID.
                tempPlayerAI.playerID = "AI" + i;
                tempPlayerAI.name = tempAI.name;
                tempPlayerAI.lv = tempAI.playLv;
                tempPlayerAI.index = i;
                // AI players are marked ready at once and flagged as ai a few steps below.
                tempPlayerAI.ready = true;

                CharacterClass tmpChar = new CharacterClass();
                tempPlayerAI.characterList.Add(tmpChar);
                thisGame.allCharInGameList.Add(tmpChar);
                tempPlayerAI.characterList[0].playerOwner = tempPlayerAI;
                tempPlayerAI.characterList[0].id = tempAI.charId;
                tempPlayerAI.characterList[0].inGameid = thisGame.nowCoundChar++;
                tempPlayerAI.characterList[0].lv = tempAI.charLv;
                tempPlayerAI.playerStatus = global::PlayerClass.PlayerStatus.ai;

                // AI profiles store a bare number, so the lookup key is rebuilt: a charId of 7
                // becomes "Hero0007".
                DataObject tempData = Data.Instance.GetHeroWithStatus("Hero" + tmpChar.id.ToString("D4"), tempPlayerAI.characterList[0].lv);
                tempPlayerAI.characterList[0].statsGold = tempData.statGold;
                tempPlayerAI.characterList[0].statsExp = tempData.statExp;
                tempPlayerAI.characterList[0].statsScore = tempData.statScore;
                tempPlayerAI.characterList[0].statsDiceControl = tempData.statControl;
                tempPlayerAI.characterList[0].statsLuck = tempData.statLuck;
                tempPlayerAI.characterList[0].rank = tempData.rank;
                tempPlayerAI.sumGold += tempData.statGold;
                tempPlayerAI.sumExp += tempData.statExp;
                tempPlayerAI.sumScore += tempData.statScore;
                tempPlayerAI.sumControl += tempData.statControl;
                tempPlayerAI.sumLuck += tempData.statLuck;

                // A petId of -1 means the AI has no pet. AI pets always use level 1.
                if (tempAI.petId != -1)
                {
                    CharacterClass tempPet = new CharacterClass();
                    tempPlayerAI.characterList.Add(tempPet);
                    thisGame.allCharInGameList.Add(tempPet);
                    tempPet.type = CharacterClass.CharType.pet;
                    tempPet.playerOwner = tempPlayerAI;
                    tempPet.id = tempAI.petId;
                    tempPet.inGameid = thisGame.nowCoundChar++;
                    tempPet.lv = 1;
                    tempPet.walkSpeed = 0.3f;
                    DataObject tempPetData = Data.Instance.GetPetWithStatus("Pet" + tempPet.id.ToString("D4"), tempPet.lv);
                    tempPet.statsGold = tempPetData.statGold;
                    tempPet.statsExp = tempPetData.statExp;
                    tempPet.statsScore = tempPetData.statScore;
                    tempPet.statsDiceControl = tempPetData.statControl;
                    tempPet.statsLuck = tempPetData.statLuck;
                    tempPet.rank = tempPetData.rank;
                    tempPlayerAI.sumGold += tempPetData.statGold;
                    tempPlayerAI.sumExp += tempPetData.statExp;
                    tempPlayerAI.sumScore += tempPetData.statScore;
                    tempPlayerAI.sumControl += tempPetData.statControl;
                    tempPlayerAI.sumLuck += tempPetData.statLuck;

                    tempPet.followingChar = tempPlayerAI.characterList[0];
                    tempPlayerAI.characterList[0].followersCharList.Add(tempPet);
                }

                //Dice
                tempPlayerAI.dice.id = tempAI.diceId;
                tempPlayerAI.dice.lv = tempAI.diceLv;
                // The dice key is rebuilt the same way, with "Dice" + D4.
                DataObject tempDiceData = Data.Instance.GetDiceWithStatus("Dice" + tempPlayerAI.dice.id.ToString("D4"), tempPlayerAI.dice.lv);
                tempPlayerAI.dice.statsGold = tempDiceData.statGold;
                tempPlayerAI.dice.statsExp = tempDiceData.statExp;
                tempPlayerAI.dice.statsScore = tempDiceData.statScore;
                tempPlayerAI.dice.statsDiceControl = tempDiceData.statControl;
                tempPlayerAI.dice.statsLuck = tempDiceData.statLuck;
                tempPlayerAI.dice.rank = tempDiceData.rank;
                tempPlayerAI.sumGold += tempDiceData.statGold;
                tempPlayerAI.sumExp += tempDiceData.statExp;
                tempPlayerAI.sumScore += tempDiceData.statScore;
                tempPlayerAI.sumControl += tempDiceData.statControl;
                tempPlayerAI.sumLuck += tempDiceData.statLuck;

                // The AI player is added only after all its parts are built, continuing the
                // indexes after the humans.
                thisGame.playerList.Add(tempPlayerAI);
            }
            else if (thisGame.mainMode == MainGameClass.MainMode.tutorial)
            {
                PlayerClass tempPlayerAI = new PlayerClass();
                // The tutorial opponent depends on the first human's hero. Hero 0 faces "Asness"
                // with hero 1, and hero 1 faces "Egil" with hero 0.
                if(thisGame.playerList[0].characterList[0].id == 0)
                {
                    tempPlayerAI.playerID = "AI" + i;
                    tempPlayerAI.name = "Asness";
                    tempPlayerAI.index = i;
                    tempPlayerAI.ready = true;

                    CharacterClass tmpChar = new CharacterClass();
                    tempPlayerAI.characterList.Add(tmpChar);
                    thisGame.allCharInGameList.Add(tmpChar);
                    tempPlayerAI.characterList[0].playerOwner = tempPlayerAI;
                    tempPlayerAI.characterList[0].id = 1;
                    tempPlayerAI.characterList[0].lv = 1;
                    tempPlayerAI.characterList[0].inGameid = thisGame.nowCoundChar++;
                    // Fixed lookups at level 1; only the player's sums are updated, not the
                    // character's stat fields.
                    DataObject tempData = Data.Instance.GetHeroWithStatus("Hero0001", 1);
                    tempPlayerAI.sumGold += tempData.statGold;
                    tempPlayerAI.sumExp += tempData.statExp;
                    tempPlayerAI.sumScore += tempData.statScore;
                    tempPlayerAI.sumControl += tempData.statControl;
                    tempPlayerAI.sumLuck += tempData.statLuck;

                    tempPlayerAI.playerStatus = global::PlayerClass.PlayerStatus.ai;

                    thisGame.playerList.Add(tempPlayerAI);
                }
                else if(thisGame.playerList[0].characterList[0].id == 1)
                {
                    tempPlayerAI.playerID = "AI" + i;
                    tempPlayerAI.name = "Egil";
                    tempPlayerAI.index = i;
                    tempPlayerAI.ready = true;

                    // Egil gets two cards that have a status and location but no ID, so cardIDInt
                    // keeps whatever value a new ActiveCardClass holds.
                    for (int j = 1; j <= 2; j++)
                    {
                        ActiveCardClass tmpCard = new ActiveCardClass();

                        tmpCard.status = ActiveCardClass.CardStatus.useable;
                        tmpCard.location = ActiveCardClass.CardLocation.bench;
                        tempPlayerAI.cardList.Add(tmpCard);
                    }

                    CharacterClass tmpChar = new CharacterClass();
                    tempPlayerAI.characterList.Add(tmpChar);
                    thisGame.allCharInGameList.Add(tmpChar);
                    tempPlayerAI.characterList[0].playerOwner = tempPlayerAI;
                    tempPlayerAI.characterList[0].id = 0;
                    tempPlayerAI.characterList[0].lv = 1;
                    tempPlayerAI.characterList[0].inGameid = thisGame.nowCoundChar++;
                    tempPlayerAI.playerStatus = global::PlayerClass.PlayerStatus.ai;

                    DataObject tempData = Data.Instance.GetHeroWithStatus("Hero0000", 1);
                    tempPlayerAI.sumGold += tempData.statGold;
                    tempPlayerAI.sumExp += tempData.statExp;
                    tempPlayerAI.sumScore += tempData.statScore;
                    tempPlayerAI.sumControl += tempData.statControl;
                    tempPlayerAI.sumLuck += tempData.statLuck;


                    thisGame.playerList.Add(tempPlayerAI);
                }


                // After either branch, the tutorial AI always receives pet ID 8 at level 1. It is
                // attached to characterList[0] exactly as in the normal-mode pet setup.
                CharacterClass tempPet = new CharacterClass();
                tempPlayerAI.characterList.Add(tempPet);
                thisGame.allCharInGameList.Add(tempPet);
                tempPet.type = CharacterClass.CharType.pet;
                tempPet.playerOwner = tempPlayerAI;
                tempPet.id = 8;
                tempPet.inGameid = thisGame.nowCoundChar++;
                tempPet.lv = 1;
                tempPet.walkSpeed = 0.3f;
                DataObject tempPetData = Data.Instance.GetPetWithStatus("Pet" + tempPet.id.ToString("D4"), tempPet.lv);
                tempPlayerAI.sumGold += tempPetData.statGold;
                tempPlayerAI.sumExp += tempPetData.statExp;
                tempPlayerAI.sumScore += tempPetData.statScore;
                tempPlayerAI.sumControl += tempPetData.statControl;
                tempPlayerAI.sumLuck += tempPetData.statLuck;

                tempPet.followingChar = tempPlayerAI.characterList[0];
                tempPlayerAI.characterList[0].followersCharList.Add(tempPet);


            }
        }

        // The skill pass covers every character, human and AI, so it must run after both setup
        // loops. Heroes get skills and a gender chosen by id; pets give their skill to the hero
        // they follow.
        for (int i = 0; i < thisGame.allCharInGameList.Count; i++)
        {
            CharacterClass tmpChar = thisGame.allCharInGameList[i];
            int tempId = tmpChar.id;
            if (tmpChar.type == CharacterClass.CharType.character)
            {
                if (tempId == 0)
                {
                    // Each skill is fetched by ID and passed through ModifySkillLevel with the
                    // character's level, and the returned skill is the one stored. A tutorial hero
                    // at level 11 therefore gets its skill at level 11.
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(302);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tmpChar.gender = CharacterClass.Gender.man;
                }
                else if (tempId == 1)
                {
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(303);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    // Debug output of the skill's name, the level used and the resulting chance.
                    print(tempSkill.name + ": level = tempChar.lv:" + tmpChar.lv + ": chance = " + tempSkill.chance);
                    tmpChar.skillList.Add(tempSkill);
                    tmpChar.gender = CharacterClass.Gender.girl;
                }
                else if (tempId == 2)
                {
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(305);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tempSkill = SkillData.Instance.getSkillOfflineBySkillID(306);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tempSkill = SkillData.Instance.getSkillOfflineBySkillID(307);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tmpChar.gender = CharacterClass.Gender.girl;
                }
                else if (tempId == 3 || tempId == 12)
                {
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(308);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tempSkill = SkillData.Instance.getSkillOfflineBySkillID(309);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tmpChar.gender = CharacterClass.Gender.girl;
                }
                else if (tempId == 4)
                {
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(310);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tmpChar.gender = CharacterClass.Gender.man;
                }
                else if (tempId == 5)
                {
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(312);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tempSkill = SkillData.Instance.getSkillOfflineBySkillID(313);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tmpChar.gender = CharacterClass.Gender.man;
                }
                else if (tempId == 6)
                {
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(314);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tempSkill = SkillData.Instance.getSkillOfflineBySkillID(315);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tmpChar.gender = CharacterClass.Gender.man;
                }
                else if (tempId == 7)
                {
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(318);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tempSkill = SkillData.Instance.getSkillOfflineBySkillID(319);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tempSkill = SkillData.Instance.getSkillOfflineBySkillID(320);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tmpChar.gender = CharacterClass.Gender.girl;
                }
                else if (tempId == 8)
                {
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(321);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tempSkill = SkillData.Instance.getSkillOfflineBySkillID(322);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tmpChar.gender = CharacterClass.Gender.man;
                }
                else if (tempId == 9 || tempId == 13)
                {
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(323);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tmpChar.gender = CharacterClass.Gender.man;
                }
                else if (tempId == 10)
                {
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(325);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tempSkill = SkillData.Instance.getSkillOfflineBySkillID(326);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tmpChar.gender = CharacterClass.Gender.girl;
                }
                else if (tempId == 11)
                {
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(328);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tempSkill = SkillData.Instance.getSkillOfflineBySkillID(329);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tempSkill = SkillData.Instance.getSkillOfflineBySkillID(330);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tempSkill = SkillData.Instance.getSkillOfflineBySkillID(331);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tmpChar.gender = CharacterClass.Gender.girl;
                }
                else if (tempId == 14)
                {
                    // Hero 14 gets four skills but no gender assignment. Hero ids matched by none
                    // of these branches get no hero skills, and their gender is left untouched.
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(332);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tempSkill = SkillData.Instance.getSkillOfflineBySkillID(333);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tempSkill = SkillData.Instance.getSkillOfflineBySkillID(334);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                    tempSkill = SkillData.Instance.getSkillOfflineBySkillID(335);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.skillList.Add(tempSkill);
                }

                //Skill from cards
                for (int j = 0; j < tmpChar.playerOwner.cardList.Count; j++)
                {
                    // Only the owner's cards outside the discard pile count, and at setup every
                    // card is on the bench. Cards 14 and 16 add skills 214 and 216 (card ID + 200)
                    // without level adjustment, and a player holding both gets both.
                    ActiveCardClass tempCard = tmpChar.playerOwner.cardList[j];
                    if (tempCard.location != ActiveCardClass.CardLocation.discard)
                    {
                        if (tempCard.cardIDInt == 14 || tempCard.cardIDInt == 16)
                        {
                            SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(tempCard.cardIDInt + 200);
                            tmpChar.skillList.Add(tempSkill);
                        }
                    }
                    
                }
                //End Skill cards
            }
            else if (tmpChar.type == CharacterClass.CharType.pet)
            {
                // Pets 2 and 7 share one skill. It is scaled by the pet's own level but added to
                // the followed hero's skillList.
                if (tempId == 2 || tempId == 7)
                {
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(402);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.followingChar.skillList.Add(tempSkill);
                }
                else if (tempId == 9)
                {
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(409);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.followingChar.skillList.Add(tempSkill);
                }
                else if (tempId == 11)
                {
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(411);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, tmpChar.lv);
                    tmpChar.followingChar.skillList.Add(tempSkill);
                }                
            }
        }

        // Item-set bonus, checked for every player. Only humans in normal mode get items from
        // SumItemStat, so other players leave all three flags false.
        foreach (PlayerClass tmpPlayer in thisGame.playerList)
        {
            // One flag for each item ID needed for the bonus; holding the same item twice still
            // sets only one flag.
            bool hasPlus = false, hasAnd = false, hasAny = false;
            for (int i = 0; i < tmpPlayer.itemList.Count; i++)
            {
                int tempId = tmpPlayer.itemList[i].id;
                if (tempId == 27) hasPlus = true;
                else if (tempId == 28) hasAnd = true;
                else if (tempId == 29) hasAny = true;
            }
            // The bonus needs all three item IDs 27, 28 and 29 at once.
            if (hasPlus && hasAnd && hasAny)
            {
                // Hero 3 already gets skill 309 from the per-hero block, so it is skipped here.
                // Other heroes receive 309 fixed at level 1.
                if (tmpPlayer.characterList[0].id != 3)
                {
                    SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(309);
                    tempSkill = SkillData.Instance.ModifySkillLevel(tempSkill, 1);
                    tmpPlayer.characterList[0].skillList.Add(tempSkill);
                }
            }
        }

    }
    /// <summary>
    /// Reads up to three item slots, keyed "ItemID_1" to "ItemID_3", each with a level under
    /// "Item_n_Level". A missing key or an empty string skips the slot, but a present ID requires
    /// its level key.
    /// </summary>
    void SumItemStat(PhotonPlayer photonPlayer, PlayerClass player)
    {
        for (int i = 0; i < 3; i++)
        {
            if (photonPlayer.CustomProperties["ItemID_" + (i + 1).ToString()] != null)
            {
                if (photonPlayer.CustomProperties["ItemID_" + (i + 1).ToString()].ToString() != string.Empty)
                {
                    ItemClass tempItem = new ItemClass();

                    // "Item0005" parses to 5, and the lookup key is rebuilt as "Item0005" from
                    // that number.
                    tempItem.id = int.Parse(photonPlayer.CustomProperties["ItemID_" + (i + 1).ToString()].ToString().Substring(4, 4));
                    tempItem.lv = int.Parse(photonPlayer.CustomProperties["Item_" + (i + 1).ToString() + "_Level"].ToString());
                    DataObject tempData = Data.Instance.GetItemWithStatus("Item" + tempItem.id.ToString("D4"), tempItem.lv);
                    tempItem.statsGold = tempData.statGold;
                    tempItem.statsExp = tempData.statExp;
                    tempItem.statsScore = tempData.statScore;
                    tempItem.statsDiceControl = tempData.statControl;
                    tempItem.statsLuck = tempData.statLuck;
                    tempItem.rank = tempData.rank;
                    // Adds the stats just copied onto the item into the player's sums, then
                    // records the item for the set-bonus check.
                    player.sumGold += tempItem.statsGold;
                    player.sumExp += tempItem.statsExp;
                    player.sumScore += tempItem.statsScore;
                    player.sumControl += tempItem.statsDiceControl;
                    player.sumLuck += tempItem.statsLuck;
                    player.itemList.Add(tempItem);
                }
            }
        }
    }




    /// <summary>
    /// Waits delayTime seconds before packing, so any changes made to thisGame during the wait are
    /// included in what is sent.
    /// </summary>
    IEnumerator IEMasterSendThisGameToAllPlayer(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        Debug.Log("master send thisgame ");
        string packString = InGamePacking.myInstant.packingThisGame(thisGame);
        MyPUN.myInstant.masterSendThisGameToAllPlayer(packString);
    }

    public IEnumerator allGetThisGameFromMaster(string packString)
    {
        // Replaces thisGame with the unpacked copy. Any reference still held to the previous
        // object no longer points into the current game.
        thisGame = InGamePacking.myInstant.unpackingThisGame(packString);

        // Waits one second before looking for the local player.
        yield return new WaitForSeconds(1f);
        int indexFound = 0;
        //Offline or Online
        if (GlobalSettings.isOnline)
        {
            // FindIndex returns -1 when no player has this client's UserID. Offline play always
            // uses seat 0.
            indexFound = thisGame.playerList.FindIndex(d => d.playerID.Equals(PhotonNetwork.player.CustomProperties["UserID"].ToString()));
        }
        else
        {
            indexFound = 0;
        }

        if (indexFound >= 0)
        {
            iamPlayer = thisGame.playerList[indexFound];
            
            GameUiController.myInstant.addGoldPlayer(iamPlayer, 0);
            GameUiController.myInstant.addGemPlayer(iamPlayer, 0);
        }
        else
        {
            // When the local player is not in the received game, the client shows a message and
            // stops, skipping all later setup.
            GameUiController.myInstant.showMessageAndEndGameNotComeBack("The game has already started\nPlease try again");
            yield break;
        }
        // Order of setup: map, active cards, then the player list, which is awaited. Next
        // iamNewBool is cleared, WaitForChangeTurn is awaited, and only then is the room property
        // set.
        setUpMap();
        InGameActiveCard.myInstant.SetupActiveCard();
        yield return StartCoroutine(InGamePlayerList.myInstant.InitialList());
        // Clearing iamNewBool makes a later allGetReconnect call do nothing on this client.
        iamNewBool = false;
        yield return StartCoroutine(WaitForChangeTurn());


        // Tells the room, through a room custom property, that initialisation has finished.
        Hashtable setChangeTurn = new Hashtable() { { "FinishInitThisGame", true } };
        PhotonNetwork.room.SetCustomProperties(setChangeTurn);

        // Only the master client starts the game, and only while the phase is still beforeGame.
        if (thisGame.gamePhase == MainGameClass.GamePhase.beforeGame && PhotonNetwork.player.IsMasterClient)
        {
            if (thisGame.mainMode == MainGameClass.MainMode.tutorial)
            {
                StartCoroutine(GameUiController.myInstant.IECanvasGroupFade(GameUiController.myInstant.waitingOtherPlayersPanelObj, false, 0.25f, true));
                myInstant.thisGame.gamePhase = MainGameClass.GamePhase.selectWhoFirst;
                // Resets index to -1 and ready to false for maxPlayer entries, so playerList must
                // hold maxPlayer players, which masterSetUpPlayer fills.
                for (int i = 0; i < myInstant.thisGame.maxPlayer; i++)
                {
                    myInstant.thisGame.playerList[i].index = -1;
                    myInstant.thisGame.playerList[i].ready = false;
                }
                SoundController.myInstant.startPlayBGM();
                StartCoroutine(GameUiController.myInstant.IEStartTutorial());
            }
            else
            {
                masterShufflingFirstCard();
            }
        }
    }



    /// <summary>
    /// Setup for a client that arrives with iamNewBool set. The flag is cleared before anything
    /// else, so a second call does nothing.
    /// </summary>
    public IEnumerator allGetReconnect(string packString)
    {
        // Logs the eventInt of the thisGame held before the packet is unpacked.
        Debug.Log("all get reconnect = " + thisGame.eventInt);
        if (iamNewBool)
        {
            Debug.Log("iamNewBool");
            iamNewBool = false;
            thisGame = InGamePacking.myInstant.unpackingThisGame(packString);

            //Find me
            string playerId = PhotonNetwork.player.CustomProperties["UserID"].ToString();
            // Finds the local player by UserID in the unpacked game.
            int indexFound = thisGame.playerList.FindIndex(d => d.playerID.Equals(playerId));
            iamPlayer = thisGame.playerList[indexFound];

            GameUiController.myInstant.addGoldPlayer(iamPlayer, 0);
            GameUiController.myInstant.addGemPlayer(iamPlayer, 0);
            GameUiController.myInstant.addScorePlayer(iamPlayer, 0);
            GameUiController.myInstant.addExpPlayer(iamPlayer, 0);

            // Unlike the first-time path, this also sets up materials, every character,
            // player-list colours, player info and the game log, so the client can rejoin a game
            // already in progress.
            InGameMaterial.myInstant.SetupMaterial(iamPlayer.materialGetInGame);
            setUpMap();
            setUpAllCharacter();
            InGameActiveCard.myInstant.SetupActiveCard();

            yield return StartCoroutine(InGamePlayerList.myInstant.InitialList());
            InGamePlayerList.myInstant.SetPlayerListColor();
            InGamePlayerInfo.myInstant.PrepareAsset();
            yield return StartCoroutine(InGameLog.log.InitialGameLog());


            //Send Ready
            MyPUN.myInstant.SendReadyReconnect(playerId);
            Debug.Log("sentVerify 2");

            yield return StartCoroutine(VerifyReconnect());

            //Resume
            SoundController.myInstant.startPlayBGM();
            StartCoroutine(GameUiController.myInstant.IECanvasGroupFade(GameUiController.myInstant.waitingOtherPlayersPanelObj, false, 0.25f, true));
            // Fades out the waiting panel and resumes play by changing the turn.
            DoChangeTurn();
        }
    }

    /// <summary>
    /// Marks the given seat ready and moves the stage to eventing; playerIndex must be a valid
    /// index into playerList.
    /// </summary>
    public void allGetPlayerRedayAndEventing(int playerIndex)
    {
        thisGame.playerList[playerIndex].ready = true;
        thisGame.gameStage = MainGameClass.GameStage.eventing;
    }

}
