// The rules and error paths that the jobs rest on.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Paths;

/// <summary>
/// Each test starts the game through Game.Launch, then reads results back from Game.Data, the saved
/// keys or the scene.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void SaveAndLoad_RoundTripToysAndCustomizations()
    {
        Game.Launch(Game.RewardTaken);
        var data = Game.Data;
        data.itemArrays[1].items[2].unlocked = true;
        data.itemArrays[2].items[0].unlocked = true;
        data.itemArrays[2].superItem.unlocked = true;
        data.machines[2].unlocked = true;
        data.ramps[1].unlocked = true;
        data.MachineBackgrounds[2].unlocked = true;
        GameManager.Instance.SaveData();
        Assert.Equal("5,6,", Game.Saved("Unlocked"));
        Assert.Equal("2,", Game.Saved("SuperUnlocked"));
        // Machine 0 is already unlocked before the test, so it is saved alongside machine 2.
        Assert.Equal("0,2,", Game.Saved("MachinesUnlocked"));

        // These flags are changed after saving so that LoadData must restore them from the saved
        // keys and not keep the values in memory.
        data.itemArrays[1].items[2].unlocked = data.machines[2].unlocked = false;
        // Item 0 is unlocked only in memory, and the expected list puts false at index 0, so
        // loading must also clear flags that were not saved.
        data.itemArrays[0].items[0].unlocked = true;
        GameManager.Instance.LoadData();
        Assert.Equal(new[] { false, false, false, false, false, true, true, false, false },
            data.itemArrays.SelectMany(a => a.items).Select(i => i.unlocked));
        Assert.Equal(new[] { false, false, true }, data.itemArrays.Select(a => a.superItem.unlocked));
        Assert.Equal(new[] { true, false, true }, data.machines.Select(m => m.unlocked));
        Assert.Equal(new[] { true, true, false }, data.ramps.Select(m => m.unlocked));
        Assert.Equal(new[] { true, false, true }, data.MachineBackgrounds.Select(m => m.unlocked));
    }

    [Fact]
    public void ToyDraw_FollowsTheWeightsAndCountsNewToysOnce()
    {
        Game.Launch(Game.RewardTaken);
        var data = Game.Data;
        // All weights are set to zero except one, so the draw can only return that toy; the value
        // 3 just needs to be above zero.
        foreach (var item in data.itemArrays.SelectMany(a => a.items)) item.probability = 0;
        var only = data.itemArrays[1].items[1];
        only.probability = 3;
        Assert.Same(only, data.ItemWon);
        Assert.Same(only, data.ItemWon);
        // The same toy was drawn twice but counts as one unseen toy.
        Assert.Equal(1, GlobalVariables.unseenToys);

        // The super item of array 1 stays unavailable until every item in that array is unlocked.
        Assert.False(data.UnlockSuperReady(1));
        data.itemArrays[1].items.ForEach(i => i.unlocked = true);
        Assert.True(data.UnlockSuperReady(1));
    }

    [Fact]
    public void DailyReward_StreakResetsAndEndsWithoutLooping()
    {
        const string popUp = "Canvas/PopUps/DailyReward";
        // Fifty hours since the last reward breaks the streak, so the pop-up opens and the day
        // goes back from 3 to 1.
        Game.Launch("CurrentDailyRewardDay=3", "LastRewardTime=" + DateTime.Now.AddHours(-50));
        Assert.True(Game.IsOpen(popUp));
        Assert.Equal("1", Game.Saved("CurrentDailyRewardDay"));

        // At day 7 with 25 hours elapsed, the pop-up stays closed and the day stays at 7 instead
        // of wrapping back to 1.
        Game.Launch("CurrentDailyRewardDay=7", "LastRewardTime=" + DateTime.Now.AddHours(-25));
        Assert.False(Game.IsOpen(popUp));
        Assert.Equal("7", Game.Saved("CurrentDailyRewardDay"));
    }

    [Fact]
    public void ChestRewards_AreCoinsInRangeOrAnUnlockedToy()
    {
        Game.Launch(Game.RewardTaken);
        var manager = ChestRewardManager.Instance;
        // Forty draws make it likely that both coin and toy rewards appear, and the two checks
        // below require both kinds.
        var rewards = Enumerable.Range(0, 40).Select(_ => manager.GetReward()).ToList();
        Assert.All(rewards.Where(r => r.type == ChestRewardType.Coins), r => Assert.InRange(r.coins, manager.minCoins, manager.maxCoins));
        var toys = rewards.Where(r => r.type == ChestRewardType.Item).ToList();
        Assert.NotEmpty(toys);
        Assert.NotEqual(rewards.Count, toys.Count);
        // Each toy reward must match exactly one item by sprite, and that item must already be
        // unlocked.
        Assert.All(toys, r => Assert.True(Game.Data.itemArrays.SelectMany(a => a.items).Single(i => i.sprite == r.sprite).unlocked));
        Assert.NotEqual("", Game.Saved("Unlocked"));
    }
}

public class ErrorPathTests : GameTest
{
    [Fact]
    public void TooFewCoinsForAnOption_ChangesNothing()
    {
        // Two coins are not enough for machine option 1.
        Game.Launch("Coins=2", Game.RewardTaken);
        Game.Do("click " + MainMenu + "PlayButton", "wait 1.5", "click " + Machine + "CustomizationButton",
            "click " + Customization + "Categories/Machines", "click " + Options + "1");
        Assert.Equal("Not enough coins", Game.Text(Message));
        Assert.Equal("2", Game.Text(Coins));
        Assert.False(Game.Data.machines[1].unlocked);
        // The machine keeps its original material, so a failed purchase changes neither the look
        // nor the unlock flag.
        Assert.Equal("main1", Game.Get<Renderer>("3DScene/machine/main1").material.name);
    }

    [Fact]
    public void VideoNotReady_LeavesTheOptionLocked()
    {
        Game.Launch(Game.RewardTaken);
        // The ad status message is sent before the background category is opened, so tapping
        // option 1 finds no video ready.
        Game.Do("click " + MainMenu + "PlayButton", "wait 1.5", "click " + Machine + "CustomizationButton",
            "send ZenvirixCMS VideoRewardStatus NotReady#6", "click " + Customization + "Categories/MachineBackgrounds", "click " + Options + "1");
        Assert.Equal("NOT READY", Game.Text(Message));
        Assert.False(Game.Data.MachineBackgrounds[1].unlocked);
    }

    [Fact]
    public void DailyRewardNotYetDue_GivesNothing()
    {
        Game.Launch();
        string coins = Game.Saved("Coins");
        var culture = CultureInfo.CurrentCulture;
        // The game is relaunched under de-DE and the old culture is put back in the finally block,
        // so other tests are unaffected even if the relaunch throws.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { Game.Relaunch(); }
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.False(Game.IsOpen("Canvas/PopUps/DailyReward"));
        Assert.Equal(coins, Game.Saved("Coins"));
        Assert.Equal("1", Game.Saved("CurrentDailyRewardDay"));
    }

    [Fact]
    public void EscapeWhileARoundRuns_StaysOnTheMachine()
    {
        Game.Launch(Game.RewardTaken);
        // Escape is pressed after a coin starts a round, and the game must stay on the machine
        // screen with the round still active.
        Game.Do("click " + MainMenu + "PlayButton", "wait 1.5", "click " + Machine + "coin", "key Escape", "wait 1.5");
        Assert.Equal("MachineScreen", Game.CurrentMenu);
        Assert.True(GameManager.Instance.processActive);
    }
}
