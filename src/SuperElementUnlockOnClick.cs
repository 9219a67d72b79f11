/*
 * Handles a tap on a row's special toy by setting up the shared watch-video popup's buttons for
 * this row. When a video reward is ready the popup is shown; otherwise the toy's coin value is
 * paid at once. In both cases ShowCoins then runs immediately, without waiting for the popup's
 * answer. It relocks the special toy and the row's other toys, saves data and coins, shows the toy
 * in a preview and disables this component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SuperElementUnlockOnClick : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Indexes both the data item arrays and the row of the toy grid that this special toy belongs
    /// to.
    /// </summary>
    public int row;

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.Instance.Play_ButtonClick();
        GameObject canvas = GameObject.Find("Canvas");
        GameObject popUpWatchVideo = canvas.transform.Find("PopUps/PopUpWatchVideo").gameObject;

        // The popup is shared, so old listeners are cleared first; otherwise each tap would add
        // another handler to the same buttons.
        popUpWatchVideo.transform.Find("AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.RemoveAllListeners();
        popUpWatchVideo.transform.Find("AnimationHolder/Body/ButtonsHolder/ButtonNo").GetComponent<Button>().onClick.RemoveAllListeners();

        popUpWatchVideo.transform.Find("AnimationHolder/Body/ButtonsHolder/ButtonYes").GetComponent<Button>().onClick.AddListener(() => {
            GlobalVariables.rowClaim = row;
            GlobalVariables.videoType = VideoRewardType.Coins;
            if (ZenvirixCMS.videoRewardReady)
            {
                ZenvirixCMS.Instance.ShowVideoReward(GlobalVariables.rewardVideoID);
                GameManager.Instance.DisableAllVideoButtons();
            }
            // The ready flag is reset whether or not a video played, so later taps pay coins
            // directly until the flag is set again.
            ZenvirixCMS.videoRewardReady = false;
            ZenvirixCMS.Instance.IsVideoRewardAvailable(GlobalVariables.rewardVideoID);
        });

        popUpWatchVideo.transform.Find("AnimationHolder/Body/ButtonsHolder/ButtonNo").GetComponent<Button>().onClick.AddListener(() => {
            GameManager.Instance.AddCoins(GameManager.Instance.data.itemArrays[row].superItem.coins);
        });

        if (ZenvirixCMS.videoRewardReady)
        {
            canvas.GetComponent<MenuManager>().ShowPopUpMenu(popUpWatchVideo);
        }
        else
        {
            GameManager.Instance.AddCoins(GameManager.Instance.data.itemArrays[row].superItem.coins);
        }

        ShowCoins();
    }

    public void ShowCoins()
    {
        GameObject toyPreview = GameObject.Find("Canvas").transform.Find("Menus/ToysLibrary/AnimationHolder/Body/ToyPreview").gameObject;
        toyPreview.transform.parent.Find("RayCastBlock").gameObject.SetActive(true);

        GameManager.Instance.data.itemArrays[row].superItem.unlocked = false;
        GameManager.Instance.SaveData();


        // The preview takes this toy's current sprite before this image is swapped to the locked
        // picture.
        toyPreview.GetComponent<Image>().sprite = gameObject.GetComponent<Image>().sprite;
        gameObject.GetComponent<Image>().sprite = GameObject.Find("ToysLibrary").GetComponent<ToysLibrary>().superLocked;

        toyPreview.GetComponent<Image>().preserveAspect = true;

        toyPreview.GetComponent<Animator>().SetTrigger("Show");

        GameManager.Instance.UpdateCoinsText();
        GlobalVariables.SaveCoins();



        foreach (Item item in GameManager.Instance.data.itemArrays[row].items)
        {
            item.unlocked = false;
        }

        // Covers constraintCount minus one cells, starting at the row's first cell: with 4 columns
        // and row 2, i runs 8, 9 and 10. The first child of each of those cells is tinted black.
        for(int i = row * transform.parent.parent.GetComponent<GridLayoutGroup>().constraintCount; i < (row * transform.parent.parent.GetComponent<GridLayoutGroup>().constraintCount) + (transform.parent.parent.GetComponent<GridLayoutGroup>().constraintCount) - 1; i++)
        {
            transform.parent.parent.GetChild(i).GetChild(0).GetComponent<Image>().color = new Color(0, 0, 0);
        }

        GameManager.Instance.SaveData();
        // While disabled, this component no longer receives pointer clicks.
        this.enabled = false;
    }
}
