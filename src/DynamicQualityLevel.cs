/// <summary>
/// Render-texture scale step of DynamicQualitySystemManager.
/// </summary>
public enum DynamicQualityLevel
{
    High,
    Normal,
    Low
}
