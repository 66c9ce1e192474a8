/// <summary>
/// App settings screen state. Opening the language picker from here brings the player back to settings.
/// </summary>
public class AppSettingsState : AppStateBase
{
    public AppSettingsState(AppStatesManager AppStatesManager) : base(AppStatesManager, "AppSettingsScene", true)
    {
    }

    public override void ToLanguageSelectState()
    {
        // Dopo la scelta della lingua si torna alle impostazioni.
        appStatesManager.languageSelectState.ReturnToAppSettingsPage = true;
        base.ToLanguageSelectState();
    }
}
