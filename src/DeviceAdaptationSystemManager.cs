using UnityEngine;

/// <summary>
/// Tells the UI how to fit the device: vertical or horizontal, notched or not, and the top inset
/// to leave free on notched screens. Follows m_AppController's orientation checks and passes a
/// change on through NotifyInternalOrientationChanged.
/// </summary>
public class DeviceAdaptationSystemManager : MonoBehaviour
{
    public static DeviceAdaptationSystemManager current;

    public delegate void InternalOrientationChanged(InternalDeviceOrientation newOrientation);
    public static event InternalOrientationChanged NotifyInternalOrientationChanged;

    public InternalDeviceOrientation mInternalDeviceOrientation;
    public InternalDeviceCategory currentCategory;

    /// <summary>
    /// Top safe-area inset in UI units; 0 on screens without a notch.
    /// </summary>
    public float SafeYmin;

    /// <summary>
    /// Screens longer than this (long side / short side) have a notch: 19.5:9 and up.
    /// </summary>
    [SerializeField] private float NotchedMinAspect = 2f;
    /// <summary>
    /// Inset used for a notched screen whose safe area reports none.
    /// </summary>
    [SerializeField] private float NotchedTopInset = 44f;
    /// <summary>
    /// Canvas height in UI units (canvas scaler reference), to turn the inset from pixels to UI units.
    /// </summary>
    [SerializeField] private float CanvasReferenceHeight = 1920f;

    void Awake()
    {
        current = this;
        DetectDeviceCategory();
        mInternalDeviceOrientation = ToInternalOrientation(Screen.orientation);
    }

    void OnEnable()
    {
        m_AppController.NotifyScreenOrientationChanged += ScreenOrientationChanged;
    }

    void OnDisable()
    {
        m_AppController.NotifyScreenOrientationChanged -= ScreenOrientationChanged;
    }

    private void DetectDeviceCategory()
    {
        float longSide = Mathf.Max(Screen.width, Screen.height);
        float shortSide = Mathf.Min(Screen.width, Screen.height);
        // Pixel sopra la safe area (notch).
        float topInsetPixels = Screen.height - Screen.safeArea.yMax;

        if (topInsetPixels > 0f || (shortSide > 0f && longSide / shortSide > NotchedMinAspect))
        {
            currentCategory = InternalDeviceCategory.iPhoneXgeneration;
            SafeYmin = topInsetPixels > 0f ? topInsetPixels * CanvasReferenceHeight / Screen.height : NotchedTopInset;
        }
        else
        {
            currentCategory = InternalDeviceCategory.Default;
            SafeYmin = 0f;
        }
    }

    private InternalDeviceOrientation ToInternalOrientation(ScreenOrientation orientation)
    {
        switch (orientation)
        {
            case ScreenOrientation.Portrait:
            case ScreenOrientation.PortraitUpsideDown:
                return InternalDeviceOrientation.Vertical;
            case ScreenOrientation.LandscapeLeft:
            case ScreenOrientation.LandscapeRight:
                return InternalDeviceOrientation.Horizontal;
            default:
                // AutoRotation/Unknown: decide dalla forma dello schermo.
                return Screen.height >= Screen.width ? InternalDeviceOrientation.Vertical : InternalDeviceOrientation.Horizontal;
        }
    }

    private void ScreenOrientationChanged(ScreenOrientation newOrientation)
    {
        InternalDeviceOrientation newInternalOrientation = ToInternalOrientation(newOrientation);
        if (newInternalOrientation == mInternalDeviceOrientation) return;

        mInternalDeviceOrientation = newInternalOrientation;
        Debug.Log("DeviceAdaptationSystemManager orientation changed: " + mInternalDeviceOrientation);
        if (NotifyInternalOrientationChanged != null) NotifyInternalOrientationChanged(mInternalDeviceOrientation);
    }
}
