/*
 * Holds serialized avatar lists that share an index: names, prefabs and two sets of avatar data.
 * It turns an avatar index or name into a prefab, a data asset or a content code.
 */
using System.Collections.Generic;
using UnityEngine;

public class mAvatarsList : MonoBehaviour
{

    public static mAvatarsList current;
   



    private string StringID_Prefix=LockedContentsTypes.Avatar.ToString();


    [SerializeField] List<string> AvatarList;
    

    [SerializeField] List<GameObject> AvatarPrefabsList;


	
	
	[SerializeField] List<AvatarScriptableObject> AvatarScriptableObjectsList_0;
	[SerializeField] List<AvatarScriptableObject> AvatarScriptableObjectsList;

    private void Awake()
    {
        current = this;
    }


    public List<GameObject> GetAvatarsPrefabsList()
    {

        return AvatarPrefabsList;


    }


    public GameObject GetAvatarPrefabByID(int ID)
    {
        return AvatarPrefabsList[ID];
    }


    public List<string> GetAvatarNamesList()
    {

        return AvatarList;


    }

    #region AvatarScriptableObject



	public AvatarScriptableObject GetAvatarScriptableObjectByID(int ID)
    {

     
			// A difficulty level of 0 reads AvatarScriptableObjectsList, and any other level reads
			// AvatarScriptableObjectsList_0.
			if (AppSettingsGeneralManager.current.DifficultyLevel == 0)
			{
				return AvatarScriptableObjectsList[ID];
			}
			else
			{
				return AvatarScriptableObjectsList_0[ID];
			}
			
    }


    #endregion AvatarScriptableObject



   
    public string GetAvatarStringCodeByID(int ID)
    {

        if (AvatarList.Count > ID)
        {
            // The prefix is the enum member name, so an avatar named Cat gives Avatar_Cat.
            return StringID_Prefix + "_" + AvatarList[ID];
        }
        else
        {
            Debug.Log("Error getting GetAvatarStringCodeByID - index Overflow");
            return null;
        }


    }
    /// <summary>
    /// Unlike GetAvatarPrefabByID, an index past the end logs and returns null instead of throwing.
    /// </summary>
    public GameObject getPrefabByID(int ID)
    {

        if (AvatarPrefabsList.Count > ID)
        {
            return AvatarPrefabsList[ID];
        }
        else
        {
            Debug.Log("Error getting getPrefabByID - index Overflow");
            return null;
        }
    }


    public GameObject getPrefabByStringID(string mStringID)
    {



        for (int a = 0; a < AvatarList.Count; a++)
        {


            // The name's position in AvatarList is used as the prefab index, so both lists must
            // stay in the same order.
            if (AvatarList[a] == mStringID)
            {
                return getPrefabByID(a);
            }


        }


        UnityEngine.Debug.Log("Error getting getPrefabByID - StringID not found: " + mStringID);
        return null;


    }
}
