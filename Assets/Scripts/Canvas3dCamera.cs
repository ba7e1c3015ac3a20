/*
 * Ties a camera to a canvas found by name, in the editor as well as in play; the first frames only
 * fetch the Camera, then the canvas, and later frames adjust the camera.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Canvas3dCamera : MonoBehaviour {
	public string nameCanvas;
	public float distance;
	public RectTransform rootcCanvas;
	public float defaultSizeCanvas;
	public float defaultSize;
	public float scale;
	public bool isObjectCamera;
	private Camera camera;

	// Update is called once per frame
	void Update () {
		if (camera != null) {
			if(rootcCanvas==null){
				GameObject go = GameObject.Find(nameCanvas);
				if(go!=null)rootcCanvas = go.GetComponent<RectTransform>();
			}else {
				if(!isObjectCamera){
					// Non-object cameras copy the canvas y into orthographic size and sit distance
					// behind its anchored position, writing only when either has drifted.
					if(camera.orthographicSize != rootcCanvas.anchoredPosition.y
					   || transform.position != rootcCanvas.anchoredPosition3D-Vector3.forward*distance){
						transform.position = rootcCanvas.anchoredPosition3D-Vector3.forward*distance;
						camera.orthographicSize = rootcCanvas.anchoredPosition.y;
					}
				}else {
					// Canvas y 10 over defaultSizeCanvas 5 gives scale 2, so defaultSize 3 yields
					// orthographic size 6.
					scale = rootcCanvas.anchoredPosition.y / defaultSizeCanvas;
					camera.orthographicSize = defaultSize * scale;
				}
			}
		} else {
			camera = GetComponent<Camera>();
		}
	}
}
