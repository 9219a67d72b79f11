using UnityEngine;

/// <summary>
/// Persistent singleton that draws what an opened chest gives: coins from the range set in the
/// scene, or a random toy, which is unlocked and saved here.
/// </summary>
public class ChestRewardManager : MonoBehaviour
{
    public int minCoins = 5;
    public int maxCoins = 20;

    private static ChestRewardManager instance;
    public static ChestRewardManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(ChestRewardManager)) as ChestRewardManager;
            }
            return instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public ChestReward GetReward()
    {
        ChestReward reward = new ChestReward();
        if (Random.Range(0, 2) == 0)
        {
            reward.type = ChestRewardType.Coins;
            reward.coins = Random.Range(minCoins, maxCoins + 1);
        }
        else
        {
            Data data = GameManager.Instance.data;
            ItemArray array = data.itemArrays[Random.Range(0, data.itemArrays.Count)];
            Item item = array.items[Random.Range(0, array.items.Count)];
            item.unlocked = true;
            GameManager.Instance.SaveData();
            reward.type = ChestRewardType.Item;
            reward.sprite = item.sprite;
        }
        return reward;
    }
}
