using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// While enabled, a coroutine shows the text for 1.5 s then hides it for 0.5 s, repeating;
/// OnDisable clears CanBlink and stops the coroutine.
/// </summary>
public class mBlinkingText : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI TextToBlink;

    bool CanBlink = true;
    Coroutine blinking;
    private void OnEnable()
    {
        CanBlink = true;
        blinking = StartCoroutine(BlinkingCycle());
    }
    private void OnDisable()
    {
        CanBlink = false;
        StopCoroutine(blinking);
    }
    IEnumerator BlinkingCycle()
    {
        while (CanBlink)
        {

            // Each enable starts a new cycle here, so text left hidden by an earlier disable is
            // shown again.
            TextToBlink.enabled=true;
            yield return new WaitForSeconds(1.5f);
            TextToBlink.enabled = false;
            yield return new WaitForSeconds(0.5f);


        }
    }

}
