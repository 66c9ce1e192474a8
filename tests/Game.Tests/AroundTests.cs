/*
 * Plays the game through the host's commands and checks the jobs around it: the home page and
 * level progress, avatars, player rank, the new-content queue, missions, the prize wheel and
 * rewarded videos. The helpers read what the screen shows by finding the child object named after
 * an inspector field, so the asserts compare visible colours, labels and active flags rather than
 * internal fields. PlayUntil drives play by closing tips or entering a collider until a condition
 * holds, and NoVideo removes both ad adapters until its returned action puts them back. Several
 * tests end with a Restart to show that a result was saved.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs around the game (shared/JOBS.md 13-19).</summary>
public class AroundTests
{
    /// <summary>
    /// Navigates to the main page state from anywhere through the main-menu button.
    /// </summary>
    const string Home = "tap m_AppController.BTN_MainMenu MainPageState";
    /// <summary>
    /// 150 frames of start-up, a touch dragged 50 pixels and released, then the avatar enters the
    /// start collider, which starts play.
    /// </summary>
    static readonly string[] Start = { "frames 150", "touch 500 500", "drag 50 0", "frames 30", "release", "frames 30", "hit StartPrefabColliderManager" };
    static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    static GamePageState Page => m_AppController.current.GetComponent<AppStatesManager>().gamePageState;
    static int Gems => MyDataManager.playerResources.gems;
    static int Bolts => MyDataManager.playerResources.GetResource_0();
    static string Avatar => HyperAvatarManager.current.GetSelectedAvatarStringID();
    /// <summary>
    /// The first live object of the type, or null when none is loaded.
    /// </summary>
    static T Live<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    /// <summary>The object behind an inspector field (the host names it after the field).</summary>
    static T Part<T>(Component owner, string field) where T : Component => owner.transform.Find(field).GetComponent<T>();

    /// <summary>Plays on (the avatar enters the nearest such collider, tips are closed) until done.</summary>
    static void PlayUntil(Game game, Func<bool> done, string hit = "hit FlagOKColliderManager")
    {
        // The tips canvas is read once; its active flag is checked in each round.
        var tips = Part<Canvas>(Live<InGameTipsSystemManager>(), "TipsCanvas");
        // Each round either closes the shown tip or enters the given collider, then runs six
        // frames; 600 rounds is the cap.
        for (int i = 0; i < 600 && !done(); i++) game.Run(tips.gameObject.activeSelf ? "tap InGameTipsSystemManager.CloseTip" : hit, "frames 6");
        // Fails if the cap was reached before the condition held.
        Assert.True(done());
    }

    /// <summary>No ad network has a video to show (the ads manager finds no adapter) until the returned call.</summary>
    static Action NoVideo()
    {
        // The two private adapter fields of the advertising manager, found by reflection.
        var fields = new[] { "mMoPubAdapter", "mUnityVideoAdsProvider" }.Select(n => typeof(AdvertisingManager).GetField(n, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)).ToArray();
        // Keeps the current adapters so the returned action can put them back.
        var kept = fields.Select(f => f.GetValue(AdvertisingManager.current)).ToArray();
        foreach (var f in fields) f.SetValue(AdvertisingManager.current, null);
        // The caller must invoke this; until then no video can be shown for the rest of the game.
        return () => { for (int i = 0; i < fields.Length; i++) fields[i].SetValue(AdvertisingManager.current, kept[i]); };
    }

    /// <summary>Level-select tiles as shown: "C3" done with 3 stars, "N0" open, "L" locked.</summary>
    static string Tiles()
    {
        // Only the EASY container is read; its children are the level tiles in order.
        var easy = Part<Transform>(GameModeLevelSelectCanvasManager.current, "LevelsGroupContainer_EASY");
        return string.Join(" ", Enumerable.Range(0, easy.childCount).Select(i => easy.GetChild(i)).Select(t =>
        {
            // A visible lock icon wins over all else and gives "L".
            if (Part<Transform>(t, "LockerIcon").gameObject.activeSelf) return "L";
            var stars = Part<Image>(t, "StarsContainerImage");
            // A white button means open, any other colour done; the star sprite's name with its
            // first six characters dropped gives the digit, or "0" when the stars are hidden.
            return (Part<Image>(t, "ButtonImage").color == Color.white ? "N" : "C") + (stars.gameObject.activeSelf ? stars.sprite.name.Substring(6) : "0");
        }));
    }

    [Fact]
    public void Job13_Home_BigPlayTheModesListAndTheLevelSelectPageShowResultsAndStartTheirGames()
    {
        // The first level is played with every gate taken.
        using var game = new Game().Run(Start);  // the first level of LEVELS, every gate taken
        PlayUntil(game, () => UnityEngine.Object.FindObjectsOfType<EndPrefabColliderManager>().Any());
        // After the level ends, home, then Big Play, which must pick the next level.
        game.Run("hit EndPrefabColliderManager", "frames 400", "tap GameSceneController.GoHome_BTN", "frames 120", "tap HomePageController.BigPlay_BTN", "frames 120");
        // Level 1 in the normal mode, index 0, since level 0 is now done.
        Assert.Equal((Scenes.GameScene, GameMode.Normal, 0, 1), (Scene, Page.CurrentGameMode, Page.GameModeIndex, Page.ActualLevelNumber));

        // Opens the modes list and expands the first mode to read its panel.
        game.Run("tap GameSceneController.GoHome_BTN", "frames 120", "tap HomePageController.SelectGameMode_BTN", "tap GameModesListCanvasManager.SelectGameMode 0", "frames 30");
        var panel = Live<AccordionItemContentPrefabManager>();
        Assert.Equal(("LEVEL 2", "3 of 24"), (Part<TextMeshProUGUI>(panel, "NextLevelLabel_TMP").text, Part<TextMeshProUGUI>(panel, "SliderLabel_TMP").text));
        // From the mode's panel to its level-select page.
        game.Run("tap GameModesListCanvasManager.SelectLevelOfSelectedGameMode_BTN", "frames 90");
        // Level 0 done with 3 stars, level 1 open, level 2 locked.
        Assert.Equal(("GeometrySlalomGameModeHome", "C3 N0 L"), (Scene, Tiles()));
        // The level number from the last "LevelToPlay:" line in the log, which is the level the
        // game scene loaded.
        int Loaded() => int.Parse(Regex.Matches(game.Log, @"LevelToPlay:(\d+) ").Last().Groups[1].Value);
        // The first tile's button is called directly, choosing the already finished level 0.
        Part<Transform>(GameModeLevelSelectCanvasManager.current, "LevelsGroupContainer_EASY").GetChild(0).GetComponent<LevelItemPrefabManager>().HitLevel_BTN();
        game.Run("frames 120");   // the finished level, not the next one, is the one loaded
        Assert.Equal((Scenes.GameScene, GameMode.Normal, 0, 0), (Scene, Page.CurrentGameMode, Page.ActualLevelNumber, Loaded()));
        // Big Play again goes to the first unfinished level, 1, not to the level just replayed.
        game.Run("tap GameSceneController.GoHome_BTN", "frames 120", "tap HomePageController.BigPlay_BTN", "frames 120");
        Assert.Equal((1, 1), (Page.ActualLevelNumber, Loaded()));

        // The second mode is started through its arcade button instead of a level.
        game.Run("tap GameSceneController.GoHome_BTN", "frames 120", "tap HomePageController.SelectGameMode_BTN",
            "tap GameModesListCanvasManager.SelectGameMode 1", "tap GameModesListCanvasManager.PlayArcade_BTN", "frames 120");
        // That mode plays as Endless with mode index 1.
        Assert.Equal((Scenes.GameScene, GameMode.Endless, 1), (Scene, Page.CurrentGameMode, Page.GameModeIndex));
    }

    [Fact]
    public void Job13_Home_ALevelOpensWhenThePreviousIsDone_BigPlayPicksTheFirstUnfinished()
    {
        using var game = new Game().Run("frames 150");
        // Feeds a level result into the high-score check as if a normal-mode game had ended with
        // it.
        void Result(int level, float percent, int stars) => ArcadeScoreManager.current.IsHighScore(new ActualScore
            { ScoreGroupStringID = "NORMAL", gameMode = GameMode.Normal, LevelNumber = level, percentComplete = percent, levelStars = stars, score = 10 });
        // Opens the level-select page and reads its tiles after 60 frames.
        string Shown() { game.Run("tap m_AppController.BTN_MainMenu LevelSelectPageState", "frames 60"); return Tiles(); }
        // The first mode's next level, its percent, done/total levels and stars, in one string.
        string Next() { var m = GameModesDataListManager.current.GetGameModesItemsList()[0]; return $"{m.NextLevelToPlay} {m.NextLevelToPlayPrecentCompleted}% {m.GameModeCompletedLevels}/{m.GameModeTotalLevels} {m.GameModeStarsGained}"; }

        // A fresh player: only the first level is open.
        Assert.Equal("N0 L", Shown());
        Result(0, 100, 3);
        // A level under 100 percent counts as started, not done.
        Result(1, 70, 0);  // started, not finished: stays open
        // Next level 1 at 70 percent, 1 of 8 done, 3 stars in all.
        Assert.Equal(("C3 N0 L", "1 70% 1/8 3"), (Shown(), Next()));
        // 60 is below the kept 70, so the stored result stays.
        Result(1, 60, 0);  // a worse try does not replace it
        Result(1, 100, 2);
        // Two levels done, and 3 + 2 = 5 stars; level 2 is now next at 0 percent.
        Assert.Equal(("C3 C2 N0 L", "2 0% 2/8 5"), (Shown(), Next()));
        game.Run(Home, "frames 60", "tap HomePageController.BigPlay_BTN", "frames 90");
        // Big Play starts level 2, the first unfinished one.
        Assert.Equal((GameMode.Normal, 0, 2), (Page.CurrentGameMode, Page.GameModeIndex, Page.ActualLevelNumber));
    }

    [Fact]
    public void Job14_Avatars_ThePickerShowsTheirStates_ASelectionIsSavedAndUsedInTheNextRun()
    {
        // 600 points reach rank 1, which unlocks the second avatar, before the picker opens.
        using var game = new Game().Run("frames 150", Home, "frames 60", "tap ArcadeScoreManager.AddAchievementsScore 600", "tap HomePageController.SelectAvatar_BTN");
        var icons = Part<Transform>(AvatarSelectCanvasManager.current, "AvatarsContainerTransform");
        Color Shown(int i) => Part<Button>(icons.GetChild(i), "AvatarButton").image.color;
        // The selected avatar is tinted green, the one unlocked by rank 1 is white, and the locked
        // one is at half alpha.
        Assert.Equal((new Color(0.3f, 1f, 0.4f, 1f), Color.white, 0.5f), (Shown(0), Shown(1), Shown(2).a));  // selected, unlocked at rank 1, locked

        // A locked avatar ignores the click.
        icons.GetChild(2).GetComponent<AvatarIconPrefabManager>().ClickOnAvatar_BTN();  // locked: nothing
        Assert.Equal("Rocket", Avatar);
        icons.GetChild(1).GetComponent<AvatarIconPrefabManager>().ClickOnAvatar_BTN();
        // The clicked icon keeps the avatar's own tint and is not recoloured as selected.
        Assert.Equal(HyperAvatarManager.current.AvatarsList[1].AvatarTint_A, Part<Image>(icons.GetChild(1), "AvatarIcon").color);  // its own tint kept
        // 12 frames let the selection be saved and the picker close.
        game.Run("frames 12");
        Assert.Equal("Comet", Avatar);
        Assert.False(AvatarSelectCanvasManager.current.isOpen);

        // The rank-1 unlock and the rank-up are queued, so the next start shows the new-content
        // screen first; two collects clear it and play begins.
        using var next = game.Restart().Run("frames 150", "tap NewContentAvailableSceneController.Collect_BTN", "frames 60",
            "tap NewContentAvailableSceneController.Collect_BTN", "frames 120");  // the unlock and rank-up notices first
        Assert.Equal((Scenes.GameScene, "Comet"), (Scene, Avatar));
        // The trail in the game uses the chosen avatar's colour.
        Assert.Equal(HyperAvatarManager.current.AvatarsList[1].TrailMaterialColor, Live<ManualTrail>().GetComponent<Renderer>().material.GetColor("_TintColor"));
    }

    [Fact]
    public void Job15_PlayerRank_TheTotalScoreSetsTheRank_EachRankUpQueuesItsGemPrizeOnceAndUnlocksAvatars()
    {
        using var game = new Game().Run("frames 150");
        var rank = PlayerRankingSystemManager.current;
        // Counts queued rank-up notices, which is how often a rank was announced.
        int RankUps() => MyDataManager.newContentsAvailableList.contentList.Count(i => i.type == ContentAvailableType.newUserRank);
        // Whether the avatar at this list index is unlocked, by its absolute string id.
        bool Unlocked(int i) => ArcadeLockedContentsManager.current.IsHyperContentUnlocked(
            HyperAvatarManager.current.BuildAbsoluteAvatarStringID(HyperAvatarManager.current.AvatarsList[i].AvatarStringID), ContentAvailableType.HyperAvatar);

        ArcadeScoreManager.current.AddAchievementsScore(500);  // steps 500, 1500, ...: 500 is still rank 0
        Assert.Equal((0, 0, false), (rank.GetPlayerRank(), RankUps(), Unlocked(1)));
        // 501 is the first total above 500.
        game.Run("tap ArcadeScoreManager.AddAchievementsScore 1");
        // Rank 1, and 500 + 1500 = 2000 minus 501 leaves 1499 to the next rank.
        Assert.Equal((501, 1, 1499), (ArcadeScoreManager.current.GetTotalScore(), rank.GetPlayerRank(), rank.GetScoreForNextRank()));
        // The queued rank-up holds the rank and its gem prize.
        Assert.Equal(new[] { 1, 50 }, MyDataManager.newContentsAvailableList.contentList.Last().IDArray);
        ArcadeScoreManager.current.AddAchievementsScore(1000);  // 1501: the same rank, announced once
        // Rank 1 unlocks the second avatar but not the third.
        Assert.Equal((1, true, false), (RankUps(), Unlocked(1), Unlocked(2)));
        ArcadeScoreManager.current.AddAchievementsScore(500);  // 2001 > 500 + 1500
        Assert.Equal((2, 2, true), (rank.GetPlayerRank(), RankUps(), Unlocked(2)));
        // Rank 2 queues its own prize, higher than rank 1's.
        Assert.Equal(new[] { 2, 100 }, MyDataManager.newContentsAvailableList.contentList.Last().IDArray);

        using var again = game.Restart().Run("frames 150", "tap ArcadeScoreManager.AddAchievementsScore 1");
        // With rank 2 saved, a new point after restart does not queue a third notice.
        Assert.Equal(2, RankUps());  // the rank is kept: not announced again
    }

    [Fact]
    public void Job16_NewContent_QueuedItemsAreShownOneByOne_PrizesCreditGems_UseNowSelectsTheAvatar()
    {
        // 600 points queue an avatar unlock and a rank-up.
        using var game = new Game().Run("frames 150", "tap ArcadeScoreManager.AddAchievementsScore 600");  // an unlock, a rank-up
        // A static gift of 40 gems joins the queue.
        GiftsManager.current.GiveStaticGift(40, "");
        var remote = RemoteCommunicationsManager.current;  // the server names a newer, mandatory release
        const System.Reflection.BindingFlags Own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        // Sets the private latest release number read when deciding whether an update notice is
        // needed.
        void Latest(float release) => remote.GetType().GetField("LatestAppReleaseNumber", Own).SetValue(remote, release);
        Latest(2f);
        // The true argument makes the queued update notice mandatory.
        remote.GetType().GetMethod("SetAppUpdateMessage", Own).Invoke(remote, new object[] { true });
        game.Run(Home, "frames 60");
        var screen = Live<NewContentAvailableSceneController>();
        bool Shows(string button) => Part<Button>(screen, button).gameObject.activeSelf;
        int Queued() => MyDataManager.newContentsAvailableList.contentList.Count;

        // Four items: unlock, rank-up, gift and update; the avatar shows Use Now.
        Assert.Equal(("NewContentAvailableScene", 4, true), (Scene, Queued(), Shows("UseNowButton")));
        Assert.Contains("SingleObjectToTextureManager ShowObj: Avatar", game.Log);
        // Use Now selects the avatar and moves on to the next item.
        game.Run("tap NewContentAvailableSceneController.UseNowButton_BTN", "frames 60");
        Assert.Equal("Comet", Avatar);

        // The rank-up is shown with its number and a collect-prize button only.
        Assert.Equal((3, "1", true, false), (Queued(), Part<TextMeshProUGUI>(screen, "TMP_PlayerRankNumber").text, Shows("CollectPrizeButton"), Shows("UseNowButton")));
        game.Run("tap NewContentAvailableSceneController.CollectWithPrize_BTN", "frames 60");
        // Gems are not credited at the tap but only after the effect has run.
        Assert.Equal(0, Gems);  // credited once the effect is over
        game.Run("frames 120");
        // 50 gems from the rank-up are in; the gift of 40 is shown next.
        Assert.Equal((50, 2, "40"), (Gems, Queued(), Part<Text>(screen, "PrizeValueText").text));
        game.Run("tap NewContentAvailableSceneController.CollectWithPrize_BTN", "frames 240");
        // 50 + 40 = 90; only the update notice is left, with the plain collect button.
        Assert.Equal((90, 1, true), (Gems, Queued(), Shows("DefaultCollectButton")));  // the update notice
        game.Run("tap NewContentAvailableSceneController.Collect_BTN", "frames 60");
        // Collecting the update notice opens the store link.
        Assert.Contains("Application.OpenURL: " + remote.AppStoreLink, game.Log);
        // The notice stays queued and the screen stays, since the release is still newer.
        Assert.Equal((1, "NewContentAvailableScene"), (Queued(), Scene));  // mandatory: it stays until the app is updated
        // With the latest release at 0 the installed one is no longer behind, so the next collect
        // removes the notice.
        Latest(0f);
        game.Run("tap NewContentAvailableSceneController.Collect_BTN", "frames 60");
        Assert.Equal((0, "GeometrySlalomHome"), (Queued(), Scene));

        using var again = game.Restart().Run("frames 150");
        // Gems and the chosen avatar are read back after restart.
        Assert.Equal((90, "Comet"), (Gems, Avatar));
    }

    [Fact]
    public void Job16_NewContent_AnItemCollectedMidPunchLeavesTheNextItemsPanelAtItsSize()
    {
        using var game = new Game().Run("frames 150", "tap ArcadeScoreManager.AddAchievementsScore 600", Home);
        // Waits up to 200 frames for the new-content screen to be loaded.
        for (int i = 0; i < 200 && Live<NewContentAvailableSceneController>() == null; i++) game.Run("frames 1");
        // The item panel is a private field, read by reflection.
        var panel = (GameObject)typeof(NewContentAvailableSceneController).GetField("ItemPanel_GO", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .GetValue(Live<NewContentAvailableSceneController>());
        // The collect lands 20 frames into the panel's scale animation; 300 frames later the next
        // item's panel must be active at full scale.
        game.Run("frames 20", "tap NewContentAvailableSceneController.Collect_BTN", "frames 300");
        Assert.True(panel.activeSelf);
        Assert.Equal(Vector3.one, panel.transform.localScale);
    }

    [Fact]
    public void Job17_Missions_TheHomeBoxShowsProgress_GoPlaysAFittingGame_TheRewardIsCollectedAfterTheGameOver()
    {
        using var game = new Game().Run("frames 150", Home, "frames 60");
        // Reads a text field of the first row in the home challenges box.
        string Row(string field) => Part<TextMeshProUGUI>(Part<Transform>(Live<ActiveChallengesBoxManager>(), "RowContainer").GetChild(0), field).text;
        Assert.Equal(("Take 20 gates", "0 of 20"), (Row("ChallengeDescription"), Row("ProgressText")));

        // Go on a gates challenge starts a game that fits it.
        game.Run("tap HomePageCanvasManager.OpenChallenges_BTN", "tap HyperChallengeHomeCanvasManager.GoToChallenge_BTN", "frames 120");
        Assert.Equal((Scenes.GameScene, GameMode.Endless), (Scene, Page.CurrentGameMode));  // gates in any mode: endless
        // The start sequence without its first 150-frame wait, since the app is already running.
        game.Run(Start.Skip(1).ToArray());
        // Plays until 20 gates are taken in this session.
        PlayUntil(game, () => GameModeManager.current.GetFlagsTakenInThisSession() >= 20);
        game.Run("tap GameSceneController.HitObstacle", "frames 150");  // a crash; the revive declined
        // A crash offers a revive first.
        Assert.True(Part<Canvas>(Live<ReviveCanvasManager>(), "mCanvas").enabled);
        game.Run("tap ReviveCanvasManager.Close_BTN", "frames 300");
        // The gates challenge is done and the next one is the 60-point challenge.
        Assert.Equal("Challenge_Score60", HyperChallengeSystemGeneralManager.current.GetCurrentChallengeSO().StringID);
        int bolts = Bolts;
        // Its prize, 50 bolts, is credited when collected.
        game.Run("tap HyperChallengeCompletedCanvasManager.CollectPrize_BTN", "frames 120");
        Assert.Equal(bolts + 50, Bolts);
        // After the prize the normal game-over screen follows.
        Assert.True(Part<Canvas>(Live<EndlessGameOverCanvasManager>(), "HyperGameOverCanvas").gameObject.activeSelf);

        game.Run("tap GameSceneController.GoHome_BTN", "frames 120");
        // The home box shows the new challenge from zero.
        Assert.Equal(("Score 60 points", "0 of 60"), (Row("ChallengeDescription"), Row("ProgressText")));
        // Read straight after restart, with no frames run, the bolts must already come from saved
        // data.
        using var again = game.Restart();
        Assert.Equal(bolts + 50, Bolts);
    }

    [Fact]
    public void Job17_Missions_TheNewChallengeButtonSeenMidBlinkIsShownAgain()
    {
        using var game = new Game().Run("frames 150", Home, "frames 60");
        // Completing a challenge turns on the new-challenge notice, which makes the button blink.
        HyperChallengeSystemGeneralManager.current.NotifyChallengeCompleted();  // a new challenge: the button blinks
        var button = Live<HyperChallengeButtonManager>().gameObject;
        var icon = button.GetComponent<Button>().image;
        // Waits up to 120 frames for the blink to reach zero alpha.
        for (int i = 0; i < 120 && icon.color.a > 0f; i++) game.Run("frames 1");
        Assert.Equal(0f, icon.color.a);
        button.SetActive(false);  // hidden in the blink's off time, then the challenge is seen
        // Opening and closing the challenges marks the new challenge as seen.
        game.Run("tap HomePageCanvasManager.OpenChallenges_BTN", "tap HyperChallengeHomeCanvasManager.Close_BTN");
        button.SetActive(true);
        game.Run("frames 90");
        // Re-enabled, the button must be fully shown, not stuck at the alpha it had when hidden.
        Assert.Equal(1f, icon.color.a);
    }

    [Fact]
    public void Job17_Missions_EachRuleCountsTheRightSessions()
    {
        using var game = new Game().Run("frames 150");
        var m = HyperChallengeSystemGeneralManager.current;
        // Plays one session; last=false ends it as one that may still go on, so its values stay
        // temporary.
        void Session(string mode, HyperChallengeTrackedParameter p, int v, bool last = true)
        {
            m.GameSessionStart(mode, mode == "ENDLESS" ? GameMode.Endless : GameMode.Normal);
            m.AddTrackedParamToSession(p, v);
            m.GameSessionEnd(!last);
        }
        // Progress as current/total, with " done" once completed.
        string Progress() { var i = m.GetChallengeStatusInfo(); return i.CurrentSliderValue + "/" + i.TotalSliderValue + (i.isCompleted ? " done" : ""); }
        const HyperChallengeTrackedParameter Gates = HyperChallengeTrackedParameter.Gates, Levels = HyperChallengeTrackedParameter.LevelsCompleted;

        Session("NORMAL", Gates, 15, false);  // 20 gates over any runs: kept while a revive is offered,
        Assert.Equal("15/20", Progress());
        m.ClearTemporaryParamsFromCurrentSession();
        // The 15 temporary gates are cleared and 12 added as the run's result.
        m.AddTrackedParamToSession(Gates, 12);
        m.GameSessionEnd(false);  // then replaced by the run's result
        Session("ENDLESS", Gates, 7);
        // 12 + 7 = 19 gates over both runs.
        Assert.Equal("19/20", Progress());
        Session("ENDLESS", Gates, 1);
        // One more gate reaches 20.
        Assert.Equal("20/20 done", Progress());
        m.NotifyChallengeCompleted();  // 60 points, counted afresh
        Assert.Equal((true, "0/60"), (m.isNotificationOfNewChallengeActive(), Progress()));
        Session("ENDLESS", HyperChallengeTrackedParameter.Score, 60);
        m.NotifyChallengeCompleted();  // 3 levels completed in NORMAL
        // Only NORMAL sessions count, and a session with 0 does not: 1 + 1 = 2.
        Session("NORMAL", Levels, 1); Session("ENDLESS", Levels, 1); Session("NORMAL", Levels, 0); Session("NORMAL", Levels, 1);
        Assert.Equal("2/3", Progress());
        m.NotifyChallengeCompleted();  // 8 to 12 gates in the last run
        // 13 is outside 8 to 12, so nothing is counted.
        Session("NORMAL", Gates, 13);
        Assert.Equal("0/12", Progress());
        // 8 gates falls in the range, which completes the challenge at once.
        Session("NORMAL", Gates, 8);
        Assert.Equal("12/12 done", Progress());
    }

    [Fact]
    public void Job18_PrizeWheel_TheDueFreeSpinAndTheAdPaidSecondSpinArePaidAndSaved_TheWheelStopsOnThePaidSector()
    {
        using var game = new Game().Run("frames 150");
        // A last prize one day ago, stored as DateTime.ToBinary text, makes the free spin due.
        PlayerPrefs.SetString("PrizeSpinnerDataPrefix_DateTimeLastPrizeGet", DateTime.UtcNow.AddDays(-1).ToBinary().ToString());  // due
        game.Run(Home, "frames 60", "tap HomePageCanvasManager.OpenGift_BTN");
        var wheel = PrizeSpinnerGeneralManager.current;
        // The rotating disc whose z angle shows where the wheel stopped.
        var disc = Part<Transform>(wheel.GetSpinnerPrefabObject().GetComponent<PrizeSpinnerPrefabManager>(), "WheelContainer");
        void StopsOnThePaidSector()
        {
            // The sector paid, taken from the last "PRIZE IN SECTOR:" line in the log.
            int sector = int.Parse(Regex.Matches(game.Log, @"PRIZE IN SECTOR:(\d)").Last().Groups[1].Value);
            // Sectors are 45 degrees apart: sector 3 gives 360 - 135 = 225, and sector 0 gives 360
            // % 360 = 0.
            Assert.Equal((360 - 45 * sector) % 360, Mathf.Round(disc.localEulerAngles.z) % 360);
        }
        Assert.True(wheel.isOpen && wheel.isPrizeAvailable());
        game.Run("tap PrizeSpinnerPrefabManager.SpinNOW", "frames 480");
        StopsOnThePaidSector();
        Assert.True(wheel.isSecondChanceWindowOpen);  // a spin lasts 5-6.5 s; a video is ready: a second spin is offered 1 s later
        Assert.False(wheel.isPrizeAvailable());       // the free spin is spent, whatever follows
        // The ad video grants a second spin that starts from the first spin's stopping angle.
        game.Run("tap PrizeSpinnerPrefabManager.WhatchADSToSpin_BTN", "frames 30", "tap PrizeSpinnerPrefabManager.SpinNOW", "frames 480");
        StopsOnThePaidSector();  // on from where the first stopped

        // Adds up every amount logged as given for this resource.
        int Paid(string what) => Regex.Matches(game.Log, @"GIVE: (\d+) " + what).Sum(g => int.Parse(g.Groups[1].Value));
        var prize = (Paid("bolts"), Paid("Heart"));
        // The player started with none of either, so the logged prizes must equal what is held.
        Assert.Equal(prize, (Bolts, MyDataManager.playerResources.Revive));
        Assert.False(wheel.isOpen || wheel.isPrizeAvailable());  // closed; the next free spin hours away
        // The next free spin is set to one of these intervals in minutes.
        Assert.Contains(PlayerPrefs.GetInt("PrizeSpinnerDataPrefix_NextPrizeTotalMinutes"), new[] { 120, 420, 720, 1440 });

        using var again = game.Restart().Run("frames 150", Home, "frames 60");
        // After restart the paid prizes remain and no free spin is due.
        Assert.Equal((prize, false), ((Bolts, MyDataManager.playerResources.Revive), PrizeSpinnerGeneralManager.current.isPrizeAvailable()));
    }

    [Fact]
    public void Job18_PrizeWheel_ASecondChanceVideoRefusedOrSkippedGivesNoSecondSpin()
    {
        using var game = new Game().Run("frames 150");
        PlayerPrefs.SetString("PrizeSpinnerDataPrefix_DateTimeLastPrizeGet", DateTime.UtcNow.AddDays(-1).ToBinary().ToString());  // due
        game.Run(Home, "frames 60", "tap HomePageCanvasManager.OpenGift_BTN", "tap PrizeSpinnerPrefabManager.SpinNOW", "frames 480");
        var wheel = PrizeSpinnerGeneralManager.current.GetSpinnerPrefabObject().GetComponent<PrizeSpinnerPrefabManager>();
        // The spin button inside the wheel's button disabler.
        var spin = Part<Button>(Part<GeometryButtonDisabler>(wheel, "SpinButtonDisabler"), "myButton");
        // Before any video the second-chance window is open but spinning is not allowed.
        Assert.True(PrizeSpinnerGeneralManager.current.isSecondChanceWindowOpen && !spin.interactable);
        var back = NoVideo();
        // With no adapter the video is refused; 330 frames let the refusal finish.
        game.Run("tap PrizeSpinnerPrefabManager.WhatchADSToSpin_BTN", "frames 330");
        back();
        Assert.False(spin.interactable);
        // Asks again, this time with the adapters back, so a video is shown.
        wheel.WhatchADSToSpin_BTN();
        // The video ends without a reward.
        AdvertisingManager.current.CanGiveReward(false);  // the video is skipped
        // After a long wait, still no spin.
        game.Run("frames 930");
        Assert.False(spin.interactable);
    }

    [Fact]
    public void Job19_RewardedChestAndBolts_AWatchedVideoCreditsTheReward_TheChestWaitsItsInterval()
    {
        using var game = new Game().Run("frames 150", Home, "frames 60");
        Assert.True(RewardedChestButton.current.isRewardedChestAvailable());  // a first run counts the interval as passed
        // The message window's show-ads command plays the video; the reward is a gem gift box.
        game.Run("tap RewardedChestButton.RewardedAdsChest_BTN", "tap MessageWindow.BTN_Command RewardedChest_ShowADS", "frames 90");
        Assert.Equal("NewContentAvailableScene", Scene);  // the gems come as a gift box
        game.Run("tap NewContentAvailableSceneController.CollectWithPrize_BTN", "frames 200");
        // 45 / 2 is 22 in integer division, so the range is 1 x 23 = 23 to 3 x 38 = 114 gems.
        Assert.InRange(Gems, 1 * (45 / 2 + 1), 3 * (45 / 2 + 16));  // rank 0: 1-3 x (gift step / 2 + 1..16)
        var chest = RewardedChestButton.current;
        Assert.Equal(("GeometrySlalomHome", false), (Scene, chest.isRewardedChestAvailable()));
        game.Run("tap RewardedChestButton.RewardedAdsChest_BTN");  // "not ready yet": only a close button
        // The second entry of each button row is its command id.
        Assert.Equal(new[] { "RewardedChest_Close" }, Live<MessageWindow>().ButtonsList.Select(b => b[1]));
        // A chest taken 121 minutes ago is past a 120-minute interval.
        PlayerPrefs.SetString("RewardedChestButtonStringIDPrefix_LastTimeChestWasTaken", DateTime.UtcNow.AddMinutes(-121).ToBinary().ToString());
        Assert.True(chest.isRewardedChestAvailable());  // the remote interval: 120 minutes,
        // Raising the remote interval to 180 makes the same time too recent.
        RemoteCommunicationsManager.current.ADSRewardedChestButton_IntervalMinutes = 180;
        Assert.False(chest.isRewardedChestAvailable());  // read at each check

        // The game page's rewarded button pays 100 bolts.
        game.Run("tap m_AppController.BTN_MainMenu GamePageState", "frames 90", "tap RewardeBoltsBtnPrefabManager.AskForRewardedBolts_BTN", "frames 100");
        Assert.Equal(100, Bolts);
        // The shop's rewarded item pays another 100.
        game.Run("tap m_AppController.BTN_MainMenu ShopPageState", "frames 60", "tap StaticShopItemRewardedResource.AskForRewardedBolts_BTN", "frames 100");
        Assert.Equal(200, Bolts);
    }

    [Fact]
    public void Job19_RewardedChestAndBolts_AVideoRefusedThenWatchedPaysOnce()
    {
        using var game = new Game().Run("frames 150");
        // Asks once with no video, waits for the refusal, restores the adapters and asks again,
        // which plays the video.
        void RefusedThenWatched(params string[] ask) { var back = NoVideo(); game.Run(ask).Run("frames 330"); back(); game.Run(ask).Run("frames 100"); }
        RefusedThenWatched("tap RewardeBoltsBtnPrefabManager.AskForRewardedBolts_BTN");
        // The refused ask paid nothing, so one payment of 100.
        Assert.Equal(100, Bolts);
        game.Run("tap m_AppController.BTN_MainMenu ShopPageState", "frames 60");
        RefusedThenWatched("tap StaticShopItemRewardedResource.AskForRewardedBolts_BTN");
        Assert.Equal(200, Bolts);
        game.Run(Home, "frames 60");
        RefusedThenWatched("tap RewardedChestButton.RewardedAdsChest_BTN", "tap MessageWindow.BTN_Command RewardedChest_ShowADS");
        // Exactly one gem gift box is queued for the chest.
        Assert.Single(MyDataManager.newContentsAvailableList.contentList, i => i.type == ContentAvailableType.GemGiftBox);
    }
}
