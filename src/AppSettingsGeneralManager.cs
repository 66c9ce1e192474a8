using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The app settings in force: haptics, difficulty, quality set-up and device orientation, read
/// from MyDataManager.playerData and written back there when asked to save. Lives on the app root,
/// so the game scene finds it set up.
/// </summary>
public class AppSettingsGeneralManager : MonoBehaviour
{
    public static AppSettingsGeneralManager current;

    public bool HapticFeedback = true;
    public int DifficultyLevel;
    public QualitySetUp currentQualitySetup;
    public string DeviceOrientation = "Portrait";

    /// <summary>
    /// Not in the player data: set in the Inspector.
    /// </summary>
    public bool ActivateColorCorrection = true;

    [SerializeField] private int TargetFrameRate = 60;

    /// <summary>
    /// One asset per quality set-up.
    /// </summary>
    [SerializeField] private List<QualitySettingsScriptableObject> QualitySettingsList = new List<QualitySettingsScriptableObject>();

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Reads the settings from the player data and applies them; with ApplyDeviceOrientation the
    /// saved orientation is applied too.
    /// </summary>
    public void initAppSettings(bool ApplyDeviceOrientation)
    {
        PlayerData playerData = MyDataManager.playerData;
        HapticFeedback = playerData.HapticFeedback;
        DifficultyLevel = playerData.DifficultyLevel;
        currentQualitySetup = playerData.ActualQualitySetup;

        Application.targetFrameRate = TargetFrameRate;

        if (ApplyDeviceOrientation) SetDeviceOrientation(playerData.DeviceOrientation, false);

        Debug.Log("AppSettingsGeneralManager initAppSettings HapticFeedback:" + HapticFeedback + " DifficultyLevel:" + DifficultyLevel + " QualitySetup:" + currentQualitySetup + " DeviceOrientation:" + DeviceOrientation);
    }

    /// <summary>
    /// orientation is a ScreenOrientation name ("Portrait", "LandscapeLeft", ...); with save it is
    /// kept in the player data.
    /// </summary>
    public void SetDeviceOrientation(string orientation, bool save)
    {
        ScreenOrientation screenOrientation;
        if (string.IsNullOrEmpty(orientation) || !Enum.TryParse(orientation, out screenOrientation))
        {
            Debug.LogWarning("AppSettingsGeneralManager SetDeviceOrientation: unknown orientation " + orientation);
            return;
        }

        DeviceOrientation = orientation;
        Screen.orientation = screenOrientation;

        if (save)
        {
            MyDataManager.playerData.DeviceOrientation = orientation;
            MyDataManager.current.SavePlayerData();
        }
    }

    public void SetHapticFeedback(bool on, bool save)
    {
        HapticFeedback = on;

        if (save)
        {
            MyDataManager.playerData.HapticFeedback = on;
            MyDataManager.current.SavePlayerData();
        }
    }

    public void SetQualitySetUp(QualitySetUp setup, bool save)
    {
        currentQualitySetup = setup;

        if (save)
        {
            MyDataManager.playerData.ActualQualitySetup = setup;
            MyDataManager.current.SavePlayerData();
        }
    }


    public QualitySettingsScriptableObject GetCurrentQualitySettingsScriptableObject()
    {
        if (QualitySettingsList != null)
        {
            foreach (QualitySettingsScriptableObject settings in QualitySettingsList)
            {
                if (settings != null && settings.QualitySetup == currentQualitySetup) return settings;
            }
        }

        // Senza l'asset giusto: impostazioni vuote (niente midground), così la scena parte lo stesso.
        Debug.LogWarning("AppSettingsGeneralManager: no quality settings asset for " + currentQualitySetup);
        return ScriptableObject.CreateInstance<QualitySettingsScriptableObject>();
    }
}
