/// <summary>
/// One screen of the app: the scene it loads, its start and update hooks, one transition to each
/// state and the commands sent by its scene's buttons and message windows.
/// </summary>
public interface IAppStates
{
    string SceneToLoadName { get; set; }

    void StartState();
    void UpdateState();

    void ToSplashScreenState();
    void ToMainPage();
    void ToGamePage();
    void ToLevelSelectPage();
    void ToShopPage();
    void ToLeaderboardsPage();
    void ToNewContentAvailableState();
    void ToLanguageSelectState();
    void ToAchievementsState();
    void ToAppSettingsPage();
    void ToTutorialPage();

    void ExecCommand(string Command);
}
