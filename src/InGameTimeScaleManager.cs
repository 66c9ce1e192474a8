/*
 * Controls Time.timeScale: callers ask through public methods that tag each request with a type,
 * and ChangeTime applies or drops it according to two flags. canChangeTime, set by
 * GameStatusTimeChange, blocks bullet-time and in-game-event requests when false; isBulletTime
 * blocks in-game events while bullet time is on. ResetTime, run from Start, clears both flags and
 * restores DefaultTimeScale.
 */
using UnityEngine;

public class InGameTimeScaleManager : MonoBehaviour
{
    bool canChangeTime = true;
    public static InGameTimeScaleManager current;

    bool isBulletTime = false;

    [SerializeField] private AudioSource BulletTimeDownSound;

    /// <summary>
    /// Value restored by every "set default" request and by ResetTime.
    /// </summary>
    public float DefaultTimeScale = 1f;

    void Awake()
    {
        current = this;        
    }

    // Start is called before the first frame update
    void Start()
    {
        InitMe();
    }

    private void InitMe()
    {
        Debug.Log("INIT InGameTimeScaleManager with DEFAULT TIME SCALE:" + DefaultTimeScale.ToString());
        ResetTime();
    }

    /// <summary>
    /// Priority order: GameSceneController and GameStatusChange requests always apply, bullet time
    /// needs canChangeTime, and in-game events also need bullet time to be off.
    /// </summary>
    private void ChangeTime(float newTimeScale, InGameTimeScaleManagerRequestType RequestType, float timeToResetToDefault = -1f)
    {
        if (RequestType == InGameTimeScaleManagerRequestType.GameSceneController || RequestType == InGameTimeScaleManagerRequestType.GameStatusChange)
        {
            Time.timeScale = newTimeScale;
        }
        else if (RequestType == InGameTimeScaleManagerRequestType.MechanicBulletTime && canChangeTime)
        {
            Time.timeScale = newTimeScale;
        }
        else if (RequestType == InGameTimeScaleManagerRequestType.InGameEvent && canChangeTime && !isBulletTime)
        {
            Time.timeScale = newTimeScale;
        }
    }

    public void ResetTime()
    {
        canChangeTime = true;
        isBulletTime = false;
        Time.timeScale = DefaultTimeScale;
    }

    public void SetBulletTime(float newTimeScale, bool playSound = false)
    {
        // The flag is set before the request and stays true even if canChangeTime causes
        // ChangeTime to drop it, so in-game events stay blocked until StopBulletTime or ResetTime.
        isBulletTime = true;
        ChangeTime(newTimeScale, InGameTimeScaleManagerRequestType.MechanicBulletTime);
        // The vignette turns on whether or not the time change was applied.
        PostProcessingManager.current.BulletTimeVignetteOn();
        if (playSound)
        {
            BulletTimeDownSound.pitch = Random.Range(1.1f, 1.4f);
            BulletTimeDownSound.Play();
        }
    }

    public void StopBulletTime()
    {
        // If canChangeTime is false this restore is dropped, yet isBulletTime is still cleared, so
        // the time scale stays as it was until another request is accepted.
        ChangeTime(DefaultTimeScale, InGameTimeScaleManagerRequestType.MechanicBulletTime);
        isBulletTime = false;
    }

    public void InGameTimeChange(float newTimeScale, bool setDefaultTimeScale = false)
    {
        if (setDefaultTimeScale)
        {
            // The newTimeScale argument is not used when the default is requested.
            ChangeTime(DefaultTimeScale, InGameTimeScaleManagerRequestType.InGameEvent);
        }
        else
        {
            ChangeTime(newTimeScale, InGameTimeScaleManagerRequestType.InGameEvent);
        }
    }

    public void GameStatusTimeChange(float newTimeScale, bool EnableTimeChangesRequests, bool setDefaultTimeScale)
    {
        if (setDefaultTimeScale)
        {
            ChangeTime(DefaultTimeScale, InGameTimeScaleManagerRequestType.GameStatusChange);            
        }
        else
        {
            ChangeTime(newTimeScale, InGameTimeScaleManagerRequestType.GameStatusChange);
        }
        // The flag is written after the change, so the status request itself is never blocked; a
        // call with false blocks later bullet-time and in-game-event requests until a call with
        // true or ResetTime.
        canChangeTime = EnableTimeChangesRequests;
    }

}
