using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class GameMainScrip : Photon.MonoBehaviour {

	/// <summary>
	/// Counts ready players against thisGame.maxPlayer rather than the list's Count. Once the count
	/// matches, it sorts playerList by each player's index field. While still in the selectWhoFirst
	/// phase, it also starts the game proper. The list refresh at the end runs on every call,
	/// whether or not everyone is ready.
	/// </summary>
	public void selfCheckAllPlayerReady () {
		int allReadyCount = 0;
		for (int i = 0; i < thisGame.playerList.Count; i++) {
			if(thisGame.playerList[i].ready) allReadyCount++;
		}

		if(allReadyCount == thisGame.maxPlayer){
			int indexCount = 0;
			List<PlayerClass> newPlayerList = new List<PlayerClass>();

			// Copies the players into a scratch list so that playerList can be cleared and rebuilt
			// in index order.
			for (int i = 0; i < thisGame.playerList.Count; i++) {
				PlayerClass player = thisGame.playerList[i];
				newPlayerList.Add (player);
			}
			thisGame.playerList.Clear ();

			// Sorts by repeated scanning. Each time the player with the next expected index is
			// found, it is appended and i is set to -1, so the scan restarts from the front.
			// Example: stored indices [2,0,1] find 0 at position 1, then 1 at position 2, then 2
			// at position 0, giving [0,1,2].
			for (int i = 0; i < newPlayerList.Count; i++) {
				PlayerClass player = newPlayerList[i];
				if (player.index == indexCount) {
					thisGame.playerList.Add (player);
					indexCount++;
					i = -1;
				}
			}
			newPlayerList.Clear ();

			// The phase guard makes the start-up sequence run only once. Later calls in other
			// phases only reorder and refresh the list.
			if (thisGame.gamePhase == MainGameClass.GamePhase.selectWhoFirst) {
				InGameTimeManager.myInstant.stopCountTime();
				thisGame.gamePhase = MainGameClass.GamePhase.gameing;
				thisGame.gameStage = MainGameClass.GameStage.eventing;
				GameUiController.myInstant.preEndSelectWhoPlayFirst();
				setUpAllCharacter();
				InGamePlayerList.myInstant.SetPlayerListColor();
				InGamePlayerInfo.myInstant.PrepareAsset();
				StartCoroutine(InGameLog.log.InitialGameLog());
			}
		}

		InGamePlayerList.myInstant.UpdateAll ();
	}

	/// <summary>
	/// Builds a random permutation of 0..maxPlayer-1 by drawing from a shrinking pool. Random.Range
	/// with ints excludes its upper bound, so each draw picks a valid remaining slot. Example with
	/// 3 players: pool [0,1,2], draw 1 gives "1,", pool [0,2], draw 2 gives "1,2,", and the last
	/// draw gives "1,2,0,". Every number is followed by a comma, including the last.
	/// </summary>
	private void masterShufflingFirstCard () {
		List<int> randomList = new List<int>();
		for (int i = 0; i < thisGame.maxPlayer; i++) {
			randomList.Add(i);
		}
			

		string outputRan = string.Empty;
		for (int i = 0; i < thisGame.maxPlayer; i++) {
			int randomIndex = Random.Range(0, randomList.Count);
			outputRan += randomList[randomIndex] + ",";
			randomList.RemoveAt(randomIndex);
		}

		// In tutorial mode the random result is discarded and replaced with a fixed string before
		// sending.
		if (thisGame.mainMode == MainGameClass.MainMode.tutorial) {
			outputRan = "0,0,";
		}

		Debug.Log ("frist = " + outputRan);
		MyPUN.myInstant.masterSendStartWhoFirstToAllPlayer (outputRan);
	}





	/// <summary>
	/// Matches the Photon player to a game player by comparing playerID with the "UserID" custom
	/// property as a string. FindIndex returns -1 when nobody matches, and then nothing changes.
	/// </summary>
	public void playerReconnect (PhotonPlayer player) {
		int indexPlayerWhoDisconnect = thisGame.playerList.FindIndex(delegate(PlayerClass obj) {
				return obj.playerID.Equals(player.CustomProperties["UserID"].ToString());
			}
		);
		Debug.Log ("player Index " + indexPlayerWhoDisconnect + " is Reconnect");
		if (indexPlayerWhoDisconnect >= 0) {
			thisGame.playerList[indexPlayerWhoDisconnect].playerStatus = PlayerClass.PlayerStatus.reconnect;
			InGamePlayerList.myInstant.UpdateConnectStatus();
		}
	}

	public void playerDisconnect (PhotonPlayer player) {
		// Disconnect bookkeeping happens only while this client is itself still connected to
		// Photon.
		if(PhotonNetwork.connected){
			int indexPlayerWhoDisconnect = thisGame.playerList.FindIndex(delegate(PlayerClass obj) {
					return obj.playerID.Equals(player.CustomProperties["UserID"].ToString());
				}
			);
			Debug.Log ("player Index " + indexPlayerWhoDisconnect + " is Disconnect");
			if (indexPlayerWhoDisconnect >= 0) {
				// A player already marked as having left keeps that status instead of being
				// downgraded to disconnect.
				if (thisGame.playerList[indexPlayerWhoDisconnect].playerStatus != PlayerClass.PlayerStatus.leave) {
					thisGame.playerList[indexPlayerWhoDisconnect].playerStatus = PlayerClass.PlayerStatus.disconnect;
				}
				// Marking the disconnected player ready means they still count toward the total in
				// selfCheckAllPlayerReady.
				thisGame.playerList[indexPlayerWhoDisconnect].ready = true;
				InGamePlayerList.myInstant.UpdateConnectStatus();
			}
		}
	}

	/// <summary>
	/// Unity calls this when the app gains or loses focus. After the game has ended it returns at
	/// once; otherwise it only writes log lines.
	/// </summary>
	void OnApplicationFocus(bool hasFocus) {
		if (thisGame.gamePhase == MainGameClass.GamePhase.endGame) {
			return;
		}

		Debug.Log ("----OnApplicationFocus = " + hasFocus + "---");
		if (hasFocus) {
			if(!PhotonNetwork.connected){
				Debug.Log("in focus");
			}
		}
	}






	/// <summary>
	/// Photon callback: on reaching the lobby, this client immediately tries to join the room named
	/// in thisRoomName.
	/// </summary>
	public void OnJoinedLobby() {
		Debug.Log("OnJoinedLobby");
		PhotonNetwork.JoinRoom(thisRoomName);
	}

	/// <summary>
	/// After joining, this script's coroutines are stopped through myStopAllCoroutines and the
	/// current scene is reloaded by name.
	/// </summary>
	public void OnJoinedRoom()
	{
		Debug.Log("OnJoinedRoom");

		myStopAllCoroutines ();
		Application.LoadLevel (Application.loadedLevelName);
	}

	/// <summary>
	/// A failed room join sends the player back to the scene named MainScene.
	/// </summary>
	public void OnPhotonJoinRoomFailed(object[] codeAndMsg) {
		Debug.Log("OnPhotonJoinRoomFailed");
		Application.LoadLevel("MainScene");
	}

	/// <summary>
	/// Reaching Photon's concurrent-user limit is handled the same way as a failed join, with a
	/// return to MainScene.
	/// </summary>
	public void OnPhotonMaxCccuReached() {
		Debug.Log("OnPhotonMaxCccuReached");
		Application.LoadLevel("MainScene");
	}






	/// <summary>
	/// Maps the current tutorial step to a tutorial display coroutine. Steps 30 and 120 are first
	/// advanced to 40 and 130, and that new value is what gets shown. Step values not listed here
	/// do nothing.
	/// </summary>
	public void showTutorial () {
		Debug.Log ("main show Tutorial = " + thisGame.nowEventGameInt);
		if (thisGame.nowEventGameInt == 10) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 30) {
			thisGame.nowEventGameInt = 40;
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 50) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 60) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 70) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 80) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 90) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 100) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 120) {
			thisGame.nowEventGameInt = 130;
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 140) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 150) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 170) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 200) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 240) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 280) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 300) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 320) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 330) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 370) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 380) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 390) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 400) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
		else if (thisGame.nowEventGameInt == 410) {
			StartCoroutine(InGameTutorial.myInstant.IEshowTutorial(GameMainScrip.myInstant.thisGame.nowEventGameInt));
		}
	}

	/// <summary>
	/// Advances the tutorial state machine when a tutorial panel closes. Each branch stores the
	/// next step and then starts the scripted action for it. Steps 50 and 280 call changeTurn
	/// without changing the step value. Unlisted steps do nothing.
	/// </summary>
	public void hideTutorial () {
		Debug.Log ("main hide Tutorial = " + thisGame.nowEventGameInt);
		if (thisGame.nowEventGameInt == 0) {
			// Step 0 moves straight on to step 10 and shows its panel in the same call.
			thisGame.nowEventGameInt = 10;
			showTutorial ();
		}
		else if (thisGame.nowEventGameInt == 10) {
			thisGame.nowEventGameInt = 20;
			// In tutorial mode the shuffle always sends the fixed order string.
			masterShufflingFirstCard ();
		}
		else if (thisGame.nowEventGameInt == 50) {
			changeTurn ();
		}
		else if (thisGame.nowEventGameInt == 60) {
			thisGame.nowEventGameInt = 70;
		}
		else if (thisGame.nowEventGameInt == 70) {
			thisGame.nowEventGameInt = 80;
			// The scripted roll is two equal dice, 5 and 5. IEStartEventWithRolldice therefore
			// treats it as a double and player 0 moves 10 fields, before any status or walk-effect
			// changes.
			List<int> diceScoreList = new List<int> ();
			diceScoreList.Add (5);
			diceScoreList.Add (5);
			StartCoroutine (IEStartEventWithRolldice (0, diceScoreList));
		}
		else if (thisGame.nowEventGameInt == 80) {
			thisGame.nowEventGameInt = 90;
			StartCoroutine (IEFieldEffectLuckyDraw (iamPlayer.characterList [0]));
		}
		else if (thisGame.nowEventGameInt == 90) {
			thisGame.nowEventGameInt = 100;
			StartCoroutine(IEStartEventWithCard(3));
		}
		else if (thisGame.nowEventGameInt == 100) {
			thisGame.nowEventGameInt = 110;

			changeTurn();
		}
		else if (thisGame.nowEventGameInt == 130) {
			thisGame.nowEventGameInt = 140;
			showTutorial ();
		}
		else if (thisGame.nowEventGameInt == 150) {
			thisGame.nowEventGameInt = 155;
			changeTurn();
		}
		else if (thisGame.nowEventGameInt == 170) {
			thisGame.nowEventGameInt = 180;
			changeTurn();
		}
		else if (thisGame.nowEventGameInt == 200) {
			thisGame.nowEventGameInt = 210;
			// Another scripted double for player 0, this time 3 and 3, giving 6 steps.
			List<int> diceScoreList = new List<int> ();
			diceScoreList.Add (3);
			diceScoreList.Add (3);
			StartCoroutine (IEStartEventWithRolldice (0, diceScoreList));
		}
		else if (thisGame.nowEventGameInt == 240) {
			thisGame.nowEventGameInt = 250;
			changeTurn ();
		}
		else if (thisGame.nowEventGameInt == 280) {
			changeTurn();
		}
		else if (thisGame.nowEventGameInt == 300) {
			thisGame.nowEventGameInt = 310;
			StartCoroutine (IEFieldEffectChestDraw (iamPlayer.characterList [0], 0));
		}
		else if (thisGame.nowEventGameInt == 370) {
			thisGame.nowEventGameInt = 380;
			showTutorial ();
		}
		else if (thisGame.nowEventGameInt == 380) {
			thisGame.nowEventGameInt = 390;
			changeTurn ();
		}
		else if (thisGame.nowEventGameInt == 390) {
			thisGame.nowEventGameInt = 400;
			// These dice are unequal (4 and 3), so player 1 moves 7 without earning an extra turn.
			List<int> diceScoreList = new List<int> ();
			diceScoreList.Add (4);
			diceScoreList.Add (3);
			StartCoroutine (IEStartEventWithRolldice (1, diceScoreList));
		}
		else if (thisGame.nowEventGameInt == 410) {
			thisGame.nowEventGameInt = 420;
			StartCoroutine (IECallWinEffect ());
		}
	}
		

	/// <summary>
	/// Spawns the map prefab only on the first call, scaled 20 times, and reads the PointerGroup
	/// child from it. After that it places a visual object for every trap on every field.
	/// </summary>
	private void setUpMap () {
		if (mapObj == null) {
			mapObj = (GameObject)Instantiate (Resources.Load("Game/Map/Map" + thisGame.map), new Vector3(0,0,0), Quaternion.identity);
			mapObj.transform.localScale = new Vector3(20, 20, 20);
			pointerGroupTran = mapObj.transform.Find("PointerGroup");
		}

		for (int i = 0; i < thisGame.fieldList.Count; i++) {
			// Pointer children are matched to fields by position. The PointerGroup's child order
			// must follow fieldList, and it needs at least as many children as there are fields.
			Transform fieldPointerTran = pointerGroupTran.GetChild(i);
			FieldClass tempField = thisGame.fieldList[i];
			List<TrapClass> trapOnList = tempField.trapOnList;
			if (tempField.fieldType == FieldClass.FieldType.chest || tempField.fieldType == FieldClass.FieldType.bigChest ||  tempField.fieldType == FieldClass.FieldType.endSnake) {
				tempField.obj = fieldPointerTran.GetComponent<FieldSetup> ().getObjectOnField ();
			}

			for (int j = 0; j < trapOnList.Count; j++) {
				TrapClass tempTrap = trapOnList[j];
				if (tempTrap.trapType == TrapClass.TrapType.coin) {
					// Coins and materials sit 0.2 above the last point of the field's normal path,
					// which is the field's resting spot.
					GameObject coinObject = (GameObject)Instantiate (Resources.Load ("Game/Prefab/Coin"), tempField.pathNormal [tempField.pathNormal.Count - 1] + new Vector3 (0, 0.2f, 0), Quaternion.identity);
					tempTrap.obj = coinObject;
					coinObject.transform.SetParent (objectGroup);
					// Coin animations are staggered by field index. A coin on field 5 starts
					// rotating after 1.0 s.
					StartCoroutine(playCoinAnimateAfter(coinObject, (i * 0.2f)));
				}
				else if (tempTrap.trapType == TrapClass.TrapType.material) {
					GameObject materialObj = (GameObject)Instantiate (Resources.Load ("3D/Resource_obj/Resource_Group"), tempField.pathNormal [tempField.pathNormal.Count - 1] + new Vector3 (0, 0.2f, 0), Quaternion.identity);

					// The sprite name is the trap value padded to four digits, so value 7 loads
					// "CraftUI0007".
					materialObj.GetComponentInChildren<SpriteRenderer> ().sprite = LoadingAssetBundle.Instance.LoadSpriteABs ("CraftUI" + tempTrap.trapValue.ToString ("D4"));
					tempTrap.obj = materialObj;
					materialObj.transform.SetParent (objectGroup);
				}
				else if (tempTrap.trapType == TrapClass.TrapType.obstracle) {
					// An obstacle faces the start of the previous field. This assumes obstacle
					// traps are never on field 0, because fieldList[-1] would throw.
					FieldClass lookField = thisGame.fieldList [i - 1];
					GameObject obstracleObject = (GameObject)Instantiate (Resources.Load ("Game/Prefab/Obstarcle/obstarcle1"), tempField.pathNormal [tempField.pathNormal.Count - 1], Quaternion.identity);
				
					obstracleObject.transform.LookAt (lookField.pathNormal[0]);
					tempTrap.obj = obstracleObject;
					obstracleObject.transform.SetParent (objectGroup);

				}
				else if (tempTrap.trapType == TrapClass.TrapType.supply) {
					GameObject supplyDropsObject = (GameObject)Instantiate (Resources.Load ("Game/Prefab/SupplyDrops/SupplyDrops"));
					supplyDropsObject.transform.SetParent (objectGroup);
					// The supply drop is positioned locally under objectGroup at the field's first
					// path point, raised 0.5. It starts at zero scale, so it stays invisible until
					// something else scales it up.
					supplyDropsObject.transform.localPosition = thisGame.fieldList[i].pathNormal[0] + new Vector3 (0, 0.5f, 0);
					supplyDropsObject.transform.localScale = new Vector3 (0, 0, 0);
					supplyDropsObject.transform.localRotation = Quaternion.identity;
					tempTrap.obj = supplyDropsObject;	
				}
				else if (tempTrap.trapType != TrapClass.TrapType.none) {
					// Any other trap type except none is treated as a skill trap. Its visual
					// effect comes from the skill data looked up by trapId.
					SkillClass tempSkillTrap = SkillData.Instance.getSkillOfflineBySkillID(tempTrap.trapId);
					GameObject trapObject = (GameObject)Instantiate (GetVEffectObject (tempSkillTrap.vEffect), tempField.pathNormal [tempField.pathNormal.Count - 1], Quaternion.identity);
					tempTrap.obj = trapObject;
					trapObject.transform.SetParent (objectGroup);
				}
			}
		}
				

		// The pointer markers are only needed to locate fields and their objects, so the group is
		// destroyed after the loop.
		Destroy (pointerGroupTran.gameObject);
	}

	private IEnumerator playCoinAnimateAfter (GameObject coinObj, float delayTime) {
		yield return new WaitForSeconds (delayTime);
		coinObj.GetComponent <Animator>().Play("coinRotation");
	}










	/// <summary>
	/// Spawns a model for every character in the game and records it on its field. It also attaches
	/// ground and overhead canvases. Each hero's transform is collected per player and handed to
	/// the name-tag system.
	/// </summary>
	private void setUpAllCharacter () {
		// The array is sized by player count but filled by playerOwner.index, so owner indices
		// must be less than the number of players.
		Transform[] cameraConTran = new Transform[thisGame.playerList.Count];

		for (int i = 0; i < thisGame.allCharInGameList.Count; i++) {
			CharacterClass tempChar = thisGame.allCharInGameList[i];
			// A character stands at the end of its field and faces the first point of the next
			// field. This means no character can start on the last field.
			FieldClass stayCharField = thisGame.fieldList[tempChar.onField];
			Vector3 stayChar = stayCharField.pathNormal[stayCharField.pathNormal.Count - 1];
			FieldClass lookCharField = thisGame.fieldList[tempChar.onField + 1];
			Vector3 lookChar = lookCharField.pathNormal[0];
			int charID = tempChar.id;

			GameObject charObject;
			if (tempChar.type == CharacterClass.Type.hero) {
				charObject = LoadingAssetBundle.Instance.InstantiateABs ("Hero" + charID.ToString ("D4"), stayChar, Quaternion.identity);
				charObject.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
				charObject.name = "CharGameId" + tempChar.inGameid + " is Char for player " + tempChar.playerOwner.index;

				// Only heroes fill the camera array, so pets never take a player's slot. If a
				// player owned more than one hero, the last one processed would win.
				cameraConTran [tempChar.playerOwner.index] = charObject.transform;
			}
			else {
				charObject = LoadingAssetBundle.Instance.InstantiateABs ("Pet" + charID.ToString ("D4"), stayChar, Quaternion.identity);
				charObject.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
				charObject.name = "CharGameId" + tempChar.inGameid + " is Pet for player " + tempChar.playerOwner.index;
			}
			tempChar.obj = charObject;

			stayCharField.charOnList.Add (tempChar);
			charObject.transform.LookAt (lookChar);
			charObject.AddComponent<UpdateLookAt>();
			StartCoroutine (IESubFieldMoveForAllExcept(null, tempChar.onField));


			//underChar
			GameObject underCharConObj = (GameObject)Instantiate (Resources.Load ("Game/Prefab/followChar/underCharCanvas"));
			underCharConObj.transform.SetParent (charObject.transform);
			underCharConObj.transform.localPosition = new Vector3 (0, 0.1f, 0);
			underCharConObj.transform.localScale = new Vector3 (1, 1, 1);
			// Rotating 90 degrees about X lays the canvas flat on the ground under the character.
			underCharConObj.transform.localRotation = Quaternion.Euler (90, 0, 0);
			// Child 1 is tinted with the owner's colour from colorList by player index, then
			// hidden. The roll and walk coroutines also hide it when movement begins.
			underCharConObj.transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().color = InGamePlayerList.myInstant.colorList[tempChar.playerOwner.index];
			underCharConObj.transform.GetChild(1).gameObject.SetActive(false);
			tempChar.underCharObj = underCharConObj;

			//followChar
			GameObject followCharConObj = (GameObject)Instantiate (Resources.Load ("Game/Prefab/followChar/followCharCanvas"));
			followCharConObj.transform.SetParent (charObject.transform);
			followCharConObj.transform.localPosition = new Vector3 (0, 1f, 0);
			followCharConObj.transform.localScale = new Vector3 (1, 1, 1);
			followCharConObj.transform.localRotation = Quaternion.identity;
			tempChar.followCharObj = followCharConObj;
		}

		InGameNameTag.myInstant.Initial (cameraConTran);
	}

	//----------------------event movement
	public IEnumerator IEStartEventWithRolldice (int playerIndex, List<int> diceScoreList) {
		turnArrowObj [thisGame.nowPlayerTurn].SetActive (false);
		CharacterClass charWalker = thisGame.playerList[playerIndex].characterList[0];
		charWalker.underCharObj.transform.GetChild(1).gameObject.SetActive(false);
		PlayerClass tempPlayerWalk = thisGame.playerList[playerIndex];
		int firstWalkScore = 0;
		int checkScoreDice = -1;
		bool outJailBool = false;
		bool doublePlusBool = false;
		// A roll counts as a double only if every die equals the first one. With a single die the
		// else branch never runs, so one die can never be a double. Example: [5,5] gives 10 with a
		// double; [4,3] gives 7 without one.
		for (int i = 0; i < diceScoreList.Count; i++) {
			firstWalkScore += diceScoreList[i];
			if (i == 0) {
				checkScoreDice = diceScoreList[i];
			} else {
				if (checkScoreDice == diceScoreList[i]) {
					outJailBool = true;
					doublePlusBool = true;
				} else {
					outJailBool = false;
					break;
				}
			}
		}


		// The log receives the raw dice sum, before judgement, slow or direction changes.
		InGameLog.log.LogRollDice (firstWalkScore);

		if (charWalker.nowStatusList.Count > 0) {
			// Judgement is applied before slow, so slow always shrinks the size of the move
			// whichever way it points.
			if(CheckAilment(charWalker, StatusClass.StatusType.judgement)) {
				firstWalkScore *= -1;
			}

			if(CheckAilment(charWalker, StatusClass.StatusType.slow)) {
				// Each slow status reduces the size of the move by its value, and the move is
				// clamped so it never crosses zero. Example: 10 with slow 3 gives 7; -10 with slow
				// 3 gives -7; 10 with slow 12 gives 0.
				foreach (StatusClass status in charWalker.nowStatusList) {
					if(status.type == StatusClass.StatusType.slow) {
						if( firstWalkScore > 0) {
							firstWalkScore -= status.statusValue;
							if(firstWalkScore < 0) firstWalkScore = 0;
						} else if(firstWalkScore < 0) {
							firstWalkScore += status.statusValue;
							if(firstWalkScore > 0) firstWalkScore = 0;
						}
					}
				}
			}
		}

		// Rolling a double while jailed frees the character, but the double then grants no extra
		// turn.
		if (outJailBool && charWalker.onJail) {
			InGameLog.log.LogEscapeTrap ();
			charWalker.onJail = false;
			doublePlusBool = false;
		}

		// A backward setting flips the direction for this one roll only. The setting is put back
		// to forward straight afterwards.
		if (tempPlayerWalk.setDiceDirection == PlayerClass.SetDiceDirection.backward) {
			firstWalkScore *= -1;
		}
		tempPlayerWalk.setDiceDirection = PlayerClass.SetDiceDirection.forword;

		// A jailed character who failed to roll a double loses this move. Jail is cleared here, so
		// the next roll is free. The turn ends only if the player is marked ready.
		if (charWalker.onJail) {
			InGameLog.log.LogStuckTrap();
			charWalker.onJail = false;

			int tempThisCharOn = charWalker.onField;
			GameObject tempCoinObject = (GameObject)Instantiate (Resources.Load ("Game/particle/eventJail"), thisGame.fieldList[tempThisCharOn].pathNormal [thisGame.fieldList[tempThisCharOn].pathNormal.Count - 1], Quaternion.identity);
			Destroy (tempCoinObject, 2.0f);
			yield return new WaitForSeconds (2.0f);
			targetArrowObj.SetActive(false);
			if(tempPlayerWalk.ready){
				checkEndTurn (tempPlayerWalk);
			}
		}
		else {
			if(doublePlusBool){
				// This coroutine increments doubleCount but never resets it. The first two doubles
				// each add an extra turn. The third cancels extra turns, jails the character and
				// ends the turn. That exit happens before ResetDiceStatus runs.
				tempPlayerWalk.doubleCount++;
				if (tempPlayerWalk.doubleCount <= 2) {
					thisGame.playerList [playerIndex].moreTurn++;
				} else {
					InGameLog.log.LogSkipTurn ();
					InGameSkillUI.myInstant.DisplaySkill (-1, -1, 2);
					yield return StartCoroutine (InGameSkillUI.myInstant.WaitSkillDisplay ());
					SoundController.myInstant.playVoice ("event_Jail");
					yield return new WaitForSeconds (2.0f);
					thisGame.playerList [playerIndex].moreTurn = 0;
					charWalker.onJail = true;
					checkEndTurn (tempPlayerWalk);
					yield break;
				}
			}

			// Normal walking is started without waiting, so ResetDiceStatus runs at once.
			// startWalkEvent then ends the turn itself.
			if (thisGame.playerList [playerIndex].walkEff == PlayerClass.WalkEffect.normal) {
				StartCoroutine (startWalkEvent(firstWalkScore, charWalker));
			}
			else if (thisGame.playerList [playerIndex].walkEff == PlayerClass.WalkEffect.teleport) {
				CancelFollowChara (charWalker);
				thisGame.playerList [playerIndex].walkEff = PlayerClass.WalkEffect.normal;
				yield return StartCoroutine (StartNinjaEvent (charWalker, firstWalkScore));
				checkEndTurn (charWalker.playerOwner);
			}
			else if (thisGame.playerList [playerIndex].walkEff == PlayerClass.WalkEffect.redbull) {
				thisGame.playerList [playerIndex].walkEff = PlayerClass.WalkEffect.normal;
				// Redbull adds 5 steps in the direction of travel: 7 becomes 12, -7 becomes -12,
				// and 0 becomes 5.
				if (firstWalkScore >= 0) {
					firstWalkScore += 5;
				} else {
					firstWalkScore -= 5;
				}
				yield return StartCoroutine (StartRedbullEvent (charWalker, firstWalkScore));
				checkEndTurn (charWalker.playerOwner);
			}

			ResetDiceStatus (tempPlayerWalk);
		}
	}

	public void ResetDiceStatus(PlayerClass target) {
		// Usually puts the next roll back to two dice, forward, normal. When oneByOneBool is set,
		// the next roll uses one die and the flag is cleared. The following reset then restores
		// two dice.
		if (!target.oneByOneBool) {
			target.setDiceAmountInt = 2;
			target.setDiceDirection = PlayerClass.SetDiceDirection.forword;
			target.setDiceEven = PlayerClass.SetDiceEven.normal;
		} else {
			target.setDiceAmountInt = 1;
			target.oneByOneBool = false;
		}
	}

	/// <summary>
	/// Shows the destination marker and queues a single walk entry for the character. It then waits
	/// for the character's queue to finish before running end-of-walk effects and ending the turn.
	/// </summary>
	public IEnumerator startWalkEvent (int firstWalkScore, CharacterClass charWalker) {
		InGameLog.log.LogWalkStep(firstWalkScore);
		turnArrowObj [thisGame.nowPlayerTurn].SetActive (false);
		charWalker.underCharObj.transform.GetChild(1).gameObject.SetActive(false);
		// The marker's field is clamped to the board. Example: onField 3 with a score of -5 marks
		// field 0.
		FieldClass tempTargetField = GameMainScrip.myInstant.thisGame.fieldList[Mathf.Clamp (charWalker.onField + firstWalkScore, 0, GameMainScrip.myInstant.thisGame.fieldList.Count - 1)];
		targetArrowObj.SetActive(true);
		// The marker is raised higher on an occupied field so it sits above the characters
		// standing there.
		if (tempTargetField.charOnList.Count > 0) {
			GameMainScrip.myInstant.targetArrowObj.transform.position = new Vector3 (tempTargetField.pathNormal [tempTargetField.pathNormal.Count - 1].x, tempTargetField.pathNormal [tempTargetField.pathNormal.Count - 1].y + 1f, tempTargetField.pathNormal [tempTargetField.pathNormal.Count - 1].z);
		} else {
			GameMainScrip.myInstant.targetArrowObj.transform.position = new Vector3 (tempTargetField.pathNormal [tempTargetField.pathNormal.Count - 1].x, tempTargetField.pathNormal [tempTargetField.pathNormal.Count - 1].y + 0.1f, tempTargetField.pathNormal [tempTargetField.pathNormal.Count - 1].z);
		}

		PlayerClass tempPlayerWalk = charWalker.playerOwner;
		GameObject tempPlayerCharObj = charWalker.obj;
		tempPlayerCharObj.GetComponent<Animation>().Play("Idle");


		yield return new WaitForSeconds (1.0f);
		// moveCount takes the signed score, so backward moves reduce it.
		charWalker.moveCount += firstWalkScore;
		//--add animation queue
		QueueClass newClass = new QueueClass ();
		newClass.type = QueueClass.Type.walkValue;
		newClass.value = firstWalkScore;
		newClass.lastWalk = false;
		newClass.character = charWalker;
		charWalker.queueList.Add (newClass);

		// Yielding the enumerators directly makes this coroutine wait for the queue to start and
		// then fully drain.
		yield return IEStartEventQueue (charWalker);
		yield return waitAllEndQueue (charWalker);
		yield return new WaitForSeconds (1.0f);

		// End-of-walk pet effects and the turn change only happen for a player marked ready.
		if(tempPlayerWalk.ready){
			yield return StartCoroutine (IEPetEffect());
			checkEndTurn (tempPlayerWalk);
		}
	}

	/// <summary>
	/// Reads the first character of the current turn's player, not a passed-in walker. It must
	/// therefore run during that player's own turn.
	/// </summary>
	IEnumerator IEPetEffect () {
		CharacterClass charWalker = thisGame.playerList[thisGame.nowPlayerTurn].characterList[0];
		if (!charWalker.onJail) {
			foreach (SkillClass tempCharSkill in charWalker.skillList) {
				if(tempCharSkill.checkOn == SkillClass.CheckOn.allWalkEnd){
					int randomChance = Random.Range(0,100);
					// Random.Range(0,100) returns 0 to 99, so a chance of 30 triggers on 30 of the
					// 100 values. Each allWalkEnd skill is rolled on its own, and triggered skills
					// run one after another.
					if(randomChance < tempCharSkill.chance){
						InGameSkillUI.myInstant.DisplaySkill(charWalker.id, tempCharSkill.id, 1);
						yield return StartCoroutine(InGameSkillUI.myInstant.WaitSkillDisplay());
						yield return StartCoroutine(IESkillEffect(charWalker, tempCharSkill));
					}
				}
			}
		}
		print ("Finish IEPetEffect");
	}

	/// <summary>
	/// Moves a character, and the followers gathered before the move, to another field in one jump.
	/// All of them shrink away, move, regrow, and then the landing field is checked for
	/// collectibles. The optional effect plays at both the start and the destination.
	/// </summary>
	IEnumerator TeleportPlayer(CharacterClass charWalker, int tarField, GameObject vfx=null) {
		List<CharacterClass> follwers = getAllFollowersChar(charWalker);

		// Teleporting frees the walker and every follower from jail and returns them to the Idle
		// animation.
		if (charWalker.onJail) {
			charWalker.onJail = false;
			charWalker.obj.GetComponent<Animation> ().Play ("Idle");
		}

		GameObject eff=null;
		if (vfx != null) {
			eff = Instantiate (vfx);
			eff.transform.position = charWalker.obj.transform.position;
		}
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(myScaleTo(charWalker.obj, Vector3.zero, 0.1f));
		foreach(CharacterClass char1 in follwers) {
			StartCoroutine(myScaleTo(char1.obj, Vector3.zero, 0.1f));
			if (char1.onJail) {
				char1.onJail = false;
				char1.obj.GetComponent<Animation> ().Play ("Idle");
			}
		}
		yield return new WaitForSeconds (0.2f);


		// Setting to tarField
		if (tarField < 0) {
			tarField = 0;
		} else if (tarField >= thisGame.fieldList.Count) {
			tarField = thisGame.fieldList.Count - 1;
		}
		// Characters are removed from their old field lists before onField changes, because
		// removal looks them up by their current field.
		thisGame.fieldList [charWalker.onField].charOnList.Remove (charWalker);
		foreach(CharacterClass char1 in follwers) {
			thisGame.fieldList [char1.onField].charOnList.Remove (char1);
		}

		// Teleported characters land on the first path point of the target field, unlike the
		// field's end point used at setup.
		charWalker.obj.transform.position = thisGame.fieldList[tarField].pathNormal[0];
		charWalker.onField = tarField;
		thisGame.fieldList [tarField].charOnList.Add (charWalker);
		setCharLookNextField (charWalker, false);

		foreach(CharacterClass char1 in follwers) {
			char1.obj.transform.position = thisGame.fieldList [tarField].pathNormal [0];
			char1.onField = tarField;
			thisGame.fieldList [tarField].charOnList.Add (char1);
			setCharLookNextField (char1, false);
		}
		yield return new WaitForSeconds (.5f);

		// The departure effect is destroyed before the variable is reused for the arrival effect.
		if (vfx != null) {
			Destroy (eff);
		}
		if (vfx != null) {
			eff = Instantiate (vfx);
			eff.transform.position = charWalker.obj.transform.position;
		}
		yield return new WaitForSeconds(0.5f);
		// Characters regrow to 0.5 scale, the size set when they were spawned.
		StartCoroutine(myScaleTo(charWalker.obj, Vector3.one * 0.5f, 0.1f));
		foreach(CharacterClass char1 in follwers) {
			StartCoroutine(myScaleTo(char1.obj, Vector3.one * 0.5f, 0.1f));
		}
		yield return new WaitForSeconds (.5f);

		CheckCollectible (charWalker, charWalker.onField);
		yield return new WaitForSeconds (1);

		if (vfx != null) {
			Destroy (eff);
		}
	}

	/// <summary>
	/// Teleports by step fields from the current one with the smoke effect and a sound.
	/// TeleportPlayer clamps the result, so field 38 plus 10 on a 40-field board lands on field 39.
	/// </summary>
	IEnumerator StartNinjaEvent (CharacterClass charWalker, int step) {
		GameObject vfx = (GameObject)GetVEffectObject (SkillClass.VEffect.smoke);
		SoundController.myInstant.playSE("ninja2");
		yield return StartCoroutine(TeleportPlayer(charWalker, charWalker.onField + step, vfx));
	}
}
