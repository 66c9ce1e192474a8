/*
 * Plays the configured sound, with an optional camera shake, when a collider tagged
 * SFX_PLAY_Collider enters this trigger; exiting does nothing.
 */
using UnityEngine;

public class InGameSFX_Trigger : MonoBehaviour
{
    [SerializeField] private InGameSFXManagerSoundTypes SoundType;

    [SerializeField] private bool DoShake;


    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("SFX_PLAY_Collider"))
        {
            InGameSFXManager.current.PlaySoundFromTrigger(SoundType, DoShake);

        }
    }

    private void OnTriggerExit(Collider other)
    {
    }
}
