using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// While enabled, a coroutine activates ObjToBlink for 1.5 s then deactivates it for 0.5 s,
/// repeating; OnDisable clears CanBlink and stops the coroutine.
/// </summary>
public class mBlinkngObject : MonoBehaviour
{
    [SerializeField] GameObject ObjToBlink;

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

            // Each enable starts at this step, so an object left inactive by a disable is shown
            // again.
            ObjToBlink.SetActive(true);
            yield return new WaitForSeconds(1.5f);
            ObjToBlink.SetActive(false);
            yield return new WaitForSeconds(0.5f);


        }
    }

}
