/// <summary>
/// One value per state class; ToString() gives the name m_AppController.BTN_MainMenu expects.
/// </summary>
public enum AppState
{
    SplashScreenPageState,
    MainPageState,
    GamePageState,
    LevelSelectPageState,
    ShopPageState,
    LeaderboardsPageState,
    NewContentAvailableState,
    LanguageSelectState,
    AchievementsPageState,
    AppSettingsState,
    TutorialSceneState
}
