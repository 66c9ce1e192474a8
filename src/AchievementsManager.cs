using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks the achievement counters (PlayerPrefs), unlocks each achievement when its counter reaches
/// the target, reports it to game services and queues it on the new-content screen
/// (type Achievement, Content_Params = StringID, IDArray[0] = index in AchievementsList).
/// </summary>
public class AchievementsManager : MonoBehaviour
{
    public static AchievementsManager current;

    /// <summary>
    /// Prefix + StringID is the localisation key of an achievement's description.
    /// </summary>
    public string LocalizedStrings_StringIDPrefix = "Achievement_";

    [SerializeField] List<AchievementScriptableObject> AchievementsList = new List<AchievementScriptableObject>();

    const string DataPrefix = "AchievementsManager_";

    void Awake()
    {
        current = this;
    }

    public int GetParamValue(AchievementsParams param)
    {
        return PlayerPrefs.GetInt(DataPrefix + "Param_" + param.ToString(), 0);
    }

    public bool IsAchievementUnlocked(string stringId)
    {
        return PlayerPrefs.GetInt(DataPrefix + "Unlocked_" + stringId, 0) == 1;
    }

    /// <summary>
    /// Adds delta to the counter and unlocks every achievement on it whose target is reached.
    /// </summary>
    public void UpdateParam(AchievementsParams param, int delta)
    {
        int value = GetParamValue(param) + delta;
        PlayerPrefs.SetInt(DataPrefix + "Param_" + param.ToString(), value);

        for (int i = 0; i < AchievementsList.Count; i++)
        {
            AchievementScriptableObject ach = AchievementsList[i];
            if (ach == null || ach.Param != param || IsAchievementUnlocked(ach.StringID)) continue;
            if (value >= System.Math.Max(1, ach.Target)) UnlockAchievement(ach, i);
        }
    }

    void UnlockAchievement(AchievementScriptableObject ach, int index)
    {
        PlayerPrefs.SetInt(DataPrefix + "Unlocked_" + ach.StringID, 1);
        Debug.Log("AchievementsManager: achievement unlocked " + ach.StringID);

        if (CrossPlatformNativesManager.current != null) CrossPlatformNativesManager.current.UnlockAchievement(ach.GetGameServicesID(), 100d);

        ContentAvailableItem newAchievement = new ContentAvailableItem();
        newAchievement.type = ContentAvailableType.Achievement;
        newAchievement.IDArray = new int[] { index };
        newAchievement.Content_Params = ach.StringID;
        newAchievement.Reason = ContentAvailabilityReason.NewlyAvailable;
        NewContentsAvailableGeneralManager.current.AddContentAvailable(newAchievement);
    }

    /// <summary>
    /// After sign-in: reports the local progress (percent of target, 100 once unlocked) of every
    /// achievement already started.
    /// </summary>
    public void CheckAndSyncAchievementsInGameServices()
    {
        if (CrossPlatformNativesManager.current == null) return;
        foreach (AchievementScriptableObject ach in AchievementsList)
        {
            if (ach == null) continue;
            double progress = IsAchievementUnlocked(ach.StringID) ? 100d : System.Math.Min(100d, GetParamValue(ach.Param) * 100d / System.Math.Max(1, ach.Target));
            if (progress > 0d) CrossPlatformNativesManager.current.UnlockAchievement(ach.GetGameServicesID(), progress);
        }
    }

    public AchievementScriptableObject getAch_SOFromStringID(string stringId)
    {
        foreach (AchievementScriptableObject ach in AchievementsList)
        {
            if (ach != null && ach.StringID == stringId) return ach;
        }
        Debug.Log("AchievementsManager: achievement not found " + stringId);
        return null;
    }

    public Texture GetAchievementIcon(string stringId)
    {
        AchievementScriptableObject ach = getAch_SOFromStringID(stringId);
        return (ach != null) ? ach.Icon : null;
    }

    /// <summary>
    /// Localised reason (key prefix + StringID + "_Reason"; an "@" in it becomes the target).
    /// </summary>
    public string GetAchReasonFromStringID(string stringId)
    {
        AchievementScriptableObject ach = getAch_SOFromStringID(stringId);
        if (ach == null) return string.Empty;
        return MyLocalizedStrings.current.GetLocalizedString(LocalizedStrings_StringIDPrefix + stringId + "_Reason").Replace("@", ach.Target.ToString());
    }

    /// <summary>
    /// The new-content screen recognises achievements by this placeholder's name; null for an
    /// unknown id, so the item is not shown.
    /// </summary>
    public GameObject GetAchPlaceHolderForNewContentsAvailable(string contentParams)
    {
        if (getAch_SOFromStringID(contentParams) == null) return null;
        return new GameObject("Achievement_PlaceHolder");
    }
}
