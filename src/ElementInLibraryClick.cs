/*
 * Opens a preview of a library toy: a click copies this tile's sprite into the ToyPreview image
 * and triggers its Show animation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ElementInLibraryClick : MonoBehaviour , IPointerClickHandler{

	public void OnPointerClick(PointerEventData eventData){
		// Reacts only when the tile's red channel is exactly 1; tiles tinted otherwise ignore
		// clicks.
		if(gameObject.GetComponent<Image>().color.r == 1f){
			SoundManager.Instance.Play_ButtonClick();
			GameObject toyPreview = GameObject.Find("Canvas").transform.Find("Menus/ToysLibrary/AnimationHolder/Body/ToyPreview").gameObject;
			GameObject raycastBlock = toyPreview.transform.parent.Find("RayCastBlock").gameObject;
			toyPreview.GetComponent<Image>().sprite = gameObject.GetComponent<Image>().sprite;
			toyPreview.GetComponent<Image>().preserveAspect = true;
			toyPreview.GetComponent<Animator>().SetTrigger("Show");

			// Each valid click flips the raycast blocker between on and off.
			if(raycastBlock.activeSelf){
				raycastBlock.SetActive(false);
			}else{
				raycastBlock.SetActive(true);
			}
		}
	}
}
