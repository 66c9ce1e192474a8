/// <summary>
/// Fake-touch holder kept for InputHelper.lastFakeTouch (never used).
/// </summary>
public class TouchCreator
{
}
