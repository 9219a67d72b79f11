/*
 * Clicking the handle starts the machine only after a coin is in: it clears coinPut, triggers the
 * handle and bowl animations, stops the inactivity timer, moves the tutorial to step 2, hides the
 * hand and plays the machine sounds.
 */
using UnityEngine;

public class MachineHandleClick : MonoBehaviour
{
    void OnMouseDown()
    {
        if (GameManager.Instance.coinPut)
        {
            transform.parent.GetComponent<Animator>().SetTrigger("push");
            GameManager.Instance.coinPut = false;
            GameObject.Find("3DScene/bowlEggs").GetComponent<Animator>().SetTrigger("shake");
            GameManager.Instance.StopInactivityTimer();
            GameManager.Instance.currentTutorialIndex = 2;
            GameObject canvas = GameObject.Find("Canvas");
            canvas.transform.Find("Menus/MachineScreen/AnimationHolder/Body/TutorialHand").GetComponent<Animator>().Play("Empty");
            SoundManager.Instance.Play_MachineTurnOn();
            SoundManager.Instance.Play_MachineShaking();
        }
    }
}
