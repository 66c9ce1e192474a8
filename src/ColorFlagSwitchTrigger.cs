/*
 * Forwards trigger entries from objects tagged "Player" to its switch manager and ignores every
 * other collider.
 */
using UnityEngine;

public class ColorFlagSwitchTrigger : MonoBehaviour
{
    [SerializeField]
    ColorFlagSwitchManager mColorFlagSwitchManager;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            mColorFlagSwitchManager.SwitchTriggerEntered();
        }
    }
} // end ColorFlagSwitchTrigger
