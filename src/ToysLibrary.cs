/*
 * Rebuilds the collection display each time the object is enabled. After a short delay it clears
 * both grids, then walks GameManager's item arrays, adding one shelf per array to the shelf grid
 * and one cell per item plus a closing super cell to the item grid. Locked items keep their sprite
 * but are tinted black. The super cell's sprite and tap handler depend on its unlocked flag and on
 * UnlockSuperReady for that array's index.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class ToysLibrary : MonoBehaviour
{
    public GameObject GridElementPrefab;
    public GameObject ShelfPrefab;
    public GameObject grid;
    public GameObject shelfGrid;

    public Sprite superUnlocked;
    public Sprite superLocked;

    private void OnEnable()
    {
        // The raycast blocker is turned off at once, while the coroutine's rebuild finishes later.
        StartCoroutine("RePopulate");
        transform.Find("AnimationHolder/Body/RayCastBlock").gameObject.SetActive(false);
        
    }

    public IEnumerator RePopulate()
    {
        yield return new WaitForSeconds(0.2f);

        foreach (Transform child in grid.transform)
        {
            // Destroy takes effect at the end of the frame, so old children are removed only after
            // this pass.
            Destroy(child.gameObject);
        }
        foreach (Transform child in shelfGrid.transform)
        {
            Destroy(child.gameObject);
        }

        // Layouts stay off while cells are added and are switched back on at the end of each
        // shelf's pass.
        grid.GetComponent<GridLayoutGroup>().enabled = false;
        shelfGrid.GetComponent<GridLayoutGroup>().enabled = false;

        GameManager gameManager = GameManager.Instance;
        foreach(var array in gameManager.data.itemArrays)
        {
            GameObject shelf = Instantiate(ShelfPrefab);
            shelf.transform.SetParent(shelfGrid.transform, false);
            foreach (var item in array.items)
            {
                GameObject gridElement = Instantiate(GridElementPrefab);
                gridElement.transform.SetParent(grid.transform, false);
                gridElement.transform.GetChild(0).GetComponent<Image>().sprite = item.sprite;
                if(!item.unlocked)
                {
                    // A black tint turns the sprite into a silhouette.
                    gridElement.transform.GetChild(0).GetComponent<Image>().color = new Color(0, 0, 0);

                }
            }

            //Super element
            GameObject gridElementSuper = Instantiate(GridElementPrefab);
            gridElementSuper.transform.SetParent(grid.transform, false);
            gridElementSuper.transform.GetChild(0).GetComponent<Image>().sprite = array.superItem.sprite;
            // The super cell reacts to taps only through SuperElementUnlockOnClick, when that
            // handler is added.
            gridElementSuper.transform.GetChild(0).GetComponent<ElementInLibraryClick>().enabled = false;
            
            if(!array.superItem.unlocked)
            {
                // IndexOf gives the array's position, for example 2 for the third shelf. The same
                // value is used for the readiness check and for the handler's row.
                if (gameManager.data.UnlockSuperReady(gameManager.data.itemArrays.IndexOf(array)))
                {
                    gridElementSuper.transform.GetChild(0).gameObject.AddComponent<SuperElementUnlockOnClick>();
                    gridElementSuper.transform.GetChild(0).GetComponent<Image>().sprite = superUnlocked;
                    gridElementSuper.transform.GetChild(0).GetComponent<SuperElementUnlockOnClick>().row = gameManager.data.itemArrays.IndexOf(array);

                }
                else
                {
                    gridElementSuper.transform.GetChild(0).GetComponent<Image>().sprite = superLocked;
                }

            }
            else
            {
                // An already unlocked super toy gets the same sprite and handler as a claimable
                // one.
                gridElementSuper.transform.GetChild(0).gameObject.AddComponent<SuperElementUnlockOnClick>();
                gridElementSuper.transform.GetChild(0).GetComponent<Image>().sprite = superUnlocked;
                gridElementSuper.transform.GetChild(0).GetComponent<SuperElementUnlockOnClick>().row = gameManager.data.itemArrays.IndexOf(array);

            }


            grid.GetComponent<GridLayoutGroup>().enabled = true;
            shelfGrid.GetComponent<GridLayoutGroup>().enabled = true;
        }
    }
}
