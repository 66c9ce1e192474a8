/*
 * Runs the timed prize spinner. It keeps the UTC time of the last prize and a randomly chosen
 * wait, stores both in PlayerPrefs, and reports a prize as available once that wait has passed.
 * Opening the canvas refreshes the bolt and heart counters, sets up the spinner prefab for the
 * window context, and shows either a ready message or a countdown updated once a second through
 * InvokeRepeating. When a spin ends, GivePrize credits bolts or hearts. In the window context it
 * plays a counting animation, and in the challenge context it hands the amount to the dynamic
 * canvas system. NotifyHasFinished then restarts the timer and closes the window, or raises the
 * static finished event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PrizeSpinnerGeneralManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other scripts reach.
    /// </summary>
    public static PrizeSpinnerGeneralManager current;
    [SerializeField] private Canvas PrizeSpinnerCanvas;
    [SerializeField] private Transform PrizeSpinnerContainerTransform;
    [SerializeField] private GameObject PrizeSpinnerPrefab;
    [SerializeField] private TextMeshProUGUI TotalBolts_TMP;
    [SerializeField] private TextMeshProUGUI TotalHearts_TMP;
    [SerializeField] private TextMeshProUGUI MessageTitle_TMP;
    [SerializeField] private TextMeshProUGUI MessageSubTitle_TMP;
    [SerializeField] private AudioSource Resource_0_Sound;
    [SerializeField] private AudioSource Revive_Sound;
    public bool isOpen;
    /// <summary>
    /// Read by GoBack: when true, back closes the prefab's second-chance window instead of the
    /// whole canvas.
    /// </summary>
    public bool isSecondChanceWindowOpen;
    public delegate void OnSpinnerFinishedEventDelegate();
    /// <summary>
    /// Raised only when a spin in the challenge context finishes.
    /// </summary>
    public static OnSpinnerFinishedEventDelegate SpinnerFinishedGeneralEvent;
    /// <summary>
    /// Shared by both counting coroutines: each tick kills the previous punch and resets the scale
    /// before starting a new one, so punches never stack.
    /// </summary>
    private Tween ResourceAnimTween;
   

    /// <summary>
    /// The prize becomes available once UtcNow passes this time plus NextPrizeTimeSpan.
    /// </summary>
    private DateTime DateTimeLastPrizeGet;
    private TimeSpan NextPrizeTimeSpan;
    /// <summary>
    /// The 3 here is used only when PlayerPrefs holds no saved interval, so the first prize arrives
    /// three minutes after the first launch.
    /// </summary>
    private int NextPrizeTotalMinutes = 3;
    private string PrizeSpinnerDataPrefix = "PrizeSpinnerDataPrefix_";

    private void FireSpinnerFinishedGeneralEvent() {
        if (SpinnerFinishedGeneralEvent != null) {
            Debug.Log("FireSpinnerFinishedGeneralEvent");
            SpinnerFinishedGeneralEvent();
        }
    }

    private void Awake() {
        current = this;
        HideCanvas();
        InitMe();
    }

    /// <summary>
    /// Load runs before save. On a first run, load falls back to now and 3 minutes, and save writes
    /// those values at once, so later launches count from that first launch rather than from their
    /// own start.
    /// </summary>
    private void InitMe() {
        LoadTimeData();
        SaveTimeData();
        InitInfo();
    }

    private void InitInfo() {
        TotalBolts_TMP.text = MyDataManager.playerResources.GetResource_0().ToString();
        TotalHearts_TMP.text = MyDataManager.playerResources.Revive.ToString();
    }

    public void OpenCanvas() {
        PrizeSpinnerCanvas.gameObject.SetActive(true);
        InitInfo();
        isOpen = true;
        PrizeSpinnerPrefab.GetComponent<PrizeSpinnerPrefabManager>()
            .InitMe(PrizeSpinnerContext.SpinnerWindow, isPrizeAvailable());
        SetMessagesText();
    }

    /// <summary>
    /// Both texts are cleared first. If a prize is ready, the ready text is shown and any countdown
    /// is cancelled; otherwise the countdown starts with zero delay, so the title fills
    /// immediately.
    /// </summary>
    private void SetMessagesText() {
        MessageTitle_TMP.text = string.Empty;
        MessageSubTitle_TMP.text = string.Empty;

        if (isPrizeAvailable()) {
            MessageTitle_TMP.text = "YOUR GIFT IS READY";
            MessageSubTitle_TMP.text = "SPIN TO WIN!";
            CancelInvoke("UpdateTimerText");
        }
        else {
            InvokeRepeating("UpdateTimerText", 0.0f, 1.0f);
        }
    }

    private void UpdateTimerText() {
        // Example: last prize 10:00 UTC, wait 120 min, now 11:15:30 gives "0h 44m 30s". The
        // longest wait is 1440 min, so the Hours part never needs days.
        TimeSpan remain = DateTimeLastPrizeGet.Add(NextPrizeTimeSpan) - DateTime.UtcNow;
        MessageTitle_TMP.text = remain.Hours + "h " + remain.Minutes + "m " + remain.Seconds + "s";
        MessageSubTitle_TMP.text = "TO YOUR NEXT GIFT";

        // Once the wait has passed, the prefab is re-initialised as available and SetMessagesText
        // shows the ready text and cancels this repeating call.
        if (isPrizeAvailable()) {
            PrizeSpinnerPrefab.GetComponent<PrizeSpinnerPrefabManager>()
                .InitMe(PrizeSpinnerContext.SpinnerWindow, isPrizeAvailable());
            SetMessagesText();
        }
    }

    public void CloseCanvas() {
        HideCanvas();
    }

    private void HideCanvas() {
        isOpen = false;
        CancelInvoke("UpdateTimerText");
        PrizeSpinnerCanvas.gameObject.SetActive(false);
    }

    public void GoBack() {
        if (isSecondChanceWindowOpen) {
            Debug.LogWarning("Gestire QUi Anche il caso in cui il back viene eseguito nel Context: Challenge Prize!!");
            PrizeSpinnerPrefab.GetComponent<PrizeSpinnerPrefabManager>().CloseSecondChanceWindow_BTN();
        }
        else {
            HideCanvas();
        }
    }

    public GameObject GetSpinnerPrefabObject() {
        return PrizeSpinnerPrefab;
    }

    /// <summary>
    /// In the window context the counters animate here and then the dynamic canvas is told to
    /// refresh. In the challenge context only bolts and hearts are forwarded, with a 1.1 s
    /// animation, and any other type does nothing.
    /// </summary>
    public void GivePrize(PrizeSpinerPrizeType PrizeType, int PrizeValue, PrizeSpinnerContext Context) {
        switch (Context) {
            case PrizeSpinnerContext.SpinnerWindow:
                GivePrizeAnimation(PrizeType, PrizeValue);
                DynamicCanvasSystemManager.current.FireForceRefreshInit_Event();
                break;
            case PrizeSpinnerContext.ChallengePrize:
                if (PrizeType == PrizeSpinerPrizeType.Bolts) {
                    DynamicCanvasSystemManager.current.FireAnimate_Add_Resource_0_Event(PrizeValue, 1.1f);
                }
                else if (PrizeType == PrizeSpinerPrizeType.Hearts) {
                    DynamicCanvasSystemManager.current.FireAnimate_Add_Revive_Event(PrizeValue, 1.1f);
                }

                break;
        }
    }

    public void NotifyHasFinished(PrizeSpinnerContext context) {
        switch (context) {
            case PrizeSpinnerContext.SpinnerWindow:
                // The timer is restarted before the window closes, so the next OpenCanvas already
                // shows the countdown.
                RestartNextPrizeSpinnerTimer();
                Close_BTN();
                break;
            case PrizeSpinnerContext.ChallengePrize:
                Debug.Log("NOTIFY THE CHALLENGE SYSTEM THAT THE PRIZE HAS BEEN COLLECTED!");
                FireSpinnerFinishedGeneralEvent();
                break;
        }
    }

    public void Close_BTN() {
        HideCanvas();
    }

    /// <summary>
    /// Bolts count up over 1.1 s in 17 ticks; hearts take 0.6 s with one tick per heart.
    /// </summary>
    private void GivePrizeAnimation(PrizeSpinerPrizeType PrizeType, int PrizeValue) {
        switch (PrizeType) {
            case PrizeSpinerPrizeType.Bolts:
                StartCoroutine(AddingResource_0(PrizeValue, 1.1f));
                break;
            case PrizeSpinerPrizeType.Hearts:
                StartCoroutine(AddingRevives(PrizeValue, 0.6f));
                break;
        }
    }

    /// <summary>
    /// The new total is stored and saved before any frame of animation, so the reward survives even
    /// if the coroutine is stopped; only the on-screen number counts up from the old value.
    /// </summary>
    private IEnumerator AddingResource_0(int ResourceToAdd, float animationTime) {
        float CurrentResource = MyDataManager.playerResources.GetResource_0();
        MyDataManager.playerResources.UpdateResource_0(ResourceToAdd);
        MyDataManager.current.SavePlayerResources();
        float timeToWait = animationTime / 17;
        // This works out to ResourceToAdd / 17 per tick. Example: 34 bolts over 1.1 s gives ticks
        // about 0.065 s apart that add 2 each (2, 4 … 34).
        float ResourceToAddStep = ResourceToAdd * (timeToWait / animationTime);
        float TotalResourceToAdd = ResourceToAdd;

        yield return new WaitForSeconds(0.2f);

        // Zero or a negative amount skips the loop. Float subtraction can leave a tiny remainder
        // and cause one extra tick, which the final text line corrects.
        while (TotalResourceToAdd > 0) {
            CurrentResource = CurrentResource + ResourceToAddStep;
            TotalResourceToAdd = TotalResourceToAdd - ResourceToAddStep;
            TotalBolts_TMP.text = ((int)CurrentResource).ToString();
            ResourceAnimTween.Kill(false);
            TotalBolts_TMP.gameObject.transform.localScale = new Vector3(1, 1, 1);
            ResourceAnimTween = TotalBolts_TMP.gameObject.transform
                .DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.46f, 3, 1)
                .SetEase(Ease.OutBounce);
            Resource_0_Sound.pitch = UnityEngine.Random.Range(0.8f, 1.1f);
            Resource_0_Sound.Play();
            HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
            yield return new WaitForSeconds(timeToWait);
        }

        // Shows the stored total, so truncation in the tick display never leaves the counter
        // short.
        TotalBolts_TMP.text = MyDataManager.playerResources.GetResource_0().ToString();
        yield return null;
    }

    private IEnumerator AddingRevives(int ResourceToAdd, float animationTime) {
        float CurrentResource = MyDataManager.playerResources.Revive;
        MyDataManager.playerResources.Revive = MyDataManager.playerResources.Revive + ResourceToAdd;
        MyDataManager.current.SavePlayerResources();
        // Makes the step exactly 1 heart. Example: 3 hearts over 0.6 s give three ticks 0.2 s
        // apart. With zero hearts the loop body never runs.
        float timeToWait = animationTime / ResourceToAdd;
        float ResourceToAddStep = ResourceToAdd * (timeToWait / animationTime);
        float TotalResourceToAdd = ResourceToAdd;

        yield return new WaitForSeconds(0.2f);

        while (TotalResourceToAdd > 0) {
            CurrentResource = CurrentResource + ResourceToAddStep;
            TotalResourceToAdd = TotalResourceToAdd - ResourceToAddStep;
            TotalHearts_TMP.text = ((int)CurrentResource).ToString();
            ResourceAnimTween.Kill(false);
            TotalHearts_TMP.gameObject.transform.localScale = new Vector3(1, 1, 1);
            ResourceAnimTween = TotalHearts_TMP.gameObject.transform
                .DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.46f, 3, 1)
                .SetEase(Ease.OutBounce);
            Revive_Sound.pitch = UnityEngine.Random.Range(0.8f, 1.1f);
            Revive_Sound.Play();
            HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactMedium);
            yield return new WaitForSeconds(timeToWait);
        }

        TotalHearts_TMP.text = MyDataManager.playerResources.Revive.ToString();
        yield return null;
    }

    /// <summary>
    /// The new wait is counted from now and saved at once.
    /// </summary>
    private void SetNextPrizeTime() {
        NextPrizeTotalMinutes = ChoseNextPriceInterval();
        NextPrizeTimeSpan = new TimeSpan(0, NextPrizeTotalMinutes, 0);
        DateTimeLastPrizeGet = DateTime.UtcNow;
        SaveTimeData();
    }

    private int ChoseNextPriceInterval() {
        // The integer overload returns 0 to 3, so the choice is 2, 7, 12 or 24 hours and the
        // 45-minute default is never reached.
        int rndPick = UnityEngine.Random.Range(0, 4); //Il limite è ESCLUSO.
        switch (rndPick) {
            case 0:
                return 120;
            case 1:
                return 420;
            case 2:
                return 720;
            case 3:
                return 1440;
            default:
                return 45;
        }
    }

    /// <summary>
    /// The timer is reset only when a prize was actually available, so a repeat call before expiry
    /// doesn't push the next prize later; the messages are refreshed either way.
    /// </summary>
    public void RestartNextPrizeSpinnerTimer() {
        if (isPrizeAvailable()) {
            SetNextPrizeTime();
        }

        SetMessagesText();
    }

    public bool isPrizeAvailable() {
        DateTime expire = DateTimeLastPrizeGet.Add(NextPrizeTimeSpan);
        // Availability starts strictly after the expiry instant.
        if (DateTime.UtcNow > expire) {
            return true;
        }
        return false;
    }

    private void SaveTimeData() {
        // The DateTime is stored as its ToBinary long written out as a string, because PlayerPrefs
        // has no long setter.
        PlayerPrefs.SetString(PrizeSpinnerDataPrefix + "DateTimeLastPrizeGet", DateTimeLastPrizeGet.ToBinary().ToString());
        PlayerPrefs.SetInt(PrizeSpinnerDataPrefix + "NextPrizeTotalMinutes", NextPrizeTotalMinutes);
    }

    private void LoadTimeData() {
        // With no saved value the default is now, so a first run starts the wait immediately. A
        // stored value that isn't numeric makes Convert.ToInt64 throw.
        long DateTimeLastPrizeGetBin = Convert.ToInt64(PlayerPrefs.GetString(PrizeSpinnerDataPrefix + "DateTimeLastPrizeGet", DateTime.UtcNow.ToBinary().ToString()));
        DateTimeLastPrizeGet = DateTime.FromBinary(DateTimeLastPrizeGetBin);
        // With no saved value the field keeps its current value, 3 on a fresh instance.
        NextPrizeTotalMinutes = PlayerPrefs.GetInt(PrizeSpinnerDataPrefix + "NextPrizeTotalMinutes", NextPrizeTotalMinutes);
        NextPrizeTimeSpan = new TimeSpan(0, NextPrizeTotalMinutes, 0);
    }
}
