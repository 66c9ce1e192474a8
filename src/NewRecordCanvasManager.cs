/*
 * Shows a new-record canvas with confetti and a sound, and hides both again on request. Awake
 * registers the singleton, hides everything and fills the label from the localized string
 * labelNewRecord, so MyLocalizedStrings.current must already be set.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewRecordCanvasManager : MonoBehaviour
{

    public static NewRecordCanvasManager current;
    [SerializeField]
    Canvas recordCanvas;
    [SerializeField]
    Text RecordLabelText;
    [SerializeField]
    GameObject Confetti_GO;

    [SerializeField]
    AudioSource newRecordSound;

    void Awake()
    {
        current = this;
        InitMe();
    }

    void InitMe()
    {
        HideAll();
        RecordLabelText.text = MyLocalizedStrings.current.GetLocalizedString("labelNewRecord");
    }

    public void ShowNewRecordAnimations()
    {
        recordCanvas.gameObject.SetActive(true);
        Confetti_GO.SetActive(true);
        // The pitch is drawn between 0.8 and 1.1, so repeated records do not sound identical.
        newRecordSound.pitch = Random.Range(0.8f, 1.1f);
        newRecordSound.Play();
    }



    public void HideAll()
    {
        recordCanvas.gameObject.SetActive(false);
        Confetti_GO.SetActive(false);
    }

}
