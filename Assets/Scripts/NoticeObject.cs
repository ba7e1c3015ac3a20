/*
 * Shows a notice item either as a flat sprite or as a 3D model. Show3DImage hides the sprite,
 * points the camera at a new 256x256 texture shown in the raw image, and places the model under
 * the model anchor. It also fixes the model's layer, scale and facing.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeObject : MonoBehaviour {
	public Image imgItem;
	public RawImage rawImgItem;
	public Text textAmountInv;

	public RenderTexture renderTexture;
	public Camera cameraRenderTexture;
	public Transform pointModel;
	public string hashItem;
	
	public void Show3DImage(GameObject model3d) {
		imgItem.gameObject.SetActive(false);
		rawImgItem.gameObject.SetActive(true);
		cameraRenderTexture.gameObject.SetActive(true);
		// A new texture is made on every call, and depth 0 gives it no depth buffer.
		renderTexture = new RenderTexture(256, 256, 0, RenderTextureFormat.Default);
		cameraRenderTexture.targetTexture = renderTexture;
		rawImgItem.texture = renderTexture;
		ZenriVexStaticScript.AddLayerToAllChild(model3d.transform, 8);
		model3d.transform.parent = pointModel;
		model3d.transform.localPosition = Vector3.zero;
		model3d.transform.localScale = new Vector3(19.8f, 19.8f, 19.8f);
		model3d.transform.localEulerAngles = new Vector3(0, 180, 0);
	}
	
	public void RecieveItem() {
	}
}
