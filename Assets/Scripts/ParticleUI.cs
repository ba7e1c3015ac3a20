/*
 * On Start, even in the editor, moves the particle renderer to the Particles sorting layer.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class ParticleUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
		ParticleSystem particleSystem = this.GetComponent<ParticleSystem> ();
		particleSystem.GetComponent<Renderer>().sortingLayerName = "Particles";
	}
	
}
