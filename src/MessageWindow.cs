using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The app's modal message: a title, a text and one button per {label, command} entry. A button
/// click sends its command to m_AppController.ExecCommand, which runs it on the current state and
/// closes the window. Shown and hidden through its panel, a child object, so the component may
/// also sit on the app root.
/// </summary>
public class MessageWindow : MonoBehaviour
{
    [SerializeField] private GameObject MessageWindowPanel;
    [SerializeField] private TextMeshProUGUI MessageTitleText;
    [SerializeField] private TextMeshProUGUI MessageText;

    /// <summary>
    /// The buttons shown, each {label, command}.
    /// </summary>
    public List<string[]> ButtonsList = new List<string[]>();
    public bool isOpen;

    void Awake()
    {
        // Chiusa finché qualcuno non la apre.
        if (!isOpen && MessageWindowPanel != null) MessageWindowPanel.SetActive(false);
    }

    public void OpenMessageWindow(MessageWindowContent content)
    {
        if (MessageTitleText != null) MessageTitleText.text = content.MessageTitle;
        if (MessageText != null) MessageText.text = content.MessageText;

        ButtonsList.Clear();
        string labels = string.Empty;
        foreach (string[] button in content.ButtonsList)
        {
            ButtonsList.Add(new string[] { button[0], button[1] });
            labels += " [" + button[0] + " -> " + button[1] + "]";
        }

        isOpen = true;
        if (MessageWindowPanel != null) MessageWindowPanel.SetActive(true);
        Debug.Log("MessageWindow open: " + content.MessageTitle + " | " + content.MessageText + " | buttons:" + labels);
    }

    /// <summary>
    /// A button click. The argument names the button by its command, its label or its index in
    /// ButtonsList; anything else is ignored.
    /// </summary>
    public void BTN_Command(string button)
    {
        if (!isOpen)
        {
            Debug.LogWarning("MessageWindow BTN_Command: the window is closed");
            return;
        }

        int index;
        if (!int.TryParse(button, out index) || index < 0 || index >= ButtonsList.Count)
        {
            index = ButtonsList.FindIndex(b => b[1] == button || b[0] == button);
        }

        if (index < 0)
        {
            Debug.LogWarning("MessageWindow BTN_Command: no button " + button);
            return;
        }

        // Il comando va allo stato corrente tramite l'AppController, che poi chiude la finestra.
        m_AppController.current.ExecCommand(ButtonsList[index][1]);
    }

    public void CloseMessageWindow()
    {
        isOpen = false;
        ButtonsList.Clear();
        if (MessageWindowPanel != null) MessageWindowPanel.SetActive(false);
    }
}
