/*
 * Holds the avatar list, remembers the selected avatar in PlayerPrefs and unlocks avatars through
 * ArcadeLockedContentsManager. The code uses two forms of ID: the raw AvatarStringID from each
 * asset, and an absolute ID that adds DataPrefix in front, which is used for locking and content
 * lookups. The stored selection keeps the raw form. Awake loads the selection, defaulting to the
 * first avatar, and Start always unlocks that first avatar. Choosing an avatar notifies
 * subscribers, saves the choice and goes back one app state 0.1 s later.
 */
using System.Collections.Generic;
using UnityEngine;


public class HyperAvatarManager : MonoBehaviour
{
    public static HyperAvatarManager current;

    private AppStatesManager mAppStatesManager;


    public List<HyperAvatarScriptableObject> AvatarsList;

    public delegate void OnSelectAvatarDelegate(string AvatarToSelectStringID);
    public static OnSelectAvatarDelegate SelectAvatarEvent;

    private string CurrentSelectedAvatar_StringID;

    private string DataPrefix = "_HyperAvatarManager_";


    public void FireSelectAvatarEvent(string AvatarToSelectStringID)
    {

        // The selection is stored and saved only when some handler is subscribed; with none, the
        // call changes nothing.
        if (SelectAvatarEvent != null)
        {
            Debug.Log("HyperAvatarManager: AvatarToSelectStringID:" + AvatarToSelectStringID);

            CurrentSelectedAvatar_StringID = AvatarToSelectStringID;

            SelectAvatarEvent(AvatarToSelectStringID);

            SaveSelectedAvatar();

            // The return to the previous state waits 0.1 s, after the event and the save have run.
            Invoke("AfterAvatarSelectActions", 0.1f);

            

            HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
        }
    }


    private void AfterAvatarSelectActions()
    {
        mAppStatesManager.GoToBackState();
    }

    void Awake()
    {
        current = this;
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();

        LoadSelectedAvatar();
    }

    void Start()
    {
        //force unlock first avatar
        ArcadeLockedContentsManager.current.UnlockHyperContent(BuildAbsoluteAvatarStringID(AvatarsList[0].AvatarStringID), ContentAvailableType.HyperAvatar, false);
    }


    private void LoadSelectedAvatar()
    {
        
        // The key is DataPrefix plus a fixed name. The default is the first avatar, so AvatarsList
        // must not be empty here.
        CurrentSelectedAvatar_StringID = PlayerPrefs.GetString(DataPrefix + "CurrentSelectedAvatar_StringID", AvatarsList[0].AvatarStringID); //default first
    }


    private void SaveSelectedAvatar()
    {
        
        PlayerPrefs.SetString(DataPrefix + "CurrentSelectedAvatar_StringID", CurrentSelectedAvatar_StringID);
    }





    public List<HyperAvatarScriptableObject> GetAvatarsList()
    {
        return AvatarsList;
    }

    public HyperAvatarScriptableObject GetSelectedAvatar_SO()
    {
        foreach (HyperAvatarScriptableObject mHyperAvatarScriptableObject in AvatarsList)
        {
            if (mHyperAvatarScriptableObject.AvatarStringID == CurrentSelectedAvatar_StringID)
            {
                return mHyperAvatarScriptableObject;
            }
            
        }

        Debug.LogError("Avatar StringID NOT FOUND!!! Returning Default 0");
        // Falls back to the first avatar when the saved ID no longer matches any asset in the
        // list.
        return AvatarsList[0];
    }

    public string GetSelectedAvatarStringID()
    {
        return CurrentSelectedAvatar_StringID;
    }


    public void SetSelectedAvatarByStringID(string ContentStringID)
    {
        foreach (HyperAvatarScriptableObject mHyperAvatarScriptableObject in AvatarsList)
        {
            // Expects the absolute, prefixed ID, but stores the raw ID that LoadSelectedAvatar and
            // GetSelectedAvatarStringID use.
            if (DataPrefix + mHyperAvatarScriptableObject.AvatarStringID == ContentStringID)
            {

                CurrentSelectedAvatar_StringID = mHyperAvatarScriptableObject.AvatarStringID;

                SaveSelectedAvatar();
            }
        }
    }

    public string BuildAbsoluteAvatarStringID(string StringID)
    {
        return DataPrefix + StringID;
    }


    public void UnlockAvatarsBasedOnPlayerRank(int playerRank)
    {

        // The loop is inclusive: rank 2 unlocks indices 0, 1 and 2, and ranks past the end of the
        // list stop at its last avatar because of the bounds check.
        for (int x = 0; x <= playerRank; x++)
        {
            if (x < AvatarsList.Count)
            {
                UnlockAvatarByStringID(AvatarsList[x].AvatarStringID);
            }
            
        }
    }

    public void UnlockNextAvatarInList()
    {
        Debug.LogError("UnlockNextAvatarInList NONT implemented yet");
    }

    public void UnlockAvatarByStringID(string StringIDToUnlock)
    {
        ArcadeLockedContentsManager.current.UnlockHyperContent(BuildAbsoluteAvatarStringID(StringIDToUnlock), ContentAvailableType.HyperAvatar, true);
    }

    public GameObject GetAvatarGameobjectByContentStringID(string AvatarStringID)
    {
       
        foreach (HyperAvatarScriptableObject mHyperAvatarScriptableObject in AvatarsList)
        {
            if (DataPrefix + mHyperAvatarScriptableObject.AvatarStringID == AvatarStringID)
            {
                // No instance is created here; the asset's referenced prefab gets the transform
                // and material setup and is returned as is.
                GameObject avatarGameobject = mHyperAvatarScriptableObject.AvatarPrefab;



                avatarGameobject.transform.localScale = new Vector3(6f, 6f, 6f);
                avatarGameobject.transform.localEulerAngles = new Vector3(102f, -195f, 0f);
                avatarGameobject.transform.localPosition = new Vector3(0f, -0.5f, 0f);

                avatarGameobject.GetComponent<AvatarPrefabManager>().InitME(mHyperAvatarScriptableObject.AvatarMaterial, mHyperAvatarScriptableObject.TextureA, mHyperAvatarScriptableObject.AvatarTint_A);


                return avatarGameobject;
            }
        }


        // Returns null when no avatar's prefixed ID matches.
        return null;
    }


}
