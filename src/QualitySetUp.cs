/// <summary>
/// Quality chosen in the app settings. Saved (PlayerData.ActualQualitySetup): keep the order, add
/// new values only at the end.
/// </summary>
public enum QualitySetUp
{
    HighQuality = 0,
    BatterySaveQuality = 1,
    LowestQuality = 2
}
