/*
 * Drives the avatar's charge effects, which are three particle layers, a looping charge sound and
 * camera vibration, from a charge value pushed in from outside. InitMe must run first to set the
 * thresholds and start the emitters. Each UpdateCharge call then picks one of four bands and turns
 * on the matching layers. Two flags make the "ready" and "max" notifications fire once per climb,
 * re-arming when the charge falls back. ReleaseCharge and TurnOFF clear the effects, and pause
 * events from GameSceneController pause or resume the particles and hide or show the container.
 */
using UnityEngine;

public class AvatarEnergyChargeController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points to the most recently awakened instance.
    /// </summary>
    public static AvatarEnergyChargeController current;
    [SerializeField]
    private GameObject FXContainer;
    [SerializeField]
    private ParticleSystem EnergyCharge_A;
    [SerializeField]
    private ParticleSystem EnergyCharge_B;
    [SerializeField]
    private ParticleSystem EnergyCharge_C;
    [SerializeField]
    private AudioSource ChargeSoundLoop;
    /// <summary>
    /// The thresholds come from InitMe; the first band's upper edge is MaxCharge/3 in integer
    /// division, so a MaxCharge of 100 gives 33.
    /// </summary>
    int MaxCharge;
    int MinCharge;
    int CurrentCharge;
    /// <summary>
    /// Set once the max-charge notification has fired; cleared whenever the charge is below
    /// MaxCharge, on ReleaseCharge and on InitMe.
    /// </summary>
    private bool MaxChargeHasBeenNotified;
    /// <summary>
    /// Set on the first call at or above MinCharge; cleared only by dropping below MinCharge or by
    /// InitMe.
    /// </summary>
    private bool isChargeReadyHasBeenNotified;
    private void Awake()
    {
        current = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Keeps every layer, the sound and the vibration off until InitMe is called.
        DisableAll();
    }
    public void InitMe(int maxCharge,int minCharge)
    {
        MaxCharge = maxCharge;
        MinCharge = minCharge;
        // Resets both flags so a new charge cycle notifies again.
        CurrentCharge = 0;
        MaxChargeHasBeenNotified = false;
        isChargeReadyHasBeenNotified = false;
        FXContainer.SetActive(true);
        // Leftover band state is cleared before the emitters start; which layers are visible is
        // decided later by UpdateCharge toggling their GameObjects.
        DisableAll();
        EnergyCharge_A.Play();
        EnergyCharge_B.Play();
        EnergyCharge_C.Play();
    }
    public void UpdateCharge(int charge)
    {
        CurrentCharge = charge;
        // Below MinCharge both flags re-arm, so the next climb into range notifies again.
        if (CurrentCharge < MinCharge)
        {
            MaxChargeHasBeenNotified = false;
            isChargeReadyHasBeenNotified = false;
            GameCameraManager.current.StopVibrato();
            DisableAll();
        }
        else if (CurrentCharge >= MinCharge && CurrentCharge < MaxCharge/3)
        {
            // Band one covers MinCharge up to MaxCharge/3 and shows layer A only; a charge of 20
            // of 100 gives a pitch of 0.6 + 0.2 * 0.1 = 0.62.
            MaxChargeHasBeenNotified = false;
            EnergyCharge_A.gameObject.SetActive(true);
            EnergyCharge_B.gameObject.SetActive(false);
            EnergyCharge_C.gameObject.SetActive(false);
            ChargeSoundLoop.pitch = 0.6f+((float)CurrentCharge/(float)MaxCharge)*0.1f;
            // Started only when not yet playing, so the loop plays through instead of restarting.
            if (!ChargeSoundLoop.isPlaying)
            {
                ChargeSoundLoop.Play();
            }
            // Fires once per climb; the commentary prompt is shown only when the game mode does
            // not release the shockwave by itself.
            if (!isChargeReadyHasBeenNotified)
            {
                if (!GameModeManager.current.CurrentGameMode_SO.ReleaseShockwaveAuto)
                {
                    InGameCommentaryActionSystem.current.ShowShockwaveReady();
                }
                isChargeReadyHasBeenNotified = true;
                GameCameraManager.current.StartVibrato(0.4f);
            }
        }
        else if (CurrentCharge >= MinCharge && (CurrentCharge < MaxCharge))
        {
            
            // Band two covers MaxCharge/3 up to MaxCharge with layers A and B; 50 of 100 gives a
            // pitch of 0.85. The ready flag is shared with band one, so passing from band one into
            // band two starts no second notification and no 0.65 vibrato.
            MaxChargeHasBeenNotified = false;
            EnergyCharge_A.gameObject.SetActive(true);
            EnergyCharge_B.gameObject.SetActive(true);
            EnergyCharge_C.gameObject.SetActive(false);
            ChargeSoundLoop.pitch = 0.8f + ((float)CurrentCharge / (float)MaxCharge) * 0.1f;
            if (!ChargeSoundLoop.isPlaying)
            {
                ChargeSoundLoop.Play();
            }
            if (!isChargeReadyHasBeenNotified)
            {
                if (!GameModeManager.current.CurrentGameMode_SO.ReleaseShockwaveAuto)
                {
                    InGameCommentaryActionSystem.current.ShowShockwaveReady();
                }
                isChargeReadyHasBeenNotified = true;
                GameCameraManager.current.StartVibrato(0.65f);
            }
        }

        else
        {
            // At or above MaxCharge the max notification, the scene counter and the strongest
            // vibrato run once, until the charge drops below MaxCharge or ReleaseCharge is called.
            if (!MaxChargeHasBeenNotified)
            {
                GameSceneController.current.UpdateMaxChargesReached();
                MaxChargeHasBeenNotified = true;
                InGameCommentaryActionSystem.current.ShowShockwaveMaxCharge();
                GameCameraManager.current.StartVibrato(1.2f);
            }
            EnergyCharge_A.gameObject.SetActive(true);
            EnergyCharge_B.gameObject.SetActive(true);
            EnergyCharge_C.gameObject.SetActive(true);
            ChargeSoundLoop.pitch = 1.35f;
            if (!ChargeSoundLoop.isPlaying)
            {
                ChargeSoundLoop.Play();
            }
        }
    }
    public void ReleaseCharge()
    {
        // Only the max flag is cleared, so the ready notification stays suppressed until the
        // charge drops below MinCharge.
        MaxChargeHasBeenNotified = false;
        DisableAll();
    }
    void DisableAll()
    {
        EnergyCharge_A.gameObject.SetActive(false);
        EnergyCharge_B.gameObject.SetActive(false);
        EnergyCharge_C.gameObject.SetActive(false);
        ChargeSoundLoop.Stop();
        // Vibration is stopped together with the effects in every path that clears them.
        GameCameraManager.current.StopVibrato();
    }
    public void Hide()
    {
        FXContainer.SetActive(false);
    }
    public void Show()
    {
        FXContainer.SetActive(true);
    }
    public void TurnOFF()
    {
        // Hides the container and also clears the layers, the sound and the vibration.
        Hide();
        DisableAll();
    }
    private void OnEnable()
    {
        // The subscription is held only while the component is enabled.
        GameSceneController.GamePausedEvent += PauseToggle;
    }
    private void OnDisable()
    {
        GameSceneController.GamePausedEvent -= PauseToggle;
    }
    private void PauseToggle(bool pause)
    {
        if (pause)
        {
            EnergyCharge_A.Pause();
            EnergyCharge_B.Pause();
            EnergyCharge_C.Pause();
            // Resuming does not restart this sound; it stays paused until the next UpdateCharge in
            // a charged band, which calls Play because isPlaying is false.
            ChargeSoundLoop.Pause();
            Hide();
        }
        else
        {
            EnergyCharge_A.Play();
            EnergyCharge_B.Play();
            EnergyCharge_C.Play();
            Show();
        }
    }
}
