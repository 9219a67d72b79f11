/*
 * When the egg is tapped, this stops the inactivity timer, resets the tutorial step to 0, puts the
 * tutorial hand in its Empty state and fires the Click trigger on the sibling object egg_main.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickOnEgg : MonoBehaviour, IPointerClickHandler
{
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        GameManager.Instance.StopInactivityTimer();
        GameManager.Instance.currentTutorialIndex = 0;
        GameObject.Find("Canvas").transform.Find("Menus/OpenEggScreen/AnimationHolder/Body/TutorialHand").GetComponent<Animator>().Play("Empty");
        transform.parent.FindChild("egg_main").GetComponent<Animator>().SetTrigger("Click");
    }
}
