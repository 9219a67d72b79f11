/*
 * Public parameterless hooks, of the kind Unity animation events can call, that drive the egg
 * machine's sequence: they set GameManager flags, start or stop sounds through SoundManager, and
 * switch scene and UI objects on or off. Every hook looks up its targets by name at call time, so
 * renaming or moving an object in the hierarchy breaks the matching path string only when that
 * hook runs. GameObject.Find returns only active objects, while Transform.Find also reaches
 * inactive children, so several hooks find an active root first and then descend.
 * ShowMenuSpecifiedInGlobalVariables reads one-shot flags from GlobalVariables and clears each one
 * it acts on.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationEventsScript : MonoBehaviour
{
    public void EggDropFinished()
    {
        // Marks the egg as landed, then starts GameManager's inactivity timer from this moment.
        GameManager.Instance.eggDroped = true;
        GameManager.Instance.StartInactivityTimer();
        SoundManager.Instance.Stop_EggDrop();
    }   

    public void CoinPut()
    {
        GameManager.Instance.coinPut = true;
        SoundManager.Instance.Play_CoinDrop();
    }

    public void ShowToy()
    {
        GameObject.Find("OpenEggScreen").transform.Find("AnimationHolder/Body/ToyFigure").GetComponent<Animator>().SetTrigger("show");
        GameObject.Find("OpenEggScreen").transform.Find("AnimationHolder/Body/Glow").gameObject.SetActive(true);
    }

    public void PickToy()
    {
        GameManager.Instance.PickToy();
        GameManager.Instance.UpdateUnSeenText();
    }

    public void PlayShellOpenSound()
    {
        SoundManager.Instance.Play_ShellOpen();
        SoundManager.Instance.Play_ToyArrival();
    }

    public void PlayChocolateOpenSound()
    {
        SoundManager.Instance.Play_ChocolateOpen();
    }

    public void PlayFoilRemoveSound()
    {
        SoundManager.Instance.Play_FoilRip();
    }

    public void DropEgg()
    {
        GameObject scene = GameObject.Find("3DScene");
        // egg_sim_roll must be activated through Transform.Find before the GameObject.Find on the
        // next line, because GameObject.Find cannot see it while it is inactive.
        scene.transform.Find("egg_sim_roll").gameObject.SetActive(true);
        // The trigger name is built from the active ramp, so an activeRamp of 2 gives the trigger
        // "ramp2"; the Animator needs one trigger for each ramp value.
        GameObject.Find("egg_sim_roll").GetComponent<Animator>().SetTrigger("ramp" + GameManager.Instance.data.activeRamp);
        scene.transform.Find("2ndCamera").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("ZenvirixBanner").GetComponent<Button>().enabled = false;
        SoundManager.Instance.Play_EggDrop();
    }

    public void PopUpGiftFromBox()
    {
        GameObject c = GameObject.Find("Canvas");
        Transform gift = c.transform.Find("Menus/ChestReward/AnimationHolder/GiftImage");
        gift.gameObject.SetActive(true);
        gift.GetComponent<Animator>().Play("ShowGift");
        SoundManager.Instance.Play_ToyArrival();
        SoundManager.Instance.Play_ToyArrival();
    }

    public void SpinCoin()
    {
        Debug.Log("SPIN COIN");
        GameObject c = GameObject.Find("Canvas");
        Transform coinSpin = c.transform.Find("Menus/ChestReward/AnimationHolder/CoinHolder/Coin");
        coinSpin.GetComponent<Animator>().Play("SpinCoin");
    }

    public void StarsExplode()
    {
        Debug.Log("STARS EXPLODED");
        GameObject c = GameObject.Find("Canvas");
        c.transform.Find("Menus/ChestReward/AnimationHolder/StarsExplosion").GetChild(0).GetComponent<ParticleSystem>().Play();
    }

    public void CoinsHolderShine()
    {
        Debug.Log("HOLDER SHINE");
        GameObject c = GameObject.Find("Canvas");
        c.transform.Find("Menus/ChestReward/AnimationHolder/CoinMultiplierImage/CoinHolderFlow").GetComponent<ParticleSystem>().Play();
    }


    public void ShowMenuSpecifiedInGlobalVariables()
    {
        GameObject c = GameObject.Find("Canvas");
        // currentMenu is dereferenced here, so it must be set before this hook runs; the current
        // menu is closed before the stored one is shown.
        c.GetComponent<MenuManager>().CloseMenu(c.GetComponent<MenuManager>().currentMenu.gameObject);
        c.GetComponent<MenuManager>().ShowMenu(GlobalVariables.menuToShow);

        // Each GlobalVariables flag below is a one-shot request: it is acted on once and set back
        // to false, so the next call does not repeat it.
        if (GlobalVariables.showCrossPromotionInterstitial)
        {
            c.GetComponent<MenuManager>().ShowStartInterstitial();
            GlobalVariables.showCrossPromotionInterstitial = false;
        }

        if (GlobalVariables.toResetMachineScreen)
        {
            c.GetComponent<MenuManager>().ResetMachineScreen();
            GlobalVariables.toResetMachineScreen = false;
        }
        c.transform.Find("TransitionImage").GetComponent<Animator>().Play("TransitionEnding");

        if (GlobalVariables.showHomeInterstitial)
        {
            GlobalVariables.showHomeInterstitial = false;
            ZenvirixCMS.Instance.ShowInterstitial(GlobalVariables.homeInterstitialID);
        }

        if (GlobalVariables.showTapToyInterstitial)
        {
            GlobalVariables.showTapToyInterstitial = false;
            ZenvirixCMS.Instance.ShowInterstitial(GlobalVariables.tapToyInterstitialID);
        }
    }

    public void ActivateClickBlocker()
    {
        // 3DScene must be active for GameObject.Find to return it, while ClickBlocker is reached
        // through Transform.Find and can start inactive.
        GameObject.Find("3DScene").transform.Find("ClickBlocker").gameObject.SetActive(true);
    }

    public void DeactivateClickBlocker()
    {
        GameObject.Find("3DScene").transform.Find("ClickBlocker").gameObject.SetActive(false);
    }
}
