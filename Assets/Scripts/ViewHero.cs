/*
 * Lets the player spin the hero or pet model by dragging while holding its button, and blocks the
 * buttons during a drag so that releasing after a spin doesn't count as a click. ButtonDown
 * records the pointer position, Update turns the model by the horizontal movement each frame, and
 * ButtonUp stops the turning.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewHero : MonoBehaviour {

    public GameObject modelHero;
    public GameObject modelPet;
    public bool isSelectHero;
    public bool isSelectPet;
    public Vector3 currentTouchPosition;

    public Button buttonHero;
    public Button buttonPet;
    public Button buttonDice;

    private void Update()
    {

        if(isSelectHero == false)
        {
            buttonHero.enabled = true;
            buttonDice.enabled = true;
        }

        if (isSelectPet == false)
        {
            buttonPet.enabled = true;
            buttonDice.enabled = true;
        }

        if (isSelectHero == true)
        {
            if (modelHero != null)
            {
                // Turns by (previous x − current x) × 100 × deltaTime degrees. For example, a
                // 6-pixel move to the right at 30 fps gives −6 × 100 × 0.033 ≈ −20°.
                modelHero.transform.localEulerAngles += Vector3.up * (currentTouchPosition.x - Input.mousePosition.x) * 100f *Time.deltaTime;
            }

            // Any pointer movement disables all three buttons. The top of Update turns them back
            // on in the first frame after release.
            if(currentTouchPosition != Input.mousePosition)
            {
                buttonHero.enabled = false;
                buttonPet.enabled = false;
                buttonDice.enabled = false;
            }

            currentTouchPosition = Input.mousePosition;
        }

        if (isSelectPet == true)
        {
            if (modelPet != null)
            {
                modelPet.transform.localEulerAngles += Vector3.up * (currentTouchPosition.x - Input.mousePosition.x) * 100f * Time.deltaTime;
            }

            if (currentTouchPosition != Input.mousePosition)
            {
                buttonHero.enabled = false;
                buttonPet.enabled = false;
                buttonDice.enabled = false;
            }

            currentTouchPosition = Input.mousePosition;
        }
    }

    public void ButtonDown_Hero()
    {
        isSelectHero = true;
        currentTouchPosition = Input.mousePosition;
    }

    public void ButtonUp_Hero()
    {
        isSelectHero = false;
    }

    public void ButtonDown_Pet()
    {
        isSelectPet = true;
        currentTouchPosition = Input.mousePosition;
    }

    public void ButtonUp_Pet()
    {
        isSelectPet = false;
    }
}
