/// <summary>
/// Kind of floating in-game text; picks its colour (InGameContextualItemPrefabManager.SetAndStartItem).
/// </summary>
public enum InGameContextualItemType
{
    GemsValue,
    PwrUP,
    PwrUp_2x,
    PwrUp_3x,
    PwrUp_CollectAllVolume
}
