using UnityEngine;

/// <summary>
/// Legacy avatar data asset, listed by mAvatarsList (the game now uses HyperAvatarScriptableObject).
/// </summary>
public class AvatarScriptableObject : ScriptableObject
{
}
