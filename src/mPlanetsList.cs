/*
 * Holds serialized per-planet lists that share the planet ID as index: names, prefabs, level
 * counts, asset bundle names, LUT textures and cube box materials. It answers lookups by ID. It
 * also builds and parses content codes such as Planet_1 and Planet_1@Level_3, where the number
 * after the first underscore is the planet ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class mPlanetsList : MonoBehaviour
{



    #region SINGLETON_PATTERN
    //Singleton Pattern
    public static mPlanetsList current;



    #endregion SINGLETON_PATTERN


    /// <summary>
    /// Both prefixes are enum member names, so they read Planet and Level.
    /// </summary>
    string StringID_Planet_Prefix = LockedContentsTypes.Planet.ToString();
    string StringID_Level_Prefix = LockedContentsTypes.Level.ToString();









    #region UNITY_METHODS
    private void Awake()
    {
        current = this;
    }

    #endregion UNITY_METHODS
    [SerializeField] List<string> PlanetsList;
    [SerializeField] List<GameObject> PlanetsObject;
    [SerializeField] List<int> LevelsXPlanets;
    [SerializeField] List<string> PlanetAssetBundleName;

    [SerializeField] List<Texture> PlanetLUTTexture;
    [SerializeField] List<Material> PlanetCubeBoxMaterials;





    public List<GameObject> GetPlanetsPrefabsList()
    {

        return PlanetsObject;


    }


    public List<string> GetPlanetsNamesList()
    {

        return PlanetsList;


    }
    public string GetPlanetNameByID(int PlanetID)
    {

        return PlanetsList[PlanetID];


    }



    public string GetPlanetStringCodeByID(int ID)
    {


        if (PlanetsList.Count > ID)
        {
            // The code uses the numeric ID, not the planet name: ID 1 gives Planet_1.
            return StringID_Planet_Prefix + "_" + ID;
        }
        else
        {
            Debug.Log("Error getting GetPlanetStringCodeByID - index Overflow");
            return null;
        }
    }




    public string GetLevelStringCodeByID(int PlanetID, int levelID)
    {

        if (PlanetsList.Count > PlanetID)
        {
            // Only the planet ID is range checked. Planet 1, level 3 gives Planet_1@Level_3.
            return StringID_Planet_Prefix + "_" + PlanetID + "@" + StringID_Level_Prefix + "_" + levelID;
        }
        else
        {
            Debug.Log("Error getting GetLevelStringCodeByID - Planet index Overflow");
            return null;
        }
    }


    public int GetNumberOfLevelsXPlanetID(int ID)
    {

        if (LevelsXPlanets.Count > ID)
        {
            return LevelsXPlanets[ID];
        }
        else
        {
            Debug.Log("Error getting GetNumberOfLevelsXPlanetID - LevelsXPlanets index Overflow");
            // An unknown ID gives 0 levels rather than an exception.
            return 0;
        }
    }


    public string GetPlanetAssetBundleNameByPlanetID(int ID)
    {
        // There is no range check here, so an ID past the end throws.
        return PlanetAssetBundleName[ID];
    }



    public GameObject GetPlanetPrefabByID(int ID)
    {

        if (ID < PlanetsObject.Count)
        {
            return PlanetsObject[ID];

        }
        else
        {

            Debug.Log("PIANETA non ancora presente nel gioco, ID: " + ID);
            return null;


        }
    }



    public GameObject GetPlanetPrefabByStringID(string mStringID)
    {
        // PLANET_1@COMMON_1

        int planetID;

        // Takes the number of the planet part: for "PLANET_1@COMMON_1" that is "1". A code
        // without '_' throws.
        if (int.TryParse(mStringID.Split('@')[0].Split('_')[1], out planetID))
        {

            // A parsed ID beyond the prefab list returns null. A number that does not parse logs
            // twice and also returns null.
            if (planetID >= PlanetsObject.Count)
            {
                Debug.Log("Requested planet does not exist yet! " + planetID);
                return null;
            }
            return PlanetsObject[planetID];

        }
        else
        {

            Debug.Log("Error PlanetsObjectcasting to INT for stringID: " + mStringID);
        }



        Debug.Log("Error PlanetsObject NOT FOUND for stringID: " + mStringID);
        return null;
    }



    public string GetPlanetStringNameFromStringID(string mStringID)
    {

        // PLANET_1@COMMON_1

        int planetID;

        // This uses the same parsing as GetPlanetPrefabByStringID, but the two failures differ: an
        // ID past the list gives null, while a number that does not parse gives string.Empty.
        if (int.TryParse(mStringID.Split('@')[0].Split('_')[1], out planetID))
        {

            if (planetID >= PlanetsList.Count)
            {
                Debug.Log("Requested planet does not exist yet! " + planetID);
                return null;
            }


            return PlanetsList[planetID];

        }
        else
        {

            Debug.Log("Error PlanetsObjectcasting to INT for stringID: " + mStringID);

        }



        return string.Empty;
    }

    public Texture getLUTTextureByID(int ID)
    {

        // The bound is PlanetsList, so PlanetLUTTexture needs at least as many entries as there
        // are planet names.
        if (ID >= PlanetsList.Count)
        {
            Debug.Log("Requested getLUTTextureByID!  ERROR ID too big" + ID);
            return null;
        }


        return PlanetLUTTexture[ID];
    }


    public Material GetCubeBoxMaterialByID(int ID)
    {

        // This is also bounded by PlanetsList, so PlanetCubeBoxMaterials must be at least as long
        // as the name list.
        if (ID >= PlanetsList.Count)
        {
            Debug.Log("Requested GetCubeBoxMaterialByID!  ERROR ID too big" + ID);
            return null;
        }


        return PlanetCubeBoxMaterials[ID];
    }
}
