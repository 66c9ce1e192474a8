/*
 * Makes the challenge button's icon blink while HyperChallengeSystemGeneralManager reports a
 * new-challenge notification. A polling coroutine checks once a second and starts or ends the
 * blink. The blink loop runs while isBlinking is true, hiding the icon for 0.3 s and showing it
 * for 0.7 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HyperChallengeButtonManager : MonoBehaviour
{
    Image ButtonIcon;
    bool isBlinking;
    Color OnColor = new Color (1,1,1,1);
        Color OffColor = new Color(1,1,1,0);

    private void OnEnable()
    {
        // The flag is reset on enable because OnDisable stops every coroutine, including any blink
        // that was running.
        isBlinking = false;
        ButtonIcon = gameObject.GetComponent<Button>().image;
        StartCoroutine(CheckIfShouldBlinkCycle());
    }

    private void OnDisable()
    {
        isBlinking = false;
         StopAllCoroutines();
        // A blink stopped in its hidden phase would leave the icon transparent.
        ButtonIcon.color = OnColor;
    }

    private IEnumerator CheckIfShouldBlinkCycle()
    {
        while (true)
        {
            if(HyperChallengeSystemGeneralManager.current.isNotificationOfNewChallengeActive() && (isBlinking == false))
            {
                isBlinking = true;
                StartCoroutine(BlinkCycle());
            }
            else if((HyperChallengeSystemGeneralManager.current.isNotificationOfNewChallengeActive() == false) && (isBlinking == true))
            {
                // Clearing isBlinking is what ends the blink loop, at its next check once the
                // current off/on cycle finishes.
                isBlinking = false;
                StopCoroutine(BlinkCycle());
            }

            yield return new WaitForSeconds(1f);
        }
    }

    private IEnumerator BlinkCycle()
        {
           while(isBlinking)
           {
                ButtonIcon.color = OffColor;

                yield return new WaitForSeconds(0.3f);

                ButtonIcon.color = OnColor;

                yield return new WaitForSeconds(0.7f);
           }
        }
}
