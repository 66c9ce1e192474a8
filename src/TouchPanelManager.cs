/*
 * Turns one finger's horizontal drag into rotation of the main cylinder and the avatar, and a
 * release or upward drag into an energy release. Update reads the first touch each frame and
 * routes its phases to OnTouchDown, OnTouchMove and OnTouchUP, which wrap the pointer methods with
 * optional bullet time. OnDragDelegate applies the same rotation rules to EventSystem drag data.
 * In free mode the cylinder follows the drag from its rotation at touch-down; in snapped mode a
 * touch takes one 22.5-degree step once it passes a threshold. During a bump from BumpAvatar,
 * moves re-anchor the drag instead of rotating.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchPanelManager : MonoBehaviour {
    [SerializeField] private AudioSource RotationSound;
    public static TouchPanelManager current;

    private int ScreenW;
    /// <summary>
    /// Degrees of rotation produced by a drag across the full screen width.
    /// </summary>
    private float MaxAngleForScreenWidth = 250f;
    private float CurrentCylinderRotation;
    private bool SnappedControls;
    private bool UseTouchBulletTime;
    private bool UseTouchBulletTimeINVERSE;
    private bool ReleaseShockwaveOnPointerUp;
    private bool ReleaseShockwaveOnFrontSwipe;
    private int directionMultiplier = 1;
    /// <summary>
    /// Base angle for snapped steps, captured in ResetControls.
    /// </summary>
    private float MainCylinderStartRotationY;
    private float DeltaRotation;
    /// <summary>
    /// Lets the avatar receive only the change since the previous drag event.
    /// </summary>
    private float previousDeltaRotation;
    private float RotationDeltaOffset;
    private float minSnapAngle;
    private float midSnapAngle;
    private float doubleSnapAngle;
    /// <summary>
    /// Steps taken from the base, wrapped to the range -15 to 16.
    /// </summary>
    private int CurrentSnapIndex;
    private float TouchDownTime = 0.5f;
    private bool hasSnapped;
    private float SnapAngle = 22.5f;
    /// <summary>
    /// Set in Start to a tenth of the screen height.
    /// </summary>
    private float VerticalDragForAction;
    private float VerticalDrag;
    public Vector2 startPos;
    public Vector2 direction;
    private string message;
    private Touch touch;
    private bool isBumping;

    private void Awake() {
        current = this;
    }

    void Start() {
        ScreenW = Screen.width;
        // Example: with 250 degrees, minSnapAngle is about 13.9 degrees, which is 60 px of drag on
        // a 1080 px wide screen.
        SetSlidingAngle(MaxAngleForScreenWidth);
        VerticalDragForAction = Screen.height / 10f;
    }

    public void SetSlidingAngle(float angle) {
        MaxAngleForScreenWidth = angle;
        minSnapAngle = MaxAngleForScreenWidth / 18;
        midSnapAngle = MaxAngleForScreenWidth * 0.37f;
        doubleSnapAngle = MaxAngleForScreenWidth * 0.65f;
    }

    public void ResetControls() {
        // Snapped steps are measured from the cylinder's rotation at this call.
        MainCylinderStartRotationY = MainCylinderController.current.GetRotation();
        CurrentSnapIndex = 0;
        hasSnapped = false;
        isBumping = false;
    }

    public void SetControlsDirection(bool inverted) {
        if (inverted) {
            directionMultiplier = -1;
        }
        else {
            directionMultiplier = 1;
        }
    }

    public void SetSnappedControls(bool useSnap) {
        SnappedControls = useSnap;
    }

    public void SetTouchBulletTime(bool useTouchBulletTime, bool useTouchBulletTimeINVERSE, float touchDownTime) {
        UseTouchBulletTime = useTouchBulletTime;
        UseTouchBulletTimeINVERSE = useTouchBulletTimeINVERSE;
        TouchDownTime = touchDownTime;
    }

    public void SetShockwaveControls(bool releaseOnPointerUp, bool ReleaseOnFrontSwipe) {
        ReleaseShockwaveOnPointerUp = releaseOnPointerUp;
        ReleaseShockwaveOnFrontSwipe = ReleaseOnFrontSwipe;
    }

    public void OnPointerDown() {
        CurrentCylinderRotation = MainCylinderController.current.GetRotation();
        MainCylinderController.current.StartProducingTurbo();
        // Resetting to 0 makes the first move of a touch turn the avatar by the whole delta.
        previousDeltaRotation = 0;
        VerticalDrag = 0;
    }

    public void OnDragDelegate(PointerEventData data) {
        Debug.Log("OnDragDelegate DELTA X:" + (data.position.x - data.pressPosition.x));

        if (GameSceneController.current.NeedsSlideToStartGame)
            GameSceneController.current.SlideToStartActions();

        // Measured from the press position. Example: 216 px right on a 1080 px screen with 250
        // degrees gives 50 degrees.
        DeltaRotation = (data.position.x - data.pressPosition.x) * MaxAngleForScreenWidth / ScreenW;
        VerticalDrag = data.position.y - data.pressPosition.y;

        if (!SnappedControls) {
            MainCylinderController.current.SetRotation(CurrentCylinderRotation + directionMultiplier * (DeltaRotation), false);
        }
        else {
            // Only one step per touch; hasSnapped is cleared on pointer up.
            if (hasSnapped)
                return;

            if (DeltaRotation >= minSnapAngle) {
                CurrentSnapIndex++;
                // 17 and -15 steps give the same angle modulo 360 (382.5 and -337.5 degrees), so
                // the index stays bounded without changing the pose.
                if (CurrentSnapIndex > 16)
                    CurrentSnapIndex = -15;

                MainCylinderController.current.SetRotation(MainCylinderStartRotationY + directionMultiplier * SnapAngle * CurrentSnapIndex, true);
                hasSnapped = true;
                // A different pitch marks each direction.
                RotationSound.pitch = 0.8f;
                RotationSound.Play();
            }
            else if ((-1 * DeltaRotation) >= minSnapAngle) {
                CurrentSnapIndex--;
                if (CurrentSnapIndex < -16)
                    CurrentSnapIndex = 15;

                MainCylinderController.current.SetRotation(MainCylinderStartRotationY + directionMultiplier * SnapAngle * CurrentSnapIndex, true);
                hasSnapped = true;
                RotationSound.pitch = 1.1f;
                RotationSound.Play();
            }
        }

        if (previousDeltaRotation != DeltaRotation) {
            // The avatar is sent the change since the last event, not the total, scaled by the
            // direction setting.
            MainAvatarController.current.RotateAvatar((DeltaRotation - previousDeltaRotation), directionMultiplier);
        }

        previousDeltaRotation = DeltaRotation;
    }

    public void OnPointerUp() {
        MainCylinderController.current.StartConsumingTurbo();

        DeltaRotation = 0;
        // Each touch may snap one step again, whatever the shockwave controls.
        hasSnapped = false;

        // Release on pointer up takes precedence. Otherwise the drag must end at least a tenth of
        // the screen height upward, for example 192 px on a 1920 px tall screen.
        if (ReleaseShockwaveOnPointerUp) {
            GameSceneController.current.ReleaseEnergy();
        }
        else if (ReleaseShockwaveOnFrontSwipe) {
            if (VerticalDrag >= VerticalDragForAction) {
                GameSceneController.current.ReleaseEnergy();
            }
        }
    }

    /// <summary>
    /// Only the first touch counts; it is copied into the touch field for Update and EndBump.
    /// </summary>
    int SetTouch() {
        if (Input.touchCount > 0) {
            touch = Input.GetTouch(0);
            return 1;
        }

        else
            return 0;
    }

    void Update() {
        if (SetTouch() > 0) {
            // Stationary touches fall through, leaving the last rotation as it is.
            switch (touch.phase) {
                case TouchPhase.Began:
                    startPos = touch.position;

                    if (GameSceneController.current.NeedsSlideToStartGame)
                        GameSceneController.current.SlideToStartActions();

                    OnTouchDown();

                    break;
                case TouchPhase.Moved:
                    if (isBumping) {
                        // During a bump, the anchor follows the finger and the bumped rotation, so
                        // the drag does not undo the bump offset.
                        startPos = touch.position;
                        CurrentCylinderRotation = MainCylinderController.current.GetRotation();
                    }
                    else {
                        direction = touch.position - startPos;
                        // While slide-to-start is needed, each move re-anchors and repeats
                        // touch-down, so rotation counts only from the move that starts the game.
                        if (GameSceneController.current.NeedsSlideToStartGame)
                        {
                            startPos = touch.position;
                            OnTouchDown();

                            //FONDAMENTALE PER PARTIRE GIA DA DENTRO AL TUTORIAL
                            GameSceneController.current.SlideToStartActions();
                        }

                        else
                            OnTouchMove(direction);
                    }

                    break;

                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    OnTouchUP();

                    break;
            }
        }
    }

    void OnTouchDown() {
        // In normal mode bullet time lasts while the finger is down. In inverse mode touching
        // stops it and releasing starts it.
        if (UseTouchBulletTime) {
            if (!UseTouchBulletTimeINVERSE)
                InGameTimeScaleManager.current.SetBulletTime(TouchDownTime, false);
            else
                InGameTimeScaleManager.current.StopBulletTime();
        }

        OnPointerDown();
    }

    void OnTouchUP() {
        if (UseTouchBulletTime) {
            if (!UseTouchBulletTimeINVERSE)
                //Rimetto il TimeScale a 1
                InGameTimeScaleManager.current.StopBulletTime();
            else
                InGameTimeScaleManager.current.SetBulletTime(TouchDownTime, true);
        }

        OnPointerUp();
    }

    void OnTouchMove(Vector3 currentDirection) {
        // Same rules as OnDragDelegate, but the offset is measured from startPos, which bumps and
        // slide-to-start can move.
        DeltaRotation = currentDirection.x * MaxAngleForScreenWidth / ScreenW;
        VerticalDrag = currentDirection.y;

        if (!SnappedControls) {
            MainCylinderController.current.SetRotation(CurrentCylinderRotation + directionMultiplier * (DeltaRotation), false);
        }
        else {
            if (hasSnapped)
                return;

            if (DeltaRotation >= minSnapAngle) {
                CurrentSnapIndex++;
                if (CurrentSnapIndex > 16)
                    CurrentSnapIndex = -15;

                MainCylinderController.current.SetRotation(MainCylinderStartRotationY + directionMultiplier * SnapAngle * CurrentSnapIndex, true);
                hasSnapped = true;
                RotationSound.pitch = 0.8f;
                RotationSound.Play();
            }
            else if ((-1 * DeltaRotation) >= minSnapAngle) {
                CurrentSnapIndex--;
                if (CurrentSnapIndex < -16)
                    CurrentSnapIndex = 15;

                MainCylinderController.current.SetRotation(MainCylinderStartRotationY + directionMultiplier * SnapAngle * CurrentSnapIndex, true);
                hasSnapped = true;
                RotationSound.pitch = 1.1f;
                RotationSound.Play();
            }
        }

        if (previousDeltaRotation != DeltaRotation) {
            MainAvatarController.current.RotateAvatar((DeltaRotation - previousDeltaRotation), directionMultiplier);
        }

        previousDeltaRotation = DeltaRotation;
    }

    public void BumpAvatar(float Angle, float duration) {
        // Ignored while a bump is running or the game is paused. The bumped angle becomes the new
        // anchor. Invoke runs on scaled time, so bullet time lengthens the bump.
        if (isBumping || GameSceneController.current.isGamePaused)
            return;

        isBumping = true;

        CurrentCylinderRotation = MainCylinderController.current.GetRotation() + Angle;
        MainCylinderController.current.SetRotation(CurrentCylinderRotation, false);

        InGameSFXManager.current.PlaySound(InGameSFXManagerSoundTypes.AvatarBump);

        Invoke("EndBump", duration);
    }

    private void EndBump() {
        // Re-anchoring the rotation and, if a finger is down, the start position lets the drag
        // continue from here without a jump.
        CurrentCylinderRotation = MainCylinderController.current.GetRotation();

        if (SetTouch() > 0) {
            startPos = touch.position;
        }

        isBumping = false;
    }
}
