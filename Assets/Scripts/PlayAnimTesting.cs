/*
 * Holds an Animation, an index and eight clip names, and this class defines no behaviour that uses
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayAnimTesting : MonoBehaviour {

    public Animation animation;

    public int indexAnimKey;
    public string[] animKey = new string[] { "Idle", "Damage", "Lose-Loop", "Start-Lose", "Run", "Win-Loop", "Start-Win", "Skill" };
}
