using System;
using System.Collections.Generic;

/// <summary>
/// Legacy unlockable content item. The content catalogue is not part of this project: Load keeps
/// the id and takes categoria/sottocategoria from the saved unlocked-content record, if there is one.
/// </summary>
public class MetaMediaContent
{
    public string ContentID;
    Dictionary<string, string> fields = new Dictionary<string, string>();

    /// <summary>
    /// Throws for an empty id.
    /// </summary>
    public void Load(string contentId)
    {
        if (string.IsNullOrEmpty(contentId))
            throw new ArgumentException("MetaMediaContent: contenuto sconosciuto");

        ContentID = contentId;
        fields.Clear();

        // Record salvato: [0] id, [1] data, [2] categoria, [3] sottocategoria
        string[] record = MyDataManager.unlockedContentList.contentList.Find(r => r.Length > 3 && r[0] == contentId);
        if (record != null)
        {
            fields["categoria"] = record[2];
            fields["sottocategoria"] = record[3];
        }
    }

    /// <summary>
    /// Empty string when the field is unknown.
    /// </summary>
    public string GetField(string name)
    {
        string value;
        return fields.TryGetValue(name, out value) ? value : string.Empty;
    }
}
