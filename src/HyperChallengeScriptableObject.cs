using UnityEngine;


/// <summary>
/// Data for one challenge. Exactly one Check flag should be set. BuildChallengeInfoStatus tests
/// them in the order Over, Between, Equal.
/// </summary>
public class HyperChallengeScriptableObject : ScriptableObject
{
    public HyperChallengeType Type;
    public string StringID;
    public string MissionString;
    public string GameModeStringID = string.Empty; //leave empty to use any game_mode for the mission

    public HyperChallengeTrackedParameter ParameterToTrack;
    public bool ForceOnlyLastSession; //Count ONLY The params in the last Session


    public bool CheckIfOverParam_1;
    public bool CheckIfBetweenParam_1AndParam_2;
    public bool CheckIfEqualParam_1;

    public int Param_1 = -1; //Or Min
    public int Param_2 = -1; //Or Max

    public bool MustBeTakenInSubsequentSessions = false;
    public int SubSequentSessionsNeeded;

    public bool GiveRevive;
    public int RevivesToGive;
    public bool GiveResource_0;
    public int Resource_0ToGive;
    public bool GivePrizeSpinner;
    
}
