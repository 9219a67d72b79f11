/*
 * Handles a mouse press on this object's collider. With no process active and at least one coin,
 * it starts a purchase. Otherwise it shows a not-enough-coins popup, unless a process is already
 * running, in which case nothing happens.
 */
using UnityEngine;

public class CoinClick : MonoBehaviour
{
    private void OnMouseDown()
    {
        Debug.Log("COIN CLICK");
        if (!GameManager.Instance.processActive && GlobalVariables.coins > 0)
        {
            GameObject.Find("Canvas").GetComponent<MenuManager>().HideGamePlayUI();
            transform.GetComponent<Animator>().SetTrigger("CoinClicked");
            GameManager.Instance.PickRandomFoil();
            GameManager.Instance.RemoveOneCoin();
            // Setting processActive blocks further coin clicks until other code clears it.
            GameManager.Instance.processActive = true;
            GameManager.Instance.currentTutorialIndex = 1;
            GameObject.Find("Canvas").transform.Find("Menus/MachineScreen/AnimationHolder/Body/TutorialHand").GetComponent<Animator>().Play("Empty");
            // Stopping and then starting the timer restarts the inactivity timer for tutorial step
            // 1.
            GameManager.Instance.StopInactivityTimer();
            GameManager.Instance.currentTutorialIndex = 1;
            GameManager.Instance.StartInactivityTimer();
        }
        else if (!GameManager.Instance.processActive)
        {
            GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMessage("NOT ENOUGH COINS", "You don't have enough coins");
        }
    }
}
