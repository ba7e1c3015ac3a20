/*
 * Starting a drag on this object logs it and enables canRefreshRank in uiInfo.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DetectCanRefreshRank : MonoBehaviour,IBeginDragHandler
{
	public void OnBeginDrag(PointerEventData evd){
		Debug.Log ("OnBeginDrag");
		InfoManager.instance.uiInfo.canRefreshRank = true;
	}
}
