/*
 * Copies a target RectTransform's width or height, less offset, onto myRect each frame in the
 * editor too, but only while this object has children. Horizontal takes priority and zeroes the
 * height.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ConstanceFitSizeGridByChild : MonoBehaviour {
	public RectTransform myRect;
	public RectTransform rectTarget;
	public bool isVertical;
	public bool isHorizontal;
	public float offset ;
	// Update is called once per frame
	void Update () {
		if(rectTarget == null)return;
		for(int i = 0 ; i < transform.childCount;i++){
			if(isHorizontal){
				myRect.sizeDelta = new Vector2(rectTarget.sizeDelta.x - offset,0);
				isVertical = false;
			}
			if(isVertical){
				myRect.sizeDelta = new Vector2(myRect.sizeDelta.x,rectTarget.sizeDelta.y - offset);
				isHorizontal = false;
			}
		}
	}
}
