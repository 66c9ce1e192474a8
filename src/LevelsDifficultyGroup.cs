/// <summary>
/// Difficulty list of the levels mode; Easy is 0, the value a fresh GamePageState starts with.
/// </summary>
public enum LevelsDifficultyGroup
{
    Easy = 0,
    Medium = 1,
    Hard = 2
}
