/*
 * Shows a flag for the current language on an Image and, when clicked, sends the player to the
 * settings state through the app controller found by tag.
 */
using UnityEngine;

public class LanguageButton : MonoBehaviour
{
    [SerializeField] private Sprite FlagIT;
    [SerializeField] private Sprite FlagEN;
    [SerializeField] private Sprite FlagDE;
    [SerializeField] private Sprite FlagSP;
    [SerializeField] private Sprite FlagFR;
    [SerializeField] private UnityEngine.UI.Image myFlag;

    private m_AppController mAppController;

    // Start is called before the first frame update
    void Start()
    {
        // If no object carries the tag, this chain throws, so the tagged controller must already
        // exist when Start runs.
        mAppController = GameObject.FindGameObjectWithTag("mAppController").GetComponent<m_AppController>();
        // Any language code without a case below leaves the Image showing whatever sprite it
        // already had.
        switch (MyLocalizedStrings.current.selectedLanguage)
        {
            case "IT":
                myFlag.sprite = FlagIT;
                break;
            case "EN":
                myFlag.sprite = FlagEN;
                break;
            case "DE":
                myFlag.sprite = FlagDE;
                break;
            case "SP":
                myFlag.sprite = FlagSP;
                break;
            case "FR":
                myFlag.sprite = FlagFR;
                break;
        }
    }

    public void ChangeLanguage()
    {
        mAppController.OpenSettingsScene();
    }
}
