/*
 * Builds the category list screen. Start loads LockedContentManager's unlocked-content cache if
 * needed. A coroutine then has mItinerariManager compute progress and creates one
 * InfoCircleCategoryButton per itinerary, filled with its name, unlocked count, content count and
 * icon. Clicking a row runs ExecCommand with "SHOW-ITN@" plus the itinerary filename, which opens
 * a message window with the description and close and map buttons; other commands open a fixed
 * sample window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfoCircleListController : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake by tag lookup rather than through the inspector, which is why both are
    /// hidden there.
    /// </summary>
    [HideInInspector] public m_AppController mAppController;
    [HideInInspector] public AppStatesManager mAppStatesManager;
    

    [SerializeField] Text totalCounter;

    [SerializeField] Transform CategoryButtonsContainer;
    [SerializeField] GameObject CategoryButtonPrefab;

    [SerializeField] Sprite ComuniePorteIcon;
    [SerializeField] Sprite PaesaggioeNaturaIcon;
    [SerializeField] Sprite AgricolturaeTerritorioIcon;

    List<MetaMediaContent> ComuniePorteUnlockedList;
    List<MetaMediaContent> PaesaggioeNaturaUnlockedList;
    List<MetaMediaContent> AgricolturaeTerritorioUnlockedList;

    int ComuniePorte = 27;
    int PaesaggioeNatura = 50;
    int AgricolturaeTerritorio = 70;

    void Awake()
    {
        // Needs a GameObject tagged "mAppController" carrying both m_AppController and
        // AppStatesManager, or the lookups below fail.
        mAppController = GameObject.FindGameObjectWithTag("mAppController").GetComponent<m_AppController>();
        mAppStatesManager = mAppController.GetComponent<AppStatesManager>();

    }

    // Start is called before the first frame update
    void Start()
    {
        // The cache is loaded once and reused; it is only loaded when it is not loaded already.
        if (LockedContentManager.current.IsLoadedUnlockedContentListCache == false) 
        {
            LockedContentManager.current.LoadUnlockedContentListCache();
        }

        // The handle is kept so OnDisable can stop the coroutine.
        summaryRoutine = StartCoroutine(GenerateItinerariSummaryData());
    }

    Coroutine summaryRoutine;

    IEnumerator GenerateItinerariSummaryData()
    {
        // Progress must be generated before unlockedProgress is read from each itinerary below.
        mItinerariManager.current.GenerateItinerariProgress();

        foreach(mItinerario itn in mItinerariManager.current.GetListaItinerari())
        {
            GameObject newCategoryButton =Instantiate(CategoryButtonPrefab);
            // SetParent keeps the world transform by default, which can change the local scale
            // under a scaled container, so the scale is reset to 1 right after.
            newCategoryButton.transform.SetParent(CategoryButtonsContainer.transform);
            //
            newCategoryButton.transform.localScale = new Vector3(1f, 1f, 1f);
            //
            InfoCircleCategoryButton ButtonScript = newCategoryButton.GetComponent<InfoCircleCategoryButton>();
            ButtonScript.CategoryTitle = itn.name;
            ButtonScript.SliderValue   = itn.unlockedProgress;
            // The slider range is the itinerary's content count; for example 12 contents with 4
            // unlocked shows 4 of 12 and "Tot. 12".
            ButtonScript.SliderMax     = itn.contentsList.Length;
            ButtonScript.buttonIcon    = mItinerariManager.current.GetIconByName(itn.icon);
            // The filename after '@' is what ExecCommand uses to look the itinerary up again.
            SetButtonListener(ButtonScript.MainButton, "SHOW-ITN@" + itn.filename);
            // Pushes the values at once; the button's own Start later applies the same values
            // again.
            ButtonScript.UpdateCategoryButton();
        }

        // Every row is created in one frame; the coroutine yields only once, after the loop.
        yield return null;
    }

    void OnDisable()
    {
        if (summaryRoutine != null) StopCoroutine(summaryRoutine);
    }

    /// <summary>
    /// Builds three fixed category rows from separate unlocked lists, with slider maxima taken from
    /// the ComuniePorte, PaesaggioeNatura and AgricolturaeTerritorio fields. The three unlocked
    /// lists must be assigned before this runs, since their Count is read.
    /// </summary>
    void DrawInterface()
    {
        totalCounter.text = LockedContentManager.current.UnlockedContentListCache.Count.ToString();

            InfoCircleCategoryButton ButtonScript;

                GameObject newCategoryButton =Instantiate(CategoryButtonPrefab);
                newCategoryButton.transform.SetParent(CategoryButtonsContainer.transform);
                newCategoryButton.transform.localScale = new Vector3(1f, 1f, 1f);
                //
                ButtonScript = newCategoryButton.GetComponent<InfoCircleCategoryButton>();
                ButtonScript.CategoryTitle = MyLocalizedStrings.current.GetLocalizedString("infoCircleListCategory1");
                ButtonScript.SliderValue   = ComuniePorteUnlockedList.Count;
                ButtonScript.SliderMax     = ComuniePorte;
                ButtonScript.buttonIcon    = ComuniePorteIcon;
                SetButtonListener(ButtonScript.MainButton, "openComuniePorte");
                ButtonScript.UpdateCategoryButton();

                newCategoryButton =Instantiate(CategoryButtonPrefab);
                newCategoryButton.transform.SetParent(CategoryButtonsContainer.transform);
                newCategoryButton.transform.localScale = new Vector3(1f, 1f, 1f);
                //
                ButtonScript = newCategoryButton.GetComponent<InfoCircleCategoryButton>();
                ButtonScript.CategoryTitle = MyLocalizedStrings.current.GetLocalizedString("infoCircleListCategory2");
                ButtonScript.SliderValue   = PaesaggioeNaturaUnlockedList.Count;
                ButtonScript.SliderMax     = PaesaggioeNatura;
                ButtonScript.buttonIcon    = PaesaggioeNaturaIcon;
                SetButtonListener(ButtonScript.MainButton, "openPaesaggioeNatura");
                ButtonScript.UpdateCategoryButton();

                newCategoryButton =Instantiate(CategoryButtonPrefab);
                newCategoryButton.transform.SetParent(CategoryButtonsContainer.transform);
                newCategoryButton.transform.localScale = new Vector3(1f, 1f, 1f);
                //
                ButtonScript = newCategoryButton.GetComponent<InfoCircleCategoryButton>();
                ButtonScript.CategoryTitle = MyLocalizedStrings.current.GetLocalizedString("infoCircleListCategory3");
                ButtonScript.SliderValue   = AgricolturaeTerritorioUnlockedList.Count;
                ButtonScript.SliderMax     = AgricolturaeTerritorio;
                ButtonScript.buttonIcon    = AgricolturaeTerritorioIcon;
                SetButtonListener(ButtonScript.MainButton, "openAgricolturaeTerritorio");
                ButtonScript.UpdateCategoryButton();
    }

    void SetButtonListener(Button myButton, string myCommand)
    {
        // The lambda captures this call's myCommand, so each button keeps its own command.
        myButton.onClick.AddListener( () => { ExecCommand(myCommand); return; }  );
    }

    public void ExecCommand(string Command)
    {
        // "SHOW-ITN@route1" splits into ["SHOW-ITN", "route1"]; a command without '@' gives one
        // token and goes to the else branch.
        string[] comTok = Command.Split('@');

        if (comTok[0] == "SHOW-ITN") // usata nella versione nuova
        {
            mSoundsManager.current.PlayAppSound("internalBTNBeep");
            mItinerario itn = mItinerariManager.current.GetItinerario(comTok[1]);
            
            MessageWindowContent MsgContent = new MessageWindowContent();
            MsgContent.MessageText= itn.description;
            MsgContent.MessageTitle= itn.name; 

            string[] closeBTNLabelData = new string[2];
            closeBTNLabelData[0]= MyLocalizedStrings.current.GetLocalizedString("labelChiudi"); 
            closeBTNLabelData[1]= "ChiudiMSGWindow";
            MsgContent.ButtonsList.Add(closeBTNLabelData);

            string[] mapBTNLabelData = new string[2];
            mapBTNLabelData[0]= MyLocalizedStrings.current.GetLocalizedString("mapMenu"); 
            // The map button carries the whole original command, so the message window receives
            // "SHOW-ITN@" plus the filename.
            mapBTNLabelData[1]= Command;
            MsgContent.ButtonsList.Add(mapBTNLabelData);

            mAppController.OpenMessageWindow(MsgContent);
        }
        else
        {
        mSoundsManager.current.PlayAppSound("internalBTNBeep");
        Debug.Log("InfoCircleList - UnKnown Command ExecCommand: " + Command);
        // Unknown commands fall back to the fixed sample window.
        BTN_OpenMessageWindow();
        }
    }

    /// <summary>
    /// Opens a window with fixed title, text and three labelled buttons, each paired with its own
    /// command string.
    /// </summary>
    public void BTN_OpenMessageWindow()
    {
        MessageWindowContent MsgContent = new MessageWindowContent();
        MsgContent.MessageText= "testo del messaggio OBJ";
        MsgContent.MessageTitle= "Titolo del Messaggio OBJ"; 

        string[] label1BTNData = new string[2];
        label1BTNData[0]= "Label1"; 
        label1BTNData[1]= "BTN_1_Command";
        MsgContent.ButtonsList.Add(label1BTNData);

        string[] label2BTNData = new string[2];
        label2BTNData[0]= "Label2"; 
        label2BTNData[1]= "BTN_2_Command";
        MsgContent.ButtonsList.Add(label2BTNData);

        string[] label3BTNData = new string[2];
        label3BTNData[0]= "Label3"; 
        label3BTNData[1]= "BTN_3_Command";
        MsgContent.ButtonsList.Add(label3BTNData);



        mAppController.OpenMessageWindow(MsgContent);
    }
}
