/*
 * Makes a collectible coin. When the player or either bump collider enters its trigger, it plays
 * the collect sound and a haptic tick, adds one coin, and slides the coin mesh away before
 * deactivating the object.
 */
using DG.Tweening;
using UnityEngine;

public class CoinColliderManager : MonoBehaviour
{
    [SerializeField]
    private Collider mCollider;
    [SerializeField]
    private GameObject CoinObject;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("LeftBump") || other.gameObject.CompareTag("RightBump")) 
        {
            InGameSFXManager.current.PlaySoundFromTrigger(InGameSFXManagerSoundTypes.CoinCollect, true);
            HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
            // Disabling the collider keeps the coin from counting twice while the slide runs.
            mCollider.enabled = false;
            CollectCoin();
        }
    }

    void CollectCoin()
    {
        CoinObject.transform.DOLocalMoveX(-2.0f, 1.50f)
                            .OnComplete(DestroyObject);
        InGameCanvasManager.current.AddCoin(1, false);
    }

    void DestroyObject()
    {
        gameObject.SetActive(false);
    }
}
