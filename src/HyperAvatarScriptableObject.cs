/*
 * Data asset describing one avatar: its ID, icon, prefab, material, textures, tints, trail
 * settings, control settings and engine sound parameters. HyperAvatarManager and the avatar
 * selection screen read these assets and match them by AvatarStringID.
 */
using UnityEngine;
using UnityEngine.UI;

public class HyperAvatarScriptableObject : ScriptableObject
{
    
    
    public bool isSpecial;
    public bool UseTextureBIfAvatarColorIsDark;
    /// <summary>
    /// Raw ID; HyperAvatarManager adds its prefix to it for lock checks and prefab lookups.
    /// </summary>
    public string AvatarStringID;
    public Sprite AvatarIcon;
    public GameObject AvatarPrefab;
    public Material AvatarMaterial;
    public Texture TextureA;
    public Texture TextureB;
    public Color AvatarTint_A;
    public Color AvatarTint_B;
    public Color ColorA;
    public Color ColorB;
    public Gradient Gradient_A;
    public Gradient Gradient_B;
    public AnimationCurve TrailCurve;
    public Color TrailMaterialColor;

    public AvatarControlSettings_SO AvatarControls;

    //Sounds system
    public bool PlayEngineSound;
    public AudioClip EngineSoundLoop;
    /// <summary>
    /// Default engine sound values, which each asset can override in the inspector.
    /// </summary>
    public float EngineSoundVolume = 0.35f;
    public float MinEnginePitch = 0.5f;
    public float MaxEnginePitch = 1.3f;
    public float MinEngineSoundSpeed = 1.3f;
    public float MaxEngineSoundSpeed = 5f;
}
