/*
 * Checks the services side of the app: gifts, gem unlocks, local notifications, remote settings,
 * ads, analytics and saved files. Each test boots a Game, sets PlayerPrefs or fields, then reads
 * singletons, the captured log text, or the files in the data folder. Several tests depend on
 * Game.Restart booting on the same folder, so prefs and .dat files carry over into the next start.
 * Field and SetField look only at fields visible on the runtime type, while LastDailyGift, Crash,
 * WithPrefs and QueueAvatarOffer set up the state that the tests share.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>The app's services (shared/JOBS.md 22-27): gifts and unlock with gems, local notifications, remote settings, ads, analytics, saved data.</summary>
public class ServicesTests
{
    /// <summary>
    /// Home taps the main menu button with MainPageState as its argument; Start calls
    /// SlideToStartActions directly, so no drag is needed.
    /// </summary>
    const string Home = "tap m_AppController.BTN_MainMenu MainPageState";
    const string Start = "tap GameSceneController.SlideToStartActions";
    /// <summary>
    /// This pref holds a UTC tick count stored as a string; LastDailyGift writes it and Job22
    /// parses it back.
    /// </summary>
    const string GiftTicks = "GiftsManager_LastDailyCollectTicks";

    static int Gems => MyDataManager.playerResources.gems;
    /// <summary>
    /// Queue is the game's live list, so clearing it in a test empties the game's own pending
    /// offers.
    /// </summary>
    static System.Collections.Generic.List<ContentAvailableItem> Queue => MyDataManager.newContentsAvailableList.contentList;

    /// <summary>
    /// Without DeclaredOnly or a walk up the base types, private fields declared on a base class
    /// are not found, and GetField then returns null, which throws on GetValue or SetValue.
    /// </summary>
    static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
    static void SetField(object o, string name, object v) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, v);

    /// <summary>The last daily gift was collected this many hours ago (the stored time GiftsManager reads).</summary>
    static void LastDailyGift(double hoursAgo) => PlayerPrefs.SetString(GiftTicks, DateTime.UtcNow.AddHours(-hoursAgo).Ticks.ToString());

    /// <summary>A run of the normal mode that crashes into a wall after 4 s: too early for a revive, the run is over.</summary>
    static Game Crash(Game game) => game.Run(Start, "frames 240", "tap GameSceneController.HitObstacle", "frames 150");

    /// <summary>A first start on a data folder that already holds these prefs.</summary>
    static Game WithPrefs(Action seed)
    {
        // The prefs are seeded after the folder exists and before the Game boots, so the first
        // start already sees them.
        Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "slalom-test-" + Guid.NewGuid().ToString("N"));
        System.IO.Directory.CreateDirectory(Application.persistentDataPath);
        seed();
        return new Game(Application.persistentDataPath);
    }

    /// <summary>
    /// Queues an offer of the given avatar index through the manager, as if the game had found new
    /// content.
    /// </summary>
    static void QueueAvatarOffer(int avatar) => NewContentsAvailableGeneralManager.current.AddContentAvailable(new ContentAvailableItem
    { type = ContentAvailableType.Avatar, IDArray = new[] { avatar }, Reason = ContentAvailabilityReason.GenericNotifyUser });

    // ---------------------------------------------------------------- 22 gifts and unlock with gems

    [Fact]
    public void Job22_GiftsAndUnlockWithGems_TheDailyGiftIsCollectedAndItsGemsUnlockAnAvatar()
    {
        using var game = new Game();
        // 11 hours is 660 minutes, which passes the 600-minute interval, so a daily gift is queued
        // during the 150 frames.
        LastDailyGift(11);                                          // the 600-minute interval is over
        game.Run("frames 150");
        var gift = Queue.Single(i => i.type == ContentAvailableType.GemGiftBox);
        Assert.Equal(new[] { 0, 45, 1 }, gift.IDArray);             // daily, 45 gems, x1

        // Collecting pays the 45 gems, empties the queue, and stores the time of collection, which
        // is checked to be within one minute of now.
        game.Run(Home, "frames 60", "tap NewContentAvailableSceneController.CollectWithPrize_BTN", "frames 150");
        Assert.Equal(45, Gems);
        Assert.Empty(Queue);
        Assert.True(DateTime.UtcNow.Ticks - long.Parse(PlayerPrefs.GetString(GiftTicks)) < TimeSpan.TicksPerMinute);

        QueueAvatarOffer(1);                                        // an offer to unlock the second avatar for gems
        game.Run(Home, "frames 60", "tap NewContentAvailableSceneController.UseNowButton_BTN");
        // The unlock fails while the 45 gems cannot cover the 100 price, and nothing is spent.
        Assert.False(UnlockWithGemsManager.current.LastUnlockSucceeded);   // 45 gems, the price is 100
        Assert.Equal(45, Gems);

        // 45 + 100 = 145 gems; the unlock at price 100 leaves 45, and an analytics line records
        // the avatar ID.
        MyDataManager.playerResources.gems += 100;
        game.Run("tap NewContentAvailableSceneController.UseNowButton_BTN");
        Assert.True(UnlockWithGemsManager.current.LastUnlockSucceeded);
        Assert.Equal(45, Gems);
        Assert.True(ArcadeLockedContentsManager.current.IsHyperContentUnlocked("Avatar_Comet", ContentAvailableType.Avatar));
        Assert.Contains("[Analytics] CustomEvent UnlockAvatarWithGems {avatarID=1}", game.Log);
    }

    [Fact]
    public void Job22_GiftsAndUnlockWithGems_TheStreakGrowsWithinTheExpiryAndPricesGrowWithEachUnlock()
    {
        using var game = new Game().Run("frames 150");
        var gifts = GiftsManager.current;
        // Clears the queue, sets the last-collect time and the streak pref, then calls the private
        // CheckDailyGift by reflection. It returns the IDArray of the single queued item, or null
        // when nothing was queued; SingleOrDefault throws if two items are queued.
        int[] Daily(double hoursAgo, int streak)
        {
            Queue.Clear();
            LastDailyGift(hoursAgo);
            PlayerPrefs.SetInt("GiftsManager_DailyMultiplier", streak);
            typeof(GiftsManager).GetMethod("CheckDailyGift", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gifts, null);
            return Queue.SingleOrDefault()?.IDArray;
        }
        // Worked values with a 45-gem step: 9 hours (540 minutes) is not due; 11 hours with streak
        // 2 gives x3 = 135; 21 hours (1260 minutes) passes the 1200-minute expiry and resets to x1
        // = 45; streak 7 stays x7 = 315.
        Assert.Null(Daily(9, 0));                                   // not yet due
        Assert.Equal(new[] { 0, 135, 3 }, Daily(11, 2));            // claimed within 1200 minutes: the streak goes on
        Assert.Equal(new[] { 0, 45, 1 }, Daily(21, 5));             // too late: the streak starts again
        Assert.Equal(new[] { 0, 315, 7 }, Daily(11, 7));            // at most x7

        var unlock = UnlockWithGemsManager.current;
        // Each price is three times the one before, from 100 to 24300, then holds at 25600 from
        // index 6.
        Assert.Equal(new[] { 100, 300, 900, 2700, 8100, 24300, 25600, 25600 }, Enumerable.Range(0, 8).Select(unlock.GetPrice));
        // 399 gems: the first unlock leaves 299, a repeat of index 0 spends nothing, and index 2
        // fails at the second unlock's 300.
        MyDataManager.playerResources.gems = 399;
        unlock.OpenUnlockWindow(-1, -1, UnlockWithGemsContext.UnlockRingFromNewContentsAvailable, 0);
        Assert.Equal(299, Gems);                                    // the first unlock costs 100
        unlock.OpenUnlockWindow(-1, -1, UnlockWithGemsContext.UnlockRingFromNewContentsAvailable, 0);
        Assert.Equal(299, Gems);                                    // already unlocked: nothing spent
        unlock.OpenUnlockWindow(-1, -1, UnlockWithGemsContext.UnlockRingFromNewContentsAvailable, 2);
        Assert.False(unlock.LastUnlockSucceeded);                   // the second costs 300
        Assert.Equal(299, Gems);
    }

    // ---------------------------------------------------------------- 23 local notifications

    [Fact]
    public void Job23_LocalNotifications_ScheduledFromTheFourthLaunchAndRotatedByLaunch()
    {
        // Not a using declaration because the variable is reassigned by each Restart; only the
        // third Game is disposed by using.
        var game = new Game().Run("frames 100");
        Assert.Empty(NotificationService.ScheduledNotifications);   // first launch: only counted
        Assert.Equal(1, PlayerPrefs.GetInt("LocalNot_AppLaunches"));
        // Setting the count to 3 makes the next start the fourth launch, the first one to schedule
        // notifications.
        PlayerPrefs.SetInt("LocalNot_AppLaunches", 3);              // as after three launches

        game = game.Restart().Run("frames 100");
        // Five bodies: the third and fourth come from one message split at "@" and fire 7 seconds
        // apart, and the first fires about 24 hours from now.
        var first = NotificationService.ScheduledNotifications.Select(n => n.AlertBody).ToArray();
        Assert.Equal(new[] { "The gates are waiting! Come back and play.", "Your daily reward is ready.", "New challenge available!",
            "Can you complete it?", "Beat your record today!" }, first);   // a message with "@" goes as two, 7 s apart
        var dates = NotificationService.ScheduledNotifications.Select(n => n.FireDate).ToArray();
        Assert.InRange((dates[0] - DateTime.Now).TotalHours, 23.9, 24.1);
        Assert.Equal(7, (dates[3] - dates[2]).TotalSeconds, 0);
        Assert.True(dates[1] > dates[0] && dates[2] > dates[1] && dates[4] > dates[3]);

        // On the next launch the order rotates by one, so the first message moves to the end.
        using var third = game.Restart().Run("frames 100");
        Assert.Equal(5, NotificationService.ScheduledNotifications.Count);
        Assert.Equal("Your daily reward is ready.", NotificationService.ScheduledNotifications[0].AlertBody);
        Assert.Equal("The gates are waiting! Come back and play.", NotificationService.ScheduledNotifications[4].AlertBody);
    }

    [Fact]
    public void Job23_LocalNotifications_TheUnpauseEachObjectGetsAtStartupIsNoLaunch_AResumeIs()
    {
        using var game = new Game();
        var root = LocalNotificationsManager.current.gameObject;
        // The startup call with false must not count as a launch; only a true then false pair
        // counts one.
        root.SendMessage("OnApplicationPause", false);             // as the engine does at startup
        game.Run("frames 100");
        Assert.Equal(1, PlayerPrefs.GetInt("LocalNot_AppLaunches"));
        root.SendMessage("OnApplicationPause", true);
        root.SendMessage("OnApplicationPause", false);             // back from the background
        Assert.Equal(2, PlayerPrefs.GetInt("LocalNot_AppLaunches"));
    }

    // ---------------------------------------------------------------- 24 remote settings

    [Fact]
    public void Job24_RemoteSettings_TheValuesReachAdsGiftsAndUnlockPricesAndTheLastOnesAreKept()
    {
        var game = new Game().Run("frames 150");
        var remote = RemoteCommunicationsManager.current;
        var ads = AdvertisingManager.current;
        // Defaults before any remote update: gift step 45, second unlock price 300, banner
        // frequency 2.
        Assert.Equal(45, GiftsManager.current.DailyGiftGemsStep);
        Assert.Equal(300, UnlockWithGemsManager.current.GetPrice(1));
        Assert.Equal(2f, Field<float>(ads, "BannerFrequency"));

        // The values the settings fall back to with no server: an in-game video every 4 s, no banner.
        SetField(remote, "VideoAdsInterval", 4);
        SetField(remote, "ADSManagerFrequency", 3f);
        remote.ShowBottomBanner = false;
        GiftsManager.current.DailyGiftGemsStep = 1;
        RemoteSettings.ForceUpdate();
        Assert.Equal(4, Field<int>(ads, "VideoAdsInterval"));
        Assert.Equal(3f, Field<float>(ads, "BannerFrequency"));
        Assert.Equal(45, GiftsManager.current.DailyGiftGemsStep);

        // The crash shows the in-game video, and with the banner turned off no banner is shown.
        Crash(game);
        Assert.Contains("AdvertisingManager: in-game video shown", game.Log);
        Assert.DoesNotContain("AdvertisingManager: banner shown", game.Log);

        // After a new boot with no server, the stored banner setting is still false, and no banner
        // creation line appears in the new log.
        using var again = game.Restart().Run("frames 150", Start, "frames 240");
        Assert.False(RemoteCommunicationsManager.current.ShowBottomBanner);   // the last value, kept offline
        Assert.DoesNotContain("[MoPub] CreateBanner", again.Log);
    }

    [Fact]
    public void Job24_RemoteSettings_ANewerVersionQueuesTheUpdateNoticeAndTheAdFrequencyOverrideAppliesAtOnce()
    {
        using var game = new Game().Run("frames 150");
        // A release number of 2 queues a new-version item with ID 1, and the ad frequency of 7
        // reaches the ads manager in the same update.
        RemoteSettings.SetValueForTest("LatestAppReleaseNumber_Android", 2f);
        RemoteSettings.SetValueForTest("Adv_ADFrequency", 7);
        RemoteSettings.ForceUpdate();
        Assert.Equal(7, Field<int>(AdvertisingManager.current, "VideoAdsInterval"));
        Assert.Contains(Queue, i => i.type == ContentAvailableType.newAppVersion && i.IDArray[0] == 1);

        // Going home with that item queued switches to the new-content state and loads its scene.
        game.Run(Home, "frames 120");
        Assert.Same(m_AppController.current.GetComponent<AppStatesManager>().newContentAvailableState,
            m_AppController.current.GetComponent<AppStatesManager>().currentState);
        Assert.Equal("NewContentAvailableScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    // ---------------------------------------------------------------- 25 ads

    [Fact]
    public void Job25_Ads_ABannerEachRunAndAnInterstitialEveryThirdRequest()
    {
        // The banner is shown during the run; after the crash, the last ShowBanner log line ends
        // in "False".
        using var game = new Game().Run("frames 150", Start, "frames 240");
        Assert.Contains("AdvertisingManager: banner shown", game.Log);
        game.Run("tap GameSceneController.HitObstacle", "frames 150");
        Assert.EndsWith("ShowBanner YOUR_BANNER_AD_UNIT_ID_0 False", game.Log.Split('\n').Last(l => l.Contains("ShowBanner")).Trim());

        // Three game-over taps are three interstitial requests: none is shown after two, and
        // exactly one after the third.
        game.Run("tap EndlessGameOverCanvasManager.TapToAction_BTN", "frames 100");
        Crash(game).Run("tap EndlessGameOverCanvasManager.TapToAction_BTN", "frames 100");
        Assert.DoesNotContain("AdvertisingManager: interstitial shown", game.Log);   // two requests
        Crash(game).Run("tap EndlessGameOverCanvasManager.TapToAction_BTN", "frames 100");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(game.Log, "AdvertisingManager: interstitial shown"));
    }

    [Fact]
    public void Job25_Ads_ARewardedVideoPaysOnceWhenConsentWasGivenAtAnEarlierLaunch()
    {
        // The consent answer is stored before the first boot, and the rewarded video is played at
        // the second start.
        var game = WithPrefs(() => PlayerPrefs.SetInt("AppStart_GDPRConsentResponse", 1)).Run("frames 150");   // the player's answer to the consent dialog
        using var again = game.Restart().Run("frames 150", Home, "frames 60");
        int paid = 0;
        // Counts only finishes that report the reward can be given; exactly one is expected, and
        // the payout is queued as a single gem box with ID 1.
        AdvertisingManager.NotifyRewardedVideoFinish += canGive => { if (canGive) paid++; };
        again.Run("tap RewardedChestButton.RewardedAdsChest_BTN", "tap MessageWindow.BTN_Command RewardedChest_ShowADS", "frames 120");
        Assert.Contains("AdvertisingManager: rewarded video (MoPub) playing", again.Log);
        Assert.Equal(1, paid);
        Assert.Single(Queue, i => i.type == ContentAvailableType.GemGiftBox && i.IDArray[0] == 1);
    }

    // ---------------------------------------------------------------- 26 analytics

    [Fact]
    public void Job26_Analytics_TheGameEventsReachEveryAnalyticsStandIn()
    {
        using var game = new Game().Run("frames 150", Start, "frames 30", "tap m_AppController.BTN_OpenGeneralMenu", "frames 20", "tap GeneralMenuManager.BTN_Meow", "frames 20");
        // Each line is checked as a substring of the log, so the loading time line is matched only
        // up to its value.
        foreach (var line in new[] { "[AppsFlyer] af_first_game", "[FirebaseAnalytics] Game_Start", "[FirebaseAnalytics] Loading_Time {Time_In_Seconds=",
            "[GameAnalytics] Progression Start NORMAL:1", "[FirebaseAnalytics] Level_Start {Level_ID=1, GameMode_Name=NORMAL}",
            "[Analytics] CustomEvent MeowBtnPressed {value=0}", "[FirebaseAnalytics] MeowBtnPressed {item_id=0}",
            "[GameAnalytics] Design Interstitial_Asked", "[GameAnalytics] Design Rewarded_Asked:Revive" })
            Assert.Contains(line, game.Log);
    }

    [Fact]
    public void Job26_Analytics_TheFirstPlayIsSentOncePerInstallAndTheLoadingTimeOncePerLaunch()
    {
        // The Firebase flag is turned off before each run of frames, so only the first-install
        // event is checked; it must appear on the first start and not on the second.
        var game = new Game();
        InternalAnalyticsManager.current.EnableFirebaseAnalytics = false;
        game.Run("frames 150");
        Assert.Contains("[AppsFlyer] af_first_game", game.Log);
        game = game.Restart();
        InternalAnalyticsManager.current.EnableFirebaseAnalytics = false;
        game.Run("frames 150");
        Assert.DoesNotContain("[AppsFlyer] af_first_game", game.Log);

        // The third start goes home and back to the game page, yet the loading time is logged
        // once.
        using var third = game.Restart().Run("frames 150", Home, "frames 60", "tap m_AppController.BTN_MainMenu GamePageState", "frames 150");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(third.Log, "Loading_Time"));
    }

    // ---------------------------------------------------------------- 27 saved data

    [Fact]
    public void Job27_SavedData_EveryFileAndPrefAJobWroteIsReadBackByTheNextStart()
    {
        var game = new Game();
        LastDailyGift(11);
        // The gift pays 45 gems and the crash stores a score. With 145 gems, the unlock at index 2
        // costs 100 and leaves 45, which is checked after the new boot.
        game.Run("frames 150", Home, "frames 60", "tap NewContentAvailableSceneController.CollectWithPrize_BTN", "frames 150");
        game.Run("tap m_AppController.BTN_MainMenu GamePageState", "frames 100");
        Crash(game);
        MyDataManager.playerResources.gems += 100;
        UnlockWithGemsManager.current.OpenUnlockWindow(-1, -1, UnlockWithGemsContext.UnlockRingFromNewContentsAvailable, 2);
        GiftsManager.current.GiveStaticGift(30, string.Empty);

        // The six files are read before Restart, so the bytes are exactly what the quit saved.
        var saved = new[] { "PlayerData", "PlayerResourcesData", "HighScoreData", "UnlockedContentListFile", "NewAvailableContentsData", "HyperChallengeTrackedParamsListData" }
            .ToDictionary(f => f, f => System.IO.File.ReadAllBytes(System.IO.Path.Combine(game.Dir, f + ".dat")));
        using var again = game.Restart();                           // the start has loaded the files (MyDataManager.InitMe)
        object[] loaded = { MyDataManager.playerData, MyDataManager.playerResources, MyDataManager.highScore, MyDataManager.unlockedContentList,
            MyDataManager.newContentsAvailableList, MyDataManager.hyperChallengeTrackedParamsList };
        // Each loaded object is serialized again with BinaryFormatter, and its bytes must equal
        // the file's bytes, so the check holds only when each file contains exactly that
        // serialization of its object.
        foreach (var (file, data) in saved.Keys.Zip(loaded))
        {
            using var stream = new System.IO.MemoryStream();
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, data);
            Assert.True(saved[file].SequenceEqual(stream.ToArray()), file + " was not read back as saved");
        }
        Assert.Equal(45, Gems);
        Assert.NotEmpty(MyDataManager.highScore.HighScoreList);

        // After 150 frames no new daily gift is queued, and with 299 gems the next unlock, at 300,
        // fails.
        again.Run("frames 150");                                    // the prefs: no new daily gift, the next unlock costs 300
        Assert.DoesNotContain(Queue, i => i.type == ContentAvailableType.GemGiftBox && i.IDArray[0] == 0);
        MyDataManager.playerResources.gems = 299;
        UnlockWithGemsManager.current.OpenUnlockWindow(-1, -1, UnlockWithGemsContext.UnlockRingFromNewContentsAvailable, 1);
        Assert.False(UnlockWithGemsManager.current.LastUnlockSucceeded);
    }

    [Fact]
    public void Job27_SavedData_APlanetStatIsUpdatedInPlaceAndReadBackByTheNextStart()
    {
        var game = new Game();
        // Two updates for the same planet and level leave a single entry with the later death
        // count, 3, after a new boot.
        MyDataManager.current.UpdatePlanetStat(new PlanetStatItem { PlanetName = "Planet_0", LevelNumber = 2, NumberOfDeaths = 1 });
        MyDataManager.current.UpdatePlanetStat(new PlanetStatItem { PlanetName = "Planet_0", LevelNumber = 2, NumberOfDeaths = 3 });
        using var again = game.Restart();
        Assert.Equal(3, Assert.Single(MyDataManager.planetsStatsList.StatsList).NumberOfDeaths);
    }
}
