/*
 * Plays a punch rotation on a linked object and a hit sound when a left bump, right bump or player
 * collider enters this trigger. A hasAlreadyHit flag blocks further hits until ResetHit clears it
 * 0.9 seconds later.
 */
using DG.Tweening;
using UnityEngine;

public class ItemHitAnimationManager : MonoBehaviour
{
    [SerializeField] GameObject ObjectToAnimate;
    private bool hasAlreadyHit = false;
    /// <summary>
    /// Axis for the punch, scaled by bumpStrenght or KillStrenght. With the defaults, a left bump
    /// punches 20 degrees around z.
    /// </summary>
    [SerializeField] Vector3 animationAxisVector = new Vector3(0, 0, 1);
    [SerializeField] float bumpStrenght = 20;
    [SerializeField] float KillStrenght = 75;
    [SerializeField] InGameSFXManagerSoundTypes HitSoundFX = InGameSFXManagerSoundTypes.FlagHit;

    private void OnTriggerEnter(Collider other)
    {
        if (hasAlreadyHit)
        {
            return;
        }

        // Hits during game over or pause are ignored without setting the flag, so the next trigger
        // after resuming still counts.
        if (GameSceneController.current.isGameOver || GameSceneController.current.isGamePaused)
        {
            return;
        } 

        if (other.gameObject.CompareTag("LeftBump"))
        {
            hasAlreadyHit = true;
            // The punch lasts 1.9 s but the flag clears after 0.9 s, so a new bump can start
            // another punch while this one is still playing.
            ObjectToAnimate.transform.DOPunchRotation(animationAxisVector * bumpStrenght, 1.9f, 9, 1).SetEase(Ease.InOutElastic);
            InGameSFXManager.current.PlaySoundFromTrigger(HitSoundFX, true);
            Invoke("ResetHit", 0.9f);
        }
        else if (other.gameObject.CompareTag("RightBump"))
        {
            hasAlreadyHit = true;
            // The -1 mirrors the left bump. With the defaults this is a 20 degree punch around the
            // negative z axis.
            ObjectToAnimate.transform.DOPunchRotation(animationAxisVector * bumpStrenght * -1, 1.9f, 9, 1).SetEase(Ease.InOutElastic);
            InGameSFXManager.current.PlaySoundFromTrigger(HitSoundFX, true);
            Invoke("ResetHit", 0.9f);
        }

        else if (other.gameObject.CompareTag("Player"))
        {
            hasAlreadyHit = true;
            // A player hit uses KillStrenght (75 by default), a 3 s duration and 15 vibrations,
            // for a stronger shake than a bump.
            ObjectToAnimate.transform.DOPunchRotation(animationAxisVector * KillStrenght, 3, 15, 1).SetEase(Ease.InOutElastic);
            InGameSFXManager.current.PlaySoundFromTrigger(HitSoundFX, true);
            Invoke("ResetHit", 0.9f);
        }


    }

    /// <summary>
    /// Called by name through Invoke, so renaming it without changing the strings stops the flag
    /// from ever clearing.
    /// </summary>
    private void ResetHit()
    {
        hasAlreadyHit = false;
    }
}
