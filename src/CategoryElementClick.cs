/*
 * Fills the customization options grid when a category tile is tapped. A click replays the press
 * animation, shows the options scroll view and clears the grid. It then instantiates the
 * customOption prefab once for each entry in the list that matches the category: machines, machine
 * backgrounds or ramps. Each new option gets the entry's sprite, a lock badge and a price while
 * still locked, and a CustomizationOptionClick that receives the entry and the category, which is
 * how a later tap on that option knows what it stands for. The three cases differ only in their
 * source list and the category they pass on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CategoryElementClick : MonoBehaviour, IPointerClickHandler
{
    public Category category;
    public GameObject customOption;
    public Sprite videoSprite;
    public Sprite coinSprite;

    public void OnPointerClick(PointerEventData eventData)
    {
        gameObject.GetComponent<Animator>().SetTrigger("Normal");
        gameObject.GetComponent<Animator>().SetTrigger("Pressed");
        SoundManager.Instance.Play_ButtonClick();
        
        // Both paths are searched with Transform.Find under Canvas, so the scroll view may be
        // inactive before this click; it is switched on just below.
        Transform scrollView = GameObject.Find("Canvas").transform.Find("Menus/CustomizationScreen/AnimationHolder/Body/Scroll CustomOptions");
        Transform scrollContent = GameObject.Find("Canvas").transform.Find("Menus/CustomizationScreen/AnimationHolder/Body/Scroll CustomOptions/Viewport/Grid");
        scrollView.gameObject.SetActive(true);

        // Destroy is deferred until the end of the frame, so removing children while iterating is
        // allowed, but the old options stay in the grid alongside the new ones until then.
        foreach(Transform child in scrollContent)
        {
            Destroy(child.gameObject);
        }

        // Any category value without a case leaves the grid cleared and empty while the scroll
        // view stays visible.
        switch (category)
        {
            case Category.Machines:
                // An empty machines list likewise leaves the grid empty.
                foreach (SpriteAndMaterial s in GameManager.Instance.data.machines)
                {
                    GameObject CustomOptionGO = Instantiate(customOption);
                    // Passing false keeps the prefab's local position, scale and size, so the
                    // grid's layout places the option instead of a converted world position.
                    CustomOptionGO.transform.SetParent(scrollContent, false);
                    CustomOptionGO.GetComponent<Image>().sprite = s.sprite;
                    CustomOptionGO.GetComponent<Image>().preserveAspect = true;

                    // Locked entries show the VideoOrCoins badge, with its sprite chosen by
                    // unlockType. Only coin unlocks also show Price with the coin cost, so coins
                    // of 150 displays "150". Video unlocks leave Price in whatever state the
                    // prefab has.
                    if (!s.unlocked)
                    {
                        CustomOptionGO.transform.Find("VideoOrCoins").gameObject.SetActive(true);
                        if (s.unlockType == UnlockType.Video)
                        {
                            CustomOptionGO.transform.Find("VideoOrCoins").GetComponent<Image>().sprite = videoSprite;
                            CustomOptionGO.transform.Find("VideoOrCoins").GetComponent<Image>().preserveAspect = true;
                        }
                        else
                        {
                            CustomOptionGO.transform.Find("VideoOrCoins").GetComponent<Image>().sprite = coinSprite;
                            CustomOptionGO.transform.Find("VideoOrCoins").GetComponent<Image>().preserveAspect = true;
                            CustomOptionGO.transform.Find("Price").gameObject.SetActive(true);
                            CustomOptionGO.transform.Find("Price").GetComponent<Text>().text = s.coins.ToString();
                        }
                    }
                    else
                    {
                        // Unlocked entries hide both the badge and the price, so the option shows
                        // only its sprite.
                        CustomOptionGO.transform.Find("VideoOrCoins").gameObject.SetActive(false);
                        CustomOptionGO.transform.Find("Price").gameObject.SetActive(false);
                    }

                    // The option's own click handler works from these two fields, and the category
                    // must match the list the entry came from.
                    CustomOptionGO.GetComponent<CustomizationOptionClick>().category = Category.Machines;
                    CustomOptionGO.GetComponent<CustomizationOptionClick>().spriteMaterial = s;
                }
                break;

            case Category.MachineBackgrounds:
                // Same steps as the machines case, drawing from MachineBackgrounds.
                foreach (SpriteAndMaterial s in GameManager.Instance.data.MachineBackgrounds)
                {
                    GameObject CustomOptionGO = Instantiate(customOption);
                    CustomOptionGO.transform.SetParent(scrollContent, false);
                    CustomOptionGO.GetComponent<Image>().sprite = s.sprite;
                    CustomOptionGO.GetComponent<Image>().preserveAspect = true;
                    if (!s.unlocked)
                    {
                        CustomOptionGO.transform.Find("VideoOrCoins").gameObject.SetActive(true);
                        if (s.unlockType == UnlockType.Video)
                        {
                            CustomOptionGO.transform.Find("VideoOrCoins").GetComponent<Image>().sprite = videoSprite;
                            CustomOptionGO.transform.Find("VideoOrCoins").GetComponent<Image>().preserveAspect = true;
                        }
                        else
                        {
                            CustomOptionGO.transform.Find("VideoOrCoins").GetComponent<Image>().sprite = coinSprite;
                            CustomOptionGO.transform.Find("VideoOrCoins").GetComponent<Image>().preserveAspect = true;
                            CustomOptionGO.transform.Find("Price").gameObject.SetActive(true);
                            CustomOptionGO.transform.Find("Price").GetComponent<Text>().text = s.coins.ToString();
                        }
                    }
                    else
                    {
                        CustomOptionGO.transform.Find("VideoOrCoins").gameObject.SetActive(false);
                        CustomOptionGO.transform.Find("Price").gameObject.SetActive(false);
                    }

                    CustomOptionGO.GetComponent<CustomizationOptionClick>().category = Category.MachineBackgrounds;
                    CustomOptionGO.GetComponent<CustomizationOptionClick>().spriteMaterial = s;
                }
                break;

            case Category.Ramps:
                // Same steps again, for ramps.
                foreach (SpriteAndMaterial s in GameManager.Instance.data.ramps)
                {
                    GameObject CustomOptionGO = Instantiate(customOption);
                    CustomOptionGO.transform.SetParent(scrollContent, false);
                    CustomOptionGO.GetComponent<Image>().sprite = s.sprite;
                    CustomOptionGO.GetComponent<Image>().preserveAspect = true;
                    if (!s.unlocked)
                    {
                        CustomOptionGO.transform.Find("VideoOrCoins").gameObject.SetActive(true);
                        if (s.unlockType == UnlockType.Video)
                        {
                            CustomOptionGO.transform.Find("VideoOrCoins").GetComponent<Image>().sprite = videoSprite;
                            CustomOptionGO.transform.Find("VideoOrCoins").GetComponent<Image>().preserveAspect = true;
                        }
                        else
                        {
                            CustomOptionGO.transform.Find("VideoOrCoins").GetComponent<Image>().sprite = coinSprite;
                            CustomOptionGO.transform.Find("VideoOrCoins").GetComponent<Image>().preserveAspect = true;
                            CustomOptionGO.transform.Find("Price").gameObject.SetActive(true);
                            CustomOptionGO.transform.Find("Price").GetComponent<Text>().text = s.coins.ToString();
                        }
                    }
                    else
                    {
                        CustomOptionGO.transform.Find("VideoOrCoins").gameObject.SetActive(false);
                        CustomOptionGO.transform.Find("Price").gameObject.SetActive(false);
                    }
                    
                    CustomOptionGO.GetComponent<CustomizationOptionClick>().category = Category.Ramps;
                    CustomOptionGO.GetComponent<CustomizationOptionClick>().spriteMaterial = s;
                }
                break;
        }
    }
}
