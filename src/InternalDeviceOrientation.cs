/// <summary>
/// Screen orientation as the UI adaptation sees it.
/// </summary>
public enum InternalDeviceOrientation
{
    Vertical,
    Horizontal
}
