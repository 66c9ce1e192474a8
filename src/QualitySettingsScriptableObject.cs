using UnityEngine;

/// <summary>
/// Graphics options of one quality set-up; AppSettingsGeneralManager picks the asset whose
/// QualitySetup is the current one.
/// </summary>
public class QualitySettingsScriptableObject : ScriptableObject
{
    public QualitySetUp QualitySetup;
    public bool MidGroundGraphics;
}
