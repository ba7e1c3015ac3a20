/*
 * Resizes a RectTransform each frame, in the editor too, to span its children as one grid row or
 * column. With both flags set, horizontal wins and clears vertical.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ConstanceFitSizeGrid : MonoBehaviour {
	public RectTransform myRect;
	public GridLayoutGroup gridLayout;
	public bool isVertical;
	public bool isHorizontal;
	
	// Update is called once per frame
	void Update () {
		if(gridLayout == null)return;
	for(int i = 0 ; i < transform.childCount;i++){
			if(isHorizontal){
				// Only the last pass counts: 3 children, cell 100 and spacing 10 give a width of
				// 320, with height 0.
				myRect.sizeDelta = new Vector2((gridLayout.cellSize.x+gridLayout.spacing.x)*(i+1)-gridLayout.spacing.x,0);
				isVertical = false;
			}
			if(isVertical){
				myRect.sizeDelta = new Vector2(myRect.sizeDelta.x,(gridLayout.cellSize.y+gridLayout.spacing.y)*(i+1)-gridLayout.spacing.y);
				isHorizontal = false;
			}
		}
	}
}
