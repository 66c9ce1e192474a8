/*
 * Tells the flag's manager that the player passed through the flag's missed zone.
 */
using UnityEngine;

public class FlagMissedColliderManager : MonoBehaviour
{
    [SerializeField] private FlagPrefabManager FlagPrefabManager;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            FlagPrefabManager.FlagMissed();
        }
    }
}
