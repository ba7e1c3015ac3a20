/*
 * Declares a Unity component whose Update and Main hooks are both empty.
 */
using UnityEngine;
using System;
[Serializable]
public class MissileLuncher : MonoBehaviour {
	public virtual void Update() {
	}
	public virtual void Main() {
	}
}
