/*
 * Plays the button-click sound each time the object it sits on is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayButtonSound : MonoBehaviour, IPointerClickHandler
{
  public void OnPointerClick(PointerEventData eventData)
    {
      SoundManager.Instance.Play_ButtonClick();
    }
}
