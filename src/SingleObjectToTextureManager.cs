using UnityEngine;

/// <summary>
/// Shows one object (an avatar or item prefab) in the new-content screen's rendered view. No
/// renderer here: it keeps the object and the display flags the screen asked for.
/// </summary>
public class SingleObjectToTextureManager : MonoBehaviour
{
    public GameObject ShownObject { get; private set; }
    public bool RotateObject { get; private set; }
    public bool FitObjectToView { get; private set; }

    // Il secondo e il terzo parametro: false,false per gli hyper avatar, true,true per il resto.
    public void ShowObj(GameObject obj, bool rotateObject, bool fitObjectToView)
    {
        ShownObject = obj;
        RotateObject = rotateObject;
        FitObjectToView = fitObjectToView;
        Debug.Log("SingleObjectToTextureManager ShowObj: " + (obj != null ? obj.name : "null"));
    }
}
