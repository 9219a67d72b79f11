// One short test for each job of the game (../shared/JOBS.md), played through the player's scenes.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Paths;

/// <summary>
/// Each test starts the game with Game.Launch on a new PlayerPrefs file holding the given lines,
/// then drives it with Game.Do commands: click a path, wait some seconds, press a key, send a
/// message to an object, pause and resume. It then checks what the scenes show: texts, animator
/// states, materials, active flags and the values saved to PlayerPrefs. Launch and Relaunch reset
/// the game's statics, so no test leans on another, and Relaunch keeps the prefs file so a test can
/// check what survives a restart. Most launches add Game.RewardTaken, so that today's daily reward
/// counts as already taken.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Reads the object's own active flag, not whether its parents are active.
    /// </summary>
    static bool Active(string path) => Game.Find(path).activeSelf;
    static string Material(string path) => Game.Get<Renderer>(path).material.name;
    /// <summary>
    /// One entry per direct child of the SoundManager object, taken from that child's AudioSource.
    /// </summary>
    static AudioSource[] Sources() => SoundManager.Instance.transform.Cast<Transform>().Select(t => t.GetComponent<AudioSource>()).ToArray();

    [Fact]
    public void Launch_AppliesTheSavedGameAndPlaysMusic()
    {
        // With no saved keys, coins start at Data.startingCoins and sound is on.
        Game.Launch();
        Assert.Equal(Game.Data.startingCoins.ToString(), Game.Text(Coins));
        Assert.True(SoundManager.Instance.backgroundMusic.isPlaying);
        Assert.True(Active(MainMenu + "SoundButton/On"));

        // This second Launch starts over on a new file. With ElementsPerArray=3, the flat index 4
        // in Unlocked is row 4/3 = 1, item 4%3 = 1, which is the item checked below. Machine=1,
        // MachineBackground=2, Ramp=2 and RampMat=1 pick the blue machine, the space backdrop,
        // ramp02 and the metal ramp, and SoundOn=0 with MusicOn=0 silence the game.
        Game.Launch("Coins=7", "UnSeen=2", "ElementsPerArray=3", "Unlocked=4,", "MachinesUnlocked=0,1,", "Machine=1",
            "MachineBackground=2", "Ramp=2", "RampMat=1", "SoundOn=0", "MusicOn=0", Game.RewardTaken);
        Assert.Equal("7", Game.Text(Coins));
        Assert.Equal("2", Game.Text(MainMenu + "LibraryButton/UnSeenCount/Count"));
        Assert.True(Game.Data.itemArrays[1].items[1].unlocked);
        Assert.True(Game.Data.machines[1].unlocked);
        Assert.Equal("machine_blue", Material("3DScene/machine/main1"));
        Assert.Equal("backdrop_space", Material("3DScene/machine/machineBackdrop"));
        Assert.True(Active("3DScene/ramp02"));
        Assert.False(Active("3DScene/ramp01"));
        Assert.Equal("ramp_metal", Material("3DScene/ramp02/mesh"));
        Assert.True(Active(MainMenu + "SoundButton/Off"));
        Assert.False(SoundManager.Instance.backgroundMusic.isPlaying);
    }

    [Fact]
    public void Round_SpendsACoinAndWinsAToy()
    {
        Game.Launch("Coins=3", Game.RewardTaken);
        // Play opens the machine screen and the coin click spends one coin, so 3 becomes 2. Saved
        // reads with GetString, which in the stub also returns a value stored by SetInt.
        Game.Do("click " + MainMenu + "PlayButton", "wait 1", "click " + Machine + "coin", "wait 1");
        Assert.Equal("2", Game.Text(Coins));
        Assert.Equal("2", Game.Saved("Coins"));
        // The small egg gets one of Data.eggFoils, and that same material object must reach the
        // big egg on the open-egg screen.
        var foil = Game.Get<Renderer>("3DScene/egg_sim_roll").material;
        Assert.Contains(foil, Game.Data.eggFoils);

        // Pulling the handle rolls the egg: 1.5 s later it is in the ramp1 state and a second
        // camera, placed apart from the main one, is on.
        Game.Do("click 3DScene/machine/startHandle_anim/startHandle", "wait 1.5");
        Assert.Equal("ramp1", Game.State("3DScene/egg_sim_roll"));
        Assert.True(Active("3DScene/2ndCamera"));
        Assert.NotEqual(Game.Find("Main Camera").transform.position, Game.Find("3DScene/2ndCamera").transform.position);

        Game.Do("wait 1.5", "click 3DScene/egg_sim_roll", "wait 1");
        Assert.Equal("OpenEggScreen", Game.CurrentMenu);
        Assert.Same(foil, Game.Get<Renderer>(OpenEgg + "egg_main/foil/grp_foil_top/foil_top").material);

        Game.Do("click " + OpenEgg + "EggTapArea", "wait 1.5");
        // The won toy is found by the sprite on screen, as an index into all items of all rows in
        // order. Unlocked stores that flat index with a trailing comma, so toy 4 is saved as "4,".
        var items = Game.Data.itemArrays.SelectMany(a => a.items).ToList();
        int won = items.FindIndex(i => i.sprite == Game.Get<Image>(OpenEgg + "ToyFigure").sprite);
        Assert.True(items[won].unlocked);
        Assert.Equal(won + ",", Game.Saved("Unlocked"));
        Assert.Equal("1", Game.Text(MainMenu + "LibraryButton/UnSeenCount/Count"));
    }

    [Fact]
    public void NoCoins_ShowsTheMessageAndSpendsNothing()
    {
        // With zero coins no round may start, so processActive is checked as well as the unchanged
        // count.
        Game.Launch("Coins=0", Game.RewardTaken);
        Game.Do("click " + MainMenu + "PlayButton", "wait 1", "click " + Machine + "coin", "wait 1");
        Assert.Equal("NOT ENOUGH COINS", Game.Text(Message));
        Assert.True(Game.IsOpen("Canvas/PopUps/PopUpMessage"));
        Assert.Equal("You don't have enough coins", Game.Text(MessageText));
        Assert.Equal("0", Game.Text(Coins));
        Assert.False(GameManager.Instance.processActive);
    }

    [Fact]
    public void TutorialHints_FollowTheStepsOfTheRound()
    {
        Game.Launch(Game.RewardTaken);
        const string hand = Machine + "TutorialHand";
        // Waits add up in game time. The hint is still Empty 4.5 s after Play and shows the coin
        // click by 5.5 s; each later wait gives the next step time to show its hint.
        Game.Do("click " + MainMenu + "PlayButton", "wait 4.5");
        Assert.Equal("Empty", Game.State(hand));
        Game.Do("wait 1");
        Assert.Equal("TutorialHandCoinClick", Game.State(hand));
        Game.Do("click " + Machine + "coin", "wait 5.5");
        Assert.Equal("TutorialHandMachineHandleClick", Game.State(hand));
        Game.Do("click 3DScene/machine/startHandle_anim/startHandle", "wait 8");
        Assert.Equal("TutorialHandSmallEggClick", Game.State(hand));
        Game.Do("click 3DScene/egg_sim_roll", "wait 6");
        // The last hint belongs to the open-egg screen's own TutorialHand, not the machine's.
        Assert.Equal("TutorialHandCoinClick", Game.State(OpenEgg + "TutorialHand"));
    }

    [Fact]
    public void Collection_ShowsUnlockedToysAndZeroesTheUnseenCount()
    {
        Game.Launch("ElementsPerArray=3", "Unlocked=0,", "UnSeen=1", Game.RewardTaken);
        Game.Do("click " + MainMenu + "LibraryButton", "wait 0.5");
        Assert.Equal(Game.Data.itemArrays.Count, Game.Find(Library + "Shelves").transform.childCount);
        // The grid has one more child per row than the row has toys. With 3 toys a row, children
        // 0-2 are row 0's toys, child 3 is that row's extra slot, and row 1 starts at child 4.
        Assert.Equal(Game.Data.itemArrays.Sum(a => a.items.Count + 1), Game.Find(Library + "Grid").transform.childCount);
        // An unlocked toy keeps its full red channel, while a locked one is tinted to red 0.
        Assert.Equal(1f, Game.Get<Image>(Library + "Grid/0/Toy").color.r);
        Assert.Equal(0f, Game.Get<Image>(Library + "Grid/1/Toy").color.r);

        // A locked toy leaves the preview sprite null; an unlocked one shows its own sprite there.
        Game.Do("click " + Library + "Grid/1/Toy");
        Assert.Null(Game.Get<Image>(Library + "ToyPreview").sprite);
        Game.Do("click " + Library + "Grid/0/Toy");
        Assert.Same(Game.Data.itemArrays[0].items[0].sprite, Game.Get<Image>(Library + "ToyPreview").sprite);

        // Escape leaves the library, saves UnSeen as 0 and hides the badge on the library button.
        Game.Do("key Escape");
        Assert.False(Active("Canvas/Menus/ToysLibrary"));
        Assert.Equal("Menu", Game.CurrentMenu);
        Assert.Equal("0", Game.Saved("UnSeen"));
        Assert.False(Active(MainMenu + "LibraryButton/UnSeenCount"));
    }

    [Fact]
    public void SuperToy_PaysItsCoinsAndLocksTheRowAgain()
    {
        // Rows 0 and 1 are fully unlocked (flat indices 0-5, three to a row). Grid/3 is row 0's
        // super toy: taking it adds 25 coins (3 to 28), locks row 0 again and leaves "3,4,5," in
        // Unlocked.
        Game.Launch("Coins=3", "ElementsPerArray=3", "Unlocked=0,1,2,3,4,5,", Game.RewardTaken);
        Game.Do("click " + MainMenu + "LibraryButton", "wait 0.5", "click " + Library + "Grid/3/Toy");
        Assert.Equal("28", Game.Text(Library + "CoinsImageHolder/CoinsText"));
        Assert.All(Game.Data.itemArrays[0].items, item => Assert.False(item.unlocked));
        Assert.Equal("3,4,5,", Game.Saved("Unlocked"));
        Assert.Equal("super_locked", Game.Get<Image>(Library + "Grid/3/Toy").sprite.name);

        // The message marks a reward video as ready, so row 1's super toy at Grid/7 first asks to
        // watch one. After ButtonYes it pays 100 more (28 to 128) and empties Unlocked.
        Game.Do("send ZenvirixCMS VideoRewardStatus Ready#6", "click " + Library + "Grid/7/Toy");
        Assert.True(Game.IsOpen("Canvas/PopUps/PopUpWatchVideo"));
        Game.Do("click Canvas/PopUps/PopUpWatchVideo/AnimationHolder/Body/ButtonsHolder/ButtonYes");
        Assert.Equal("128", Game.Text(Library + "CoinsImageHolder/CoinsText"));
        Assert.Equal("", Game.Saved("Unlocked"));
    }

    [Fact]
    public void Customization_AppliesUnlocksAndKeepsTheChoice()
    {
        Game.Launch("Coins=10", Game.RewardTaken);
        // With ten coins, the second machine costs 5 and is bought through the confirm dialog,
        // leaving 5 coins and MachinesUnlocked "0,1,".
        Game.Do("click " + MainMenu + "PlayButton", "wait 1.5", "click " + Machine + "CustomizationButton", "click " + Customization + "Categories/Machines");
        Assert.Equal("5", Game.Text(Options + "1/Price"));
        Game.Do("click " + Options + "1");
        Assert.Equal("Are you sure?", Game.Text("Canvas/PopUps/PopUpDialog/AnimationHolder/Body/HeaderHolder/TextHeader"));
        Game.Do("click Canvas/PopUps/PopUpDialog/AnimationHolder/Body/ButtonsHolder/ButtonYes");
        Assert.Equal("5", Game.Text(Coins));
        Assert.Equal("machine_blue", Material("3DScene/machine/main1"));
        Assert.Equal("0,1,", Game.Saved("MachinesUnlocked"));

        // Backdrop option 1 is applied on the click alone, with no dialog, and ramp option 0 is
        // saved as RampMat=0.
        Game.Do("click " + Customization + "Categories/MachineBackgrounds", "click " + Options + "1");
        Assert.Equal("backdrop_beach", Material("3DScene/machine/machineBackdrop"));
        Assert.True(Game.Data.MachineBackgrounds[1].unlocked);

        Game.Do("click " + Customization + "Categories/Ramps", "click " + Options + "0");
        Assert.Equal("ramp_wood", Material("3DScene/ramp01/mesh"));
        Assert.Equal("0", Game.Saved("RampMat"));

        // Relaunch keeps the prefs file, so all three choices must come back from it.
        Game.Relaunch();
        Assert.Equal("machine_blue", Material("3DScene/machine/main1"));
        Assert.Equal("backdrop_beach", Material("3DScene/machine/machineBackdrop"));
        Assert.Equal("ramp_wood", Material("3DScene/ramp01/mesh"));
    }

    [Fact]
    public void DailyReward_GivesTheRewardOfTheDay()
    {
        // days ends with "Day ", so days + 1 is the path of the Day 1 entry.
        const string popUp = "Canvas/PopUps/DailyReward";
        const string days = popUp + "/AnimationHolder/Body/ContentHolder/ContentBg/Scroll View/Viewport/Content/Day ";
        // Without RewardTaken, the first launch pays day 1 at once, adding dailyRewards[0].coins
        // to the starting coins in PlayerPrefs.
        Game.Launch();
        Assert.True(Game.IsOpen(popUp));
        Assert.Equal("DailyRewardDay", Game.State(days + 1));
        Assert.Equal((Game.Data.startingCoins + DailyReward.instance.data.dailyRewards[0].coins).ToString(), Game.Saved("Coins"));
        Assert.Equal("1", Game.Saved("CurrentDailyRewardDay"));

        // Day 2 was taken 25 hours ago. Day 1 now shows as passed and day 3 is today; its reward
        // (index 2) is a toy that gets unlocked, and both the day and the time are saved again.
        Game.Launch("CurrentDailyRewardDay=2", "LastRewardTime=" + DateTime.Now.AddHours(-25));
        Assert.Equal("DailyRewardDayPassed", Game.State(days + 1));
        Assert.Equal("DailyRewardDay", Game.State(days + 3));
        var toy = DailyReward.instance.data.dailyRewards[2].sprite;
        Assert.True(Game.Data.itemArrays.SelectMany(a => a.items).Single(i => i.sprite == toy).unlocked);
        Assert.Equal("3", Game.Saved("CurrentDailyRewardDay"));
        Assert.True(DateTime.Now - DateTime.Parse(Game.Saved("LastRewardTime")) < TimeSpan.FromMinutes(1));
    }

    [Fact]
    public void ChestReward_OpensAChestForTheVideo()
    {
        Game.Launch("Coins=4", Game.RewardTaken);
        // The slot's first position is kept, to check at the end that a second visit starts from
        // the same layout.
        var slot = Game.Find(Chest + "Body/Slot2").transform;
        var start = slot.position;
        Game.Do("click " + MainMenu + "PlayButton", "wait 1.5");
        Assert.True(Active(Machine + "GiftRewardButton/gift"));
        Game.Do("click " + Machine + "GiftRewardButton/gift/box", "wait 1.5");
        Assert.Equal("ChestReward", Game.CurrentMenu);
        Assert.False(Active(Machine + "GiftRewardButton/gift"));

        // Two taps, each followed by a wait, open the chest; the stars play whichever reward it
        // holds.
        Game.Do("click " + Chest + "Body/Slot2/Chest", "wait 1", "click " + Chest + "Body/Slot2/Chest", "wait 3");
        Assert.True(Game.Get<ParticleSystem>(Chest + "StarsExplosion/Stars").isPlaying);
        var gift = Game.Get<Image>(Chest + "GiftImage");
        // A transparent gift image means coins were won. The gain is the total minus the 4 the
        // test launched with; it must lie within the manager's range and show as "x" plus the
        // gain. Otherwise the image shows a toy that is now unlocked and counted as unseen.
        if (gift.color.a == 0)
        {
            int coins = GlobalVariables.coins - 4;
            Assert.InRange(coins, ChestRewardManager.Instance.minCoins, ChestRewardManager.Instance.maxCoins);
            Assert.Equal("x" + coins, Game.Text(Chest + "CoinMultiplierImage/Text"));
            Assert.Equal("SpinCoin", Game.State(Chest + "CoinHolder/Coin"));
        }
        else
        {
            Assert.Contains(Game.Data.itemArrays.SelectMany(a => a.items), i => i.sprite == gift.sprite && i.unlocked);
            Assert.Equal("1", Game.Saved("UnSeen"));
        }

        // Continue, leave the machine, come back and open the gift again; the slot must be back
        // where it started.
        Game.Do("click " + Chest + "ContinueButton", "wait 3", "key Escape", "wait 1.5", "click " + MainMenu + "PlayButton", "wait 1.5",
            "click " + Machine + "GiftRewardButton/gift/box", "wait 1.5");
        Assert.Equal(start, slot.position);
    }

    [Fact]
    public void Sound_MutesEverySoundAndIsRestoredAtLaunch()
    {
        Game.Launch(Game.RewardTaken);
        Game.Do("click " + MainMenu + "SoundButton");
        Assert.True(Active(MainMenu + "SoundButton/Off"));
        Assert.False(Active(MainMenu + "SoundButton/On"));
        Assert.All(Sources(), source => Assert.True(source.mute));
        Assert.Equal("0", Game.Saved("SoundOn"));
        // The click sound is stopped first, so isPlaying after the cross-promotion click shows
        // only whether that click played it.
        SoundManager.Instance.buttonClick.Stop();
        Game.Do("click " + MainMenu + "CrossPromButton");
        Assert.False(SoundManager.Instance.buttonClick.isPlaying);

        // Relaunch reads SoundOn=0 back, so Off shows and music stays stopped. Switching sound on
        // unmutes every source and the click plays again.
        Game.Relaunch();
        Assert.True(Active(MainMenu + "SoundButton/Off"));
        Assert.False(SoundManager.Instance.backgroundMusic.isPlaying);
        Game.Do("click " + MainMenu + "SoundButton");
        Assert.True(Active(MainMenu + "SoundButton/On"));
        Assert.All(Sources(), source => Assert.False(source.mute));
        SoundManager.Instance.buttonClick.Stop();
        Game.Do("click " + MainMenu + "CrossPromButton");
        Assert.True(SoundManager.Instance.buttonClick.isPlaying);
    }

    [Fact]
    public void BackButton_ClosesEachScreenAndQuitsFromTheMenu()
    {
        Game.Launch(Game.RewardTaken);
        // Escape closes the customization screen back to the machine and turns off the 3D click
        // blocker.
        Game.Do("click " + MainMenu + "PlayButton", "wait 1.5", "click " + Machine + "CustomizationButton", "key Escape");
        Assert.Equal("MachineScreen", Game.CurrentMenu);
        Assert.False(Active("Canvas/Menus/CustomizationScreen"));
        Assert.False(Active("3DScene/ClickBlocker"));

        Game.Do("click " + Machine + "LibraryButton", "wait 0.5", "key Escape");
        Assert.Equal("MachineScreen", Game.CurrentMenu);
        Assert.False(Active("Canvas/Menus/ToysLibrary"));

        // From the machine screen, Escape returns to the menu and opens the interstitial pop-up;
        // the next Escape only closes that pop-up.
        Game.Do("key Escape", "wait 1.5");
        Assert.Equal("Menu", Game.CurrentMenu);
        Assert.True(Game.IsOpen("Canvas/PopUps/PopUpInterstitial"));
        Game.Do("key Escape", "wait 1.5");
        Assert.False(Active("Canvas/PopUps/PopUpInterstitial"));
        Assert.False(Engine.hasQuit);

        // Only Escape on the bare menu quits. The prefs file is read directly to prove the values
        // reached the disk.
        Game.Do("key Escape");
        Assert.True(Engine.hasQuit);
        Assert.Contains("MachinesUnlocked=0,", File.ReadAllLines(Game.PrefsFile));
    }

    [Fact]
    public void RatePrompt_OpensOnTheSeventhLaunchUntilRated()
    {
        const string popUp = "Canvas/PopUps/PopUpRate";
        // The seventh launch opens the prompt and sets the counter back to 1.
        Game.Launch("appStartedNumber=6", Game.RewardTaken);
        Assert.True(Game.IsOpen(popUp));
        Assert.Equal("1", Game.Saved("appStartedNumber"));
        // Rating goes through Application.OpenURL, which in the stub only logs the store address,
        // so the captured log is where the address shows.
        string log = Game.Log(() => Game.Do("click " + popUp + "/AnimationHolder/Body/ButtonsHolder/ButtonRate"));
        Assert.Contains("OpenURL market://details?id=" + GlobalVariables.applicationID, log);
        Assert.Equal("1", Game.Saved("alreadyRated"));

        // With the counter set back to 6, a relaunch counts to 7, yet once rated the prompt no
        // longer opens.
        PlayerPrefs.SetInt("appStartedNumber", 6);
        Game.Relaunch();
        Assert.False(Game.IsOpen(popUp));
        Assert.Equal("7", Game.Saved("appStartedNumber"));
    }

    [Fact]
    public void AdService_AnswersEveryCallAsMessages()
    {
        Game.Launch(Game.RewardTaken);
        var cms = ZenvirixCMS.Instance;
        // The service answers through log lines, captured here. The interstitial query for ID 2
        // also shows that ad, and GetValueFromServer answers 1.
        string log = Game.Log(() =>
        {
            cms.IsBannerAvailable(1);
            cms.IsInterstitialAvailable(2);
            cms.IsStickeeAdsAvailable(3);
            cms.IsADreadyForActionForID(4);
            cms.GetCurrentTimeFromServer();
            cms.GetValueFromServer(10, 83);
            cms.StartInterstitialBeforeSplashFinished();
            cms.IsVideoRewardAvailable(GlobalVariables.rewardVideoID);
        });
        Assert.Contains("BANNER READY", log);
        Assert.Contains("[ad service] ShowInterstitial(2)", log);
        Assert.Contains("Stickee WITH ID: 3 IS READY", log);
        Assert.Contains("AD WITH ID: 4 IS READY", log);
        Assert.Contains("Trenutno vreme na serveru je: ", log);
        Assert.Contains("Procitana vrednost sa servera je: 1 , za optionID: 10 , za fieldID: 83", log);
        // The start interstitial is marked ready under GlobalVariables.startInterstitialID, and
        // the video check sets videoRewardReady.
        Assert.True(ZenvirixCMS.startInterstitialReady);
        Assert.Equal(GlobalVariables.startInterstitialID, ZenvirixCMS.START_INTERSTITIAL_ID);
        Assert.True(ZenvirixCMS.videoRewardReady);

        // A ready banner is shown natively and the Canvas banner is hidden. When the banner stops
        // being ready, the native one is hidden and the Canvas banner returns.
        Assert.Contains("[ad service] ShowBanner(1)", Game.Log(() => Game.Do("send ZenvirixCMS BannerChangeToReady ready")));
        Assert.True(ZenvirixCMS.nativeBannerShown);
        Assert.False(Active("Canvas/ZenvirixBanner"));
        Assert.Contains("[ad service] HideBanner()", Game.Log(() => Game.Do("send ZenvirixCMS BannerChangeToNotReady")));
        Assert.True(Active("Canvas/ZenvirixBanner"));
    }

    [Fact]
    public void LoadingOverlay_ShowsOnPauseUntilTimeOrTheAdService()
    {
        Game.Launch(Game.RewardTaken);
        const string overlay = "FakeLoading/Overlay";
        // Coming back from a pause shows the overlay, which lasts more than 7.9 s and is gone by
        // 8.1 s.
        Game.Do("pause", "resume");
        Assert.True(Active(overlay));
        Game.Do("wait 7.9");
        Assert.True(Active(overlay));
        Game.Do("wait 0.2");
        Assert.False(Active(overlay));

        // The service's callback hides the overlay at once, even before resume.
        Game.Do("pause", "send ZenvirixCMS HideFakeLoadingCallback hide");
        Assert.False(Active(overlay));
    }

    [Fact]
    public void CrossPromotion_OpensTheInterstitialForStartOrExit()
    {
        Game.Launch(Game.RewardTaken);
        const string popUp = "Canvas/PopUps/PopUpInterstitial";
        // The cross-promotion button shows the interstitial marked "start". Closing it and waiting
        // deactivates it, and ShowExitInterstitial reopens the pop-up marked "exit".
        Game.Do("click " + MainMenu + "CrossPromButton");
        Assert.True(Game.IsOpen(popUp));
        Assert.Equal("start", CrossPromotion.Instance.interstitialShown);
        Game.Do("click " + popUp + "/AnimationHolder/Body/ButtonsHolder/ButtonClose", "wait 1.5");
        Assert.False(Active(popUp));

        Game.Get<MenuManager>("Canvas").ShowExitInterstitial();
        Assert.True(Game.IsOpen(popUp));
        Assert.Equal("exit", CrossPromotion.Instance.interstitialShown);
    }

    [Fact]
    public void MenusAndPopUps_SwapOpenAndClose()
    {
        Game.Launch(Game.RewardTaken);
        var mm = Game.Get<MenuManager>("Canvas");
        const string dialog = "Canvas/PopUps/PopUpDialog";
        mm.ShowPopUpDialog("Title", "Question");
        Assert.Equal("Title", Game.Text(dialog + "/AnimationHolder/Body/HeaderHolder/TextHeader"));
        Assert.Equal("Question", Game.Text(dialog + "/AnimationHolder/Body/ContentHolder/TextBG/TextMessage"));
        Assert.True(Game.IsOpen(dialog));
        // Closing clears IsOpen, yet the pop-up stays active while it animates out: it is still
        // active at 1.1 s and deactivated by 1.3 s.
        mm.ClosePopUpMenu(Game.Find(dialog));
        Game.Do("wait 1.1");
        Assert.False(Game.IsOpen(dialog));
        Assert.True(Active(dialog));
        Game.Do("wait 0.2");
        Assert.False(Active(dialog));

        mm.ShowPopUpMessageCustomMessageText("Body");
        Assert.Equal("Body", Game.Text(MessageText));
        Assert.True(Game.IsOpen("Canvas/PopUps/PopUpMessage"));

        // ShowMenu swaps menus: the new one becomes current and the main menu's IsOpen turns
        // false.
        mm.ShowMenu(Game.Find("Canvas/Menus/ToysLibrary"));
        Assert.Equal("ToysLibrary", Game.CurrentMenu);
        Assert.False(Game.IsOpen("Canvas/Menus/Menu"));
        mm.CloseMenu(Game.Find("Canvas/Menus/ToysLibrary"));
        Assert.False(Active("Canvas/Menus/ToysLibrary"));

        // HideMenuUI hides the menu's controls, and ShowMenuUI brings them back, including the
        // logo that DisableObject turned off.
        mm.HideMenuUI();
        Assert.False(Active(MainMenu + "PlayButton"));
        mm.DisableObject(Game.Find(MainMenu + "Logo"));
        mm.ShowMenuUI();
        Assert.True(Active(MainMenu + "Logo"));

        var canvas = Game.Find("Canvas");
        // An empty scene name is refused with a logged message, while Main reloads within 0.1 s
        // and builds a new Canvas.
        Assert.Contains("Can't load scene: Level name to set", Game.Log(() => mm.LoadScene("")));
        mm.LoadScene("Main");
        Game.Do("wait 0.1");
        Assert.NotSame(canvas, Game.Find("Canvas"));

        // Coins added in code survive loading the Splash scene: 3 s later the coin text shows 5
        // more.
        int coins = GlobalVariables.coins;
        GameManager.Instance.AddCoins(5);
        Game.Get<MenuManager>("Canvas").LoadScene("Splash");
        Game.Do("wait 3");
        Assert.Equal((coins + 5).ToString(), Game.Text(Coins));
    }

    [Fact]
    public void Gradient_RunsFromBottomColourToTopColour()
    {
        Game.Launch(Game.RewardTaken);
        // DrawMesh returns six vertices, the two triangles of the logo's quad after its mesh
        // effects. For a logo 100 high, the corners at y = 50 must be white and those at y = -50
        // black.
        var vertices = Game.Get<Image>(MainMenu + "Logo").DrawMesh();
        float top = vertices.Max(v => v.position.y);
        Assert.All(vertices, v => Assert.Equal(v.position.y == top ? (Color32)Color.white : (Color32)Color.black, v.color));
    }

    [Fact]
    public void LogSwitch_SilencesTheLog()
    {
        Game.Launch(Game.RewardTaken);
        // Debug.Log writes only while Debug.logger.logEnabled is true, so the empty capture shows
        // that DisableLog turned that flag off.
        Assert.Contains("VIDEO IS READY", Game.Log(() => Game.Do("send ZenvirixCMS VideoRewardStatus Ready#6")));
        Game.Do("send GlobalVariables DisableLog off");
        Assert.Equal("", Game.Log(() => Game.Do("send ZenvirixCMS VideoRewardStatus Ready#6")));
    }

    [Fact]
    public void DialogResult_ReachesTheSavePictureManager()
    {
        Game.Launch(Game.RewardTaken);
        // Both messages pass true, and both flags must read it back.
        Game.Do("send DialogSavePictureManager SetResult true", "send DialogSavePictureManager SetState true");
        var manager = Game.Get<DialogSavePictureManager>("DialogSavePictureManager");
        Assert.True(manager.dialogResult);
        Assert.True(manager.dialogShowing);
    }
}
