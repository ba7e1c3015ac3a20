using UnityEngine;

//	Turns a character on the board, smoothly, to face a point on its own height.
public class UpdateLookAt : MonoBehaviour {
	private Vector3 lookAtV3;
	private bool lookBool = false;
	public float turnSpeedFloat = 10;

	public void SetLookAt(Vector3 toPosition){
		// Keeping the character's own height makes the turn only around the vertical axis, so it
		// never tilts up or down.
		lookAtV3 = new Vector3(toPosition.x, transform.position.y, toPosition.z);
		lookBool = true;
	}

	void Update () {
		if(lookBool){
			Vector3 direction = lookAtV3 - transform.position;
			// A zero direction has no rotation to face, so turning stops here instead of passing
			// it to LookRotation.
			if(direction == Vector3.zero){
				lookBool = false;
				return;
			}
			// Clamping keeps the blend within 0..1 on long frames; at speed 10 and 1/30 s, each
			// frame covers a third of the remaining angle.
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), Mathf.Clamp(turnSpeedFloat * Time.deltaTime, 0, 1));
		}
	}
}
