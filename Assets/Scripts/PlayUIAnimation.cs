/*
 * Play enables the Animator and restarts its "Active" state from the beginning on layer 0; Disable
 * does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class PlayUIAnimation : MonoBehaviour {
    public void Play()
    {
        Animator ani = GetComponent<Animator>();
        ani.enabled = true;
        ani.Play("Active", 0, 0);
    }
    public void Disable()
    {
    }
}
