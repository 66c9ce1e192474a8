/// <summary>
/// Effects played by InGameSFXManager.PlaySound. Stored in prefabs (InGameSFX_Trigger,
/// ItemHitAnimationManager, SpeedVariatorObstacleManager): add new values only at the end.
/// </summary>
public enum InGameSFXManagerSoundTypes
{
    GenericSound = 0,
    FlagHit = 1,
    CoinCollect = 2,
    DogsSound = 3,
    SnowHit = 4,
    GearSound = 5,
    IceSpray = 6,
    HellBladeSound = 7,
    SnowSpray = 8,
    LaserSound = 9,
    LoaderOnSound = 10,
    ChamferBoxSound = 11,
    Magnet = 12,
    ColorSwitch = 13,
    AvatarBump = 14,
    HammerSound = 15
}
