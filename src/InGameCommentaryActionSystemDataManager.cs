/*
 * Holds the combo and morale counters that the commentary system reads and writes, and stores five
 * of them in PlayerPrefs under keys made of a fixed prefix plus the field name. The score
 * multiplier is kept only in memory and is not saved; it starts at 1, and its update, reduce and
 * reset methods all leave it at 1 or above.
 */
using UnityEngine;
using DG.Tweening;

public class InGameCommentaryActionSystemDataManager : MonoBehaviour
{
    public static InGameCommentaryActionSystemDataManager current;

    string DataPrefix = "CommentaryActionSystemData_";

    public int TotalFlagsTaken = 0;
    public int FlagsFromLastCombo = 0;
    public int ComboIndex = 0;
    public int CurrentMorale = 0;
    public int MaxComboInThisSession = 0;    
    int ScoreMultiplier = 1;

    private void Awake()
    {
        current = this;
    }

    public void InitMe()
    {
        LoadData();        
    }

    public void ResetMorale()
    {
        CurrentMorale = 0;
    }

    public void ResetCombo()
    {
        TotalFlagsTaken = 0;
        FlagsFromLastCombo = 0;
        ComboIndex = 0;
        // Also clears the session best, unlike the commentary system's ClearCombo, which keeps it.
        MaxComboInThisSession = 0;
        ResetScoreMultiplier();
    }

    public void LoadData()
    {
        // Each field's current value is passed as the default, so a key that is not yet stored
        // leaves that field unchanged.
        TotalFlagsTaken = PlayerPrefs.GetInt(DataPrefix + "TotalFlagsTaken", TotalFlagsTaken);
        FlagsFromLastCombo = PlayerPrefs.GetInt(DataPrefix + "FlagsFromLastCombo", FlagsFromLastCombo);
        ComboIndex = PlayerPrefs.GetInt(DataPrefix + "ComboIndex", ComboIndex);
        CurrentMorale = PlayerPrefs.GetInt(DataPrefix + "CurrentMorale", CurrentMorale);
        MaxComboInThisSession = PlayerPrefs.GetInt(DataPrefix + "MaxComboInThisSession", MaxComboInThisSession);
    }

    public void SaveData()
    {
        // Writes only the values; PlayerPrefs.Save is not called here.
        PlayerPrefs.SetInt(DataPrefix + "TotalFlagsTaken", TotalFlagsTaken);
        PlayerPrefs.SetInt(DataPrefix + "FlagsFromLastCombo", FlagsFromLastCombo);
        PlayerPrefs.SetInt(DataPrefix + "ComboIndex", ComboIndex);
        PlayerPrefs.SetInt(DataPrefix + "CurrentMorale", CurrentMorale);
        PlayerPrefs.SetInt(DataPrefix + "MaxComboInThisSession", MaxComboInThisSession);
    }

    public void UpdateScoreMultiplier(int step)
    {
        ScoreMultiplier += step;
        if (ScoreMultiplier < 1)
        {
            ScoreMultiplier = 1;
        }
        Debug.Log("ScoreMultiplier UPDATED:" + ScoreMultiplier);
    }

    public int GetScoreMultiplier()
    {
        return ScoreMultiplier;
    }

    public void ReduceScoreMultiplierByFactor(int factor)
    {
        // Integer division rounds down and is then clamped: 5 / 2 gives 2, and 1 / 3 gives 0,
        // which becomes 1.
        ScoreMultiplier = ScoreMultiplier / factor;
        if (ScoreMultiplier < 1)
        {
            ScoreMultiplier = 1;
        }        
    }

    public void ResetScoreMultiplier()
    {
        ScoreMultiplier = 1;
    }


}
