/*
 * Runs the in-game HUD as a single scene-wide instance: the level progress slider, bolt score,
 * energy (shockwave) bar, timer, coin count and combo label. AddBolt only queues bolts, and Update
 * starts a counting coroutine whenever the queue is non-empty and no count is running, so the
 * score ticks up over several frames. ResetScore sets per-session state, including the saved
 * session score that the bolt text is built on. The energy charge is clamped between zero and a
 * maximum read from the game mode settings, and is mirrored to AvatarEnergyChargeController.
 * ReleaseEnergy spends the charge, either when called directly or through Invoke once auto release
 * is on and the bar is full.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class InGameCanvasManager : MonoBehaviour
{
    [Header("Classes")]
    public static InGameCanvasManager current;

    [Header("Elements")]
    [SerializeField] private Canvas mCanvas;

    [Header("Level Completition Slider")]
    [SerializeField] private Slider LevelCompletitionSlider;
    [SerializeField] private Slider SliderProgress;    
    [SerializeField] private Slider SliderShockwave;
    [SerializeField] private Image SliderShockwaveFillImage;    
    [SerializeField] private TextMeshProUGUI CurrentLevelSlider_TMP;
    [SerializeField] private TextMeshProUGUI NextLevelSlider_TMP;
    [SerializeField] private GameObject CheckPointIcon;
    /// <summary>
    /// Tweens are stored so each can be killed before a new punch starts on the same transform.
    /// </summary>
    private Tween SliderTween;
    private Tween SliderShockwaveTween;



    [SerializeField] private Image LevelCompletitionSlider_IMAGE;
    [SerializeField] private Button PauseButton;    
    private Tween SliderImageTween;
    [SerializeField] private TextMeshProUGUI SectorLabel_TMP;
    [SerializeField] private GameObject SliderContainerGO;
    [SerializeField] private AudioSource SliderCompletedSound;


    [Header("Score")]
    [SerializeField] private TextMeshProUGUI BoltScore_TMP;
    [SerializeField] private AudioSource BoltSound;
    [SerializeField] private GameObject BoltIcon;
    private Tween BoltIconTween;

    [Header("Energy Slider")]
    [SerializeField] private Image EnergySliderImage;
    [SerializeField] private Image EnergySliderImageNotReady;
    private Tween EnergySliderTween;
    /// <summary>
    /// Float so that ReduceEnergySliderByFactor can leave fractions. UpdateEnergySlider keeps it
    /// between 0 and MaxEnergySliderValue.
    /// </summary>
    private float EnergyCharge;
    [SerializeField] private Color EnergySliderChargingColor;
    [SerializeField] private Color EnergySliderReadyColor;
    [SerializeField] private Color EnergySliderMaxChargeColor;
    /// <summary>
    /// 50 is only the starting value; SetShockwaveParams overwrites it on every InitEnergySlider.
    /// </summary>
    private int MaxEnergySliderValue = 50;

    /// <summary>
    /// Below this charge the bar shows the not-ready image and ReleaseEnergy does nothing.
    /// </summary>
    private int MinEnergyCharge = 7;

    private int TotalBolts;
    private int flagsMissed;
    /// <summary>
    /// Captured in ResetScore. The bolt text shows this plus TotalBolts.
    /// </summary>
    private int CurrentSavedSessionScore;

    private GameMode CurrentGameMode;
    /// <summary>
    /// Guards Update so that only one AddingBolts coroutine is started at a time.
    /// </summary>
    private bool isAddingBolts;
    private int BoltsToAdd;
    private Coroutine AddingBoltsRoutine;
    Vector3 VectorOne = new Vector3(1f, 1f, 1f);

    [Header("Timer")]
    public bool showTimer;
    [SerializeField] private TextMeshProUGUI TimerText_TMP;
    private string timerValueString = string.Empty;

    private int CurrentLevel;

    [Header("Coins")]
    [SerializeField] private TextMeshProUGUI CoinText_TMP;
    [SerializeField] private Image CoinIcon;
    private int CoinsCollected;

    [Header("Combo")]
    [SerializeField] private TextMeshProUGUI ComboText_TMP;

    /// <summary>
    /// Divisor for the progress image fill. As a float it makes the int slider values divide
    /// without truncation.
    /// </summary>
    private float MaxSliderImageValue;

    private void Awake()
    {
        //Initialize variables.
        current                 = this;
    }
    private void Start()
    {
        // Visibility is applied only here, so changing showTimer later only starts or stops the
        // text updates in Update.
        ToggleTimer(showTimer);
    }
    private void Update()
    {
        //Adding bolts function.
        if (BoltsToAdd > 0 && !isAddingBolts)
        {
            // Bolts added while a count is running just grow BoltsToAdd, and the running loop
            // picks them up.
            AddingBoltsRoutine = StartCoroutine(AddingBolts());
        }

        if (showTimer)
        {
            UpdateTimerText();
        }
    }
    public void ShowCanvas()
    {
        //Show game canvas.
        mCanvas.enabled          = true;
    }
    private void CloseCanvas()
    {
        //Close game canvas.
        HideCanvas();
    }
    public void HideCanvas()
    {
        mCanvas.enabled          = false;
    }
    public void ResetScore()
    {
        //Restart score calculations.

        //Get the current score from the score manager.
        CurrentSavedSessionScore = HyperScoreManager.current.GetCurrentSessionScore();

        TotalBolts               = 0;
        BoltsToAdd               = 0;
        flagsMissed              = 0;
        // TotalBolts was just zeroed, so this shows the session score alone.
        BoltScore_TMP.text       = (HyperScoreManager.current.GetCurrentSessionScore()
                                    + TotalBolts).ToString();
        // Stops a count still running from the last session, so two counts never run together.
        if (AddingBoltsRoutine != null)
        {
            StopCoroutine(AddingBoltsRoutine);
        }
        // A stopped coroutine never reaches its own flag reset. Without this line Update would
        // never start another count.
        isAddingBolts            = false;

        ResetTimerText();
        InitEnergySlider();
        ResetCoins();
        ResetComboText();
    }
    public void ResetTotalScore()
    {
        TotalBolts               = 0;
    }
    public int GetTotalBolts()
    {
        // Includes bolts still queued, so callers get the final total mid-animation. For example,
        // 30 counted plus 12 queued returns 42.
        if(BoltsToAdd>0)
        {
            return TotalBolts + BoltsToAdd;
        }
        return TotalBolts;
    }
    public int GetCurrentLevel()
    {
        return CurrentLevel;
    }
    public void DisablePauseButton()
    {
        PauseButton.interactable = false;
    }
    public void EnablePauseButton()
    {
        PauseButton.interactable = true;
    }



    public void AddBolt(int value, bool notify = true)
    {
        BoltsToAdd              += value;

        if (notify)
        {
            // Notification shows "+value" at the avatar's position; the score text itself changes
            // only through the counting coroutine.
            InGameContextualInfoManager.current.PlaceContextualItem(InGameContextualItemType.GemsValue, "+" + value.ToString(), MainAvatarController.current.GetAvatarAbsolutePosition(), null, 0);
        }
    }
    private IEnumerator AddingBolts()
    {
        float timeToWait         = 0.1f;
        isAddingBolts            = true;
        int boltsToAddStep       = 1;

        while (BoltsToAdd > 0)
        {

            // The step never exceeds what remains, so the queue ends at exactly zero. Tracing 23:
            // it steps 15 to 8, then 2 to 6 and 2 to 4, then 1 at a time down to 0, six ticks in
            // all.
            if(BoltsToAdd >= 5 && BoltsToAdd <= 20)
            {
                boltsToAddStep   = 2;
                timeToWait       = 0.04f;
            }
            else if(BoltsToAdd < 5)
            {
                boltsToAddStep   = 1;
                timeToWait       = 0.05f;
            }
            else if(BoltsToAdd > 200)
            {
                boltsToAddStep   = 100;
                timeToWait       = 0.001f;
            }
            else
            {
                boltsToAddStep   = 15;
                timeToWait       = 0.035f;
            }
            // Killing and resetting the scale first stops overlapping punches from leaving the
            // icon at a drifted size.
            BoltIconTween.Kill();
            BoltIcon.transform.localScale = new Vector3(1f, 1f, 1f);
            BoltIconTween        = BoltIcon.transform.DOPunchScale(new Vector3(0.4f, 0.4f, 0.4f), 0.46f, 7, 1f).SetEase(Ease.InOutCirc);

            TotalBolts           += boltsToAddStep;
            BoltsToAdd           -= boltsToAddStep;

            // Re-evaluated every tick, so bolts queued mid-count still end up in the text.
            BoltScore_TMP.text   = (CurrentSavedSessionScore + TotalBolts).ToString();

            HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
            BoltSound.pitch      = UnityEngine.Random.Range(1f, 1.25f);
            BoltSound.Play();

            MainAvatarController.current.ShowElectricityEffect();
            // At 0.001 seconds the wait is shorter than a frame, so large queues advance about
            // once per frame.
            yield return new WaitForSeconds(timeToWait);
        }
        // Cleared so that Update can start a new count for bolts queued later.
        isAddingBolts            = false;
        yield return null;
    }



    public void InitLevelCompletitionSlider(GameMode gameMode, int actualLevel, int nextLevel, int StepsNeeded, int StartValue = 0)
    {
        CurrentLevel             = actualLevel;
        CurrentGameMode          = gameMode;

        // For a mode matching neither case, the max values and labels from the previous call stay
        // in place.
        switch (gameMode)
        {
            case GameMode.Endless:   
                // Endless uses StepsNeeded as the maximum, shows the checkpoint icon and labels
                // the sector with the raw level number.
                LevelCompletitionSlider.maxValue    = StepsNeeded;
                SliderProgress.maxValue             = StepsNeeded;
                MaxSliderImageValue                 = StepsNeeded;
                SectorLabel_TMP.gameObject.SetActive(true);
                SectorLabel_TMP.text                = "SCR " + actualLevel.ToString();
                CheckPointIcon.SetActive(true);
                NextLevelSlider_TMP.gameObject.SetActive(false);

                if(actualLevel != 0)
                {
                    // Plays for every Endless setup except level 0, at a random lower pitch.
                    SliderCompletedSound.pitch          = UnityEngine.Random.Range(0.5f, 0.8f);
                    SliderCompletedSound.Play();
                }
                
                break;

            case GameMode.Normal:
                // Normal adds one step to the maximum and shows the level one-based.
                LevelCompletitionSlider.maxValue    = StepsNeeded + 1;
                SliderProgress.maxValue             = StepsNeeded + 1;
                MaxSliderImageValue                 = StepsNeeded + 1;
                SectorLabel_TMP.gameObject.SetActive(true);
                SectorLabel_TMP.text                = "LVL " + (actualLevel + 1).ToString();
                CheckPointIcon.SetActive(false);
                NextLevelSlider_TMP.gameObject.SetActive(true);
                break;
        }

        LevelCompletitionSlider.value            = StartValue;
        // Example in Normal with StepsNeeded 9 and StartValue 5: the maximum is 10, so the fill is
        // 0.5.
        LevelCompletitionSlider_IMAGE.fillAmount = StartValue / MaxSliderImageValue;
        SliderProgress.value                     = StartValue;
        CurrentLevelSlider_TMP.text              = (actualLevel+1).ToString();
        NextLevelSlider_TMP.text                 = (nextLevel+1).ToString();

        SliderTween.Kill();
        SliderContainerGO.transform.localScale   = new Vector3(1f,1f,1f);
        SliderTween                              = SliderContainerGO.transform.DOPunchScale(new Vector3(0.15f, 0.15f, 0.15f), 0.3f, 7, 1f);


        // Despite its name, this tween punches the pause button, not the slider image.
        SliderImageTween.Kill();
        PauseButton.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        SliderImageTween                            = PauseButton.gameObject.transform.DOPunchScale(new Vector3(0.15f, 0.15f, 0.15f), 0.3f, 7, 1f);
    }
    public void UpdateLevelCompletitionSlider(int Steps)
    {
        // Unity's Slider clamps value to maxValue. The fill is computed from that clamped value,
        // so it never passes 1.
        LevelCompletitionSlider.value             += Steps;
        LevelCompletitionSlider_IMAGE.fillAmount  = LevelCompletitionSlider.value / MaxSliderImageValue;
        SliderProgress.value                      += Steps;
        // A zero step only re-applies colours, fills and the avatar charge without changing the
        // charge.
        UpdateEnergySlider(0);
    }
    private void InitEnergySlider()
    {
        // Runs before InitMe so the avatar controller receives this game mode's limits.
        SetShockwaveParams();
        EnergyCharge                     = 0f;
        EnergySliderImage.fillAmount     = 0f;
        EnergySliderImage.color          = EnergySliderChargingColor;

        EnergySliderImageNotReady.fillAmount = 0f;

        EnergySliderImage.enabled        = false;
        EnergySliderImageNotReady.enabled = true;

        SliderShockwave.value            = 0f;
        SliderShockwave.maxValue         = MaxEnergySliderValue;

        AvatarEnergyChargeController.current.InitMe(MaxEnergySliderValue, MinEnergyCharge);
    }

    bool AutoReleaseShockwave = false;
    void SetShockwaveParams()
    {
        // Auto mode caps the bar at ReleaseShockwaveAuto_Charge and manual mode at
        // ReleaseShockwave_MaxCharge. The minimum charge comes from the same setting in both
        // modes.
        if (GameModeManager.current.CurrentGameMode_SO.ReleaseShockwaveAuto)
        {
            AutoReleaseShockwave = true;
            MaxEnergySliderValue = GameModeManager.current.CurrentGameMode_SO.ReleaseShockwaveAuto_Charge;
            MinEnergyCharge = GameModeManager.current.CurrentGameMode_SO.ReleaseShockwave_MinCharge;
        }
        else
        {
            AutoReleaseShockwave = false;
            MinEnergyCharge = GameModeManager.current.CurrentGameMode_SO.ReleaseShockwave_MinCharge;
            MaxEnergySliderValue = GameModeManager.current.CurrentGameMode_SO.ReleaseShockwave_MaxCharge;
        }
    }
    public void UpdateEnergySlider(int Step)
    {
        // Step may be negative; the two checks below clamp the result.
        EnergyCharge                     += Step;

        if (EnergyCharge < 0f)
        {
            EnergyCharge                 = 0f;
        }

        if(EnergyCharge > MaxEnergySliderValue)
        {
            EnergyCharge                 = MaxEnergySliderValue;
        }

        // Example with a minimum of 7: a charge of 6 shows the charging colour and not-ready
        // image, while 7 switches to the ready colour and image.
        if(EnergyCharge < MinEnergyCharge)
        {
            EnergySliderImage.color          = EnergySliderChargingColor;
            EnergySliderImage.enabled         = false;
            EnergySliderImageNotReady.enabled = true;

            SliderShockwaveFillImage.color   = EnergySliderChargingColor;
        }
        else
        {
            EnergySliderImage.color          = EnergySliderReadyColor;
            EnergySliderImage.enabled         = true;
            EnergySliderImageNotReady.enabled = false;
            SliderShockwaveFillImage.color   = EnergySliderReadyColor;
        }

        // Both images get the same fill; only one of them is enabled at a time.
        EnergySliderImage.fillAmount     = EnergyCharge / MaxEnergySliderValue;
        EnergySliderImageNotReady.fillAmount = EnergyCharge / MaxEnergySliderValue;
        SliderShockwave.value            = EnergyCharge;

        // The cast drops any fraction, so a charge of 12.5 reports 12.
        AvatarEnergyChargeController.current.UpdateCharge((int)EnergyCharge);

        if(AutoReleaseShockwave == true && EnergyCharge >= MaxEnergySliderValue)
        {
            // Invoked by name after 0.1 seconds. Each call that finds the bar full schedules
            // another release.
            Invoke("ReleaseEnergy", 0.1f);
        }
    }
    public void NotifyFlagMissed()
    {
        // Only Endless counts missed flags, and there a missed flag also advances progress by one
        // step.
        if (CurrentGameMode == GameMode.Endless)
        {
            flagsMissed++;
            UpdateLevelCompletitionSlider(1);
        }
    }
    public void NotifyFlagTakenByEnergyDischarge()
    {
        UpdateLevelCompletitionSlider(1);
    }
    public void ReleaseEnergy()
    {
        // Returning early leaves the charge untouched.
        if(EnergyCharge < MinEnergyCharge)
        {
            return;
        }

        GameSceneController.current.UndateEnergyDischarges();
        // Auto mode while unpaused uses a fixed strength from settings. Otherwise the strength is
        // the charge divided by 5 with integer division, so 37 gives 7.
        if (GameModeManager.current.CurrentGameMode_SO.ReleaseShockwaveAuto == true
            && GameSceneController.current.isGamePaused == false)
        {
            ReleaseEnergyImpulseDuration     = EnergyDischargeManager.current.Play(GameModeManager.current.CurrentGameMode_SO.ReleaseShockwaveAuto_Strenght);
        }
        else
        {
            ReleaseEnergyImpulseDuration     = EnergyDischargeManager.current.Play((int)EnergyCharge / 5);
        }

        EnergySliderTween.Kill();
        // The fill and shockwave slider drain over the duration returned by Play. The not-ready
        // image fill is not tweened.
        EnergySliderTween                = DOTween.To(()=> EnergySliderImage.fillAmount, x=> EnergySliderImage.fillAmount = x, 0f, ReleaseEnergyImpulseDuration);

        SliderShockwaveTween.Kill();
        SliderShockwaveTween             = DOTween.To(() => SliderShockwave.value, x => SliderShockwave.value = x, 0f, ReleaseEnergyImpulseDuration);

        // Zeroed at once even though the display drains gradually.
        EnergyCharge                     = 0f;
        AvatarEnergyChargeController.current.ReleaseCharge();
    }
    private float ReleaseEnergyImpulseDuration;
    public void ReduceEnergySliderByFactor(float factor)
    {
        // Example: a charge of 30 with factor 2 becomes 15. UpdateEnergySlider(0) then re-clamps
        // it and picks the matching colour.
        EnergyCharge                     /= factor;
        EnergySliderImage.fillAmount     = EnergyCharge / MaxEnergySliderValue;
        AvatarEnergyChargeController.current.UpdateCharge((int)EnergyCharge);
        UpdateEnergySlider(0);
    }
    public void ResetEnergySlider()
    {
        InitEnergySlider();
    }
    private void ToggleTimer(bool show)
    {
        TimerText_TMP.gameObject.SetActive(show);
    }
    private void UpdateTimerText()
    {
        // Rebuilt every frame while the timer is shown.
        timerValueString = GameTimerManager.current.GetTime().ToString();

        if(timerValueString.Length > 11)
        {
            // Takes 8 characters from index 3, the same width as the "00:00.00" reset text.
            // Strings of 11 characters or fewer leave the text unchanged.
            TimerText_TMP.text = timerValueString.Substring(3, 8);
        }
    }
    private void ResetTimerText()
    {
        TimerText_TMP.text = "00:00.00";
    }
    public void AddCoin(int step, bool animate = false)
    {
        if (animate)
        {
            // Each animated call runs its own coroutine, so several can count at once, each adding
            // its own amount.
            StartCoroutine(AddCoinAnimated(step));
        }
        else
        {
            CoinsCollected              += step;
            CoinText_TMP.text           = CoinsCollected.ToString();

            CoinIcon.gameObject.transform.localScale = VectorOne; 
            // This punch is not stored, so unlike the animated path it is never killed before
            // another starts.
            CoinIcon.gameObject.transform.DOPunchScale(new Vector3(0.25f, 0.25f, 0f), 0.25f, 3, 1f);
        }
    }

    Tween coinIconTween;

    IEnumerator AddCoinAnimated(int step)
    {
        // A local counter, unlike the bolt queue, so concurrent runs do not share progress.
        int coinsToAdd = step;
        float timeToWait = 0.1f;
        int UnitsToAddStep = 1;

        while (coinsToAdd > 0)
        {

            // Same step table as AddingBolts, so each run adds exactly step coins.
            if (coinsToAdd >= 5 && coinsToAdd <= 20)
            {
                UnitsToAddStep = 2;
                timeToWait = 0.04f;
            }
            else if (coinsToAdd < 5)
            {
                UnitsToAddStep = 1;
                timeToWait = 0.05f;
            }
            else if (coinsToAdd > 200)
            {
                UnitsToAddStep = 100;
                timeToWait = 0.001f;
            }
            else
            {
                UnitsToAddStep = 15;
                timeToWait = 0.035f;
            }
            CoinIcon.transform.localScale = new Vector3(1f, 1f, 1f);
            coinIconTween.Kill();
            coinIconTween = CoinIcon.transform.DOPunchScale(new Vector3(0.25f, 0.25f, 0.25f), 0.25f, 3, 1f);

            CoinsCollected += UnitsToAddStep;
            coinsToAdd -= UnitsToAddStep;

            CoinText_TMP.text = CoinsCollected.ToString();

            InGameSFXManager.current.PlaySoundFromTrigger(InGameSFXManagerSoundTypes.CoinCollect, false);
            yield return new WaitForSeconds(timeToWait);
        }

        // After the last tick it rewrites the text and gives the icon a final punch.
        CoinText_TMP.text = CoinsCollected.ToString();

        CoinIcon.gameObject.transform.localScale = VectorOne;
        CoinIcon.gameObject.transform.DOPunchScale(new Vector3(0.25f, 0.25f, 0f), 0.25f, 3, 1f);

        yield return null;
    }

    private void ResetCoins()
    {
        CoinsCollected                  = 0;
        CoinText_TMP.text               = "0";
    }

    public int GetCoins()
    {
        return CoinsCollected;
    }

    public void UpdateComboText(int comboValue)
    {
        // Sets the text only; ShowComboText must be called for it to be visible.
        ComboText_TMP.text              = comboValue.ToString() + " combo";
    }

    public void ResetComboText()
    {
        // Clears and hides the label, so a later show before any update displays nothing.
        ComboText_TMP.text              = string.Empty;
        HideComboText();
    }
    public void ShowComboText()
    {
        ComboText_TMP.gameObject.SetActive(true);
    }

    public void HideComboText()
    {
        ComboText_TMP.gameObject.SetActive(false);
    }
}
