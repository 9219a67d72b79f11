/*
 * Toggles the sound when clicked, then shows the main menu's On or Off sound icon to match the new
 * state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MuteUnmute : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        GameObject gameObject = GameObject.Find("Canvas");
        SoundManager.Instance.MuteUnmute();
        // Uses the same rule as MenuManager.Start: only a value of 1 counts as on.
        if(SoundManager.soundOn == 1)
	    {
            gameObject.transform.Find("Menus/Menu/AnimationHolder/Body/SoundButton/On").gameObject.SetActive(true);
            gameObject.transform.Find("Menus/Menu/AnimationHolder/Body/SoundButton/Off").gameObject.SetActive(false);
	    }
	    else
	    {
            gameObject.transform.Find("Menus/Menu/AnimationHolder/Body/SoundButton/On").gameObject.SetActive(false);
            gameObject.transform.Find("Menus/Menu/AnimationHolder/Body/SoundButton/Off").gameObject.SetActive(true);
	    }
    }
}
