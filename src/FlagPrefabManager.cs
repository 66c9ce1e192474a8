/*
 * Sets up and resolves one flag gate placed in a section. InitFlag turns the flag and its wings by
 * the given angle and aperture, applies colour-dependent lights, and for half flags hides one side
 * together with its colliders. FlagTaken, FlagTakenByEnergyDischarge and FlagMissed each resolve
 * the flag at most once, guarded by HasBeenTaken, and report to the cylinder controller, which
 * adjusts the flag speed bonus. FlagTaken also plays a light flash and hides the trajectory
 * indicators.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlagPrefabManager : MonoBehaviour {

    [SerializeField]
    bool ShowHalfFlag;

    [SerializeField]
    GameObject Flag_Left;

    [SerializeField]
    GameObject Flag_Right;

    [SerializeField]
    GameObject Flag_Left_180;

    [SerializeField]
    GameObject Flag_Right_180;

    [SerializeField]
    GameObject FlagLight_left;

    [SerializeField]
    GameObject FlagLight_right;

    [SerializeField]
    List<GameObject> LightObjects;

    [SerializeField]
    GameObject FlagFAILED_COLLIDER;

    [SerializeField]
    GameObject FlagFAILED_COLLIDER_180;

    [SerializeField]
    GameObject FlagTAKEN_COLLIDER;

    [SerializeField]
    GameObject FlagTAKEN_COLLIDER_180;

    [SerializeField]
    bool SetFlagColorsAtStart = true;

    [SerializeField]
    Material FlagMaterial_OFF;

    [SerializeField]
    Material FlagMaterial_WHITE_Flash;

    Renderer FlagLeftLightRenderer;
    Renderer FlagRightLightRenderer;

    [SerializeField]
    GameObject GeometryContainer;

    [SerializeField]
    List<GameObject> TrajectoryIndicators;

    /// <summary>
    /// Cleared by InitFlag. Once it is true, every take or miss call returns at once, so a flag
    /// counts only once.
    /// </summary>
    bool HasBeenTaken = false;

    [SerializeField]
    int BoltsToGive = 1;
    /// <summary>
    /// Caches the two side-light renderers that FlagMissedAnimations swaps.
    /// </summary>
    private void Awake()
    {
        FlagLeftLightRenderer = FlagLight_left.GetComponent<Renderer>();
        FlagRightLightRenderer = FlagLight_right.GetComponent<Renderer>();

    }

    /// <summary>
    /// FlagAngle turns the whole flag about Y, and FlagApertureAngle opens the wings symmetrically.
    /// Example: an aperture of 20 gives the left wing +20 and the right wing -20, with the 180
    /// copies at 200 and 160.
    /// </summary>
    public void InitFlag(float FlagAngle, int colorIndex, float FlagApertureAngle)
    {
        HasBeenTaken = false;

        this.gameObject.transform.localEulerAngles = new Vector3(0f, FlagAngle, 0f);
        Flag_Left.transform.localEulerAngles = new Vector3(0f, FlagApertureAngle, 0f);
        Flag_Right.transform.localEulerAngles = new Vector3(0f, -FlagApertureAngle, 0f);

        // Only Flag_Left_180 is tested. When it is missing, the second taken collider is switched
        // off, so the flag keeps a single taken collider.
        if (Flag_Left_180)
        {
            Flag_Left_180.transform.localEulerAngles = new Vector3(0f, FlagApertureAngle+180f, 0f);
            Flag_Right_180.transform.localEulerAngles = new Vector3(0f, -FlagApertureAngle+180f, 0f);  
            
            FlagTAKEN_COLLIDER_180.SetActive(true);
        } else
        {
            FlagTAKEN_COLLIDER_180.SetActive(false);
        }
        

        




        // set Flag colors when init
        if (colorIndex == 0 ) {

            // Colour 0 uses the generative setting's first flag material and colour 1 below uses
            // the second. Any other index leaves the lights and wings as they were.
            if (SetFlagColorsAtStart) { 
                SetLightsMaterial(GameModeManager.current.CurrentGenerativeSetting.Flag_Material_0);
            }

            // A colour-0 half flag keeps only the right wing and the left 180 wing, laid flat at 0
            // and 180 degrees, and drops the 180 failed collider and the main taken collider.
            // Colour 1 below mirrors this with the opposite pieces.
            if (ShowHalfFlag)
            {
                Flag_Left.SetActive(false);
                Flag_Right_180.SetActive(false);
                FlagFAILED_COLLIDER_180.SetActive(false);
                FlagTAKEN_COLLIDER.SetActive(false);

                Flag_Right.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                Flag_Left_180.transform.localEulerAngles = new Vector3(0f, 180f, 0f);



            }

        } else if (colorIndex == 1)
        {

            if (SetFlagColorsAtStart) { 
                SetLightsMaterial(GameModeManager.current.CurrentGenerativeSetting.Flag_Material_1);
            }

            if (ShowHalfFlag)
            {
                Flag_Right.SetActive(false);
                Flag_Left_180.SetActive(false);
                FlagFAILED_COLLIDER.SetActive(false);
                FlagTAKEN_COLLIDER_180.SetActive(false);

                Flag_Left.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                Flag_Right_180.transform.localEulerAngles = new Vector3(0f, 180f, 0f);      

            }
        }

        // Shows the geometry only after orientation and colours are set.
        GeometryContainer.SetActive(true);

    }

    /// <summary>
    /// Flashes the lights white for 0.1 s, then leaves them on the OFF material to show that the
    /// flag is spent.
    /// </summary>
    IEnumerator AnimateFlagTaken()
    {
        SetLightsMaterial(FlagMaterial_WHITE_Flash);
        yield return new WaitForSeconds(0.1f);
        SetLightsMaterial(FlagMaterial_OFF);

        yield return null;
    }

    void SetLightsMaterial(Material materialToSet)
    {
        foreach (GameObject LightObject in LightObjects)
        {
            LightObject.GetComponent<Renderer>().material = materialToSet;
        }
    }

    void DisableTrajectoryObjets() {
        if (TrajectoryIndicators.Count>0) {
            foreach (GameObject TrajectoryObject in TrajectoryIndicators)
            {
                TrajectoryObject.SetActive(false);
            }
        }
    }

    

    

    public void FlagTaken()
    {
        if (HasBeenTaken)
            return;
        HasBeenTaken = true;

        // Turns off both failed colliders once the flag counts as taken.
        FlagFAILED_COLLIDER.SetActive(false);
        FlagFAILED_COLLIDER_180.SetActive(false);

        StartCoroutine(AnimateFlagTaken());

        MainCylinderController.current.FlagTaken();
        // Passes the prefab's reward count, which is 1 unless set in the inspector.
        GameSceneController.current.FlagTaken(BoltsToGive);
        DisableTrajectoryObjets();
    }

    /// <summary>
    /// Does the same bookkeeping as FlagTaken, but without the flash, the trajectory hiding or the
    /// bolt count, and it uses the scene controller's discharge callback.
    /// </summary>
    public void FlagTakenByEnergyDischarge()
    {
        if (HasBeenTaken)
            return;
        HasBeenTaken = true;

        FlagFAILED_COLLIDER.SetActive(false);
        FlagFAILED_COLLIDER_180.SetActive(false);

        // no animation done here

        MainCylinderController.current.FlagTaken();
        GameSceneController.current.FlagTakenByEnergyDischarge();
    }

    public void FlagMissed()
    {
        if (HasBeenTaken)
            return;

        HasBeenTaken = true;
        // Schedules ResetNotTakenFlag after 0.5 s, and OnDisable cancels it if the flag is
        // disabled first.
        Invoke("ResetNotTakenFlag", 0.5f);

        MainCylinderController.current.FlagMissed();

        DisableTrajectoryObjets();
    }

    void ResetNotTakenFlag()
    {
        HasBeenTaken = true;
    }

    private void OnDisable()
    {
        CancelInvoke("ResetNotTakenFlag");
    }

    /// <summary>
    /// Blinks both side lights to OFF for 0.1 s, then restores the material read from the left
    /// renderer on both sides.
    /// </summary>
    IEnumerator FlagMissedAnimations()
    {
        Material currentMaterial = FlagLeftLightRenderer.material;

        FlagLeftLightRenderer.material = FlagMaterial_OFF;
        FlagRightLightRenderer.material = FlagMaterial_OFF;

        yield return new WaitForSeconds(0.1f);

        FlagLeftLightRenderer.material = currentMaterial;
        FlagRightLightRenderer.material = currentMaterial;

        yield return null;
    }


} // end FlagPrefabManager
