/*
 * Holds one level's generation setup: avatar color, the endless flag, a pseudo-random seed and an
 * inspector-reorderable ordered list of settings assets.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GenerativeSettingsList_Level_SO : ScriptableObject
{
    public Color AvatarMainColor;
    public bool AvatarColorIsDark;

    public bool isEndless = true;

    public int PseudoRandomSeed=1234;
    public int EndlessRestartIndex = 0;
    public bool isLevelGenerationBasedOnFlagsDrawn = false;
    [SubjectNerd.Utilities.Reorderable]
    public List<GenerativeModelSettings_SO> GenerativeSettingsList;
}
