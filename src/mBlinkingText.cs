using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class mBlinkingText : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI TextToBlink;

    bool CanBlink = true;
    private void OnEnable()
    {
        // Reset so re-enabling restarts blinking.
        CanBlink = true;
        StartCoroutine(BlinkingCycle());
    }
    private void OnDisable()
    {
        CanBlink = false;
        StopCoroutine(BlinkingCycle());
    }
    /// <summary>
    /// Visible 1.5 s, hidden 0.5 s, a 2 s cycle.
    /// </summary>
    IEnumerator BlinkingCycle()
    {
        while (CanBlink)
        {

            TextToBlink.enabled=true;
            yield return new WaitForSeconds(1.5f);
            TextToBlink.enabled = false;
            yield return new WaitForSeconds(0.5f);


        }
    }

}
