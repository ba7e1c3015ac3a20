/*
 * Rescales a legacy ellipsoid particle emitter to a canvas found by name on every LateUpdate, in
 * the editor too. Sizes and the spawn ellipsoid follow the canvas height ratio times scale.
 * Freshly spawned particles are moved to random points inside the box that the ellipsoid spans
 * around this transform.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Canvas3dParticle : MonoBehaviour {
	public string nameCanvas;
	public RectTransform rootcCanvas;
	public float defaultSizeCanvas;
	public float defaultMinSize;
	public float defaultMaxSize;
	public Vector3 defaultElipsoid;
	public Vector3 ellipsoid;
	public float scale;
	private float scaleUncon;
	public EllipsoidParticleEmitter particle;
	
	void LateUpdate()
	{
		if (particle != null) {
			if(rootcCanvas==null){
				GameObject go = GameObject.Find(nameCanvas);
				if(go!=null)rootcCanvas = go.GetComponent<RectTransform>();
			}else {
				scaleUncon = rootcCanvas.anchoredPosition.y / defaultSizeCanvas;
				particle.minSize = defaultMinSize * scaleUncon*scale;
				particle.maxSize = defaultMaxSize * scaleUncon*scale;
				ellipsoid = defaultElipsoid * scaleUncon*scale;
				Particle[] loadprt = particle.particles;
				for(int i = 0 ; i < loadprt.Length ; i ++){
					// A particle whose energy is still within 0.01 of its start energy counts as
					// just emitted, and only those are repositioned.
					if(Mathf.Abs(loadprt[i].startEnergy-loadprt[i].energy) < 0.01f){
						loadprt[i].position = new Vector3(Random.Range(transform.position.x-ellipsoid.x,transform.position.x+ellipsoid.x),Random.Range(transform.position.y-ellipsoid.y,transform.position.y+ellipsoid.y),Random.Range(transform.position.z-ellipsoid.z,transform.position.z+ellipsoid.z));
					}
				}
				particle.particles = loadprt;
			}
		}
	}
}
