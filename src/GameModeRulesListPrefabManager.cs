/*
 * Shows up to three rule icons for a game mode, with sprites and enabled flags read from that
 * mode's ScriptableObject. Every icon is hidden first, and only slots that have an entry are shown
 * again, tinted with EnabledColor or DisabledColor. On enable it can draw the rules of the mode
 * stored in the app's page state; otherwise a caller picks the mode through
 * SetRulesByGameModeIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeRulesListPrefabManager : MonoBehaviour
{
    private AppStatesManager mAppStatesManager;

    [SerializeField]
    private Image Rule_0_image;
    [SerializeField]
    private Image Rule_1_image;
    [SerializeField]
    private Image Rule_2_image;

    [SerializeField]
    private Color EnabledColor;
    [SerializeField]
    private Color DisabledColor;

    /// <summary>
    /// When set, OnEnable draws the rules of the current page-state mode with no caller involved.
    /// </summary>
    [SerializeField]
    private bool AutoSetSelectedGameModeRules;

    private GameModeContainer_SO GameModeSO;

    /// <summary>
    /// Unity runs Awake before the first OnEnable of the same object, so mAppStatesManager is
    /// already set when the auto path reads it.
    /// </summary>
    void OnEnable()
    {
        HideAll();

        if (AutoSetSelectedGameModeRules)
        {
            SetSelectedGameModeRules();
        }

    }

    private void Awake()
    {
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
    }

    /// <summary>
    /// Hiding first clears any icons left over from a previously shown mode that had more rules.
    /// </summary>
    public void SetRulesByGameModeIndex(int index)
    {
        HideAll();
        SetGameMode(index);
        DrawRules();
    }

    public void ClearRules()
    {
        HideAll();
    }

    private void SetSelectedGameModeRules()
    {
        HideAll();
        int index = mAppStatesManager.gamePageState.GameModeIndex;
        SetGameMode(index);
        DrawRules();
    }

    private void HideAll()
    {
        Rule_0_image.gameObject.SetActive(false);
        Rule_1_image.gameObject.SetActive(false);
        Rule_2_image.gameObject.SetActive(false);

    }

    private void SetGameMode(int index)
    {
        GameModeSO = GameModesDataListManager.current.GetGameModeSO(index);
    }

    /// <summary>
    /// RulesEnabledList is indexed in step with RulesSpriteList, so it needs at least as many
    /// entries. Sprites past the third reach SetRuleIcon but are not shown.
    /// </summary>
    private void DrawRules()
    {
        for (int i=0; i < GameModeSO.RulesSpriteList.Count; i++)
        {
            SetRuleIcon(i, GameModeSO.RulesSpriteList[i], GameModeSO.RulesEnabledList[i]);
        }
    }

    /// <summary>
    /// Only slots 0 to 2 have images, and any other index matches no case and changes nothing.
    /// </summary>
    private void SetRuleIcon(int index, Sprite icon, bool isEnabled)
    {
        switch (index)
        {
            case 0:
                Rule_0_image.sprite = icon;

                if (isEnabled)
                {
                    Rule_0_image.color = EnabledColor;
                }
                else
                {
                    Rule_0_image.color = DisabledColor;
                }

                Rule_0_image.gameObject.SetActive(true);
                break;
                

            case 1:
                Rule_1_image.sprite = icon;

                if (isEnabled)
                {
                    Rule_1_image.color = EnabledColor;
                }
                else
                {
                    Rule_1_image.color = DisabledColor;
                }

                Rule_1_image.gameObject.SetActive(true);
                break;

            case 2:
                Rule_2_image.sprite = icon;

                if (isEnabled)
                {
                    Rule_2_image.color = EnabledColor;
                }
                else
                {
                    Rule_2_image.color = DisabledColor;
                }

                Rule_2_image.gameObject.SetActive(true);
                break;


        }
    }



}
