/*
 * Skill targeting, board traps, status timers and the field-event coroutines for board movement
 * all work on the shared thisGame state: fieldList, playerList and the characters standing on each
 * field. GetFieldList turns a skill's direction and range into board fields, GetCharList filters
 * and picks characters on those fields, and CheckSkillEffective runs both to test a skill before
 * use. AddStatus and GenerateTrap store durations as turns times maxPlayer plus one, and
 * CountStatusTurn ticks those counters down and purges expired entries. The field-effect
 * coroutines move characters between fields, award score and experience, and, for draws and
 * supply, wait for queues and the turn change before opening the UI.
 */
using System;
using System.Net.Security;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

using System.Security.Cryptography.X509Certificates;

using UnityEngine;
using UnityEngine.UI;

using Prime31;
using Facebook.MiniJSON;

public partial class GameMainScrip : Photon.MonoBehaviour {

	//-----skill effect-----

	IEnumerator ActiveDispelSkill(CharacterClass target , int skillIndex) {
		// The skill at skillIndex is looked up first, so the index must be valid for
		// target.skillList.
		SkillClass effectSkill = target.skillList [skillIndex];
		// Only skills that came from an active card are removed from the list and lose their card;
		// character skills stay in the list.
		if (effectSkill.skillFrom == SkillClass.SkillFrom.activeCard) {
			InGameActiveCard.myInstant.DestroySkillCard (target , effectSkill.id);
			target.skillList.RemoveAt (skillIndex);
		} else if (effectSkill.skillFrom == SkillClass.SkillFrom.character) {
			InGameSkillUI.myInstant.DisplaySkill (target.id , effectSkill.id , 1);
			// The string "-1" means there is no follow-up skill; any other value goes through
			// int.Parse, which throws on non-numeric text.
			if (effectSkill.callSkillForSelf != "-1") {
				SkillClass selfSkill = SkillData.Instance.getSkillOfflineBySkillID (int.Parse (effectSkill.callSkillForSelf));
				// Yielding the nested coroutine keeps this coroutine open until the self-targeted
				// skill effect has finished.
				yield return StartCoroutine (IESkillEffect (target , selfSkill , true));
			}
		}
	}

	/// <summary>
	/// Parses a semicolon-separated "type;id;value" string; fields past the third are ignored, and
	/// fewer than three throw. Example: "2;15;3" with maxPlayer 4 gives trapValue 3*4+1 = 13, which
	/// CountStatusTurn then counts down once per call.
	/// </summary>
	TrapClass GenerateTrap (string trapString) {
		TrapClass newTrap = new TrapClass ();
		string[] trapSplited = trapString.Split (new string[1]{";"},System.StringSplitOptions.None);
		newTrap.trapType = (TrapClass.TrapType)int.Parse (trapSplited [0]);
		newTrap.trapId = int.Parse (trapSplited [1]);
		newTrap.trapValue = (int.Parse (trapSplited [2]) * thisGame.maxPlayer) + 1;
		return newTrap;
	}

	/// <summary>
	/// Maps a visual effect to a Resources path and loads it untyped; effects with no mapping
	/// return null without touching Resources.
	/// </summary>
	UnityEngine.Object GetVEffectObject (SkillClass.VEffect effect) {
		string path = string.Empty;
		UnityEngine.Object effectObject = null;
		if (effect == SkillClass.VEffect.hole) {
			path = "Game/particle/BackHoleEffect1";
		} else if (effect == SkillClass.VEffect.waterRocket) {
			path = "Game/Prefab/WaterRocket/WaterRocket";
		} else if (effect == SkillClass.VEffect.bomb) {
			path = "Game/particle/VFX_Kaboom";
		} else if (effect == SkillClass.VEffect.smoke) {
			path = "Game/particle/SmokePuffs";
		} else if (effect == SkillClass.VEffect.afterBurn) {
			path = "Game/particle/VFX_After burn";
		} else if (effect == SkillClass.VEffect.burn) {
			path = "Game/particle/OnFire";
		} else if (effect == SkillClass.VEffect.star) {
			path = "Game/particle/AllStar";
		} else if (effect == SkillClass.VEffect.bottle) {
			path = "Game/Prefab/Bottle/Bottle";
		} else if (effect == SkillClass.VEffect.bombTrap) {
			path = "Game/Prefab/BombTrap";
		} else if (effect == SkillClass.VEffect.cottonCloud) {
			path = "Game/Prefab/CottonCloud";
		} else if (effect == SkillClass.VEffect.dispel) {
			path = "Game/Prefab/Dispel";
		}
		// An unmatched effect leaves path empty, and the method returns null.
		if (path != string.Empty) {
			effectObject = Resources.Load (path);
		}
		return effectObject;
	}

	/// <summary>
	/// Same mapping pattern as GetVEffectObject, but loaded as a GameObject; only these five
	/// statuses have a prefab, and every other type returns null.
	/// </summary>
	GameObject GetStatusObject(StatusClass.StatusType status) {
		string path = string.Empty;
		GameObject effectObject = null;
		if (status == StatusClass.StatusType.confuse) {
			path = "Game/Prefab/Status/Status_Confuse";
		} else if (status == StatusClass.StatusType.shock) {
			path = "Game/Prefab/Status/Status_Shock";
		} else if (status == StatusClass.StatusType.judgement) {
			path = "Game/Prefab/Status/Status_Judgement";
		} else if (status == StatusClass.StatusType.slow) {
			path = "Game/Prefab/Status/Status_Slow";
		} else if (status == StatusClass.StatusType.plus) {
			path = "Game/Prefab/Status/Status_Plus";
		}
		if (path != string.Empty) {
			effectObject = Resources.Load (path , typeof(GameObject)) as GameObject;
		}
		return effectObject;
	}

	/// <summary>
	/// start and end are offsets from the user's field, clamped into 0..Count-1 (except for the
	/// field direction). Example: onField 10, start -2, end 3 gives fields 8..13 for forward and
	/// selfAround, and 8, 9, 11, 12, 13 for around. If the clamped start is past the end, forward
	/// returns an empty list.
	/// </summary>
	List<FieldClass> GetFieldList (CharacterClass user , SkillClass.Direction direction , int start , int end) {
		int onField = user.onField;
		int tempStart = onField + start;
		int tempEnd = onField + end;
		if (tempStart < 0) {
			tempStart = 0;
		} else if (tempStart >= thisGame.fieldList.Count) {
			tempStart = thisGame.fieldList.Count - 1;
		}

		if (tempEnd < 0) {
			tempEnd = 0;
		} else if (tempEnd >= thisGame.fieldList.Count) {
			tempEnd = thisGame.fieldList.Count - 1;
		}

		List<FieldClass> effectFieldList = new List<FieldClass>();
		if (direction == SkillClass.Direction.forward) {
			for (int i = tempStart; i <= tempEnd; i++) {
				effectFieldList.Add (thisGame.fieldList [i]);
			}
		} else if (direction == SkillClass.Direction.around) {
			// Around skips the user's own field: the first loop stops before onField and the
			// second starts after it.
			for (int j = tempStart; j < onField; j++) {
				effectFieldList.Add (thisGame.fieldList [j]);
			}
			for (int k = onField+1; k <= tempEnd; k++) {
				effectFieldList.Add (thisGame.fieldList [k]);
			}
		} else if (direction == SkillClass.Direction.selfAround) {
			// SelfAround includes onField in the first loop, so together the two loops cover
			// tempStart..tempEnd without a gap.
			for (int m = tempStart; m <= onField; m++) {
				effectFieldList.Add (thisGame.fieldList [m]);
			}
			for (int o = onField+1; o <= tempEnd; o++) {
				effectFieldList.Add (thisGame.fieldList [o]);
			}
		} else if (direction == SkillClass.Direction.field) {
			// The field direction treats start and end as absolute board indexes and ignores
			// onField; only start is clamped low and only end is clamped high.
			tempStart = start;
			tempEnd = end;
			if (tempStart < 0) {
				tempStart = 0;
			}
			if (tempEnd >= thisGame.fieldList.Count) {
				tempEnd = thisGame.fieldList.Count - 1;
			}
			for (int n = tempStart; n <= tempEnd; n++) {
				effectFieldList.Add (thisGame.fieldList [n]);
			}
		} else if (direction == SkillClass.Direction.firstPlace) {
			// Uses each player's first character; on a tie the earliest player in playerList wins.
			// playerList must hold at least one player.
			int pAmount = thisGame.playerList.Count;
			int tempHighField = thisGame.playerList [0].characterList [0].onField;
			for (int i = 1; i < pAmount; i++) {
				if (thisGame.playerList [i].characterList [0].onField > tempHighField) {
					tempHighField = thisGame.playerList [i].characterList [0].onField;
				}
			}
			effectFieldList.Add (thisGame.fieldList [tempHighField]);
		} else if (direction == SkillClass.Direction.lastPlace) {
			// Mirror of firstPlace, keeping the lowest field index instead of the highest.
			int pAmount = thisGame.playerList.Count;
			int tempLowField = thisGame.playerList [0].characterList [0].onField;
			for (int i = 1; i < pAmount; i++) {
				if (thisGame.playerList [i].characterList [0].onField < tempLowField) {
					tempLowField = thisGame.playerList [i].characterList [0].onField;
				}
			}
			effectFieldList.Add (thisGame.fieldList [tempLowField]);
		} else if (direction == SkillClass.Direction.allPlace) {
			foreach (PlayerClass adp in thisGame.playerList) {
				// The duplicate check keeps a field listed once when several players stand on it;
				// fields keep player order.
				if (!CheckRepeatField (effectFieldList,thisGame.fieldList[adp.characterList[0].onField])) {
					effectFieldList.Add (thisGame.fieldList [adp.characterList [0].onField]);
				}
			}
		}
		return effectFieldList;
	}

	/// <summary>
	/// Linear scan that returns true on the first element equal to value.
	/// </summary>
	bool CheckRepeatInt (List<int> arr , int value) {
		foreach (int n in arr) {
			if (n == value) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Linear scan comparing with ==; it returns true on the first match.
	/// </summary>
	bool CheckRepeatField (List<FieldClass> arr, FieldClass value) {
		foreach (FieldClass n in arr) {
			if (n == value) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Works in two stages: the condition filters characters on the selected fields into charList,
	/// then the target mode picks from it. Field-target modes instead narrow the caller's
	/// selectedField in place. If no fields are passed, or a mode picks nobody, the result falls
	/// back to just the user. An empty filter result, or oneOther with only the user present,
	/// returns an empty list instead.
	/// </summary>
	List<CharacterClass> GetCharList (CharacterClass user , List<FieldClass> selectedField , SkillClass.EffectToTarget target , SkillClass.Condition condition) {
		List<CharacterClass> charList = new List<CharacterClass>();
		List<CharacterClass> effectCharList = new List<CharacterClass>();
		if (selectedField.Count > 0) {
			foreach (FieldClass currField in selectedField) {
				foreach (CharacterClass charOn in currField.charOnList) {
					// A condition not listed here adds no one. The chest condition tests the
					// field's type, not the character.
					if (condition == SkillClass.Condition.any) {
						charList.Add (charOn);
					} else if (condition == SkillClass.Condition.mainOnly) {
						if (charOn.type == CharacterClass.CharType.main) {
							charList.Add (charOn);
						}
					} else if (condition == SkillClass.Condition.notSameChar) {
						if (charOn.id != user.id) {
							charList.Add (charOn);
						}
					} else if (condition == SkillClass.Condition.male) {
						if (charOn.gender == CharacterClass.Gender.boy) {
							charList.Add (charOn);
						}
					} else if (condition == SkillClass.Condition.female) {
						if (charOn.gender == CharacterClass.Gender.girl) {
							charList.Add (charOn);
						}
					} else if (condition == SkillClass.Condition.petOnly) {
						if (charOn.type == CharacterClass.CharType.pet) {
							charList.Add (charOn);
						}
					} else if (condition == SkillClass.Condition.chest) {
						if (currField.fieldType == FieldClass.FieldType.chest || currField.fieldType == FieldClass.FieldType.bigChest) {
							charList.Add (charOn);
						}
					}
				}
			}
			// Debug output of each filtered character's owner name.
			foreach (CharacterClass eachChar in charList) {
				print ("InList: " + eachChar.playerOwner.name);
			}
			// This early return skips the fallback below, so callers can get an empty list here.
			if (charList.Count == 0) {
				return charList;
			}
			// Adds the user only if it passed the filter; if it did not, the fallback at the end
			// still returns the user.
			if (target == SkillClass.EffectToTarget.oneCharMain) {
				foreach (CharacterClass chara in charList) {
					if (chara == user) {
						effectCharList.Add (user);
					}
				}
			} else if (target == SkillClass.EffectToTarget.oneChar) {
				// The integer Random.Range excludes its maximum, so the index is 0..Count-1.
				int randomValue = UnityEngine.Random.Range (0, charList.Count);
				effectCharList.Add (charList [randomValue]);
			} else if (target == SkillClass.EffectToTarget.oneCharField) {
				// After a random filtered character is picked, every main-type character on that
				// character's field is taken from the full board list, not from the filtered list.
				int randomValue = UnityEngine.Random.Range (0, charList.Count);
				int tarField = charList [randomValue].onField;
				foreach (CharacterClass eachChar in thisGame.fieldList[tarField].charOnList) {
					if (eachChar.type == CharacterClass.CharType.main) {
						effectCharList.Add (eachChar);
					}
				}
			} else if (target == SkillClass.EffectToTarget.oneOther) {
				// Remove drops only the first occurrence of the user; if that leaves no one, the
				// empty list is returned.
				charList.Remove (user);
				if (charList.Count == 0) {
					return charList;
				}
				int randomValue = UnityEngine.Random.Range (0, charList.Count);
				effectCharList.Add (charList [randomValue]);
			} else if (target == SkillClass.EffectToTarget.oneOtherAndSelf) {
				// A random other character, if any, comes first and the user is appended last, so
				// the user is always included.
				charList.Remove (user);
				if (charList.Count > 0) {
					int randomValue = UnityEngine.Random.Range (0, charList.Count);
					effectCharList.Add (charList [randomValue]);
				}
				effectCharList.Add (user);
			} else if (target == SkillClass.EffectToTarget.allChar) {
				// Returns the same list instance as charList rather than a copy.
				effectCharList = charList;
			} else if (target == SkillClass.EffectToTarget.allCharNoSelf) {
				charList.Remove (user);
				effectCharList = charList;
			} else if (target == SkillClass.EffectToTarget.oneField) {
				// Field modes shrink the caller's selectedField to a single random field in place.
				// effectCharList stays empty, so the user is returned.
				int fieldAmount = selectedField.Count;
				int randomIndex = UnityEngine.Random.Range (0, fieldAmount); 
				FieldClass tempField = selectedField [randomIndex];
				selectedField.Clear ();
				selectedField.Add (tempField);
			} else if (target == SkillClass.EffectToTarget.oneFieldNoChar) {
				// After RemoveAt, both i and fieldCount step back so the element that shifted into
				// slot i is still checked.
				for (int fieldCount = selectedField.Count, i = 0; i < fieldCount; i++) {
					if (selectedField [i].charOnList.Count > 0) {
						selectedField.RemoveAt (i);
						fieldCount--;
						i--;
					}
				}
				if (selectedField.Count > 0) {
					int randomIndex = UnityEngine.Random.Range (0, selectedField.Count);
					FieldClass tempField = selectedField [randomIndex];
					selectedField.Clear ();
					selectedField.Add (tempField);
				}
			} else if (target == SkillClass.EffectToTarget.allFieldNoChar) {
				for (int fieldCount = selectedField.Count, i = 0; i < fieldCount; i++) {
					if (selectedField [i].charOnList.Count > 0) {
						selectedField.RemoveAt (i);
						fieldCount--;
						i--;
					}
				}
			}
		}


		// Fallback that ensures a non-empty result whenever the early returns above were not
		// taken.
		if (effectCharList.Count == 0) {
			effectCharList.Add (user);
		}
		return effectCharList;
	}

	/// <summary>
	/// Runs the same field and character selection the skill would use and reports false if either
	/// comes out empty. Because GetCharList can narrow fList in place, the field count is checked
	/// after that narrowing. Random picks inside GetCharList mean the tested targets may differ
	/// from those of the actual cast.
	/// </summary>
	bool CheckSkillEffective (CharacterClass charSubject , SkillClass skillUse) {
		bool eff = true;
		List<FieldClass> fList = GetFieldList (charSubject , skillUse.direction , skillUse.rangeStart , skillUse.rangeEnd);
		List<CharacterClass> cList = GetCharList (charSubject , fList , skillUse.effectToTarget , skillUse.condition);
		// A follow skill has no effect if the subject already follows someone. With "WalkerOnly"
		// it also needs the current turn player's first character among the targets;
		// CheckRepeatChara returning -1 means not found.
		if (skillUse.effect == SkillClass.Effect.followChara) {
			if (charSubject.followingChar != null) {
				cList.Clear ();
			}
			if (skillUse.extraString == "WalkerOnly" && CheckRepeatChara(cList , thisGame.playerList[thisGame.nowPlayerTurn].characterList[0]) == -1) {
				cList.Clear ();
			}
		}
		if (fList.Count == 0 || cList.Count == 0) {
			eff = false;
		}
		return eff;
	}

	//-----player status-----
	public void SetDiceStatus (CharacterClass chara , string statType) {
		// Sets a dice modifier on the owning player from an exact, case-sensitive keyword; unknown
		// keywords change nothing.
		if (statType == "Even") {
			chara.playerOwner.setDiceEven = PlayerClass.SetDiceEven.even;
		} else if (statType == "Odd") {
			chara.playerOwner.setDiceEven = PlayerClass.SetDiceEven.odd;
		} else if (statType == "Minus") {
			chara.playerOwner.setDiceDirection = PlayerClass.SetDiceDirection.backward;
		} else if (statType == "One") {
			chara.playerOwner.setDiceAmountInt = 1;
		} else if (statType == "OneByOne") {
			// OneByOne forces a roll of 1 and also grants one more turn through moreTurn.
			chara.playerOwner.setDiceAmountInt = 1;
			chara.playerOwner.oneByOneBool = true;
			chara.playerOwner.moreTurn++;
		} else if (statType == "Chance") {
			chara.playerOwner.checkScoreSelect = PlayerClass.CheckScoreSelect.selectHigh;
		}
	}

	/// <summary>
	/// noStat clears every status instead of adding one. The duration stored is
	/// turnNum*maxPlayer+1; for example 2 turns with 4 players gives turnInt 9. The status list UI
	/// is refreshed in every case.
	/// </summary>
	public void AddStatus (CharacterClass chara , StatusClass.StatusType statType , int turnNum) {
		if (statType != StatusClass.StatusType.noStat) {
			StatusClass thisStatus = new StatusClass ();
			if (statType == StatusClass.StatusType.random) {
				// random becomes an enum value from 1 to 5, since the integer Random.Range
				// excludes 6.
				statType = (StatusClass.StatusType)UnityEngine.Random.Range (1,6);
			}

			// The prefab only provides a visual at the character's position; its instance is
			// neither tracked nor destroyed here.
			GameObject currStatusObj = GetStatusObject (statType);
			if (currStatusObj != null) {
				GameObject thisEffectObject = (GameObject)Instantiate (currStatusObj);
				thisEffectObject.transform.position = chara.obj.transform.position;
				thisEffectObject.transform.localScale = Vector3.one;
			}

			thisStatus.type = statType;
			thisStatus.turnInt = (turnNum * thisGame.maxPlayer) + 1;
			if (thisStatus.type == StatusClass.StatusType.slow) {
				thisStatus.statusValue = 1;
			}
			// The first existing status of the same type is removed, so reapplying a status resets
			// its duration instead of stacking it.
			int statusAmount = chara.nowStatusList.Count;
			for (int i = 0; i < statusAmount; i++) {
				if (chara.nowStatusList[i].type == statType) {
					chara.nowStatusList.RemoveAt (i);
					break;
				}
			}
			chara.nowStatusList.Add (thisStatus);
		} else {
			chara.nowStatusList.Clear ();
		}
		InGamePlayerList.myInstant.UpdateStatus ();
	}

	/// <summary>
	/// Ticks every player's first-character statuses and the board traps by one, then purges
	/// expired statuses and calls CancelFollowChara for the current turn's first character. Because
	/// the decrement runs before the purge, a status with turnInt 9 is gone on the ninth call.
	/// </summary>
	void CountStatusTurn () {
		foreach (PlayerClass player in thisGame.playerList) {
			foreach (StatusClass eachStatus in player.characterList[0].nowStatusList) {
				eachStatus.turnInt--;
			}
		}
		// The last field is handled separately: only its first trap is ticked, whatever its type,
		// and removed once it drops to 0 or below. fieldList must not be empty.
		FieldClass lastField = thisGame.fieldList [thisGame.fieldList.Count - 1];
		if (lastField.trapOnList.Count != 0) {
			lastField.trapOnList [0].trapValue--;
			if (lastField.trapOnList [0].trapValue <= 0) {
				Destroy (lastField.trapOnList [0].obj);
				lastField.trapOnList.RemoveAt (0);
			}
		}
		// i holds the field count, so j stops before the last field, which was already handled
		// above.
		for (int i = thisGame.fieldList.Count, j = 0; j < (i-1); j++) {
			if (thisGame.fieldList [j].trapOnList.Count > 0) {
				for (int k = thisGame.fieldList [j].trapOnList.Count, l = 0; l < k; l++) {
					TrapClass thisTrap = thisGame.fieldList [j].trapOnList[l];
					// Coin and material traps never expire; every other type counts down.
					if (thisTrap.trapType != TrapClass.TrapType.coin && thisTrap.trapType != TrapClass.TrapType.material) {
						thisTrap.trapValue--;
						// Removal happens when the counter reaches exactly 0, and l and k step
						// back so the shifted next trap is not skipped.
						if (thisTrap.trapValue == 0) {
							Destroy (thisTrap.obj);
							thisGame.fieldList [j].trapOnList.RemoveAt (l);
							l--;
							k--;
						}
					}
				}
			}
		}
		CheckAllPlayerStatus ();
		CancelFollowChara (thisGame.playerList[thisGame.nowPlayerTurn].characterList[0]);
	}

	/// <summary>
	/// Removes statuses whose turnInt is 0 or less from each player's first character; i-- after
	/// RemoveAt keeps the next entry from being skipped.
	/// </summary>
	void CheckAllPlayerStatus () {
		foreach (PlayerClass player in thisGame.playerList) {
			for (int i = 0; i < player.characterList[0].nowStatusList.Count; i++) {
				if (player.characterList[0].nowStatusList[i].turnInt <= 0) {
					player.characterList[0].nowStatusList.RemoveAt (i);
					i--;
				}
			}
		}
		InGamePlayerList.myInstant.UpdateStatus ();
	}

	//-----field effect-----
	IEnumerator IEFieldEffectLadder (CharacterClass charWalker) {
		// Only main-type characters log the stair event, and only non-followers get the voice, 500
		// score and 100 exp.
		if (charWalker.type == CharacterClass.CharType.main) {
			InGameLog.log.LogStair ();
		}
		PlayerClass playerOwner = charWalker.playerOwner;
		int tempThisCharOn = charWalker.onField;
		GameObject tempPlayerCharObj = charWalker.obj;
		SoundController.myInstant.playSE ("Event_up");
		yield return new WaitForSeconds(0.3f);
		if (charWalker.followingChar == null) {
			SoundController.myInstant.playVoice ("event_Ladder");
			GameUiController.myInstant.addScorePlayer (playerOwner, 500);
			GameUiController.myInstant.addExpPlayer (playerOwner, 100);
		}

		tempPlayerCharObj.GetComponent<Animation>().Play("Run");
		// The walker leaves its field's list before moving; the rearrange coroutine runs alongside
		// without being awaited.
		thisGame.fieldList[tempThisCharOn].charOnList.Remove(charWalker);
		StartCoroutine (IESubFieldMoveForAllExcept (null , tempThisCharOn));
		foreach (CharacterClass chara in charWalker.followersCharList) {
			QueueClass walkQueue = new QueueClass ();
			walkQueue.type = QueueClass.Type.walkToField;
			walkQueue.value = tempThisCharOn;
			walkQueue.lastWalk = false;
			walkQueue.fixValue = true;
			walkQueue.character = chara;
			// Each follower gets a walk to the ladder field followed by a ladder entry.
			// IEStartEventQueue is started here only when the queue was empty.
			if (chara.queueList.Count > 0) {
				// The first queued walk whose fixValue is false is overwritten and reused as
				// walkQueue, so no second walk entry is added.
				List<QueueClass> queueExist = chara.queueList.FindAll (d => d.type == QueueClass.Type.walkToField);
				bool foundTheSame = false;
				foreach (QueueClass tempQueue in queueExist) {
					if (!tempQueue.fixValue) {
						tempQueue.value = walkQueue.value;
						tempQueue.lastWalk = walkQueue.lastWalk;
						tempQueue.fixValue = walkQueue.fixValue;
						walkQueue = tempQueue;
						foundTheSame = true;
						break;
					}
				}
				if (!foundTheSame) {
					chara.queueList.Add (walkQueue);
				}
			} else {
				chara.queueList.Add (walkQueue);
				StartCoroutine (IEStartEventQueue (chara));
			}
			QueueClass ladderQueue = new QueueClass ();
			ladderQueue.type = QueueClass.Type.ladder;
			ladderQueue.character = chara;
			// The ladder entry goes right after the walk entry, so the follower climbs only after
			// reaching this field.
			int indexOf = chara.queueList.FindIndex (d => d == walkQueue);
			indexOf++;
			if (indexOf == chara.queueList.Count) {
				chara.queueList.Add (ladderQueue);
			} else {
				chara.queueList.Insert (indexOf , ladderQueue);
			}
		}
		// The route runs from the last pathNormal point to the first pathEvent point, then along
		// pathEvent point by point, at half the walker's walkSpeed.
		Vector3 fromPosition = thisGame.fieldList [tempThisCharOn].pathNormal [thisGame.fieldList [tempThisCharOn].pathNormal.Count - 1];
		Vector3 toPosition = thisGame.fieldList [tempThisCharOn].pathEvent [0];
		tempPlayerCharObj.GetComponent<UpdateLookAt>().SetLookAt(toPosition);
		float distanceSum = CalculateDistTime (fromPosition , toPosition , (charWalker.walkSpeed / 2f));
		yield return StartCoroutine (myMoveCharOnceTo (charWalker , toPosition , distanceSum));
		for (int i = 0; i < thisGame.fieldList[tempThisCharOn].pathEvent.Count - 1; i++) {
			fromPosition = thisGame.fieldList [tempThisCharOn].pathEvent [i];
			toPosition = thisGame.fieldList [tempThisCharOn].pathEvent [i + 1];
			tempPlayerCharObj.GetComponent<UpdateLookAt>().SetLookAt(toPosition);
			distanceSum = CalculateDistTime (fromPosition , toPosition , (charWalker.walkSpeed / 2f));
			yield return StartCoroutine (myMoveCharOnceTo (charWalker , toPosition , distanceSum));
		}
		// onField and the destination's charOnList are updated only after the climb animation,
		// then the new field is rearranged and its collectibles are checked.
		tempThisCharOn = thisGame.fieldList[tempThisCharOn].gotoFieldInt;
		charWalker.onField = tempThisCharOn;
		thisGame.fieldList[tempThisCharOn].charOnList.Add(charWalker);
		yield return StartCoroutine (IESubFieldMoveForAllExcept (null , tempThisCharOn));
		tempPlayerCharObj.GetComponent<Animation>().Play("Idle");
		CheckCollectible (charWalker , tempThisCharOn);
	}

	/// <summary>
	/// The walker falls first, then each follower. Each one walks to the snake field's first path
	/// point if it stands elsewhere, shrinks while sinking one unit, reappears one unit below the
	/// target's first point and rises at half scale. Two temporary objects serve as camera targets
	/// and are destroyed at the end.
	/// </summary>
	IEnumerator IEFieldEffectSnake (CharacterClass charWalker) {
		InGameLog.log.LogFall ();
		if (charWalker.followingChar == null) {
			SoundController.myInstant.playVoice ("event_Snake");
			GameUiController.myInstant.addScorePlayer (charWalker.playerOwner, 400);
			GameUiController.myInstant.addExpPlayer (charWalker.playerOwner, 100);
		}
		SoundController.myInstant.playSE ("Event_down");
		yield return new WaitForSeconds(0.5f);

		GameObject playerObj = charWalker.obj;
		int charField = charWalker.onField;
		int tarField = thisGame.fieldList [charField].gotoFieldInt;
		Vector3 charPos = thisGame.fieldList[charField].pathNormal[0];
		Vector3 tarPos = thisGame.fieldList[tarField].pathNormal[0];
		GameObject tempCam1 = new GameObject ("Point1");
		tempCam1.transform.position = playerObj.transform.position;
		GameObject tempCam2 = new GameObject ("Point2");
		tempCam2.transform.position = thisGame.fieldList [tarField].pathNormal[0];
		MyCamcontrol.myInstant.followTran = tempCam1.transform;

		List<CharacterClass> fallList = getAllFollowersChar (charWalker);
		fallList.Insert (0 , charWalker);
		foreach (CharacterClass chara in fallList) {
			// Each character leaves its current field's list before falling and joins the target
			// field only after rising.
			thisGame.fieldList [chara.onField].charOnList.Remove (chara);
			if (chara.onField != charField) {
				chara.obj.GetComponent<UpdateLookAt>().SetLookAt(charPos);
				yield return StartCoroutine (MoveTo (chara.obj , charPos, 0.2f));
			}
			// The scale coroutine is not awaited, so it runs alongside the 0.5-second sink.
			StartCoroutine (myScaleTo (chara.obj , Vector3.zero , 0.5f));
			yield return StartCoroutine (MoveTo (chara.obj , chara.obj.transform.position - Vector3.up , 0.5f));
		}

		MyCamcontrol.myInstant.followTran = tempCam2.transform;

		GameObject holeLid = thisGame.fieldList [tarField].obj;
		holeLid.GetComponent<Animator>().Play("Animate");
		foreach (CharacterClass chara in fallList) {
			chara.obj.transform.position = tarPos - Vector3.up;
			StartCoroutine (myScaleTo (chara.obj , Vector3.one*0.5f , 0.5f));
			chara.obj.GetComponent<UpdateLookAt>().SetLookAt(charPos);
			yield return StartCoroutine (MoveTo (chara.obj , chara.obj.transform.position + Vector3.up , 1.0f));
			thisGame.fieldList [tarField].charOnList.Add (chara);
			chara.onField = tarField;
		}
		holeLid.GetComponent<Animator>().Play("AnimateBack");

		// The followers are reattached to the walker before the camera returns to it and the
		// target field is rearranged.
		setFollowCharToFollow (charWalker);
		MyCamcontrol.myInstant.followTran = charWalker.obj.transform;
		yield return StartCoroutine (IESubFieldMoveForAllExcept (null , tarField));
		yield return new WaitForSeconds (0.3f);
		Destroy(tempCam1);
		Destroy(tempCam2);
	}

	IEnumerator IEFieldEffectJail (CharacterClass charWalker) {
		InGameLog.log.LogActivateTrap ();
		int tempThisCharOn = charWalker.onField;
		// The jail particle spawns at the last pathNormal point of the current field and is
		// destroyed after 2 seconds.
		GameObject tempCoinObject = (GameObject)Instantiate (Resources.Load ("Game/particle/eventJail") , thisGame.fieldList [tempThisCharOn].pathNormal [thisGame.fieldList [tempThisCharOn].pathNormal.Count - 1] , Quaternion.identity); 
		Destroy (tempCoinObject , 2.0f);
		GameUiController.myInstant.addScorePlayer (charWalker.playerOwner, 400);
		GameUiController.myInstant.addExpPlayer (charWalker.playerOwner, 100);
		// The jail flag is set on the owner's first character, which may differ from charWalker
		// when a follower triggers the field.
		charWalker.playerOwner.characterList [0].onJail = true;
		charWalker.obj.GetComponent<Animation> ().Play ("Start-Lose");
		SoundController.myInstant.playVoice ("event_Jail");
		yield return new WaitForSeconds(1.0f);
	}

	IEnumerator IEFieldEffectLuckyDraw (CharacterClass charWalker) {
		// ready is cleared on the current turn's player, not necessarily the walker's owner. The
		// draw waits for the walker's queues and the turn change before opening.
		myInstant.thisGame.playerList [myInstant.thisGame.nowPlayerTurn].ready = false;
		yield return waitAllEndQueue (charWalker);
		yield return StartCoroutine (myInstant.WaitForChangeTurn ());
		SoundController.myInstant.playSE ("Event_treasure");
		yield return new WaitForSeconds (0.2f);
		SoundController.myInstant.playVoice ("event_LuckyDraw");
		GameUiController.myInstant.addScorePlayer (charWalker.playerOwner, 500);
		GameUiController.myInstant.addExpPlayer (charWalker.playerOwner, 100);
		string packString = InGameLuckyDraw.myInstant.randomCard (charWalker.playerOwner.index);
		// In the tutorial, event step 90 replaces the random pack with a fixed one.
		if (thisGame.mainMode == MainGameClass.MainMode.tutorial && thisGame.nowEventGameInt == 90) {
			packString = "3,";
		}
		yield return StartCoroutine (GameUiController.myInstant.IEStartLuckDraw (packString));
	}

	/// <summary>
	/// Follows the lucky-draw flow with 50 exp. A chestValue of exactly 1 passes true to the chest
	/// UI, and any other value passes false.
	/// </summary>
	IEnumerator IEFieldEffectChestDraw (CharacterClass charWalker , int chestValue) {
		myInstant.thisGame.playerList [myInstant.thisGame.nowPlayerTurn].ready = false;
		yield return waitAllEndQueue (charWalker);
		yield return StartCoroutine (myInstant.WaitForChangeTurn ());
		SoundController.myInstant.playSE ("Event_treasure");
		yield return new WaitForSeconds (0.2f);
		GameUiController.myInstant.addScorePlayer (charWalker.playerOwner, 500);
		GameUiController.myInstant.addExpPlayer (charWalker.playerOwner, 50);
		string packString = InGameChestDraw.myInstant.randomCard (charWalker.playerOwner.index);
		// Tutorial step 310 forces a fixed pack and advances the event counter to 320.
		if (thisGame.mainMode == MainGameClass.MainMode.tutorial && thisGame.nowEventGameInt == 310) {
			thisGame.nowEventGameInt = 320;
			packString = "0,6,5,10,1,11,2,9,";
		}

		yield return StartCoroutine (GameUiController.myInstant.IEStartChestDraw (packString , (chestValue==1)?true:false));
	}

	//-----trap effect-------

	void CheckCollectible (CharacterClass charWalker , int tempThisCharOn) {
		// Consumes coin, material and collectible traps on the given field; other trap types stay.
		// i-- after each removal keeps the next trap from being skipped.
		for (int i = 0; i < thisGame.fieldList[tempThisCharOn].trapOnList.Count; i++) {
			bool found = false;
			TrapClass tempTrap = thisGame.fieldList [tempThisCharOn].trapOnList [i];
			if (tempTrap.trapType == TrapClass.TrapType.coin) {
				SoundController.myInstant.playSE ("coin");
				// For coins, trapValue is the gold amount, and 100 score is added on top.
				GameUiController.myInstant.addGoldPlayer (charWalker.playerOwner , tempTrap.trapValue);
				GameUiController.myInstant.addScorePlayer (charWalker.playerOwner , 100);
				GameObject tempCoinObject = (GameObject)Instantiate (Resources.Load ("Game/particle/getCoin") , tempTrap.obj.transform.position , Quaternion.identity); 
				Destroy (tempCoinObject , 1.0f);
				found = true;
			} else if (tempTrap.trapType == TrapClass.TrapType.material) {
				SoundController.myInstant.playSE ("coin");
				GameObject tempCoinObject = (GameObject)Instantiate (Resources.Load ("Game/particle/getCoin") , tempTrap.obj.transform.position , Quaternion.identity); 
				Destroy (tempCoinObject , 1.0f);
				// The material id is appended with a trailing comma, for example 7 becomes "7,".
				// The material UI is updated only when the owner is the local player.
				charWalker.playerOwner.materialGetInGame += tempTrap.trapValue + ",";
				if (charWalker.playerOwner == iamPlayer) {
					InGameMaterial.myInstant.AddMaterial (tempTrap.trapValue , 1);
				}
				found = true;
			} else if (tempTrap.trapType == TrapClass.TrapType.collectible) {
				SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID (tempTrap.callSkillID);
				// The collectible's skill is started without waiting, so the scan continues at
				// once.
				StartCoroutine (IESkillEffect (charWalker , tempSkill , false));
				found = true;
			}
			if (found) {
				Destroy(tempTrap.obj);
				thisGame.fieldList[tempThisCharOn].trapOnList.Remove(tempTrap);
				i--;
			}
		}
	}

	/// <summary>
	/// Fires only the first trigger trap on the walker's field. It is removed before its skill runs
	/// so it cannot fire again, and break stops the loop over the changed list. The one-second wait
	/// happens even when no trap fires.
	/// </summary>
	IEnumerator CheckTriggerTrap (CharacterClass charWalker) {
		int fieldNum = charWalker.onField;
		int trapNum = thisGame.fieldList [fieldNum].trapOnList.Count;
		for (int i = 0; i < trapNum; i++) {
			TrapClass thisTrap = thisGame.fieldList [fieldNum].trapOnList [i];
			if (thisTrap.trapType == TrapClass.TrapType.trigger) {
				SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID (thisTrap.callSkillID);
				Destroy (thisTrap.obj);
				thisGame.fieldList [fieldNum].trapOnList.Remove (thisTrap);
				yield return StartCoroutine (IESkillEffect (charWalker , tempSkill));
				break;
			}
		}
		yield return new WaitForSeconds (1.0f);
	}

	/// <summary>
	/// Only the current turn's first character can pick up supply. The first supply trap found is
	/// destroyed and removed, and true is returned.
	/// </summary>
	bool checkGetSupplyDrop (CharacterClass charWalker) {
		if (charWalker != thisGame.playerList [thisGame.nowPlayerTurn].characterList [0])
			return false;
		for (int i = 0; i < thisGame.fieldList[charWalker.onField].trapOnList.Count; i++) {
			TrapClass thisTrap = thisGame.fieldList[charWalker.onField].trapOnList[i];
			if (thisTrap.trapType == TrapClass.TrapType.supply) {
				SoundController.myInstant.playSE ("SE03");
				GameObject tempCoinObject = (GameObject)Instantiate (Resources.Load ("Game/particle/getCoin") , thisTrap.obj.transform.position , Quaternion.identity); 
				Destroy (tempCoinObject , 1.0f);
				Destroy (thisTrap.obj);
				thisGame.fieldList [charWalker.onField].trapOnList.Remove (thisTrap);
				return true;
			}
		}
		return false;
	}

	IEnumerator IEStartSupply (CharacterClass charWalker) {
		myInstant.thisGame.playerList [myInstant.thisGame.nowPlayerTurn].ready = false;
		// The default pack is "0,1,"; tutorial steps 260 and 270 each narrow it to one entry.
		string packString = "0,1,";
		if (thisGame.mainMode == MainGameClass.MainMode.tutorial) {
			if (thisGame.nowEventGameInt == 260) {
				packString = "0,";
			}
			if (thisGame.nowEventGameInt == 270) {
				packString = "1,";
			}
		}
		// Waits for the walker's queues and the turn change, then calls CallSupply without waiting
		// for it.
		yield  return waitAllEndQueue (charWalker);
		yield return StartCoroutine (myInstant.WaitForChangeTurn ());
		SoundController.myInstant.playSE ("getsupply");
		InGameSupplyDrop.myInstant.CallSupply (packString);
	}
}
