/// <summary>
/// Champion leaderboard of an earlier game; the value's name (ToString) is the id sent to the game service.
/// </summary>
public enum AsteringsLeaderboardsGlobalID
{
    LeadAsteringsChampion
}
