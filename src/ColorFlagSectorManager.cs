/*
 * A coloured sector that takes its ON material from the manager at Awake. When its own colour is
 * switched, it slides to a fixed local position over 0.25 s and then deactivates itself.
 */
using UnityEngine;
using DG.Tweening;

public class ColorFlagSectorManager : MonoBehaviour
{
    [SerializeField]
    int ColorIndex;

    [SerializeField]
    GameObject SectorObject;

    [SerializeField]
    ColorFlagManager mColorFlagManager;

    void Awake()
    {
        InitSector();
    }

    void InitSector()
    {
        SectorObject.GetComponent<Renderer>().material = mColorFlagManager.GetMaterial_ON_ByColorIndex(ColorIndex);
    }

    public void SetSectorOFFbyColorIndex(int ColIndex)
    {
        // The manager calls this on every sector, so any other index is ignored.
        if (ColIndex == ColorIndex)
        {
            OpenSector();
        }
    }

    void OpenSector()
    {
        SectorObject.transform.DOLocalMove(new Vector3(-1.57f, 0.14f, 0.24f), 0.25f).SetEase(Ease.InSine).OnComplete(DisableSector);
    }

    void DisableSector()
    {
        SectorObject.SetActive(false);
    }

}
