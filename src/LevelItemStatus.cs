/// <summary>
/// State of a level in the level-select list.
/// </summary>
public enum LevelItemStatus
{
    Completed,
    NotCompleted,
    Unlockable,
    Locked
}
