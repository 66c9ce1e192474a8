/*
 * Moves and builds the scrolling cylinder of sections. While moving, each LateUpdate slides the
 * container down by a speed summed from the base, turbo, penalty, flag and external terms, and
 * moves the background by the same amount. InitMainCylinder clears and rebuilds 28 sections
 * stacked by SectionHeight. Each section that leaves the play area spawns one new section, so the
 * stack size stays steady. Section content comes from GameModeManager's section data, and flags or
 * other items go into each section's item container.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;


public class MainCylinderController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and other scripts reach the controller through it.
    /// </summary>
    public static MainCylinderController current; //singleton

    [SerializeField] GameObject SectionsContainer;
    [SerializeField] GameObject SectionsRotation;

    [SerializeField] TextMeshProUGUI SpeedDebugText;


    /// <summary>
    /// Vertical spacing of the stacked sections, so section n sits at n * 0.405 in the container.
    /// </summary>
    float SectionHeight = 0.405f;

    [SerializeField] GameObject AvatarContainer;

    /// <summary>
    /// SectionsNumber counts the sections spawned since the last init and gives the next section's
    /// height. TotalLevelSections is adjusted at the START and END sections and returned by
    /// GetTotalSectionsDrawn.
    /// </summary>
    int SectionsNumber = 0;
    int TotalLevelSections = 0;

    float normalSpeed = 1.6f;
    bool moveCylinder = false;
    float CurrentSpeed;

    /// <summary>
    /// Extra slowdown set by GivePenaltySpeed, decayed at 0.9 units per second down to zero.
    /// </summary>
    float penaltySpeed = 0;
    float penaltySpeedReductionStep = 0.9f;

    float SpeedVariationObstacle;

    public float EndlessLoopIncrementalSpeed;
    public float EnergyDischargeImpulseSpeed;
    float FlagAddedSpeed;
    public float FlagSpeedToAdd;
    public float MaxFlagSpeedToAdd;

    public float skiControlsSpeedDecrement;

    Tween NormalSpeedTween;
    Tween FastSpeedTween;

    bool SnappedControls = false;

    public float DifficultyBalanceSystemSpeed;

    Vector3 CylinderPosition = new Vector3(0f, 0f, 0f);

    float CylinderDeltaMovement;



    bool isInizializingCylinder = true;
    bool CurrentFlagLeft = true;
    
    int defaultFlagMOD = 4;
    int currentFlagMOD = 4;

    bool ActivateFlagForCurrentSection = false;

    float CurrentFlagAngle;

    HelixSectionData CurrentSectionData;

    Tween SectionAppearingTween;


    int snapIndex;
    float snappedAngle;
    int newFlagMOD; // new Flag Mod to make continuous sections more difficult
    bool wasLatestFlagON=true;


    #region ROTATION
    Tween SnapTween;
    float AngleToSnapTo = 0;
    float lastAngleToSnapTo = 0;
    #endregion

    #region TURBO
    bool isProducingTurbo = false;
    bool isConsumingTurbo = false;
    /// <summary>
    /// Turbo charge from 0 to 1. While consuming, turbo speed is this fraction of MaxTurboSpeed.
    /// </summary>
    float TurboFilled = 0f;

    bool isFillingTurbo = false;
    bool isTurboReady = false;

    float MaxTurboSpeed = 0.7f;
    float TurboSpeedToAdd = 0f;
    float TurboIncrementSpeed = 0.3f;
    float TurboDecrementSpeed = 0.5f;

    #endregion

    Tween SpeedVariationObstacleTween;

    void Awake()
    {
        current = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        InitMainCylinder();
    }

    // Update is called once per frame
    void Update()
    {
        // Penalty and turbo only change while the cylinder moves, so pausing freezes them.
        if (moveCylinder)
        {
            if (penaltySpeed > 0) {
                ReducePenaltySpeed();
            }
            UpdateTurbo();
        }

        
    }

    private void LateUpdate()
    {
        if (moveCylinder)
        {
            // Cylinder Move
            CurrentSpeed = normalSpeed + TurboSpeedToAdd - penaltySpeed + EndlessLoopIncrementalSpeed + EnergyDischargeImpulseSpeed +
                FlagAddedSpeed + skiControlsSpeedDecrement + DifficultyBalanceSystemSpeed + SpeedVariationObstacle;


            // Scales by frame time so speed is per second. Example: 1.6 at 60 fps moves about
            // 0.027 per frame. penaltySpeed is subtracted while skiControlsSpeedDecrement is
            // added, so the second term lowers speed only when it is negative.
            CylinderDeltaMovement = CurrentSpeed * Time.deltaTime;

            // The stored position is written every moving frame, which is why ReviveActions edits
            // CylinderPosition rather than only the transform.
            CylinderPosition.y -= CylinderDeltaMovement;
            SectionsContainer.transform.localPosition = CylinderPosition;

            // Background Move
            BackgroundEnvironmentManager.current.MoveBackground(CylinderDeltaMovement);
        }
    }

    public float GetCylinderSpeed()
    {
        return CurrentSpeed;
    }
    public void InitMainCylinder()
    {
        isInizializingCylinder = true;

        // Destroy takes effect at the end of the frame, so the old children still exist while the
        // new sections are added.
        foreach (Transform child in SectionsContainer.transform)
        {
            Destroy(child.gameObject);
        }

        currentFlagMOD = defaultFlagMOD;

        // Starts one section height down, so the first section, placed at 0, sits at -0.405
        // relative to the container's parent.
        CylinderPosition = new Vector3(0f, -SectionHeight, 0f);
        SectionsContainer.transform.localPosition = CylinderPosition;

        SectionsRotation.transform.localEulerAngles = new Vector3(SectionsRotation.transform.localEulerAngles.x, 14.78f, SectionsRotation.transform.localEulerAngles.z);
        TouchPanelManager.current.ResetControls();

        SectionsNumber = 0;
        TotalLevelSections = 0;

        // Must run before the sections are added, because AddASection pulls each section's data
        // from the game mode.
        GameModeManager.current.InitGameSession();

        ResetTurbo();
        penaltySpeed = 0;
        EndlessLoopIncrementalSpeed = 0f;
        FlagAddedSpeed = 0f;

        SpeedVariationObstacleTween.Kill();
        SpeedVariationObstacle = 0f;


        //First sections, added from the start
        for (int i=0; i<28; i++)
        {
            AddASection();
        }

        // Cleared after the first batch, so AddASection can tell startup sections from sections
        // spawned during play.
        isInizializingCylinder = false;

    }

    public void SetSnappedControls(bool useSnap)
    {
        SnappedControls = useSnap;
    }
    public void StartGame()
    {
        moveCylinder = true;
    }

    public void PauseGame()
    {
        moveCylinder = false;
    }

    public void UnPauseGame()
    {
        moveCylinder = true;
    }

    public void GameOver()
    {
        moveCylinder = false;
    }

    public void RestartGame()
    {
        InitMainCylinder();
        StartGame();
    }
    public void SectionExitedGameArea()
    {
        AddASection(); //Adding a new Section if one exits the game

    }

    /// <summary>
    /// Pulls the next section data on every call, even when the prefab is the fixed START one. The
    /// section at index 8 is always START, END comes from the data, and the others use the data's
    /// geometry prefab.
    /// </summary>
    void AddASection()
    { //Instantiate a new Cylinder Section

        GameObject NewCylinderSection;

        CurrentSectionData = GameModeManager.current.GetNextSectionData();


        // Section TYPE
        if (SectionsNumber == 8)
        {
            //START SECTION

            NewCylinderSection = GameObject.Instantiate(GameModeManager.current.CurrentGameMode_SO.SectionSTARTPrefab,
                                    new Vector3(0f, 0f, 0f), SectionsContainer.transform.rotation,
                                    SectionsContainer.transform);
            // Subtracting 8 here lets the END addition yield the span between them. Example: END
            // at index 30 gives -8 + 30 = 22.
            TotalLevelSections = TotalLevelSections - SectionsNumber;
       

        } else
        {
            if (CurrentSectionData.isENDSection) {
                //END SECTION

            NewCylinderSection = GameObject.Instantiate(GameModeManager.current.CurrentGameMode_SO.SectionENDPrefab,
                                    new Vector3(0f, 0f, 0f), SectionsContainer.transform.rotation, 
                                    SectionsContainer.transform);

                TotalLevelSections = TotalLevelSections + SectionsNumber;


            } else {
                // regular Section
                NewCylinderSection = GameObject.Instantiate(GameModeManager.current.GetSectionPrefab(CurrentSectionData.CylinderSectionGeometry),
                                        new Vector3(0f, 0f, 0f), SectionsContainer.transform.rotation,
                                        SectionsContainer.transform);

              

            }
        } // END SECTION TYPE

        // POSITION
        NewCylinderSection.transform.localPosition = new Vector3(0f, SectionsNumber * SectionHeight, 0f);

        // Every section prefab must carry this component, and its item container receives the flag
        // or item.
        CylinderSectionPrefabManager mSectionPrefab = NewCylinderSection.GetComponent<CylinderSectionPrefabManager>();

        



        // ITEMS
        if (CurrentSectionData.hasItem && CurrentSectionData.isFlag)
        {
                       
            GameObject FlagObject = GameObject.Instantiate(GameModeManager.current.GetFlagPrefab(CurrentSectionData.FlagGeometryIndex),
                                    new Vector3(0f, 0f, 0f), SectionsContainer.transform.rotation,
                                    mSectionPrefab.ItemContainerTransform);

            FlagObject.transform.localPosition = new Vector3(0f, 0f, 0f);

            FlagPrefabManager mFlagPrefabManager = FlagObject.GetComponent<FlagPrefabManager>();
            mSectionPrefab.mFlagPrefabManager = mFlagPrefabManager;
            mSectionPrefab.isFlag = true;

            // InitFlag runs with the data angle. With snapped controls it runs again below with
            // the snapped angle, which overwrites the orientation and reapplies the colours.
            mFlagPrefabManager.InitFlag(CurrentSectionData.ItemRotation, CurrentSectionData.FlagColorIndex,
                                        CurrentSectionData.ItemAperture);

            if (SnappedControls) { //Override Flag rotation if Snapped is activated
                // Example: rotation 50 gives 50 / 22.5 = 2.22, truncated to index 2, so the angle
                // is 2 * 22.5 + 8.4 = 53.4. Negative rotations truncate toward zero, so -30 gives
                // index -1.
                snapIndex = (int)(CurrentSectionData.ItemRotation / 22.5f); //float division *9 to get 0,1,2,3 Section number to snap
                snappedAngle = (snapIndex * 22.5f) + 8.4f;    //0, 22.5, 45, 68  - Its + 14.79f (init mainCylinder rotation)
                                                                //+8.4 is to offset the central angle in the section, 
                                                                //20 should give a flag in center angle
                mFlagPrefabManager.InitFlag(snappedAngle, CurrentSectionData.FlagColorIndex, CurrentSectionData.ItemAperture);
            }


        } else if (CurrentSectionData.hasItem && !CurrentSectionData.isFlag)
        {
            mSectionPrefab.hasOtherItem = true;

            GameObject OtherItemObject = GameObject.Instantiate(GameModeManager.current.GetOtherItemPrefab(CurrentSectionData.otherItemIndex),
                                    new Vector3(0f, 0f, 0f), SectionsContainer.transform.rotation,
                                    mSectionPrefab.ItemContainerTransform);

            OtherItemObject.transform.localPosition = new Vector3(0f, 0f, 0f);

            OtherItemPrefabManager mOtherItemPrefabManager = OtherItemObject.GetComponent<OtherItemPrefabManager>();

            // scale current item rotation!
            CurrentSectionData.ItemRotation *= CurrentSectionData.ItemRotationAmplification;
            
            // The rotation is amplified first and then snapped without the flag offset. Example:
            // 20 amplified by 2 gives 40, index 1, angle 22.5.
            snapIndex = (int)(CurrentSectionData.ItemRotation / 22.5f); //float division *9 to get 0,1,2,3 Section number to snap
            snappedAngle = (snapIndex * 22.5f);    //0, 22.5, 45, 68  - Its + 14.79f (init mainCylinder rotation)
            mOtherItemPrefabManager.InitMe(snappedAngle);

            // Section rotation is only set up in this branch, so flag sections built here don't
            // rotate.
            if (CurrentSectionData.doesSectionRotate)
            {
                mSectionPrefab.InitSectionRotation(CurrentSectionData.SectionRotationSpeed, CurrentSectionData.SectionRotationDuration);
            }

            


        }
        // END ITEMS

        SectionsNumber++;


        if (isInizializingCylinder)
        {
            NewCylinderSection.transform.localScale = new Vector3(1f, 1f, 1f);
            

        }else
        {
            NewCylinderSection.transform.localScale = new Vector3(1, 1, 1);
        }

        
    }

    //REVIVE FUNCTION
    public void ReviveActions(float animationTime)
    {
        // Raises the stored position by 2 units, about five sections at 0.405, and tweens the
        // container there. LateUpdate writes the position directly while moving, so the tween
        // plays out undisturbed only while movement is stopped.
        CylinderPosition.y += 2f;
        SectionsContainer.transform.DOLocalMove(CylinderPosition, animationTime).SetEase(Ease.OutQuart);
    }

    #region SPEED SETTINGS
    // Switch between speed and fast speed
    public void SetSessionSpeeds(float AvatarDefaultSpeed, float AvatarMaxTurboSpeed, float duration, bool instantChange)
    {
        // Kills the running speed tweens first so an older tween doesn't keep writing the same
        // fields.
        NormalSpeedTween.Kill();
        FastSpeedTween.Kill();

        if (instantChange)
        {
            normalSpeed = AvatarDefaultSpeed;
            MaxTurboSpeed = AvatarMaxTurboSpeed;

        } else
        {
            // Animates from the current value to the target over duration seconds, writing through
            // the lambda each step.
            NormalSpeedTween = DOTween.To(x => normalSpeed = x, normalSpeed, AvatarDefaultSpeed, duration);
            FastSpeedTween = DOTween.To(x => MaxTurboSpeed = x, MaxTurboSpeed, AvatarMaxTurboSpeed, duration);
        }

    }
    #endregion


    #region ROTATION

    public float GetRotation()
    {
        return SectionsRotation.transform.localEulerAngles.y;
    }

    public void SetRotation(float newRotationY, bool Snapped=false)
    {
        
        // Unsnapped sets the angle at once, and snapped tweens to it over 0.07 s.
        if (!Snapped)
        {
            SectionsRotation.transform.localEulerAngles = new Vector3(SectionsRotation.transform.localEulerAngles.x, newRotationY,
                                                            SectionsRotation.transform.localEulerAngles.z);
        } else
        {

            AngleToSnapTo = newRotationY;

            SnapTween = SectionsRotation.transform.DOLocalRotate(new Vector3(SectionsRotation.transform.localEulerAngles.x, 
                                                AngleToSnapTo, SectionsRotation.transform.localEulerAngles.z), 0.07f).SetEase(Ease.Linear);
            
            lastAngleToSnapTo = newRotationY;
        }
       
    }

    #endregion

    #region TURBO

    public void InitTurbo()
    {
        TurboFilled = 0f;
        TurboSpeedToAdd= 0f;
        isFillingTurbo = false;
        isTurboReady = false;
    }

    public void StartProducingTurbo()
    {
        isProducingTurbo = true;
        isConsumingTurbo = false;
    }

    public void StartConsumingTurbo()
    {
        // Ignored when the charge is empty, so consumption never starts from zero.
        if (TurboFilled > 0)
        {
            isProducingTurbo = false;
            isConsumingTurbo = true;

        }
    }
    void TurboConsumed()
    {
        isProducingTurbo = false;
        isConsumingTurbo = false;
        TurboSpeedToAdd = 0f;

    }

    void TurboReady()
    {
        isFillingTurbo = false;
        isTurboReady = true;
    }

    /// <summary>
    /// The Start methods keep production and consumption exclusive. When not consuming, leftover
    /// turbo speed fades out.
    /// </summary>
    void UpdateTurbo()
    {
        if (isProducingTurbo) {
            ProduceTurbo();
        }
        if (isConsumingTurbo)
        {
            ConsumeTurbo();
        } else
        {
            NormalizeTurbo();
        }
        
    }

    void ProduceTurbo() {
        // Clamps only after the fill passes 1, so it can read slightly above 1 for one frame. At
        // 0.3 per second a full charge takes about 3.3 s.
        if (TurboFilled > 1) { //1f = 100
            TurboFilled = 1;
            TurboReady();
        } else
        {
            TurboFilled += TurboIncrementSpeed * Time.deltaTime;
        }
    
    }
    
    void ConsumeTurbo()
    {
        if (TurboFilled < 0) {
            TurboFilled = 0;
            TurboConsumed();
        } else
        {
            // Speed is read from the fill before draining, so it falls linearly. A full charge
            // gives 0.7 at the default MaxTurboSpeed and drains in 2 s at 0.5 per second.
            TurboSpeedToAdd = TurboFilled * MaxTurboSpeed;
            TurboFilled -= TurboDecrementSpeed  * Time.deltaTime;
        }
    }

    void NormalizeTurbo()
    {
        if (TurboSpeedToAdd > 0) {
            // Fades the remaining turbo speed at the same 0.5 per second rate.
            TurboSpeedToAdd -= TurboDecrementSpeed * Time.deltaTime;
        }
    }

    public void ReleaseTurbo()
    {
        
    }

    public void ResetTurbo(){
        InitTurbo();

    }
    
    #endregion

    public void GivePenaltySpeed(float penalty)
    {
        // Replaces any remaining penalty rather than adding to it.
        penaltySpeed = penalty;
    }

    void ReducePenaltySpeed()
    {
        // Decays at 0.9 per second, so a penalty of 0.9 clears after one second of movement.
        penaltySpeed -= penaltySpeedReductionStep  * Time.deltaTime;
        if (penaltySpeed < 0) {
            penaltySpeed = 0;
        }
    }

    public void ReleaseFlagsSpeed() {

        FlagAddedSpeed = 0f;

    }

    public void SetSpeedVariationObstacle(float SpeedValue, float timeToAnimate)
    {
        SpeedVariationObstacleTween.Kill();
        SpeedVariationObstacleTween = DOTween.To(() => SpeedVariationObstacle, x => SpeedVariationObstacle = x, SpeedValue, timeToAnimate);
    }

    public void FlagTaken()
    {
        // Each taken flag raises the bonus by one step, capped at MaxFlagSpeedToAdd.
        FlagAddedSpeed += FlagSpeedToAdd;

        if (FlagAddedSpeed > MaxFlagSpeedToAdd)
        {
            FlagAddedSpeed = MaxFlagSpeedToAdd;
        }
    }

    public void FlagMissed()
    {
        GameSceneController.current.FlagMissed();
        // A miss removes three steps of bonus, floored at zero. Example: step 0.1 and bonus 0.25
        // leave 0 after one miss.
        FlagAddedSpeed -= 3 * FlagSpeedToAdd;

        if (FlagAddedSpeed < 0)
        {
            FlagAddedSpeed = 0;
        }
    }

    public void CollidedOnWall()
    {
        GameSceneController.current.HitObstacle();
        // A wall hit drops the whole flag bonus at once.
        FlagAddedSpeed = 0f;


    }


    public int GetTotalSectionsDrawn()
    {
        return TotalLevelSections;
    }


} // end MainCylinderController
