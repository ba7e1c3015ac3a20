/*
 * Spawns a named effect from an asset bundle at the left or right dice's effect point, only while
 * that dice object is active, and destroys the clone after deleyTime seconds. With isSetLayer, the
 * clone is passed to AddLayerToAllChild with 12, and its children's ellipsoid emitters get 120
 * times their size and random velocity.
 */
using UnityEngine;

public class SpawnDiceEffect : MonoBehaviour {

	public GameObject diceLeft;
	public GameObject diceRight;
	public string nameEffect;
	public Transform pointEffectL;
	public Transform pointEffectR;
	public float deleyTime;
	public bool isSetLayer;

	public void PlayEffectL(){
		if(diceLeft.activeSelf){
			GameObject forclone = LoadingAssetBundle.Instance.InstantiateABs(nameEffect,pointEffectL.transform.position,Quaternion.identity) as GameObject;
			if(isSetLayer){
				ZenriVexStaticScript.AddLayerToAllChild(forclone.transform,12);
				
				// Only direct children are checked, so emitters on the root or deeper in the
				// hierarchy keep their size.
				for(int i = 0 ; i < forclone.transform.childCount ; i ++){
					EllipsoidParticleEmitter loadEllips = forclone.transform.GetChild(i).GetComponent<EllipsoidParticleEmitter>(); 
					if(loadEllips != null){
						loadEllips.minSize *= 120;
						loadEllips.maxSize *= 120;
						loadEllips.rndVelocity = new Vector3(loadEllips.rndVelocity.x*120,loadEllips.rndVelocity.y*120,loadEllips.rndVelocity.z*120);
					}
				}
				
				
			}
			Destroy (forclone,deleyTime);
		}
	}
	
	/// <summary>
	/// Same as PlayEffectL but using diceRight and pointEffectR.
	/// </summary>
	public void PlayEffectR(){
		if(diceRight.activeSelf){
			GameObject forclone = LoadingAssetBundle.Instance.InstantiateABs(nameEffect,pointEffectR.transform.position,Quaternion.identity) as GameObject;
			if(isSetLayer){
				ZenriVexStaticScript.AddLayerToAllChild(forclone.transform,12);
				
				for(int i = 0 ; i < forclone.transform.childCount ; i ++){
					EllipsoidParticleEmitter loadEllips = forclone.transform.GetChild(i).GetComponent<EllipsoidParticleEmitter>(); 
					if(loadEllips != null){
						loadEllips.minSize *= 120;
						loadEllips.maxSize *= 120;
						loadEllips.rndVelocity = new Vector3(loadEllips.rndVelocity.x*120,loadEllips.rndVelocity.y*120,loadEllips.rndVelocity.z*120);
					}
				}
				
				
			}
			Destroy (forclone,deleyTime);
		}
	}
}
