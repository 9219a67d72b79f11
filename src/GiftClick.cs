/*
 * Handles picking and opening one chest among several sibling chests on the chest reward screen.
 * The first click, allowed only while the static canClick is true, marks this chest, glides its
 * parent to the center and shrinks every chest not marked. It then clears canClick so no other
 * chest can be picked. A second click on the marked chest takes a reward from ChestRewardManager
 * and shows it. Coins are added and saved, then chained Invoke calls pop up a coin and show the
 * multiplier; a toy instead raises the unseen count.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GiftClick : MonoBehaviour {

    public Transform center;

    Vector3 velocity;
    public bool clicked;

    Vector3 startPosition;

    /// <summary>
    /// Static, so one pick locks every chest until something sets it back to true.
    /// </summary>
    public static bool canClick = true;

    public IEnumerator MoveToCenter()
    {
        startPosition = transform.parent.position;
        // Unity compares Vector3 values with a small tolerance, so the loop ends once the parent
        // is within about 1e-5 of the center. The tiny wait makes it step about once per frame.
        while (transform.parent.position != center.position)
        {
            transform.parent.position = Vector3.SmoothDamp(transform.parent.position, center.position, ref velocity, 0.5f);
            transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation, center.rotation, 0.8f);

            yield return new WaitForSeconds(0.00001f);
        }
    }

    void OnMouseDown()
    {
        if (clicked)
        {
            clicked = false;
            var reward = ChestRewardManager.Instance.GetReward();

            transform.parent.parent.parent.Find("GiftImage").GetComponent<Image>().sprite = reward.sprite;
            transform.parent.parent.parent.Find("GiftImage").GetComponent<Image>().preserveAspect = true;

            // A coin reward hides the gift image with alpha 0, because the coin animation shows
            // it; a toy is shown at full alpha.
            if (reward.type == ChestRewardType.Coins)
            {
                Color c = transform.parent.parent.parent.Find("GiftImage").GetComponent<Image>().color;
                c.a = 0;
                transform.parent.parent.parent.Find("GiftImage").GetComponent<Image>().color = c;
            }
            else
            {
                Color c = transform.parent.parent.parent.Find("GiftImage").GetComponent<Image>().color;
                c.a = 1;
                transform.parent.parent.parent.Find("GiftImage").GetComponent<Image>().color = c;
            }
            GetComponent<Animator>().Play("open");
            if (reward.type == ChestRewardType.Coins)
            {
                GlobalVariables.coins += reward.coins;
                GameManager.Instance.UpdateCoinsText();
                GlobalVariables.SaveCoins();
                GameObject canvas = GameObject.Find("Canvas");
                canvas.transform.Find("Menus/ChestReward/AnimationHolder/CoinMultiplierImage/Text").GetComponent<Text>().text = "x" + reward.coins.ToString();
                // The coin pops up 0.12 seconds later, and ShowCoinMultiplier follows 1.5 seconds
                // after that.
                Invoke("PopUpCoinFromBox", 0.12f);
            }
            else
            {
                GlobalVariables.unseenToys++;
                GameManager.Instance.UpdateUnSeenText();
                GlobalVariables.SaveUnSeenToys();
            }
        }
        else if (canClick)
        {
            clicked = true;
            StartCoroutine(MoveToCenter());
            for (int i = 0; i < transform.parent.parent.childCount; i++)
            {
                // The parent's parent holds every chest, and each child's first child carries a
                // GiftClick. The picked chest is skipped because its clicked flag is already true.
                if (!transform.parent.parent.GetChild(i).GetChild(0).GetComponent<GiftClick>().clicked)
                {
                    transform.parent.parent.GetChild(i).GetChild(0).GetComponent<Animator>().Play("Shrink");
                }
            }
            canClick = false;
        }
    }
    public void PopUpCoinFromBox()
    {
        GameObject canvas = GameObject.Find("Canvas");
        var coinHolder = canvas.transform.Find("Menus/ChestReward/AnimationHolder/CoinHolder");
        coinHolder.gameObject.SetActive(true);
        coinHolder.GetComponent<Animator>().Play("CoinPopUpFromBox");
        Invoke("ShowCoinMultiplier", 1.5f);
    }
    public void ShowCoinMultiplier()
    {
        GameObject canvas = GameObject.Find("Canvas");
        canvas.transform.Find("Menus/ChestReward/AnimationHolder").GetComponent<Animator>().Play("ShowCoinMultiplier");
    }
    public void ResetPosition()
    {
        // A start of zero is treated as unset: this chest has not been picked yet.
        if (startPosition != Vector3.zero)
            transform.parent.position = startPosition;
    }
}
