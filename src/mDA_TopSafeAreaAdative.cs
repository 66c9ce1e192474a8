/*
 * Adjusts one UI object for the top safe area, and only in vertical orientation. It records the
 * object's original rect offsets and local position, then either applies the adaptation or
 * restores the originals. It repeats this whenever DeviceAdaptationSystemManager reports an
 * orientation change. Only the iPhoneXgeneration category changes anything; other categories leave
 * the object as it is.
 */
using UnityEngine;

public class mDA_TopSafeAreaAdative : MonoBehaviour {

    [SerializeField]
    private bool InitOnEnable = false;
    [SerializeField]
    private GameObject ObjectToAdjust = null;
    [SerializeField]
    private bool AdjustHeight = false;
    private float orgHeight;
    private Vector2 orgOffsetMin;
    private Vector2 orgOffsetMax;
    [SerializeField]
    private bool AdjustYposition = false;
    private float orgYposition;
    private Vector3 orgLocalPosition;
    [SerializeField]
    private bool SetFixedYDelta = false;
    [SerializeField]
    private float FixedYDelta = 0f;
    [SerializeField]
    private bool ForceRefreshCanvases = true;

    private RectTransform objRect;

    private void Start() {
        // With InitOnEnable set, capture happens in OnEnable instead, and OnDisable restores the
        // originals so the next enable captures unmodified values.
        if (!InitOnEnable) {
            InitMe();
        }
    }

    private void InitMe() {
        objRect = ObjectToAdjust.GetComponent<RectTransform>();
        orgHeight = objRect.rect.height;
        orgOffsetMin = objRect.offsetMin;
        orgOffsetMax = objRect.offsetMax;

        orgLocalPosition = new Vector3(
            ObjectToAdjust.transform.localPosition.x,
            ObjectToAdjust.transform.localPosition.y,
            ObjectToAdjust.transform.localPosition.z);
        orgYposition = objRect.rect.y;

        if (DeviceAdaptationSystemManager.current.mInternalDeviceOrientation == InternalDeviceOrientation.Vertical) {
            AdaptObject();
        }
        else {
            ResetToOriginalTransform();
        }
    }

    private void OnEnable() {
        if (InitOnEnable) {
            InitMe();
        }
        // Subscribed on every enable and removed on disable, so a disabled object ignores
        // orientation changes.
        DeviceAdaptationSystemManager.NotifyInternalOrientationChanged += InternalOrientationChanged;
    }

    private void OnDisable() {
        if (InitOnEnable) {
            ResetToOriginalTransform();
        }
        DeviceAdaptationSystemManager.NotifyInternalOrientationChanged -= InternalOrientationChanged;
    }


    private void InternalOrientationChanged(InternalDeviceOrientation newOrientation) {
        if (newOrientation == InternalDeviceOrientation.Horizontal) {
            ResetToOriginalTransform();
        }
        else {
            AdaptObject();
        }
    }

    private void AdaptObject() {
        switch (DeviceAdaptationSystemManager.current.currentCategory) {
            case InternalDeviceCategory.Default:
            default:
            break;


            case InternalDeviceCategory.iPhoneXgeneration:

            //Toolbar
            if (AdjustHeight) {
                // The offsets are rebuilt from the stored height rather than the current one, and
                // both x offsets are forced to 0. Example: orgHeight 100 and SafeYmin 44 give
                // offsetMin (0, -144) and offsetMax (0, 0).
                objRect.offsetMin = new Vector2(0f, -(orgHeight + DeviceAdaptationSystemManager.current.SafeYmin));
                objRect.offsetMax = new Vector2(0f, 0f);
            }

            //CenterIcons 
            if (AdjustYposition) {
                ObjectToAdjust.transform.localPosition = new Vector3(orgLocalPosition.x, orgLocalPosition.y - DeviceAdaptationSystemManager.current.SafeYmin, orgLocalPosition.z);
            }

            // Subtracts from the current position rather than the original, so when
            // AdjustYposition is also set the two shifts add up.
            if (SetFixedYDelta) {
                ObjectToAdjust.transform.localPosition = new Vector3(ObjectToAdjust.transform.localPosition.x, ObjectToAdjust.transform.localPosition.y - FixedYDelta, ObjectToAdjust.transform.localPosition.z);
            }

            break;
        }

        if (ForceRefreshCanvases) {
            // Invoke calls the method by name, so RefreshCanvases must keep its name. The delayed
            // refresh is scheduled for every category, not only the adapted one.
            Invoke("RefreshCanvases", 0.3f);
        }
    }

    private void ResetToOriginalTransform() {
        switch (DeviceAdaptationSystemManager.current.currentCategory) {
            case InternalDeviceCategory.Default:
            default:
            break;


            case InternalDeviceCategory.iPhoneXgeneration:

            // Restores the values captured in InitMe. Outside the iPhoneXgeneration category
            // nothing was changed, so nothing is restored.
            if (AdjustYposition) {
                //CenterIcons
                ObjectToAdjust.transform.localPosition = orgLocalPosition;
            }

            if (AdjustHeight) {
                //Toolbar
                objRect.offsetMin = orgOffsetMin;
                objRect.offsetMax = orgOffsetMax;
            }

            if (SetFixedYDelta) {
                //CenterIcons
                ObjectToAdjust.transform.localPosition = orgLocalPosition;
            }
            break;
        }
    }

    private void RefreshCanvases() {
        Canvas.ForceUpdateCanvases();
    }

}
