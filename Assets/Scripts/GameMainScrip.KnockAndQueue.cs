/*
 * Moves board characters between fields and runs each character's queued events. Walks and
 * knockbacks go one field at a time. At each field the code removes the character from that
 * field's charOnList, handles any traps there and positions the character's followers, then
 * re-registers everyone on the landing field. Knockbacks can spread to other players, and the
 * shared knockList stops a character being knocked twice until ClearKnockList empties it.
 * IEStartEventQueue removes a queue entry only after its handler has been started or finished, so
 * the wait helpers see a character as busy until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GameMainScrip : Photon.MonoBehaviour
{
	/// <summary>
	/// Moves the target step by step to tarField without knocking anyone on the way. A positive
	/// time is the total duration, split evenly across the steps. For example, time 2 from field 3
	/// to field 7 gives 0.5 per step. If time is zero or less, the first step's distance sets a
	/// per-step time that is then reused for every step.
	/// </summary>
	IEnumerator RunIgnorePlayer(CharacterClass target, int tarField,float time = 0){
		if(target.onField==tarField)yield break;
		int curField = target.onField;
		int step = curField-tarField;
		int absstep =Mathf.Abs(curField-tarField);
		
		if(target.type==CharacterClass.CharType.player){
			InGameLog.log.LogWalkStep(absstep,GetPlayerIndex(target));
		}
		
		
		// Divides after the early exit above, so absstep is never zero here.
		if(time>0)time/=absstep;
		
		// The target and its followers leave their field lists now and are added to tarField only
		// after the walk, so they are not listed on any field in between.
		thisGame.fieldList[curField].charOnList.Remove(target);
		target.obj.GetComponent<Animation>().Play("Run");
		List<CharacterClass> follower = getAllFollowersChar(target);
		foreach(CharacterClass follow in follower){
			follow.obj.GetComponent<Animation>().Play("Run");
			thisGame.fieldList[follow.onField].charOnList.Remove(follow);
		}
		if(target.onJail){
			target.onJail=false;
			target.obj.GetComponent<Animation>().Play("Idle");
		}
		
		
		
		
		
		
		Vector3 to = Vector3.zero;
		// A positive step means tarField is lower than the current field, so curField counts down.
		for(int i = 0;i<absstep;i++){
			Vector3 from = thisGame.fieldList[curField].pathNormal[0];
			if(step>0){
				curField--;
				to = thisGame.fieldList[curField].pathNormal[0];
			}else if(step<0){
				curField++;
				to = thisGame.fieldList[curField].pathNormal[0];
			}
			FieldClass tempField = thisGame.fieldList[curField];
			target.onField=curField;
			
			if(tempField.trapOnList.Count>0){
				CheckCollectible(target,curField);
				if(DestroyObstracle(curField)){
					InGameLog.log.LogHitObstracle(GetPlayerIndex(target));
				}
			}
			target.obj.GetComponent<UpdateLookAt>().SetLookAt(to);
			if(time<=0)time =CalculateDistTime(from,to,0.1f);
			// Started without yielding; the WaitForSeconds below gives the move and the followers'
			// moves time to finish together.
			StartCoroutine(MoveTo(target.obj,to,time));
			
			for(int j = 0 ; j < follower.Count;j++){
				// Followers head for the field just behind the target. Moving forward, this
				// happens only when curField-(2+j) is non-negative; otherwise they keep the
				// target's own destination.
				if(step>0) to = thisGame.fieldList[curField+1].pathNormal[0];
				else if(step<0&&(curField-(2+j))>=0)to = thisGame.fieldList[curField-1].pathNormal[0];
				follower[j].obj.GetComponent<UpdateLookAt>().SetLookAt(to);
				if(time<=0)time =CalculateDistTime(from,to,0.1f);
				StartCoroutine(MoveTo(follower[j].obj,to,time));
			}
			
			yield return new WaitForSeconds(time);
			
		}
		target.obj.GetComponent<Animation>().Play("Idle");
		target.onField = tarField;
		thisGame.fieldList[tarField].charOnList.Add(target);
		for(int i = 0 ; i < follower.Count;i++){
			follower[i].onField = tarField;
			thisGame.fieldList[tarField].charOnList.Add(follower[i]);
			// Runs once for every follower; with no followers it is never called.
			setFollowCharToFollow(target);
		}
		CheckCollectible(target,tarField);

		yield return new WaitForSeconds(time);
	}

	IEnumerator KnockPlayer(CharacterClass target, int value,float time){
		yield return StartCoroutine(KnockPlayer(target, value,time,false));
	}
	/// <summary>
	/// Knocks the target value fields along the board, or fewer at either end. Any player on a
	/// field it passes is knocked too, each at most once while in knockList. Without impact, each
	/// chained player moves one field in the same direction. With impact, a chained player moves
	/// the distance still left to travel. For example, with knockStep 3, a player met at i = 1 is
	/// knocked 2 fields.
	/// </summary>
	IEnumerator KnockPlayer(CharacterClass target, int value,float time,bool impact){
		int checkProof = CheckCharaWithEffect(target ,SkillClass.Effect.knockProof);
		// A knockProof effect cancels the movement and instead runs the skill whose ID is stored
		// in the proof skill's callSkillForSelf.
		if(checkProof!=-1){
			if(!CheckRepeatKnock(target))knockList.Add(target);
			SkillClass proofSkill = target.skillList[checkProof];
			SkillClass selfSkill = SkillData.Instance.getSkillOfflineBySkillID(int.Parse(proofSkill.callSkillForSelf));
			SoundController.myInstant.playSE("knock_stien");
			yield return StartCoroutine(IESkillEffect(target,selfSkill));

			yield break;

		}


		int knockValue=0;
		int curField = target.onField;
		int targetField = curField+value;
		if(value>0){
			knockValue = 1;
			// Clamps to the last field. For example, with 20 fields, onField 17 and value 5,
			// targetField is 19 and value becomes 3.
			if(targetField>=thisGame.fieldList.Count){
				value = thisGame.fieldList.Count-target.onField;
				targetField = thisGame.fieldList.Count-1;
			}
		}else if(value<0){
			knockValue = -1;
			if(targetField<0){
				value = -target.onField;
				targetField = 0;
			}
		}
		int knockStep = Mathf.Abs(value);
		// A clamped value of zero, at the very edge, leaves the target untouched.
		if(knockStep>0){

			yield return new WaitForSeconds(0.1f);

			if(target.type==CharacterClass.CharType.player){
				InGameLog.log.LogWalkStep(knockStep,GetPlayerIndex(target));
			}
			
			thisGame.fieldList[curField].charOnList.Remove(target);
			target.obj.GetComponent<Animation>().Play("Damage");
			target.onJail=false;
			List<CharacterClass> follower = new List<CharacterClass>();
			// The loop runs knockStep + 1 times. Each pass handles the field it starts on,
			// including the starting field and the landing field. The last pass does not move the
			// target.
			for(int i = 0;i<=knockStep;i++){
				FieldClass tempField = thisGame.fieldList[curField];
				target.onField=curField;
				
				if(tempField.trapOnList.Count>0){
					CheckCollectible(target,curField);
					if(DestroyObstracle(curField)){
						InGameLog.log.LogHitObstracle(GetPlayerIndex(target));
					}
				}
				
				// The count is taken once, and the live Count is rechecked in case the list has
				// shrunk since it was read.
				int charOnList = tempField.charOnList.Count;
				if(charOnList>0){
					for(int j = 0 ;j<charOnList;j++){
						if( (j < tempField.charOnList.Count) && tempField.charOnList[j].type==CharacterClass.CharType.player){
							if(!CheckRepeatKnock(tempField.charOnList[j])){
								knockList.Add(tempField.charOnList[j]);
								int tempknockValue = knockValue;
								if(impact){
									tempknockValue = (knockStep-i)*knockValue;
								}
								// Chained knocks run alongside this one, unawaited, with time 0,
								// so each works out its own step timing.
								StartCoroutine(KnockPlayer(tempField.charOnList[j],tempknockValue,0,impact));
							}
						}
					}
				}
				Vector3 from = thisGame.fieldList[curField].pathNormal[0];
				if(knockValue>0){
					// The bounds checks keep curField on the board even when clamping has left one
					// more pass than there are fields to cross.
					if(curField+1<thisGame.fieldList.Count)curField++;
				}else if(knockValue<0){
					if(curField-1>=0)curField--;
				}
				Vector3 to = thisGame.fieldList[curField].pathNormal[0];
				
				if(time<=0)time =CalculateDistTime(from,to,0.2f);
				
				if(i!=knockStep){
					yield return StartCoroutine(MoveTo(target.obj,to,time));
				}
				
				// Followers are fetched again on every pass, and removing them again from their
				// field list is harmless when they are already gone.
				follower = getAllFollowersChar(target);
				foreach(CharacterClass follow in follower){
					follow.obj.GetComponent<Animation>().Play("Run");
					thisGame.fieldList[follow.onField].charOnList.Remove(follow);
				}
				
				for(int j = 0 ; j < follower.Count;j++){
					if(knockValue>0){ if(curField-1>=0) to = thisGame.fieldList[curField-1].pathNormal[0]; }
					else if(knockValue<0&&(curField-(2+j))>=0)to = thisGame.fieldList[curField-1].pathNormal[0];
					follower[j].obj.GetComponent<UpdateLookAt>().SetLookAt(to);
					if(time<=0)time =CalculateDistTime(from,to,0.1f);
					StartCoroutine(MoveTo(follower[j].obj,to,time));
				}
				
			}
			target.obj.GetComponent<Animation>().Play("Idle");
			target.onField = targetField;
			thisGame.fieldList[targetField].charOnList.Add(target);
			for(int i = 0 ; i < follower.Count;i++){
				follower[i].onField = targetField;
				thisGame.fieldList[targetField].charOnList.Add(follower[i]);
				setFollowCharToFollow(target);
			}
			
			yield return new WaitForSeconds(time);
			
		}
		
		
	}
	void ClearKnockList(){
		knockList.Clear();
	}
	/// <summary>
	/// Compares by reference, so only the same CharacterClass instance counts as already knocked.
	/// </summary>
	bool CheckRepeatKnock(CharacterClass tar){
		bool isRepeat = false;
		for(int i = 0 ; i < knockList.Count;i++){
			if(knockList[i]==tar){
				isRepeat = true;
				break;
			}
		}

		return isRepeat;
	}
	
	/// <summary>
	/// Throws the target to the first field in fieldList, handles that field, then removes that
	/// entry from the caller's list and hops to the next. Only the final field registers the target
	/// in its charOnList. Later hops start unawaited, so a caller yielding on this coroutine
	/// resumes after the first hop and its 0.1 s pause.
	/// </summary>
	IEnumerator QuakePlayer (CharacterClass target,List<int> fieldList){
		Vector3 pos = thisGame.fieldList[fieldList[0]].pathNormal[0];
		yield return StartCoroutine(ProjectileTo(target,pos));
		
		CheckCollectible(target,fieldList[0]);
		InGameLog.log.LogHitObstracle(GetPlayerIndex(target));
		if(DestroyObstracle(fieldList[0])){
			InGameLog.log.LogHitObstracle(GetPlayerIndex(target));
		}
		
		if(fieldList.Count==1){
			target.onField = fieldList[0];
			thisGame.fieldList[target.onField].charOnList.Add(target);
		}else{
			fieldList.RemoveAt(0);
			yield return new WaitForSeconds(0.1f);
			
			
			StartCoroutine(QuakePlayer(target,fieldList));
			
		}
		
	}
	
	
	
	
	/// <summary>
	/// Removes every obstacle-type trap on the field, with a sound and a particle that is destroyed
	/// after one second. Returns whether at least one obstacle was found.
	/// </summary>
	bool DestroyObstracle(int fieldNum){
		
		
		bool check = false;
		for(int i = 0 ; i < thisGame.fieldList[fieldNum].trapOnList.Count ; i++){
			TrapClass te = thisGame.fieldList[fieldNum].trapOnList[i];
			if(te.trapType==TrapClass.TrapType.obstracle){
				check = true;
				SoundController.myInstant.playSE("hit_ob");
				GameObject holly = (GameObject)Instantiate(Resources.Load("Game/particle/getCoin"),te.obj.transform.position,Quaternion.identity);
				Destroy(holly,1);
				
				
				Destroy(te.obj);
				thisGame.fieldList[fieldNum].trapOnList.Remove(te);
				// Steps the index back because Remove shifted the next trap into slot i.
				i--;
				
			}
		}

		return check;
	}
	/// <summary>
	/// Removes only the first underfoot trap and returns its callSkillID, or -1 when the field has
	/// none.
	/// </summary>
	int CheckUnderfootTrap(int fieldNum){
		int skillId = -1;
		for(int i = 0 ; i < thisGame.fieldList[fieldNum].trapOnList.Count ; i++){
			TrapClass te = thisGame.fieldList[fieldNum].trapOnList[i];
			if(te.trapType==TrapClass.TrapType.underfoot){
				SoundController.myInstant.playSE("hit_ob");
				GameObject holly = (GameObject)Instantiate(Resources.Load("Game/particle/getCoin"),te.obj.transform.position,Quaternion.identity);
				Destroy(holly,1);
				
				
				Destroy(te.obj);
				skillId = te.callSkillID;
				thisGame.fieldList[fieldNum].trapOnList.Remove(te);
				break;
			}
		}
		return skillId;
		
	}



	
	/// <summary>
	/// Carries the target walkStep fields, clamped to the board. Followers, and every character on
	/// each field passed, become children of the target and ride along. At the end they are all
	/// dropped on the landing field and re-parented to the scene root.
	/// </summary>
	public IEnumerator StartRedbullEvent(CharacterClass target ,int walkStep){
		
		
		int curField = target.onField;
		int tarField =curField+walkStep;
		if(tarField>=thisGame.fieldList.Count){
			tarField =thisGame.fieldList.Count-1;
		}else if(tarField<0){
			tarField = 0;
		}
		int step = curField-tarField;
		int absstep =Mathf.Abs(step);
		
		
		thisGame.fieldList[curField].charOnList.Remove(target);
		target.obj.GetComponent<Animation>().Play("Run");
		SoundController.myInstant.playSE("Event_redbull");
		List<CharacterClass> follower = getAllFollowersChar(target);
		foreach(CharacterClass follow in follower){
			follow.obj.GetComponent<Animation>().Play("Run");
			thisGame.fieldList[follow.onField].charOnList.Remove(follow);
			// Followers walk to the target one after another, 0.2 s each, before the run begins.
			yield return StartCoroutine(MoveTo(follow.obj,target.obj.transform.position,0.2f));
			follow.obj.transform.parent= target.obj.transform;
			follow.obj.GetComponent<Animation>().Play("Idle");
		}
		int charNum = thisGame.fieldList[curField].charOnList.Count;
		if(charNum>0){

			for(int j = 0 ;j<charNum;j++){
				CharacterClass tempChar = thisGame.fieldList[curField].charOnList[j];
				if(tempChar.onJail){
					tempChar.onJail=false;
					tempChar.obj.GetComponent<Animation>().Play("Idle");
				}
				follower.Add(tempChar);
				tempChar.obj.transform.parent= target.obj.transform;
				// Zero local position stacks the picked-up character on the target while it stays
				// a child.
				tempChar.obj.transform.localPosition= Vector3.zero;
			}
			for(int j = 0 ;j<charNum;j++){
				thisGame.fieldList[curField].charOnList.Clear();
			}
		}
		
		
		
		
		
		
		Vector3 to = Vector3.zero;
		for(int i = 0;i<absstep;i++){
			Vector3 from = thisGame.fieldList[curField].pathNormal[0];
			if(step>0){
				curField--;
				to = thisGame.fieldList[curField].pathNormal[0];
			}else if(step<0){
				curField++;
				to = thisGame.fieldList[curField].pathNormal[0];
			}
			FieldClass tempField = thisGame.fieldList[curField];
			target.onField=curField;
			
			if(tempField.trapOnList.Count>0){
				CheckCollectible(target,curField);
				if(DestroyObstracle(curField)){
					InGameLog.log.LogHitObstracle(GetPlayerIndex(target));
				}
			}
			target.obj.GetComponent<UpdateLookAt>().SetLookAt(to);
			float time =CalculateDistTime(from,to,0.1f);
			// Each step is awaited before anyone on the newly reached field is picked up.
			yield return StartCoroutine(MoveTo(target.obj,to,time));



			charNum = tempField.charOnList.Count;
			if(charNum>0){
				for(int j = 0 ;j<charNum;j++){
					CharacterClass tempChar = tempField.charOnList[j];
					if(tempChar.onJail){
						tempChar.onJail=false;
						tempChar.obj.GetComponent<Animation>().Play("Idle");
					}
					follower.Add(tempChar);
					tempChar.obj.transform.parent= target.obj.transform;
					tempChar.obj.transform.localPosition= Vector3.zero;
				}
				tempField.charOnList.Clear();
			}

		}
		target.obj.GetComponent<Animation>().Play("Idle");
		target.onField = tarField;

		thisGame.fieldList[tarField].charOnList.Add(target);
		for(int i = 0 ; i < follower.Count;i++){
			follower[i].onField = tarField;
			thisGame.fieldList[tarField].charOnList.Add(follower[i]);
			follower[i].obj.transform.parent = transform.root;
		}
		setFollowCharToFollow(target);
		// Passing null applies the sub-field layout to every character now on tarField.
		yield return StartCoroutine(IESubFieldMoveForAllExcept(null,tarField));
	}




	/// <summary>
	/// Runs the head of the queue until the queue is empty. Walks, field effects, waits and skills
	/// are yielded and finish first. Lucky draws, chest draws and supply drops are only started, so
	/// the queue moves on at once. Types not listed here are dropped without action.
	/// </summary>
	IEnumerator IEStartEventQueue(CharacterClass subjectChar){
		while(subjectChar.queueList.Count!=0){
			
			QueueClass tempQueue = subjectChar.queueList[0];
			if(tempQueue.type == QueueClass.Type.walkValue){
				yield return IEWalking(tempQueue.value,tempQueue.character);
			}else if(tempQueue.type == QueueClass.Type.walkToField){
				yield return IEWalkingToFieldQueue(tempQueue);
			}else if(tempQueue.type == QueueClass.Type.endWalk){
				yield return IEEndWalk(tempQueue);
			}else if(tempQueue.type == QueueClass.Type.ladder){
				yield return IEFieldEffectLadder(tempQueue.character);
			}else if(tempQueue.type == QueueClass.Type.snake){
				yield return IEFieldEffectSnake(tempQueue.character);
			}else if(tempQueue.type == QueueClass.Type.jail){
				yield return IEFieldEffectJail(tempQueue.character);
			}else if(tempQueue.type ==QueueClass.Type.waitAllFollowEndQueue){
				yield return waitAllFollowEndQueue(tempQueue.character);
			}else if(tempQueue.type ==QueueClass.Type.luckyDraw){
				if(thisGame.mainMode == MainGameClass.MainMode.tutorial){
					// In tutorial mode, at these event steps, the draw is replaced by a tutorial
					// and the owner is marked not ready.
					if(thisGame.nowEventGameInt==80){
						tempQueue.character.playerOwner.ready =false;
						showTutorial();
					}else{
						StartCoroutine(IEFieldEffectLuckyDraw(tempQueue.character));
					}
				}else{
					StartCoroutine(IEFieldEffectLuckyDraw(tempQueue.character));
				}
			}else if(tempQueue.type ==QueueClass.Type.chestDraw){
				if(thisGame.mainMode == MainGameClass.MainMode.tutorial){
					if(thisGame.nowEventGameInt==300){
						tempQueue.character.playerOwner.ready =false;
						showTutorial();
					}else{
						StartCoroutine(IEFieldEffectChestDraw(tempQueue.character,tempQueue.value));
					}
				}else{
					StartCoroutine(IEFieldEffectChestDraw(tempQueue.character,tempQueue.value));
				}
			}else if(tempQueue.type ==QueueClass.Type.useSkill){
				SkillClass tempSkill = SkillData.Instance.getSkillOfflineBySkillID(tempQueue.value);
				// The skill is levelled by the queue owner's level but applied to the entry's
				// character.
				tempSkill=SkillData.Instance.ModifySkillLevel(tempSkill,subjectChar.lv);
				yield return StartCoroutine(IESkillEffect(tempQueue.character,tempSkill));
			}else if(tempQueue.type ==QueueClass.Type.getSupplyDrop){
				StartCoroutine(IEStartSupply(tempQueue.character));
			}
			subjectChar.queueList.RemoveAt(0);
		}
		
	}
	IEnumerator waitAllEndQueue(CharacterClass subjectChar){
		while (checkThisCharOrFollowOnQueue(subjectChar)) {
			yield return null;
		}
	}
	/// <summary>
	/// Waits until no direct follower, or any follower of theirs, has queued events. It always
	/// waits at least one frame. subjectChar is left out because this runs from its own queue,
	/// which still holds the current entry; waitAllEndQueue would never finish there.
	/// </summary>
	IEnumerator waitAllFollowEndQueue(CharacterClass subjectChar){
		bool someOnQueue =true;
		while(someOnQueue){
			someOnQueue=false;
			foreach(CharacterClass tempChar in subjectChar.followersCharList){
				if(checkThisCharOrFollowOnQueue(tempChar)){
					someOnQueue=true;
					break;
				}
			}
			yield return null;
		}

	}
	bool checkThisCharOrFollowOnQueue(CharacterClass senderChar){
		if (senderChar.queueList.Count != 0)
			return true;
		
		List<CharacterClass> follower =getAllFollowersChar(senderChar);
		foreach(CharacterClass tempChar in follower){
			if(tempChar.queueList.Count!=0){
				return true;
			}
		}

		return false;
	}
}
