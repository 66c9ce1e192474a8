using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// App-wide UI sounds and menu music, on the app root so it outlives scene loads. Sounds follow
/// the player's SFX switch, music the music switch.
/// </summary>
public class mSoundsManager : MonoBehaviour
{
    public static mSoundsManager current;

    [SerializeField] private AudioSource AppSoundsSource;
    [SerializeField] private AudioSource MusicSource;

    /// <summary>
    /// The UI sounds, found by clip name ("ElectricClick", "SuccessBeep1", "internalBTNBeep", "Coin1", "Autofocus").
    /// </summary>
    [SerializeField] private List<AudioClip> AppSoundsList = new List<AudioClip>();

    void Awake()
    {
        current = this;
    }

    public void PlayAppSound(string soundName)
    {
        if (!MyDataManager.playerData.ActivateSFX) return;

        Debug.Log("mSoundsManager PlayAppSound: " + soundName);

        AudioClip clip = null;
        if (AppSoundsList != null) clip = AppSoundsList.Find(c => c != null && c.name == soundName);
        if (clip == null || AppSoundsSource == null) return;

        AppSoundsSource.clip = clip;
        AppSoundsSource.Play();
    }

    public void PlayMusic()
    {
        if (MusicSource == null) return;

        if (!MyDataManager.playerData.ActivateMusic)
        {
            StopMusic();
            return;
        }

        // Se la musica sta già suonando non la fa ripartire.
        if (!MusicSource.isPlaying)
        {
            MusicSource.Play();
            Debug.Log("mSoundsManager PlayMusic");
        }
    }

    public void StopMusic()
    {
        if (MusicSource != null && MusicSource.isPlaying)
        {
            MusicSource.Stop();
            Debug.Log("mSoundsManager StopMusic");
        }
    }
}
