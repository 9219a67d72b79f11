// The scenes of the game, built in code as Unity's scene files would hold them, in their plainest
// working form (../shared/SCENE.md): the objects that the scripts look up, with the components that
// they read, the Data assets, blank placeholder art and sound, the buttons' scene listeners and the
// animation events.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each Build method makes one scene's objects, and Register gives them to the engine by scene
/// name; the node names made here are what Player.Find paths and GameObject.Find lookups, such as
/// AdService's search for ZenvirixCMS, match against.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Static and never cleared, so one Sprite per name is shared by every scene and every play:
    /// the Day 3 reward and the first animal item get the same animals_1 sprite.
    /// </summary>
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    public static void Register()
    {
        Engine.RegisterScene("Intro", BuildIntro);
        Engine.RegisterScene("Splash", BuildSplash);
        Engine.RegisterScene("Main", BuildMain);
    }

    static Sprite SpriteNamed(string name) => sprites.TryGetValue(name, out var s) ? s : sprites[name] = new Sprite(name);

    /// <summary>The object at path under parent, made with its missing ancestors.</summary>
    static GameObject Node(GameObject parent, string path, bool active = true)
    {
        // Walks the path one name at a time, reusing a child of that name or making one; SetParent
        // with false keeps the new child's local values, so it sits at its parent's origin.
        var go = parent;
        foreach (var name in path.Split('/'))
        {
            var child = go.transform.Find(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                child.SetParent(go.transform, false);
            }
            go = child.gameObject;
        }
        // Only the last node takes the active flag, and ancestors made on the way stay active; a
        // later call on the same path with the default true shows it again, so a hidden node gets
        // its false call last.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Reuses a component of that type already on the object, so ToyFigure's Image and Animator
    /// calls leave one of each.
    /// </summary>
    static T With<T>(GameObject go) where T : Component, new() => go.GetComponent<T>() ?? go.AddComponent<T>();

    /// <summary>
    /// Every button also gets PlayButtonSound, added before the Button; listeners become persistent
    /// listeners in the order given, and with none, as for ZenvirixBanner, only the sound is
    /// attached.
    /// </summary>
    static Button ButtonAt(GameObject parent, string path, params UnityEngine.Events.UnityAction[] listeners)
    {
        var go = Node(parent, path);
        go.AddComponent<PlayButtonSound>();
        var button = go.AddComponent<Button>();
        foreach (var listener in listeners) button.onClick.AddPersistentListener(listener);
        return button;
    }

    static Text TextAt(GameObject parent, string path, string text = "")
    {
        var t = With<Text>(Node(parent, path));
        t.text = text;
        return t;
    }

    /// <summary>
    /// The default state is entered when the object is enabled or rebound; a state with no events
    /// or motion registered, such as New State or Empty here, plays nothing.
    /// </summary>
    static Animator AnimatorOn(GameObject go, string defaultState = "New State")
    {
        var animator = With<Animator>(go);
        animator.defaultState = defaultState;
        return animator;
    }

    /// <summary>
    /// Each menu gets an Animator holding the IsOpen bool and a Menu; only the first Menu is built
    /// open, and Rebind clears the bool back to false.
    /// </summary>
    static GameObject MenuAt(GameObject parent, string path, bool active, bool open = false)
    {
        var go = Node(parent, path, active);
        AnimatorOn(go).SetBool("IsOpen", open);
        go.AddComponent<Menu>();
        return go;
    }

    /// <summary>
    /// Each call makes a new Material, so no two renderers share one even under the same name, as
    /// the three foil parts show.
    /// </summary>
    static void RendererAt(GameObject parent, string path, string material)
    {
        With<MeshRenderer>(Node(parent, path)).material = new Material(material);
    }

    /// <summary>
    /// Sprites come from the cache, but each option gets its own Material; ramp stays 0 except on
    /// ramp options.
    /// </summary>
    static SpriteAndMaterial Option(string name, bool unlocked, UnlockType unlockType, int coins, int ramp = 0) =>
        new SpriteAndMaterial { sprite = SpriteNamed(name), material = new Material(name), unlocked = unlocked, unlockType = unlockType, coins = coins, ramp = ramp };

    static Data MakeData()
    {
        var data = ScriptableObject.CreateInstance<Data>();
        // Three ramps with the first active, matching ramp_wood's ramp 1 and ramp01, the only ramp
        // left shown in BuildMain.
        data.startingCoins = 10;
        data.numberOfRamps = 3;
        data.activeRamp = 1;
        data.eggFoils = new List<Material> { new Material("foil_red"), new Material("foil_blue"), new Material("foil_gold") };
        data.itemArrays = new List<ItemArray>();
        foreach (var shelf in new[] { "animals", "cars", "robots" })
        {
            // The super item's price uses the count before this shelf is added: animals 25, cars
            // 50, robots 75 coins.
            var array = new ItemArray { items = new List<Item>(), superItem = new SuperItem { name = "super " + shelf, sprite = SpriteNamed("super_" + shelf), coins = 25 * (data.itemArrays.Count + 1) } };
            // Items are numbered 1 to 3 per shelf, with probability equal to that number and
            // sprites such as animals_1.
            for (int i = 1; i <= 3; i++) array.items.Add(new Item { name = shelf + " " + i, sprite = SpriteNamed(shelf + "_" + i), probability = i });
            data.itemArrays.Add(array);
        }
        // In each list only the first option is unlocked and free; the others cost coins (5, 8 or
        // 6) or a video.
        data.machines = new List<SpriteAndMaterial> { Option("machine_red", true, UnlockType.CoinUnlock, 0), Option("machine_blue", false, UnlockType.CoinUnlock, 5), Option("machine_gold", false, UnlockType.Video, 0) };
        data.MachineBackgrounds = new List<SpriteAndMaterial> { Option("backdrop_room", true, UnlockType.CoinUnlock, 0), Option("backdrop_beach", false, UnlockType.Video, 0), Option("backdrop_space", false, UnlockType.CoinUnlock, 8) };
        // Ramp numbers 1 to 3 match the ramp01 to ramp03 objects and the ramp1 to ramp3 roll
        // states built in BuildMain.
        data.ramps = new List<SpriteAndMaterial> { Option("ramp_wood", true, UnlockType.CoinUnlock, 0, 1), Option("ramp_metal", false, UnlockType.CoinUnlock, 6, 2), Option("ramp_candy", false, UnlockType.Video, 0, 3) };
        return data;
    }

    static DailyRewardData MakeDailyRewardData()
    {
        var data = ScriptableObject.CreateInstance<DailyRewardData>();
        data.dailyRewards = new List<DailyRewardUnit>();
        // Null days pay coins; the others give a toy whose sprite is the cached sprite of the
        // matching item.
        string[] toys = { null, null, "animals_1", null, "cars_2", null, "robots_3" };
        // Units Day 1 to Day 7 match the pop-up's day objects; coin days pay 5 times the day
        // number, so Day 1 gives 5, Day 4 20 and Day 6 30, while Days 3, 5 and 7 give toys.
        for (int day = 0; day < 7; day++)
            data.dailyRewards.Add(toys[day] == null
                ? new DailyRewardUnit { type = DailyRewardType.Coins, name = "Day " + (day + 1), coins = 5 * (day + 1) }
                : new DailyRewardUnit { type = DailyRewardType.Item, name = "Day " + (day + 1), sprite = SpriteNamed(toys[day]) });
        return data;
    }

    static void BuildIntro()
    {
        // Its Animator enters Intro when enabled and one second in sends LoadSpashScreen to the
        // object's behaviours, IntroLoading among them.
        var intro = new GameObject("IntroLoading");
        intro.AddComponent<IntroLoading>();
        AnimatorOn(intro, "Intro").AddEvent("Intro", 1f, "LoadSpashScreen");
    }

    static void BuildSplash()
    {
        // The managers are made in Splash only, since Main builds none; ChestRewardManager and
        // CrossPromotion keep themselves across the scene load with DontDestroyOnLoad.
        new GameObject("GameManager").AddComponent<GameManager>().data = MakeData();

        var soundManagerObject = new GameObject("SoundManager");
        var soundManager = soundManagerObject.AddComponent<SoundManager>();
        // Every public AudioSource field of SoundManager gets a child named after the field,
        // holding a source with a clip of the same name, so a new field of that type needs no
        // change here.
        foreach (var field in typeof(SoundManager).GetFields())
        {
            if (field.FieldType != typeof(AudioSource)) continue;
            var source = Node(soundManagerObject, field.Name).AddComponent<AudioSource>();
            source.clip = new AudioClip(field.Name);
            field.SetValue(soundManager, source);
        }

        var daily = new GameObject("DailyReward").AddComponent<DailyReward>();
        daily.data = MakeDailyRewardData();
        daily.timeInHours = 24;
        daily.resetable = true;
        daily.hoursToReset = 48;
        daily.firstStartReward = true;
        daily.loopDailyReward = false;

        // The name must stay ZenvirixCMS, because AdService sends its answers to the object it
        // finds by that name.
        new GameObject("ZenvirixCMS").AddComponent<ZenvirixCMS>();
        new GameObject("GlobalVariables").AddComponent<GlobalVariables>();
        var fakeLoading = new GameObject("FakeLoading");
        fakeLoading.AddComponent<FakeLoading>();
        With<Image>(Node(fakeLoading, "Overlay/Panel"));
        TextAt(fakeLoading, "Overlay/Text", "Loading...");
        // Overlay is hidden after its panel and text are built, since making their paths left it
        // active.
        Node(fakeLoading, "Overlay", false);
        new GameObject("ChestRewardManager").AddComponent<ChestRewardManager>();
        new GameObject("CrossPromotion").AddComponent<CrossPromotion>();
        // The name matters: Camera.main returns the active camera named Main Camera.
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 1, -10);

        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<MenuManager>();
        // Two seconds into Splash, the canvas sends LoadSceneAsync with Main to its behaviours,
        // MenuManager among them.
        AnimatorOn(canvas, "Splash").AddEvent("Splash", 2f, "LoadSceneAsync", "Main");
    }

    static void BuildMain()
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        var mm = canvas.AddComponent<MenuManager>();
        var rate = canvas.AddComponent<Rate>();
        mm.disabledObjects = new GameObject[0];

        var scene3D = new GameObject("3DScene");
        var mainCamera = new GameObject("Main Camera");
        mainCamera.AddComponent<Camera>().transform.position = new Vector3(0, 1, -10);
        // ClickBlocker starts hidden; the library and customization buttons enable it, and those
        // menus' close buttons disable it again.
        var clickBlocker = Node(scene3D, "ClickBlocker", false);

        // Of the six menus, only Menu starts active and open and becomes the current menu; the
        // rest start inactive with IsOpen false.
        var menu = MenuAt(canvas, "Menus/Menu", true, true);
        var machineScreen = MenuAt(canvas, "Menus/MachineScreen", false);
        var openEggScreen = MenuAt(canvas, "Menus/OpenEggScreen", false);
        var library = MenuAt(canvas, "Menus/ToysLibrary", false);
        var customization = MenuAt(canvas, "Menus/CustomizationScreen", false);
        var chestReward = MenuAt(canvas, "Menus/ChestReward", false);
        mm.currentMenu = menu.GetComponent<Menu>();

        // Menu
        var body = Node(menu, "AnimationHolder/Body");
        // The target menu is stored before PlayTransition; TransitionImage's Transition state
        // sends ShowMenuSpecifiedInGlobalVariables half a second in.
        ButtonAt(body, "PlayButton", () => mm.SetMenuInGlobalVariables(machineScreen), mm.PlayTransition, mm.StartInactivityTimer, mm.CheckForChestReward);
        ButtonAt(body, "LibraryButton", () => mm.SetMenuInGlobalVariables(menu), () => mm.ShowMenu(library), () => mm.EnableObject(clickBlocker));
        TextAt(body, "LibraryButton/UnSeenCount/Count");
        // The sound button has no Button component, only the sound and MuteUnmute, with On shown
        // and Off hidden.
        var soundButton = Node(body, "SoundButton");
        soundButton.AddComponent<PlayButtonSound>();
        soundButton.AddComponent<MuteUnmute>();
        Node(soundButton, "On");
        Node(soundButton, "Off", false);
        ButtonAt(body, "CrossPromButton", mm.ShowStartInterstitial);
        ButtonAt(body, "CustomizationButton", () => mm.ShowMenu(customization), mm.HideGamePlayUI, () => mm.EnableObject(clickBlocker));
        Node(body, "Background");
        var logo = With<Image>(Node(body, "Logo"));
        logo.gameObject.AddComponent<Gradient>();
        ((RectTransform)logo.transform).sizeDelta = new Vector2(400, 200);

        // Machine screen
        body = Node(machineScreen, "AnimationHolder/Body");
        var coin = Node(body, "coin");
        coin.AddComponent<MeshRenderer>();
        coin.AddComponent<CoinClick>();
        coin.AddComponent<AnimationEventsScript>();
        // The event sits on state CoinClicked, not the default state; Play or SetTrigger with that
        // name enters it, and CoinPut follows half a second later.
        AnimatorOn(coin).AddEvent("CoinClicked", 0.5f, "CoinPut");
        TextAt(body, "CoinsImageHolder/CoinsText");
        ButtonAt(body, "LibraryButton", () => mm.SetMenuInGlobalVariables(machineScreen), () => mm.ShowMenu(library), () => mm.EnableObject(clickBlocker));
        TextAt(body, "LibraryButton/UnSeenCount/Count");
        ButtonAt(body, "CustomizationButton", () => mm.ShowMenu(customization), mm.HideGamePlayUI, () => mm.EnableObject(clickBlocker));
        Node(body, "GiftRewardButton/gift/box").AddComponent<GiftRewardButtonClick>();
        Node(body, "GiftRewardButton/gift", false);
        ButtonAt(body, "HomeButton", () => mm.SetMenuInGlobalVariables(menu), mm.PlayTransition, mm.StopInactivityTimer,
            () => mm.ShowCrossPromotionInterstitial(true), mm.ResetTutorial, mm.SetShowHomeInterstitial);
        AnimatorOn(Node(body, "TutorialHand"), "Empty");

        // Open-egg screen
        body = Node(openEggScreen, "AnimationHolder/Body");
        With<Image>(Node(body, "ToyFigure"));
        AnimatorOn(Node(body, "ToyFigure"));
        Node(body, "Glow", false);
        var eggMain = Node(body, "egg_main");
        eggMain.AddComponent<AnimationEventsScript>();
        var eggAnimator = AnimatorOn(eggMain);
        string[] openEvents = { "PlayFoilRemoveSound", "PlayChocolateOpenSound", "PlayShellOpenSound", "ShowToy", "PickToy" };
        // Click sends the opening events 0.2 s apart: foil sound at 0.2, chocolate 0.4, shell 0.6,
        // ShowToy 0.8 and PickToy 1.0.
        for (int i = 0; i < openEvents.Length; i++) eggAnimator.AddEvent("Click", 0.2f * (i + 1), openEvents[i]);
        // Builds foil/grp_foil_bot/foil_bot and its mid and top siblings, each with its own foil
        // material.
        foreach (var part in new[] { "bot", "mid", "top" }) RendererAt(eggMain, "foil/grp_foil_" + part + "/foil_" + part, "foil");
        Node(body, "EggTapArea").AddComponent<ClickOnEgg>();
        AnimatorOn(Node(body, "TutorialHand"), "Empty");
        ButtonAt(body, "ContinueButton", () => mm.SetMenuInGlobalVariables(machineScreen), () => mm.ToResetMachineScreen(true),
            mm.SetTapToyInterstitial, mm.PlayTransition, mm.StartInactivityTimer);

        // Toy collection
        body = Node(library, "AnimationHolder/Body");
        // ToysLibrary sits on the library menu object itself, and its grids, prefabs and
        // super-item sprites are set directly below.
        var toysLibrary = library.AddComponent<ToysLibrary>();
        TextAt(body, "CoinsImageHolder/CoinsText");
        With<Image>(Node(body, "ToyPreview"));
        AnimatorOn(Node(body, "ToyPreview"));
        Node(body, "RayCastBlock", false);
        toysLibrary.shelfGrid = Node(body, "Shelves");
        toysLibrary.shelfGrid.AddComponent<GridLayoutGroup>();
        toysLibrary.grid = Node(body, "Grid");
        toysLibrary.grid.AddComponent<GridLayoutGroup>().constraintCount = 4;
        toysLibrary.ShelfPrefab = Engine.NewPrefab("Shelf");
        toysLibrary.ShelfPrefab.AddComponent<Image>();
        toysLibrary.GridElementPrefab = Engine.NewPrefab("GridElement");
        With<Image>(Node(toysLibrary.GridElementPrefab, "Toy")).gameObject.AddComponent<ElementInLibraryClick>();
        toysLibrary.superUnlocked = SpriteNamed("super_unlocked");
        toysLibrary.superLocked = SpriteNamed("super_locked");
        // Closing loads back the menu stored on opening: Menu when opened from the menu screen,
        // MachineScreen when opened from the machine screen.
        ButtonAt(body, "CloseButton", () => mm.CloseMenu(library), mm.ResetUnSeenToysNumber, () => mm.DisableObject(clickBlocker), mm.LoadMenuFromGlobalVariables);

        // Customization
        body = Node(customization, "AnimationHolder/Body");
        TextAt(body, "CoinsImageHolder/CoinsText");
        Node(body, "Scroll CustomOptions/Viewport/Grid");
        Node(body, "Scroll CustomOptions", false);
        // This prefab is shared by all three category buttons.
        var customOption = Engine.NewPrefab("CustomOption");
        customOption.AddComponent<Image>();
        customOption.AddComponent<CustomizationOptionClick>();
        With<Image>(Node(customOption, "VideoOrCoins", false));
        // SetActive comes after TextAt, because TextAt's Node call leaves Price active.
        TextAt(customOption, "Price").gameObject.SetActive(false);
        foreach (var category in new[] { Category.Machines, Category.MachineBackgrounds, Category.Ramps })
        {
            // Enum values name the buttons: Categories/Machines, Categories/MachineBackgrounds and
            // Categories/Ramps.
            var button = Node(body, "Categories/" + category);
            AnimatorOn(button);
            button.AddComponent<PlayButtonSound>();
            var click = button.AddComponent<CategoryElementClick>();
            click.category = category;
            click.customOption = customOption;
            click.videoSprite = SpriteNamed("video");
            click.coinSprite = SpriteNamed("coin");
        }
        // Unlike the library, closing customization shows the machine screen directly rather than
        // a stored menu.
        ButtonAt(body, "CloseButton", () => mm.CloseMenu(customization), () => mm.ShowMenu(machineScreen), mm.ShowGamePlayUI, () => mm.DisableObject(clickBlocker));

        // Chest reward
        var holder = Node(chestReward, "AnimationHolder");
        holder.AddComponent<AnimationEventsScript>();
        AnimatorOn(holder).AddEvent("ShowCoinMultiplier", 0.3f, "CoinsHolderShine");
        With<Image>(Node(holder, "GiftImage"));
        // The false call comes after the Image was added, since a later default call would show
        // GiftImage again.
        AnimatorOn(Node(holder, "GiftImage", false));
        var coinHolder = Node(holder, "CoinHolder");
        coinHolder.AddComponent<AnimationEventsScript>();
        AnimatorOn(coinHolder).AddEvent("CoinPopUpFromBox", 0.3f, "SpinCoin");
        AnimatorOn(Node(coinHolder, "Coin"));
        // CoinHolder is hidden only after its Coin child is built; its CoinPopUpFromBox state
        // sends SpinCoin 0.3 s in.
        coinHolder.SetActive(false);
        TextAt(holder, "CoinMultiplierImage/Text");
        Node(holder, "CoinMultiplierImage/CoinHolderFlow").AddComponent<ParticleSystem>();
        Node(holder, "StarsExplosion/Stars").AddComponent<ParticleSystem>();
        var center = Node(holder, "Center");
        center.transform.position = new Vector3(0, 100, 0);
        for (int i = 0; i < 3; i++)
        {
            var slot = Node(holder, "Body/Slot" + (i + 1));
            // Slots sit at local x of -300, 0 and 300, with y at -200.
            slot.transform.localPosition = new Vector3(-300 + 300 * i, -200, 0);
            var chest = Node(slot, "Chest");
            chest.AddComponent<AnimationEventsScript>();
            var chestAnimator = AnimatorOn(chest, "shake");
            // Both open events fall due at 0.5 s, so they fire in the same update, because the
            // Animator sends every event whose time has passed.
            chestAnimator.AddEvent("open", 0.5f, "PopUpGiftFromBox");
            chestAnimator.AddEvent("open", 0.5f, "StarsExplode");
            // Every chest gets the same Center transform, placed at world (0, 100, 0).
            chest.AddComponent<GiftClick>().center = center.transform;
        }
        ButtonAt(holder, "ContinueButton", () => mm.SetMenuInGlobalVariables(machineScreen), () => mm.ToResetMachineScreen(true), mm.PlayTransition);

        // Pop-ups
        foreach (var name in new[] { "PopUpMessage", "PopUpDialog" })
        {
            var popUp = MenuAt(canvas, "PopUps/" + name, false);
            body = Node(popUp, "AnimationHolder/Body");
            TextAt(body, "HeaderHolder/TextHeader");
            TextAt(body, "ContentHolder/TextBG/TextMessage");
            // PopUpDialog gets Yes and No, and PopUpMessage gets one Close; each lambda captures
            // this iteration's popUp, so every button closes its own pop-up.
            foreach (var button in name == "PopUpDialog" ? new[] { "ButtonYes", "ButtonNo" } : new[] { "ButtonClose" })
                ButtonAt(body, "ButtonsHolder/" + button, () => mm.ClosePopUpMenu(popUp));
        }
        var interstitial = MenuAt(canvas, "PopUps/PopUpInterstitial", true);
        ButtonAt(interstitial, "AnimationHolder/Body/ButtonsHolder/ButtonClose", () => mm.ClosePopUpMenu(interstitial));
        var ratePopUp = MenuAt(canvas, "PopUps/PopUpRate", true);
        // RateGame runs first, saving the rating and opening the store page, and then the pop-up
        // closes.
        ButtonAt(ratePopUp, "AnimationHolder/Body/ButtonsHolder/ButtonRate", rate.RateGame, () => mm.ClosePopUpMenu(ratePopUp));
        ButtonAt(ratePopUp, "AnimationHolder/Body/ButtonsHolder/ButtonClose", () => mm.ClosePopUpMenu(ratePopUp));
        var watchVideo = MenuAt(canvas, "PopUps/PopUpWatchVideo", false);
        ButtonAt(watchVideo, "AnimationHolder/Body/ButtonsHolder/ButtonYes", () => mm.ClosePopUpMenu(watchVideo));
        ButtonAt(watchVideo, "AnimationHolder/Body/ButtonsHolder/ButtonNo", () => mm.ClosePopUpMenu(watchVideo));
        var dailyPopUp = MenuAt(canvas, "PopUps/DailyReward", false);
        body = Node(dailyPopUp, "AnimationHolder/Body");
        TextAt(body, "CoinsHolder/AnimationHolder/Text");
        for (int day = 1; day <= 7; day++) AnimatorOn(Node(body, "ContentHolder/ContentBg/Scroll View/Viewport/Content/Day " + day));
        ButtonAt(body, "ButtonsHolder/ButtonCollect", () => mm.ClosePopUpMenu(dailyPopUp));

        // Transition and banner
        var transition = Node(canvas, "TransitionImage");
        transition.AddComponent<AnimationEventsScript>();
        transition.AddComponent<Menu>();
        // TransitionImage starts inactive with default state Transition, so enabling it alone
        // enters that state and sends ShowMenuSpecifiedInGlobalVariables 0.5 s in;
        // TransitionEnding sends ResetObject 0.5 s in.
        var transitionAnimator = AnimatorOn(transition, "Transition");
        transitionAnimator.AddEvent("Transition", 0.5f, "ShowMenuSpecifiedInGlobalVariables");
        transitionAnimator.AddEvent("TransitionEnding", 0.5f, "ResetObject");
        Node(transition, "Background", false);
        transition.SetActive(false);
        ButtonAt(canvas, "ZenvirixBanner");

        // 3D scene
        var machine = Node(scene3D, "machine");
        foreach (var part in new[] { "main1", "coinSlot", "machineBackdrop" }) RendererAt(machine, part, part);
        var handle = Node(machine, "startHandle_anim");
        handle.AddComponent<AnimationEventsScript>();
        // A push state sends DropEgg half a second in; MachineHandleClick sits on the startHandle
        // child, not on the animated parent.
        AnimatorOn(handle).AddEvent("push", 0.5f, "DropEgg");
        RendererAt(handle, "startHandle", "startHandle");
        Node(handle, "startHandle").AddComponent<MachineHandleClick>();
        for (int ramp = 1; ramp <= 3; ramp++) RendererAt(scene3D, "ramp0" + ramp + "/mesh", "ramp");
        // Only ramp01 stays shown, matching activeRamp 1.
        Node(scene3D, "ramp02", false);
        Node(scene3D, "ramp03", false);
        var egg = Node(scene3D, "egg_sim_roll");
        egg.transform.position = new Vector3(0, 3, 0);
        egg.AddComponent<MeshRenderer>();
        egg.AddComponent<AnimationEventsScript>();
        egg.AddComponent<SmallEggClick>().menu = openEggScreen.GetComponent<Menu>();
        var roll = AnimatorOn(egg);
        for (int ramp = 1; ramp <= 3; ramp++)
        {
            // State rampN moves the egg by (3 - 2N, -3, 1) over 2 s, so ramp1 ends 1 right, ramp2
            // 1 left and ramp3 3 left; position updates before events, so EggDropFinished at 2 s
            // sees the end point.
            roll.AddMotion("ramp" + ramp, new Vector3(3 - 2 * ramp, -3, 1), 2f);
            roll.AddEvent("ramp" + ramp, 2f, "EggDropFinished");
        }
        egg.SetActive(false);
        AnimatorOn(Node(scene3D, "bowlEggs"));
        var secondCamera = Node(scene3D, "2ndCamera");
        // The second camera starts at the main camera's position, follows the egg on all axes
        // relative to it with field of view 40, and starts hidden; its name keeps it from being
        // Camera.main.
        secondCamera.transform.position = mainCamera.transform.position;
        secondCamera.AddComponent<Camera>();
        var follow = secondCamera.AddComponent<CameraFollow>();
        follow.relativeToObject = mainCamera.transform;
        follow.relativeFOV = 40;
        follow.objectToFollow = egg;
        follow.followX = follow.followY = follow.followZ = true;
        secondCamera.SetActive(false);

        var dialogManager = new GameObject("DialogSavePictureManager");
        dialogManager.AddComponent<DialogSavePictureManager>();
        dialogManager.AddComponent<DialogBackPressResult>();
    }
}
