using UnityEngine;
using UnityEngine.UI;

//	One player's panel in the player list.
public class PlayerStatusPanel : MonoBehaviour {
	public Image playerLine;
	public Image playerIcon;
	public Text playerName;
	public Text cardNum;
	public Image cardPic;
	public Transform connectionStatusTransform;
	public GameObject timeWaitText;
	public Image[] statusImg;

	//	One icon a status, the rest hidden.
	public void DisplayStatus(Sprite[] statusSprite){
		// Statuses beyond the icon count are not shown, and icons with no status are hidden.
		for(int i=0;i<statusImg.Length;i++){
			statusImg[i].gameObject.SetActive(i < statusSprite.Length);
			if(i < statusSprite.Length){
				statusImg[i].sprite = statusSprite[i];
			}
		}
	}
}
