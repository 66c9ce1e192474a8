/*
 * Shows or hides the midground object per the current quality settings' MidGroundGraphics flag, on
 * Awake and on every later InitMe call.
 */
using UnityEngine;

public class MidGroundEnabler : MonoBehaviour
{
    [SerializeField]
    GameObject MidGroundObj;

    void Awake()
    {
        InitMe();
    }

    public void InitMe()
    {
        MidGroundObj.SetActive(AppSettingsGeneralManager.current.GetCurrentQualitySettingsScriptableObject().MidGroundGraphics);
    }


}
