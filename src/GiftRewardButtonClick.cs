/*
 * On a press, this marks the pending video reward as a chest reward, resets the chest reward
 * screen, requests the reward video and hides this object's parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftRewardButtonClick : MonoBehaviour
{
    private void OnMouseDown()
    {

        GlobalVariables.videoType = VideoRewardType.Chest;
        GameObject.Find("Canvas").GetComponent<MenuManager>().ResetChestRewardScreen();
        ZenvirixCMS.Instance.ShowVideoReward(GlobalVariables.rewardVideoID);
        transform.parent.gameObject.SetActive(false);
    }
}
