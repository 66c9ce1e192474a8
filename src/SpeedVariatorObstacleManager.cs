/*
 * Makes a trigger zone that changes the cylinder speed while the player is inside. On entry it
 * applies SpeedVariation over SpeedVariationTimeIn, plays the entry sound and can shake the
 * camera.
 */
using DG.Tweening;
using UnityEngine;

public class SpeedVariatorObstacleManager : MonoBehaviour
{
    [SerializeField]
    private InGameSFXManagerSoundTypes inSound;
    [SerializeField]
    private InGameSFXManagerSoundTypes OutSound;
    [SerializeField]
    private float SpeedVariation = 0.7f;
    [SerializeField]
    private float SpeedVariationTimeIn = 0.1f;
    [SerializeField]
    private float SpeedVariationTimeOut = 1.5f;
    [SerializeField]
    private bool DoShake = true;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            MainCylinderController.current.SetSpeedVariationObstacle(SpeedVariation,SpeedVariationTimeIn);
            InGameSFXManager.current.PlaySound(inSound);
            if (DoShake)
            {
                GameCameraManager.current.AlmostHitShake();
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // On exit the variation goes back to zero over the longer SpeedVariationTimeOut, so
            // speed recovers more slowly than it changed.
            MainCylinderController.current.SetSpeedVariationObstacle(0, SpeedVariationTimeOut);
        }
    }
}
