// Stand-in for Photon PUN's PhotonView, PhotonTargets and Photon.MonoBehaviour. An RPC reaches the
// components of the view's object, by name (only methods marked [PunRPC], as in PUN), for every target that
// includes the local player (the only player in this process's rooms); a target of only the others reaches nobody.
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>Marks a method that an RPC may call.</summary>
[System.AttributeUsage(System.AttributeTargets.Method)]
public sealed class PunRPC : System.Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public class PhotonView : UnityEngine.MonoBehaviour
{
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		bool local = target == PhotonTargets.MasterClient ? PhotonNetwork.player.IsMasterClient
			: target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered;
		if (local) Execute(methodName, parameters);
	}

	void Execute(string methodName, object[] parameters)
	{
		parameters = parameters ?? new object[0];
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
		{
			// Matched by name and parameter count only; PUN also checks the parameter types.
			MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == parameters.Length && x.IsDefined(typeof(PunRPC), true));
			if (m == null) continue;
			found = true;
			object r = m.Invoke(mb, parameters);
			if (r is IEnumerator e) mb.StartCoroutine(e);
		}
		if (!found) Debug.LogError("PhotonView on " + name + " has no method \"" + methodName + "\" taking " + parameters.Length + " parameters.");
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}
