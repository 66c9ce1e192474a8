using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/// <summary>
/// Switches a UI button between a usable and a greyed-out look: EnableMe picks EnableButton or
/// DisableButton, which set the background color, the alpha of icon and label, and the Button's
/// interactable flag. Each reference is optional and skipped when unassigned, so the script fits
/// buttons that lack an icon or label.
/// </summary>
public class GeometryButtonDisabler : MonoBehaviour
{
    [SerializeField] Image ButtonBG;
    [SerializeField] Image ButtonIcon;
    [SerializeField] TextMeshProUGUI ButtonLabel_TMP;
    [SerializeField] Button myButton;

    [SerializeField] Color BG_OriginalColor;
    [SerializeField] Color BG_DisabledColor;
    /// <summary>
    /// Alpha given to icon and label when disabled; enabling always sets alpha 1, not the alpha
    /// they had before.
    /// </summary>
    [SerializeField] float AlphaDisabeldValue = 0.5f;

    private void Awake()
    {
        
    }
    private void OnDisable()
    {
    }

    public void EnableMe(bool enable)
    {

        if (enable)
        {
            EnableButton();
        }
        else
        {
            DisableButton();
        }
    }

    void EnableButton()
    {
        if (ButtonBG != null)
        {
            ButtonBG.color = BG_OriginalColor;
        }
        if (ButtonIcon != null)
        {
            // Keeps the icon's RGB and rewrites only alpha, so tints set elsewhere survive the
            // toggle.
            ButtonIcon.color = new Color(ButtonIcon.color.r, ButtonIcon.color.g, ButtonIcon.color.b, 1);
        }
        if (ButtonLabel_TMP != null)
        {
            ButtonLabel_TMP.color = new Color(ButtonLabel_TMP.color.r, ButtonLabel_TMP.color.g, ButtonLabel_TMP.color.b, 1);
        }
        if (myButton != null)
        {
            myButton.interactable = true;
        }
    }
    void DisableButton()
    {
        if (ButtonBG != null)
        {
            ButtonBG.color = BG_DisabledColor;
        }
        if (ButtonIcon != null)
        {
            ButtonIcon.color = new Color(ButtonIcon.color.r, ButtonIcon.color.g, ButtonIcon.color.b, AlphaDisabeldValue);
        }
        if (ButtonLabel_TMP != null)
        {
            ButtonLabel_TMP.color = new Color(ButtonLabel_TMP.color.r, ButtonLabel_TMP.color.g, ButtonLabel_TMP.color.b, AlphaDisabeldValue);
        }
        if (myButton != null)
        {
            myButton.interactable = false;
        }
    }
}
