/*
 * Builds confirmation messages for language choices and hands them to the app controller's message
 * window, and sends back-button presses to the state manager. Language buttons call
 * BTN_SelectLanguage with an action such as "LanguageDE", which picks the display name and a
 * confirm command such as "BTN_SET_LANG_DE". Awake must run before any button is pressed, since it
 * resolves both the app controller and its AppStatesManager.
 */
using UnityEngine;

public class LanguageSelectController : MonoBehaviour
{
    private m_AppController mAppController;
    private AppStatesManager mAppStatesManager;
    /// <summary>
    /// These are the names shown as the message text; they are serialized, so values set in the
    /// Inspector replace these defaults.
    /// </summary>
    [SerializeField] private string LangIT = "ITALIANO";
    [SerializeField] private string LangEN = "ENGLISH";
    [SerializeField] private string LangDE = "DEUTSCH";
    [SerializeField] private string LangSP = "ESPAÑOL";
    [SerializeField] private string LangFR = "FRANÇAIS";
    [SerializeField] private string LangNOR = "NORSK (BOKMÅL)";

    private void Awake()
    {
        // The AppStatesManager is taken from the same GameObject as the tagged app controller, so
        // both components must sit on that object.
        mAppController = GameObject.FindGameObjectWithTag("mAppController").GetComponent<m_AppController>();
        mAppStatesManager = mAppController.gameObject.GetComponent<AppStatesManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
            
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void GoBackBTN()
    {
        // Back navigation is left entirely to AppStatesManager.GoToBackState.
        mAppStatesManager.GoToBackState();
    }


    //SCENE BUTTONS
    public void BTN_SelectLanguage(string Action)
    {
        // Each button entry is a two-element array: index 0 is the visible label and index 1 the
        // command string. Cancel is added before confirm in every case.
        MessageWindowContent myMessage = new MessageWindowContent();
        string[] btnCancel = new string[2];
        string[] btnConfirm = new string[2];

        Debug.Log("SettingsSceneController BTN_SettingsScene called Action: " + Action);

        // Example: Action "LanguageFR" gives text LangFR and the buttons [labelAnnulla text,
        // BTN_ANNULLA] and [labelConferma text, BTN_SET_LANG_FR]. An Action matching no case skips
        // every assignment, and the window opens with only what a new MessageWindowContent holds.
        switch (Action)
        {
            case "LanguageIT":

                // The title is a fixed English string, while the button labels come from the
                // localized strings.
                myMessage.MessageTitle = "Selected Language";
                myMessage.MessageText = LangIT;

                // Labels are looked up when the button is pressed, so they follow the language
                // active at that moment.
                btnCancel[0] = MyLocalizedStrings.current.GetLocalizedString("labelAnnulla");
                btnCancel[1] = "BTN_ANNULLA";
                myMessage.ButtonsList.Add(btnCancel);

                btnConfirm[0] = MyLocalizedStrings.current.GetLocalizedString("labelConferma");
                btnConfirm[1] = "BTN_SET_LANG_IT";
                myMessage.ButtonsList.Add(btnConfirm);

                break;

            case "LanguageEN":

                myMessage.MessageTitle = "Selected Language";
                myMessage.MessageText = LangEN;

                btnCancel[0] = MyLocalizedStrings.current.GetLocalizedString("labelAnnulla");
                btnCancel[1] = "BTN_ANNULLA";
                myMessage.ButtonsList.Add(btnCancel);

                btnConfirm[0] = MyLocalizedStrings.current.GetLocalizedString("labelConferma");
                btnConfirm[1] = "BTN_SET_LANG_EN";
                myMessage.ButtonsList.Add(btnConfirm);

                break;

            case "LanguageDE":

                myMessage.MessageTitle = "Selected Language";
                myMessage.MessageText = LangDE;

                btnCancel[0] = MyLocalizedStrings.current.GetLocalizedString("labelAnnulla");
                btnCancel[1] = "BTN_ANNULLA";
                myMessage.ButtonsList.Add(btnCancel);

                btnConfirm[0] = MyLocalizedStrings.current.GetLocalizedString("labelConferma");
                btnConfirm[1] = "BTN_SET_LANG_DE";
                myMessage.ButtonsList.Add(btnConfirm);

                break;

            case "LanguageSP":

                myMessage.MessageTitle = "Selected Language";
                myMessage.MessageText = LangSP;

                btnCancel[0] = MyLocalizedStrings.current.GetLocalizedString("labelAnnulla");
                btnCancel[1] = "BTN_ANNULLA";
                myMessage.ButtonsList.Add(btnCancel);

                btnConfirm[0] = MyLocalizedStrings.current.GetLocalizedString("labelConferma");
                btnConfirm[1] = "BTN_SET_LANG_SP";
                myMessage.ButtonsList.Add(btnConfirm);

                break;

            case "LanguageFR":

                myMessage.MessageTitle = "Selected Language";
                myMessage.MessageText = LangFR;

                btnCancel[0] = MyLocalizedStrings.current.GetLocalizedString("labelAnnulla");
                btnCancel[1] = "BTN_ANNULLA";
                myMessage.ButtonsList.Add(btnCancel);

                btnConfirm[0] = MyLocalizedStrings.current.GetLocalizedString("labelConferma");
                btnConfirm[1] = "BTN_SET_LANG_FR";
                myMessage.ButtonsList.Add(btnConfirm);

                break;

            case "LanguageNOR":

                myMessage.MessageTitle = "Selected Language";
                myMessage.MessageText = LangNOR;

                btnCancel[0] = MyLocalizedStrings.current.GetLocalizedString("labelAnnulla");
                btnCancel[1] = "BTN_ANNULLA";
                myMessage.ButtonsList.Add(btnCancel);

                btnConfirm[0] = MyLocalizedStrings.current.GetLocalizedString("labelConferma");
                btnConfirm[1] = "BTN_SET_LANG_NOR";
                myMessage.ButtonsList.Add(btnConfirm);

                break;

        }//end switch

        // The window is opened for every Action, once the switch has filled the content.
        mAppController.OpenMessageWindow(myMessage);

    }//end BTN_SelectLanguage()


    
    /// <summary>
    /// Opens a fixed three-button message with placeholder labels and commands. It uses the same
    /// label/command pair layout as BTN_SelectLanguage.
    /// </summary>
    public void BTN_OpenMessageWindow()
    {
        MessageWindowContent myMessage = new MessageWindowContent();
        myMessage.MessageText = "testo del messaggio OBJ";
        myMessage.MessageTitle = "Titolo del Messaggio OBJ";

        string[] btn1 = new string[2];
        btn1[0] = "Label1";
        btn1[1] = "BTN_1_Command";
        myMessage.ButtonsList.Add(btn1);

        string[] btn2 = new string[2];
        btn2[0] = "Label2";
        btn2[1] = "BTN_2_Command";
        myMessage.ButtonsList.Add(btn2);


        string[] btn3 = new string[2];
        btn3[0] = "Label3";
        btn3[1] = "BTN_3_Command";
        myMessage.ButtonsList.Add(btn3);

        mAppController.OpenMessageWindow(myMessage);
    }
}
