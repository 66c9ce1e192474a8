/// <summary>
/// Feedback requested from HapticSystemInternalManager.DoFeedback.
/// </summary>
public enum HapticFeedbacksInGameType
{
    SelectionChange,
    ImpactLight,
    ImpactMedium,
    ImpactHeavy,
    Success,
    Warning,
    Failure,
    DefaultVibration,
    None
}
