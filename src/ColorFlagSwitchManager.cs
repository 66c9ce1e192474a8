/*
 * A coloured switch that shows its ON material at Awake and reports a trigger entry to the manager
 * with its own colour index. It shows its OFF material when the manager broadcasts that index
 * back.
 */
using UnityEngine;

public class ColorFlagSwitchManager : MonoBehaviour
{
    [SerializeField]
    int ColorIndex;

    [SerializeField]
    GameObject SwitchObject;

    [SerializeField]
    ColorFlagManager mColorFlagManager;

    void Awake()
    {
        InitMe();
    }

    void InitMe()
    {
        // Passes its own index, so the index check in SetSwitchON always passes here.
        SetSwitchON(ColorIndex);
    }

    public void SwitchTriggerEntered()
    {
        Debug.Log("ColorFlagSwitchManager: SwitchTriggered");
        mColorFlagManager.SwitchClick(ColorIndex);
    }

    public void SetSwitchON(int ColIndex)
    {
        if (ColIndex == ColorIndex)
        {
            SwitchObject.GetComponent<Renderer>().material = mColorFlagManager.GetMaterial_ON_ByColorIndex(ColorIndex);
        }
    }

    public void SetSwitchOFF(int ColIndex)
    {
        // The manager calls this on every switch, so only the one with the matching index changes
        // material.
        if (ColIndex == ColorIndex)
        {
            SwitchObject.GetComponent<Renderer>().material = mColorFlagManager.GetMaterial_OFF_ByColorIndex(ColorIndex);
        }
    }


} // end ColorFlagSwitchManager
