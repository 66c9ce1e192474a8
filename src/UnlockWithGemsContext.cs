/// <summary>
/// What the unlock-with-gems request is for.
/// </summary>
public enum UnlockWithGemsContext
{
    UnlockRingFromNewContentsAvailable
}
