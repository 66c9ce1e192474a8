/// <summary>
/// Game session mode. Saved in the BinaryFormatter files (ActualScore, HyperChallengeTrackedParamsSession):
/// keep the order, add new values only at the end. Normal is 0, the value a fresh GamePageState starts with.
/// </summary>
public enum GameMode
{
    Normal = 0,
    Endless = 1,
    Adventure = 2,
    Classic = 3
}
