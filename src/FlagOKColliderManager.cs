/*
 * Tells the flag's manager that the player passed through the flag's taken zone.
 */
using UnityEngine;

public class FlagOKColliderManager : MonoBehaviour
{
    [SerializeField] private FlagPrefabManager FlagPrefabManager;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            FlagPrefabManager.FlagTaken();
        }
    }
}
