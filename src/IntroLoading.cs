/*
 * Loads the scene named Splash, by name, through Application.LoadLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroLoading : MonoBehaviour {

    public void LoadSpashScreen()
    {
        Application.LoadLevel("Splash");
    }
}
