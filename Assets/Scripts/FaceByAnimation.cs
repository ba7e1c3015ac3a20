/*
 * Switches a character's visible expression by toggling six face objects so that only the chosen
 * one is active. HideBody and ShowBody also switch a separate body object. Each public method sets
 * every face it touches explicitly, whatever the current state, so calls can arrive in any order
 * and the last call decides what is shown. Unassigned fields are skipped through null checks, so a
 * character may lack some faces without errors.
 */
using UnityEngine;

public class FaceByAnimation : MonoBehaviour {
    /// <summary>
    /// The six face objects. Each expression method activates exactly one of them and deactivates
    /// the other five, so two faces never show together after such a call.
    /// </summary>
    public GameObject closeEye;
    public GameObject hit;
    public GameObject lose;
    public GameObject normal;
    public GameObject skill;
    public GameObject win;

    public GameObject hood;
    /// <summary>
    /// Changed only by HideBody and ShowBody; the expression methods leave it in whatever state it
    /// was last set to.
    /// </summary>
    public GameObject body;

    public void ShowHood()
    {

    }

    /// <summary>
    /// Deactivates the body and all six faces, leaving none of them visible. It also logs a console
    /// message on every call.
    /// </summary>
    public void HideBody()
    {
        Debug.Log("Hide Body");
        if (body != null)
        {
            body.SetActive( false );
        }

        if (closeEye != null)
        {
            closeEye.SetActive(false);
        }

        if (hit != null)
        {
            hit.SetActive(false);
        }

        if (lose != null)
        {
            lose.SetActive(false);
        }

        if (normal != null)
        {
            normal.SetActive(false);
        }

        if (skill != null)
        {
            skill.SetActive(false);
        }

        if (win != null)
        {
            win.SetActive(false);
        }
    }

    /// <summary>
    /// Activates the body but deactivates every face, so a face appears only after a later
    /// expression call such as Normal.
    /// </summary>
    public void ShowBody()
    {
        
        if (body != null)
        {
            body.SetActive( true );
        }
        
        if (closeEye != null)
        {
            closeEye.SetActive(false);
        }

        if (hit != null)
        {
            hit.SetActive(false);
        }

        if (lose != null)
        {
            lose.SetActive(false);
        }

        if (normal != null)
        {
            normal.SetActive(false);
        }

        if (skill != null)
        {
            skill.SetActive(false);
        }

        if (win != null)
        {
            win.SetActive(false);
        }
    }
    
    /// <summary>
    /// Shows closeEye and hides the other faces without touching body. For example, Hit followed by
    /// CloseEye turns hit off and closeEye on.
    /// </summary>
    public void CloseEye()
    {

        if (closeEye != null)
        {
            closeEye.SetActive(true);
        }

        if (hit != null)
        {
            hit.SetActive(false);
        }

        if (lose != null)
        {
            lose.SetActive(false);
        }

        if (normal != null)
        {
            normal.SetActive(false);
        }

        if (skill != null)
        {
            skill.SetActive(false);
        }

        if (win != null)
        {
            win.SetActive(false);
        }
    }

    /// <summary>
    /// Same pattern as CloseEye, but only hit is left active.
    /// </summary>
    public void Hit()
    {
        if (closeEye != null)
        {
            closeEye.SetActive(false);
        }

        if (hit != null)
        {
            hit.SetActive(true);
        }

        if (lose != null)
        {
            lose.SetActive(false);
        }

        if (normal != null)
        {
            normal.SetActive(false);
        }

        if (skill != null)
        {
            skill.SetActive(false);
        }

        if (win != null)
        {
            win.SetActive(false);
        }
    }

    /// <summary>
    /// Same pattern, with only lose left active.
    /// </summary>
    public void Lose()
    {
        if (closeEye != null)
        {
            closeEye.SetActive(false);
        }

        if (hit != null)
        {
            hit.SetActive(false);
        }

        if (lose != null)
        {
            lose.SetActive(true);
        }

        if (normal != null)
        {
            normal.SetActive(false);
        }

        if (skill != null)
        {
            skill.SetActive(false);
        }

        if (win != null)
        {
            win.SetActive(false);
        }
    }

    /// <summary>
    /// Only normal is left active. After ShowBody, this is the call that makes a face visible
    /// again.
    /// </summary>
    public void Normal()
    {
        if (closeEye != null)
        {
            closeEye.SetActive(false);
        }

        if (hit != null)
        {
            hit.SetActive(false);
        }

        if (lose != null)
        {
            lose.SetActive(false);
        }

        if (normal != null)
        {
            normal.SetActive(true);
        }

        if (skill != null)
        {
            skill.SetActive(false);
        }

        if (win != null)
        {
            win.SetActive(false);
        }
    }

    /// <summary>
    /// Same pattern, with only skill left active.
    /// </summary>
    public void Skill()
    {
        if (closeEye != null)
        {
            closeEye.SetActive(false);
        }

        if (hit != null)
        {
            hit.SetActive(false);
        }

        if (lose != null)
        {
            lose.SetActive(false);
        }

        if (normal != null)
        {
            normal.SetActive(false);
        }

        if (skill != null)
        {
            skill.SetActive(true);
        }

        if (win != null)
        {
            win.SetActive(false);
        }
    }

    /// <summary>
    /// Same pattern, with only win left active. If win is unassigned, every face ends up hidden.
    /// </summary>
    public void Win()
    {
        if (closeEye != null)
        {
            closeEye.SetActive(false);
        }

        if (hit != null)
        {
            hit.SetActive(false);
        }

        if (lose != null)
        {
            lose.SetActive(false);
        }

        if (normal != null)
        {
            normal.SetActive(false);
        }

        if (skill != null)
        {
            skill.SetActive(false);
        }

        if (win != null)
        {
            win.SetActive(true);
        }
    }


}
