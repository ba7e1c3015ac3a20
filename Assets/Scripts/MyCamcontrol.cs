/*
 * After other objects have moved each frame, the camera eases toward followTran plus offsetV3.
 * With followSpeedFloat 2 at 60 fps, it covers about 3% of the remaining gap per frame.
 */
using UnityEngine;

public class MyCamcontrol : MonoBehaviour {
	public static MyCamcontrol myInstant;
	public Transform followTran;
	public float followSpeedFloat = 2;
	public Vector3 offsetV3 = new Vector3(0, 6, -6);

	void Awake () {
		myInstant = this;
	}

	void LateUpdate () {
		if(followTran != null){
			transform.position = Vector3.Lerp(transform.position, followTran.position + offsetV3, Mathf.Clamp(followSpeedFloat * Time.deltaTime, 0, 1));
		}
	}
}
