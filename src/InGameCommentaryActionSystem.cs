/*
 * Turns gameplay notifications about flags taken, flags missed, objects hit and near misses into
 * on-screen commentary, combo counters, sounds, camera shakes and score awards. The counters and
 * morale live on the data manager singleton, which this component loads when it is enabled and
 * saves when it is disabled. The public Notify methods update those counters first; CheckCombo or
 * a Show method then drives the display. Each text element is shown by enabling it, resetting its
 * scale and starting a DOTween punch or shake whose completion callback hides it again. A
 * serialized flag chooses whether the combo count goes to InGameCanvasManager or to this
 * component's own combo container.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class InGameCommentaryActionSystem : MonoBehaviour
{    
    /// <summary>
    /// Set in Awake, so other scripts reach the instance through it; if several instances wake, the
    /// last one to run Awake is the one stored.
    /// </summary>
    public static InGameCommentaryActionSystem current;

    /// <summary>
    /// When true, combo counts go to InGameCanvasManager and the local combo container is never
    /// activated for a combo.
    /// </summary>
    [SerializeField] private bool SendComboToInGameUI;
    /// <summary>
    /// Morale messages from lowest to highest, since GetMoraleText maps morale 0..MaxMorale onto
    /// this array by position; its length also sets MoraleFactor, and an empty array would make
    /// GetMoraleText index out of range.
    /// </summary>
    [SerializeField] private string[] GenEncouragement_labels;
    /// <summary>
    /// Chosen at random by ShowAlmostHitMSG; the int overload of Random.Range excludes its upper
    /// bound, so every entry can appear, but the array must not be empty.
    /// </summary>
    [SerializeField] private string[] GenHazard_labels;
    [SerializeField] private string[] FailHazard_labels;
    [SerializeField] private GameObject MainTextContainer;
    [SerializeField] private GameObject ComboTextContainer;
    [SerializeField] private TextMeshProUGUI ComboText_TMP;
    [SerializeField] private TextMeshProUGUI ComboChainNumberText_TMP;
    [SerializeField] private TextMeshProUGUI ComboScoreText_TMP;
    [SerializeField] private TextMeshProUGUI MoraleText_TMP;
    [SerializeField] private TextMeshProUGUI GeneralHazardText_TMP;
    [SerializeField] private TextMeshProUGUI FailHazardText_TMP;
    [SerializeField] private TextMeshProUGUI FailHazard_Reason_Text_TMP;
    [SerializeField] private TextMeshProUGUI ShockwaveText_TMP;
    [SerializeField] private TextMeshProUGUI ScoreMultiplierText_TMP;
    [SerializeField] private AudioSource ComboSound;
    [SerializeField] private AudioSource ShockwaveSound;

    /// <summary>
    /// Handles to running tweens, kept so a new animation on the same object can kill the previous
    /// one before starting.
    /// </summary>
    Tween ComboText_Tween;
    Tween ComboScoreText_PositionTween;
    Tween ComboScoreText_ColorTween;
    /// <summary>
    /// Captured in WarmObjects, before any tween can move the combo score text.
    /// </summary>
    Vector3 ComboScoreStartPosition;
    Tween MoraleText_Tween;
    Tween GeneralHazardText_Tween;
    Tween FailHazardText_Tween;
    Tween FailHazard_Reason_Text_Tween;
    Tween ShockwaveText_TMP_Tween;
    Tween ScoreMultiplierText_Tween;

    Vector3 ScaleOne = new Vector3(1f,1f,1f);

    /// <summary>
    /// Flags needed since the last combo to raise a new one; with 5, combos fire at flags 5, 10, 15
    /// of an unbroken chain.
    /// </summary>
    int ComboStep = 5;

    /// <summary>
    /// Morale messages per morale point, set in Awake; for example 30 labels / 150 = 0.2.
    /// </summary>
    float MoraleFactor = 0f;
    [SerializeField] private Color Morale_A_color;
    [SerializeField] private Color Morale_B_color;
    [SerializeField] private Color Morale_C_color;
    [SerializeField] private Color Hazard_A_color;
    
    /// <summary>
    /// Upper clamp for CurrentMorale in UpdateMorale; GetMoraleText reaches the last label at this
    /// value.
    /// </summary>
    int MaxMorale = 150;

    /// <summary>
    /// Carries the score to DelayedComboScoreNotification, which runs through Invoke and therefore
    /// cannot take an argument.
    /// </summary>
    int DelayedComboScoreToNotify;
    int ComboScore;
    int MoraleTextIndex;
    float MoraleIndexPercentage;

    private void OnEnable()
    {
        // Restores the PlayerPrefs counters each time the component is enabled; the data manager's
        // Awake must already have set its current reference.
        InGameCommentaryActionSystemDataManager.current.LoadData();
    }

    private void OnDisable()
    {
        // Persists the counters whenever the component is disabled, so a later OnEnable finds
        // them.
        InGameCommentaryActionSystemDataManager.current.SaveData();
    }

    private void Awake()
    {
        current = this;
        // Turns every text element on and records the combo score start position; Start then hides
        // them all again through InitMe.
        WarmObjects();
        // Uses float division so the factor keeps its fraction: 30 labels give 30 / 150 = 0.2, and
        // morale 150 then maps to label 29.
        MoraleFactor = (float)GenEncouragement_labels.Length / MaxMorale;
    }

    // Start is called before the first frame update
    void Start()
    {
        InitMe();        
    }

    public void SetupUI(float CommentaryText_Y_position,  float TextContainerScale)
    {
        // Only the vertical position changes; x and z keep their current values.
        MainTextContainer.transform.localPosition = new Vector3(MainTextContainer.transform.localPosition.x, CommentaryText_Y_position, MainTextContainer.transform.localPosition.z);
        // Applies one value to all three axes, so the container scales uniformly.
        MainTextContainer.transform.localScale = new Vector3(TextContainerScale, TextContainerScale, TextContainerScale);
    }

    private void WarmObjects()
    {
        ComboText_Tween.Kill();
        MoraleText_Tween.Kill();
        ComboTextContainer.SetActive(true);
        MoraleText_TMP.enabled = true;
        GeneralHazardText_TMP.enabled = true;
        FailHazardText_TMP.enabled = true;
        FailHazard_Reason_Text_TMP.enabled = true;
        ComboScoreStartPosition = ComboScoreText_TMP.transform.localPosition;
        ComboScoreText_TMP.enabled = true;
        ShockwaveText_TMP.enabled = true;
        ScoreMultiplierText_TMP.enabled = true;
    }

    private void InitMe()
    {
        HideAll();
    }

    public void InitNewSession()
    {        
        HideAll();        
    }

    /// <summary>
    /// Displays a combo carried over from saved data when a level starts; UpdateComboText runs
    /// first so the number is current, and nothing is shown while TotalFlagsTaken is 0.
    /// </summary>
    public void CheckAndShowComboOnLevelStart()
    {
        UpdateComboText();
        if (InGameCommentaryActionSystemDataManager.current.TotalFlagsTaken > 0)
        {
            if (SendComboToInGameUI)
            {
                InGameCanvasManager.current.UpdateComboText(InGameCommentaryActionSystemDataManager.current.TotalFlagsTaken);
                InGameCanvasManager.current.ShowComboText();
            }
            else
            {
                ComboTextContainer.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Clears both combo display routes, the local container and the canvas manager text, whatever
    /// SendComboToInGameUI is set to.
    /// </summary>
    private void HideAll()
    {
        ComboTextContainer.SetActive(false);
        MoraleText_TMP.enabled = false;
        GeneralHazardText_TMP.enabled = false;
        FailHazardText_TMP.enabled = false;
        FailHazard_Reason_Text_TMP.enabled = false;
        ComboScoreText_TMP.enabled = false;
        ShockwaveText_TMP.enabled = false;
        ScoreMultiplierText_TMP.enabled = false;
        InGameCanvasManager.current.ResetComboText();
    }

    private void CheckCombo()
    {
        UpdateComboText();

        // ShowComboMSG resets FlagsFromLastCombo to 0, so this fires once per ComboStep flags
        // while TotalFlagsTaken keeps counting the whole chain.
        if (InGameCommentaryActionSystemDataManager.current.FlagsFromLastCombo >= ComboStep)
        {
            InGameCommentaryActionSystemDataManager.current.ComboIndex++;
            // Each combo raises the multiplier by one: the first combo takes ComboIndex to 1 and
            // the multiplier from 1 to 2.
            InGameCommentaryActionSystemDataManager.current.UpdateScoreMultiplier(1);
            UpdateMaxComboInThisSession();
            ShowComboMSG();
        }
    }

    private void UpdateMaxComboInThisSession()
    {
        if (InGameCommentaryActionSystemDataManager.current.TotalFlagsTaken > InGameCommentaryActionSystemDataManager.current.MaxComboInThisSession)
        {
            InGameCommentaryActionSystemDataManager.current.MaxComboInThisSession = InGameCommentaryActionSystemDataManager.current.TotalFlagsTaken;
        }
    }

    private void ShowComboMSG()
    {
        // Pitch rises by 0.05 per combo from 0.5 and is capped at 1.9: ComboIndex 1 gives 0.55,
        // and any index from 28 upward gives 1.9.
        ComboSound.pitch = ((0.5f + (InGameCommentaryActionSystemDataManager.current.ComboIndex / 20f)) > 1.9f ? 1.9f : (0.5f + (InGameCommentaryActionSystemDataManager.current.ComboIndex / 20f))); ;
        ComboSound.Play();
        // Starts counting toward the next combo from zero.
        InGameCommentaryActionSystemDataManager.current.FlagsFromLastCombo = 0;
        // Kills any running punches so the new ones start from the reset scales below.
        ComboText_Tween.Kill();
        MoraleText_Tween.Kill();

        if (SendComboToInGameUI)
        {
            InGameCanvasManager.current.UpdateComboText(InGameCommentaryActionSystemDataManager.current.TotalFlagsTaken);
            InGameCanvasManager.current.ShowComboText();
        }
        else
        {
            ComboTextContainer.SetActive(true);
        }

        MoraleText_TMP.enabled = true;
        GeneralHazardText_TMP.enabled = false;
        UpdateComboText();
        ComboText_TMP.gameObject.transform.localScale = ScaleOne;
        // Kills the small punch UpdateComboText has just started, so only the combo punch runs.
        ComboText_Tween.Kill();
        // ComboShowCompleted does nothing, so the container stays visible after the punch until
        // ClearCombo or another hide call.
        ComboText_Tween = ComboTextContainer.gameObject.transform.DOPunchScale(new Vector3(0.25f,0.25f, 0.25f), 0.45f, 3, 1f).OnComplete(ComboShowCompleted);
        ShowMoraleMSG();
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.Success);
        GameCameraManager.current.ComboShake();
        // The combo reward is based on ComboIndex, which already includes this combo.
        GiveComboScore(InGameCommentaryActionSystemDataManager.current.ComboIndex);
    }

    private void ShowMoraleMSG()
    {
        MoraleText_TMP.text = GetMoraleText();
        MoraleText_TMP.gameObject.transform.localScale = ScaleOne;
        // When the punch finishes, MotivationalCompleted hides the morale text again.
        MoraleText_Tween = MoraleText_TMP.gameObject.transform.DOPunchScale(new Vector3(0.35f, 0.35f, 0.35f), 0.85f, 3, 1f).OnComplete(MotivationalCompleted);
        // Invoke looks the method up by name, so this string must match ShowScoreMultiplierMSG;
        // ClearAllText cancels it by the same name.
        Invoke("ShowScoreMultiplierMSG", 0.075f);
        // Sent as an in-game event, so InGameTimeScaleManager ignores it during bullet time or
        // while time changes are disabled; Invoke delays use scaled time, so at 0.65 the 0.15 s
        // restore takes about 0.23 real seconds.
        InGameTimeScaleManager.current.InGameTimeChange(0.65f);
        Invoke("SetDefaultTimeScale", 0.15f);
    }

    private void ShowScoreMultiplierMSG()
    {
        ScoreMultiplierText_TMP.enabled = true;
        // Shows one more than ComboIndex: after the first combo ComboIndex is 1, so the text reads
        // "x2".
        ScoreMultiplierText_TMP.text = "x" + (InGameCommentaryActionSystemDataManager.current.ComboIndex + 1);
        ScoreMultiplierText_TMP.gameObject.transform.localScale = ScaleOne;
        // HideScoreMultiplierMsg disables the text when the punch ends.
        ScoreMultiplierText_Tween = ScoreMultiplierText_TMP.gameObject.transform.DOPunchScale(new Vector3(0.25f, 0.25f, 0.25f), 0.8f,7, 1f).OnComplete(HideScoreMultiplierMsg);
    }

    private void HideScoreMultiplierMsg()
    {
        ScoreMultiplierText_TMP.enabled = false;
    }

    private void SetDefaultTimeScale()
    {
        // The true flag makes the manager restore its own DefaultTimeScale; the 1f argument is
        // then not used.
        InGameTimeScaleManager.current.InGameTimeChange(1f, true);
    }

    private void GiveComboScore(int score)
    {
        // Score = ComboIndex × multiplier, for example 2 × 3 = 6; the same product is awarded
        // below, so the popup and the award show the same number.
        DelayedComboScoreToNotify = score * InGameCommentaryActionSystemDataManager.current.GetScoreMultiplier();
        Invoke("DelayedComboScoreNotification", 0.15f);

        GameSceneController.current.GetComboScore(score * InGameCommentaryActionSystemDataManager.current.GetScoreMultiplier());
        // Energy charge gets the plain ComboIndex, not the multiplied score.
        GameSceneController.current.UpdateEnergyCharge(score);
    }

    private void DelayedComboScoreNotification()
    {
        // The avatar position is read when the delayed call runs, so the popup appears where the
        // avatar is at that moment.
        InGameContextualInfoManager.current.PlaceContextualItem(InGameContextualItemType.PwrUP, "+" + DelayedComboScoreToNotify.ToString(), MainAvatarController.current.GetAvatarAbsolutePosition(), null, 1);
    }

    private void ResetComboScoreText()
    {
        ComboScoreText_TMP.enabled = false;
    }
     
    /// <summary>
    /// Runs on every flag taken as well as on each combo; it only refreshes the count and, on the
    /// local route, stores the small punch in ComboText_Tween so ShowComboMSG can kill it. It never
    /// activates the container.
    /// </summary>
    private void UpdateComboText()
    {
        if (SendComboToInGameUI)
        {
            InGameCanvasManager.current.UpdateComboText(InGameCommentaryActionSystemDataManager.current.TotalFlagsTaken);
        }
        else
        {
            ComboChainNumberText_TMP.text = InGameCommentaryActionSystemDataManager.current.TotalFlagsTaken.ToString();
            ComboText_TMP.text = "combo";        
            ComboTextContainer.transform.localScale = ScaleOne;
            ComboText_Tween = ComboTextContainer.gameObject.transform.DOPunchScale(new Vector3(0.1f,0.1f,0.1f), 0.25f, 3, 1f);
        }
    }

    private void ComboShowCompleted()
    {
    }

    private void ClearCombo()
    {
        // Records the session best before the counters are zeroed, so the broken chain still
        // counts toward it.
        UpdateMaxComboInThisSession();
        InGameCommentaryActionSystemDataManager.current.TotalFlagsTaken = 0;
        InGameCommentaryActionSystemDataManager.current.FlagsFromLastCombo = 0;
        ComboTextContainer.SetActive(false);
        // Zeroing ComboIndex and resetting the multiplier to 1 means the next combo starts again
        // at index 1 and multiplier 2.
        InGameCommentaryActionSystemDataManager.current.ComboIndex = 0;
        InGameCommentaryActionSystemDataManager.current.ResetScoreMultiplier();

        if (SendComboToInGameUI)
        {
            InGameCanvasManager.current.ResetComboText();
        }
    }

    private void ShowAlmostHitMSG()
    {
        // Hides the morale and fail texts so the near-miss message does not overlap them.
        MoraleText_TMP.enabled = false;
        ClearFailHazardMSG();

        GeneralHazardText_TMP.enabled = true;
        GeneralHazardText_TMP.text = GenHazard_labels[Random.Range(0, GenHazard_labels.Length)];

        GeneralHazardText_TMP.gameObject.transform.localScale = ScaleOne;

        GeneralHazardText_Tween.Kill();
        GeneralHazardText_Tween = GeneralHazardText_TMP.gameObject.transform.DOPunchScale(new Vector3(0.35f, 0.35f, 0.35f), 0.55f, 3, 1f).OnComplete(ClearAlmostHit); ;
        GameCameraManager.current.AlmostHitShake();
    }

    private void ClearAlmostHit()
    {
        GeneralHazardText_TMP.enabled = false;
    }

    private void ShowFailHazardMSG()
    {
        MoraleText_TMP.enabled = false;
        GeneralHazardText_TMP.enabled = false;

        FailHazardText_TMP.enabled = true;
        FailHazardText_TMP.text = FailHazard_labels[Random.Range(0, FailHazard_labels.Length)];
        FailHazardText_TMP.gameObject.transform.localScale = ScaleOne;
        FailHazardText_Tween.Kill();
        // Overwrites the handle after killing the old tween, so only the newest fail message
        // schedules its own hide.
        FailHazardText_Tween = FailHazardText_TMP.gameObject.transform.DOPunchScale(new Vector3(0.35f, 0.35f, 0.35f), 0.55f, 3, 1f).OnComplete(ClearFailHazardMSG); ;
    
    }

    private void ClearFailHazardMSG()
    {
        FailHazardText_TMP.enabled = false;
    }

    private void ShowFailHazardReasonMSG(string message)
    {
        FailHazard_Reason_Text_TMP.enabled = true;
        FailHazard_Reason_Text_TMP.text = message;
        FailHazard_Reason_Text_TMP.gameObject.transform.localScale = ScaleOne;
        FailHazard_Reason_Text_Tween.Kill();
        // Shows the caller's text with the same punch-and-hide pattern as the other hazard
        // messages.
        FailHazard_Reason_Text_Tween = FailHazard_Reason_Text_TMP.gameObject.transform.DOPunchScale(new Vector3(0.35f, 0.35f, 0.35f), 0.55f, 3, 1f).OnComplete(ClearFailHazardReasonMSG); ;
    }

    private void ClearFailHazardReasonMSG()
    {
        FailHazard_Reason_Text_TMP.enabled = false;
    }

    public void ShowShockwaveReady()
    {
        ShockwaveText_TMP.text = "SHOCKWAVE READY";
        ShockwaveText_TMP.enabled = true;
        // The "ready" variant uses a higher pitch range (1.1–1.3) and a shorter, lower shake than
        // the max-charge variant.
        ShockwaveSound.pitch = Random.Range(1.1f, 1.3f);
        ShockwaveSound.Play();
        ShockwaveText_TMP.gameObject.transform.localScale = ScaleOne;
        ShockwaveText_TMP_Tween.Kill();
        // Shake of 0.8 s with fade-out; ClearShockwaveText hides the text when it ends.
        ShockwaveText_TMP_Tween = ShockwaveText_TMP.gameObject.transform.DOShakePosition(0.8f, new Vector3(20f, 40f, 0f), 13, 90f, false, true).OnComplete(ClearShockwaveText);
    }    

    public void ShowShockwaveMaxCharge()
    {
        ShockwaveText_TMP.text = "SHOCKWAVE CHARGED";
        ShockwaveText_TMP.enabled = true;
        ShockwaveSound.pitch = Random.Range(0.7f, 0.9f);
        ShockwaveSound.Play();
        ShockwaveText_TMP.gameObject.transform.localScale = ScaleOne;
        ShockwaveText_TMP_Tween.Kill();
        ShockwaveText_TMP_Tween = ShockwaveText_TMP.gameObject.transform.DOShakePosition(1.25f, new Vector3(20f, 50f, 0f), 13, 90f, false, true).OnComplete(ClearShockwaveText);
    }

    private void ClearShockwaveText()
    {
        ShockwaveText_TMP.enabled = false;
    }

    private void CheckTimer()
    {

    }

    private void MotivationalCompleted()
    {
        MoraleText_TMP.enabled = false;
    }

    private void UpdateMorale(int step)
    {
        // Keeps morale within 0..MaxMorale: from 10 a step of -20 gives -10, which becomes 0, and
        // from 150 a step of 1 gives 151, which becomes 150.
        InGameCommentaryActionSystemDataManager.current.CurrentMorale += step;
        if (InGameCommentaryActionSystemDataManager.current.CurrentMorale > MaxMorale)
        {
            InGameCommentaryActionSystemDataManager.current.CurrentMorale = MaxMorale;
        }
        else if (InGameCommentaryActionSystemDataManager.current.CurrentMorale < 0)
        {
            InGameCommentaryActionSystemDataManager.current.CurrentMorale = 0;
        }
    }

    private string GetMoraleText()
    {
        // Maps morale to a label index: with factor 0.2, morale 47 gives (int)9.4 - 1 = 8, and
        // morale below 5 gives -1, which the clamp below raises to 0.
        MoraleTextIndex = (int)(MoraleFactor * InGameCommentaryActionSystemDataManager.current.CurrentMorale) - 1;
        if (MoraleTextIndex > GenEncouragement_labels.Length - 1)
        {
            MoraleTextIndex = GenEncouragement_labels.Length - 1;
        }
        if (MoraleTextIndex < 0)
        {
            MoraleTextIndex = 0;
        }
        // Converts the index back into morale units: index 8 / 0.2 = 40.
        MoraleIndexPercentage = (float)MoraleTextIndex / MoraleFactor;
        return GenEncouragement_labels[MoraleTextIndex];
    }

    /// <summary>
    /// Hides every message and the combo display but leaves all counters, morale and the multiplier
    /// untouched.
    /// </summary>
    public void ClearAllText()
    {
        ComboTextContainer.SetActive(false);
        InGameCanvasManager.current.ResetComboText();
        ClearAlmostHit();
        MotivationalCompleted();
        ClearFailHazardMSG();
        ClearFailHazardReasonMSG();
        ClearShockwaveText();
        // Cancels a pending multiplier popup so it cannot reappear after the clear.
        CancelInvoke("ShowScoreMultiplierMSG");
        HideScoreMultiplierMsg();
    }

    public void NotifyFlagTaken()
    {        
        // Both counters rise together, but ShowComboMSG zeroes only FlagsFromLastCombo, so
        // TotalFlagsTaken carries the chain length.
        InGameCommentaryActionSystemDataManager.current.TotalFlagsTaken += 1;
        InGameCommentaryActionSystemDataManager.current.FlagsFromLastCombo += 1;
        UpdateMaxComboInThisSession();
        UpdateMorale(1);
        // Runs last so CheckCombo sees the updated counters.
        CheckCombo();        
    }

    public void NotifyFlagMissed()
    {
        // A miss costs 20 morale, clamped at 0, and breaks the combo chain.
        UpdateMorale(-20);
        ClearCombo();
    }

    public void NotifyHitObject()
    {
        // Integer division cuts morale to a third, rounding down: 10 becomes 3 and 2 becomes 0; no
        // clamp is needed, since morale is already non-negative.
        InGameCommentaryActionSystemDataManager.current.CurrentMorale = InGameCommentaryActionSystemDataManager.current.CurrentMorale / 3;
        ClearCombo();
    }


    /// <summary>
    /// A near miss adds morale but leaves the combo counters unchanged.
    /// </summary>
    public void NotifyAlmostHit()
    {
        UpdateMorale(1);
        ShowAlmostHitMSG();
    }
    

    
}
