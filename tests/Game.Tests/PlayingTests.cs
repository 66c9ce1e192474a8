/*
 * Plays the game through the Game harness by sending host command strings, then checks live scene
 * objects found with FindObjectsOfType and private fields read by reflection. The command arrays
 * build on one another: Slide is a horizontal drag, Go adds hitting the start collider, and Run
 * waits 150 frames before Go. The static properties read the `current` singletons each time they
 * are used, so they report whichever scene is loaded at that moment. State carries over between
 * Run calls, so the order of commands inside a test is part of what it checks. AtLevel seeds saved
 * progress before boot, and Play hits colliders until a condition holds.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;
using O = UnityEngine.Object;

/// <summary>The playing jobs (shared/JOBS.md 6-12), in the game scene the first screen opens.</summary>
public class PlayingTests
{
    /// <summary>
    /// A 50-unit drag held for 30 frames; Job06 shows that after it the game no longer waits for a
    /// slide to start.
    /// </summary>
    static readonly string[] Slide = { "touch 500 500", "drag 50 0", "frames 30", "release" };
    /// <summary>
    /// After the slide, 30 more frames pass before the avatar is put into the start collider.
    /// </summary>
    static readonly string[] Go = Slide.Concat(new[] { "frames 30", "hit StartPrefabColliderManager" }).ToArray();
    /// <summary>
    /// The 150 leading frames are the wait that the tests starting from a fresh boot use before any
    /// input.
    /// </summary>
    static readonly string[] Run = new[] { "frames 150" }.Concat(Go).ToArray();
    /// <summary>
    /// Restart is a tap on the game scene's restart button inside the same host, not Game.Restart,
    /// which quits and boots again.
    /// </summary>
    const string Pick1 = "tap HyperLevelSelectCanvasManager.PlayLevel 1", Restart = "tap GameSceneController.RE_StartGame_BTN";
    /// <summary>
    /// Job08 checks that after this sequence the page's CurrentGameMode is Endless.
    /// </summary>
    static readonly string[] Endless = { "frames 150", "tap GameSceneController.GoHome_BTN", "frames 120", "tap HomePageController.PlayArcadeModeByIndex 1", "frames 200" };

    /// <summary>
    /// Walks the type and then each base type with DeclaredOnly, because a plain GetField on a
    /// derived type does not return private fields declared on a base class. The cast unboxes
    /// directly, so T must be the field's exact type: a double field read as float throws
    /// InvalidCastException. A name missing on the whole chain throws MissingFieldException.
    /// </summary>
    static T F<T>(object o, string name)
    {
        for (var t = o.GetType(); t != null; t = t.BaseType)
            if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f) return (T)f.GetValue(o);
        throw new MissingFieldException(name);
    }

    /// <summary>
    /// First throws InvalidOperationException when no active object of the type exists, so callers
    /// may only use it while that object is loaded.
    /// </summary>
    static T Live<T>() where T : O => O.FindObjectsOfType<T>().First();
    /// <summary>
    /// Sections and Count search the scene on every call, so their values change as sections are
    /// spawned and removed.
    /// </summary>
    static CylinderSectionPrefabManager[] Sections => O.FindObjectsOfType<CylinderSectionPrefabManager>();
    static int Count<T>() where T : O => O.FindObjectsOfType<T>().Length;
    static MainCylinderController Cyl => MainCylinderController.current;
    static HyperAppController App => HyperAppController.current;
    static GameSceneController Scene => GameSceneController.current;
    /// <summary>
    /// The game page state is reached through the AppStatesManager on m_AppController's object, not
    /// through the game scene.
    /// </summary>
    static GamePageState Page => m_AppController.current.GetComponent<AppStatesManager>().gamePageState;
    static int Taken => GameModeManager.current.GetFlagsTakenInThisSession();
    static int Missed => GameModeManager.current.GetFlagsMissedInThisSession();
    static int Bolts => InGameCanvasManager.current.GetTotalBolts();
    /// <summary>
    /// TipShown tests the tips canvas GameObject's active flag, while ReviveOffered tests the
    /// revive Canvas component's enabled flag; the two canvases are shown in different ways.
    /// </summary>
    static bool TipShown => F<Canvas>(Live<InGameTipsSystemManager>(), "TipsCanvas").gameObject.activeSelf;
    static bool ReviveOffered => F<Canvas>(Live<ReviveCanvasManager>(), "mCanvas").enabled;
    static bool Shown(object o, string canvas) => F<Canvas>(o, canvas).gameObject.activeSelf;
    static string Text(object o, string name) => F<TMPro.TextMeshProUGUI>(o, name).text;
    static float Balance => F<float>(DynamicDifficultyBalanceSystem.current, "DifficultyBalanceIndex_Float");
    static float Charge => F<float>(InGameCanvasManager.current, "EnergyCharge");
    static bool EndInSight => O.FindObjectsOfType<EndPrefabColliderManager>().Any();
    static int EndlessBest => ArcadeScoreManager.current.GetHighScore("ENDLESS", GameMode.Endless).score;
    /// <summary>
    /// The level argument is the index the score manager keys on; Job06 reads index 0 after the
    /// first level is finished.
    /// </summary>
    static ActualScore Best(int level) => ArcadeScoreManager.current.GetHighScore("NORMAL", GameMode.Normal, level);

    // A first start whose saved progress stands at this level (walls from level 3 on).
    static Game AtLevel(int level)
    {
        // Each call makes a new temp folder and points persistentDataPath at it before the prefs
        // are written, so the level prefs are in place before the Game boots on that folder.
        Application.persistentDataPath = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "slalom-test-" + Guid.NewGuid().ToString("N"))).FullName;
        PlayerPrefs.SetInt("_HyperAppController_LevelToPlay", level);
        PlayerPrefs.SetInt("_HyperAppController_HighestLevelUnlocked", level);
        return new Game(Application.persistentDataPath);
    }

    // Plays on, closing the tips, the avatar entering the nearest gate collider, until done.
    static void Play(Game game, Func<bool> done, string hit = "hit FlagOKColliderManager")
    {
        // At most 600 passes, or 3600 frames when no tip shows; the condition is tested before
        // each pass, and each pass either closes an open tip or advances 6 frames and runs the hit
        // command.
        for (int i = 0; i < 600 && !done(); i++)
            if (TipShown) game.Run("tap InGameTipsSystemManager.CloseTip");
            else game.Run("frames 6", hit);
        // Fails the test when the 600 passes run out before the condition holds.
        Assert.True(done());
    }

    static void CompleteLevel(Game game)
    {
        // Starts a run from boot and takes gates until an end collider exists in the scene.
        Play(game.Run(Run), () => EndInSight);
        game.Run("hit EndPrefabColliderManager", "frames 30");
    }

    [Fact]
    public void Job06_NormalLevel_SlideSteerGatesAndTheEndGiveTheSummaryAndTheNextLevel()
    {
        // After the first slide the game no longer needs one, so the second, longer drag below is
        // pure steering.
        using var game = new Game().Run("frames 150").Run(Slide);
        Assert.False(Scene.NeedsSlideToStartGame);
        float before = Cyl.GetRotation();
        // The release comes before the frames pass, so the rotation change comes from the drag
        // itself.
        game.Run("touch 500 500", "drag 200 0", "release", "frames 30", "hit StartPrefabColliderManager");
        Assert.NotEqual(before, Cyl.GetRotation());

        // Four gates, one miss, then gates up to the end; the stars and the gold medal below rely
        // on that record.
        Play(game, () => Taken >= 4);
        Play(game, () => Missed == 1, "hit FlagMissedColliderManager");
        Play(game, () => EndInSight);
        game.Run("hit EndPrefabColliderManager", "frames 40");
        // Checked 40 frames after the end hit, before the 400 frames that let the summary appear.
        Assert.Equal(0.5f, Time.timeScale);  // slow motion at the end
        game.Run("frames 400");
        Assert.True(Scene.hasReachedTheEndPrefab);
        var over = Live<EndlessGameOverCanvasManager>();  // the stars earned are lit
        // Each of the three star images must have the ON color, so all three stars were earned.
        Assert.All(new[] { "Star_1", "Star_2", "Star_3" }, s => Assert.Equal(F<Color>(over, "Star_ON_Color"), F<Image>(over, s).color));
        var summary = HyperGameSummaryInfoCanvasManager.current;
        Assert.StartsWith("ACCURACY", Text(summary, "HyperPercentCompleted_TMP"));
        Assert.True(F<Image>(summary, "Medal_Gold").gameObject.activeSelf);
        Assert.StartsWith("+", Text(summary, "SpeedBonus_Value_TMP"));
        // The medal is stored under level index 0, while the level to play and the highest
        // unlocked level both advance to 1.
        Assert.Equal(3, HyperScoreManager.current.GetLevelMedal("NORMAL", 0));
        Assert.Equal(1, App.GetLevelToPlay());
        Assert.Equal(1, PlayerPrefs.GetInt("_HyperAppController_HighestLevelUnlocked"));

        game.Run("tap EndlessGameOverCanvasManager.TapToAction_BTN", "frames 60");  // next level
        Assert.Equal(1, Page.ActualLevelNumber);
        // After the replay the page still reports level 1, and the game waits for a slide again.
        game.Run(Restart, "frames 30");  // replay
        Assert.True(Scene.NeedsSlideToStartGame && Page.ActualLevelNumber == 1);
        game.Run("tap GameSceneController.GoHome_BTN", "frames 120");  // home
        Assert.Equal("GeometrySlalomHome", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Job06_GatesScoreWithTheComboResultsAreKeptPerLevelSnapsAndMusicClips()
    {
        // Bolts per gate in this sequence: gates 1-4 give 1 each (4), gate 5 gives 3 (7), gate 6
        // gives 2 (9), and after the miss gate 7 gives 1 (10).
        using var game = new Game().Run(Run);
        Play(game, () => Taken == 4);
        Assert.Equal(4, Bolts);  // 1 a gate
        Play(game, () => Taken == 5);
        Assert.Equal(7, Bolts);  // a combo of 5: x2 and 1 x 2 more
        Play(game, () => Taken == 6);
        Assert.Equal(9, Bolts);
        Play(game, () => Missed == 1, "hit FlagMissedColliderManager");
        Play(game, () => Taken == 7);
        Assert.Equal(10, Bolts);  // a miss ends the combo

        var m = InGameMusicManager.current;  // every clip can play
        // Calls StartMusic 40 times and collects the clip on every audio source after each call;
        // each clip in audioClipArray must turn up at least once.
        var picked = Enumerable.Range(0, 40).SelectMany(_ => { m.StartMusic(); return m.audioSourceArray.Select(a => a.clip).ToList(); }).ToList();
        Assert.All(m.audioClipArray, c => Assert.Contains(c, picked));

        // CompleteLevel runs the full Run sequence again after the restart tap, and the 300 frames
        // let the result be stored.
        CompleteLevel(game.Run(Restart, "frames 10"));
        game.Run("frames 300");
        // The level at index 0 was finished with 100 percent and 3 stars, and it is the only level
        // with a score in the normal mode.
        Assert.Equal((100f, 3), (Best(0).percentComplete, Best(0).levelStars));
        Assert.Single(ArcadeScoreManager.current.GetAllLevelsWithScoreInAGameMode("NORMAL", GameMode.Normal));

        // The flag lives on the mode's settings object, so it is set back to false before the
        // assertion; a failing assertion then cannot leave it set.
        GameModeManager.current.CurrentGameMode_SO.SnappedControls = true; // a mode with snapped controls: a step a touch
        game.Run(Pick1, "frames 10").Run(Slide);
        float start = Cyl.GetRotation();
        // Two touches of 300 units each give exactly 45 degrees of rotation in total, checked to 2
        // decimal places.
        game.Run("touch 500 500", "drag 300 0", "frames 10", "release", "touch 500 500", "drag 300 0", "frames 10", "release");
        GameModeManager.current.CurrentGameMode_SO.SnappedControls = false;
        Assert.Equal(start + 45f, Cyl.GetRotation(), 2);
    }

    [Fact]
    public void Job06_ARestartMidCountStartsAtZeroBolts_AHeldTouchBuildsTurboThatTheReleaseSpends()
    {
        using var game = new Game().Run(Run);
        // The touch is held for 60 frames with no drag; the release is followed by a single frame.
        game.Run("touch 500 500", "frames 60", "release", "frames 1");
        Assert.True(F<float>(Cyl, "TurboSpeedToAdd") > 0f);  // a second held: extra speed on release
        Play(game, () => Taken == 5);  // a combo: its bolts are still counting up
        // The restart tap comes while the combo's bolts are still counting up, and the counter
        // must start again from 0.
        game.Run(Restart, "frames 30");
        Assert.Equal(0, Bolts);
    }

    [Fact]
    public void Job07_CrashAndRevive_AWallEndsTheRunAVideoRevivesItAndTheNextCrashShowsTheSummary()
    {
        // Walls appear only from level 3, and the 400 frames put the crash late enough for a
        // revive to be offered.
        using var game = AtLevel(3).Run(Run).Run("frames 400", "hit WallColliderTrigger", "frames 150");
        Assert.True(ReviveOffered && Scene.isGamePaused);
        game.Run("tap ReviveCanvasManager.ReviveWithRewardedAds_BTN", "frames 120");
        Assert.False(ReviveOffered);
        game.Run(Slide);
        Assert.False(Scene.isGamePaused);

        game.Run("frames 120", "hit WallColliderTrigger", "frames 200");
        Assert.False(ReviveOffered);  // one revive a run
        Assert.True(Scene.isGameOver && Shown(Live<EndlessGameOverCanvasManager>(), "HyperGameOverCanvas"));
        Assert.Equal(0, Best(3).levelStars);
    }

    [Fact]
    public void Job07_ReviveNeedsFiveSecondsTakesALifeFirstThenBoltsAndADeclineStopsTheCountdown()
    {
        // A crash after 200 frames gives no revive offer, while CrashLate's 400 frames do; the
        // offer depends on how long the run has lasted.
        using var game = AtLevel(3).Run(Run).Run("frames 200", "hit WallColliderTrigger", "frames 150");
        Assert.True(Scene.isGameOver && !ReviveOffered);  // 3 s into the run: over at once

        // Each call restarts the level, plays 400 frames, and crashes into a wall, leaving the
        // revive offer open.
        void CrashLate() => game.Run(Restart, "frames 10").Run(Run).Run("frames 400", "hit WallColliderTrigger", "frames 150");
        var res = MyDataManager.playerResources;
        // One life and 300 bolts: the first revive uses the life and leaves the bolts, the second
        // spends the bolts down to 0.
        res.Revive = 1;
        res.UpdateResource_0(300);
        CrashLate();
        game.Run("tap ReviveCanvasManager.ReviveWithLife_BTN", "frames 120");
        Assert.Equal((0, 300), (res.Revive, res.GetResource_0()));
        CrashLate();
        game.Run("tap ReviveCanvasManager.ReviveWithBolt_BNT", "frames 120");
        Assert.Equal(0, res.GetResource_0());
        Assert.False(ReviveOffered);

        CrashLate();
        // Declining returns to a fresh normal level with the ads revive button active again, and
        // without the "Haptic Failure" line in the log.
        game.Run("tap ReviveCanvasManager.Close_BTN", "frames 200");  // a normal level starts again
        Assert.True(!Scene.isGameOver && Scene.NeedsSlideToStartGame);
        Assert.True(F<Button>(Live<ReviveCanvasManager>(), "ReviveWithAds_Button").gameObject.activeSelf);
        Assert.DoesNotContain("Haptic Failure", game.Log);

        CrashLate();
        // With no tap, the offer times out on its own within 700 frames and gives the same result
        // as declining.
        game.Run("frames 700");  // no tap: the offer closes itself when the count ends
        Assert.True(!ReviveOffered && !Scene.isGameOver && Scene.NeedsSlideToStartGame);
    }

    [Fact]
    public void Job08_EndlessRun_SectorsSpeedUpAndTheGameOverKeepsTheBestScore()
    {
        using var game = new Game().Run(Endless);
        Assert.Equal(GameMode.Endless, Page.CurrentGameMode);
        // A charge of 7 is only the minimum; the full-charge count stays 0 until the wave releases
        // itself.
        Play(game.Run(Go), () => Charge >= 7f);
        Assert.Equal(0, Scene.GetMaxChargesInSession());  // 7 is the minimum, not a full charge
        Play(game, () => Scene.GetEnergyDischargeInSession() == 1);  // released by itself when full
        Assert.Equal(1, Scene.GetMaxChargesInSession());
        Play(game, () => InGameCanvasManager.current.GetCurrentLevel() >= 2);
        Assert.True(Cyl.EndlessLoopIncrementalSpeed > 0);

        // The bolt count is read before Close because the game over screen must show that same
        // number as the score and the best.
        Play(game, () => ReviveOffered, "hit FlagMissedColliderManager");  // a miss ends an endless run
        int bolts = Bolts;
        game.Run("tap ReviveCanvasManager.Close_BTN", "frames 200");
        var over = Live<EndlessGameOverCanvasManager>();
        Assert.True(Shown(over, "HyperGameOverCanvas"));
        Assert.Equal(bolts.ToString(), Text(over, "HyperCurrentScore_TMP"));
        Assert.Equal(bolts, EndlessBest);

        // The second endless run crashes through a direct HitObstacle tap with no gates taken, and
        // the stored best must not change.
        game.Run("tap EndlessGameOverCanvasManager.TapToAction_BTN", "frames 30").Run(Slide).Run("frames 120", "tap GameSceneController.HitObstacle", "frames 200");
        Assert.True(Scene.isGameOver);  // 0 bolts: the best stays
        Assert.Equal(bolts, EndlessBest);
    }

    [Fact]
    public void Job08_EndlessRun_TheNextSettingsStayInsideTheList()
    {
        using var game = new Game().Run("frames 150");
        var logic = F<EndlessDifficultyLogicSystem>(GameModeManager.current, "mEndlessDifficultyLogicSystem");
        // With four settings, each of 30 draws must fall in the range 0 to 3.
        logic.InitGameSession(4, 1, 1);  // four settings, a chunk step of one
        Assert.All(Enumerable.Range(0, 30).Select(_ => logic.GetNextGenerativeSettingsIndex()), i => Assert.InRange(i, 0, 3));
    }

    [Fact]
    public void Job09_PauseAndResume_ThePauseButtonAndTheFirstLevelTips()
    {
        // The container's height is read after the pause tap; it must not move while paused and
        // must move down after the second tap resumes play.
        using var game = new Game().Run(Run).Run("frames 30", "tap GameSceneController.PauseGame_BTN");
        var container = F<GameObject>(Cyl, "SectionsContainer").transform;
        float y = container.localPosition.y;
        game.Run("frames 60");
        Assert.True(Scene.isGamePaused && F<GameObject>(Scene, "GamePausedCanvas").activeSelf);
        Assert.Equal(y, container.localPosition.y);
        game.Run("tap GameSceneController.PauseGame_BTN", "frames 60");
        Assert.False(Scene.isGamePaused);
        Assert.True(container.localPosition.y < y);

        game.Run("frames 120");  // 2 s of play: the first tip pauses
        Assert.True(TipShown && Scene.isGamePaused);
        game.Run("tap InGameTipsSystemManager.CloseTip", "frames 10");
        Assert.False(TipShown || Scene.isGamePaused);
    }

    [Fact]
    public void Job09_PauseAndResume_TheNextMusicClipIsNotDueInThePast()
    {
        // After 600 frames of pause, the music manager's next scheduled start must still lie after
        // the current DSP time.
        using var game = new Game().Run(Run).Run("frames 30", "tap GameSceneController.PauseGame_BTN", "frames 600", "tap GameSceneController.PauseGame_BTN", "frames 1");
        Assert.True(F<double>(InGameMusicManager.current, "nextStartTime") > AudioSettings.dspTime);
    }

    [Fact]
    public void Job10_Shockwave_GatesChargeItTouchUpReleasesItAndItClearsTheItemsAhead()
    {
        using var game = new Game().Run(Run);
        // Eight gates build the charge. Passing "frames 1" as the hit command advances one frame
        // at a time without taking gates, until an untaken gate is between 0.3 and 1.2 units above
        // the avatar.
        Play(game, () => Taken >= 8);
        Play(game, () => Sections.Any(s => s.isFlag && !F<bool>(s.mFlagPrefabManager, "HasBeenTaken")
            && s.transform.position.y > Scenes.AvatarY + 0.3f && s.transform.position.y < Scenes.AvatarY + 1.2f), "frames 1");  // a gate just ahead
        int taken = Taken, flags = Count<FlagOKColliderManager>();
        // A 3-frame touch counts as a touch-up that releases the wave, which takes the gate ahead
        // and removes gate colliders.
        game.Run("touch 500 500", "frames 3", "release", "frames 10");
        Assert.Equal(1, Scene.GetEnergyDischargeInSession());
        Assert.True(Taken > taken);  // the gate ahead, taken by the wave
        Assert.True(Count<FlagOKColliderManager>() < flags);
        Assert.Equal(0f, Charge);
    }

    /// <summary>
    /// Gives each section holding a flag or another item as its height to 2 decimals, plus "F" with
    /// the flag's yaw or "O"; sorted by height, so equal strings mean equal layouts.
    /// </summary>
    static string Layout() => string.Join(";", Sections.Where(s => s.isFlag || s.hasOtherItem)
        .OrderBy(s => s.transform.position.y).Select(s => s.transform.position.y.ToString("F2") + (s.isFlag ? "F" + s.mFlagPrefabManager.transform.localEulerAngles.y.ToString("F1") : "O")));

    [Fact]
    public void Job10_Shockwave_AFullChargeShowsTheChargedMessage()
    {
        using var game = new Game().Run(Endless);
        Play(game.Run(Go), () => Scene.GetMaxChargesInSession() == 1);
        var text = F<TMPro.TextMeshProUGUI>(InGameCommentaryActionSystem.current, "ShockwaveText_TMP");
        Assert.True(text.enabled && text.text == "SHOCKWAVE CHARGED");
    }

    [Fact]
    public void Job11_TheSeedLaysOutTheSameLevelAndTheBalanceIndexIsKept()
    {
        using var game = new Game().Run("frames 150");
        string first = Layout();
        game.Run(Restart, "frames 10");
        // The restart tap gives the same layout and level 2 gives a different one, so the layout
        // follows the level's seed.
        Assert.Equal(first, Layout());
        game.Run("tap HyperLevelSelectCanvasManager.PlayLevel 2", "frames 10");
        Assert.NotEqual(first, Layout());

        game.Run(Pick1, "frames 10");
        // Worked values: 4 at the start, 1 after the win (minus 3), 2 after a crash in a level
        // (plus 1), and still 2 after a quit and a new boot.
        Assert.Equal(4f, Balance);
        CompleteLevel(game);
        Assert.Equal(1f, Balance);  // a win lowers it by 3
        game.Run("frames 400", "tap EndlessGameOverCanvasManager.TapToAction_BTN", "frames 30").Run(Go).Run("frames 400", "tap GameSceneController.HitObstacle", "frames 150");
        Assert.True(ReviveOffered);
        Assert.Equal(2f, Balance);  // a crash in a level raises it by 1
        // Game.Restart quits the host, which saves, and boots again on the same folder, so the
        // balance is read back from saved data.
        using var again = game.Restart().Run("frames 150");
        Assert.Equal(2f, Balance);
        Assert.Equal(0f, Cyl.DifficultyBalanceSystemSpeed);
    }

    [Fact]
    public void Job11_TheGeneratorRepeatsItsSequenceForASeedAndAnEndlessCrashRaisesTheBalance()
    {
        // Draws 20 values between 0 and 1000 from a newly seeded generator; the same seed must
        // repeat the sequence and the next seed must change it.
        int[] Draw(int seed) { var g = new mPseudoRandomGenerator(); g.Init(seed); return Enumerable.Range(0, 20).Select(_ => g.Range(0, 1000)).ToArray(); }
        Assert.Equal(Draw(1101), Draw(1101));
        Assert.NotEqual(Draw(1101), Draw(1102));

        // The endless crash happens after Go and 400 frames, and the balance reached is kept
        // across a new boot.
        using var game = new Game().Run(Endless).Run(Go).Run("frames 400", "tap GameSceneController.HitObstacle", "frames 150");
        Assert.True(ReviveOffered);
        Assert.Equal(6f, Balance);  // an endless crash raises it by 2
        using var again = game.Restart().Run("frames 150");
        Assert.Equal(6f, Balance);
    }

    [Fact]
    public void Job11_TheGeneratorKeepsTheMinimumFlagsBetweenOtherItems()
    {
        using var game = new Game().Run("frames 150");
        var model = Live<GenerativeModel>();
        model.InitModel(1101);
        model.SetGenerativeSettings((GenerativeModelSettings_SO)Resources.Load("GenerativeModelSettings_SO/Easy_Walls"));  // 2 flags at least
        // Keeps only the sections with an item, 400 in all, and writes them as F or O; "OFO" would
        // be a single flag between two other items, less than the settings' minimum of 2.
        string items = string.Concat(Enumerable.Range(0, 400).Select(_ => model.GetNextSectionData()).Where(d => d.hasItem).Select(d => d.isFlag ? "F" : "O"));
        Assert.Contains("O", items);
        Assert.DoesNotContain("OFO", items);
    }

    [Fact]
    public void Job12_TheLevelGridPicksAndReplaysAnUnlockedLevelWithOneTipCycle()
    {
        using var game = new Game();
        CompleteLevel(game);
        game.Run("frames 400", "tap EndlessGameOverCanvasManager.TapToAction_BTN", "frames 30");
        // Two finished levels put 20 gates in the mission, so a prize screen comes before the
        // summary and must be collected first.
        CompleteLevel(game);  // the first mission (20 gates) ends with level 2: its prize, then the summary
        game.Run("frames 400", "tap HyperChallengeCompletedCanvasManager.CollectPrize_BTN", "frames 200", "tap EndlessGameOverCanvasManager.TapToAction_BTN", "frames 30", "tap GameReadyCanvasManager.LevelSelect_BTN", "frames 5");
        var icons = O.FindObjectsOfType<HyperLevelIconPrefabManager>().OrderBy(i => F<int>(i, "LevelNumber")).ToList();
        // Levels 1 and 2 have 3 medals, level 3 is unlocked with none, and level 4 is locked.
        Assert.Equal(new[] { (1, 3, false), (2, 3, false), (3, 0, false), (4, 0, true) }, icons.Select(i => (F<int>(i, "LevelNumber"), F<int>(i, "MedalIndex"), F<bool>(i, "isLocked"))));
        icons[0].PlayLevel_BTN();
        game.Run("frames 10");
        // The icon with LevelNumber 1 sets the level to play and the page level to index 0, while
        // the highest unlocked level stays 2.
        Assert.Equal((0, 0, 2), (App.GetLevelToPlay(), Page.ActualLevelNumber, App.GetHighestLevelUnlocked()));
        Assert.True(Scene.NeedsSlideToStartGame);

        // Playing the level a second time gives one tip cycle; the log position of the last
        // ShowTip marks where to look for a later cycle check.
        game.Run("frames 59", Pick1).Run(Go).Run("frames 300");  // replayed twice: one tip cycle
        Assert.True(TipShown);
        int at = game.Log.LastIndexOf("ShowTip");
        game.Run("frames 180");
        Assert.DoesNotContain("CheckForTipCycle", game.Log.Substring(at));
    }
}
