/*
 * Marks the end piece of a level. When an object tagged Player enters, it switches the target
 * renderer to the on material, plays a heavy haptic and a click sound, and tells the scene
 * controller 0.1 seconds later.
 */
using UnityEngine;

public class EndPrefabColliderManager : MonoBehaviour
{
    [SerializeField] private Material ON_Material;
    [SerializeField] private Material OFF_Material;
    [SerializeField] private GameObject GameObjectToTurnON;

    void Awake()
    {
        GameObjectToTurnON.GetComponent<Renderer>().material = OFF_Material;
    }

    void TurnON()
    {
        GameObjectToTurnON.GetComponent<Renderer>().material = ON_Material;
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactHeavy);
        mSoundsManager.current.PlayAppSound("ElectricClick");
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Invoke("NotifyController", 0.1f);
            TurnON();
        }
    }

    void NotifyController()
    {
        GameSceneController.current.EnteredEndPrefab();
    }
}
