/*
 * Wires a UI button to the language select controller so a click passes its serialized action, and
 * fills the label from localized strings or fixed text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelectButton : MonoBehaviour
{
    [SerializeField] private LanguageSelectController mLanguageSelectController;
    [SerializeField] private Button mButton;
    [SerializeField] private string LocalizedString;
    [SerializeField] private string static_btn_text;
    [SerializeField] private Text buttonText;
    public string buttonAction;

    // Start is called before the first frame update
    void Start()
    {
        SetButtonListener(mButton, buttonAction);

        // Only an empty key falls back to static_btn_text; a null key still takes the localized
        // path.
        if (LocalizedString != string.Empty)
        {
            buttonText.text = MyLocalizedStrings.current.GetLocalizedString(LocalizedString);
        }
        else
        {
            buttonText.text = static_btn_text;
        }
    }

    void SetButtonListener(Button myButton, string myCommand)
    {
        myButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            // The field is read when the click happens, so later changes to buttonAction take
            // effect.
            mLanguageSelectController.BTN_SelectLanguage(buttonAction);
        });
    }
}
