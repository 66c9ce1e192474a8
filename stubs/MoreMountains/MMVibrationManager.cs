// Stand-in for Nice Vibrations (haptics plug-in; not rebuilt): an Android device whose haptics are logged.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact }

    public static class MMVibrationManager
    {
        // Il gioco gira come build Android.
        public static bool iOS() { return false; }
        public static bool Android() { return true; }

        public static void Haptic(HapticTypes type)
        {
            Debug.Log("[NiceVibrations] Haptic " + type);
        }
    }
}
