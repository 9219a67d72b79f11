/*
 * Holds game-wide state in static fields that any script reads and writes directly, and moves
 * coins and the unseen-toy count to and from PlayerPrefs. Each load method fills its static from a
 * saved key or falls back to a default, and each save method writes one key and flushes at once.
 * Awake keeps the hosting object alive across scene loads and sets applicationID.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalVariables : MonoBehaviour
{
    #region Variables

    public static string applicationID;

    //First variable to load
    public static bool justLoaded = true;

    //Keeping track of coins (Save Data)
    public static int coins;


    //Toys in Collection that have not been seen
    public static int unseenToys;

    //NUMBER OF ScriptableObject!
    public static int bannerID = 1;
    /// <summary>
    /// Together with bannerID these run from 1 to 6, giving each ad placement its own number.
    /// </summary>
    public static int homeInterstitialID = 2;
    public static int tapToyInterstitialID = 3;
    public static int startInterstitialID = 4;
    public static int exitInterstitialID = 5;
    public static int rewardVideoID = 6;

    //Are the ads removed?
    public static bool removeAds;

    //Used by toggle button that opens different menus
    public static GameObject menuToShow;

    //Used to see if we show cross promotion interstitial while on the collection page
    public static bool showCrossPromotionInterstitial;

    public static bool toResetMachineScreen;

    //Variable to tell which reward was gotten
    public static VideoRewardType videoType;
    //Varibal to set the reward screen reward claim a certain way
    public static int rowClaim;

    //Object used to store the materials and sprite to be changed
    public static SpriteAndMaterial spriteAndMaterial;
    public static Category customizationType;

    /// <summary>
    /// Both flags start off and are plain statics with no save key, so they return to false on
    /// every app launch.
    /// </summary>
    public static bool showHomeInterstitial = false;
    public static bool showTapToyInterstitial = false;
    #endregion

    #region LoadSaveMethods
    //PlayerPrefs
    public static void LoadCoins()
    {
        // With no saved key, as on a first run, coins come from GameManager's data object, so
        // GameManager.Instance must already exist when this is called.
        if (PlayerPrefs.HasKey("Coins"))
        {
            //Load coins
            coins = PlayerPrefs.GetInt("Coins");
        }
        else
        {
            //Load default amount of coins as in Data Object
            coins = GameManager.Instance.data.startingCoins;
        }
    }

    //Save coins
    public static void SaveCoins()
    {
        
        PlayerPrefs.SetInt("Coins", coins);
        // Flushing right away writes the new count to disk instead of waiting for Unity to save on
        // quit.
        PlayerPrefs.Save();
    }

    //Saving how many toys you haven't seen yet.
    public static void SaveUnSeenToys()
    {
        PlayerPrefs.SetInt("UnSeen", unseenToys);
        PlayerPrefs.Save();
    }

    //Loading unseen toys
    public static void LoadUnSeenToys()
    {
        if (PlayerPrefs.HasKey("UnSeen"))
        {
            //Load unseen toys
            unseenToys = PlayerPrefs.GetInt("UnSeen");

            
        }
        else
        {
            // No key means nothing was ever saved as unseen, so the counter starts at zero.
            unseenToys = 0;
        }
    }
    #endregion

    //Use this for initialization
    private void Awake()
    {

        //Does not destroy GlobalVariables

        //Cross Scene Information
        DontDestroyOnLoad(gameObject);
        applicationID = "YOUR_APPLICATION_ID";
        Debug.Log("AWAKE GV");
    }

    //Function to disable logs from showing

    public void DisableLog(string msg)
    {
        // Switches off the default logger for the whole app, not just for one message.
        Debug.logger.logEnabled = false;
    }
}
