/*
 * Plays the machine's music and sound effects from AudioSources assigned in the Inspector, and
 * other scripts reach it through a singleton that is found on first use. Two static flags, musicOn
 * and soundOn, decide whether each play call does anything, and Start restores them from
 * PlayerPrefs. MuteUnmute flips both flags together, mutes or unmutes every child AudioSource and
 * saves the new state. Background music is stopped by a fade coroutine rather than cut off, and
 * the object survives scene loads and keeps the screen from sleeping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Values are 0 or 1; the play methods compare against 1, so any other value counts as off.
    /// </summary>
    public static int musicOn = 1; //0 means no, 1 means yes ~ this is used to customize settings & DEBUG
    public static int soundOn = 1; //0 means no, 1 means yes ~ this is used to customize settings & Debug

    public static bool forceTurnOff;

    #region Variables


    //Variables that hold our differing sound clips
    public AudioSource buttonClick;
    public AudioSource backgroundMusic;
    public AudioSource coinDrop;
    public AudioSource eggDrop;
    public AudioSource chocolateOpen;
    public AudioSource shellOpen;
    public AudioSource foilRip;
    public AudioSource toyArrival;
    public AudioSource machineShaking;
    public AudioSource machineTurningOn;


    // True while the background music fades out; Play_BackgroundMusic clears it, which ends the fade.
    private bool musicFading;

    #endregion

    #region SingleTon

    private static SoundManager instance;
    public static SoundManager Instance
    {
        get
        {
            // The search runs only while nothing is cached; if no SoundManager is in the scene the
            // getter returns null and calls made through it would throw.
            if (instance == null)
            {
                //Assign our variable if null
                instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
            }

            //Return our intance
            return instance;
        }
    }

    #endregion

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        //LOAD SOUND SETTINGS ~ using PlayerPrefs
        if (PlayerPrefs.HasKey("SoundOn"))
        {
            //PlayerPrefs Holds values after game closes, but not in DEBUG mode!
            musicOn = PlayerPrefs.GetInt("MusicOn");
            // Only SoundOn is checked, which is enough because MuteUnmute always writes both keys
            // together.
            soundOn = PlayerPrefs.GetInt("SoundOn");  
        }

        //Disables sleeping
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    #region Playing Music/Sound SFX Will Be Altered DEPENDING OFF SPECIFIC SITUATION

    #region Buttons

    public void Play_ButtonClick()
    {

        // Clicks are gated on soundOn, and a source with no clip assigned is skipped silently.
        if (buttonClick.clip != null && soundOn == 1)
        {
            buttonClick.Play();
        }
    }
    #endregion

    #region Music

    //-----------------> Background Music

    public void Play_BackgroundMusic()
    {
        if (backgroundMusic.clip != null && musicOn == 1)
        {
            musicFading = false;
            backgroundMusic.Play();
        }
    }

    public void Stop_BackgroundMusic()
    {
        if (backgroundMusic.clip != null && !musicFading)
        {
            // 0.005 is the volume step per frame, not seconds: from volume 1 the fade takes 200
            // frames, about 3.3 seconds at 60 fps. The music fades out muted too, and a second
            // request while it fades starts no other fade.
            musicFading = true;
            StartCoroutine(FadeOut(this.backgroundMusic, 0.005f));
        }
    }
    #endregion

    #region SFX

    //-----------------> Coin Drop

    public void Play_CoinDrop()
    {
        // Each effect plays only when its clip is assigned and musicOn is 1; MuteUnmute always
        // sets musicOn and soundOn to the same value.
        if (coinDrop.clip != null && musicOn == 1)
        {
            coinDrop.Play();
        }
    }
    //-----------------> Egg Drop

    public void Play_EggDrop()
    {
        if (eggDrop.clip != null && musicOn == 1)
        {
            eggDrop.Play();
        }
        // This stop is outside the check, so the shaking sound ends whenever an egg drops, even
        // when the drop sound itself is skipped.
        machineShaking.Stop();
    }

    public void Stop_EggDrop()
    {
        if (eggDrop.clip != null && musicOn == 1)
        {
            eggDrop.Stop();
        }
    }

    //-----------------> Chocolate Open

    public void Play_ChocolateOpen()
    {
        if (chocolateOpen.clip != null && musicOn == 1)
        {
            chocolateOpen.Play();
        }
    }

    //-----------------> Shell Open

    public void Play_ShellOpen()
    {
        if (shellOpen.clip != null && musicOn == 1)
        {
            shellOpen.Play();
        }
    }

    //-----------------> Foil Rip

    public void Play_FoilRip()
    {
        if (foilRip.clip != null && musicOn == 1)
        {
            foilRip.Play();
        }
    }

    //-----------------> Toy Arrival

    public void Play_ToyArrival()
    {
        if (toyArrival.clip != null && musicOn == 1)
        {
            toyArrival.Play();
        }
    }

    //-----------------> Machine Shakng!

    public void Play_MachineShaking()
    {
        if (machineShaking.clip != null && musicOn == 1)
        {
            machineShaking.Play();
        }
    }

    //-----------------> Machine Turning On

    public void Play_MachineTurnOn()
    {
        if (machineTurningOn.clip != null && musicOn == 1)
        {
            machineTurningOn.Play();
        }
    }
    #endregion

    #endregion

    #region DeTailedAudioControl

    #region Helper Methods

    #region Fading Out Sounds
    //Example ref: https://unity3d.com/learn/tutorials/projects/crossing-streams/switching-audio-sources?playlist=31893
    IEnumerator FadeOut(AudioSource sound, float time)
    {
        
        //Find original volume for later
        float originalVolume = sound.volume;

        // MoveTowards never overshoots its target, so the volume lands on exactly 0 and this exact
        // comparison ends the loop.
        // A restart of the music ends the fade early and leaves it playing.
        while(sound.volume != 0f && musicFading){
            sound.volume = Mathf.MoveTowards(sound.volume, 0, time);
            //restart coroutine on next frame
            yield return null;
        }

        //stops audio after done
        if (musicFading)
            sound.Stop();
        // Restoring the volume lets the next Play_BackgroundMusic start at the original level
        // instead of silent.
        sound.volume = originalVolume;
        musicFading = false;

    }
    #endregion

    //Functions used to toggle sound, muting & unmuting the entire game
    public void MuteAllSounds()
    {
        foreach (Transform _child in transform)
        {
            // Muting silences a source without stopping it, so sounds already playing keep running
            // unheard and pick up again when unmuted.
            _child.GetComponent<AudioSource>().mute = true;
        }
    }

    public void UnmuteAllSounds()
    {
        foreach (Transform _child in transform)
        {
            _child.GetComponent<AudioSource>().mute = false;
        }
    }

    public void MuteUnmute()
    {
        // soundOn picks the direction: 1 mutes everything and saves 0 to both keys, any other
        // value unmutes and saves 1.
        if (soundOn == 1)
        {
            MuteAllSounds();
            soundOn = 0;
            musicOn = 0;
            //SAVE SOUND & music info
            PlayerPrefs.SetInt("SoundOn", 0);//Sound
            //
            PlayerPrefs.SetInt("MusicOn", 0);//Music
            // The choice is flushed at once, so Start can read it back on the next launch.
            PlayerPrefs.Save();
        }
        else
        {
            UnmuteAllSounds();
            soundOn = 1;
            musicOn = 1;
            //SAVE

            PlayerPrefs.SetInt("SoundOn", 1);//Sound
            //
            PlayerPrefs.SetInt("MusicOn", 1);//Music
            PlayerPrefs.Save();
        }
    }
    #endregion


    #endregion

}
