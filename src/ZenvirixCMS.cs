/*
 * Connects the game to native Android code that serves banners, interstitials, rewarded videos and
 * server values. Outgoing calls fetch Unity's current activity through UnityPlayer and invoke a
 * Java method of the same name, usually passing the ID as a string, and log instead of throwing
 * when the call fails. Incoming calls arrive as a single string argument, often "status#id" or
 * "value#option#field", which is split on '#' and dispatched by switch. Readiness and display
 * state live in public static flags. A rewarded-video "Reward" callback applies the prize
 * described in GlobalVariables to the scene, the menus and the saved data.
 */
using System;
using System.Web;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using DG;
using DG.Tweening.Core;


public class ZenvirixCMS : MonoBehaviour {

    /// <summary>
    /// Holds the option and field IDs as strings between the SetXByButton calls and
    /// GetValueFromServerByButton; both stay null until they are set.
    /// </summary>
    private string optionID;
    private string fieldID;

    public static int levelToUnlock = 1;

    public static bool CMSinitialized;
    /// <summary>
    /// Set to true or false only by VideoRewardStatus, and only for video ID 6.
    /// </summary>
    public static bool videoRewardReady;
    /// <summary>
    /// Becomes true in BannerChangeToReady and false in BannerChangeToNotReady, even when removeAds
    /// made ShowBanner skip the native call.
    /// </summary>
    public static bool nativeBannerShown;

    private static ZenvirixCMS instance;

    /// <summary>
    /// Holds the last positive ID received by SetStartInterstitialAvailability. It stays -1 until
    /// one arrives and is not reset when availability later drops.
    /// </summary>
    public static int START_INTERSTITIAL_ID = -1;
    public static bool startInterstitialReady;
    public static bool CMSbannerShown;

    /// <summary>
    /// Lazily finds the first ZenvirixCMS in the loaded scenes and caches it. Returns null when
    /// none exists, and searches again on the next access because Unity's == also treats a
    /// destroyed object as null.
    /// </summary>
    public static ZenvirixCMS Instance {

        get {
            if (instance == null)
                instance = FindObjectOfType(typeof(ZenvirixCMS)) as ZenvirixCMS;

            return instance;
        }
    }

    /// <summary>
    /// Renaming the object to "ZenvirixCMS" gives callbacks that are addressed by GameObject name a
    /// fixed target. DontDestroyOnLoad keeps that receiver alive across scene loads.
    /// </summary>
    void Awake() {
        gameObject.name = GetType().Name;
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start () {

    }

    /********** NATIVE METODE ***********/

    void OnCMSReady(string msg) {

        // Expects the literal strings "true" or "false"; anything else is only logged as an error.
        // In every case the message is only logged, and no flag changes.
        switch (msg)
        {
            case "true":
                Debug.Log("CMS je inicijalizovan :)");
                break;

            case "false":
                Debug.Log("Doslo je do greske, CMS jos uvek nije inicijalizovan!");
                break;

            default:
                Debug.Log("GRESKA. Lose prosledjena poruka f-ji OnCMSReady");
                break;

        }
    }

    void ShowMessage(string msg)
    {
        Debug.Log("showMessage " + msg);
    }

    /// <summary>
    /// Shows the native banner with GlobalVariables.bannerID, then deactivates the in-game
    /// "ZenvirixBanner" object under Canvas so that only the native banner is visible. The string
    /// argument is ignored.
    /// </summary>
    void BannerChangeToReady(string empty)
    {
        ShowBanner(GlobalVariables.bannerID);
        nativeBannerShown = true;

        // A missing Canvas or a missing child is tolerated, because each Find result is
        // null-checked before use.
        GameObject c = GameObject.Find("Canvas");
        if (c != null)
        {
            Transform bnr = c.transform.Find("ZenvirixBanner");
            if (bnr != null)
            {
                bnr.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reverses BannerChangeToReady: it hides the native banner, reactivates the in-game
    /// placeholder and then clears nativeBannerShown. Unlike the other callbacks, it takes no
    /// argument.
    /// </summary>
    void BannerChangeToNotReady()
    {
        HideBanner();

        GameObject c = GameObject.Find("Canvas");
        if (c != null)
        {
            Transform bnr = c.transform.Find("ZenvirixBanner");
            if (bnr != null)
            {
                bnr.gameObject.SetActive(true);
            }
        }
        nativeBannerShown = false;
    }


    /// <summary>
    /// msg must split into at least three '#'-separated parts, "value#option#field"; with fewer
    /// parts, indexing splitMsg throws IndexOutOfRangeException. Only option "10" with field "83"
    /// is recognized, and it is only logged. For example, "5#10#83" logs the value 5, while
    /// "5#10#84" logs a field error.
    /// </summary>
    void ReturnedValueFromServer(string msg)
    {
        string[] splitMsg = msg.Split('#');
        string message = splitMsg[0];
        string option_ID = splitMsg[1];
        string field_ID = splitMsg[2];

        switch (option_ID)
        {
            case "10":
                switch (field_ID)
                {
                    case "83":
                        Debug.Log("Procitana vrednost sa servera je: " + message + " , za optionID: " + option_ID + " , za fieldID: " + field_ID);
                        break;
                    default:
                        Debug.Log("GRESKA. Lose prosledjena field_ID f-ji ReturnedValueFromServer iz Native dela");
                        break;
                }
                break;
            default:
                Debug.Log("GRESKA. Lose prosledjena option_ID f-ji ReturnedValueFromServer iz Native dela");
                break;
        }
    }

    /// <summary>
    /// Only logs; "Ready" and "NotReady" are the expected messages.
    /// </summary>
    void BannerStatus(string message)
    {

        switch (message)
        {
            case "Ready":
                Debug.Log("BANNER READY");
                break;

            case "NotReady":
                Debug.Log("BANNER UNAVAILABLE");
                break;

            default:
                Debug.Log("GRESKA. Lose prosledjena poruka f-ji BannerStatus");
                break;

        }
    }

    /// <summary>
    /// fullMessage has the form "status#id", and only id "6" is handled. So "Ready#6" sets
    /// videoRewardReady, while "Ready#7" is logged as a bad ID. A message without '#' throws
    /// IndexOutOfRangeException at tempStr[1].
    /// </summary>
    public void VideoRewardStatus(string fullMessage)
    {

        string[] tempStr = fullMessage.Split('#');
        string message = tempStr[0];
        string id = tempStr[1];

        switch (id)
        {

            case "6":

                // "Started" and "Ended" only log; the prize is granted only on "Reward".
                switch (message)
                {
                    case "Ready":
                        Debug.Log("VIDEO IS READY");

                        videoRewardReady = true;

                        break;

                    case "NotReady":
                        Debug.Log("VIDEO IS NOT READY");

                        videoRewardReady = false;

                        break;

                    case "Started":
                        Debug.Log("VIDEO AD STARTED");
                        break;

                    case "Ended":
                        Debug.Log("VIDEO AD ENDED");
                        break;

                    case "Reward":
                        Debug.Log("Dobio si nagradu");

                        // The Chest and Customization branches use c without a null check, so they
                        // need a GameObject named "Canvas" in the scene. The Coins branch does not
                        // touch it.
                        GameObject c = GameObject.Find("Canvas");

                        // The prize is read from GlobalVariables when "Reward" arrives, not from
                        // the message. Whatever videoType, customizationType, spriteAndMaterial
                        // and rowClaim hold at that moment decides what is granted.
                        switch (GlobalVariables.videoType)
                        {

                            case VideoRewardType.Chest:
                                Debug.Log("VRT.CHEST");

                                // Marks the ChestReward menu as menuToShow before MenuManager
                                // resets that screen and plays the transition. The gift icon on
                                // the machine screen is then hidden.
                                GameObject rewardScreen = c.transform.Find("Menus/ChestReward").gameObject;

                                GlobalVariables.menuToShow = rewardScreen;

                                c.GetComponent<MenuManager>().ResetChestRewardScreen();
                                c.GetComponent<MenuManager>().PlayTransition();

                                c.transform.Find("Menus/MachineScreen/AnimationHolder/Body/GiftRewardButton/gift").gameObject.SetActive(false);

                                break;

                            case VideoRewardType.Coins:
                                Debug.Log("VRT.COINS");

                                // Adds double the super item's coins for row rowClaim: an item
                                // worth 50 coins adds 100.
                                GameManager.Instance.AddCoins(2 * GameManager.Instance.data.itemArrays[GlobalVariables.rowClaim].superItem.coins);
                                break;

                            case VideoRewardType.Customization:
                                Debug.Log("VRT.CUSTOMIZATION");

                                // Finds the 3D machine by hierarchy path. Each category below
                                // swaps materials on it, saves the choice by list index, unlocks
                                // the item and updates the matching grid cell.
                                GameObject machine = GameObject.Find("3DScene/machine");


                                switch (GlobalVariables.customizationType)
                                {
                                    case Category.Machines:
                                        Debug.Log("VRT.CUSTOMIZATION.MACHINES");
                                        
                                        // The same material goes on the body, coin slot and start
                                        // handle renderers.
                                        machine.transform.Find("main1").GetComponent<Renderer>().material = GlobalVariables.spriteAndMaterial.material;
                                        machine.transform.Find("coinSlot").GetComponent<Renderer>().material = GlobalVariables.spriteAndMaterial.material;
                                        machine.transform.Find("startHandle_anim/startHandle").GetComponent<Renderer>().material = GlobalVariables.spriteAndMaterial.material;

                                        // The choice is saved by the item's index in
                                        // data.machines. If spriteAndMaterial is not in that list,
                                        // IndexOf yields -1 and that value is passed on.
                                        GameManager.Instance.SaveCustomMachine(GameManager.Instance.data.machines.IndexOf(GlobalVariables.spriteAndMaterial));

                                        GameManager.Instance.UnlockCustomizationForVideo(GlobalVariables.spriteAndMaterial, GlobalVariables.customizationType);

                                        // Grid cells are matched to the unlocked item by sprite
                                        // reference. On a match, the cell's first two children are
                                        // turned off; a cell with fewer than two children makes
                                        // GetChild throw.
                                        Transform machines = c.transform.Find("Menus/CustomizationScreen/AnimationHolder/Body/Scroll CustomOptions/Viewport/Grid");
                                        foreach (Transform t in machines)
                                        {
                                            if (t.GetComponent<Image>().sprite == GlobalVariables.spriteAndMaterial.sprite)
                                            {
                                                t.GetChild(0).gameObject.SetActive(false);
                                                t.GetChild(1).gameObject.SetActive(false);
                                            }
                                        }

                                        break;

                                    case Category.MachineBackgrounds:
                                        Debug.Log("VRT.CUSTOMIZATION.MACHINESBGS");

                                        // A background only replaces the backdrop material, and
                                        // its index comes from data.MachineBackgrounds.
                                        machine.transform.Find("machineBackdrop").GetComponent<Renderer>().material = GlobalVariables.spriteAndMaterial.material;

                                        GameManager.Instance.SaveMachineBg(GameManager.Instance.data.MachineBackgrounds.IndexOf(GlobalVariables.spriteAndMaterial));


                                        GameManager.Instance.UnlockCustomizationForVideo(GlobalVariables.spriteAndMaterial, GlobalVariables.customizationType);

                                        Transform bgs = c.transform.Find("Menus/CustomizationScreen/AnimationHolder/Body/Scroll CustomOptions/Viewport/Grid");
                                        foreach (Transform t in bgs)
                                        {
                                            if (t.GetComponent<Image>().sprite == GlobalVariables.spriteAndMaterial.sprite)
                                            {
                                                t.GetChild(0).gameObject.SetActive(false);
                                                t.GetChild(1).gameObject.SetActive(false);
                                            }
                                        }

                                        break;

                                    case Category.Ramps:
                                        Debug.Log("VRT.CUSTOMIZATION.MACHINESRAMPS");

                                        // The ramps are siblings of the machine, found through its
                                        // parent. All three are disabled first, so exactly one is
                                        // active after the next line.
                                        machine.transform.parent.Find("ramp01").gameObject.SetActive(false);
                                        machine.transform.parent.Find("ramp02").gameObject.SetActive(false);
                                        machine.transform.parent.Find("ramp03").gameObject.SetActive(false);

                                        // The name is built from the ramp number, so ramp 2 gives
                                        // "ramp02". Only values 1 to 3 match an object; for any
                                        // other value, Find returns null and the call throws
                                        // NullReferenceException.
                                        machine.transform.parent.Find("ramp0" + GlobalVariables.spriteAndMaterial.ramp).gameObject.SetActive(true);

                                        // The chosen material goes on the first child of the
                                        // activated ramp, not on the ramp object itself.
                                        machine.transform.parent.Find("ramp0" + GlobalVariables.spriteAndMaterial.ramp).GetChild(0).GetComponent<Renderer>().material = GlobalVariables.spriteAndMaterial.material;

                                        // Unlike the other two categories, this branch also sets
                                        // data.activeRamp and calls SaveData right after saving
                                        // the index.
                                        GameManager.Instance.data.activeRamp = GlobalVariables.spriteAndMaterial.ramp;
                                        GameManager.Instance.SaveRamp(GameManager.Instance.data.ramps.IndexOf(GlobalVariables.spriteAndMaterial));
                                        GameManager.Instance.SaveData();

                                        GameManager.Instance.UnlockCustomizationForVideo(GlobalVariables.spriteAndMaterial, GlobalVariables.customizationType);

                                        Transform ramps = c.transform.Find("Menus/CustomizationScreen/AnimationHolder/Body/Scroll CustomOptions/Viewport/Grid");
                                        foreach (Transform t in ramps)
                                        {
                                            if (t.GetComponent<Image>().sprite == GlobalVariables.spriteAndMaterial.sprite)
                                            {
                                                t.GetChild(0).gameObject.SetActive(false);
                                                t.GetChild(1).gameObject.SetActive(false);
                                            }
                                        }

                                        break;
                                }

                                break;


                            // Values outside the three defined reward types grant nothing.
                            default:
                                break;

                        }

                        break;


                    default:
                        // Any status other than the five above, for ID 6, is only logged.
                        Debug.Log("Losa poruka prosledjena VideoADAlert-u za ID: " + id);
                        break;

                }

                break;

            default:
                Debug.Log("Lose prosledjen ID " + id + " VideoADAlert-u");
                break;
        }
    }

    /// <summary>
    /// Same "status#id" format as VideoRewardStatus, but it only logs.
    /// </summary>
    void ADstatus(string fullMessage)
    {

        string[] tempStr = fullMessage.Split('#');
        string message = tempStr[0];
        string id = tempStr[1];

        switch (message)
        {

            case "Ready":
                Debug.Log("AD WITH ID: " + id + " IS READY");
                break;

            case "NotReady":
                Debug.Log("AD WITH ID: " + id + " IS NOT READY");
                break;

            default:
                Debug.Log("GRESKA. Lose prosledjena poruka f-ji ADstatus");
                break;

        }
    }

    void OnFullScreenADdisplayed(string ID) { }

    /// <summary>
    /// Readiness triggers display here: on "Ready#id", the id is parsed and passed straight to
    /// ShowInterstitial, which does nothing when removeAds is set. A non-numeric id makes
    /// Int32.Parse throw in this method, outside ShowInterstitial's try block.
    /// </summary>
    void InterstitialStatus(string fullMessage)
    {

        string[] tempStr = fullMessage.Split('#');
        string message = tempStr[0];
        string id = tempStr[1];

        switch (message)
        {

            case "Ready":
                Debug.Log("(ZenvirixCMS.InterstitialStatus----> INTERSTITIAL/VIDEO WITH ID: " + id + " IS READY");
                ShowInterstitial(Int32.Parse(id));
                break;

            case "NotReady":
                Debug.Log("INTERSTITIAL/VIDEO WITH ID: " + id + " NOT READY");
                break;

            default:
                Debug.Log("GRESKA. Lose prosledjena poruka f-ji InterstitialStatus");
                break;

        }
    }

    /// <summary>
    /// Uses the same "status#id" format and only logs.
    /// </summary>
    void StickeeStatus(string fullMessage)
    {

        string[] tempStr = fullMessage.Split('#');
        string message = tempStr[0];
        string id = tempStr[1];

        switch (message)
        {

            case "Ready":
                Debug.Log("Stickee WITH ID: " + id + " IS READY");
                break;

            case "NotReady":
                Debug.Log("Stickee WITH ID: " + id + " NOT READY");
                break;

            default:
                Debug.Log("GRESKA. Lose prosledjena poruka f-ji InterstitialStatus");
                break;

        }
    }

    /// <summary>
    /// Only logs the time string it receives from the server.
    /// </summary>
    void CurrentTime(string date)
    {
        Debug.Log("Trenutno vreme na serveru je: " + date);
    }

    /// <summary>
    /// This shows the pattern every outgoing call follows. It gets UnityPlayer's static
    /// currentActivity and calls the named Java method with the ID as a string, and the using
    /// blocks dispose both JNI wrappers. Any exception is caught and logged, so callers get no
    /// failure signal, and any answer can only come back through the string callbacks.
    /// </summary>
    public void IsBannerAvailable(int ID)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("IsBannerAvailable", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! IsBannedAvailable");
        }
    }

    /// <summary>
    /// When removeAds is set, nothing is sent and nothing is logged beyond the entry message.
    /// </summary>
    public void ShowBanner(int ID)
    {
        Debug.Log("C# SHOWBANNER CALLED");
        if (!GlobalVariables.removeAds)
        {
            try
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("ShowBanner", ID.ToString());
                    }
                }
            }
            catch
            {
                Debug.Log("Error Contacting Android! ShowBanner");
            }
        }
    }

    /// <summary>
    /// Has no removeAds check, so hiding is always attempted.
    /// </summary>
    public void HideBanner()
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("HideBanner");
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! HideBanner");
        }
    }

    public void IsInterstitialAvailable(int ID)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("IsInterstitialAvailable", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! IsInterstitialAvailable");
        }
    }

    /// <summary>
    /// Gated by removeAds like ShowBanner. InterstitialStatus also calls it automatically on
    /// "Ready".
    /// </summary>
    public void ShowInterstitial(int ID)
    {
        if (!GlobalVariables.removeAds)
        {
            try
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        Debug.Log("Pozvan ShowInterstitial sa ID-jem: " + ID.ToString());
                        jo.Call("ShowInterstitial", ID.ToString());
                    }
                }
            }
            catch
            {
                Debug.Log("Error Contacting Android! ShowInterstitial(int ID)");
            }
        }
    }

    public void IsVideoRewardAvailable(int ID)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("IsVideoRewardAvailable", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! IsVideoRewardAvailable");
        }
    }

    /// <summary>
    /// Has no removeAds check, so rewarded videos can still be requested when ads are removed.
    /// </summary>
    public void ShowVideoReward(int ID)
    {

        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ShowVideoReward", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! ShowVideoReward");
        }
    }

    /// <summary>
    /// Has no removeAds check either; the ID is forwarded as a string.
    /// </summary>
    public void ShowStickeeAds(int ID)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ShowStickeeAds", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! ShowStickeeAds");
        }
    }

    public void IsStickeeAdsAvailable(int ID)
    {

        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("IsStickeeAdsAvailable", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! IsStickeeAdsAvailable");
        }
    }

    public void GetCurrentTimeFromServer()
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("GetCurrentTimeFromServer");
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android!");
        }
    }

    /// <summary>
    /// The Java method name starts with a lowercase "g", unlike this C# method, and it must match
    /// the Java side exactly. Both IDs are sent as decimal strings, so (10, 83) becomes "10" and
    /// "83".
    /// </summary>
    public void GetValueFromServer(int serverOptionID, int serverFieldID)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("getValueFromServer", serverOptionID.ToString(), serverFieldID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android!");
        }
    }

    /// <summary>
    /// Uses the values stored by SetOptionIDByButton and SetFieldIDByButton. If either was never
    /// set, ToString on null throws inside the try, and only the generic error is logged.
    /// </summary>
    public void GetValueFromServerByButton()
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("getValueFromServer", optionID.ToString(), fieldID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android!");
        }
    }

    /// <summary>
    /// Stores the ID as a string for the next GetValueFromServerByButton call; a later call
    /// overwrites it.
    /// </summary>
    public void SetOptionIDByButton(int option_ID)
    {
        this.optionID = option_ID.ToString();
    }

    public void SetFieldIDByButton(int field_ID)
    {
        this.fieldID = field_ID.ToString();
    }

    public void BannerShowned(string msg)
    {

    }

    public void IsADreadyForActionForID(int ID)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("IsADreadyForActionForID", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! IsAdreadyForActionForID");
        }
    }

    public void CMSLoadingStarted()
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("CMSLoadingStarted");
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! CMSLoadingStarted");
        }
    }

    public void CMSLoadingHidden()
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("CMSLoadingHidden");
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! CMSLoadingHidden");
        }
    }

    /// <summary>
    /// Ignores message and forwards to FakeLoading.Instance.SetShowFakeLoading.
    /// </summary>
    public void HideFakeLoadingCallback(string message)
    {
        FakeLoading.Instance.SetShowFakeLoading();
    }


    /// <summary>
    /// Has no removeAds check; the ID is forwarded to the Java ShowExitInterstitial.
    /// </summary>
    public void ShowExitInterstitial(int ID)
    {

        Debug.Log("SHOW EXIT INTERSTITIAL C#");
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ShowExitInterstitial", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! ShowExitInterstitial");
        }
    }

    /// <summary>
    /// Unlike the other bridges, it catches Exception and also logs its message.
    /// </summary>
    public void ShowStartInterstitial(int ID)
    {
        Debug.Log("SHOW START INTERSTITIAL C#");
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ShowStartInterstitial", ID.ToString());
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            Debug.Log("Error Contacting Android! ShowStartInterstitial");
        }
    }

    /// <summary>
    /// message must be integer text; otherwise Int32.Parse throws FormatException out of this
    /// method. "7" stores ID 7 and marks the start interstitial ready. "0" or "-3" only clears the
    /// flag and leaves START_INTERSTITIAL_ID unchanged.
    /// </summary>
    public void SetStartInterstitialAvailability(string message)
    {
        if (Int32.Parse(message) > 0)
        {
            START_INTERSTITIAL_ID = Int32.Parse(message);
            startInterstitialReady = true;
        } else
        {
            startInterstitialReady = false;
        }
    }

    /// <summary>
    /// Takes no ID; it calls a parameterless Java method of the same name.
    /// </summary>
    public void StartInterstitialBeforeSplashFinished()
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("StartInterstitialBeforeSplashFinished");
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! StartInterstitialBeforeSplashFinished");
        }
    }
}

/// <summary>
/// Selects the branch of the Customization reward. Machines, MachineBackgrounds and Ramps each
/// index their own data list.
/// </summary>
public enum Category
{
    Machines = 0,
    Ramps = 1,
    MachineBackgrounds = 2
}

/// <summary>
/// A value type, so assigning a ChestReward copies its type, sprite reference and coin count.
/// </summary>
public struct ChestReward
{
    public ChestRewardType type;
    public Sprite sprite;
    public int coins;
}

public enum Colors
{
    aqua = 0,
    black = 1,
    blue = 2,
    brown = 3,
    cyan = 4,
    darkblue = 5,
    fuchsia = 6,
    green = 7,
    grey = 8,
    lightblue = 9,
    lime = 10,
    magenta = 11,
    maroon = 12,
    navy = 13,
    olive = 14,
    purple = 15,
    red = 16,
    silver = 17,
    teal = 18,
    white = 19,
    yellow = 20
}

public enum DailyRewardType
{
    Coins = 0,
    Item = 1
}

public enum ChestRewardType
{
    Coins = 0,
    Item = 1
}

public enum UnlockType
{
    CoinUnlock = 0,
    Video = 1
}

/// <summary>
/// Chooses which branch of the "Reward" case in VideoRewardStatus runs.
/// </summary>
public enum VideoRewardType
{
    Coins = 0,
    Customization = 1,
    Chest = 2
}
