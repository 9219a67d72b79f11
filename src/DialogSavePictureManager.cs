using UnityEngine;

/// <summary>
/// Keeps the answer of the save-picture dialog and whether the dialog is showing.
/// </summary>
public class DialogSavePictureManager : MonoBehaviour
{
    public bool dialogResult;
    public bool dialogShowing;

    public void SetDialogResult(bool result)
    {
        dialogResult = result;
    }

    public void SetDialogState(bool state)
    {
        dialogShowing = state;
    }
}
