/*
 * Spawns the effect listed at a given index at its spawn point, optionally parents it there,
 * scales it like the spawn point's parent and destroys it after that entry's delay; indexes past
 * the end of the list are ignored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EffectSpawnByAnimation : MonoBehaviour {

	public List<EffectGroup> effectList = new List<EffectGroup>();

	public void SpawnEffect(int index)
	{
		if(index >= effectList.Count)
		{
			return;
		}

		if(effectList[index].effect != null)
		{
			GameObject tempObj = (GameObject) GameObject.Instantiate(effectList[index].effect, effectList[index].pointSpawn.position, effectList[index].pointSpawn.rotation);
			if(effectList[index].isParent)
			{
				tempObj.transform.parent = effectList[index].pointSpawn;
			}
			// In MainScene every child of the effect is moved to layer 12.
			if(Application.loadedLevelName == "MainScene")
			{
				ZenriVexStaticScript.AddLayerToAllChild(tempObj.transform, 12);
			}
			tempObj.transform.localScale = effectList[index].pointSpawn.parent.transform.localScale;
			Destroy(tempObj, effectList[index].deleyDestroy);
		}
	}

	[Serializable]
	public class EffectGroup
	{
		public Transform pointSpawn;
		public GameObject effect;
		public float deleyDestroy;
		public bool isParent;
	}

}
