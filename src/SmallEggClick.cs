/*
 * Handles a tap on the dropped egg, and only while the game flags an egg as dropped. It hides the
 * machine scene, rewinds the egg roll animation, puts the current foil material on the open-egg
 * screen's three foil parts and plays the menu transition. It then clears the dropped flag and
 * hides this object, so each drop is handled once.
 */
using UnityEngine;

public class SmallEggClick : MonoBehaviour
{
    public Menu menu;

    private void OnMouseDown()
    {
        // OnMouseDown needs a collider on this object, and the flag makes taps before the egg
        // lands do nothing.
        if (GameManager.Instance.eggDroped)
        {
            GameObject canvas = GameObject.Find("Canvas");
            GameObject environment = GameObject.Find("3DScene");
            environment.transform.Find("machine").gameObject.SetActive(false);
            environment.transform.Find("bowlEggs").gameObject.SetActive(false);
            // The ramp name is built from the active ramp number, so only that one ramp is hidden.
            environment.transform.Find("ramp0" + GameManager.Instance.data.activeRamp.ToString()).gameObject.SetActive(false);
            canvas.transform.Find("Menus/MachineScreen/AnimationHolder/Body/coin").GetComponent<MeshRenderer>().enabled = false;
            // Playing the idle state and then rebinding resets the roll animator, so the next drop
            // starts from its first frame.
            environment.transform.Find("egg_sim_roll").GetComponent<Animator>().Play("New State");
            environment.transform.Find("egg_sim_roll").GetComponent<Animator>().Rebind();
            GlobalVariables.menuToShow = menu.gameObject;
            GameObject.Find("2ndCamera").SetActive(false);
            canvas.transform.Find("ZenvirixBanner").GetComponent<UnityEngine.UI.Button>().enabled = true;
            GameManager.Instance.currentTutorialIndex = 3;
            GameObject.Find("Canvas").transform.Find("Menus/MachineScreen/AnimationHolder/Body/TutorialHand").GetComponent<Animator>().Play("Empty");
            // Stopping and then starting the inactivity timer restarts its count from this tap.
            GameManager.Instance.StopInactivityTimer();
            GameManager.Instance.StartInactivityTimer();
            GameObject foil = canvas.transform.Find("Menus/OpenEggScreen/AnimationHolder/Body/egg_main/foil").gameObject;
            foil.transform.Find("grp_foil_bot/foil_bot").GetComponent<Renderer>().material = GameManager.Instance.data.currentEggFoil;
            foil.transform.Find("grp_foil_mid/foil_mid").GetComponent<Renderer>().material = GameManager.Instance.data.currentEggFoil;
            foil.transform.Find("grp_foil_top/foil_top").GetComponent<Renderer>().material = GameManager.Instance.data.currentEggFoil;
            canvas.GetComponent<MenuManager>().PlayTransition();
            // The flag is cleared at the end, so a second tap does nothing until another egg
            // drops.
            GameManager.Instance.eggDroped = false;
            this.gameObject.SetActive(false);
        }
    }
}
