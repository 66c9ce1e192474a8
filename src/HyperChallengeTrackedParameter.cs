/// <summary>
/// Session parameter a challenge tracks. Saved (HyperChallengeTrackedParamItem) and stored in the
/// challenge assets: keep the order, add new values only at the end.
/// </summary>
public enum HyperChallengeTrackedParameter
{
    Score = 0,
    Gates = 1,
    Combo = 2,
    EndlessSector = 3,
    Stars = 4,
    LevelsCompleted = 5,
    TurboMaxCharge = 6,
    TurboRelease = 7
}
