/*
 * Coordinates the coloured switches and sectors. A switch press for one colour index makes every
 * registered sector of that colour open and every registered switch of that colour show its OFF
 * material, then plays a sound and a haptic pulse. It also supplies the ON and OFF materials by
 * colour index to the sectors and switches.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorFlagManager : MonoBehaviour
{

    [SerializeField]
    List<Material> ColorON_MaterialsList;

    [SerializeField]
    List<Material> ColorOFF_MaterialsList;

    [SerializeField]
    List<ColorFlagSectorManager> SectorManagersList;

    [SerializeField]
    List<GameObject> FlagOkCollidersList;

    [SerializeField]
    List<ColorFlagSwitchManager> SwitchManagersList;

    float SwitchDistanceStep = 0.5f;


    void Awake()
    {
        InitMe();
    }

    void InitMe()
    {
    }

    /// <summary>
    /// Reached from a switch's trigger with that switch's own index, so only pieces sharing that
    /// colour react.
    /// </summary>
    public void SwitchClick(int ColIndex)
    {
        OpenSectorsByColorIndex(ColIndex);
        TurnOffSwitchesByColorIndex(ColIndex);

        InGameSFXManager.current.PlaySound(InGameSFXManagerSoundTypes.ColorSwitch);
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactMedium);

    }

    void OpenSectorsByColorIndex(int ColIndex)
    {
        foreach (ColorFlagSectorManager mColorFlagSectorManager in SectorManagersList)
        {
            mColorFlagSectorManager.SetSectorOFFbyColorIndex(ColIndex);
        }

    }

    void TurnOffSwitchesByColorIndex(int ColIndex)
    {
        foreach (ColorFlagSwitchManager mSwitch in SwitchManagersList)
        {
            mSwitch.SetSwitchOFF(ColIndex);
        }

    }

    #region GET_SET
    /// <summary>
    /// Indexes the list directly, so each colour index used by a sector or switch needs an entry in
    /// both material lists or the lookup throws.
    /// </summary>
    public Material GetMaterial_ON_ByColorIndex(int ColIndex)
    {
        return ColorON_MaterialsList[ColIndex];
    }

    public Material GetMaterial_OFF_ByColorIndex(int ColIndex)
    {
        return ColorOFF_MaterialsList[ColIndex];
    }
    #endregion
}
