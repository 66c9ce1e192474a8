/*
 * Gives one background item a random look and hands its removal back to the manager. The manager
 * calls InitMe right after instantiating the item. InitMe stores the manager and gives the left
 * and right geometry independent random scales, either per axis or uniform. It can also add a
 * random rotation offset to each. When the trigger child reaches the destroy zone,
 * EnteredDestroyTrigger asks the manager for a replacement before destroying the item.
 */
using System;
using UnityEngine;

public class BgEnvironmentItemPrefabManager : MonoBehaviour
{
    [SerializeField] private GameObject GeometryLeft;
    [SerializeField] private GameObject GeometryRight;

    private BackgroundEnvironmentManager mBackgroundEnvironmentManager;
    /// <summary>
    /// When true each half gets one random factor from the base range on all three axes, and the
    /// height range is not used.
    /// </summary>
    [SerializeField] private bool UniformScale;

    [SerializeField] private bool DoRandomRotation;
    [SerializeField] private Vector3 RandomRotationMin;
    [SerializeField] private Vector3 RandomRotationMax;
    private Vector3 RandomRotationResult;

    [SerializeField] private float MaxBaseScale = 1f;
    [SerializeField] private float MinBaseScale = 0.3f;
    [SerializeField] private float MaxHeightScale = 6f;
    [SerializeField] private float MinHeightScale = 0.1f;

    public void InitMe(BackgroundEnvironmentManager BEM)
    {
        mBackgroundEnvironmentManager = BEM;

        float leftScale;
        float rightScale;

        if (UniformScale == false)
        {
            // Per-axis case: width and depth come from the base range and height from the height
            // range, so with defaults a piece can be 0.3 to 1 wide and 0.1 to 6 tall.
            GeometryLeft.transform.localScale = new Vector3(UnityEngine.Random.Range(MinBaseScale, MaxBaseScale), UnityEngine.Random.Range(MinHeightScale, MaxHeightScale), UnityEngine.Random.Range(MinBaseScale, MaxBaseScale));
            GeometryRight.transform.localScale = new Vector3(UnityEngine.Random.Range(MinBaseScale, MaxBaseScale), UnityEngine.Random.Range(MinHeightScale, MaxHeightScale), UnityEngine.Random.Range(MinBaseScale, MaxBaseScale));
        }
        else
        {
            leftScale = UnityEngine.Random.Range(MinBaseScale, MaxBaseScale);
            rightScale = UnityEngine.Random.Range(MinBaseScale, MaxBaseScale);

            GeometryLeft.transform.localScale = new Vector3(leftScale, leftScale, leftScale);
            GeometryRight.transform.localScale = new Vector3(rightScale, rightScale, rightScale);
        }

        if(DoRandomRotation==true)
        {
            RandomRotationResult = new Vector3(UnityEngine.Random.Range(RandomRotationMin.x, RandomRotationMax.x), UnityEngine.Random.Range(RandomRotationMin.y, RandomRotationMax.y), UnityEngine.Random.Range(RandomRotationMin.z, RandomRotationMax.z));
            // Added to the prefab's existing rotation rather than replacing it. Each half draws
            // its own angles: with min (0,-10,0) and max (0,10,0) it gains a yaw between -10 and
            // 10 degrees.
            GeometryLeft.transform.localEulerAngles += RandomRotationResult;

            RandomRotationResult = new Vector3(UnityEngine.Random.Range(RandomRotationMin.x, RandomRotationMax.x), UnityEngine.Random.Range(RandomRotationMin.y, RandomRotationMax.y), UnityEngine.Random.Range(RandomRotationMin.z, RandomRotationMax.z));
            GeometryRight.transform.localEulerAngles += RandomRotationResult;
        }
    }

    public void EnteredDestroyTrigger()
    {
        // tell manager that this will be deleted add Create a new Item
        mBackgroundEnvironmentManager.NotifyItemDestroyed();

        // Destroy itself
        Destroy(gameObject);
    }
}
