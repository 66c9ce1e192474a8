/*
 * Passes a hit by an object tagged DestroyBGItemTrigger to the item's manager, which replaces and
 * removes the item.
 */
using UnityEngine;

public class BgEnvironmentItemTrigger : MonoBehaviour
{
    [SerializeField] private BgEnvironmentItemPrefabManager mBgEnvironmentItemPrefabManager;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DestroyBGItemTrigger"))
        {
            mBgEnvironmentItemPrefabManager.EnteredDestroyTrigger();
        }
    }
}
