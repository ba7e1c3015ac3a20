/*
 * Sets the layer on a transform's object and, recursively, on every descendant.
 */
using UnityEngine;
using System.Collections;

public class ZenriVexStaticScript : MonoBehaviour {

	public static void AddLayerToAllChild(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		foreach (Transform child in root)
		{
			AddLayerToAllChild(child, layer);
		}
	}
}
