/*
 * Runs the app from a fresh or restarted data folder through the host's text commands and checks
 * navigation, language, the general menu, settings, the shop and game-services reporting. Each
 * test starts a Game, waits 150 frames for start-up, then chains Run calls whose commands tap
 * named buttons, advance frames or touch the screen, and reads state back through the live
 * managers or the Game's Log and data folder. Navigation needs a two-step wait: the state changes
 * on the tap, but the scene only changes after the loader has run for some frames. Restart keeps
 * the data folder, so a second run can check what was saved.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>The app's jobs (shared/JOBS.md 2-5, 20, 21), run from the start through the host's commands.</summary>
public class AppTests
{
    /// <summary>
    /// Looked up on every access, so after a Restart it returns the states manager of the new app
    /// controller, not the old one.
    /// </summary>
    static AppStatesManager States => m_AppController.current.GetComponent<AppStatesManager>();
    static string Scene => SceneManager.GetActiveScene().name;

    // A first run, then a second start on the same data.
    static Game SecondRun() => new Game().Run("frames 150").Restart().Run("frames 150");

    /// <summary>
    /// Taps the main-menu button with a state's class name, then waits 40 frames so the loader has
    /// replaced the scene before the caller asserts on it.
    /// </summary>
    static Game Go(Game game, string state) => game.Run(Menu + state, "frames 40");
    const string Menu = "tap m_AppController.BTN_MainMenu ";
    /// <summary>
    /// Assert.Same checks reference identity, so the state must be the very instance held by the
    /// states manager.
    /// </summary>
    static void At(IAppStates state) => Assert.Same(state, States.currentState);
    static bool MessageOpen => m_AppController.current.isMessageWindowOpen;

    /// <summary>
    /// GameServices.txt in the game's data folder holds tab-separated lines such as "achievement",
    /// id, percent or "score", board, value, which the asserts match as whole substrings.
    /// </summary>
    static string GameServicesFile(Game game) => File.ReadAllText(Path.Combine(game.Dir, "GameServices.txt"));

    [Fact]
    public void Job2_Navigate_EveryStateNameLoadsItsSceneBehindTheLoaderAndStartsTheState()
    {
        // A single app run visits all ten states in turn, so each visit starts from the scene the
        // previous one left behind.
        using var game = new Game().Run("frames 150");
        var s = States;
        IAppStates[] all = { s.mainPageState, s.splashScreenPageState, s.levelSelectPageState, s.languageSelectState,
            s.leaderboardsPageState, s.shopPageState, s.achievementsPageState, s.appSettingsState, s.tutorialSceneState, s.gamePageState };
        foreach (var state in all)
        {
            string before = Scene;
            // The log length before this visit; the substring from this mark covers only the lines
            // logged for this state.
            int mark = game.Log.Length;
            // Without frames after the tap, the state is already current while the old scene still
            // shows.
            game.Run(Menu + state.GetType().Name);
            At(state);
            Assert.True(s.cannotGoToBackState);          // the loader covers the old scene
            Assert.Equal(before, Scene);
            // 40 frames are enough for the loader to finish, release the back lock and make the
            // target scene active.
            game.Run("frames 40");
            Assert.Equal(state.SceneToLoadName, Scene);
            Assert.False(s.cannotGoToBackState);
            if (state == s.mainPageState) Assert.Contains("mSoundsManager PlayMusic", game.Log.Substring(mark));
            if (state == s.gamePageState) Assert.Contains("mSoundsManager StopMusic", game.Log.Substring(mark));
        }
        // A state whose scene name is unknown would log this message; every state must name a real
        // scene.
        Assert.DoesNotContain("no scene named", game.Log);
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void Job2_Navigate_TheLockSwallowsEarlyTapsAndBackReturnsUnlessLocked()
    {
        using var game = new Game().Run("frames 150");
        var s = States;
        Go(game, "MainPageState");
        // Both taps run in one call with no frames between them, so the second falls inside the
        // lock window.
        game.Run(Menu + "ShopPageState", Menu + "LevelSelectPageState");
        At(s.shopPageState);      // second tap within 0.3 s: ignored
        // Back is refused while the loader still covers the old scene, so the shop stays current.
        game.Run("tap AppStatesManager.GoToBackState");     // still loading: back is locked
        game.Run("frames 40");
        At(s.shopPageState);
        Assert.Equal("ShopScene", Scene);

        // Go waits 40 frames after its tap, which clears both the tap lock and the loading lock.
        Go(game, "LevelSelectPageState");                  // after the lock: accepted
        At(s.levelSelectPageState);
        // Back returns to the state before the level select, which is the shop.
        game.Run("tap AppStatesManager.GoToBackState", "frames 40");
        At(s.shopPageState);
        // The shop's own back button takes the same path one step further, to the main page.
        game.Run("tap ShopPageController.BackButton_BTN", "frames 40");
        At(s.mainPageState);
        Assert.Equal("GeometrySlalomHome", Scene);
    }

    [Fact]
    public void Job2_Navigate_PendingNewContentDivertsMainGameLevelSelectAndAchievements()
    {
        using var game = new Game().Run("frames 150");
        var s = States;
        var content = NewContentsAvailableGeneralManager.current;
        // The first Go lands on the new-content screen; the second wait lets it hand on to the
        // main page once it finds the queue empty.
        Go(game, "NewContentAvailableState").Run("frames 40");   // nothing pending: the screen hands on to the main page
        At(s.mainPageState);

        // One meow unlocks the first meow achievement, which queues new content and so makes the
        // diversion active from here on.
        game.Run("tap AchievementsManager.UpdateParam Achievement_TotalMeows 1");
        Assert.True(content.AreContentsAvailable());
        // Only these four targets are diverted; each round starts from the shop, which is not
        // diverted, so every target is reached from the same place.
        foreach (var target in new IAppStates[] { s.mainPageState, s.gamePageState, s.levelSelectPageState, s.achievementsPageState })
        {
            Go(game, "ShopPageState");                     // not diverted
            At(s.shopPageState);
            Go(game, target.GetType().Name);
            At(s.newContentAvailableState);
            // The new-content controller remembers the requested target so it can go there once
            // the queue has been seen.
            Assert.Same(target, content.StateToGo);
            Assert.Equal("NewContentAvailableScene", Scene);
        }
        // Requesting achievements while already on the new-content screen goes straight to the
        // target instead of looping back into the diversion.
        Go(game, "AchievementsPageState");                 // from the new-content screen itself: no loop back to it
        // The tuple compares state and scene in one assert, so a failure shows both values.
        Assert.Equal((s.achievementsPageState, "AchievementsScene"), (States.currentState, Scene));
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void Job3_Language_ConfirmSetsSavesAndReloadsTheStrings_CancelChangesNothing()
    {
        // A second start, so the language pick is not treated as a first run and leads back to the
        // main page.
        var game = SecondRun();
        var s = States;
        Go(game, "LanguageSelectState");
        // Choosing a language only opens a confirm window; nothing is set until a command is
        // tapped.
        game.Run("tap LanguageSelectController.BTN_SelectLanguage LanguageIT");
        Assert.True(MessageOpen);
        // The cancel command closes the window and must leave both the saved language and the
        // loaded strings as they were.
        game.Run("tap MessageWindow.BTN_Command BTN_ANNULLA");
        Assert.False(MessageOpen);
        Assert.Equal("EN", MyDataManager.playerData.appLanguage);
        Assert.Equal("Confirm", MyLocalizedStrings.current.GetLocalizedString("labelConferma"));
        At(s.languageSelectState);
        // Settings to language select and back without a pick must leave the language untouched
        // for the confirm that follows.
        Go(Go(Go(game, "AppSettingsState"), "LanguageSelectState"), "AppSettingsState");  // from the settings and back, no pick
        Go(game, "MainPageState");
        Go(game, "LanguageSelectState");

        // Confirming with the language's own command sets the language, saves it and reloads the
        // strings table at once.
        game.Run("tap LanguageSelectController.BTN_SelectLanguage LanguageIT", "tap MessageWindow.BTN_Command BTN_SET_LANG_IT", "frames 40");
        Assert.Equal("IT", MyDataManager.playerData.appLanguage);
        Assert.Equal("Conferma", MyLocalizedStrings.current.GetLocalizedString("labelConferma"));
        At(s.mainPageState);    // not a first run: the main page

        // The restarted app reads the saved code back and loads its strings before any menu is
        // shown.
        using var again = game.Restart().Run("frames 150");
        Assert.Equal("IT", MyLocalizedStrings.current.selectedLanguage);
        Assert.Equal("Negozio", MyLocalizedStrings.current.GetLocalizedString("menuShop"));
    }

    [Fact]
    public void Job3_Language_APickOnTheFirstRunGoesToTheTutorial()
    {
        using var game = new Game().Run("frames 150");
        // On a first run, a confirmed pick goes on to the tutorial instead of the main page.
        Go(game, "LanguageSelectState").Run("tap LanguageSelectController.BTN_SelectLanguage LanguageDE", "tap MessageWindow.BTN_Command 1", "frames 40");
        Assert.Equal("DE", MyDataManager.playerData.appLanguage);
        At(States.tutorialSceneState);
        Assert.Equal("TutorialScene", Scene);
    }

    [Fact]
    public void Job4_GeneralMenu_PanelsBackShareRateLinksLeaderboardsAndMeow()
    {
        using var game = new Game().Run("frames 150");
        var menu = GeneralMenuManager.current;
        // Back is tapped with the credits panel open, so it must close only the panel and leave
        // the menu open.
        game.Run("tap m_AppController.BTN_OpenGeneralMenu", "tap GeneralMenuManager.BTN_Credits", "tap AppStatesManager.GoToBackState");
        Assert.True(menu.isOpen);                          // back closed the credits panel first
        game.Run("tap AppStatesManager.GoToBackState");
        Assert.False(menu.isOpen);

        // The share sheet reports CLOSED synchronously from ShowView, so three frames suffice for
        // the finish message and for the menu to reopen.
        game.Run("frames 20", "tap m_AppController.BTN_OpenGeneralMenu", "tap GeneralMenuManager.BTN_Share", "frames 3");
        Assert.Contains("SHARING FINISHED", game.Log);
        Assert.True(menu.isOpen);                          // reopened after the share sheet
        // Rate, the privacy link and leaderboards each run in a single call; the leaderboard
        // button also closes the menu.
        game.Run("tap GeneralMenuManager.BTN_Rate", "tap GeneralMenuManager.OpenLink_BTN privacy", "tap GeneralMenuManager.BTN_Leaderboards");
        Assert.Contains("RateMyApp", game.Log);
        // Links go out through Application.OpenURL, which the host writes to the log with the
        // address.
        Assert.Contains("Application.OpenURL: http://www.studio.example/legal/privacypolicy.php", game.Log);
        Assert.Contains("GameServices: leaderboard view", game.Log);
        Assert.False(menu.isOpen);

        game.Run("frames 20", "tap m_AppController.BTN_OpenGeneralMenu", "tap GeneralMenuManager.BTN_Meow");
        // The meow button counts one meow, and the unlocked first meow achievement is reported at
        // 100 percent.
        Assert.Contains("achievement\tMeow1\t100", GameServicesFile(game));
        // The unlock queues new content, and the app moves to the new-content screen once the
        // frames pass.
        game.Run("frames 150");                            // the achievement waits on the new-content screen
        Assert.False(menu.isOpen);
        At(States.newContentAvailableState);
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void Job4_GeneralMenu_SettingsShopAchievementsAndTutorialRoutes()
    {
        using var game = new Game().Run("frames 150");
        var s = States;
        foreach (var (button, state) in new (string, IAppStates)[] { ("BTN_Settings", s.appSettingsState), ("BTN_Shop", s.shopPageState),
            ("BTN_Achievements", s.achievementsPageState), ("BTN_Tutorial", s.tutorialSceneState) })
        {
            // The 20 frames let the menu finish opening before the button is tapped, and the 40
            // after let the loader finish.
            game.Run("tap m_AppController.BTN_OpenGeneralMenu", "frames 20", "tap GeneralMenuManager." + button, "frames 40");
            Assert.False(GeneralMenuManager.current.isOpen);
            At(state);
            Assert.Equal(state.SceneToLoadName, Scene);
        }
    }

    [Fact]
    public void Job5_Settings_OrientationHapticsAndQualityAreKeptAndReadBackAtTheNextStart()
    {
        // Haptics are on by default, so this tap produces a vibration line in the log.
        var game = new Game().Run("frames 150", "tap GameReadyCanvasManager.RateMyAppBTN");
        Assert.Contains("[NiceVibrations]", game.Log);
        // Orientation, quality and haptics are set together on the settings page, all in one call.
        Go(game, "AppSettingsState").Run("tap AppSettingsGeneralManager.SetDeviceOrientation LandscapeLeft true",
            "tap AppSettingsGeneralManager.SetQualitySetUp BatterySaveQuality true", "tap AppSettingsGeneralManager.SetHapticFeedback false true");
        // Only log lines after this mark count, so the earlier vibration line does not fail the
        // check.
        int off = game.Log.Length;
        // 120 frames let the game page come up before the same button is tapped with haptics now
        // off.
        Go(game, "GamePageState").Run("frames 120", "tap GameReadyCanvasManager.RateMyAppBTN");   // applied at once
        Assert.DoesNotContain("[NiceVibrations]", game.Log.Substring(off));

        // The restart must load all three settings back from the saved data and apply the
        // orientation to Screen.
        using var again = game.Restart().Run("frames 150");
        var settings = AppSettingsGeneralManager.current;
        Assert.Equal("LandscapeLeft", settings.DeviceOrientation);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.False(settings.HapticFeedback);
        Assert.Equal(QualitySetUp.BatterySaveQuality, settings.currentQualitySetup);
        // Again only lines after the restart's start-up are checked for a vibration.
        int mark = again.Log.Length;
        again.Run("tap GameReadyCanvasManager.RateMyAppBTN");
        Assert.DoesNotContain("[NiceVibrations]", again.Log.Substring(mark));
    }

    [Fact]
    public void Job5_Settings_AnOrientationChangeInTheGameRemakesTheQualityTexturesAndTheOldOnesAreDestroyed()
    {
        using var game = new Game().Run("frames 150");
        var quality = DynamicQualitySystemManager.current;
        // Reads the three private render-texture fields of the quality manager by reflection, in
        // high, standard, low order.
        RenderTexture[] Textures() => new[] { "GameTextureHigh", "GameTextureStandard", "GameTextureLow" }
            .Select(n => (RenderTexture)typeof(DynamicQualitySystemManager).GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(quality)).ToArray();
        var old = Textures();
        // An orientation change with the game running; 400 frames give the quality system time to
        // rebuild its textures.
        game.Run("tap AppSettingsGeneralManager.SetDeviceOrientation LandscapeLeft false", "frames 400");
        // Each new texture must exist and be a different object from every old one.
        Assert.All(Textures(), t => Assert.True(t != null && !old.Contains(t)));
        // Unity's overloaded equality makes a destroyed object compare equal to null, so this
        // checks that the old textures were destroyed.
        Assert.All(old, t => Assert.True(t == null));
        old = Textures();
        // Leaving the game scene must destroy the textures made for it too.
        Go(game, "MainPageState");                                  // the game scene goes, its textures with it
        Assert.All(old, t => Assert.True(t == null));
    }

    /// <summary>
    /// The first live shop item whose item asset has the given string id, or null when none is
    /// listed.
    /// </summary>
    static ShopItemPrefabManager Item(string id) => Object.FindObjectsOfType<ShopItemPrefabManager>().FirstOrDefault(i => i.ItemSO.StringID == id);

    [Fact]
    public void Job20_Shop_ProductListAndAnUnpaidPurchaseGrantsNothing()
    {
        using var game = new Game().Run("frames 150");
        // Purchases go through the billing store rather than being granted directly.
        Assert.True(m_AppController.current.MakeRealShopTransactions);
        Assert.Equal(0, MyDataManager.playerResources.gems);     // no start grants a product
        Assert.False(MyDataManager.playerData.isProVersion);
        Go(game, "ShopPageState").Run("frames 150");
        // Three items are listed once the page has had 150 frames to build its list.
        Assert.Equal(3, Object.FindObjectsOfType<ShopItemPrefabManager>().Length);
        Assert.Equal("$0.99", Item("shopItem_GemsSmall").Price);
        Assert.Single(Object.FindObjectsOfType<RestorePurchasesPrefabManager>());
        // Private, so the host's tap cannot call it and logs a MissingMethodException instead of
        // granting the product.
        game.Run("tap ShopPageController.GiveProductToPlayer 01_GemsSmall false");      // private: no button reaches it
        Assert.Contains("MissingMethodException: ShopPageController.GiveProductToPlayer", game.Log);

        // Neither product has been marked as paid, so both purchases and the restore fail.
        Item("shopItem_GemsSmall").BuyProduct_BTN();
        Item("shopItem_NoAds").BuyProduct_BTN();
        game.Run("tap RestorePurchasesPrefabManager.Restore_BTN", "frames 40");
        Assert.Contains("purchase of com.game.gems_small ended FAILED", game.Log);
        Assert.Equal(0, MyDataManager.playerResources.gems);
        Assert.False(MyDataManager.playerData.isProVersion);
        // A message window stays open to report the failure.
        Assert.True(MessageOpen);
    }

    [Fact]
    public void Job20_Shop_ATestMarkedPurchaseGrantsItsOwnProductAndIsKept()
    {
        var game = new Game().Run("frames 150");
        // Only these two product ids will be reported as paid; any other purchase still fails.
        Billing.MarkProductPaidForTest("com.game.gems_small");
        Billing.MarkProductPaidForTest("com.game.nosads");
        Go(game, "ShopPageState").Run("frames 80");
        Item("shopItem_RevivePack").BuyProduct_BTN();               // not marked: nothing
        Assert.Equal(0, MyDataManager.playerResources.Revive);
        // Closes the failure message left by the unmarked purchase before the next buy.
        game.Run("tap MessageWindow.BTN_Command BTN_OK");
        Item("shopItem_GemsSmall").BuyProduct_BTN();
        Assert.Equal(100, MyDataManager.playerResources.gems);
        // After a purchase the shop page reloads its list, which needs these frames.
        game.Run("frames 120");                                      // the page reloads
        Item("shopItem_NoAds").BuyProduct_BTN();
        Assert.True(MyDataManager.playerData.isProVersion);
        game.Run("frames 120");
        // Once owned, the non-consumable is no longer offered, while the consumable gems item
        // stays.
        Assert.Null(Item("shopItem_NoAds"));                         // a bought non-consumable leaves the list
        Assert.NotNull(Item("shopItem_GemsSmall"));

        // The restart reads the granted gems and the pro flag back from saved data.
        using var again = game.Restart().Run("frames 150");
        Assert.Equal(100, MyDataManager.playerResources.gems);
        Assert.True(MyDataManager.playerData.isProVersion);
    }

    [Fact]
    public void Job20_Shop_TheInGameOverlayBuysAndRestoresThroughTheStore()
    {
        using var game = new Game().Run("frames 150");
        // The in-game overlay uses the same store: unpaid, it grants nothing.
        game.Run("tap HyperShopManager.BuyRequestBTN 02_RevivePack");
        Assert.Equal(0, MyDataManager.playerResources.Revive);
        Billing.MarkProductPaidForTest("com.game.revive_pack");
        game.Run("tap HyperShopManager.BuyRequestBTN 02_RevivePack");
        // Once marked paid, the pack adds 3 revives.
        Assert.Equal(3, MyDataManager.playerResources.Revive);

        // Nothing non-consumable has been paid yet, so the restore grants nothing.
        game.Run("tap GameReadyCanvasManager.RestorePurchases_BTN");  // nothing paid to restore
        Assert.False(MyDataManager.playerData.isProVersion);
        Billing.MarkProductPaidForTest("com.game.nosads");
        game.Run("tap GameReadyCanvasManager.RestorePurchases_BTN");
        Assert.True(MyDataManager.playerData.isProVersion);
        // Restore grants only non-consumables; the revive count is unchanged at 3.
        Assert.Equal(3, MyDataManager.playerResources.Revive);         // a consumable is not restored
        At(States.gamePageState);
    }

    [Fact]
    public void Job21_Leaderboards_ACompletedLevelsScoreIsReportedAndShown()
    {
        // Starts a level with a touch, drag and release, then puts the avatar into the start
        // collider.
        using var game = new Game().Run("frames 150", "touch 500 500", "drag 50 0", "frames 30", "release", "frames 30", "hit StartPrefabColliderManager");
        // Reads the private tips canvas by reflection so the loop can tell when a tip blocks play.
        var tipCanvas = (Canvas)typeof(InGameTipsSystemManager).GetField("TipsCanvas", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Object.FindObjectsOfType<InGameTipsSystemManager>()[0]);
        // Up to 600 rounds: a shown tip is closed, otherwise six frames pass; each round also
        // enters a flag collider, until the end collider appears.
        for (int i = 0; i < 600 && Object.FindObjectsOfType<EndPrefabColliderManager>().Length == 0; i++)
            game.Run(tipCanvas.gameObject.activeSelf ? "tap InGameTipsSystemManager.CloseTip" : "frames 6", "hit FlagOKColliderManager");
        // Entering the end collider finishes the level; 500 frames let the score be saved and
        // reported.
        game.Run("hit EndPrefabColliderManager", "frames 500");
        // The total score is stored in ObscuredPrefs under this key and read back with 0 as
        // default.
        int total = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("_HyperScoreManager_TotalScore", 0);
        Assert.True(total > 0);
        // The score line in the file must carry exactly the saved total.
        Assert.Contains("score\tGeometrySlalomGlobalLead\t" + total, GameServicesFile(game));
        game.Run("tap GameReadyCanvasManager.ShowLeaderboards_BTN");
        Assert.Contains("leaderboard view (ALL_TIME) | GeometrySlalomGlobalLead: " + total, game.Log);
    }

    [Fact]
    public void Job21_Achievements_ProgressReachesGameServicesIsShownAndIsSyncedAtSignIn()
    {
        var game = new Game().Run("frames 150");
        // Ten single meows unlock the ten-meow achievement.
        for (int i = 0; i < 10; i++) game.Run("tap AchievementsManager.UpdateParam Achievement_TotalMeows 1");
        Assert.True(AchievementsManager.current.IsAchievementUnlocked("Meow10"));
        Assert.Contains("achievement\tMeow10\t100", GameServicesFile(game));
        // Meow100 is still locked at 10 meows, so its progress is not written until a sync.
        Assert.DoesNotContain("Meow100", GameServicesFile(game));   // progress of a locked one waits for the sync

        // Deleting the file leaves only the sign-in sync to write the lines again.
        File.Delete(Path.Combine(game.Dir, "GameServices.txt"));    // lost: the sync at sign-in sends it again
        using var again = game.Restart().Run("frames 150", "tap CrossPlatformNativesManager.ShowAchievementsUI");
        // 10 of 100 meows gives 10 percent for Meow100, sent by the sync along with the unlocked
        // ones.
        Assert.Contains("achievement\tMeow100\t10", GameServicesFile(again));
        Assert.Contains("achievement\tMeow1\t100", GameServicesFile(again));
        Assert.Contains("achievements view | Meow1: 100% | Meow10: 100% | Meow100: 10%", again.Log);
    }
}
