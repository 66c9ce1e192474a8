/*
 * Plays haptic feedback on request, gated by the app's haptic setting and by a device support
 * check made once in Awake. DoFeedback is the public entry point, and Feedback maps each in-game
 * feedback type to a vibration-library haptic type. DefaultVibration uses the platform's plain
 * vibrate call instead.
 */
using UnityEngine;

public class HapticSystemInternalManager : MonoBehaviour {
    public static HapticSystemInternalManager current;

    private bool isHapticFeedbackSupported = false;


    private void Awake() {
        current = this;
        InitMe();
    }

    private void InitMe() {
        // Support is taken from the Android check alone and cached here; it is not evaluated again
        // while the component lives.
        isHapticFeedbackSupported = IsHapticSupported_Android();
    }

    private void OnDisable() {
    }


    private bool IsHapticSupported_iOS() {
        return MoreMountains.NiceVibrations.MMVibrationManager.iOS();
    }

    private bool IsHapticSupported_Android() {
        return MoreMountains.NiceVibrations.MMVibrationManager.Android();
    }

    /// <summary>
    /// The haptic setting must be on in every case. With it on, any type plays when support was
    /// detected, and DefaultVibration plays even without support. Example: setting on and device
    /// unsupported means ImpactLight does nothing, while DefaultVibration vibrates.
    /// </summary>
    public void DoFeedback(HapticFeedbacksInGameType type) {
        if ((isHapticFeedbackSupported && AppSettingsGeneralManager.current.HapticFeedback) ||
            (type == HapticFeedbacksInGameType.DefaultVibration && AppSettingsGeneralManager.current.HapticFeedback)) {
            Feedback(type);
        }
    }

    private void Feedback(HapticFeedbacksInGameType type) {
        switch (type) {
            case HapticFeedbacksInGameType.SelectionChange:
            MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.Selection);
            break;

            case HapticFeedbacksInGameType.ImpactLight:
            MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.LightImpact);
            break;

            case HapticFeedbacksInGameType.ImpactMedium:
            MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.MediumImpact);
            break;

            case HapticFeedbacksInGameType.ImpactHeavy:
            MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.HeavyImpact);
            break;

            case HapticFeedbacksInGameType.Success:
            MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.Success);
            break;

            case HapticFeedbacksInGameType.Warning:
            MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.Warning);
            break;

            case HapticFeedbacksInGameType.Failure:
            MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.Failure);
            break;

            case HapticFeedbacksInGameType.DefaultVibration:
            Handheld.Vibrate();
            break;

            // None, and any value without a case here, produce no feedback.
            case HapticFeedbacksInGameType.None:
            break;
        }
    }

}
