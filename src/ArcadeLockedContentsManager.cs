using UnityEngine;

/// <summary>
/// Unlocked hyper contents (avatars), kept as records {absoluteId, type, date} in
/// MyDataManager.unlockedContentList and saved with it. Unlocking is idempotent; a new unlock can
/// be announced on the new-content screen.
/// </summary>
public class ArcadeLockedContentsManager : MonoBehaviour
{
    public static ArcadeLockedContentsManager current;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Called by MyDataManager when no unlocked-content file exists (it saves the list right after):
    /// the default (first) hyper avatar starts unlocked, without notice.
    /// </summary>
    public void UnlockContentsAtFirstRun()
    {
        if (HyperAvatarManager.current != null && HyperAvatarManager.current.GetAvatarsList().Count > 0)
        {
            string firstAvatarId = HyperAvatarManager.current.BuildAbsoluteAvatarStringID(HyperAvatarManager.current.GetAvatarsList()[0].AvatarStringID);
            UnlockHyperContent(firstAvatarId, ContentAvailableType.HyperAvatar, false);
        }
    }

    public bool IsHyperContentUnlocked(string absoluteId, ContentAvailableType type)
    {
        return FindRecordIndex(absoluteId) >= 0;
    }

    /// <summary>
    /// Adds the id once and saves; when notify is set and the id is new, queues it on the
    /// new-content screen ("HyperAvatar@" + absoluteId; IDArray[0] = its index in the saved list).
    /// </summary>
    public void UnlockHyperContent(string absoluteId, ContentAvailableType type, bool notify)
    {
        if (IsHyperContentUnlocked(absoluteId, type)) return;

        MyDataManager.unlockedContentList.contentList.Add(new string[] { absoluteId, type.ToString(), System.DateTime.Now.ToString("o") });
        MyDataManager.current.SaveUnlockedContentListData();
        Debug.Log("ArcadeLockedContentsManager: unlocked " + type + " " + absoluteId);

        if (notify)
        {
            ContentAvailableItem newContent = new ContentAvailableItem();
            newContent.type = type;
            newContent.Content_Params = type.ToString() + "@" + absoluteId;
            newContent.Reason = ContentAvailabilityReason.NewlyAvailable;
            newContent.IDArray = new int[] { MyDataManager.unlockedContentList.contentList.Count - 1 };
            NewContentsAvailableGeneralManager.current.AddContentAvailable(newContent);
        }
    }

    // Record: [0] id, [1] tipo, [2] data. Gli id sono già distinti per tipo (prefisso), basta [0].
    int FindRecordIndex(string absoluteId)
    {
        var list = MyDataManager.unlockedContentList.contentList;
        for (int i = 0; i < list.Count; i++)
        {
            string[] record = list[i];
            if (record != null && record.Length > 0 && record[0] == absoluteId) return i;
        }
        return -1;
    }
}
