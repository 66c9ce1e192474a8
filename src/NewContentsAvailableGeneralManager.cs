/*
 * Tracks queued "new content" items stored through MyDataManager and picks the next one that can
 * be shown. An item counts as showable only when getGOFromString returns a game object for it, and
 * a cached flag records whether any stored item is showable. Adding or removing an item marks that
 * cache stale and saves the list, so the next query reloads the list and recounts.
 * GetNextContentToShow records the position of the item it returns, so that
 * RemoveLastContentFromList can delete that same entry.
 */
using UnityEngine;
using System;
using I2.Loc;

public class NewContentsAvailableGeneralManager : MonoBehaviour {

    public static NewContentsAvailableGeneralManager current;

    public IAppStates StateToGo;
    /// <summary>
    /// Position in the stored list of the item last returned by GetNextContentToShow.
    /// RemoveLastContentFromList deletes at this index.
    /// </summary>
    int actualContentIndex;
    /// <summary>
    /// False means AreContentsAvailableFlag is stale. The field is public, so other code can force
    /// a recount by clearing it.
    /// </summary>
    public bool isCacheValid;
    /// <summary>
    /// True when at least one stored item maps to a game object. It is meaningful only while
    /// isCacheValid is true.
    /// </summary>
    bool AreContentsAvailableFlag;

    void Awake()
    {
        current = this;
    }

    void Start()
    {

    }

#region PUBLIC_METHODS

    /// <summary>
    /// Logs the item (its first one or two IDs, or Content_Params when IDArray is null), appends
    /// it, marks the cache stale and persists the list. No check for an existing equal item is
    /// made.
    /// </summary>
    public void AddContentAvailable(ContentAvailableItem newItem)
    {

        Debug.Log("NewContentsAvailableGeneralManager AddContentAvailable 0");
        if (newItem.IDArray != null)
        {
            if (newItem.IDArray.Length>1)
            {
                Debug.Log("NewContentsAvailableGeneralManager AddContentAvailable 1");
                Debug.Log("NewContentsAvailableGeneralManager AddContentAvailable item: " + newItem.type + " IDArray: " + newItem.IDArray[0].ToString()+"_"+newItem.IDArray[1].ToString());

            }
            else
            {
                Debug.Log("NewContentsAvailableGeneralManager AddContentAvailable 2");
                Debug.Log("NewContentsAvailableGeneralManager AddContentAvailable item: " + newItem.type + " IDArray: " + newItem.IDArray[0].ToString());
            }

        }
        else
        {
            Debug.Log("NewContentsAvailableGeneralManager AddContentAvailable 3");
            Debug.Log("NewContentsAvailableGeneralManager AddContentAvailable item Params: " + newItem.type + " Content_Params: "+ newItem.Content_Params.ToString()); 
        }
       

        MyDataManager.newContentsAvailableList.contentList.Add(newItem);
        isCacheValid = false;
        MyDataManager.current.SaveNewContentsAvailableList();
    }

    /// <summary>
    /// Returns the first stored item, in list order, that maps to a game object, or null if none
    /// does. A stale cache triggers one reload and recount; the recursive call then finds the cache
    /// valid and returns from it.
    /// </summary>
    public ContentAvailableItem GetNextContentToShow()
    {
        actualContentIndex = 0;
        if (isCacheValid)
        {
            if (AreContentsAvailableFlag)
            {
                actualContentIndex = 0;
                while (actualContentIndex<MyDataManager.newContentsAvailableList.contentList.Count)
                {
                    if (getGOFromString(MyDataManager.newContentsAvailableList.contentList[actualContentIndex]) != null)
                    {
                        return MyDataManager.newContentsAvailableList.contentList[actualContentIndex];
                    }
                    actualContentIndex++;
                }
                return null;
            }
            else
            {
                return null;
                
            }
        }
        else
        {
            UpdateNewContentsAvailable();
            return GetNextContentToShow();
        }

        
    }

    /// <summary>
    /// Call this only after GetNextContentToShow has returned an item. The removal uses the index
    /// that call left behind, and changes to the list in between can make that index point at a
    /// different entry.
    /// </summary>
    public void RemoveLastContentFromList()
    {
        isCacheValid = false;
        MyDataManager.newContentsAvailableList.contentList.RemoveAt(actualContentIndex);
        MyDataManager.current.SaveNewContentsAvailableList();
    }

#endregion


#region CHECK_CONTENTS_AVAILABLE
    void LoadContentsAvailableFromStorage()
    {
        Debug.Log("NewContentsAvailableGeneralManager LoadContentsAvailableFromStorage Loading...");
        MyDataManager.current.LoadNewContentsAvailableList();
    }

    /// <summary>
    /// Answers from the cache when it is valid. Otherwise it recounts once and re-enters, which
    /// then takes the cached path.
    /// </summary>
    public bool AreContentsAvailable()
    {
        if (isCacheValid)
        {
            return AreContentsAvailableFlag;
        }
        else
        {
            Debug.Log("NewContentsAvailableGeneralManager Cache NOT VALID-Calculating it= ");
            UpdateNewContentsAvailable();
            return AreContentsAvailable();

        }
    }

    /// <summary>
    /// Reloads the list through MyDataManager and sets the flag when at least one item maps to a
    /// game object. A null or empty list leaves the flag false. The cache is marked valid on every
    /// path.
    /// </summary>
    void UpdateNewContentsAvailable()
    {
        MyDataManager.current.LoadNewContentsAvailableList();
        int availableContents = 0;
        AreContentsAvailableFlag = false;
        if (MyDataManager.newContentsAvailableList != null)
        {
            if (MyDataManager.newContentsAvailableList.contentList.Count > 0)
            {
                foreach (ContentAvailableItem item in MyDataManager.newContentsAvailableList.contentList)
                {
                    if (getGOFromString(item) != null)
                    {
                        availableContents++;
                        Debug.Log("NewContentsAvailableGeneralManager UpdateNewContentsAvailable: availableContents: " + availableContents);
                    }

                }

                if (availableContents > 0)
                {
                    AreContentsAvailableFlag = true;
                }
            }
            else
            {
                AreContentsAvailableFlag = false;
            }
        }
        else
        {
            AreContentsAvailableFlag = false;
        }
        

        isCacheValid = true;
    }

#endregion

    /// <summary>
    /// Maps an item to a game object to display. Placeholder types create a new empty GameObject on
    /// each call, destroyed at the end of the frame: callers read only its name, at once.
    /// </summary>
    public GameObject getGOFromString(ContentAvailableItem mContentAvailableItem)
    {
        // Each case reads a different field. HyperAvatar uses the second '@'-separated part of
        // Content_Params, Avatar and Planet use IDArray[0], and Achievement passes Content_Params
        // whole.
        switch (mContentAvailableItem.type)
        {
            case ContentAvailableType.HyperAvatar:  //HyperAvatar@IDString;
                                                    {

                    return HyperAvatarManager.current.GetAvatarGameobjectByContentStringID(mContentAvailableItem.Content_Params.Split('@')[1]);
                }
            case ContentAvailableType.Avatar:  //Avatar@32;
                                               {
                    GameObject AvatarPrefab = mAvatarsList.current.getPrefabByID(mContentAvailableItem.IDArray[0]);
                    if (AvatarPrefab != null)
                    {

                        return AvatarPrefab;
                    }
                    else
                    {
                        return null;
                    }
                }

            case ContentAvailableType.Planet: //Planet@2;
                                              {
                    GameObject PlanetPrefab = mPlanetsList.current.GetPlanetPrefabByID(mContentAvailableItem.IDArray[0]);
                    if (PlanetPrefab != null)
                    {

                        return PlanetPrefab;
                    }
                    else
                    {
                        return null;
                    }
                }

            case ContentAvailableType.Achievement://Achievement@CoinCollector_12;
                {
                    return AchievementsManager.current.GetAchPlaceHolderForNewContentsAvailable(mContentAvailableItem.Content_Params);

                }
            // The newAppVersion, GemGiftBox and newUserRank types always return a non-null object,
            // so they always count as available whatever their IDs or parameters.
            case ContentAvailableType.newAppVersion://newAppVersion@//1;
                 {
                    GameObject newAppVersion_GO = new GameObject("newAppVersion_PlaceHolder");
                    Destroy(newAppVersion_GO);
                    return newAppVersion_GO;
                }
            case ContentAvailableType.GemGiftBox:  //GemGiftBox@CurrentValue_Maxvalue;
                                                    {
                        GameObject GemGiftBox_GO = new GameObject("GemGiftBox_PlaceHolder");
                        Destroy(GemGiftBox_GO);
                        return GemGiftBox_GO;
                    }
            case ContentAvailableType.newUserRank:
                {
                    GameObject newUserRank_GO = new GameObject("newUserRank_PlaceHolder");
                    Destroy(newUserRank_GO);
                    return newUserRank_GO;
                }


            // Unknown types reach the log below and yield null, so both the availability count and
            // GetNextContentToShow skip them.
            default: 
                {
                    Debug.Log("NewContentAvailableSceneGeneralManager getGOFromString Type not implemented: DO IT HERE!!!");
                    break;
                }
        }
        Debug.Log("NewContentAvailableSceneGeneralManager getGOFromString -OBject null->NOT YET PRESENT IN GAME: "+ mContentAvailableItem.type+"@"+mContentAvailableItem.IDArray[0] + "...");
        return null;
    }

}
