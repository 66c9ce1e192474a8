/// <summary>
/// Global leaderboard; the value's name (ToString) is the id sent to the game service.
/// </summary>
public enum GeometrySlalomLeaderboardsGlobalID
{
    GeometrySlalomGlobalLead
}
