/*
 * Each frame, turns this object about the vertical axis so that it gradually faces away from the
 * object tagged "target".
 */
using UnityEngine;
using System;
[Serializable]
public partial class lookAtTarget : MonoBehaviour {
	public virtual void Start() => this.target = GameObject.FindWithTag("target");
	public virtual void Update() {
		Vector3 direction = new Vector3();
		Quaternion rot = new Quaternion();
		// Using this object's own height in place of the target's keeps the direction level.
		direction = (new Vector3(this.target.transform.position.x, this.transform.position.y, this.target.transform.position.z) - this.transform.position);
		rot = Quaternion.LookRotation(-direction, Vector3.up);
		// At 60 fps the factor is 2/60 ≈ 0.033, covering about 3% of the remaining angle per
		// frame.
		this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rot, (Time.deltaTime * 2F));
	}
	public virtual void Main() {
	}
}
