/*
 * Drives the game through a harness that runs it for a set number of frames, then checks static
 * singletons, the active scene, the save directory and the captured log. The second test restarts
 * on the same data, saving changes between runs so that each later start has to read them back.
 */
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void AFirstRunSavesTheDefaultLanguageAndOpensTheGameScene()
    {
        // First run on fresh data; the assertions assume 150 frames is enough for startup to save
        // and switch scenes.
        using var game = new Game().Run("frames 150");
        Assert.Equal("EN", MyDataManager.playerData.appLanguage);
        Assert.Equal(Scenes.GameScene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(GameSceneController.current);
        Assert.True(File.Exists(Path.Combine(game.Dir, "PlayerData.dat")));
        Assert.DoesNotContain("Exception", game.Log);
    }

    [Fact]
    public void ASecondStartOnTheSameDataReadsItBackAndFollowsTheTutorialFlag()
    {
        var first = new Game().Run("frames 150");
        MyDataManager.playerResources.gems = 40;
        MyDataManager.current.SavePlayerResources();
        MyDataManager.playerData.ShowTutorial = true;
        MyDataManager.current.SavePlayerData();

        // Restart keeps the same data, so the saved 40 gems and ShowTutorial = true should send
        // startup to the tutorial state.
        var game = first.Restart().Run("frames 150");
        Assert.DoesNotContain("is first run", game.Log);
        Assert.Equal("EN", MyLocalizedStrings.current.selectedLanguage);
        Assert.Equal(40, MyDataManager.playerResources.gems);
        var states = m_AppController.current.GetComponent<AppStatesManager>();
        Assert.Same(states.tutorialSceneState, states.currentState);
        Assert.Equal("TutorialScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        // Clearing the flag before the third start shows the scene choice follows the saved value
        // each time.
        MyDataManager.playerData.ShowTutorial = false;
        MyDataManager.current.SavePlayerData();
        using var third = game.Restart().Run("frames 150");
        Assert.Equal(Scenes.GameScene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(40, MyDataManager.playerResources.gems);
    }
}
