/*
 * Connects a UI button to the main scene controller so a click sends its serialized action, and
 * sets the label from the localized string key.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainSceneButton : MonoBehaviour
{
    [SerializeField] private MainSceneController mMainSceneController;
    [SerializeField] private Button mButton;
    [SerializeField] private string LocalizedString;
    [SerializeField] private Text buttonText;
    public string buttonAction;
    // Start is called before the first frame update
    void Start()
    {
        SetButtonListener(mButton, buttonAction);
        // There is no fixed-text fallback here; the key is always looked up.
        buttonText.text = MyLocalizedStrings.current.GetLocalizedString(LocalizedString);
    }
    
    void SetButtonListener(Button myButton, string myCommand)
    {
        myButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            mMainSceneController.BTN_MainScene(buttonAction);
        });
    }
}
