/*
 * Scrolls a row of background items along local Z. InitMe stores the spacing range, prefab choice
 * and speed, clears old items and spawns a starting batch, each a random distance beyond the
 * previous one. MoveBackground shifts the whole container by amount times the speed factor. Each
 * time an item reports that it was destroyed, one new item is added past the last one, so items
 * leaving through the trigger are replaced one for one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundEnvironmentManager : MonoBehaviour
{
    public static BackgroundEnvironmentManager current;

    [SerializeField] private bool AutoInit;

    [SerializeField] private Transform ItemCreationTransform;
    [SerializeField] private Transform GeometryContainer;
    [SerializeField] private List<GameObject> EnvironmentItemsList;
    private float ItemsLocalPozitionZDefault;

    private float ItemMinDistance = 1f;
    private float ItemMaxDistance = 2.7f;

    /// <summary>
    /// Z of the last spawned item, used as a spawn cursor; each new item adds a random step from
    /// the min/max range, so with 1 and 2.7 three items might land at 1.4, 3.9 and 5.2.
    /// </summary>
    private float ItemsLocalPozitionZ;

    private bool isEnabled = true;

    private int prefabIndexToUse;

    /// <summary>
    /// Negative by default, so a positive amount moves the container toward -Z: an amount of 2
    /// shifts it by -1.4.
    /// </summary>
    private float SpeedMultiplier = -0.7f;

    private void Awake()
    {
        current = this;
        ClearItems();
    }

    void Start()
    {
        if (AutoInit)
        {
            // Auto start uses the field values for spacing, prefab index and speed, with 15
            // starting items.
            InitMe(true, ItemMinDistance, ItemMaxDistance, prefabIndexToUse, 15, SpeedMultiplier);
        }
    }

    public void InitMe(bool Enable, float MinDistance, float MaxDistance, int PrefabIndex, int StartingItems, float SpeedFactor)
    {
        isEnabled = Enable;
        ItemMinDistance = MinDistance;
        ItemMaxDistance = MaxDistance;
        prefabIndexToUse = PrefabIndex;
        SpeedMultiplier = SpeedFactor;

        ResetAll();

        if (isEnabled == true)
        {
            DrawStartingItems(StartingItems);
        }
    }

    private void DrawStartingItems(int amount)
    {
        for (int j = 0; j < amount; j++)
        {
            CreateNewItem();
        }
    }
    private void CreateNewItem()
    {
        ItemsLocalPozitionZ += UnityEngine.Random.Range(ItemMinDistance, ItemMaxDistance);

        // The prefab index must be valid for EnvironmentItemsList, and the prefab needs
        // BgEnvironmentItemPrefabManager on its root for the call two lines down.
        GameObject NewItem = Instantiate(EnvironmentItemsList[prefabIndexToUse], new Vector3(0f, 0f, 0f), Quaternion.identity, GeometryContainer);
        NewItem.transform.localPosition = new Vector3(0f, 0f, ItemsLocalPozitionZ);
        NewItem.GetComponent<BgEnvironmentItemPrefabManager>().InitMe(this);
    }
    
    public void MoveBackground(float amount)
    {
        GeometryContainer.transform.localPosition = new Vector3(GeometryContainer.transform.localPosition.x, GeometryContainer.transform.localPosition.y, GeometryContainer.transform.localPosition.z + (amount * SpeedMultiplier));
    }

    public void NotifyItemDestroyed()
    {
        CreateNewItem();
    }

    void ResetAll()
    {
        ItemsLocalPozitionZ = ItemsLocalPozitionZDefault;
        ClearItems();
        // Resetting both the spawn cursor and the container offset makes new items start again
        // from the origin.
        GeometryContainer.transform.localPosition = new Vector3(0f, 0f, 0f);
    }
    private void ClearItems()
    {
        foreach (Transform child in GeometryContainer)
        {
            // Destroy takes effect at the end of the frame, so the children are still there while
            // this loop runs.
            Destroy(child.gameObject);
        }
    }
}
