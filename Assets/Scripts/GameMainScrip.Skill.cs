/*
 * Runs one skill from start to finish on the board as a coroutine. It picks target fields and
 * characters around the subject and rolls one value in the skill's inclusive range. It then
 * branches on the effect kind to animate and apply the result: currency, materials, jail, extra
 * turns, swaps, launches, knocks, runs, teleports, statuses, treasure, traps, pushes and
 * following. Moving branches take characters and followers out of their field's charOnList before
 * moving them and put them back in the destination list. Some branches run nested IESkillEffect
 * calls per target with isUser false. The chain step runs the same way, and end-turn, under-foot
 * or reroll steps run only for the user call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Photon;
using System;

public partial class GameMainScrip : Photon.MonoBehaviour
{
	/// <summary>
	/// isUser defaults to true for the outer call. Nested calls from launchObject, callTreasureCard
	/// and chain mostly pass false. That suppresses the single-target camera focus and the closing
	/// nextAction step, so one skill use triggers end-of-turn, under-foot or reroll handling at
	/// most once.
	/// </summary>
	IEnumerator IESkillEffect(CharacterClass charSubject, SkillClass skillUse, bool isUser = true)
	{
		// Leaving here ends the whole coroutine, so a none-effect skill also skips its chain and
		// nextAction steps.
		if (skillUse.effect == SkillClass.Effect.none)
		{
			yield break;
		}

		List<FieldClass> fieldList;
		List<CharacterClass> charList;

		// fieldNum and charNum are taken from these lists once. Most branches size their arrays
		// and loops by charNum, so it must be refreshed whenever charList is edited, as the dispel
		// step does.
		fieldList = GetFieldList(charSubject, skillUse.direction, skillUse.rangeStart, skillUse.rangeEnd);
		charList = GetCharList(charSubject, fieldList, skillUse.effectToTarget, skillUse.condition);

		int fieldNum = fieldList.Count;
		int charNum = charList.Count;
		// Integer Random.Range excludes its upper bound, so the +1 makes valueEnd reachable. For
		// example, valueStart -2 and valueEnd 3 give one of -2..3. Most branches apply this single
		// roll to every target; only OneByOne knocks and plain teleports roll again.
		int randomValue = UnityEngine.Random.Range(skillUse.valueStart, skillUse.valueEnd + 1);

		// With nothing in range there is nothing to animate, and the chain and nextAction steps
		// are skipped too.
		if (fieldNum == 0 && charNum == 0)
		{
			yield break;
		}
		// The visual effect may not exist. A null vfx makes later branches skip spawning or fall
		// back to an empty GameObject, but afterBurn instantiates it without a check.
		var loadVfx = GetVEffectObject(skillUse.vEffect);
		GameObject vfx = null;
		if (loadVfx != null)
		{
			vfx = (GameObject)loadVfx;
		}

		
		// check if Getting Skill from affect by skill card then check next is it dispel card for remove it's out if yes do it(Card TV)
		if (skillUse.skillFrom == SkillClass.SkillFrom.activeCard){
			// Targets to drop are collected in a separate list because removing from charList
			// inside the foreach over it would throw InvalidOperationException.
			var removeChar = new List<CharacterClass>();
			foreach(var target in charList){
				// Only characters not owned by the player whose turn it is can block with a dispel
				// card, so the caster's own side never spends one.
				if(target.playerOwner != thisGame.playerList[thisGame.nowPlayerTurn]){
					// The result is used as an index into target.skillList, with -1 meaning no
					// dispel skill is held.
					int fid = CheckCharaWithEffect(target,SkillClass.Effect.dispelCard);
					if(fid != -1){
						// The card UI is removed first because its id is read from skillList[fid]
						// before RemoveAt shifts the list.
						InGameActiveCard.myInstant.DestroySkillCard(target,target.skillList[fid].id);
						target.skillList.RemoveAt(fid);
						removeChar.Add(target);
						
						// A protected target also shields its pets, which leave the target list
						// with it. Non-pet followers stay targetable but are detached from the
						// protected character.
						foreach(var follow in target.followersCharList){
							if(follow.type == CharacterClass.CharType.pet){
								removeChar.Add(follow);
							}
							else{
								CancelFollowChara(follow);
							}
						}
						
						yield return new WaitForSeconds(0.5f);
					}
				}
			}
			for (int i = 0; i < removeChar.Count; i++){
				charList.Remove(removeChar[i]);
			}
			// Refreshed so array sizes and loops below match the shortened list; fieldNum is left
			// as it was.
			charNum = charList.Count;
		}

		//camera focus
		if (fieldList.Count == 1 && isUser && charNum != 0 && MyCamcontrol.myInstant.followTran != charList[0].obj.transform 
			&& skillUse.effect != SkillClass.Effect.launchObject)
		{
			MyCamcontrol.myInstant.followTran = charList[0].obj.transform;
			yield return new WaitForSeconds(1f);
		}

		//effect emotion
		if (skillUse.oEmotion != SkillClass.OEmotion.normal)
		{
			// Every target shows the emotion, and then a single shared half-second pause follows.
			foreach (CharacterClass target in charList)
			{
				playEmotion(target,skillUse.oEmotion.ToString());
			}
			yield return new WaitForSeconds(0.5f);
		}
		
		if (skillUse.effect == SkillClass.Effect.walk){
		
			// startWalkEvent is started but not awaited, so this coroutine goes on to the chain
			// and nextAction steps while the walk is still playing.
			charSubject.obj.GetComponent<Animation>().Play("Idle");
			yield return new WaitForSeconds(1f);
			StartCoroutine(startWalkEvent(randomValue,charSubject));
		}
		else if (skillUse.effect == SkillClass.Effect.impact)
		{
			SoundController.myInstant.playSE("SE03");
			
			// DiceShadow ignores the rolled range and reuses InGameLog's GetMostRoll as the step
			// count.
			if (skillUse.extraString == "DiceShadow")
			{
				randomValue = InGameLog.log.GetMostRoll();
			}
			
			// The dice popup shows the final value for one second before the walk starts, and the
			// walk is again not awaited.
			DiceControlGauge.myInstant.ShowDiceScore(false, randomValue);
			charSubject.obj.GetComponent<Animation>().Play("Idle");
			yield return new WaitForSeconds(1f);
			DiceControlGauge.myInstant.popupDiceScoreObj.SetActive(false);
			StartCoroutine(startWalkEvent(randomValue, charSubject));
		}
		else if (skillUse.effect == SkillClass.Effect.getGold)
		{
			// A roll of zero counts as a loss and plays the lose animation, the same as a negative
			// roll.
			foreach (CharacterClass target in charList)
			{
				if (randomValue > 0)
				{
					target.obj.GetComponent<Animation>().Play("Start-Win");
				}
				else
				{
					target.obj.GetComponent<Animation>().Play("Start-Lose");
				}
			}
			yield return new WaitForSeconds(1f);
			
			foreach (CharacterClass target in charList)
			{
				SoundController.myInstant.playSE("Coin");
				// The owning player is credited once per target character, so two targeted
				// characters of one owner credit that owner twice.
				GameUiController.myInstant.addGoldPlayer(target.playerOwner, randomValue);
				var tempCoinObject = UnityEngine.GameObject.Instantiate(Resources.Load("Game/particle/getCoin"), target.obj.transform.position, Quaternion.identity);
				// The coin particle removes itself after one second. The 0.2-second yield staggers
				// the targets so coins and sounds do not overlap.
				Destroy((GameObject)tempCoinObject, 1f);
				yield return new WaitForSeconds(0.2f);
			}
			yield return new WaitForSeconds(1f);
			foreach (CharacterClass target in charList)
			{
				target.obj.GetComponent<Animation>().Play("Idle");
			}
		}
		else if (skillUse.effect == SkillClass.Effect.getGem)
		{
			// Same sequence as the gold branch, but the amount goes through addGemPlayer.
			foreach (CharacterClass target in charList)
			{
				if (randomValue > 0)
				{
					target.obj.GetComponent<Animation>().Play("Start-Win");
				}
				else
				{
					target.obj.GetComponent<Animation>().Play("Start-Lose");
				}
			}
			yield return new WaitForSeconds(1f);
			foreach (CharacterClass target in charList)
			{
				SoundController.myInstant.playSE("Coin");
				GameUiController.myInstant.addGemPlayer(target.playerOwner, randomValue);
				var tempCoinObject = UnityEngine.GameObject.Instantiate(Resources.Load("Game/particle/getCoin"), target.obj.transform.position, Quaternion.identity);
				Destroy((GameObject)tempCoinObject, 1f);
				yield return new WaitForSeconds(0.2f);

			}
			yield return new WaitForSeconds(1f);
			foreach (CharacterClass target in charList)
			{
				target.obj.GetComponent<Animation>().Play("Idle");
			}
		}
		else if (skillUse.effect == SkillClass.Effect.getScore)
		{
			// Same sequence as the gold branch, but the amount goes through addScorePlayer.
			foreach (CharacterClass target in charList)
			{
				if (randomValue > 0)
				{
					target.obj.GetComponent<Animation>().Play("Start-Win");
				}
				else
				{
					target.obj.GetComponent<Animation>().Play("Start-Lose");
				}
			}
			yield return new WaitForSeconds(1f);
			foreach (CharacterClass target in charList)
			{
				SoundController.myInstant.playSE("Coin");
				GameUiController.myInstant.addScorePlayer(target.playerOwner, randomValue);
				var tempCoinObject = UnityEngine.GameObject.Instantiate(Resources.Load("Game/particle/getCoin"), target.obj.transform.position, Quaternion.identity);
				Destroy((GameObject)tempCoinObject, 1f);
				yield return new WaitForSeconds(0.2f);
			}
			yield return new WaitForSeconds(1f);
			foreach (CharacterClass target in charList)
			{
				target.obj.GetComponent<Animation>().Play("Idle");
			}
		}
		else if (skillUse.effect == SkillClass.Effect.getMaterial)
		{
			// Material gains always count as a win; randomValue is not used in this branch.
			foreach (CharacterClass target in charList)
			{
				target.obj.GetComponent<Animation>().Play("Start-Win");
			}
			yield return new WaitForSeconds(1f);
			
			foreach (CharacterClass target in charList)
			{
				SoundController.myInstant.playSE("Coin");
				var tempCoinObject = UnityEngine.GameObject.Instantiate(Resources.Load("Game/particle/getCoin"), target.obj.transform.position, Quaternion.identity);
				Destroy((GameObject)tempCoinObject, 1f);

				var materialList = Data.Instance.GetMaterialList();
				// Each target draws its own random entry, and the exclusive upper bound keeps the
				// index within the list.
				int materialGet = materialList[UnityEngine.Random.Range(0, materialList.Count)];
				// Materials collect as a comma-terminated string. For example, an empty string
				// plus 12 gives "12,", and a later 7 gives "12,7,".
				target.playerOwner.materialGetInGame = target.playerOwner.materialGetInGame + materialGet + ",";
				// Only the local player's inventory UI is updated here; other players keep just
				// the string record.
				if (target.playerOwner == iamPlayer)
				{
					InGameMaterial.myInstant.AddMaterial(materialGet, 1);
				}

				yield return new WaitForSeconds(0.2f);
			}
			yield return new WaitForSeconds(1f);
			foreach (CharacterClass target in charList)
			{
				target.obj.GetComponent<Animation>().Play("Idle");
			}
		}
		else if (skillUse.effect == SkillClass.Effect.jail)
		{
			foreach (CharacterClass target in charList)
			{
				// Trap activation is logged under each target's player index. The lose animation
				// and the jail flag are applied to charSubject, not to the target.
				InGameLog.log.LogActivateTrap(GetPlayerIndex(target));
				
				charSubject.obj.GetComponent<Animation>().Play("Start-Lose");
				charSubject.onJail = true;


			}
			// The fishing emblem hangs on the current-turn player's name tag for 2.5 seconds.
			if (skillUse.vEffect == SkillClass.VEffect.fishing)
			{
				SoundController.myInstant.playSE("trapse");
				var emblem = (GameObject)GameObject.Instantiate(Resources.Load("Game/particle/HelpFishing"));
				emblem.transform.parent = InGameNameTag.myInstant.allNameTag[thisGame.nowPlayerTurn].transform;
				emblem.transform.localScale = Vector3.one;
				emblem.transform.localRotation = Quaternion.identity;
				emblem.transform.localPosition = Vector3.zero;
				yield return new WaitForSeconds(2.5f);
				Destroy(emblem);
			}
			yield return new WaitForSeconds(1f);
		}
		else if (skillUse.effect == SkillClass.Effect.moreTurn)
		{
			for (int i = 0; i < charList.Count; i++)
			{
				// The win or lose choice depends only on the sign of the roll, and charSubject
				// plays the animation for each target.
				if (randomValue > 0)
				{
					charSubject.obj.GetComponent<Animation>().Play("Start-Win");
				}
				else
				{
					charSubject.obj.GetComponent<Animation>().Play("Start-Lose");
				}
			}
			if (skillUse.vEffect == SkillClass.VEffect.maintance)
			{
				SoundController.myInstant.playSE("trapse");
				var emblem = (GameObject)GameObject.Instantiate(Resources.Load("Game/particle/maintance"));
				emblem.transform.parent = InGameNameTag.myInstant.allNameTag[thisGame.nowPlayerTurn].transform;
				emblem.transform.localScale = Vector3.one;
				emblem.transform.localRotation = Quaternion.identity;
				emblem.transform.localPosition = Vector3.zero;
				yield return new WaitForSeconds(2f);
				Destroy(emblem);
			}
			// Extra turns are added once to the subject's owner, whatever the target count. A
			// negative roll lowers moreTurn.
			charSubject.playerOwner.moreTurn += randomValue;
			yield return new WaitForSeconds(1f);
		}
		else if (skillUse.effect == SkillClass.Effect.swapChar)
		{
			SoundController.myInstant.playSE("Event_fun");
			if (charList.Count > 0)
			{
				// A swap needs at least two characters. A lone target that is not the subject is
				// paired with the subject. If the subject is the only one, the coroutine ends and
				// the chain and nextAction steps are skipped.
				if (charList.Count == 1)
				{
					if (charList[0] != charSubject)
					{
						charList.Add(charSubject);
					}
					else
					{
						yield break;
					}
				}
				// oldPosition and oldField are parallel lists in charList order, and the
				// reassignment below draws from them.
				List<Vector3> oldPosition = new List<Vector3>();
				List<int> oldField = new List<int>();
				foreach (CharacterClass target in charList)
				{
					// Jail is lifted because the character is about to be relocated.
					if (target.onJail)
					{
						target.onJail = false;
						target.obj.GetComponent<Animation>().Play("Idle");
					}
					
					CancelFollowChara(target);
					oldField.Add(target.onField);
					oldPosition.Add(target.obj.transform.position);
					// Swapped characters leave their field lists now and are added back only at
					// their new fields.
					thisGame.fieldList[target.onField].charOnList.Remove(target);
				}
				List<GameObject> allHole = new List<GameObject>();
				foreach (CharacterClass target in charList)
				{
					if (vfx != null)
					{
						GameObject newHole = GameObject.Instantiate(vfx) as GameObject;
						// A hole effect is placed 1.9 units above each character when the skill
						// has a visual.
						newHole.transform.position = target.obj.transform.position + Vector3.up*1.9f;
						allHole.Add(newHole);
					}
				}

				yield return new WaitForSeconds(1f);

				foreach (CharacterClass target in charList)
				{
					CancelFollowChara(target);
					// Each character rises 2 units and shrinks to nothing over half a second. Its
					// followers first walk to the leader's spot, one at a time since each move is
					// awaited, and then vanish the same way.
					Vector3 basePos = target.obj.transform.position;
					StartCoroutine(MoveTo(target.obj, basePos + new Vector3(0, 2, 0), 0.5f));
					StartCoroutine(myScaleTo(target.obj, Vector3.zero, 0.5f));
					List<CharacterClass> followers = getAllFollowersChar(target);
					foreach (CharacterClass follow in followers)
					{
						thisGame.fieldList[follow.onField].charOnList.Remove(follow);
						yield return StartCoroutine(MoveTo(follow.obj, basePos, 0.5f));
						StartCoroutine(MoveTo(follow.obj, basePos + new Vector3(0, 2, 0), 0.2f));
						StartCoroutine(myScaleTo(follow.obj, Vector3.zero, 0.2f));
					}
				}
				yield return new WaitForSeconds(1f);
				// With exactly two characters their fields and positions are simply exchanged, so
				// each always ends up on the other's field.
				if (charList.Count == 2)
				{
					Vector3 tarPos = charList[0].obj.transform.position;
					Vector3 oldPos = charList[1].obj.transform.position;
					int oldValue = charList[0].onField;
					charList[0].onField = charList[1].onField;
					charList[0].obj.transform.position = oldPos;
					charList[1].onField = oldValue;
					charList[1].obj.transform.position = tarPos;
					setCharLookNextField(charList[0], false);
					setCharLookNextField(charList[1], false);
					thisGame.fieldList[charList[0].onField].charOnList.Add(charList[0]);
					thisGame.fieldList[charList[1].onField].charOnList.Add(charList[1]);
				}
				else
				{
					foreach (CharacterClass target in charList)
					{
						// Fields are drawn without replacement. For example, characters on fields
						// 4, 9 and 15 each take a random remaining slot, which is then removed, so
						// all three fields are reused once; a character may land back on its own
						// field.
						int randPos = UnityEngine.Random.Range(0, oldPosition.Count);
						Vector3 tarPos = oldPosition[randPos];
						// Characters are placed 2 units high because the later descent moves them
						// down by 2.
						target.obj.transform.position = tarPos + new Vector3(0, 2, 0);
						
						target.onField = oldField[randPos];
						setCharLookNextField(target, false);
						thisGame.fieldList[oldField[randPos]].charOnList.Add(target);
						
						oldPosition.RemoveAt(randPos);
						oldField.RemoveAt(randPos);
					}

				}

				for (int i = 0; i < charList.Count; i++)
				{
					// Followers are moved onto their leader's new field, into that field's list
					// and onto the leader's position.
					List<CharacterClass> followers = getAllFollowersChar(charList[i]);
					foreach (CharacterClass follow in followers)
					{
						follow.onField = charList[i].onField;
						thisGame.fieldList[charList[i].onField].charOnList.Add(follow);
						follow.obj.transform.position = charList[i].obj.transform.position;
					}
				}					
				yield return new WaitForSeconds(1f);
				foreach (CharacterClass target in charList)
				{
					Vector3 basePos = target.obj.transform.position;
					StartCoroutine(MoveTo(target.obj, basePos + new Vector3(0, -2, 0), 0.5f));
					// Characters drop 2 units and scale back to 0.5, the size other branches also
					// restore. Then each destination field's occupants are rearranged.
					StartCoroutine(myScaleTo(target.obj, Vector3.one * 0.5f, 0.5f));
					List<CharacterClass> followers = getAllFollowersChar(target);
					
					foreach (CharacterClass follow in followers)
					{
						
						yield return StartCoroutine(MoveTo(follow.obj, basePos + new Vector3(0, -2, 0), 0.2f));
						StartCoroutine(myScaleTo(follow.obj, Vector3.one * 0.5f, 0.2f));
					}

					StartCoroutine(IESubFieldMoveForAllExcept(null, target.onField));
				}
				yield return new WaitForSeconds(1f);
				// The holes are destroyed after the reappearance, and any already destroyed are
				// skipped.
				for (int i = 0; i < allHole.Count; i++)
				{
					if (allHole[i] != null)
					{
						Destroy(allHole[i]);
					}
				}
				allHole.Clear();
				allHole = null;
			}
		}
		else if (skillUse.effect == SkillClass.Effect.launchObject)
		{
			// Only charList[0] is used for the flight. A missing visual still gets an empty
			// GameObject so the movement code has a transform to drive.
			if (charList.Count > 0)
			{
				GameObject tempObject;
				if (vfx != null)
				{
					tempObject = GameObject.Instantiate(vfx) as GameObject;
				}
				else
				{
					tempObject = new GameObject();
				}

				{
					CharacterClass targetChar = charList[0];
					Vector3 targetPos = thisGame.fieldList[targetChar.onField].pathNormal[0];
					SoundController.myInstant.playSE("rocket");
					// The projectile starts at the subject field's first path point, is turned to
					// point up, and lifts one unit before arcing to the target's field.
					tempObject.transform.position = thisGame.fieldList[charSubject.onField].pathNormal[0];
					tempObject.transform.rotation = Quaternion.Euler(-90, 0, 0);

					yield return StartCoroutine(MoveTo(tempObject, tempObject.transform.position + Vector3.up * 1f, 0.5f));

					// The camera rides the projectile and then moves to the target once it lands.
					// Hit effects appear at both the target and the projectile.
					MyCamcontrol.myInstant.followTran = tempObject.transform;

					yield return StartCoroutine(ProjectileTo(tempObject.transform, targetPos + Vector3.up * 0.5f, false));
					MyCamcontrol.myInstant.followTran = targetChar.obj.transform;
					GameObject hitEffect = Resources.Load("Game/Prefab/supplyShoot") as GameObject;
					GameObject tempEff = GameObject.Instantiate(hitEffect, targetChar.obj.transform.position, Quaternion.identity) as GameObject;
					Destroy(tempEff, 1f);
					tempEff = GameObject.Instantiate(hitEffect, tempObject.transform.position, Quaternion.identity) as GameObject;
					Destroy(tempEff, 1f);
				}
				Destroy(tempObject);
				if (skillUse.vEffect == SkillClass.VEffect.waterRocket)
				{
					SoundController.myInstant.playSE("CannonAfterFire");
					SoundController.myInstant.playSE("rocket_hit");
				}
				{
					SkillClass hitSkill;
					// In the tutorial, only event step 270 does anything here: it advances to 280
					// and runs skill 700 on the first target as a user call.
					if (myInstant.thisGame.mainMode == MainGameClass.MainMode.tutorial)
					{
						if (myInstant.thisGame.nowEventGameInt == 270)
						{
							myInstant.thisGame.nowEventGameInt = 280;
							hitSkill = SkillData.Instance.getSkillOfflineBySkillID(700);
							yield return StartCoroutine(IESkillEffect(charList[0], hitSkill));
						}
					}
					else
					{
						Coroutine[] effRoutine = new Coroutine[charNum];
						for (int i = 0; i < charNum; i++)
						{
							// callSkillForTarget must hold an integer skill ID, since int.Parse
							// throws on any other text.
							hitSkill = SkillData.Instance.getSkillOfflineBySkillID(int.Parse(skillUse.callSkillForTarget));
							// All follow-up effects start together as non-user calls; awaiting
							// each Coroutine in turn then waits until the slowest has finished.
							effRoutine[i] = StartCoroutine(IESkillEffect(charList[i], hitSkill, false));
						}
						for (int i = 0; i < charNum; i++)
						{
							yield return effRoutine[i];
						}

					}
				}
			}
		}
		else if (skillUse.effect == SkillClass.Effect.projectile)
		{
			// Each target moves by the same roll, clamped to the board. For example, on 40 fields
			// a target on 38 with +5 lands on 39.
			int[] tarPos = new int[charNum];
			Coroutine[] jumpRoutine = new Coroutine[charNum];
			for (int i = 0; i < charNum; i++)
			{
				CharacterClass target = charList[i];

				if (target.onJail)
				{
					target.onJail = false;
					target.obj.GetComponent<Animation>().Play("Idle");
				}

				// The target leaves its field list before QuakePlayer takes it along a single-step
				// path to its destination.
				thisGame.fieldList[target.onField].charOnList.Remove(target);
				tarPos[i] = target.onField + randomValue;
				if (tarPos[i] < 0)
				{
					tarPos[i] = 0;
				}
				if (tarPos[i] >= thisGame.fieldList.Count)
				{
					tarPos[i] = (thisGame.fieldList.Count - 1);
				}
				List<int> fieldToGo = new List<int>();
				fieldToGo.Add(tarPos[i]);
				jumpRoutine[i] = StartCoroutine(QuakePlayer(target, fieldToGo));
			}
			for (int i = 0; i < charNum; i++)
			{
				yield return jumpRoutine[i];
			}
			foreach (CharacterClass target in charList)
			{
				// Follow links are set up again only after every jump has finished.
				setFollowCharToFollow(target);
			}
			// Only skills that do not come from a character wait for each target's pending queue.
			if (skillUse.skillFrom != SkillClass.SkillFrom.character)
			{
				foreach (CharacterClass target in charList)
				{
					yield return waitAllEndQueue(target);
				}
			}


		}
		else if (skillUse.effect == SkillClass.Effect.quake)
		{


			// allTarget adds every target's followers, so followers quake on their own paths
			// instead of trailing the leader.
			List<CharacterClass> allTarget = new List<CharacterClass>();
			foreach (CharacterClass target in charList)
			{
				if (target.onJail)
				{
					target.onJail = false;
					target.obj.GetComponent<Animation>().Play("Idle");
				}

				allTarget.Add(target);
				thisGame.fieldList[target.onField].charOnList.Remove(target);
				List<CharacterClass> followers = getAllFollowersChar(target);
				foreach (CharacterClass follow in followers)
				{
					allTarget.Add(follow);
					thisGame.fieldList[follow.onField].charOnList.Remove(follow);
				}
			}

			GameObject quakeobj = (GameObject)GameObject.Instantiate(Resources.Load("Game/Prefab/QuakeObject"));
			SoundController.myInstant.playSE("quake");

			quakeobj.transform.position = charSubject.obj.transform.position;
			// The camera follows the quake object's first child rather than any character.
			MyCamcontrol.myInstant.followTran = quakeobj.transform.GetChild(0);
			int qnum = 3;
			// Each character gets qnum (3) hops. tarField row i holds the start field in column 0
			// and each landing field in the columns after it.
			int[,] quakeSteps = new int[allTarget.Count, qnum];
			int[,] tarField = new int[allTarget.Count, qnum + 1];
			for (int i = 0; i < allTarget.Count; i++)
			{
				tarField[i, 0] = allTarget[i].onField;
				for (int j = 0; j < qnum; j++)
				{
					// A hop is 1 to 3 fields with a 50/50 sign from Range(0,100) < 50.
					int rand = UnityEngine.Random.Range(1, 4);
					int dir = UnityEngine.Random.Range(0, 100);
					if (dir < 50)
					{
						quakeSteps[i, j] = rand;
					}
					else
					{
						quakeSteps[i, j] = rand * -1;
					}

					// Hops that leave the board are cut at the edge. For example, starting on
					// field 1 a hop of -3 becomes -1 and lands on 0; on a 40-field board, a hop of
					// +3 from 38 becomes +1 and lands on 39.
					if (tarField[i, j] + quakeSteps[i, j] < 0)
					{
						quakeSteps[i, j] = -tarField[i, j];
						tarField[i, j + 1] = 0;
					}
					else if (tarField[i, j] + quakeSteps[i, j] >= thisGame.fieldList.Count)
					{
						quakeSteps[i, j] = (thisGame.fieldList.Count - 1) - tarField[i, j];
						tarField[i, j + 1] = (thisGame.fieldList.Count - 1);
					}
					else
					{
						tarField[i, j + 1] = tarField[i, j] + quakeSteps[i, j];
					}

				}
			}
			for (int i = 0; i < allTarget.Count; i++)
			{
				List<int> fieldToGo = new List<int>();
				for (int j = 1; j < qnum + 1; j++)
				{
					fieldToGo.Add(tarField[i, j]);
				}
				// Quake paths are not awaited; fixed waits of 2 and then 1 second, plus the queue
				// wait, pace the ending instead.
				StartCoroutine(QuakePlayer(allTarget[i], fieldToGo));

			}

			yield return new WaitForSeconds(2f);
			// Follow links are restored for the primary targets only; their followers were moved
			// separately above.
			foreach (CharacterClass target in charList)
			{
				setFollowCharToFollow(target);
			}

			yield return new WaitForSeconds(1f);
			// The quake object is told to stop, each target's queue is awaited, and the camera
			// goes back to the subject before the object is destroyed.
			quakeobj.GetComponent<Animator>().SetTrigger("stop");

			foreach (CharacterClass target in charList)
			{
				yield return waitAllEndQueue(target);
			}
			MyCamcontrol.myInstant.followTran = charSubject.obj.transform;
			Destroy(quakeobj);


		}
		else if (skillUse.effect == SkillClass.Effect.knock)
		{
			GameObject[] allFx = new GameObject[charNum];
			// knockList is shared state that KnockPlayer also works with, so it is cleared before
			// this knock starts.
			ClearKnockList();
			if (skillUse.extraString == string.Empty)
			{
				// With no extraString, every target is knocked at once by the same roll, and each
				// effect is destroyed once its own knock has been awaited.
				Coroutine[] knockRoutine = new Coroutine[charNum];
				for (int i = 0; i < charNum; i++)
				{
					knockList.Add(charList[i]);
					if (vfx != null)
					{
						allFx[i] = GameObject.Instantiate(vfx) as GameObject;
						allFx[i].transform.position = charList[i].obj.transform.position;
					}
					
					if (charList[i] == charSubject)
					{
						// A subject that knocks itself is first detached from whatever it follows.
						CancelFollowChara(charSubject);
					}
					
					knockRoutine[i] = StartCoroutine(KnockPlayer(charList[i], randomValue, 0));
				}
				for (int i = 0; i < charNum; i++)
				{
					yield return knockRoutine[i];
					if (vfx != null)
					{
						Destroy(allFx[i]);
					}
				}

			}
			else if (skillUse.extraString == "OneByOne")
			{
				// OneByOne knocks targets in turn, each with its own fresh roll. knockList is
				// cleared after each knock.
				for (int i = 0; i < charNum; i++)
				{
					knockList.Add(charSubject);
					knockList.Add(charList[i]);
					
					if (vfx != null)
					{
						allFx[i] = GameObject.Instantiate(vfx) as GameObject;
						allFx[i].transform.position = charList[i].obj.transform.position;
					}

					randomValue = UnityEngine.Random.Range(skillUse.valueStart, skillUse.valueEnd + 1);
					// A roll of zero would not move anyone, so it becomes 1 when Range(0,100)
					// gives 51 to 99 and -1 when it gives 0 to 50.
					if (randomValue == 0)
					{
						if (UnityEngine.Random.Range(0, 100) > 50)
						{
							randomValue = 1;
						}
						else
						{
							randomValue = -1;
						}
					}
					charSubject.obj.GetComponent<Animation>().Play(skillUse.sAnimation);
					yield return StartCoroutine(KnockPlayer(charList[i], randomValue, 0));
					ClearKnockList();
				}
			}
			// Any character left in knockList is added back to its field's list when
			// CheckRepeatChara returns -1 (absent), so it is never listed twice. Then that field's
			// occupants are rearranged.
			foreach (CharacterClass target in knockList)
			{
				if (CheckRepeatChara(thisGame.fieldList[target.onField].charOnList, target) == -1)
				{
					thisGame.fieldList[target.onField].charOnList.Add(target);
				}
				StartCoroutine(IESubFieldMoveForAllExcept(null, target.onField));
			}
			yield return new WaitForSeconds(1f);
		}
		else if (skillUse.effect == SkillClass.Effect.runIgnore)
		{
			string runTarget = skillUse.extraString;
			int[] targetField = new int[charNum];
			int efftar = -1;
			// self sends every target to the subject's current field.
			if (runTarget == "self")
			{
				for (int i = 0; i < charNum; i++)
				{
					targetField[i] = charSubject.onField;
				}
			}
			else if (runTarget == "firstPlace")
			{
				int allPlayer = thisGame.playerList.Count;
				// Placing compares only each player's first character. The strict > keeps the
				// lower player index on a tie. efftar indexes both playerList and the name tags,
				// so the two must share the same order.
				int most = thisGame.playerList[0].characterList[0].onField;
				efftar = 0;
				for (int i = 1; i < allPlayer; i++)
				{
					if (thisGame.playerList[i].characterList[0].onField > most)
					{
						most = thisGame.playerList[i].characterList[0].onField;
						efftar = i;
					}
				}
				for (int i = 0; i < charNum; i++)
				{
					targetField[i] = most;
				}
				MyCamcontrol.myInstant.followTran = thisGame.playerList[efftar].characterList[0].obj.transform;
				yield return new WaitForSeconds(1f);
			}
			else if (runTarget == "lastPlace")
			{
				// Mirrors firstPlace but picks the lowest field, again keeping the earlier player
				// on a tie.
				int allPlayer = thisGame.playerList.Count;
				int last = thisGame.playerList[0].characterList[0].onField;
				efftar = 0;
				for (int i = 1; i < allPlayer; i++)
				{
					if (thisGame.playerList[i].characterList[0].onField < last)
					{
						last = thisGame.playerList[i].characterList[0].onField;
						efftar = i;
					}
				}
				for (int i = 0; i < charNum; i++)
				{
					targetField[i] = last;
				}
				MyCamcontrol.myInstant.followTran = thisGame.playerList[efftar].characterList[0].obj.transform;
				yield return new WaitForSeconds(1f);
			}
			else if (runTarget == "anyPlace")
			{
				for (int i = 0; i < charNum; i++)
				{
					// anyPlace picks at random among fields held by first characters on a field
					// other than this target's own. If there are none, the target stays where it
					// is.
					List<int> exFields = new List<int>();
					foreach (PlayerClass target in thisGame.playerList)
					{
						if(target.characterList[0].onField != charList[i].onField){
							exFields.Add(target.characterList[0].onField);
						}
					}
					if(exFields.Count > 0){
						targetField[i] = exFields[UnityEngine.Random.Range(0, exFields.Count)];	
					}else{
						targetField[i] = charList[i].onField;
					}
				}

			}
            else if (runTarget == "treasure")
            {
                for (int i = 0; i < charNum; i++)
                {
                    targetField[i] = GetNearestTresureField(charList[i]);
                }
            }
            else if (runTarget == "treasureUser")
            {
                // treasureUser sends everyone toward the treasure field nearest the subject, not
                // nearest each target.
                int most = GetNearestTresureField(charSubject);
                for (int i = 0; i < charNum; i++)
                {
                    targetField[i] = most;
                }
            }
			else
			{
				for (int i = 0; i < charNum; i++)
				{
					// Any other extraString moves each target by the roll, clamped to the first
					// and last field.
					targetField[i] = charList[i].onField + randomValue;
					if (targetField[i] < 0)
					{
						targetField[i] = 0;
					}
					else if (targetField[i] >= thisGame.fieldList.Count)
					{
						targetField[i] = (thisGame.fieldList.Count - 1);
					}
				}
			}

			GameObject effect = null;
			// The pizza visual plays on the current-turn player's name tag. efftar, which only
			// firstPlace and lastPlace set, places an emblem loaded by the vEffect enum name on
			// that player's tag. Otherwise the skill's own vfx spawns at each runner.
			if (skillUse.vEffect == SkillClass.VEffect.pizza)
			{
				var partyObj = (GameObject)GameObject.Instantiate(Resources.Load("Game/particle/VFX_Pizza_Party"));
				partyObj.transform.parent = InGameNameTag.myInstant.allNameTag[thisGame.nowPlayerTurn].transform;
				partyObj.transform.localScale = Vector3.one * 50;
				partyObj.transform.localPosition = Vector3.zero;
				yield return new WaitForSeconds(2.5f);
				Destroy(partyObj);


				GameObject pizza = (GameObject)GameObject.Instantiate(Resources.Load("Game/particle/pizza"));
				pizza.transform.parent = InGameNameTag.myInstant.allNameTag[thisGame.nowPlayerTurn].transform;
				pizza.transform.localScale = Vector3.one;
				pizza.transform.localRotation = Quaternion.identity;
				pizza.transform.localPosition = Vector3.zero;
				yield return new WaitForSeconds(1f);


			}
			else if (efftar != -1)
			{
				var emblem = (GameObject)GameObject.Instantiate(Resources.Load("Game/particle/" + skillUse.vEffect.ToString()));
				emblem.transform.parent = InGameNameTag.myInstant.allNameTag[efftar].transform;
				emblem.transform.localScale = Vector3.one;
				emblem.transform.localRotation = Quaternion.identity;
				emblem.transform.localPosition = Vector3.zero;
				yield return new WaitForSeconds(2.5f);
				Destroy(emblem);
			}
			else
			{
				effect = vfx;
			}

			// All runners start together. The loop then awaits each in order and removes its
			// effect, rearranges every destination field concurrently, and waits for those too.
			Coroutine[] runRoutine = new Coroutine[charNum];
			GameObject[] allFx = new GameObject[charNum];
			for (int i = 0; i < charNum; i++)
			{

				if (effect != null)
				{
					allFx[i] = GameObject.Instantiate(effect) as GameObject;
					allFx[i].transform.position = charList[i].obj.transform.position;

				}
				playEmotion(charList[i], "exclamation");
				SoundController.myInstant.playSE("SE04");
				runRoutine[i] = StartCoroutine(RunIgnorePlayer(charList[i], targetField[i]));
			}
			for (int i = 0; i < charNum; i++)
			{
				yield return runRoutine[i];
				if (allFx[i] != null)
				{
					Destroy(allFx[i]);
				}
			}
			for (int i = 0; i < charNum; i++)
			{
				runRoutine[i] = StartCoroutine(IESubFieldMoveForAllExcept(null, targetField[i]));
			}
			for (int i = 0; i < charNum; i++)
			{
				yield return runRoutine[i];
			}
			yield return new WaitForSeconds(1f);
		}
		else if (skillUse.effect == SkillClass.Effect.teleport)
		{
			int[] tarField = new int[charNum];
			// In the tutorial, event step 260 advances to 270 and fixes the roll at 6.
			if (myInstant.thisGame.mainMode == MainGameClass.MainMode.tutorial)
			{
				if (myInstant.thisGame.nowEventGameInt == 260)
				{
					myInstant.thisGame.nowEventGameInt = 270;
					randomValue = 6;
				}
			}
			if (skillUse.extraString == string.Empty)
			{
				// A plain teleport re-rolls until the value is non-zero, so it always tries to
				// move.
				while (randomValue == 0)
				{
					randomValue = UnityEngine.Random.Range(skillUse.valueStart, skillUse.valueEnd + 1);
				}
				for (int i = 0; i < charNum; i++)
				{
					tarField[i] = charList[i].onField + randomValue;
					if (tarField[i] < 0)
					{
						tarField[i] = 0;
						// When clamping would leave a character where it is, it is nudged one
						// field inward. For example, on 40 fields a character on 39 rolling +4
						// clamps to 39 and goes to 38; one on 0 rolling negative goes to 1.
						if (tarField[i] == charList[i].onField)
						{
							tarField[i] = 1;
						}
					}
					else if (tarField[i] >= thisGame.fieldList.Count)
					{
						tarField[i] = (thisGame.fieldList.Count - 1);
						if (tarField[i] == charList[i].onField)
						{
							tarField[i] = (thisGame.fieldList.Count - 2);
						}
					}
				}
			}
			else if(skillUse.extraString == "JumpTo")
			{
				for (int i = 0; i < charNum; i++)
				{
					// JumpTo uses the roll as an absolute field index for every target, not as an
					// offset.
					tarField[i] = randomValue;
				}
			}
			else
			{
				// An extraString other than the ones handled here leaves tarField entries at their
				// default 0, so those targets head to the first field.
				if (skillUse.extraString == "Ninja")
				{
					if (charSubject.onJail)
					{
						charSubject.onJail = false;
						charSubject.obj.GetComponent<Animation>().Play("Idle");
					}
					// Ninja does not move anyone now. It marks the owner's next walk as a
					// teleport, frees the subject from jail and rerolls. The yield break then
					// skips the chain and nextAction steps.
					charSubject.playerOwner.walkEff = PlayerClass.WalkEffect.teleport;
					SoundController.myInstant.playSE("SE03");
					yield return new WaitForSeconds(1f);
					yield return StartCoroutine(rollDiceAgain());
					yield break;
				}
				else if (skillUse.extraString == "Past")
				{
					for (int i = 0; i < charNum; i++)
					{
						// Past sends each target to a field taken from its player's move history.
						tarField[i] = InGameLog.log.GetHistoryStep(GetPlayerIndex(charList[i]));
					}
				}
			}
			Coroutine[] routine = new Coroutine[charNum];
			if (skillUse.vEffect == SkillClass.VEffect.cannon)
			{
				if (skillUse.skillFrom == SkillClass.SkillFrom.supplySkill)
				{
					GameUiController.myInstant.showLogWithMessage(6, charSubject.playerOwner.name);
				}

				SoundController.myInstant.playVoice("wow");
				// Cannon shots run one target at a time, each fully awaited before the next
				// starts.
				for (int i = 0; i < charNum; i++)
				{
					CharacterClass charCannon = charList[i];
					GameObject tempCannon = GameObject.Instantiate(Resources.Load("Game/Prefab/Cannon/Cannon")) as GameObject;
					tempCannon.transform.localPosition = thisGame.fieldList[charCannon.onField].pathNormal[0];
					tempCannon.transform.LookAt(thisGame.fieldList[tarField[i]].pathNormal[0]);
					// A character not following anyone gets a temporary camera anchor at its
					// position, which is destroyed after 5 seconds.
					if (charCannon.followingChar == null)
					{
						GameObject cameraTar = new GameObject("setCam");
						cameraTar.transform.position = charCannon.obj.transform.position;
						MyCamcontrol.myInstant.followTran = cameraTar.transform;
						Destroy(cameraTar, 5);
					}
					
					
					// The target leaves its field list and the remaining occupants are rearranged
					// before it hops into the cannon and shrinks away.
					thisGame.fieldList[charCannon.onField].charOnList.Remove(charCannon);
					StartCoroutine(IESubFieldMoveForAllExcept(null, charCannon.onField));
					yield return StartCoroutine(myMoveCharOnceTo(charCannon, charCannon.obj.transform.position + new Vector3(0, 1.5f, 0), 0.2f));
					StartCoroutine(myMoveCharOnceTo(charCannon, charCannon.obj.transform.position + new Vector3(0, -1.5f, 0), 0.2f));
					yield return StartCoroutine(myScaleTo(charCannon.obj, new Vector3(0, 0, 0), 0.2f));
					yield return new WaitForSeconds(0.3f);
					tempCannon.GetComponentInChildren<Animator>().Play("AddChar");
					List<CharacterClass> followers = getAllFollowersChar(charCannon);
					Vector3 basePos = charCannon.obj.transform.position;
					foreach (CharacterClass follow in followers)
					{
						

						thisGame.fieldList[follow.onField].charOnList.Remove(follow);
						yield return StartCoroutine(MoveTo(follow.obj, basePos + new Vector3(0, 1.5f, 0), 0.2f));
						StartCoroutine(MoveTo(follow.obj, basePos - new Vector3(0, 1.5f, 0), 0.2f));
						StartCoroutine(myScaleTo(follow.obj, Vector3.zero, 0.1f));
						tempCannon.GetComponentInChildren<Animator>().Play("AddChar");
					}
					yield return new WaitForSeconds(0.2f);
					tempCannon.GetComponentInChildren<Animator>().Play("readyToFire");
					yield return new WaitForSeconds(0.8f);
					MyCamcontrol.myInstant.followTran = charCannon.obj.transform;
					tempCannon.GetComponentInChildren<Animator>().Play("Fire");
					SoundController.myInstant.playSE("fire");
					yield return new WaitForSeconds(0.2f);
					StartCoroutine(myScaleTo(charCannon.obj, new Vector3(0.5f, 0.5f, 0.5f), 0.1f));
					Vector3 toPosition2 = thisGame.fieldList[tarField[i]].pathNormal[0];
					// onField is set before the flight, so the cannon effect and the list
					// insertion below use the destination.
					charCannon.onField = tarField[i];
					yield return StartCoroutine(ProjectileTo(charCannon, toPosition2));
					SoundController.myInstant.playSE("CannonAfterFire");
					GameObject tempEffectCannon = GameObject.Instantiate(Resources.Load("Game/Prefab/Cannon/EffectCannon")) as GameObject;
					tempEffectCannon.transform.localPosition = thisGame.fieldList[charCannon.onField].pathNormal[0];
					tempEffectCannon.transform.LookAt(thisGame.fieldList[tarField[i]].pathNormal[0]);
					Destroy(tempEffectCannon, 1);

					thisGame.fieldList[charCannon.onField].charOnList.Add(charCannon);

					// Followers take the same field and land one after another on the same point.
					foreach (CharacterClass follow in followers)
					{
						follow.onField = tarField[i];
						thisGame.fieldList[follow.onField].charOnList.Add(follow);
						follow.obj.transform.localScale = Vector3.one * 0.5f;
						yield return StartCoroutine(ProjectileTo(follow, toPosition2));
						setCharLookNextField(follow, false);
					}

					yield return StartCoroutine(IESubFieldMoveForAllExcept(null, charCannon.onField));

					// Landing by cannon checks for collectibles on the destination field.
					CheckCollectible(charCannon, charCannon.onField);
					foreach (CharacterClass follow in followers)
					{
						setCharLookNextField(follow, false);
					}
					Destroy(tempCannon, 0.5f);
				}
			}
			else if (skillUse.vEffect == SkillClass.VEffect.afterBurn)
			{
				GameObject afterBurn;
				// afterBurn instantiates vfx without a null check, so skills with this visual need
				// a loadable effect. It is parented under the name tags' shared parent.
				afterBurn = GameObject.Instantiate(vfx) as GameObject;
				SoundController.myInstant.playSE("afterburn");
				afterBurn.transform.parent = InGameNameTag.myInstant.allNameTag[0].transform.parent;
				afterBurn.transform.localScale = Vector3.one * 50;
				afterBurn.transform.localPosition = Vector3.zero;

				GameObject smokeEffect = (GameObject)Resources.Load("Game/particle/SmokeAfterburn", typeof(GameObject));
				for (int i = 0; i < charNum; i++)
				{
					if (charList[i].onJail)
					{
						charList[i].onJail = false;
						charList[i].obj.GetComponent<Animation>().Play("Idle");
					}
					// Every target and its followers leave their fields before the screen fade.
					// afterBurn ignores tarField and always sends them to the first field.
					thisGame.fieldList[charList[i].onField].charOnList.Remove(charList[i]);
					if (charList[i].type == CharacterClass.CharType.character)
					{
						playEmotion(charList[i], "emo6");
					}
					SoundController.myInstant.playSE("SE03");

					List<CharacterClass> followers = getAllFollowersChar(charList[i]);
					foreach (CharacterClass follow in followers)
					{
						thisGame.fieldList[follow.onField].charOnList.Remove(follow);
					}
				}
				
				GameUiController.myInstant.effectPanel.GetComponent<UnityEngine.UI.Image>().color = Color.white;
				// The white panel fades in for one second and the move happens during the
				// two-second hold. Smoke is left at each old position before the character jumps
				// to the first field's path point.
				StartCoroutine(GameUiController.myInstant.IECanvasGroupFade(GameUiController.myInstant.effectPanel, true, 1f));
				yield return new WaitForSeconds(2f);
				for (int i = 0; i < charNum; i++)
				{
					Instantiate(smokeEffect, charList[i].obj.transform.position, smokeEffect.transform.rotation);
					charList[i].onField = 0;
					charList[i].obj.transform.position = thisGame.fieldList[0].pathNormal[0];
					thisGame.fieldList[0].charOnList.Add(charList[i]);
					List<CharacterClass> followers = getAllFollowersChar(charList[i]);
					foreach (CharacterClass follow in followers)
					{
						follow.onField = 0;
						follow.obj.transform.position = thisGame.fieldList[0].pathNormal[0];
						thisGame.fieldList[0].charOnList.Add(follow);
					}
				}
				StartCoroutine(GameUiController.myInstant.IECanvasGroupFade(GameUiController.myInstant.effectPanel, false, 2f));
				yield return new WaitForSeconds(2f);

			}
			else
			{
				for (int i = 0; i < charNum; i++)
				{
					// Default teleports run concurrently and are all awaited. Follow links are
					// restored afterwards, and then each target's queue is awaited.
					routine[i] = StartCoroutine(TeleportPlayer(charList[i], tarField[i], vfx));
				}
				for (int i = 0; i < charNum; i++)
				{
					yield return routine[i];
				}
				foreach (CharacterClass target in charList)
				{
					setFollowCharToFollow(target);
				}
				foreach (CharacterClass target in charList)
				{
					yield return waitAllEndQueue(target);
				}

			}

		}
		else if (skillUse.effect == SkillClass.Effect.setDiceStatus)
		{
			SoundController.myInstant.playSE("SE05");
			for (int i = 0; i < charNum; i++)
			{
				// Dice status is applied straight from extraString with no pause, so the next step
				// follows immediately.
				SetDiceStatus(charList[i], skillUse.extraString);
			}
		}
		else if (skillUse.effect == SkillClass.Effect.addStatus)
		{
			// The roll is cast directly to StatusType, so valueStart and valueEnd are enum values.
			// For example, a range of 2 to 2 always applies the status whose underlying value is
			// 2.
			StatusClass.StatusType statType = (StatusClass.StatusType)randomValue;
			GameObject[] allFx = new GameObject[charNum];
			if (charNum > 0)
			{
				SoundController.myInstant.playSE("debuff");
				yield return new WaitForSeconds(0.5f);
			}
			for (int i = 0; i < charNum; i++)
			{

				if (vfx != null)
				{
					allFx[i] = GameObject.Instantiate(vfx) as GameObject;
					allFx[i].transform.position = charList[i].obj.transform.position;
				}
				
				yield return new WaitForSeconds(0.2f);
				// Statuses are applied one at a time after a 0.2-second gap, each lasting
				// roundEffect.
				AddStatus(charList[i], statType, skillUse.roundEffect);
				
			}
			yield return new WaitForSeconds(1f);
		}
		else if (skillUse.effect == SkillClass.Effect.redbull)
		{
			for (int i = 0; i < charNum; i++)
			{
				// The owner of every target gets the redbull walk effect; the sound repeats per
				// target.
				charList[i].playerOwner.walkEff = PlayerClass.WalkEffect.redbull;
				SoundController.myInstant.playSE("Event_redbull");
			}
		}
		else if (skillUse.effect == SkillClass.Effect.callTreasureCard)
		{
			int[] getID = new int[charNum];
			bool isBigChest = false;

			GameObject chestCard = new GameObject();
			GameObject cardPrefab = Resources.Load("Game/UI/ChestDraw/Card", typeof(GameObject)) as GameObject;
			for (int i = 0; i < charNum; i++)
			{
				isBigChest = false;
				// A target standing on a bigChest field draws from the big-chest pool.
				if (thisGame.fieldList[charList[i].onField].fieldType == FieldClass.FieldType.bigChest)
				{
					isBigChest = true;
				}
				getID[i] = InGameChestDraw.myInstant.GetRandomTresure(GetPlayerIndex(charList[i]),isBigChest);
				// Only the local player sees the drawn card. Other players' draws still happen but
				// show nothing here.
				if (charList[i].playerOwner == iamPlayer)
				{
					chestCard = GameObject.Instantiate(cardPrefab) as GameObject;
					chestCard.transform.SetParent(GameUiController.myInstant.effectPanel.transform);
					chestCard.transform.localPosition = new Vector3(700, 0);
					chestCard.transform.localScale = Vector3.one * 1.5f;
					chestCard.transform.localRotation = Quaternion.identity;
					string[] tempString = new string[2];
					// The ID given to FecthCardDetail is offset by 100 for normal chests and 150
					// for big ones. For example, ID 112 from a normal chest becomes 12. The result
					// holds a sprite path at [0] and text at [1].
					if (!isBigChest)
					{
						tempString = InGameChestDraw.myInstant.FecthCardDetail(getID[i] - 100,isBigChest);
					}
					else
					{
						tempString = InGameChestDraw.myInstant.FecthCardDetail(getID[i] - 150,isBigChest);
					}
					
					chestCard.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load(tempString[0], typeof(Sprite)) as Sprite;
					chestCard.transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<UnityEngine.UI.Text>().text = tempString[1];

					GameUiController.myInstant.effectPanel.GetComponent<UnityEngine.UI.Image>().color = Color.clear;
					StartCoroutine(GameUiController.myInstant.IECanvasGroupFade(GameUiController.myInstant.effectPanel, true, 1f));
					
					chestCard.GetComponent<Animator>().SetTrigger("Open");
					SoundController.myInstant.playSE("Coinz");
				}
			}
			yield return new WaitForSeconds(2f);
			StartCoroutine(GameUiController.myInstant.IECanvasGroupFade(GameUiController.myInstant.effectPanel, false, 1f));
			yield return new WaitForSeconds(1f);
			for (int i = 0; i < charNum; i++)
			{
				// Each drawn treasure runs as a non-user skill on its target. These runs are
				// started but not awaited, so they can still be playing after this call moves on.
				StartCoroutine(IESkillEffect(charList[i], SkillData.Instance.getSkillOfflineBySkillID(getID[i]), false));
			}
			yield return new WaitForSeconds(1f);
			Destroy(chestCard);

		}
		else if (skillUse.effect == SkillClass.Effect.dropTrap)
		{
			TrapClass trap;
			GameObject dummy = new GameObject();
			for (int i = 0; i < fieldNum; i++)
			{
				// One trap is made per target field from extraString, and each carries
				// callSkillForTarget as the skill it triggers.
				trap = GenerateTrap(skillUse.extraString);
				// The camera anchor is an empty GameObject at the first target field's path point
				// and is destroyed after all traps are placed.
				dummy.transform.position = fieldList[0].pathNormal[0];
				MyCamcontrol.myInstant.followTran = dummy.transform;
				yield return new WaitForSeconds(1f);

				trap.callSkillID = int.Parse(skillUse.callSkillForTarget);
				if (vfx != null)
				{
					trap.obj = GameObject.Instantiate(vfx) as GameObject;
					if (skillUse.vEffect == SkillClass.VEffect.bombTrap)
					{
						SoundController.myInstant.playSE("placeTrap");	
					}
				}
				else
				{
					trap.obj = new GameObject();
				}
				// The trap object sits at the field's first path point and is registered in that
				// field's trapOnList.
				trap.obj.transform.position = fieldList[i].pathNormal[0];
				fieldList[i].trapOnList.Add(trap);
				yield return new WaitForSeconds(1f);
			}
			Destroy(dummy);
		}
		else if (skillUse.effect == SkillClass.Effect.push)
		{
			int[] targetField = new int[charNum];
			for (int i = 0; i < charNum; i++)
			{
				// Push uses the range bounds as fixed offsets, not a roll: others move by
				// valueStart and the subject by valueEnd. For example, -2 and 3 push targets back
				// 2 and the caster forward 3, clamped to the board.
				if (charList[i] != charSubject)
				{
					targetField[i] = charList[i].onField + skillUse.valueStart;
				}
				else
				{
					targetField[i] = charList[i].onField + skillUse.valueEnd;
				}
				if (targetField[i] < 0)
				{
					targetField[i] = 0;
				}
				else if (targetField[i] >= thisGame.fieldList.Count)
				{
					targetField[i] = (thisGame.fieldList.Count - 1);
				}
			}
			Coroutine[] runRoutine = new Coroutine[charNum];
			GameObject[] allFx = new GameObject[charNum];
			for (int i = 0; i < charNum; i++)
			{
				// Pushed characters run concurrently with the extra 0.5 passed to RunIgnorePlayer.
				// After all are awaited, the destination fields are rearranged.
				runRoutine[i] = StartCoroutine(RunIgnorePlayer(charList[i], targetField[i],0.5f));
			}
			for (int i = 0; i < charNum; i++)
			{
				yield return runRoutine[i];
				if (allFx[i] != null)
				{
					Destroy(allFx[i]);
				}
			}

			for (int i = 0; i < charNum; i++)
			{
				runRoutine[i] = StartCoroutine(IESubFieldMoveForAllExcept(null, targetField[i]));
			}
			for (int i = 0; i < charNum; i++)
			{
				yield return runRoutine[i];
			}
			yield return new WaitForSeconds(1f);

		}
		else if (skillUse.effect == SkillClass.Effect.addWalkValue){
			print("AddWalkvalue =" + randomValue);
			// The walk bonus applies only when the subject is the current-turn player's first
			// character. moveCount never goes below zero; for example, 2 with a roll of -4 becomes
			// 0.
			if(charSubject == thisGame.playerList[thisGame.nowPlayerTurn].characterList[0]){
				playEmotion(charSubject,"bottle");
				SoundController.myInstant.playSE("SE03");
				charSubject.moveCount += randomValue;
				if(charSubject.moveCount < 0){
					charSubject.moveCount = 0;
				}
			}
		}
		else if (skillUse.effect == SkillClass.Effect.followChara)
		{
			if (charNum > 0)
			{
				// Following waits for the skill display to finish, and only a subject not already
				// following anyone attaches.
				yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
				if (charSubject.followingChar == null)
				{
					if (skillUse.extraString == string.Empty)
					{
						// The link is recorded on both sides: the subject's followingChar and the
						// leader's followersCharList.
						charSubject.followingChar = charList[0];
						charList[0].followersCharList.Add(charSubject);	
					}
					else if(skillUse.extraString == "WalkerOnly"){
						// WalkerOnly attaches to the current-turn player's first character, and
						// only if that character is among the targets.
						CharacterClass backMost = thisGame.playerList[thisGame.nowPlayerTurn].characterList[0];
						if(charList.Contains(backMost))
						{
							charSubject.followingChar = backMost;
							backMost.followersCharList.Add(charSubject);	
						}
						
					}
				}
			}
		}
		if (skillUse.nextAction == SkillClass.NextAction.chain)
		{
			// chain runs callSkillForTarget on every target concurrently and waits for all. Only
			// the current-turn player's first character gets a user call, so only that call can
			// focus the camera and run its own nextAction.
			SkillClass skill = SkillData.Instance.getSkillOfflineBySkillID(int.Parse(skillUse.callSkillForTarget));
			Coroutine[] runRoutine = new Coroutine[charNum];
			for (int i = 0; i < charNum; i++)
			{
				bool isNotChain = false;
				if (charList[i] == thisGame.playerList[thisGame.nowPlayerTurn].characterList[0])
				{
					isNotChain = true;
				}
				runRoutine[i] = StartCoroutine(IESkillEffect(charList[i], skill, isNotChain));
			}
			for (int i = 0; i < charNum; i++)
			{
				yield return runRoutine[i];
			}
		}

		// These steps run only in a user call, so nested and chained non-user calls never end the
		// turn or reroll.
		if (skillUse.nextAction != SkillClass.NextAction.normal && isUser)
		{
			if (skillUse.nextAction == SkillClass.NextAction.checkEndTurn)
			{
				// Pet effects are awaited before the owner's end-of-turn check runs.
				yield return StartCoroutine(IEPetEffect());
				checkEndTurn(charSubject.playerOwner);
			}
			else if (skillUse.nextAction == SkillClass.NextAction.checkUnderFoot)
			{
				// checkUnderFoot awaits AddWalkZero for the subject; rollDiceAgain awaits a fresh
				// roll.
				yield return StartCoroutine(AddWalkZero(charSubject));
			}
			else if (skillUse.nextAction == SkillClass.NextAction.rollDiceAgain)
			{
				yield return StartCoroutine(rollDiceAgain());
			}
		}
	}
}
