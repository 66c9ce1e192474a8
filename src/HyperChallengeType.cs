/// <summary>
/// Kind of challenge (asset field HyperChallengeScriptableObject.Type; no code reads it yet).
/// </summary>
public enum HyperChallengeType
{
    Standard = 0
}
