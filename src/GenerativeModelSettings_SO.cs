/*
 * Inspector asset holding one generation phase's parameters: which section, flag and other-item
 * geometries to pick from, spacing and run limits, and angle, aperture and rotation ranges. It
 * also carries colors, timing, speed and curve values. GenerativeModel copies most of them into
 * its own fields when the asset is applied.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GenerativeModelSettings_SO : ScriptableObject
{
    [Header("LEVEL END PREFAB:")]
    public bool isLevelEndSetting;
    /// <summary>
    /// Read only when isLevelEndSetting is set; a value of 5 gives four empty sections after the
    /// intro, then the end.
    /// </summary>
    public int StandardSectionsBeforeLevelEndPrefab=5;

    [Header("INTRO ZONE:")]
    public int StandardSectionsAtStart;
    public bool realSlalomAngles;

    /// <summary>
    /// Indexed at random for plain and item sections, so it needs at least one entry.
    /// </summary>
    public List<int> StandardSectionsIndexesList = new List<int>();

    public List<int> FlagsSectionsIndexesList = new List<int>();
    public Material Flag_Material_0;
    public Material Flag_Material_1;

    /// <summary>
    /// GenerativeModel takes the other-item type count from this list's Count.
    /// </summary>
    public List<int> OtherItemsSectionsIndexesList = new List<int>();
    [Header("OTHER ITEMS:")]
    public int OtherItemsTypesAvailable; 
    public bool CanOtherItemsBeSubsequent;
    public int MaxSubsequentOtherItems;

    [Header("DENSITY:")]
    public int MaxDistanceBetweenItems=5;
    public int MinDistanceBetweenItems=2;

    [Header("COMMON:")]
    public bool isAngleAbsolute=true;
    public float MaxAngle=50; public float MinAngle=-50;
    public float ItemRotationAmplification=5;
    public float MinAperture = 20; public float MaxAperture = 60;
    public int MaxFlagsBeforeOtherItem = 10; public int MinFlagsBeforeOtherItem = 2;

    [Header("ANIMATION:")]
    public bool CanAnimateSection;
    public float SectionRotationDuration=1;
    public float SectionRotationSpeed=15;

    [Header("COLORS:")]
    public HelixColorObject HelixColors;

    [Header("TIMING AND SPEED:")]
    public float ColorChangeDuration=2;
    public float SettingsDuration=20; public int FlagsForNextSettings=10;
    public float AvatarDefaultSpeed=1.7f; public float AvatarMaTurboSpeed=0.5f; public float NewSpeedReachTime=2;

    public float bend_x;
    public float bias_x;
    public float bend_y;
    public float bias_y;
    public float bend_z;
    public float bias_z;
    [Header("CURVED WORLD PARAMS:")]
    public float TimeToBend = 5;
}
