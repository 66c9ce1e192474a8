/// <summary>
/// Who asks InGameTimeScaleManager for a time-scale change; decides which requests may override which.
/// </summary>
public enum InGameTimeScaleManagerRequestType
{
    GameSceneController,
    MechanicBulletTime,
    InGameEvent,
    GameStatusChange
}
