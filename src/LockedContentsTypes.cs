/// <summary>
/// Legacy content kinds; the names build the content codes ("Avatar_x", "Planet_1@Level_2"), so they
/// must not change.
/// </summary>
public enum LockedContentsTypes
{
    Avatar,
    Planet,
    Level
}
