/*
 * Destroys the object after delayTime seconds, or after its ParticleSystem's duration when
 * delayTime ≤ 0.
 */
using UnityEngine;

public class DestroyParticle : MonoBehaviour {

    public float delayTime;

    void Start()
    {
        if (delayTime <= 0)
        {
            Destroy(gameObject, GetComponent<ParticleSystem>().main.duration);
        }
        else { Destroy(gameObject, delayTime); }
	}
}
