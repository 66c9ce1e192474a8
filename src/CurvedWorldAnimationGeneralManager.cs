/*
 * Animates the bend and bias values of a Curved World controller, reached through the static
 * current instance. SetCurvedWorldParams kills the running X and Y tweens and writes all six
 * values at once. UpdateCurvedWorldParams restarts linear DOTween tweens that move the X and Y
 * values to new targets over timeToBend seconds. The game's pause event pauses and resumes those
 * four tweens while the component is enabled.
 */
using UnityEngine;
using VacuumShaders.CurvedWorld;
using DG.Tweening;

public class CurvedWorldAnimationGeneralManager : MonoBehaviour
{
    public static CurvedWorldAnimationGeneralManager current;

    /// <summary>
    /// Handles are kept so each new call can stop the previous animation of the same value before
    /// starting another.
    /// </summary>
    private Tween Bend_x_Tween, Bias_x_Tween, Bend_y_Tween, Bias_y_Tween, Bend_z_Tween, Bias_z_Tween;

    [SerializeField] private CurvedWorld_Controller mCurvedWorld_Controller;

    private void Awake()
    {
        current = this;
    }

    public void SetCurvedWorldParams(float bend_x, float bias_x, float bend_y, float bias_y, float bend_z = 0f, float bias_z = 0f)
    {
        // Killing first keeps running tweens from overwriting the values set below on their next
        // update.
        Bend_x_Tween.Kill();
        Bias_x_Tween.Kill();
        Bend_y_Tween.Kill();
        Bias_y_Tween.Kill();

        mCurvedWorld_Controller._V_CW_Bend_X = bend_x;
        mCurvedWorld_Controller._V_CW_Bias_X = bias_x;
        mCurvedWorld_Controller._V_CW_Bend_Y = bend_y;
        mCurvedWorld_Controller._V_CW_Bias_Y = bias_y;

        mCurvedWorld_Controller._V_CW_Bend_Z = bend_z;
        mCurvedWorld_Controller._V_CW_Bias_Z = bias_z;
    }

    public void UpdateCurvedWorldParams(float bend_x, float bias_x, float bend_y, float bias_y, float bend_z, float bias_z, float timeToBend)
    {
        Bend_x_Tween.Kill();
        // Each tween starts from the controller's current value, so a call made mid-animation
        // continues from where it is: bend going from 0 to 4 over 2 seconds sits at 2 after one
        // second.
        Bend_x_Tween = DOTween.To(() => mCurvedWorld_Controller._V_CW_Bend_X, x => mCurvedWorld_Controller._V_CW_Bend_X = x, bend_x, timeToBend)
        .SetEase(Ease.Linear);

        Bias_x_Tween.Kill();
        Bias_x_Tween = DOTween.To(() => mCurvedWorld_Controller._V_CW_Bias_X, x => mCurvedWorld_Controller._V_CW_Bias_X = x, bias_x, timeToBend)
        .SetEase(Ease.Linear);

        Bend_y_Tween.Kill();
        Bend_y_Tween = DOTween.To(() => mCurvedWorld_Controller._V_CW_Bend_Y, x => mCurvedWorld_Controller._V_CW_Bend_Y = x, bend_y, timeToBend)
        .SetEase(Ease.Linear);

        Bias_y_Tween.Kill();
        Bias_y_Tween = DOTween.To(() => mCurvedWorld_Controller._V_CW_Bias_Y, x => mCurvedWorld_Controller._V_CW_Bias_Y = x, bias_y, timeToBend)
        .SetEase(Ease.Linear);
    }
    void OnEnable()
    {
        // Subscribed only while enabled, so a disabled manager ignores pause changes and leaves no
        // handler on the static event.
        GameSceneController.GamePausedEvent += PauseToggle;
    }
    void OnDisable()
    {
        GameSceneController.GamePausedEvent -= PauseToggle;
    }
    void PauseToggle(bool pause)
    {
        if (pause)
        {
            Bend_x_Tween.Pause();
            Bias_x_Tween.Pause();
            Bend_y_Tween.Pause();
            Bias_y_Tween.Pause();
        }
        else
        {
            Bend_x_Tween.Play();
            Bias_x_Tween.Play();
            Bend_y_Tween.Play();
            Bias_y_Tween.Play();
        }
    }
}
