/*
 * Prepares a game session: it builds a fresh game state, loads one of two board prefabs, turns the
 * board's pointer markers into a field list, places obstacles, material traps and coins, then
 * starts a coroutine that sends the state to the players. Online, only the master client runs
 * setup, after a short delay and with a frame between steps; offline, setup runs at once in Start.
 * A countdown coroutine shows a waiting message and ends the game if the phase is still start when
 * 45 seconds run out. The order matters: masterSetStart picks the mode and map, masterSetUpField
 * needs that map number, and coins go last so they only land on empty fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class GameMainScrip : Photon.MonoBehaviour
{
		/// <summary>
		/// Set in Awake, so other scripts can reach the current instance through this static.
		/// </summary>
		public static GameMainScrip			myInstant;
		public PlayerClass 					iamPlayer;
		private bool						iamNewBool = true;
		public MainGameClass				thisGame;
		private GameObject					mapObj;	//						The Default Map
		private Transform					pointerGroupTran;
		public GameObject[]					turnArrowObj;
		public GameObject					targetArrowObj;
		public Transform					objectGroup;
		private List<GameObject>			countFieldObjList = new List<GameObject>();
		private List<OnceClass>				walkOnceList = new List<OnceClass>();
		private string						lastTurnString = string.Empty;
		public float[]						waitFloat = new float[]{-1,-1,-1,-1};
		private string						thisRoomName = string.Empty;
		private List<CharacterClass>		knockList = new List<CharacterClass>();


		void Awake() {
				myInstant = this;
				

		}
	


		void Start(){
				Debug.Log("Start Game") ;
				// Created here so IECheckTimeOut can read gamePhase on clients that never run
				// masterSetStart; on the master, masterSetStart replaces it.
				this.thisGame = new MainGameClass();
				if (GlobalSettings.isOnline) {
						if (PhotonNetwork.player.IsMasterClient) {
								#region Seed for develope
			
								// When the IsDevelop preference is 1, a seed from 0 to 999 is
								// logged so a run can be repeated.
								if (PlayerPrefs.GetInt("IsDevelop") == 1) {
										int nowSeed = UnityEngine.Random.Range (0, 1000);
										Debug.Log ("Start Seed = " + nowSeed);
										UnityEngine.Random.seed = nowSeed;
								} 
						
								#endregion
								StartCoroutine (IEMasterSetup ());
						}
						if (PhotonNetwork.room != null) {
								thisRoomName = PhotonNetwork.room.Name;
						}
				} else {
						masterSetStart();
						masterSetUpField();
						OfflineModule.myInstant.SetPlayer();
						StartCoroutine (IEMasterSendThisGameToAllPlayer (1));
				}
				GetComponent<SettingWindow>().InitialVolume();
				
				StartCoroutine(IECheckTimeOut());
		}

		IEnumerator IEMasterSetup(){
				// Each yield null below puts the next setup step on a later frame.
				yield return new WaitForSeconds(0.1f);
				masterSetStart();
				yield return null;

				masterSetUpField();
				yield return null;

				masterSetUpPlayer();
				yield return null;
		
				StartCoroutine(IEMasterSendThisGameToAllPlayer(1));
		}

		IEnumerator IECheckTimeOut() {
				float nowWaitTime = 45f;

				while(true){
						// Counts down only while the phase is still start; once it changes, the
						// message is cleared and the coroutine stops.
						if ( thisGame.gamePhase == MainGameClass.GamePhase.start ){
								if (nowWaitTime <= 0){
										GameUiController.myInstant.showMessageAndEndGameNotComeBack("Can't connect to game\nPlease try again");
										break;
								}
						}else{
								GameUiController.myInstant.waittingConnectText.GetComponent<Text>().text = string.Empty;
								break;
						}
						GameUiController.myInstant.waittingConnectText.GetComponent<Text>().text = "Waiting for Connection (" + Mathf.RoundToInt(nowWaitTime) + ")";

						nowWaitTime -= Time.deltaTime;
						yield return new WaitForEndOfFrame();
				}
		}

		#region Master Setup
		
		private void masterSetStart() {

				thisGame = new MainGameClass();
				// The mode is read once and then reset to 0, so a later game does not inherit it
				// unless it is set again.
				thisGame.mainMode = (MainGameClass.MainMode)PlayerPrefs.GetInt("mainMode");
				PlayerPrefs.SetInt("mainMode", 0);

				if (GlobalSettings.isOnline) {
						thisGame.maxPlayer = 4;
						thisGame.nowPlayer = PhotonNetwork.playerList.Length;
				} else {
						thisGame.maxPlayer = OfflineModule.myInstant.maxPlayer;
						thisGame.nowPlayer = OfflineModule.myInstant.nowPlayer;
				}

				if (thisGame.mainMode == MainGameClass.MainMode.tutorial) {
						thisGame.nowEventGameInt = 0;
						thisGame.map = 1;
						// A fixed seed makes every later Random draw repeat between tutorial runs.
						Random.seed = 416;
						thisGame.maxPlayer = 2;
						thisGame.nowPlayer = 1;
						InGameActiveCard.myInstant.panelAnim.gameObject.SetActive(false);
				} else {				
						// Range with int bounds excludes the upper one, so this yields 0 or 1,
						// giving map 1 or 2.
						thisGame.map = Random.Range(0,2)+1;
				}
				
		}

		void masterSetUpField() {
				mapObj = Instantiate(Resources.Load("Game/Map/Map" + thisGame.map ) , new Vector3(0,0,0) , Quaternion.identity) as GameObject;
				mapObj.transform.localScale = new Vector3(20f,20f,20f);
		
				pointerGroupTran = mapObj.transform.Find("PointerGroup");
		
				// Fields are added in child order, so a field's index in fieldList equals its
				// pointer's child index.
				for(int i=0;i<pointerGroupTran.childCount;i++){
						Transform nowPointer = pointerGroupTran.GetChild(i);
						
						FieldClass nowAddField = new FieldClass();
						nowAddField.pathNormal.Add(nowPointer.position);
						nowAddField.fieldType = nowPointer.GetComponent<FieldSetup>().getFieldType();
						if (nowAddField.fieldType == FieldClass.FieldType.ladder) {
								nowAddField.gotoFieldInt = nowPointer.GetComponent<FieldSetup>().getGotoField();
				
								// For a ladder, the pointer's third child holds the waypoints of
								// its event path.
								Transform gotoPointTran = nowPointer.GetChild(2);
								for (int j=0;j<gotoPointTran.childCount;j++) {
										Transform nowTran = gotoPointTran.GetChild(j);
										nowAddField.pathEvent.Add( nowTran.position );
								}
						} else if (nowAddField.fieldType == FieldClass.FieldType.snake){
								nowAddField.gotoFieldInt = nowPointer.GetComponent<FieldSetup>().getGotoField();
						}
						thisGame.fieldList.Add( nowAddField );
				}
		
				
				if (thisGame.mainMode == MainGameClass.MainMode.tutorial) {
						// The tutorial uses fixed obstacles on the second-to-last field and fields
						// 25 and 31, so the map needs at least 32 fields.
						SetObstracleToField(thisGame.fieldList.Count-2);
						SetObstracleToField(25);
						SetObstracleToField(31);
				} else {
						
						#region Random Obstracle to 2 field

						int obstracleCount = 2;
						List<int> obsTempList = new List<int>();
						// Candidates run from 1 to Count-3; for 40 fields that is 1 to 37.
						for (int i=1; i<thisGame.fieldList.Count-2; i++) {		//	Skip 0 and Last 2 Field
								obsTempList.Add(i);
						}
						for (int i=0;i<obstracleCount;i++) {
								if (obsTempList.Count > 0) {
										int tempRandom = Random.Range(0,obsTempList.Count);

										FieldClass tempField = thisGame.fieldList[obsTempList[tempRandom]];
										if ((tempField.fieldType == FieldClass.FieldType.normal) && (tempField.trapOnList.Count == 0)) {
												SetObstracleToField(obsTempList[tempRandom]);
										} else {	//	This Field have trap or other type of filed
												// An unusable pick does not count toward the two
												// obstacles, but it is still removed below, so the
												// loop ends once the candidates run out.
												i--;
										}
										obsTempList.RemoveAt(tempRandom);
								} else {
										break;
								}

				
						}
						#endregion

						#region Spawn traps  maxtrap = 20% of fieldcount

						// For 40 fields this gives floor(8.0) = 8 traps, drawn from the candidates
						// left after the obstacle step.
						int maxTrapSpawn = Mathf.FloorToInt( (float)thisGame.fieldList.Count * 0.2f );
				
						List<int> tempMatList = Data.Instance.GetMaterialList();
						for (int i=0;i<maxTrapSpawn;i++) {
								if (obsTempList.Count > 0) {
										int tempRandom = Random.Range(0,obsTempList.Count);
					
										FieldClass tempField = thisGame.fieldList[obsTempList[tempRandom]];
										if (tempField.trapOnList.Count == 0) {
												TrapClass addTrap = new TrapClass();
												// The material value is chosen uniformly from the
												// list returned by Data.Instance.
												addTrap.trapValue = tempMatList[Random.Range(0,tempMatList.Count)];
												addTrap.trapType = TrapClass.TrapType.material;
												tempField.trapOnList.Add(addTrap);
										} else {
												i--;
										}
										obsTempList.RemoveAt(tempRandom);
								} else {
										break;
								}
				
				
						}
						obsTempList.Clear();
						#endregion						
				}


				// Every field except the first and last is offered a coin, but SetCoinToField
				// skips fields that already hold a trap or obstacle.
				for (int i= 1; i<thisGame.fieldList.Count-1; i++) {
						SetCoinToField(i);
				}
		}

		private void SetObstracleToField(int fieldID) {
				FieldClass tempField = thisGame.fieldList[fieldID];
				TrapClass addTrap = new TrapClass();
				addTrap.trapValue = 0;
				addTrap.trapType = TrapClass.TrapType.obstracle;
				tempField.trapOnList.Add(addTrap);
		}

		private void SetCoinToField(int fieldID) {
				FieldClass tempField = thisGame.fieldList[fieldID];
				if (tempField.trapOnList.Count == 0) {
						TrapClass addTrap = new TrapClass();
						addTrap.trapValue = 5;
						addTrap.trapType = TrapClass.TrapType.coin;
						tempField.trapOnList.Add(addTrap);
				}
		}


		
		#endregion	
}
