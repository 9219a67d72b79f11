/*
 * Wraps a menu panel's Animator: IsOpen reads and writes the Animator's IsOpen bool, and Awake
 * sets both RectTransform offsets to zero. The helpers hide this object, or a named object if it
 * is found active.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    Animator _animator;

    public bool IsOpen
    {
        get { return _animator.GetBool("IsOpen"); }
        set { _animator.SetBool("IsOpen", value); }
    }

    public void Awake()
    {
        _animator = GetComponent<Animator>();
        var rect = GetComponent<RectTransform>();
        rect.offsetMin = rect.offsetMax = new Vector2(0, 0);
    }


    public void ResetObject()
    {
        gameObject.SetActive(false);
    }
    public void DisableObject(string gameObjectName)
    {
        GameObject go = GameObject.Find(gameObjectName);
        if (go != null)
        {
            if (go.activeSelf)
            {
                go.SetActive(false);
            }
        }
    }
}
