/// <summary>
/// Named modes compared against GamePageState.CurrentGameMode. RPGMODE is the mode that shows the
/// tutorial tips on its first level: the levels (Normal) mode, the one a new player starts in.
/// </summary>
public static class GameModeType
{
    public const GameMode RPGMODE = GameMode.Normal;
}
