/*
 * Persistent game controller that keeps in-memory progress in data and GlobalVariables, copies it
 * to PlayerPrefs and pushes it into the UI of the Main scene. Start makes the first instance the
 * shared Instance and loads the saved unlocks into data. It then refreshes the UI each time Main
 * loads, because Main's Canvas objects are rebuilt by the scene load while this object persists.
 * Every UI helper finds its targets by fixed hierarchy paths under Canvas or 3DScene when it is
 * called, so it works only while those objects exist. Unlocks are stored as comma-terminated index
 * lists that SaveData writes and LoadData reads back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    #region classFields
    /// <summary>
    /// Shared instance used by the other scripts; it is set by the first Start and kept across
    /// scene loads.
    /// </summary>
    public static GameManager Instance;

    public Data data;

    /// <summary>
    /// MachineHandleClick acts only while this is true and clears it, so each true value allows one
    /// handle pull.
    /// </summary>
    public bool coinPut;
    public bool eggDroped;
    /// <summary>
    /// While true, the Back key on MachineScreen is ignored in Update.
    /// </summary>
    public bool processActive;
    /// <summary>
    /// Seconds counted by InactivityTimer in 0.2 second steps; StartInactivityTimer resets it to 0.
    /// </summary>
    public float timerOfInactivity;
    /// <summary>
    /// Selects which tutorial hand animation ShowTutorial plays, from 0 to 3; any other value shows
    /// none.
    /// </summary>
    public int currentTutorialIndex;
    #endregion
    void Start()
    {
        // The first instance survives scene loads; any later copy destroys its own GameObject and
        // stops there, so it neither reloads the data nor listens for scene loads.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        LoadData();
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    public void OnSceneLoaded(Scene s, LoadSceneMode lsm)
    {
        // Only a scene named exactly "Main" refreshes the coin labels and the unseen badges.
        if (s.name == "Main")
        {
            UpdateUnSeenText();
            UpdateCoinsText();
        }
    }
    #region ClassMethods
    /// <summary>
    /// No random choice is made here: the egg roll object under 3DScene gets whatever material
    /// data.Foil holds.
    /// </summary>
    public void PickRandomFoil()
    {
        // references the foil object
        GameObject eggSimRoll = GameObject.Find("3DScene").transform.Find("egg_sim_roll").gameObject;
        eggSimRoll.GetComponent<Renderer>().material = data.Foil;
    }

    /// <summary>
    /// Puts data.ItemWon's sprite on the open-egg screen's toy figure, then calls SaveData so that
    /// unlock flags, coins and the unseen count are written at once.
    /// </summary>
    public void PickToy()
    {
        GameObject toy = GameObject.Find("Canvas").transform.Find("Menus/OpenEggScreen/AnimationHolder/Body/ToyFigure").gameObject;
        toy.GetComponent<Image>().sprite = data.ItemWon.sprite;
        SaveData();

    }
    /// <summary>
    /// GameObject.Find returns only active objects, so Canvas must be active. Transform.Find below
    /// it also reaches hidden menus, which keeps all three coin labels in step even for screens not
    /// on show.
    /// </summary>
    public void UpdateCoinsText()
    {
        GameObject libraryCoinsText = GameObject.Find("Canvas").transform.Find("Menus/ToysLibrary/AnimationHolder/Body/CoinsImageHolder/CoinsText").gameObject;
        GameObject machineScreenCoinsText = GameObject.Find("Canvas").transform.Find("Menus/MachineScreen/AnimationHolder/Body/CoinsImageHolder/CoinsText").gameObject;
        GameObject customizationCoinsText = GameObject.Find("Canvas").transform.Find("Menus/CustomizationScreen/AnimationHolder/Body/CoinsImageHolder/CoinsText").gameObject;

        libraryCoinsText.GetComponent<Text>().text = GlobalVariables.coins.ToString();
        machineScreenCoinsText.GetComponent<Text>().text = GlobalVariables.coins.ToString();
        customizationCoinsText.GetComponent<Text>().text = GlobalVariables.coins.ToString();
    }
    /// <summary>
    /// On both the main menu and the machine screen, the badge is shown with the count in its first
    /// child's Text when unseenToys is above 0, and hidden otherwise.
    /// </summary>
    public void UpdateUnSeenText()
    {
        GameObject menuUnseenCount = GameObject.Find("Canvas").transform.Find("Menus/Menu/AnimationHolder/Body/LibraryButton/UnSeenCount").gameObject;
        GameObject machineScreenUnseenCount = GameObject.Find("Canvas").transform.Find("Menus/MachineScreen/AnimationHolder/Body/LibraryButton/UnSeenCount").gameObject;

        if (GlobalVariables.unseenToys > 0)
        {
            menuUnseenCount.SetActive(true);
            menuUnseenCount.transform.GetChild(0).GetComponent<Text>().text = GlobalVariables.unseenToys.ToString();


            machineScreenUnseenCount.SetActive(true);
            machineScreenUnseenCount.transform.GetChild(0).GetComponent<Text>().text = GlobalVariables.unseenToys.ToString();
        }
        else
        {
            menuUnseenCount.SetActive(false);

            machineScreenUnseenCount.SetActive(false);
        }
    }
    /// <summary>
    /// Writes the coin total to storage straight away, unlike AddCoins.
    /// </summary>
    public void RemoveOneCoin()
    {
        GlobalVariables.coins--;
        GlobalVariables.SaveCoins();
        UpdateCoinsText();
    }
    /// <summary>
    /// Changes only the in-memory total and the labels. The total reaches PlayerPrefs at the next
    /// SaveCoins or SaveData call, for example on quit.
    /// </summary>
    public void AddCoins(int coins)
    {
        GlobalVariables.coins += coins;
        UpdateCoinsText();
    }
    /// <summary>
    /// The price is taken and the labels refreshed before the item is searched for. Items match by
    /// sprite reference. The first match is unlocked and SaveData, which also writes the coin
    /// total, runs once. The inner break then stops the scan and the outer break leaves the switch.
    /// Any other category changes only the coins.
    /// </summary>
    public void UnlockCustomizationForCoins(SpriteAndMaterial sam, Category cat)
    {
        GlobalVariables.coins -= sam.coins;
        UpdateCoinsText();

        switch (cat)
        {
            case Category.Machines:
                foreach (var item in data.machines)
                {
                    if (item.sprite == sam.sprite)
                    {
                        item.unlocked = true;
                        SaveData();
                        break;
                    }
                }
                break;

            case Category.Ramps:
                foreach (var item in data.ramps)
                {
                    if (item.sprite == sam.sprite)
                    {
                        item.unlocked = true;
                        SaveData();
                        break;
                    }
                }
                break;

            case Category.MachineBackgrounds:
                foreach (var item in data.MachineBackgrounds)
                {
                    if (item.sprite == sam.sprite)
                    {
                        item.unlocked = true;
                        SaveData();
                        break;
                    }
                }
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Uses the same sprite matching and single SaveData call as UnlockCustomizationForCoins, but
    /// charges no coins.
    /// </summary>
    public void UnlockCustomizationForVideo(SpriteAndMaterial sam, Category cat)
    {
        switch (cat)
        {
            case Category.Machines:
                foreach (var item in data.machines)
                {
                    if (item.sprite == sam.sprite)
                    {
                        item.unlocked = true;
                        SaveData();
                        break;
                    }
                }
                break;

            case Category.Ramps:
                foreach (var item in data.ramps)
                {
                    if (item.sprite == sam.sprite)
                    {
                        item.unlocked = true;
                        SaveData();
                        break;
                    }
                }
                break;

            case Category.MachineBackgrounds:
                foreach (var item in data.MachineBackgrounds)
                {
                    if (item.sprite == sam.sprite)
                    {
                        item.unlocked = true;
                        SaveData();
                        break;
                    }
                }
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Resets the counter before starting. The coroutine is started by name so that
    /// StopInactivityTimer can stop it with the same string.
    /// </summary>
    public void StartInactivityTimer()
    {
        timerOfInactivity = 0;
        StartCoroutine("InactivityTimer");
    }
    public void StopInactivityTimer()
    {
        StopCoroutine("InactivityTimer");
    }
    /// <summary>
    /// The loop runs while the count is at most 5, so ShowTutorial fires roughly five seconds after
    /// the start, on the first step that takes the count above 5. If the coroutine is stopped
    /// before then, no tutorial is shown.
    /// </summary>
    public IEnumerator InactivityTimer()
    {
        while (timerOfInactivity <= 5)
        {
            yield return new WaitForSeconds(0.2f);
            timerOfInactivity += 0.2f;
        }
        ShowTutorial();
    }
    /// <summary>
    /// Cases 0 to 2 play on MachineScreen's tutorial hand (coin, handle, small egg), and case 3
    /// plays on OpenEggScreen's hand.
    /// </summary>
    public void ShowTutorial()
    {
        GameObject canvas = GameObject.Find("Canvas");
        switch (currentTutorialIndex)
        {
            case 0:
                canvas.transform.Find("Menus/MachineScreen/AnimationHolder/Body/TutorialHand").GetComponent<Animator>().Play("TutorialHandCoinClick");
                break;

            case 1:
                canvas.transform.Find("Menus/MachineScreen/AnimationHolder/Body/TutorialHand").GetComponent<Animator>().Play("TutorialHandMachineHandleClick");
                break;

            case 2:
                canvas.transform.Find("Menus/MachineScreen/AnimationHolder/Body/TutorialHand").GetComponent<Animator>().Play("TutorialHandSmallEggClick");
                break;

            case 3:
                canvas.transform.Find("Menus/OpenEggScreen/AnimationHolder/Body/TutorialHand").GetComponent<Animator>().Play("TutorialHandCoinClick");
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Hides only the gift child of MachineScreen's GiftRewardButton.
    /// </summary>
    public void DisableAllVideoButtons()
    {
        GameObject.Find("Canvas").transform.Find("Menus/MachineScreen/AnimationHolder/Body/GiftRewardButton/gift").gameObject.SetActive(false);
    }
    #endregion

    #region SaveLoad
    /// <summary>
    /// Each regular item is saved as one flat index, arrayIndex * elementsPerArray + elementIndex,
    /// followed by a comma. With 10 items per array, item 2 of array 1 becomes "12,". This relies
    /// on every array having as many items as itemArrays[0]. Super items and the three
    /// customization lists store their own list index in the same way.
    /// </summary>
    public void SaveData()
    {
        GlobalVariables.SaveCoins();
        GlobalVariables.SaveUnSeenToys();
        string unlocked = string.Empty;
        string superUnlocked = string.Empty;
        string machinesUnlocked = string.Empty;
        string rampsUnlocked = string.Empty;
        string machineBackgroundsUnlocked = string.Empty;

        int i = 0;

        int elementsPerArray = data.itemArrays[0].items.Count;

        // LoadData does not read this key; it recomputes the count from data.itemArrays[0].
        PlayerPrefs.SetString("ElementsPerArray", elementsPerArray.ToString());

        foreach (var item in data.itemArrays)
        {
            int j = 0;
            foreach (var _item in item.items)
            {
                if (_item.unlocked)
                {
                    unlocked += ((i * elementsPerArray) + j).ToString() + ",";
                }
                j++;
            }

            if (item.superItem.unlocked)
            {
                superUnlocked += i.ToString() + ",";
            }
            i++;
        }

        i = 0;
        // These loops read Instance.data, which on the shared instance is this object's own data.
        foreach (var item in Instance.data.machines)
        {
            if (item.unlocked)
            {
                machinesUnlocked += i.ToString() + ",";
            }
            i++;
        }

        i = 0;
        foreach (var item in Instance.data.ramps)
        {
            if (item.unlocked)
            {
                rampsUnlocked += i.ToString() + ",";
            }
            i++;
        }

        i = 0;
        foreach (var item in Instance.data.MachineBackgrounds)
        {
            if (item.unlocked)
            {
                machineBackgroundsUnlocked += i.ToString() + ",";
            }
            i++;
        }
        PlayerPrefs.SetString("RampsUnlocked", rampsUnlocked);
        PlayerPrefs.SetString("MachinesUnlocked", machinesUnlocked);
        PlayerPrefs.SetString("MachineBackgroundsUnlocked", machineBackgroundsUnlocked);

        // Every key is written before the explicit Save, so the unlocks survive the app being killed.
        PlayerPrefs.SetString("Unlocked", unlocked);
        PlayerPrefs.SetString("SuperUnlocked", superUnlocked);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Stores the index of the chosen material in data.machines; LoadCustomizationData applies it.
    /// </summary>
    public void SaveCustomMachine(int machineMatIndex)
    {
        PlayerPrefs.SetInt("Machine", machineMatIndex);
        PlayerPrefs.Save();
    }
    public void SaveMachineBg(int machineBgIndex)
    {
        PlayerPrefs.SetInt("MachineBackground", machineBgIndex);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// The index parameter is stored as RampMat, while Ramp is taken from data.activeRamp as it
    /// stands, so activeRamp must be set before this call.
    /// </summary>
    public void SaveRamp(int index)
    {
        PlayerPrefs.SetInt("Ramp", data.activeRamp);
        PlayerPrefs.SetInt("RampMat", index);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Each saved choice is applied only if its key exists; otherwise the scene's own materials
    /// stay. 3DScene/machine must be active for GameObject.Find to return it, and the ramps are
    /// found as its siblings.
    /// </summary>
    public void LoadCustomizationData()
    {
        GameObject machine = GameObject.Find("3DScene/machine");
        if (PlayerPrefs.HasKey("Machine"))
        {
            int index = PlayerPrefs.GetInt("Machine");
            machine.transform.Find("main1").GetComponent<Renderer>().material = data.machines[index].material;
            machine.transform.Find("coinSlot").GetComponent<Renderer>().material = data.machines[index].material;
            machine.transform.Find("startHandle_anim/startHandle").GetComponent<Renderer>().material = data.machines[index].material;
        }
        if (PlayerPrefs.HasKey("MachineBackground"))
        {
            int index = PlayerPrefs.GetInt("MachineBackground");
            machine.transform.Find("machineBackdrop").GetComponent<Renderer>().material = data.MachineBackgrounds[index].material;
        }

        // All three ramps are hidden, then the one named from the saved number is shown: a saved 2
        // shows ramp02.
        if (PlayerPrefs.HasKey("Ramp"))
        {
            int index = PlayerPrefs.GetInt("Ramp");
            data.activeRamp = index;
            machine.transform.parent.Find("ramp01").gameObject.SetActive(false);
            machine.transform.parent.Find("ramp02").gameObject.SetActive(false);
            machine.transform.parent.Find("ramp03").gameObject.SetActive(false);

            machine.transform.parent.Find("ramp0" + index).gameObject.SetActive(true);
        }

        // The material goes on the first child of the ramp named from data.activeRamp, so the Ramp
        // block above must run first.
        if (PlayerPrefs.HasKey("RampMat"))
        {
            int index = PlayerPrefs.GetInt("RampMat");
            machine.transform.parent.Find("ramp0" + data.activeRamp).GetChild(0).GetComponent<Renderer>().material = data.ramps[index].material;
        }
    }
    /// <summary>
    /// Clears every unlock flag, turns on entry 0 of machines, ramps and backgrounds, then applies
    /// the saved lists. Nothing later clears a flag, so those first entries are always unlocked.
    /// </summary>
    public void LoadData()
    {
        GlobalVariables.LoadCoins();
        GlobalVariables.LoadUnSeenToys();
        // Only the active ramp number is restored here; materials are applied by
        // LoadCustomizationData.
        if (PlayerPrefs.HasKey("Ramp"))
        {
            data.activeRamp = PlayerPrefs.GetInt("Ramp");
        }

        foreach (var item in data.itemArrays)
        {
            foreach (var _item in item.items)
            {
                _item.unlocked = false;
            }
            item.superItem.unlocked = false;
        }
        foreach (var item in data.machines)
        {
            item.unlocked = false;
        }
        foreach (var item in data.MachineBackgrounds)
        {
            item.unlocked = false;
        }
        foreach (var item in data.ramps)
        {
            item.unlocked = false;
        }

        data.machines[0].unlocked = true;
        data.ramps[0].unlocked = true;
        data.MachineBackgrounds[0].unlocked = true;

        // This must equal the count SaveData used, so the item arrays must keep the same size
        // between saving and loading.
        int elementsPerArray = data.itemArrays[0].items.Count;

        if (PlayerPrefs.HasKey("Unlocked"))
        {
            string unlocked = PlayerPrefs.GetString("Unlocked");
            string index = string.Empty;
            // Digits are collected until a comma and then parsed. SaveData ends every entry with a
            // comma, so each entry is applied. For example, "12," with 10 items per array gives 12
            // / 10 = array 1 and 12 % 10 = element 2.
            for (int i = 0; i < unlocked.Length; i++)
            {
                if (unlocked[i] == ',')
                {
                    int _index = int.Parse(index);

                    int arrayIndex = _index / elementsPerArray;
                    int elementIndex = _index % elementsPerArray;

                    data.itemArrays[arrayIndex].items[elementIndex].unlocked = true;
                    index = string.Empty;
                }
                else
                {
                    index += unlocked[i];
                }
            }
        }
        if (PlayerPrefs.HasKey("SuperUnlocked"))
        {
            string superUnlocked = PlayerPrefs.GetString("SuperUnlocked");
            string index = string.Empty;
            for (int i = 0; i < superUnlocked.Length; i++)
            {
                if (superUnlocked[i] == ',')
                {
                    int _index = int.Parse(index);
                    // Super item entries are plain array indexes, with no flattening.
                    data.itemArrays[_index].superItem.unlocked = true;
                    index = string.Empty;
                }
                else
                {
                    index += superUnlocked[i];
                }
            }

        }
        if (PlayerPrefs.HasKey("MachinesUnlocked"))
        {
            string unlocked = PlayerPrefs.GetString("MachinesUnlocked");
            string index = string.Empty;
            for (int i = 0; i < unlocked.Length; i++)
            {
                if (unlocked[i] == ',')
                {
                    int _index = int.Parse(index);
                    data.machines[_index].unlocked = true;
                    index = string.Empty;
                }
                else
                {
                    index += unlocked[i];
                }
            }
        }
        else
        {
            // With no saved list, entry 0 stays unlocked as set above.
            data.machines[0].unlocked = true;
        }
        if (PlayerPrefs.HasKey("RampsUnlocked"))
        {
            string unlocked = PlayerPrefs.GetString("RampsUnlocked");
            string index = string.Empty;
            for (int i = 0; i < unlocked.Length; i++)
            {
                if (unlocked[i] == ',')
                {
                    int _index = int.Parse(index);
                    data.ramps[_index].unlocked = true;
                    index = string.Empty;
                }
                else
                {
                    index += unlocked[i];
                }
            }
        }
        else
        {
            data.ramps[0].unlocked = true;
        }

        if (PlayerPrefs.HasKey("MachineBackgroundsUnlocked"))
        {
            string unlocked = PlayerPrefs.GetString("MachineBackgroundsUnlocked");
            string index = string.Empty;
            for (int i = 0; i < unlocked.Length; i++)
            {
                if (unlocked[i] == ',')
                {
                    int _index = int.Parse(index);
                    data.MachineBackgrounds[_index].unlocked = true;
                    index = string.Empty;
                }
                else
                {
                    index += unlocked[i];
                }
            }
        }
        else
        {
            data.MachineBackgrounds[0].unlocked = true;
        }
    }
    #endregion
    public void OnApplicationQuit()
    {
        // Writes all unlock lists and counters when the app quits.
        SaveData();
        GlobalVariables.SaveCoins();
    }

    public void Update()
    {
        // In Unity the Android back button also reports Escape, so this also handles the device
        // Back button.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (SceneManager.GetActiveScene().name == "Main")
            {
                GameObject canvas = GameObject.Find("Canvas");
                // While this transition background is active, Back is ignored on MachineScreen,
                // ToysLibrary and CustomizationScreen.
                GameObject background = canvas.transform.Find("TransitionImage/Background").gameObject;
                // The action depends on the menu that MenuManager marks as current. OpenEggScreen,
                // ChestReward and any unknown menu ignore Back.
                switch (canvas.GetComponent<MenuManager>().currentMenu.name)
                {
                    case "Menu":
                        // An open interstitial popup is closed first; Back requests the exit
                        // interstitial only when none is open.
                        if (canvas.transform.Find("PopUps/PopUpInterstitial").gameObject.activeSelf)
                        {
                            canvas.GetComponent<MenuManager>().ClosePopUpMenu(canvas.transform.Find("PopUps/PopUpInterstitial").gameObject);
                        }
                        else
                        {
                            ZenvirixCMS.Instance.ShowExitInterstitial(GlobalVariables.exitInterstitialID);
                        }
                        break;
                    case "MachineScreen":
                        // Returning to the main menu is allowed only when no process is active and
                        // no transition is running. The target menu is put in
                        // GlobalVariables.menuToShow before PlayTransition is called.
                        if (!Instance.processActive && !background.activeSelf)
                        {
                            GlobalVariables.menuToShow = canvas.transform.Find("Menus/Menu").gameObject;
                            canvas.GetComponent<MenuManager>().PlayTransition();
                            canvas.GetComponent<MenuManager>().StopInactivityTimer();
                            canvas.GetComponent<MenuManager>().ShowCrossPromotionInterstitial(true);
                            canvas.GetComponent<MenuManager>().ResetTutorial();
                            canvas.GetComponent<MenuManager>().SetShowHomeInterstitial();

                        }
                        break;
                    case "OpenEggScreen":
                        break;
                    case "ToysLibrary":
                        if (!background.activeSelf)
                        {
                            // Closing the library also asks MenuManager to reset the unseen toy
                            // count and to load the menu held in GlobalVariables.
                            canvas.GetComponent<MenuManager>().CloseMenu(canvas.transform.Find("Menus/ToysLibrary").gameObject);
                            canvas.GetComponent<MenuManager>().ResetUnSeenToysNumber();
                            // GameObject.Find returns only active objects, so ClickBlocker must be
                            // active at this point.
                            GameObject.Find("ClickBlocker").SetActive(false);
                            canvas.GetComponent<MenuManager>().LoadMenuFromGlobalVariables();
                        }
                        break;

                    case "CustomizationScreen":
                        if (!background.activeSelf)
                        {
                            // Back from customization returns to MachineScreen and shows its
                            // gameplay UI.
                            canvas.GetComponent<MenuManager>().CloseMenu(canvas.transform.Find("Menus/CustomizationScreen").gameObject);
                            canvas.GetComponent<MenuManager>().ShowMenu(canvas.transform.Find("Menus/MachineScreen").gameObject);
                            canvas.GetComponent<MenuManager>().ShowGamePlayUI();
                            GameObject.Find("ClickBlocker").SetActive(false);

                        }
                        break;
                    case "ChestReward":
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
