/// <summary>
/// Achievements screen state.
/// </summary>
public class AchievementsPageState : AppStateBase
{
    public AchievementsPageState(AppStatesManager AppStatesManager) : base(AppStatesManager, "AchievementsScene", true)
    {
    }
}
