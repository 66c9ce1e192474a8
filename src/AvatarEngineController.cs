/*
 * Ties the avatar's engine particles, manual trail and engine sound to the cylinder speed. While
 * the engine is on, Update reads the speed from MainCylinderController each frame and sets the
 * particle start speed, the trail offset and, if enabled, a pitch mapped linearly from speed.
 * SetAvatarEngineSound and SetManualTrail set up the mapping and the trail. PlayEngine turns the
 * per-frame updates on, PauseEngine and StopEngine turn them off, and StopEngine also puts the
 * trail back to its resting offset.
 */
using UnityEngine;

public class AvatarEngineController : MonoBehaviour
{
    public static AvatarEngineController current;
    [SerializeField]
    private ManualTrail mManualTrail;
    [SerializeField]
    private ParticleSystem EngineParticle;
    [SerializeField]
    private AudioSource AvatarEngineSoundLoop;
    [SerializeField]
    private bool EnableEngineParticles;

    private bool PlayEngineSoundLoop;
    private float MinEngineSoundPitch;
    private float MaxEngineSoundPitch;
    private float MinEngineSoundSpeed;
    private float MaxEngineSoundSpeed;
    private bool isEngineON = false;
    float pitchRange;
    float speedRange;
    /// <summary>
    /// Divisor for the trail offset, -90 until SetManualTrail replaces it; a speed of 9 gives an
    /// offset of -0.1.
    /// </summary>
    float ManualTrailSpeedFactor = -90;
    private float Speed = 0.1f;

    private void Awake()
    {
        current = this;
    }
    void Start()
    {
        // This only hides the particle object; PlayEngine still calls Play on it.
        if (!EnableEngineParticles)
            EngineParticle.gameObject.SetActive(false);
    }

    void Update()
    {
        if (isEngineON)
            UpdateEngineSpeed();
    }

    private void UpdateEngineSpeed()
    {
        Speed = MainCylinderController.current.GetCylinderSpeed();
        EngineParticle.startSpeed = Speed / 2.0f;
        mManualTrail.offset = Speed / ManualTrailSpeedFactor;
        if (PlayEngineSoundLoop)
        {
            // Maps minSpeed to minPitch and maxSpeed to maxPitch with no clamping. With speeds 5
            // to 25 and pitches 0.8 to 1.4, a speed of 15 gives 10 * 0.6 / 20 + 0.8 = 1.1.
            // minSpeed and maxSpeed must differ.
            AvatarEngineSoundLoop.pitch = ((Speed - MinEngineSoundSpeed) * pitchRange / speedRange)+MinEngineSoundPitch;
        }
    }
    public void PlayEngine()
    {
        isEngineON = true;
        EngineParticle.Play();
        if (PlayEngineSoundLoop)
        {
            AvatarEngineSoundLoop.Play();
        }
    }
    public void PauseEngine()
    {
        isEngineON = false;
        EngineParticle.Pause();
        if (PlayEngineSoundLoop)
        {
            AvatarEngineSoundLoop.Pause();
        }
    }
    public void StopEngine()
    {
        isEngineON = false;
        EngineParticle.Stop();
        if (PlayEngineSoundLoop)
        {
            AvatarEngineSoundLoop.Stop();
        }
        // Resting trail offset used while the engine is stopped.
        mManualTrail.offset = -0.005f;
    }
    public void SetManualTrail(float speedFactor,Gradient TrailGradient, AnimationCurve TrailCurve, Color MaterialColor)
    {
        ManualTrailSpeedFactor = speedFactor;
        mManualTrail.InitTrail(TrailGradient,TrailCurve, MaterialColor);
    }
    public void SetAvatarEngineSound(AudioClip EngineSound,float EngineVolume, float minPitch, float maxPitch, float minSpeed, float maxSpeed, bool playEngineSound)
    {
        PlayEngineSoundLoop = playEngineSound;
        // Sound is enabled only when it is requested and a clip is given; otherwise it is switched
        // off even if playEngineSound was true.
        if (playEngineSound && EngineSound != null)
        {
            AvatarEngineSoundLoop.clip = EngineSound;
            AvatarEngineSoundLoop.volume = EngineVolume;
            MinEngineSoundPitch = minPitch;
            MaxEngineSoundPitch = maxPitch;
            MinEngineSoundSpeed = minSpeed;
            MaxEngineSoundSpeed = maxSpeed;
            pitchRange = maxPitch - minPitch;
            speedRange = maxSpeed - minSpeed;
        }
        else
        {
            PlayEngineSoundLoop = false;
        }
    }
}
