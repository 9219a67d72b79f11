// A stand-in for the ad service's cross-promotion module, which can't be had here: it logs and
// records which interstitial the cross-promotion pop-up now shows.
using UnityEngine;

public class CrossPromotion : MonoBehaviour
{
    public string interstitialShown;

    private static CrossPromotion instance;
    public static CrossPromotion Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CrossPromotion>();
            }
            return instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void InitializeStartInterstitial()
    {
        interstitialShown = "start";
        Debug.Log("CrossPromotion: start interstitial");
    }

    public void InitializeExitInterstitial()
    {
        interstitialShown = "exit";
        Debug.Log("CrossPromotion: exit interstitial");
    }
}
