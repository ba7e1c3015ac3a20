/*
 * Adds the public GameObject field target to lookAtTarget.
 */
using UnityEngine;
using System;

public partial class lookAtTarget : MonoBehaviour {
	public GameObject target;
}
