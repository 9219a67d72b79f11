/*
 * Handles a click on one shop option for the slot machine body, its backdrop or its ramp. An
 * unlocked option is applied to the scene objects at once and its index saved through GameManager.
 * A locked video option starts a rewarded video after copying the choice into GlobalVariables. A
 * locked coin option opens a confirm dialog whose Yes button unlocks it and then applies it
 * through one of the three Change methods. The machine and canvas are looked up by path on every
 * call, so the object names used here must match the scene hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CustomizationOptionClick : MonoBehaviour, IPointerClickHandler {
	/// <summary>
	/// The option this tile stands for. The saved value is its IndexOf in the matching
	/// GameManager.Instance.data list, which compares by reference, so it must be the same object
	/// as the list entry or the index is -1.
	/// </summary>
	public SpriteAndMaterial spriteMaterial;
	/// <summary>
	/// Chooses which of the three branches runs; any other value makes a click do nothing.
	/// </summary>
	public Category category;
	
	public void OnPointerClick(PointerEventData eventData){
		GameObject machine = GameObject.Find("3DScene/machine");
		GameObject canvas = GameObject.Find("Canvas");
		// Every case checks in the same order: already unlocked, then unlockable by video, then
		// affordable with coins, else a not-enough-coins message.
		switch(category){
			case Category.Machines:
				if(spriteMaterial.unlocked){
					// The same material goes on three parts: main1, coinSlot and the handle under
					// startHandle_anim.
					machine.transform.Find("main1").GetComponent<Renderer>().material = spriteMaterial.material;
					machine.transform.Find("coinSlot").GetComponent<Renderer>().material = spriteMaterial.material;
					machine.transform.Find("startHandle_anim/startHandle").GetComponent<Renderer>().material = spriteMaterial.material;
					GameManager.Instance.SaveCustomMachine(GameManager.Instance.data.machines.IndexOf(spriteMaterial));
				}
				else if(spriteMaterial.unlockType == UnlockType.Video){
					// The ready flag is cleared right after the video is shown so a second click
					// cannot start another, then availability is requested again for the next
					// video.
					if(ZenvirixCMS.videoRewardReady){
						GlobalVariables.spriteAndMaterial = spriteMaterial;
						GlobalVariables.customizationType = Category.Machines;
						GlobalVariables.videoType = VideoRewardType.Customization; 
						ZenvirixCMS.Instance.ShowVideoReward(GlobalVariables.rewardVideoID);
						ZenvirixCMS.videoRewardReady = false;
						GameManager.Instance.DisableAllVideoButtons();
						ZenvirixCMS.Instance.IsVideoRewardAvailable(GlobalVariables.rewardVideoID);
					}else{
						canvas.GetComponent<MenuManager>().ShowPopUpMessage("NOT READY","VIDEO NOT READY,PLEASE TRY AGAIN LATER");
					}
				}
				else if(GlobalVariables.coins >= spriteMaterial.coins){
					canvas.GetComponent<MenuManager>().ShowPopUpDialog("Are you sure?","Unlock for "+ spriteMaterial.coins +" coins?");
					// The dialog's Yes button is shared by every option, so earlier listeners are
					// removed first; otherwise a confirm would also run handlers left by tiles
					// clicked before.
					canvas.transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.RemoveAllListeners();
					// Listeners run in the order added, so the unlock call runs before
					// ChangeMachineLook repaints the machine.
					canvas.transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.AddListener(() => GameManager.Instance.UnlockCustomizationForCoins(spriteMaterial,category));
					canvas.transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.AddListener(ChangeMachineLook);
				}else{
					canvas.GetComponent<MenuManager>().ShowPopUpMessage("Not enough coins", "You don't have enough coins.");
				}
				break;
			case Category.MachineBackgrounds:
				if(spriteMaterial.unlocked){
					// Only the single machineBackdrop object gets the material.
					machine.transform.Find("machineBackdrop").GetComponent<Renderer>().material = spriteMaterial.material;
					Debug.Log(GameManager.Instance.data.MachineBackgrounds.IndexOf(spriteMaterial));
					GameManager.Instance.SaveMachineBg(GameManager.Instance.data.MachineBackgrounds.IndexOf(spriteMaterial));
				}else if(spriteMaterial.unlockType == UnlockType.Video){
					if(ZenvirixCMS.videoRewardReady){
						GlobalVariables.spriteAndMaterial = spriteMaterial;
						GlobalVariables.customizationType = Category.MachineBackgrounds;
						GlobalVariables.videoType = VideoRewardType.Customization; 
						ZenvirixCMS.Instance.ShowVideoReward(GlobalVariables.rewardVideoID);
						ZenvirixCMS.videoRewardReady = false;
						ZenvirixCMS.Instance.IsVideoRewardAvailable(GlobalVariables.rewardVideoID);
						GameManager.Instance.DisableAllVideoButtons();
					}else{
						canvas.GetComponent<MenuManager>().ShowPopUpMessage("NOT READY","VIDEO NOT READY,PLEASE TRY AGAIN LATER");
					}
				}
				else if(GlobalVariables.coins >= spriteMaterial.coins){
					canvas.GetComponent<MenuManager>().ShowPopUpDialog("Are you sure?","Unlock for "+ spriteMaterial.coins +" coins?");
					canvas.transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.RemoveAllListeners();
					canvas.transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.AddListener(() => GameManager.Instance.UnlockCustomizationForCoins(spriteMaterial,category));
					canvas.transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.AddListener(ChangeMachineBackground);
				}else{
					canvas.GetComponent<MenuManager>().ShowPopUpMessage("Not enough coins", "You don't have enough coins.");
				}
				break;
			case Category.Ramps:
				if(spriteMaterial.unlocked){
					// Ramps are separate objects under the machine's parent. All three are hidden
					// and then only the chosen one is shown, its name built from ramp, so ramp 2
					// gives "ramp02". Only values 1 to 3 match the objects hidden here.
					machine.transform.parent.Find("ramp01").gameObject.SetActive(false);
					machine.transform.parent.Find("ramp02").gameObject.SetActive(false);
					machine.transform.parent.Find("ramp03").gameObject.SetActive(false);
					machine.transform.parent.Find("ramp0"+spriteMaterial.ramp.ToString()).gameObject.SetActive(true);
					// The material goes on the ramp's first child, not on the ramp object itself.
					machine.transform.parent.Find("ramp0"+spriteMaterial.ramp.ToString()).GetChild(0).GetComponent<Renderer>().material = spriteMaterial.material;
					// Ramps also write activeRamp into the shared data and call SaveData, while
					// the other two categories only call their own save method.
					GameManager.Instance.data.activeRamp = spriteMaterial.ramp;
					GameManager.Instance.SaveRamp(GameManager.Instance.data.ramps.IndexOf(spriteMaterial));
					GameManager.Instance.SaveData();
				}else if(spriteMaterial.unlockType == UnlockType.Video){
					if(ZenvirixCMS.videoRewardReady){
						GlobalVariables.spriteAndMaterial = spriteMaterial;
						GlobalVariables.customizationType = Category.Ramps;
						GlobalVariables.videoType = VideoRewardType.Customization; 
						ZenvirixCMS.Instance.ShowVideoReward(GlobalVariables.rewardVideoID);
						ZenvirixCMS.videoRewardReady = false;
						ZenvirixCMS.Instance.IsVideoRewardAvailable(GlobalVariables.rewardVideoID);
						GameManager.Instance.DisableAllVideoButtons();
					}else{
						canvas.GetComponent<MenuManager>().ShowPopUpMessage("NOT READY","VIDEO NOT READY,PLEASE TRY AGAIN LATER");
					}
				}
				else if(GlobalVariables.coins >= spriteMaterial.coins){
					canvas.GetComponent<MenuManager>().ShowPopUpDialog("Are you sure?","Unlock for "+ spriteMaterial.coins +" coins?");
					canvas.transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.RemoveAllListeners();
					canvas.transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.AddListener(() => GameManager.Instance.UnlockCustomizationForCoins(spriteMaterial,category));
					canvas.transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.AddListener(ChangeRampLook);
				}else{
					canvas.GetComponent<MenuManager>().ShowPopUpMessage("Not enough coins", "You don't have enough coins.");
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Run by the dialog's Yes button after a coin unlock. It hides this tile's VideoOrCoins and
	/// Price markers, then applies and saves the machine material just as the unlocked branch of
	/// OnPointerClick does.
	/// </summary>
	public void ChangeMachineLook(){
		GameObject machine = GameObject.Find("3DScene/machine");
		gameObject.transform.FindChild("VideoOrCoins").gameObject.SetActive(false);
		gameObject.transform.FindChild("Price").gameObject.SetActive(false);
		machine.transform.Find("main1").GetComponent<Renderer>().material = spriteMaterial.material;
		machine.transform.Find("coinSlot").GetComponent<Renderer>().material = spriteMaterial.material;
		machine.transform.Find("startHandle_anim/startHandle").GetComponent<Renderer>().material = spriteMaterial.material;
		GameManager.Instance.SaveCustomMachine(GameManager.Instance.data.machines.IndexOf(spriteMaterial));
	}

	/// <summary>
	/// Backdrop counterpart of ChangeMachineLook: hides the price markers, sets the machineBackdrop
	/// material and saves its index.
	/// </summary>
	public void ChangeMachineBackground(){
		GameObject machine = GameObject.Find("3DScene/machine");
		gameObject.transform.FindChild("VideoOrCoins").gameObject.SetActive(false);
		gameObject.transform.FindChild("Price").gameObject.SetActive(false);
		machine.transform.Find("machineBackdrop").GetComponent<Renderer>().material = spriteMaterial.material;
		GameManager.Instance.SaveMachineBg(GameManager.Instance.data.MachineBackgrounds.IndexOf(spriteMaterial));
	}

	/// <summary>
	/// Same steps as the unlocked Ramps branch, with the tile's price markers hidden first.
	/// </summary>
	public void ChangeRampLook(){
		GameObject machine = GameObject.Find("3DScene/machine");
		gameObject.transform.FindChild("VideoOrCoins").gameObject.SetActive(false);
		gameObject.transform.FindChild("Price").gameObject.SetActive(false);
		machine.transform.parent.Find("ramp01").gameObject.SetActive(false);
		machine.transform.parent.Find("ramp02").gameObject.SetActive(false);
		machine.transform.parent.Find("ramp03").gameObject.SetActive(false);
		machine.transform.parent.Find("ramp0"+spriteMaterial.ramp.ToString()).gameObject.SetActive(true);
		machine.transform.parent.Find("ramp0"+spriteMaterial.ramp.ToString()).GetChild(0).GetComponent<Renderer>().material = spriteMaterial.material;
		GameManager.Instance.data.activeRamp = spriteMaterial.ramp;
		GameManager.Instance.SaveRamp(GameManager.Instance.data.ramps.IndexOf(spriteMaterial));
		GameManager.Instance.SaveData();
	}
}
