/*
 * Produces the sequence of helix sections for a run, one per GetNextSectionData call. InitModel
 * resets the counters and seeds the custom pseudo-random generator, and SetGenerativeSettings
 * copies a settings asset into fields. Each request first decides by spacing rules whether the
 * section carries an item, then whether that item is a flag, another item or the level end,
 * writing everything into one reused HelixSectionData. Distance, flag-run and other-item-run
 * counters persist across calls and drive later choices. InitModel must run before
 * SetGenerativeSettings, because it replaces the data object whose ItemRotationAmplification the
 * settings set.
 */
using UnityEngine;


public class GenerativeModel : MonoBehaviour
{
    /// <summary>
    /// Single instance overwritten and returned by every GetNextSectionData call, so a caller
    /// holding it sees the next section's values after the next call.
    /// </summary>
    HelixSectionData NewHelixSectionData;
    /// <summary>
    /// Set by SetGenerativeSettings; the section index lists and level-end options are read
    /// straight from it on every request.
    /// </summary>
    GenerativeModelSettings_SO LoadedGenerativeModelSettings;

    /// <summary>
    /// Seeded in InitModel and used for every choice except the plain section geometry, which draws
    /// from UnityEngine.Random instead.
    /// </summary>
    mPseudoRandomGenerator CustomRandomGen = new mPseudoRandomGenerator();
    /// <summary>
    /// Sign applied to flag rotations in real-slalom mode; recomputed from the flag color on each
    /// flag.
    /// </summary>
    int angleDirectionForRealSlalom = 1;

    #region GenerativeModelSettings variables
    /// <summary>
    /// Flipped before each read by GetAnimationDirection, so other-item sections alternate rotation
    /// direction; InitModel does not reset it.
    /// </summary>
    int LatestAnimationDirection = 1;
    /// <summary>
    /// CurrentStandardSectionsAtStart counts up to StandardSectionsAtStart and is zeroed on each
    /// settings load.
    /// </summary>
    int StandardSectionsAtStart; int CurrentStandardSectionsAtStart;
    /// <summary>
    /// CurrentDistanceFromLastItem counts empty sections since the last item and is compared
    /// against the min/max gap.
    /// </summary>
    int MaxDistanceBetweenItems = 5; int MinDistanceBetweenItems = 1; int CurrentDistanceFromLastItem;
    int OtherItemsTypesAvailable;
    /// <summary>
    /// Flags in the current run: other items become possible once the count reaches the Min value
    /// and are forced once it reaches the Max value.
    /// </summary>
    int MaxFlagsBeforeOtherItem = 10; int MinFlagsBeforeOtherItem = 2; int CurrentSubsequentFlagsShowed;
    /// <summary>
    /// Other items shown in a row since the last flag; every flag resets it to 0.
    /// </summary>
    bool CanOtherItemsBeSubsequent; int MaxSubsequentOtherItems; int CurrentSubsequentOtherItemsShowed;
    /// <summary>
    /// Decides which flag color comes next; it starts true, so the first flag after InitModel gets
    /// color 0.
    /// </summary>
    bool CurrentFlagLeft=true;
    bool useAbsoluteItemRotationAngles = true;
    /// <summary>
    /// LatestItemAngle is the base for the next angle when angles are relative; InitModel resets it
    /// to 0.
    /// </summary>
    float MinItemAngle; float MaxItemAngle; float LatestItemAngle=0;
    float MinItemAperture=20; float MaxItemAperture=60;
    bool CanAnimateSection; 
    float SectionRotationDuration=3;
    float SectionRotationSpeed=1;
    #endregion

    /// <summary>
    /// Sections produced since InitModel; the first seven never carry an item.
    /// </summary>
    int SectionsNumber;
    /// <summary>
    /// In level-end mode, counts requests after the intro; the end section is placed when it equals
    /// the asset's StandardSectionsBeforeLevelEndPrefab.
    /// </summary>
    int SectionsShowedBeforeEndPrefab;

    void Start()
    {
    }

    public void InitModel(int PseudoRandomSeed)
    {
        // SectionsNumber returns to 0 here, so the seven-section empty intro repeats after every
        // InitModel but not after a settings change.
        SectionsNumber = 0;
        NewHelixSectionData = new HelixSectionData();
        CurrentFlagLeft = true; LatestItemAngle = 0; CurrentDistanceFromLastItem = 0; CurrentSubsequentFlagsShowed = 0; CurrentSubsequentOtherItemsShowed = 0;
        CustomRandomGen.Init(PseudoRandomSeed);
    }

    void PseudoRandomTest()
    {
        // Logs 15 floats and 15 ints drawn with Range(2, 7) for each of two fixed seeds. Because
        // it reseeds CustomRandomGen, the sequence started by InitModel is lost.
        Debug.LogError("RUNNING PSEUDO RANDOM TEST CAN OVERRIDE LEVELS SEEDS.. DISABLE HERE!!!");
        CustomRandomGen.Init(112141535);
        Debug.Log("RANDOM TEST FLOAT:");
        for (int i=0; i<15; i++)
        {
            Debug.Log("RandomFloat:" + CustomRandomGen.Range(2f, 7f));
        }
        Debug.Log("RANDOM TEST INT:");
        for (int i = 0; i < 15; i++)
        {
            Debug.Log("RandomINT:" + CustomRandomGen.Range(2, 7));
        }

        //TEST CON ALTRO SEED
        CustomRandomGen.Init(55667788);
        Debug.Log("RANDOM TEST FLOAT SEED 2:");
        for (int i = 0; i < 15; i++)
        {
            Debug.Log("RandomFloat:" + CustomRandomGen.Range(2f, 7f));
        }
        Debug.Log("RANDOM TEST INT SEED 2:");
        for (int i = 0; i < 15; i++)
        {
            Debug.Log("RandomINT:" + CustomRandomGen.Range(2, 7));
        }
    }

    public void SetGenerativeSettings(GenerativeModelSettings_SO CurrentSettings)
    {
        // When called again mid-run, the flag and other-item run counters and SectionsNumber carry
        // over, while the intro counter and the level-end counter restart from 0.
        LoadedGenerativeModelSettings = CurrentSettings;
        SetItemsDensityParameters(CurrentSettings.MaxDistanceBetweenItems, CurrentSettings.MinDistanceBetweenItems,
            CurrentSettings.StandardSectionsAtStart);//densita degli oggetti

        // The other-item type count comes from the list's Count, so index picks stay inside
        // OtherItemsSectionsIndexesList.
        SetOtherItemsParameters(CurrentSettings.OtherItemsSectionsIndexesList.Count, CurrentSettings.MaxFlagsBeforeOtherItem,
            CurrentSettings.MinFlagsBeforeOtherItem, CurrentSettings.CanOtherItemsBeSubsequent, CurrentSettings.MaxSubsequentOtherItems); //parametri altri oggetti, es quando comparire, oggetti in fila

        SetItemsTypesParameters(CurrentSettings.MinAngle, CurrentSettings.MaxAngle, CurrentSettings.isAngleAbsolute, CurrentSettings.MinAperture, 
            CurrentSettings.MaxAperture,
            CurrentSettings.CanAnimateSection, CurrentSettings.SectionRotationDuration, CurrentSettings.SectionRotationSpeed); //parametri

        SectionsShowedBeforeEndPrefab = 0;
        NewHelixSectionData.ItemRotationAmplification = CurrentSettings.ItemRotationAmplification;
    }

    public HelixSectionData GetNextSectionData()
    {
        if (ShouldShowAnItemOnTheSection()) { WhichItemShouldShow(); }
        else { SetDefaultSectionData(); }

        // The counter increments after the decision, so ShouldShowAnItemOnTheSection sees 0
        // through 6 during the first seven calls. GameModeManager is notified for every section,
        // including empty and end ones.
        SectionsNumber++;
        GameModeManager.current.GenModeSectionRequested();      
        return NewHelixSectionData;
    }

    void SetDefaultSectionData()
    {
        // UnityEngine.Random is used here, so plain geometry does not consume the seeded sequence.
        // Flag, other-item and aperture fields keep whatever the last item section set.
        NewHelixSectionData.CylinderSectionGeometry = LoadedGenerativeModelSettings.StandardSectionsIndexesList[UnityEngine.Random.Range(0,LoadedGenerativeModelSettings.StandardSectionsIndexesList.Count)];
        NewHelixSectionData.hasItem = false; NewHelixSectionData.isFlag = false; NewHelixSectionData.isENDSection = false;
        NewHelixSectionData.ItemRotation = 0;
        NewHelixSectionData.doesSectionRotate = false;
    }

    void SetFlagSectionData()
    {
        // Flags never rotate as a section. The color alternates through GetFlagColor, then angle
        // and aperture are drawn.
        NewHelixSectionData.CylinderSectionGeometry = LoadedGenerativeModelSettings.StandardSectionsIndexesList[CustomRandomGen.Range(0,LoadedGenerativeModelSettings.StandardSectionsIndexesList.Count)];
        NewHelixSectionData.hasItem = true; NewHelixSectionData.isFlag = true; NewHelixSectionData.isENDSection = false;
        NewHelixSectionData.FlagGeometryIndex = LoadedGenerativeModelSettings.FlagsSectionsIndexesList[CustomRandomGen.Range(0,LoadedGenerativeModelSettings.FlagsSectionsIndexesList.Count)];
        NewHelixSectionData.FlagColorIndex = GetFlagColor();

        //animazione sezioni, le flag non animate
        NewHelixSectionData.doesSectionRotate = false;
        NewHelixSectionData.SectionRotationDuration = 0;
        NewHelixSectionData.SectionRotationSpeed = 0;

        // DecideItemParameters stores the unsigned draw in LatestItemAngle before the slalom sign
        // below is applied, so relative angles build on the pre-flip value.
        DecideItemParameters();   

        //handling slalom mode //the slalom angles decision is made randomly by the above function, then here is decided which angle along its axis the flag should be pointed to
        if (LoadedGenerativeModelSettings.realSlalomAngles)
        {
            // Color 0 points the flag to a positive angle and color 1 to a negative one. Example:
            // a draw of -30 becomes 30 for color 0 and stays -30 for color 1.
            if (NewHelixSectionData.FlagColorIndex == 0) { angleDirectionForRealSlalom = 1; }
            else angleDirectionForRealSlalom = -1; 

            NewHelixSectionData.ItemRotation = Mathf.Abs(NewHelixSectionData.ItemRotation) * angleDirectionForRealSlalom;
        }


        GameModeManager.current.GenModeFlagShowed();
    }

    void SetOtherItemSectionData()
    {
        NewHelixSectionData.CylinderSectionGeometry = LoadedGenerativeModelSettings.StandardSectionsIndexesList[CustomRandomGen.Range(0, LoadedGenerativeModelSettings.StandardSectionsIndexesList.Count)];
        NewHelixSectionData.hasItem = true; NewHelixSectionData.isFlag = false; NewHelixSectionData.isENDSection = false;

        //animazione sezioni
        NewHelixSectionData.doesSectionRotate = CanAnimateSection;
        NewHelixSectionData.SectionRotationDuration = SectionRotationDuration;
        // The speed sign alternates across successive other items; a speed of 15 gives -15, then
        // 15, then -15.
        NewHelixSectionData.SectionRotationSpeed = GetAnimationDirection() * SectionRotationSpeed;

        // OtherItemsTypesAvailable equals the list's Count, so this index stays in range. With an
        // empty list this method is not reached, because WhichItemShouldShow falls back to a flag.
        NewHelixSectionData.otherItemIndex = LoadedGenerativeModelSettings.OtherItemsSectionsIndexesList[CustomRandomGen.Range(0, OtherItemsTypesAvailable)];

        DecideItemParameters();

        GameModeManager.current.OtherItemShowed();

    }

    void SetLevelEndSectionData()
    {
        // Geometry index 0 is the fixed geometry for the end section, and no item fields are set.
        NewHelixSectionData.CylinderSectionGeometry = 0;
        NewHelixSectionData.isENDSection = true;
        NewHelixSectionData.hasItem = false; NewHelixSectionData.isFlag = false;
        NewHelixSectionData.ItemRotation = 0;
        NewHelixSectionData.doesSectionRotate = false;
    }
    int GetFlagColor()
    {
        // Alternates 0, 1, 0 across flags; InitModel resets it so each run starts with 0.
        if (CurrentFlagLeft)
        {
            CurrentFlagLeft = !CurrentFlagLeft;
            return 0;
        }
        else
        {
            CurrentFlagLeft = !CurrentFlagLeft;
            return 1;
        }      
    }

    int GetAnimationDirection()
    {
        // Toggles and returns the new value, so the first call after startup returns -1.
        if (LatestAnimationDirection == 1) {LatestAnimationDirection=-1; }
        else LatestAnimationDirection = 1;
        return LatestAnimationDirection;
    }

    #region INTERNAL SETTINGS METHODS (CALLED ONLY ON INIT)
    void SetItemsDensityParameters(int maxDistance, int minDistance, int SectionsAtStart)
    {
        // Zeroing the intro counter gives each settings load its own StandardSectionsAtStart empty
        // sections.
        CurrentStandardSectionsAtStart = 0;
        StandardSectionsAtStart = SectionsAtStart;
        MaxDistanceBetweenItems = maxDistance;
        MinDistanceBetweenItems = minDistance;
    }

    void SetOtherItemsParameters(int OtherItemsCount, int MaxFlagsBefore, int MinFlagsBefore, bool CanBeSubSequent, int MaxSubsequentItems)
    {
        OtherItemsTypesAvailable = OtherItemsCount;
        MaxFlagsBeforeOtherItem = MaxFlagsBefore;
        MinFlagsBeforeOtherItem = MinFlagsBefore;
        CanOtherItemsBeSubsequent = CanBeSubSequent;
        MaxSubsequentOtherItems = MaxSubsequentItems;
    }

    void SetItemsTypesParameters(float MinAngle,float MaxAngle, bool useAbsoluteAngles, float minAperture, float maxAperture, 
        bool ShouldAnimateSection, float AnimationDuration, float AnimationSpeed)
    {
        MinItemAngle = MinAngle; MaxItemAngle = MaxAngle; useAbsoluteItemRotationAngles = useAbsoluteAngles;
        MinItemAperture = minAperture; MaxItemAperture = maxAperture;
        CanAnimateSection = ShouldAnimateSection; SectionRotationDuration = AnimationDuration; SectionRotationSpeed = AnimationSpeed;
    }
    #endregion

    #region GENERATIVE LOGIC
    bool ShouldShowAnItemOnTheSection()
    {
        // The gates apply in order: the fixed seven-section intro, then the settings' own intro,
        // then either the level-end countdown or the spacing rule.
        if (SectionsNumber < 7)
        {
            CurrentDistanceFromLastItem = 0;
            return false;
        }

        if (CurrentStandardSectionsAtStart < StandardSectionsAtStart)
        {
            CurrentStandardSectionsAtStart++;
            return false;
        }

        if (LoadedGenerativeModelSettings.isLevelEndSetting)
        {
            // In level-end mode no regular items appear. It returns true exactly once, when the
            // counter reaches the target, and false on every later call until settings are
            // reloaded.
            SectionsShowedBeforeEndPrefab++;
            if (SectionsShowedBeforeEndPrefab == LoadedGenerativeModelSettings.StandardSectionsBeforeLevelEndPrefab) { return true; }
            else return false;
        }

        else
        {
            // Example with Min 2 and Max 5: the first two sections after an item are always empty.
            // The next three may each get an item when Range(0, 2) draws below 1, and the sixth is
            // forced, so 2 to 5 empty sections separate items.
            if (CurrentDistanceFromLastItem < MinDistanceBetweenItems)
            {
                CurrentDistanceFromLastItem++;
                return false;
            }
            else if ((CurrentDistanceFromLastItem >= MinDistanceBetweenItems) && (CurrentDistanceFromLastItem < MaxDistanceBetweenItems))
            {
                if (CustomRandomGen.Range(0, 2) < 1)
                {
                    CurrentDistanceFromLastItem = 0;
                    return true;
                }
                else
                {
                    CurrentDistanceFromLastItem++;
                    return false;
                }
            }
            else if (CurrentDistanceFromLastItem >= MaxDistanceBetweenItems)
            {
                CurrentDistanceFromLastItem = 0;
                return true;
            }
        }   
        return false;
    }

    void WhichItemShouldShow()
    {           
        // Repeats the level-end test from ShouldShowAnItemOnTheSection, so in level-end mode its
        // single true result always becomes the end section.
        if ((LoadedGenerativeModelSettings.isLevelEndSetting) && (SectionsShowedBeforeEndPrefab == LoadedGenerativeModelSettings.StandardSectionsBeforeLevelEndPrefab))
        {
            SetLevelEndSectionData();
            return;
        }
        else
        {
            // Below MinFlagsBeforeOtherItem only flags are placed. Example with Min 2 and Max 10:
            // the first two items of a run are flags, items three to ten may become other items by
            // draw, and from the eleventh on the other-item rules apply without a draw.
            if (CurrentSubsequentFlagsShowed < MinFlagsBeforeOtherItem)
            {
                SetFlagSectionData();
                CurrentSubsequentFlagsShowed++;
                CurrentSubsequentOtherItemsShowed = 0;
            }
            else
            {
                if ((CurrentSubsequentFlagsShowed >= MinFlagsBeforeOtherItem) && (CurrentSubsequentFlagsShowed < MaxFlagsBeforeOtherItem))
                {
                    if (CustomRandomGen.Range(0, 2) < 1)
                    {
                        // A flag right after an other item starts a new flag run.
                        if (CurrentSubsequentOtherItemsShowed > 0)
                        {
                            CurrentSubsequentFlagsShowed = 0;
                        }
                        SetFlagSectionData();
                        CurrentSubsequentFlagsShowed++;
                        CurrentSubsequentOtherItemsShowed = 0;
                    }
                    else
                    {
                        // With no other-item types it falls back to a flag, and right after a flag
                        // (count 0) an other item is placed. A further one in a row needs
                        // CanOtherItemsBeSubsequent, fewer than MaxSubsequentOtherItems and a
                        // Range(0, 3) draw below 2; otherwise a flag starts a new run.
                        if (OtherItemsTypesAvailable > 0)
                        {
                            if (CurrentSubsequentOtherItemsShowed > MaxSubsequentOtherItems)
                            {
                                SetFlagSectionData();
                                CurrentSubsequentFlagsShowed++;
                                CurrentSubsequentOtherItemsShowed = 0;
                            }
                            else if (CurrentSubsequentOtherItemsShowed == 0)
                            {
                                // A first other item does not reset the flag count, so the next
                                // choice still falls in the same Min/Max band.
                                SetOtherItemSectionData();
                                CurrentSubsequentOtherItemsShowed++;
                            }
                            else
                            {
                                if ((CanOtherItemsBeSubsequent) && (CurrentSubsequentOtherItemsShowed < MaxSubsequentOtherItems))
                                {
                                    if (CustomRandomGen.Range(0, 3) < 2)
                                    {
                                        SetOtherItemSectionData();
                                        CurrentSubsequentOtherItemsShowed++;
                                    }
                                    else
                                    {
                                        CurrentSubsequentFlagsShowed = 0;
                                        SetFlagSectionData();
                                        CurrentSubsequentFlagsShowed++;
                                        CurrentSubsequentOtherItemsShowed = 0;
                                    }
                                }
                                else
                                {
                                    CurrentSubsequentFlagsShowed = 0;
                                    SetFlagSectionData();
                                    CurrentSubsequentFlagsShowed++;
                                    CurrentSubsequentOtherItemsShowed = 0;
                                }
                            }
                        }
                        else
                        {
                            SetFlagSectionData();
                            CurrentSubsequentFlagsShowed++;
                            CurrentSubsequentOtherItemsShowed = 0;
                        }
                    }
                }
                else if (CurrentSubsequentFlagsShowed >= MaxFlagsBeforeOtherItem)
                {
                    // Past MaxFlagsBeforeOtherItem the same other-item rules run without the
                    // initial draw, so an available other item is placed at once after a flag.
                    if (OtherItemsTypesAvailable > 0)
                    {
                        if (CurrentSubsequentOtherItemsShowed > MaxSubsequentOtherItems)
                        {
                            SetFlagSectionData();
                            CurrentSubsequentFlagsShowed++;
                            CurrentSubsequentOtherItemsShowed = 0;
                        }
                        else if (CurrentSubsequentOtherItemsShowed == 0)
                        {
                            SetOtherItemSectionData();
                            CurrentSubsequentOtherItemsShowed++;
                        }
                        else
                        {
                            if ((CanOtherItemsBeSubsequent) && (CurrentSubsequentOtherItemsShowed < MaxSubsequentOtherItems))
                            {
                                if (CustomRandomGen.Range(0, 3) < 2)
                                {
                                    SetOtherItemSectionData();
                                    CurrentSubsequentOtherItemsShowed++;
                                }
                                else
                                {
                                    CurrentSubsequentFlagsShowed = 0;
                                    SetFlagSectionData();
                                    CurrentSubsequentFlagsShowed++;
                                    CurrentSubsequentOtherItemsShowed = 0;
                                }
                            }
                            else
                            {
                                CurrentSubsequentFlagsShowed = 0;
                                SetFlagSectionData();
                                CurrentSubsequentFlagsShowed++;
                                CurrentSubsequentOtherItemsShowed = 0;
                            }
                        }
                    }
                    else
                    {
                        SetFlagSectionData();
                        CurrentSubsequentFlagsShowed++;
                        CurrentSubsequentOtherItemsShowed = 0;
                    }
                }
            }
        }       
    }

    void DecideItemParameters()
    {
        // Absolute mode draws each angle between MinItemAngle and MaxItemAngle. Relative mode adds
        // the draw to the previous angle with no clamping, so angles drift. Example: min -50, max
        // 50, previous 30 and a draw of 20 give 50, and a next draw of 40 gives 90.
        if (useAbsoluteItemRotationAngles)
        {
            NewHelixSectionData.ItemRotation = CustomRandomGen.Range(MinItemAngle, MaxItemAngle);
        }
        else
        {
            NewHelixSectionData.ItemRotation = CustomRandomGen.Range(MinItemAngle, MaxItemAngle) + LatestItemAngle;
        }
        LatestItemAngle = NewHelixSectionData.ItemRotation;

        NewHelixSectionData.ItemAperture = CustomRandomGen.Range(MinItemAperture, MaxItemAperture);
    }
    #endregion

}


/// <summary>
/// Plain per-section record filled by GenerativeModel. Its defaults only hold for a freshly created
/// instance, since the model reuses one object.
/// </summary>
public class HelixSectionData
{
    public int CylinderSectionGeometry;
    public bool hasItem;
    public bool isENDSection;
    public bool isFlag; public int FlagGeometryIndex; public int FlagColorIndex;
    public int otherItemIndex;

    public float ItemRotation; public float ItemAperture;
    /// <summary>
    /// Replaced by the settings' ItemRotationAmplification in SetGenerativeSettings.
    /// </summary>
    public float ItemRotationAmplification = 1;

    public bool doesSectionRotate;
    public float SectionRotationDuration = 3;
    public float SectionRotationSpeed = 1;
}
