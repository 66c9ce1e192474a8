using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void AFirstRunSavesTheDefaultLanguageAndOpensTheGameScene()
    {
        using var game = new Game().Run("frames 150");
        Assert.Equal("EN", MyDataManager.playerData.appLanguage);
        Assert.Equal(Scenes.GameScene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(GameSceneController.current);
        Assert.True(File.Exists(Path.Combine(game.Dir, "PlayerData.dat")));
        Assert.DoesNotContain("Exception", game.Log);
    }
}
