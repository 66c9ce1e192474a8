/// <summary>
/// Splash screen state: the app starts here, before the first screen is chosen.
/// </summary>
public class SplashScreenPageState : AppStateBase
{
    public SplashScreenPageState(AppStatesManager AppStatesManager) : base(AppStatesManager, "SplashScreen", false)
    {
    }
}
