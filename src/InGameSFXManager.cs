/*
 * Plays sound effects by mapping each sound type to one of nine serialized audio sources, with
 * several types sharing a source and a pitch range. A static reference to the instance lets other
 * scripts such as the trigger call it without a link. Each play randomizes the pitch and calls
 * Play, and calling Play on a source that is already sounding starts it over, so types sent to the
 * same source cut each other off. Callers from triggers can also ask for a camera shake after the
 * sound.
 */
using UnityEngine;




public class InGameSFXManager : MonoBehaviour
{
    public static InGameSFXManager current;

    [SerializeField] private AudioSource SFXSource_0;//whoosh/shot
    [SerializeField] private AudioSource SFXSource_1;//PAD
    [SerializeField] private AudioSource SFXSource_2;// Flash
    [SerializeField] private AudioSource SFXSource_3;//hit2
    [SerializeField] private AudioSource SFXSource_4;//hit3
    [SerializeField] private AudioSource SFXSource_5;//power up 01
    [SerializeField] private AudioSource SFXSource_6;//magnet
    [SerializeField] private AudioSource SFXSource_7;//color switch
    [SerializeField] private AudioSource SFXSource_8;//avatar bump / eletric bolt







    void Awake()
    {
        
        // Each Awake overwrites the static reference, so with several instances the last one to
        // wake serves every caller.
        current = this;
    }


    /// <summary>
    /// The float overload of Random.Range includes both bounds, so a pitch lands anywhere from,
    /// e.g., 0.8 to 1.0; a sound type without a case here plays nothing.
    /// </summary>
    public void PlaySound(InGameSFXManagerSoundTypes SoundToPlay)
    {
        switch (SoundToPlay)
        {
            case InGameSFXManagerSoundTypes.GenericSound:
            case InGameSFXManagerSoundTypes.FlagHit:
                // Set before every play so the effect keeps sounding while PauseMusic holds
                // AudioListener.pause at true.
                SFXSource_0.ignoreListenerPause = true;
                SFXSource_0.pitch = Random.Range(0.8f,1f);
                SFXSource_0.Play();
                break;

            case InGameSFXManagerSoundTypes.CoinCollect:
                SFXSource_1.ignoreListenerPause = true;
                SFXSource_1.pitch = Random.Range(1.1f, 1.2f);
                SFXSource_1.Play();
                break;

            case InGameSFXManagerSoundTypes.DogsSound:
            case InGameSFXManagerSoundTypes.SnowHit:
                SFXSource_2.ignoreListenerPause = true;
                SFXSource_2.pitch = Random.Range(0.7f, 1.2f);
                SFXSource_2.Play();
                break;

            case InGameSFXManagerSoundTypes.GearSound:
            case InGameSFXManagerSoundTypes.IceSpray:
            case InGameSFXManagerSoundTypes.HammerSound:
                SFXSource_3.ignoreListenerPause = true;
                SFXSource_3.pitch = Random.Range(0.9f, 1.1f);
                SFXSource_3.Play();
                break;

            case InGameSFXManagerSoundTypes.HellBladeSound:
            case InGameSFXManagerSoundTypes.SnowSpray:
                SFXSource_4.ignoreListenerPause = true;
                SFXSource_4.pitch = Random.Range(0.85f, 1.1f);
                SFXSource_4.Play();
                break;

            case InGameSFXManagerSoundTypes.LaserSound:
            case InGameSFXManagerSoundTypes.LoaderOnSound:
                SFXSource_5.ignoreListenerPause = true;
                SFXSource_5.pitch = Random.Range(0.85f, 1.1f);
                SFXSource_5.Play();
                break;
            // Shares source 0 with GenericSound and FlagHit but uses a lower pitch range, so these
            // three interrupt each other when played close together.
            case InGameSFXManagerSoundTypes.ChamferBoxSound:
                SFXSource_0.ignoreListenerPause = true;
                SFXSource_0.pitch = Random.Range(0.8f, 0.9f);
                SFXSource_0.Play();
                break;


            case InGameSFXManagerSoundTypes.Magnet:
                SFXSource_6.ignoreListenerPause = true;
                SFXSource_6.pitch = Random.Range(0.8f, 0.9f);
                SFXSource_6.Play();
                break;


            case InGameSFXManagerSoundTypes.ColorSwitch:
                SFXSource_7.ignoreListenerPause = true;
                SFXSource_7.pitch = Random.Range(0.8f, 1.1f);
                SFXSource_7.Play();
                break;

            case InGameSFXManagerSoundTypes.AvatarBump:
                SFXSource_8.ignoreListenerPause = true;
                SFXSource_8.pitch = Random.Range(0.7f, 1f);
                SFXSource_8.Play();
                break;



        }
    }

    /// <summary>
    /// The shake, when asked for, follows the sound and goes through GameCameraManager.current.
    /// </summary>
    public void PlaySoundFromTrigger(InGameSFXManagerSoundTypes SoundToPlay, bool DoShake = false)
    {
        PlaySound(SoundToPlay);
        if(DoShake)
        {
            GameCameraManager.current.DoObstacleShake();
        }
    }

}
