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
        GameObject canvas = GameObject.Find("Canvas");
        SoundManager.Instance.MuteUnmute();
        // Uses the same rule as MenuManager.Start: only a value of 1 counts as on.
        if(SoundManager.soundOn == 1)
	    {
            canvas.transform.Find("Menus/Menu/AnimationHolder/Body/SoundButton/On").gameObject.SetActive(true);
            canvas.transform.Find("Menus/Menu/AnimationHolder/Body/SoundButton/Off").gameObject.SetActive(false);
	    }
	    else
	    {
            canvas.transform.Find("Menus/Menu/AnimationHolder/Body/SoundButton/On").gameObject.SetActive(false);
            canvas.transform.Find("Menus/Menu/AnimationHolder/Body/SoundButton/Off").gameObject.SetActive(true);
	    }
    }
}
