using UnityEngine;

/// <summary>
/// Counts the launches of the app and records a rating; MenuManager opens the rate pop-up from
/// these values.
/// </summary>
public class Rate : MonoBehaviour
{
    public static int appStartedNumber;
    public static int alreadyRated;

    void Awake()
    {
        appStartedNumber = PlayerPrefs.GetInt("appStartedNumber") + 1;
        PlayerPrefs.SetInt("appStartedNumber", appStartedNumber);
        PlayerPrefs.Save();
    }

    public void RateGame()
    {
        alreadyRated = 1;
        PlayerPrefs.SetInt("alreadyRated", alreadyRated);
        PlayerPrefs.Save();
        Application.OpenURL("market://details?id=" + GlobalVariables.applicationID);
    }
}
