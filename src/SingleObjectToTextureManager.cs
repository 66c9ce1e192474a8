using UnityEngine;

/// <summary>
/// Shows one object (an avatar or item prefab) in the new-content screen's rendered view. No
/// renderer here: it keeps the object it was asked to show.
/// </summary>
public class SingleObjectToTextureManager : MonoBehaviour
{
    GameObject ShownObject;

    // Il secondo e il terzo parametro: false,false per gli hyper avatar, true,true per il resto.
    public void ShowObj(GameObject obj, bool rotateObject, bool fitObjectToView)
    {
        ShownObject = obj;
        Debug.Log("SingleObjectToTextureManager ShowObj: " + (obj != null ? obj.name : "null"));
    }
}
