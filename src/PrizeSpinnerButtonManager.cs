/*
 * Makes a button's image blink while the prize spinner reports a prize as available. A coroutine
 * checks availability once a second and starts or ends a blink coroutine, and the two share
 * isBlinking as the flag that keeps the blink loop running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PrizeSpinnerButtonManager : MonoBehaviour {
    private Image ButtonIcon;
    private bool isBlinking;
    private Color OnColor = new Color(1, 1, 1, 1);
    private Color OffColor = new Color(1, 1, 1, 0);

    private void OnEnable() {
        isBlinking = false;
        // Needs a Button on the same GameObject; the blink only changes that image's alpha.
        ButtonIcon = gameObject.GetComponent<Button>().image;
        StartCoroutine(CheckPrizeCycle());
    }

    private void OnDisable() {
        isBlinking = false;
        StopAllCoroutines();
    }

    private IEnumerator CheckPrizeCycle() {
        while (true) {
            if (PrizeSpinnerGeneralManager.current.isPrizeAvailable() && !isBlinking) {
                isBlinking = true;
                StartCoroutine(BlinkCycle());
            }
            else if (!PrizeSpinnerGeneralManager.current.isPrizeAvailable() && isBlinking) {
                isBlinking = false;
                StopCoroutine(BlinkCycle());
            }

            yield return new WaitForSeconds(1);
        }
    }

    private IEnumerator BlinkCycle() {
        // Each pass lasts one second, 0.3 s hidden then 0.7 s visible, and ends visible, so a loop
        // that exits at this check leaves the icon shown.
        while (isBlinking) {
            ButtonIcon.color = OffColor;
            yield return new WaitForSeconds(0.3f);
            ButtonIcon.color = OnColor;
            yield return new WaitForSeconds(0.7f);
        }
    }
}
