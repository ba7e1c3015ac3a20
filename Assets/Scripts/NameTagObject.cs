/*
 * Shows one status icon for each sprite given. With three sprites and five slots, slots 0 to 2
 * show and slots 3 to 4 hide, and any sprites beyond the slots are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

//	The name tag over one player's hero.
public class NameTagObject : MonoBehaviour {
	public Text nameText;
	public Image colorImg;
	public Image emoImg;
	public Image[] statusImg;

	public void SetColor(Color tagColor){
		colorImg.color = tagColor;
	}

	public void DisplayStatus(Sprite[] statusSprite){
		for(int i=0;i<statusImg.Length;i++){
			statusImg[i].gameObject.SetActive(i < statusSprite.Length);
			if(i < statusSprite.Length){
				statusImg[i].sprite = statusSprite[i];
			}
		}
	}
}
