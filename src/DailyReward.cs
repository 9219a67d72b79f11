/*
 * Gives one reward per streak day from DailyRewardData and keeps the current day and the time of
 * the last claim in PlayerPrefs across sessions. LoadDataFromPrefs decides from the hours passed
 * whether a reward is ready and whether the streak restarts. getRewardIfReady then shows the
 * popup, advances the day, saves both values and returns the reward for the day just claimed, or
 * null. One instance survives scene loads and any later copy destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DailyReward : MonoBehaviour {
    [Header("Time between rewards")]
    public float timeInHours;
    [Header("Resets over time?")]
    public bool resetable;
    [Header("Hours to reset daily reward streak")]
    public float hoursToReset;
    [Header("Gets reward on first app start?")]
    public bool firstStartReward;
    [Header("Will it start again after last day in sequence?")]
    public bool loopDailyReward;

    public static  DailyReward instance;

    public DailyRewardData data;

    /// <summary>
    /// Zero-based index of the next day to claim; after a claim it equals the number of days
    /// claimed in the current run.
    /// </summary>
    private int currentDay;
    private bool rewardReady;


    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            rewardReady = false;
            LoadDataFromPrefs();
        }
        else
        {
            Destroy(gameObject);
        }
        Debug.Log("Trenutni dan: "+currentDay);
    }

    public DailyRewardUnit getRewardIfReady()
    {
        // Once ready, the flag is not reloaded, so it stays set until a claim clears it.
        if (!rewardReady)
        {
            LoadDataFromPrefs();
        }

        // Without looping, a finished sequence leaves currentDay at or past the count, so no
        // reward is given again.
        if (rewardReady && currentDay<data.dailyRewards.Count)
        {
            GameObject popUp = GameObject.Find("Canvas").transform.FindChild("PopUps/DailyReward").gameObject;

            popUp.transform.FindChild("AnimationHolder/Body/CoinsHolder/AnimationHolder/Text").GetComponent<Text>().text = GlobalVariables.coins.ToString();
            Debug.Log("NAGRADA!");
            GameObject.FindObjectOfType<Canvas>().GetComponent<MenuManager>().ShowPopUpMenu(popUp);

            // Day objects are numbered from 1, so index 0 animates "Day 1".
            popUp.transform.FindChild("AnimationHolder/Body/ContentHolder/ContentBg/Scroll View/Viewport/Content/Day "+(currentDay+1)).GetComponent<Animator>().Play("DailyRewardDay");

            SaveTimeToPrefs();
            currentDay++;

            // Days sit in rows of six. After claiming day 7, currentDay is 7 and (7-1)/6 is 1, so
            // the content moves to y 260. Days 1 to 6 give 0 rows and leave the position as it is.
            int numberOfRows = (currentDay-1)/6;
            Vector3 newPos = popUp.transform.FindChild("AnimationHolder/Body/ContentHolder/ContentBg/Scroll View/Viewport/Content").GetComponent<RectTransform>().anchoredPosition;
            if(numberOfRows!=0)
                newPos.y = 260*numberOfRows;
            popUp.transform.FindChild("AnimationHolder/Body/ContentHolder/ContentBg/Scroll View/Viewport/Content").GetComponent<RectTransform>().anchoredPosition = newPos;
            

            // Marks days 1 up to currentDay-1 as passed, leaving the day just claimed with its own
            // animation.
            for (int i=1;i<currentDay;i++)
            {
                popUp.transform.FindChild("AnimationHolder/Body/ContentHolder/ContentBg/Scroll View/Viewport/Content/Day "+i).GetComponent<Animator>().Play("DailyRewardDayPassed");
            }
            SaveDayToPrefs();
            rewardReady = false;
            // For coin rewards, the Collect button also refreshes the coin text when pressed.
            if(data.dailyRewards[currentDay-1].type==DailyRewardType.Coins)
                popUp.transform.Find("AnimationHolder/Body/ButtonsHolder/ButtonCollect").GetComponent<Button>().onClick.AddListener(()=>popUp.transform.FindChild("AnimationHolder/Body/CoinsHolder/AnimationHolder/Text").GetComponent<Text>().text = GlobalVariables.coins.ToString());
            return data.dailyRewards[currentDay-1];
        }
        Debug.Log("Nema nagrade");
        return null;
    }


    void OnApplicationQuit()
    {
        SaveDayToPrefs();
    }



    private void SaveTimeToPrefs()
    {
        // Written in the invariant culture so the Parse in LoadDataFromPrefs reads it back the
        // same way on any device locale.
        PlayerPrefs.SetString("LastRewardTime", System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }

    private void SaveDayToPrefs()
    {
        PlayerPrefs.SetInt("CurrentDailyRewardDay", currentDay);
        PlayerPrefs.Save();
    }

    private void LoadDataFromPrefs()
    {
        // Every load starts from not ready; only the time checks below can set it.
        rewardReady = false;
        if (PlayerPrefs.HasKey("CurrentDailyRewardDay"))
        {
            currentDay = PlayerPrefs.GetInt("CurrentDailyRewardDay");
            // With looping on, a stored day at or past the end of the list wraps to 0.
            if(currentDay >= data.dailyRewards.Count && loopDailyReward)
            {
                currentDay = 0;
            }
        }

        if (PlayerPrefs.HasKey("LastRewardTime"))
        {
            System.DateTime lastReward = System.DateTime.Parse(PlayerPrefs.GetString("LastRewardTime"), System.Globalization.CultureInfo.InvariantCulture);
            // If the stored time is not in the past, nothing becomes ready.
            if (System.DateTime.Now > lastReward)
            {
                // With timeInHours 24 and hoursToReset 48: 30 hours passed gives the next day's
                // reward, 50 gives a reward from day 0, and 10 gives none.
                int hoursPassed = (int)(System.DateTime.Now - lastReward).TotalHours;
                Debug.Log("Proslo sati " + hoursPassed);
                Debug.Log("Proslo minuta: " + (int)(System.DateTime.Now - lastReward).TotalMinutes);
                if (resetable)
                {
                    // Between timeInHours and hoursToReset the streak continues; from
                    // hoursToReset on it restarts from day 0 but a reward is still given.
                    if (hoursPassed >= timeInHours && hoursPassed < hoursToReset)
                    {
                        rewardReady = true;
                    }
                    else if (hoursPassed >= hoursToReset)
                    {
                        Debug.Log("Current day RESETED!");
                        rewardReady = true;
                        currentDay = 0;
                    }
                }
                else
                {
                    if (hoursPassed >= timeInHours)
                    {
                        rewardReady = true;
                    }
                }
            }
        }
        else
        {
            // First run: the current time is stored as the start, so the regular wait counts from
            // now.
            PlayerPrefs.SetString("LastRewardTime", System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
            
            if (firstStartReward)
            {
                rewardReady = true;
            }
        }

    }

}
