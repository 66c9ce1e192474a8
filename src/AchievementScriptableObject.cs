using UnityEngine;

/// <summary>
/// Data asset for one achievement: unlocked when the tracked counter (Param) reaches Target; pays
/// Gems and Score on the new-content screen. StringID is the key of everything else: the
/// localised description (AchievementsManager.LocalizedStrings_StringIDPrefix + StringID) and reason
/// (... + "_Reason"), the saved unlock flag and, unless GameServicesID is set, the game-services id.
/// </summary>
public class AchievementScriptableObject : ScriptableObject
{
    public string StringID;
    public string GameServicesID;
    public AchievementsParams Param;
    public int Target = 1;
    public int Gems;
    public int Score;
    public Texture Icon;

    public string GetGameServicesID()
    {
        return string.IsNullOrEmpty(GameServicesID) ? StringID : GameServicesID;
    }
}
