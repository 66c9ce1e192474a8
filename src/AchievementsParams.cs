/// <summary>
/// Counters the achievements track (AchievementScriptableObject.Param). Stored by name in PlayerPrefs
/// and by ordinal in the achievement assets: add new values only at the end.
/// </summary>
public enum AchievementsParams
{
    Achievement_TotalMeows = 0
}
