using System.Collections.Generic;

/// <summary>
/// What a message window shows: title, text and one button per entry of ButtonsList,
/// each entry a string[2] = {label, command}.
/// </summary>
public class MessageWindowContent
{
    public string MessageTitle;
    public string MessageText;
    public List<string[]> ButtonsList;

    public MessageWindowContent()
    {
        ButtonsList = new List<string[]>();
    }
}
