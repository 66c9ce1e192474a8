/*
 * Tracks which content IDs the player has unlocked. Records are kept as string arrays in
 * MyDataManager.unlockedContentList and saved on every addition. A lazily built list of loaded
 * MetaMediaContent objects mirrors them for callers. GetUnlockedContentList builds that cache on
 * first use, and AddUnlockedContentItem appends to it only once it exists, which keeps the two in
 * step.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class LockedContentManager : MonoBehaviour
{
    public static LockedContentManager current;
    public List<MetaMediaContent> UnlockedContentListCache;
    public bool IsLoadedUnlockedContentListCache;
    public Texture2D markerLockedTex;
    public Texture2D markerUnLockedTex;
    [SerializeField] private List<Texture2D> iconeSottocategoriaList;


    private void Awake()
    {
        current = this;
        UnlockedContentListCache = new List<MetaMediaContent>();
        IsLoadedUnlockedContentListCache = false;
    }

    public void UnlockContentsAtFirstRun()
    {

        // Unlocks ten fixed IDs, each through AddUnlockedContentItem, so the data is saved and app
        // caches are invalidated once per item. There is no duplicate check, so a second call adds
        // the same IDs again.
        MetaMediaContent ContentToAdd = new MetaMediaContent();
        ContentToAdd.Load("E001SP");
        AddUnlockedContentItem(ContentToAdd);

        ContentToAdd = new MetaMediaContent();
        ContentToAdd.Load("E002MA");
        AddUnlockedContentItem(ContentToAdd);

        ContentToAdd = new MetaMediaContent();
        ContentToAdd.Load("E003SC");
        AddUnlockedContentItem(ContentToAdd);

        ContentToAdd = new MetaMediaContent();
        ContentToAdd.Load("E004BT");
        AddUnlockedContentItem(ContentToAdd);

        ContentToAdd = new MetaMediaContent();
        ContentToAdd.Load("E005CA");
        AddUnlockedContentItem(ContentToAdd);

        ContentToAdd = new MetaMediaContent();
        ContentToAdd.Load("E006NO");
        AddUnlockedContentItem(ContentToAdd);

        ContentToAdd = new MetaMediaContent();
        ContentToAdd.Load("E007SU");
        AddUnlockedContentItem(ContentToAdd);

        ContentToAdd = new MetaMediaContent();
        ContentToAdd.Load("E008SN");
        AddUnlockedContentItem(ContentToAdd);

        ContentToAdd = new MetaMediaContent();
        ContentToAdd.Load("E009ML");
        AddUnlockedContentItem(ContentToAdd);

        ContentToAdd = new MetaMediaContent();
        ContentToAdd.Load("E010GI");
        AddUnlockedContentItem(ContentToAdd);

    }//end UnlockContentsAtFirstRun()


    public void AddUnlockedContentItem(MetaMediaContent content)
    {
        System.DateTime content_timestamp = System.DateTime.Now;
        // Only the date part is kept, but ToString still renders it in the current culture's
        // format with a midnight time.
        string date = content_timestamp.Date.ToString();

        // Record layout read by index: 0 content ID, 1 unlock date, 2 category field, 3
        // subcategory field.
        string[] unlockedContent = new string[]
            {
                    content.ContentID,
                    date,
                    content.GetField("categoria"),
                    content.GetField("sottocategoria")
            };
        MyDataManager.unlockedContentList.contentList.Add(unlockedContent);
        MyDataManager.current.SaveUnlockedContentListData();

        // While the cache is unbuilt the item is not added to it, because the first
        // LoadUnlockedContentListCache will read it from the saved list.
        if (IsLoadedUnlockedContentListCache) AddMetaContentToUnlockedContentListCache(content);

        m_AppController.current.InvalidateAppCaches();//Ticket 89

    }//end AddUnlockedContentItem()


    public bool IsUnlockedContentItem(string code)
    {
        // Linear scan on index 0; any exception during the scan is logged and reported as not
        // unlocked.
        try
        {
            foreach (string[] aContentIDInfo in MyDataManager.unlockedContentList.contentList)
            {
                if (aContentIDInfo[0] == code)
                {
                    return true;
                }
            }
            return false;
        }
        catch
        {
            Debug.Log("LockedContentManager: GetUnlockedContentItem notFound: " + code);
        }

        return false;
    }

    public string[] GetUnlockedContentItemInfo(string code)
    {
        // Returns the stored record array itself, not a copy, or null when the ID is absent.
        foreach (string[] aContentIDInfo in MyDataManager.unlockedContentList.contentList)
        {
            if (aContentIDInfo[0] == code) return aContentIDInfo;
        }
        return null;
    }

    public Texture2D GetIconxSubcategory(string subcategory)
    {
        foreach (Texture2D item in iconeSottocategoriaList)
        {
            // Compares texture names with the subcategory after trimming both; if nothing matches,
            // the unlocked marker texture is returned.
            if (item.name.Trim() == subcategory.Trim())
            {
                return item;
            }
        }
        return markerUnLockedTex;
    }

    public List<MetaMediaContent> GetUnlockedContentList()
    { 
        if (!IsLoadedUnlockedContentListCache)
        {
            LoadUnlockedContentListCache();
        }
        return UnlockedContentListCache;
    }

    public void LoadUnlockedContentListCache()
    {

        // Rebuilds from scratch. A record whose content fails to load is logged and skipped, so
        // the cache can hold fewer items than the saved list while the flag still becomes true.
        UnlockedContentListCache = new List<MetaMediaContent>();

        Debug.Log("LockedContentManager - LoadUnlockedContentListCache_ LoadingCache... ");

        foreach (string[] aContentInfo in MyDataManager.unlockedContentList.contentList)
        {
            try
            {
                MetaMediaContent aContent = new MetaMediaContent();
                aContent.Load(aContentInfo[0]);
                UnlockedContentListCache.Add(aContent);
            }
            catch
            {
                Debug.Log("LockedContentManager - LoadUnlockedContentListCache_ ERRORE nel caricamento del contenuto: " + aContentInfo[0]);
            }
        }

        IsLoadedUnlockedContentListCache = true;

        Debug.Log("LockedContentManager - LoadUnlockedContentListCache_ LOADED");
    }//end LoadUnlockedContentListCache()

    private void AddMetaContentToUnlockedContentListCache(MetaMediaContent newContent)
    {
        this.UnlockedContentListCache.Add(newContent);
    }
   

}
