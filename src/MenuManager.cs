/*
 * Drives the scene's menus and pop-ups. At Start it deactivates the listed objects, and in the
 * Main scene it also applies a daily reward that is ready, activates the saved ramp, restores the
 * rating and sound state, and may open the rating pop-up. Full menus are swapped through
 * currentMenu, while pop-ups open on top of them and close after a delay. Most other methods look
 * up fixed paths under the Canvas and 3DScene objects, then switch children on or off or rebind
 * their animators, so renaming a scene object breaks them. Values meant to carry across scenes are
 * written to static GlobalVariables fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour 
{
    /// <summary>
    /// Menu most recently opened by ShowMenu; the next ShowMenu call sets its IsOpen to false
    /// before opening the new one.
    /// </summary>
    public Menu currentMenu;
    /// <summary>
    /// Last pop-up opened by ShowPopUpMenu; only one is remembered, and each call overwrites it.
    /// </summary>
    private Menu currentPopUpMenu;
    /// <summary>
    /// Deactivated on Start in every scene, so every element of the array must be assigned.
    /// </summary>
    public GameObject[] disabledObjects;
    /// <summary>
    /// crossPromotionInterstitial is filled in Start (Main scene only) or by ShowStartInterstitial,
    /// and ShowExitInterstitial relies on one of those having run first; ratePopUp is found only in
    /// the Main scene.
    /// </summary>
    private GameObject ratePopUp, crossPromotionInterstitial;

    // Use this for initialization
    void Start () 
	{
	    // Runs in every scene, before the setup that is specific to the Main scene.
	    if(disabledObjects != null)
	    {
	        for(int i = 0; i < disabledObjects.Length; i++)
	        {
	            disabledObjects[i].SetActive(false);
	        }
	    }
        // Everything below runs only when the active scene is named exactly Main.
        if(SceneManager.GetActiveScene().name == "Main")
   	    { 
            // GetInt returns 0 when the key has never been saved.
            Rate.appStartedNumber = PlayerPrefs.GetInt("appStartedNumber");
	        SoundManager.Instance.Play_BackgroundMusic();
            crossPromotionInterstitial = GameObject.Find("PopUps/PopUpInterstitial");
            ratePopUp = GameObject.Find("Canvas/PopUps/PopUpRate");
            // Turns on the saved ramp by building its child name, e.g. activeRamp 3 looks up
            // ramp03 under 3DScene.
            GameObject.Find("3DScene").transform.Find("ramp0" + GameManager.Instance.data.activeRamp).gameObject.SetActive(true);

            // A null result means no reward is due now. Otherwise a coin reward is added to the
            // balance and saved at once, and any other reward unlocks items by sprite and saves them.
            DailyRewardUnit daily = DailyReward.instance.getRewardIfReady();
            if (daily!= null) 
            {
                if (daily.type == DailyRewardType.Coins)
                {
                    GlobalVariables.coins += daily.coins;
                    GlobalVariables.SaveCoins();
                }
                else
                {
                    // Compares sprite references across every array, so every item whose sprite
                    // matches is unlocked, and an array's superItem is unlocked too when it
                    // matches.
                    foreach (ItemArray array in GameManager.Instance.data.itemArrays) 
                    {
                        foreach (Item item in array.items) 
                        {
                            if (item.sprite == daily.sprite) 
                            {
                                item.unlocked = true;
                            }
                        }
                        if (array.superItem.sprite == daily.sprite)
                        {
                            array.superItem.unlocked = true;
                        }
                    }
                    GameManager.Instance.SaveData();
                }
            }
        
            GameManager.Instance.LoadCustomizationData();
        
            //Load already Rated
            if(PlayerPrefs.HasKey("alreadyRated"))
            {
                Rate.alreadyRated = PlayerPrefs.GetInt("alreadyRated"); 
            }
            else
            {
                Rate.alreadyRated = 0;
            }

            // The rating prompt applies only while alreadyRated is 0, which includes the case
            // where the key was never saved.
            if(Rate.alreadyRated == 0)
            {
                Debug.Log("appStartedNumber " + Rate.appStartedNumber);
                // At 7 or more recorded launches, the counter goes back to 1 and is saved before
                // the pop-up opens. For example, a count of 7 gives one prompt, and the next
                // prompt waits until the count reaches 7 again.
                if(Rate.appStartedNumber >= 7)
                {
                    Rate.appStartedNumber = 1;
                    PlayerPrefs.SetInt("appStartedNumber", Rate.appStartedNumber);
                    PlayerPrefs.Save();
                    ShowPopUpMenu(ratePopUp);
                }
            }

            GameObject canvas = GameObject.Find("Canvas");
	        // Only a value of exactly 1 shows the On icon; any other value shows Off. MuteUnmute
	        // keeps these same two icons in step after each toggle.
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

            // Hides the banner object once the native banner flag is set. GameObject.Find only
            // finds active objects, so the banner must still be active here.
            if (ZenvirixCMS.nativeBannerShown)
            {
                GameObject.Find("ZenvirixBanner").SetActive(false);
            }
	    }        
	}

    public void UpdateCoinsText()
    {
        GameManager.Instance.UpdateCoinsText();
    }

    /// <summary>
    /// Zeroes the unseen-toy count and saves it, then refreshes the on-screen text so it shows the
    /// stored value.
    /// </summary>
    public void ResetUnSeenToysNumber()
    {
        GlobalVariables.unseenToys = 0;
        GlobalVariables.SaveUnSeenToys();
        GameManager.Instance.UpdateUnSeenText();
    }

    /// <summary>
    /// Calls SetActive only when the state actually changes, and ignores a null argument;
    /// DisableObject follows the same rules.
    /// </summary>
    public void EnableObject (GameObject target)
	{
		if(target != null)
		{
			if (!target.activeSelf)
			{
				target.SetActive (true);
			}
		}
	}  

	public void DisableObject (GameObject target)
	{
		if(target != null)
		{
			if (target.activeSelf)
			{
				target.SetActive (false);
			}
		}
	} 

	/// <summary>
	/// An empty name is logged and skipped. A load that throws is caught and only logged, so the
	/// caller never sees an error.
	/// </summary>
	public void LoadScene(string levelName)
	{
		if(levelName != string.Empty)
		{
			try
			{
	            Application.LoadLevel(levelName);
			}
			catch(Exception e)
			{
				Debug.Log ("Can't load scene: " + e.Message);
			}
		}
		else
		{
			Debug.Log ("Can't load scene: Level name to set");
		}
	}

    /// <summary>
    /// Starts loading in the background. The returned operation is not kept, so the scene switches
    /// whenever loading finishes and nothing here can track its progress.
    /// </summary>
    public void LoadSceneAsync(string levelName)
	{
		if(levelName != string.Empty)
		{
			try
			{
                Application.LoadLevelAsync(levelName);
			}
			catch(Exception e)
			{
				Debug.Log ("Can't load scene: " + e.Message);
			}
		}
		else
		{
			Debug.Log ("Can't load scene: Level name to set");
		}
	}

    /// <summary>
    /// The previous menu only has IsOpen set to false and stays active. The new menu is activated
    /// before IsOpen is set, and the argument must carry a Menu component.
    /// </summary>
    public void ShowMenu(GameObject menu)
    {
        if(currentMenu != null)
        {
            currentMenu.IsOpen = false;
        }

        menu.SetActive(true);
        currentMenu = menu.GetComponent<Menu>();
        currentMenu.IsOpen = true;
    }

    /// <summary>
    /// Unlike ClosePopUpMenu, this deactivates the menu immediately, with no delay after IsOpen
    /// changes.
    /// </summary>
    public void CloseMenu(GameObject menu)
    {
        if(menu != null)
        {
            menu.GetComponent<Menu>().IsOpen = false;
            menu.SetActive(false);
        }
    }
      
    /// <summary>
    /// Opens the pop-up without touching currentMenu, so the menu underneath keeps its state.
    /// </summary>
    public void ShowPopUpMenu(GameObject menu)
    {
        menu.SetActive(true);
        currentPopUpMenu = menu.GetComponent<Menu>();
        currentPopUpMenu.IsOpen = true;
    }

    /// <summary>
    /// Starts HidePopUp by its name string, so renaming that method breaks this call without any
    /// compile error.
    /// </summary>
    public void ClosePopUpMenu(GameObject menu)
    {
        StartCoroutine("HidePopUp", menu);
    }

    /// <summary>
    /// Sets IsOpen to false first, then keeps the object active for 1.2 seconds before deactivating
    /// it; deactivating it straight away would cut short any animation playing on it.
    /// </summary>
    IEnumerator HidePopUp (GameObject menu) 
    {
        menu.GetComponent<Menu>().IsOpen = false;
        yield return new WaitForSeconds(1.2f);
        menu.SetActive(false);
    } 

    public void ShowMessage(string message)
    {
        Debug.Log(message);   
    }

    public void ShowStartInterstitial()
    {
        // Looks up the pop-up under Canvas on every call and stores it, so ShowExitInterstitial
        // can reuse it. The interstitial content is initialized before the pop-up opens.
        crossPromotionInterstitial = GameObject.Find("Canvas").transform.FindChild("PopUps/PopUpInterstitial").gameObject;
        CrossPromotion.Instance.InitializeStartInterstitial();
        ShowPopUpMenu(crossPromotionInterstitial);
    }

    public void ShowExitInterstitial()
    {
        CrossPromotion.Instance.InitializeExitInterstitial();
        ShowPopUpMenu(crossPromotionInterstitial);
    }

    //Pop up message
    public void ShowPopUpMessage(string messageTitleText, string messageText)
    {
        // Sets both texts, then opens the pop-up; the title-only setter below writes text but does
        // not open it.
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = messageTitleText;
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = messageText;
        ShowPopUpMenu(transform.Find("PopUps/PopUpMessage").gameObject);
    }

    public void ShowPopUpMessageTitleText(string messageTitleText)
    {
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = messageTitleText;
    }

    public void ShowPopUpMessageCustomMessageText(string messageText)
    {
        // Writes only the message text and opens the pop-up, leaving the title as it was last set.
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = messageText;
        ShowPopUpMenu(transform.Find("PopUps/PopUpMessage").gameObject);
    }


    //Pop up dialog
    public void ShowPopUpDialog(string dialogTitleText, string dialogMessageText)
    {
        transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = dialogTitleText;
        transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = dialogMessageText;
        ShowPopUpMenu(transform.Find("PopUps/PopUpDialog").gameObject);
    }

    /// <summary>
    /// Follows the same pattern as the message pop-up: the title setter only writes text, while the
    /// other two methods also open the dialog.
    /// </summary>
    public void ShowPopUpDialogTitleText(string dialogTitleText)
    {
        transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = dialogTitleText;
    }

    public void ShowPopUpDialogCustomMessageText(string dialogMessageText)
    {
        transform.Find("PopUps/PopUpDialog/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = dialogMessageText;
        ShowPopUpMenu(transform.Find("PopUps/PopUpDialog").gameObject);
    }


    public void HideMenuUI()
    {
        Transform MenuUI;
        // Hides the main menu's buttons, background and logo but leaves the menu object itself
        // active; ShowMenuUI switches the same seven children back on.
        MenuUI = GameObject.Find("Canvas").transform.Find("Menus/Menu/AnimationHolder/Body");

        MenuUI.Find("PlayButton").gameObject.SetActive(false);
        MenuUI.Find("LibraryButton").gameObject.SetActive(false);
        MenuUI.Find("SoundButton").gameObject.SetActive(false);
        MenuUI.Find("CrossPromButton").gameObject.SetActive(false);
        MenuUI.Find("CustomizationButton").gameObject.SetActive(false);
        MenuUI.Find("Background").gameObject.SetActive(false);
        MenuUI.Find("Logo").gameObject.SetActive(false);
    }

    public void ShowMenuUI()
    {
        Transform MenuUI;
        MenuUI = GameObject.Find("Canvas").transform.Find("Menus/Menu/AnimationHolder/Body");

        MenuUI.Find("PlayButton").gameObject.SetActive(true);
        MenuUI.Find("LibraryButton").gameObject.SetActive(true);
        MenuUI.Find("SoundButton").gameObject.SetActive(true);
        MenuUI.Find("CrossPromButton").gameObject.SetActive(true);
        MenuUI.Find("CustomizationButton").gameObject.SetActive(true);
        MenuUI.Find("Background").gameObject.SetActive(true);
        MenuUI.Find("Logo").gameObject.SetActive(true);
    }

    public void HideGamePlayUI()
    {
        // Hides the machine screen's coin display and buttons; ShowGamePlayUI restores the same
        // five children.
        Transform gamePlayUI = GameObject.Find("Canvas").transform.Find("Menus/MachineScreen/AnimationHolder/Body");
        gamePlayUI.Find("CoinsImageHolder").gameObject.SetActive(false);
        gamePlayUI.Find("LibraryButton").gameObject.SetActive(false);
        gamePlayUI.Find("CustomizationButton").gameObject.SetActive(false);
        gamePlayUI.Find("GiftRewardButton").gameObject.SetActive(false);
        gamePlayUI.Find("HomeButton").gameObject.SetActive(false);
    }

    public void ShowGamePlayUI()
    {
        Transform gamePlayUI = GameObject.Find("Canvas").transform.Find("Menus/MachineScreen/AnimationHolder/Body");
        gamePlayUI.Find("CoinsImageHolder").gameObject.SetActive(true);
        gamePlayUI.Find("LibraryButton").gameObject.SetActive(true);
        gamePlayUI.Find("CustomizationButton").gameObject.SetActive(true);
        gamePlayUI.Find("GiftRewardButton").gameObject.SetActive(true);
        gamePlayUI.Find("HomeButton").gameObject.SetActive(true);
    }

    public void ResetMachineScreen()
    {
        // Returns the machine and egg-opening screens to their starting state: the flags are
        // cleared, the ramp, coin, machine and egg bowl are shown again, and Rebind sends each
        // animator back to its default state.
        GameManager.Instance.eggDroped = false;
        GameObject canvas = GameObject.Find("Canvas");
        GameObject gameObject3D = GameObject.Find("3DScene");
        gameObject3D.transform.Find("ramp0" + GameManager.Instance.data.activeRamp).gameObject.SetActive(true);
        canvas.transform.Find("Menus/MachineScreen/AnimationHolder/Body/coin").gameObject.GetComponent<MeshRenderer>().enabled = true;
        canvas.transform.Find("Menus/MachineScreen/AnimationHolder/Body/coin").GetComponent<Animator>().Rebind();
        GameManager.Instance.processActive = false;
        gameObject3D.transform.Find("bowlEggs").GetComponent<Animator>().Rebind();
        canvas.transform.Find("Menus/OpenEggScreen/AnimationHolder/Body/egg_main").GetComponent<Animator>().Rebind();
        canvas.transform.Find("Menus/OpenEggScreen/AnimationHolder/Body/ToyFigure").GetComponent<Animator>().Rebind();
        // A zero size keeps the toy figure invisible until something sizes it again.
        canvas.transform.Find("Menus/OpenEggScreen/AnimationHolder/Body/ToyFigure").GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
        canvas.transform.Find("Menus/OpenEggScreen/AnimationHolder/Body/Glow").gameObject.SetActive(false);
        // Calls through the MenuManager on Canvas, so Canvas must carry this component.
        canvas.GetComponent<MenuManager>().ShowGamePlayUI();
        gameObject3D.transform.Find("2ndCamera").GetComponent<CameraFollow>().Reset();
        gameObject3D.transform.Find("machine").gameObject.SetActive(true);
        gameObject3D.transform.Find("bowlEggs").gameObject.SetActive(true);
    }

    public void ResetChestRewardScreen()
    {
        // Prepares the chest screen for a new pick: the gift image is shrunk and hidden, the coin
        // and multiplier are hidden, each chest is moved back into place and shakes again, and
        // clicks are allowed again.
        GameObject canvas = GameObject.Find("Canvas");
        Transform animationHolder = canvas.transform.Find("Menus/ChestReward/AnimationHolder");
        animationHolder.Find("GiftImage").GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
        animationHolder.Find("GiftImage").gameObject.SetActive(false);
        animationHolder.Find("CoinHolder").GetComponent<Animator>().Play("CoinHide");
        animationHolder.GetComponent<Animator>().Play("New State");
        animationHolder.Find("CoinMultiplierImage").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);

        // Each child of Body must have a first child that carries both an Animator and a
        // GiftClick.
        foreach (Transform child in animationHolder.Find("Body"))
        {
            child.GetChild(0).GetComponent<Animator>().Play("shake");
            child.GetChild(0).GetComponent<GiftClick>().ResetPosition();
        }
        // The flag is static, so setting it allows clicks on every GiftClick at once.
        GiftClick.canClick = true;
    }

    public IEnumerator CheckForChest()
    {
        // Asks whether a rewarded video is available, waits one second, then shows the gift icon
        // if the ready flag is set. The icon is never hidden here, so a later false result leaves
        // it as it was.
        ZenvirixCMS.Instance.IsVideoRewardAvailable(GlobalVariables.rewardVideoID);
        yield return new WaitForSeconds(1);
        if (ZenvirixCMS.videoRewardReady)
        {
            GameObject.Find("Canvas").transform.Find("Menus/MachineScreen/AnimationHolder/Body/GiftRewardButton/gift").gameObject.SetActive(true);
        }
    }

    public void CheckForChestReward()
    {
        // Started by its name string, so the method must keep the name CheckForChest.
        StartCoroutine("CheckForChest");
    }

    public void CheckForChestRewardIfZeroCoins()
    {
        // Runs the check only when the balance is 0 or below.
        if(GlobalVariables.coins <= 0)
        {
            CheckForChestReward();
        }
    }

    public void CheckForVideoReward()
    {
        // Only requests availability; this method never reads the ready flag.
        ZenvirixCMS.Instance.IsVideoRewardAvailable(GlobalVariables.rewardVideoID);
    }

    public void StartInactivityTimer()
    {
        GameManager.Instance.StartInactivityTimer();
    }

    public void StopInactivityTimer()
    {
        GameManager.Instance.StopInactivityTimer();
    }

    public void PlayTransition()
    {
        // Turning the object off and then on again restarts whatever it runs on enable, even if it
        // was already active.
        GameObject canvas = GameObject.Find("Canvas");
        canvas.transform.Find("TransitionImage").gameObject.SetActive(false);
        canvas.transform.Find("TransitionImage").gameObject.SetActive(true);
    }

    public void ResetTutorial()
    {
        GameObject canvas = GameObject.Find("Canvas");
        // Rebind sends both tutorial-hand animators back to their start state.
        canvas.transform.Find("Menus/OpenEggScreen/AnimationHolder/Body/TutorialHand").GetComponent<Animator>().Rebind();
        canvas.transform.Find("Menus/MachineScreen/AnimationHolder/Body/TutorialHand").GetComponent<Animator>().Rebind();
    }

    public void SetMenuInGlobalVariables(GameObject menu)
    {
        // These setters only write static GlobalVariables fields, which persist across scene
        // loads; the values are read elsewhere.
        GlobalVariables.menuToShow = menu;
    }

    public void ShowCrossPromotionInterstitial(bool state)
    {
        GlobalVariables.showCrossPromotionInterstitial = state;
    }

    public void ToResetMachineScreen(bool state)
    {
        GlobalVariables.toResetMachineScreen = state;
    }

    public void LoadMenuFromGlobalVariables()
    {
        // Shows whatever menu GlobalVariables.menuToShow holds, for example one stored by
        // SetMenuInGlobalVariables; ShowMenu needs this value to be set.
        ShowMenu(GlobalVariables.menuToShow);
    }

    public void SetShowHomeInterstitial()
    {
        GlobalVariables.showHomeInterstitial = true;
    }

    public void SetTapToyInterstitial()
    {
        GlobalVariables.showTapToyInterstitial = true;
    }
}
