/*
 * Initial destroys any earlier tags, then makes one tag from the prefab for each transform given.
 * It names tag i after playerList[i], so the tags, the transforms and the players share indices.
 * LateUpdate moves each tag to its transform plus overHeadV3 each frame, after the frame's other
 * movement.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//	A name tag over each player's hero (a world-space canvas), kept over its head.
public class InGameNameTag : MonoBehaviour {
	public static InGameNameTag myInstant;
	public NameTagObject nameTagPrefab;
	public NameTagObject[] allNameTag = new NameTagObject[0];
	public Vector3 overHeadV3 = new Vector3(0, 1.5f, 0);
	/// <summary>
	/// Shares indices with allNameTag; LateUpdate stops at the shorter array and skips transforms
	/// that are missing or destroyed.
	/// </summary>
	private Transform[] followTran = new Transform[0];

	void Awake () {
		myInstant = this;
	}

	public void Initial(Transform[] heroTran){
		for(int i=0;i<allNameTag.Length;i++){
			Destroy(allNameTag[i].gameObject);
		}
		followTran = heroTran;
		allNameTag = new NameTagObject[heroTran.Length];
		for(int i=0;i<heroTran.Length;i++){
			allNameTag[i] = Instantiate(nameTagPrefab.gameObject).GetComponent<NameTagObject>();
			allNameTag[i].transform.SetParent(transform);
			allNameTag[i].transform.localScale = Vector3.one;
			allNameTag[i].gameObject.SetActive(true);
			allNameTag[i].nameText.text = GameMainScrip.myInstant.thisGame.playerList[i].name;
			allNameTag[i].emoImg.gameObject.SetActive(false);
		}
	}

	public void SendToTop(int playerIndex){
		// The last sibling draws over the other tags under this canvas.
		allNameTag[playerIndex].transform.SetAsLastSibling();
	}

	public void ShowEmo(int playerIndex, Sprite emoSprite){
		StartCoroutine(IEShowEmo(allNameTag[playerIndex], emoSprite));
	}

	IEnumerator IEShowEmo(NameTagObject nameTag, Sprite emoSprite){
		nameTag.emoImg.sprite = emoSprite;
		nameTag.emoImg.gameObject.SetActive(true);
		// A second ShowEmo within the 2 seconds swaps the sprite, and the first coroutine then
		// hides it when its own wait ends.
		yield return new WaitForSeconds(2f);
		nameTag.emoImg.gameObject.SetActive(false);
	}

	void LateUpdate () {
		for(int i=0;i<followTran.Length && i<allNameTag.Length;i++){
			if(followTran[i] != null){
				allNameTag[i].transform.position = followTran[i].position + overHeadV3;
			}
		}
	}
}
