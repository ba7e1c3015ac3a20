/*
 * Scales a target object uniformly with the height of a canvas found by name, in the editor too.
 * Until one is assigned, the target defaults to this object, and nothing scales unless
 * isObjectCamera is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Canvas3dObject : MonoBehaviour {
	public string nameCanvas;
	public RectTransform rootcCanvas;
	public float defaultSizeCanvas;
	public float defaultSize;
	public float scale;
	public bool isObjectCamera;
	public GameObject objecttarget;
	
	// Update is called once per frame
	void Update () {
		if (objecttarget != null) {
			if(rootcCanvas==null){
				GameObject go = GameObject.Find(nameCanvas);
				if(go!=null)rootcCanvas = go.GetComponent<RectTransform>();
			}else {
				if(isObjectCamera){
					scale = rootcCanvas.anchoredPosition.y / defaultSizeCanvas;
					objecttarget.transform.localScale = new Vector3(defaultSize * scale,defaultSize * scale,defaultSize * scale);
				}
			}
		} else {
			objecttarget = gameObject;
		}
	}
}
