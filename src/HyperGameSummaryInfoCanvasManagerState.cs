/// <summary>
/// What the summary canvas is showing (HyperGameSummaryInfoCanvasManager.ShowCanvas).
/// </summary>
public enum HyperGameSummaryInfoCanvasManagerState
{
    GameReady,
    Revive,
    GameOver,
    LevelCompleted,
    EndlessGameOver
}
