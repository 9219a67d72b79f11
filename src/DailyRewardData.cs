/*
 * Serializable reward entries and an asset holding their ordered list; list position is the streak
 * day, starting at 0.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DailyRewardUnit
{
    public DailyRewardType type;
    public string name;
    [TextArea]
    public string description;
    public Sprite sprite;
    public int coins;
}

[CreateAssetMenu(fileName = "DailyRewardData", menuName = "DailyReward/DailyRewardData", order = 1)]
public class DailyRewardData : ScriptableObject
{
    [Header("Daily reward section:")]
    public List<DailyRewardUnit> dailyRewards;
}
