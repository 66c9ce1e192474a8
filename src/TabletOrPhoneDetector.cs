using UnityEngine;

/// <summary>
/// Tells a tablet from a phone: by the screen diagonal when the dpi is known (7" and up is a
/// tablet), else by the screen's shape (tablets are 4:3 to 16:10, phones 16:9 or longer).
/// </summary>
public static class TabletOrPhoneDetector
{
    const float MinTabletDiagonalInches = 7f;
    const float MaxTabletAspect = 1.7f;

    public static bool IsTablet()
    {
        float width = Screen.width, height = Screen.height;
        if (Screen.dpi > 0f)
        {
            float diagonalInches = Mathf.Sqrt(width * width + height * height) / Screen.dpi;
            return diagonalInches >= MinTabletDiagonalInches;
        }

        float shortSide = Mathf.Min(width, height);
        if (shortSide <= 0f) return false;
        return Mathf.Max(width, height) / shortSide < MaxTabletAspect;
    }

    /// <summary>
    /// A ScreenOrientation name, as stored in PlayerData.DeviceOrientation.
    /// </summary>
    public static string GetDefaultOrientationForCurrentDevice()
    {
        return IsTablet() ? "LandscapeLeft" : "Portrait";
    }
}
