/*
 * Shows the OFF material on the target renderer at Awake. On each player entry it tells
 * GameSceneController, swaps to the ON material, and plays a light haptic and a click sound.
 */
using UnityEngine;

public class StartPrefabColliderManager : MonoBehaviour
{
    [SerializeField] Material ON_Material;
    [SerializeField] Material OFF_Material;
    [SerializeField] GameObject GameObjectToTurnON;

    private void Awake()
    {
        GameObjectToTurnON.GetComponent<Renderer>().material = OFF_Material;
    }

    private void TurnON()
    {
        GameObjectToTurnON.GetComponent<Renderer>().material = ON_Material;
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactLight);
        mSoundsManager.current.PlayAppSound("ElectricClick");
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
                // The controller is notified before the visual switch, and the notification
                // repeats on every player entry.
                GameSceneController.current.EnteredStartPrefab();
                TurnON();
        }
    }
}
