/*
 * Spawns one-shot particle effects by name through a static instance set in Awake. The first
 * prefab whose name matches is cloned at the given position, optionally parented, and destroyed
 * after its duration. A name with no match only prints a message.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour {
	public ParticleSystem[] particlePrefabs;
	private ParticleSystem _instantiateParticleSystem;
	public static ParticleManager instance;

	private void Awake() {
		ParticleManager.instance = this;
	}

	public void CallParticle( string prefabName, Vector3 position, Transform tran = null ) {
		foreach( ParticleSystem xx in particlePrefabs ) {
			if(xx.name == prefabName) {
				_instantiateParticleSystem = (ParticleSystem)Instantiate( xx );
				_instantiateParticleSystem.transform.position = position;
				if(tran != null) 
					_instantiateParticleSystem.transform.parent = tran;
				Destroy( _instantiateParticleSystem.gameObject, _instantiateParticleSystem.duration );
				return;
			}
		}
		
		print( "NotFound : " + prefabName );
	}
}
