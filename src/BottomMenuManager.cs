using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The app's bottom menu bar. It keeps the selected button keyed by scene name; its panel is a
/// child object, so hiding it leaves the app root active.
/// </summary>
public class BottomMenuManager : MonoBehaviour
{
    [SerializeField] private GameObject BottomMenuPanel;

    /// <summary>
    /// Button labels and, at the same index, their localized string keys.
    /// </summary>
    [SerializeField] private List<Text> ButtonLabels = new List<Text>();
    [SerializeField] private List<string> ButtonLabelKeys = new List<string>();

    public string SelectedSceneName;
    public bool isVisible;

    public float GetBottomMenuHeight()
    {
        if (BottomMenuPanel == null) return 0f;
        RectTransform panelRect = BottomMenuPanel.GetComponent<RectTransform>();
        return panelRect != null ? panelRect.rect.height : 0f;
    }

    public void SetSelectedButton(string sceneName)
    {
        SelectedSceneName = sceneName;
    }

    public void ToggleBottomMenu(bool visible)
    {
        isVisible = visible;
        if (BottomMenuPanel != null) BottomMenuPanel.SetActive(visible);
    }

    public void LocalizeMenu()
    {
        if (ButtonLabels == null || ButtonLabelKeys == null) return;
        for (int i = 0; i < ButtonLabels.Count && i < ButtonLabelKeys.Count; i++)
        {
            if (ButtonLabels[i] != null) ButtonLabels[i].text = MyLocalizedStrings.current.GetLocalizedString(ButtonLabelKeys[i]);
        }
    }
}
