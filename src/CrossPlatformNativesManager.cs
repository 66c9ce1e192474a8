/*
 * Wraps the native plugin binding for billing, game services, sharing, the rate prompt and local
 * notifications in one scene component, reached through the static current field. Most
 * asynchronous requests report back through callbacks that set public flags and values
 * (isProductRequestReady, isRemoteScoreAvailable, areRemoteAchievementsLoaded,
 * hasShareSheetFinishedSharing). Callers start such a request and then poll those flags instead of
 * trusting return values. Game services sign-in starts two seconds after Start. When
 * CheckAndSyncGameServicesAtLogin is set, a successful sign-in schedules achievement and
 * leaderboard sync on other managers. Score and achievement reporting is skipped whenever the app
 * controller reports game services disabled.
 */
using UnityEngine;
using System.Collections;
using VoxelBusters.NativePlugins;
using DG.Tweening;

public class CrossPlatformNativesManager : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake; the last instance to wake replaces any earlier one.
    /// </summary>
    public static CrossPlatformNativesManager current;
    /// <summary>
    /// Cached from the app controller in Awake; GotoShop reads its current state.
    /// </summary>
    AppStatesManager mAppStatesManager;

    /// <summary>
    /// When true, a successful sign-in schedules the achievement sync after 0.3 s and the
    /// leaderboard sync after 0.7 s; when false, sign-in only logs.
    /// </summary>
    [SerializeField]
    bool CheckAndSyncGameServicesAtLogin = false;

    /// <summary>
    /// Set false when a product request starts and true when its callback arrives, whether or not
    /// it failed; read hasProductRequestError to tell the two apart.
    /// </summary>
    public bool isProductRequestReady = false;
    public bool hasProductRequestError = false;
    /// <summary>
    /// Replaced only on a successful product request; after a failed request it keeps the previous
    /// list, or null if none has succeeded.
    /// </summary>
    public VoxelBusters.NativePlugins.BillingProduct[] remoteProductsList;
    /// <summary>
    /// Holds -1 when the last finished load found no local score for the user; otherwise it holds
    /// the value from that load.
    /// </summary>
    public long UserScoreGettedFromGameCenter; //invalidscore = -1;
    public bool isRemoteScoreAvailable = false;

    /// <summary>
    /// The leaderboard of the latest GetLeaderboardScore call. OnLoadScoresFinished reads the
    /// user's score from it rather than from its own arguments, so a second call before the first
    /// finishes makes the first callback read the newer board.
    /// </summary>
    Leaderboard _curLeaderboard;
    public bool areRemoteAchievementsLoaded = false;
    public bool hasShareSheetFinishedSharing = false;
    /// <summary>
    /// Stays -1 until a load succeeds, and also stays -1 if the load fails.
    /// </summary>
    public int remoteAchievementsCount = -1;

    void Awake()
    {
        current = this;
        // Requires m_AppController.current to be assigned before this Awake runs; otherwise this
        // line throws.
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
    }

    void Start()
    {
        // Invoked by name, so renaming InitGameServices must be matched in this string; sign-in is
        // attempted two seconds after Start.
        Invoke("InitGameServices", 2f);
    }

    /// <summary>
    /// Subscribed here and removed in OnDisable, so the handler is attached only while the
    /// component is active.
    /// </summary>
    void OnEnable() {
        VoxelBusters.NativePlugins.Billing.DidFinishProductPurchaseEvent += OnExternalPurchaseEventCheck;
    }

    void OnDisable() {
        VoxelBusters.NativePlugins.Billing.DidFinishProductPurchaseEvent -= OnExternalPurchaseEventCheck;
    }

    //---------------------------------------------------------------------------
    //-- NATIVE BILLING METHODS -------------------------------------------------
    //---------------------------------------------------------------------------
    public void RequestBillingProducts() {
        // Both flags are cleared before the request so pollers don't see the outcome of an earlier
        // request. RegisterBillingCallBacks must have run first; without it
        // OnDidFinishProductsRequest never fires and isProductRequestReady stays false.
        isProductRequestReady = false;
        hasProductRequestError = false;
        // The product list comes from the plugin's billing settings, not from a parameter.
        NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
    }

    /// <summary>
    /// Must run before RequestBillingProducts; calling it twice adds the handler twice, so each
    /// result is then processed twice.
    /// </summary>
    public void RegisterBillingCallBacks() {
        Billing.DidFinishRequestForBillingProductsEvent += OnDidFinishProductsRequest;
    }

    public void UnRegisterBillingCallBacks() {
        Billing.DidFinishRequestForBillingProductsEvent -= OnDidFinishProductsRequest;
    }

    void OnDidFinishProductsRequest(BillingProduct[] _regProductsList, string _error) {
        // Any non-null _error counts as failure, and the returned list is then ignored.
        if (_error != null) {
            Debug.LogError("OnDidFinishProductsRequest CheckForProductRequest ERROR! _error:" + _error);
            hasProductRequestError = true;
        } else {
            remoteProductsList = _regProductsList;
            hasProductRequestError = false;
        }
        Debug.Log("OnDidFinishProductsRequest CheckForProductRequest isProductRequestReady = true, hasProductRequestError:" + hasProductRequestError);
        // Set last, so a poller that sees true also sees the final error flag and list.
        isProductRequestReady = true;
    }
        
    public void BuyItem(VoxelBusters.NativePlugins.BillingProduct _product) {
        // An already purchased product returns here without starting a purchase or logging
        // anything.
        if (NPBinding.Billing.IsProductPurchased(_product))
            return;
        NPBinding.Billing.BuyProduct(_product);
        Debug.Log("BuyItem STARTED:" + _product.ProductIdentifier);

    }

    public void RestorePurchases() {
        NPBinding.Billing.RestorePurchases();
    }

    void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error) {
        Debug.Log(string.Format("Received restore purchases response. Error = {0}.", _error));
        // Each restored transaction's fields are logged one by one; a null array logs only the
        // error line above.
        if (_transactions != null) {
            Debug.Log(string.Format("Count of transaction information received = {0}.", _transactions.Length));
            foreach (var _eachTransaction in _transactions) {
                Debug.Log("Product Identifier = " + _eachTransaction.ProductIdentifier);
                Debug.Log("Transaction State = " + _eachTransaction.TransactionState);
                Debug.Log("Verification State = " + _eachTransaction.VerificationState);
                Debug.Log("Transaction Date[UTC] = " + _eachTransaction.TransactionDateUTC);
                Debug.Log("Transaction Date[Local] = " + _eachTransaction.TransactionDateLocal);
                Debug.Log("Transaction Identifier = " + _eachTransaction.TransactionIdentifier);
                Debug.Log("Transaction Receipt = " + _eachTransaction.TransactionReceipt);
                Debug.Log("Error = " + _eachTransaction.Error);
            }
        }
    }

    void OnExternalPurchaseEventCheck(BillingTransaction _transaction) {
    }

    void GotoShop() {
        if (mAppStatesManager.currentState == mAppStatesManager.shopPageState) {
            mAppStatesManager.goToState(mAppStatesManager.shopPageState);
        }
    }

    //---------------------------------------------------------------------------
    //-- NATIVE GAME CENTER METHODS ---------------------------------------------
    //---------------------------------------------------------------------------

    void InitGameServices()
    {
        // Sign-in is attempted only when the platform reports game services available; otherwise
        // nothing happens and no callback runs.
        if (isGameServiceAvailable())
        {
            GameServiceAuthenticateUser();
        }
    }

    public bool isGameServiceAvailable()
    {
        return NPBinding.GameServices.IsAvailable();
    }

    public bool isGameServiceAuthenticated()
    {
        return NPBinding.GameServices.LocalUser.IsAuthenticated;
    }

    void GameServiceAuthenticateUser()
    {
        // An already signed-in user skips Authenticate, so the login-time sync scheduled in the
        // callback does not run in that case.
        if (!isGameServiceAuthenticated())
        {
            NPBinding.GameServices.LocalUser.Authenticate((bool _success, string _error) =>
            {
                if (_success)
                {
                    Debug.Log("CrossPlatformNativesManager::: Sign-In Successfully");
                    Debug.Log("CrossPlatformNativesManager::: Local User Details : " + NPBinding.GameServices.LocalUser.ToString());
                    Debug.LogWarning("CrossPlatformNativesManager::: CALLING: CheckLeadSync");
                    if (CheckAndSyncGameServicesAtLogin)
                    {
                        // Both are invoked by name after short delays, achievements first and
                        // leaderboards second.
                        Invoke("CheckIfAchievemantesAreSyncedWithGameServices", 0.3f);
                        Invoke("CheckLeadSync", 0.7f);
                    }
                }
                else
                {
                    Debug.Log("CrossPlatformNativesManager::: Sign-In Failed with error " + _error);
                }
            }
            );
        }
    }

    void GameServicesLogOut()
    {
        // Only logs the outcome; no fields of this component change.
        NPBinding.GameServices.LocalUser.SignOut((bool _success, string _error) =>
        {
            if (_success)
            {
                Debug.Log("Local user is signed out successfully!");
            }
            else
            {
                Debug.Log("Request to signout local user failed.");
                Debug.Log(string.Format("Error= {0}.", _error));
            }
        }
		);
    }

    public void ShowLeaderboardsUI(string LeadToShow = "")
    {
        // The sign-in started here finishes asynchronously, so the leaderboard UI is requested
        // right away without waiting for it.
        if (!isGameServiceAuthenticated())
        {
            InitGameServices();
        }
        // The default empty LeadToShow is passed through unchanged; the scope is always all-time.
        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(LeadToShow, eLeaderboardTimeScope.ALL_TIME,
                     (string _error) =>
                     {
                         Debug.Log("Leaderboard view dismissed.");
                         if (_error != null)
                         {
                             Debug.Log(string.Format("Error= {0}.", _error));
                         }
                     }
			);
    }

    public void ShowAchievementsUI()
    {
        if (!isGameServiceAuthenticated())
        {
            InitGameServices();
        }
        NPBinding.GameServices.ShowAchievementsUI((string _error) =>
                    {
                        Debug.Log("Achievements view dismissed.");
                        // Unlike the leaderboard callback, an empty error string is treated here
                        // as no error.
                        if (!string.IsNullOrEmpty(_error))
                        {
                            Debug.Log(string.Format("Error= {0}.", _error));
                        }
                    }
		);
    }

    void CheckLeadSync()
    {
        Debug.LogWarning("CrossPlatformNativesManager::: CALLING: ArcadeScoreManager.current.CheckGameServiceSyncWithLeaderboards()");
        // Requires ArcadeScoreManager.current to be set by the time this delayed call fires.
        ArcadeScoreManager.current.CheckGameServiceSyncWithLeaderboards();
    }

    //create a leaderboard object for a particular leaderboard identifier
    Leaderboard CreateLeaderboardWithGlobalID(string _leaderboardGID)
    {
        Leaderboard _leaderboard = NPBinding.GameServices.CreateLeaderboardWithGlobalID(_leaderboardGID);
        // Caps the loaded entries at 30.
        _leaderboard.MaxResults = 30;
        return _leaderboard;
    }

    /// <summary>
    /// Starts an asynchronous top-scores load and returns at once with the value stored by an
    /// earlier load, not the one requested now. Callers wait for isRemoteScoreAvailable to turn
    /// true and then read UserScoreGettedFromGameCenter. Two calls in a row both return the
    /// previous value if the first load has not finished.
    /// </summary>
    public long GetLeaderboardScore(string LeadID)//NOT CHANGING GLOBAL VARIABLE:: YIELD FUNCTION MUST BE USED TO USE IT
    {
        Debug.LogWarning("CrossPlatformNativesManager::: CALLING: GetLeaderboardScore");
        isRemoteScoreAvailable = false;
        _curLeaderboard = NPBinding.GameServices.CreateLeaderboardWithGlobalID(LeadID);
        _curLeaderboard.MaxResults = 30;
        // Global user scope, limited to 30 entries.
        _curLeaderboard.UserScope = eLeaderboardUserScope.GLOBAL;
        _curLeaderboard.LoadTopScores(OnLoadScoresFinished);
        return UserScoreGettedFromGameCenter;
    }

    //Delegate method: called when the request finishes
    private void OnLoadScoresFinished(Score[] scores, Score localUserInfo, string error)
    {
        // -1 marks "no score" and is set before the check, so every path leaves a defined value.
        UserScoreGettedFromGameCenter = -1;
        // The flag becomes true even when error is non-null, so pollers must also check for -1.
        isRemoteScoreAvailable = true;
        if (_curLeaderboard != null && _curLeaderboard.LocalUserScore != null)
        {
            UserScoreGettedFromGameCenter = _curLeaderboard.LocalUserScore.Value;
        }
        else
        {
            UserScoreGettedFromGameCenter = -1;
        }
        isRemoteScoreAvailable = true;
        Debug.Log("USER SCORE LOADED FROM GAME CENTER!! score:" + UserScoreGettedFromGameCenter);
        // The error is only logged; the score and flag above are already set.
        if(error !=  null)
        {
            Debug.Log("USER SCORE LOADED FROM GAME CENTER!! score is NULL error:" + error);
        }
    }


    public void SendScoreToLeaderboard(string GLOBAL_LEADERBOARD_ID, long SCORE_TO_REPORT)
    {
        // Reporting is skipped silently when the app controller's AreGameServicesEnabled is false;
        // no callback or log runs.
        if (!m_AppController.current.AreGameServicesEnabled)
        {
            return;
        }
        NPBinding.GameServices.ReportScoreWithGlobalID(GLOBAL_LEADERBOARD_ID, SCORE_TO_REPORT, (bool _success, string _error) =>
        {
            if (_success)
            {
                Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} finished successfully.", GLOBAL_LEADERBOARD_ID));
                Debug.Log(string.Format("New score= {0}.", SCORE_TO_REPORT));
            }
            else
            {
                Debug.Log(string.Format("Request to report score to leaderboard with GID= {0} failed.", GLOBAL_LEADERBOARD_ID));
                Debug.Log(string.Format("Error= {0}.", _error));
            }
        }
		);
    }

    void CheckIfAchievemantesAreSyncedWithGameServices()
    {
        // Requires AchievementsManager.current to be set when this delayed invoke fires.
        AchievementsManager.current.CheckAndSyncAchievementsInGameServices();
    }


    public void UnlockAchievement(string GLOBAL_ACHIEVEMNT_ID, double PROGRESS_PERCENTAGE)
    {
        if (!m_AppController.current.AreGameServicesEnabled) {
            return;
        }
        // PROGRESS_PERCENTAGE is passed on as given, with no clamping here.
        NPBinding.GameServices.ReportProgressWithGlobalID(GLOBAL_ACHIEVEMNT_ID, PROGRESS_PERCENTAGE, (bool _status, string _error) =>
        {
            if (_status)
            {
                Debug.Log(string.Format("Request to report progress of achievement with GID= {0} finished successfully.", GLOBAL_ACHIEVEMNT_ID));
                Debug.Log(string.Format("Percentage completed= {0}.", PROGRESS_PERCENTAGE));
            }
            else
            {
                Debug.Log(string.Format("Request to report progress of achievement with GID= {0} failed.", GLOBAL_ACHIEVEMNT_ID));
                Debug.Log(string.Format("Error= {0}.", _error));
            }
        }
		);
    }

    /// <summary>
    /// Like GetLeaderboardScore, returns before the load finishes. The result is the value held at
    /// return, which is -1 unless the callback has already run. Callers poll
    /// areRemoteAchievementsLoaded and then read remoteAchievementsCount.
    /// </summary>
    public int GetTotalAchievementsOnGameService()
    {
        remoteAchievementsCount = -1;
        areRemoteAchievementsLoaded = false;
        NPBinding.GameServices.LoadAchievements((VoxelBusters.NativePlugins.Achievement[] _achievements, string _error) =>
        {
            // On failure the loaded flag still turns true while the count stays -1, so -1 after
            // loading means the load failed.
            if (_achievements == null)
            {
                areRemoteAchievementsLoaded = true;
                Debug.Log("Couldn't load achievement list with error = " + _error);
                return;
            }
            remoteAchievementsCount = _achievements.Length;
            areRemoteAchievementsLoaded = true;

        }
		);
        return remoteAchievementsCount;
    }

    //---------------------------------------------------------------------------
    //-- NATIVE UI METHODS ------------------------------------------------------
    //---------------------------------------------------------------------------

    public void RateMyApp_BTN()
    {
        NPBinding.Utility.RateMyApp.AskForReviewNow();
    }

    public void ShareTextMessageUsingShareSheet()
    {
        // Cleared before showing, so a poller waits for this sheet's FinishedSharing.
        hasShareSheetFinishedSharing = false;
        ShareSheet _shareSheet = new ShareSheet();
        _shareSheet.Text = "Hey Come and Play Chilly Slide!!!!!";
        // The popover anchor is set before ShowView so the sheet opens at the last touch.
        NPBinding.UI.SetPopoverPointAtLastTouchPosition(); //THIS LINE IS FOR IPAD
        NPBinding.Sharing.ShowView(_shareSheet, FinishedSharing);
    }

    public void ShareURLUsingShareSheet()
    {
        hasShareSheetFinishedSharing = false;
        ShareSheet _shareSheet = new ShareSheet();
        _shareSheet.Text = "Hey Come and Play Chilly Slide!!!!!";
        _shareSheet.URL = "http://www.game-site.example";
        NPBinding.UI.SetPopoverPointAtLastTouchPosition(); //THIS LINE IS FOR IPAD
        NPBinding.Sharing.ShowView(_shareSheet, FinishedSharing);
    }
    public void ShareScreenShotUsingShareSheet(int textToShow=1)
    {
        hasShareSheetFinishedSharing = false;
        ShareSheet _shareSheet = new ShareSheet();
        // Values 1 to 3 pick the matching localized text key, and any other value falls back to
        // key 1. Example: textToShow 5 shows the ShareBTNText_1 text, yet analytics still receives
        // 5.
        switch (textToShow)
        {
            case 1:
                _shareSheet.Text = MyLocalizedStrings.current.GetLocalizedString("ShareBTNText_1");
                break;
            case 2:
                _shareSheet.Text = MyLocalizedStrings.current.GetLocalizedString("ShareBTNText_2");
                break;
            case 3:
                _shareSheet.Text = MyLocalizedStrings.current.GetLocalizedString("ShareBTNText_3");
                break;
            default:
                _shareSheet.Text = MyLocalizedStrings.current.GetLocalizedString("ShareBTNText_1");
                break;
        }
        _shareSheet.URL = "http://www.game-site.example";
        // The screenshot is attached before the view opens, together with the text and URL.
        _shareSheet.AttachScreenShot();
        NPBinding.UI.SetPopoverPointAtLastTouchPosition(); //THIS LINE IS FOR IPAD
        NPBinding.Sharing.ShowView(_shareSheet, FinishedSharing);
        // Runs right after the sheet is shown, before the user finishes or cancels sharing.
        InternalAnalyticsManager.current.SharedSomething(textToShow);
    }
    
    void FinishedSharing(eShareResult result)
    {
        // Set for every result, so it marks the sheet closing rather than a completed share.
        hasShareSheetFinishedSharing = true;
        Debug.Log("CROSS PLATFORM NATIVES SHARING FINISHED! result:" + result);
    }

    public void RegisterForNotifications()
    {
        // Only the alert type is registered.
        NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Alert);
    }

    public void SetNotification(string Title, string Body, long _fireAfterSec, eNotificationRepeatInterval _repeatInterval, string internalIndexTag)
    {
        // Only the title is stored in the user info, under the "data" key.
        System.Collections.IDictionary _userInfo = new System.Collections.Generic.Dictionary<string, string>();
        _userInfo["data"] = Title;
        VoxelBusters.NativePlugins.CrossPlatformNotification.iOSSpecificProperties iOSProperties = new CrossPlatformNotification.iOSSpecificProperties();
        iOSProperties.HasAction = true;//iPhone
        iOSProperties.AlertAction = "alert action"; //iPhone
        VoxelBusters.NativePlugins.CrossPlatformNotification.AndroidSpecificProperties AndroidProperties = new CrossPlatformNotification.AndroidSpecificProperties();
        AndroidProperties.ContentTitle = Title;
        AndroidProperties.TickerText = Body;
        AndroidProperties.LargeIcon = "AsteringsNotificationsIcon.png";
        // The Android tag carries internalIndexTag.
        AndroidProperties.Tag = internalIndexTag;
        //-------------------------------------------------------
        VoxelBusters.NativePlugins.CrossPlatformNotification _notification = new VoxelBusters.NativePlugins.CrossPlatformNotification();
        _notification.AlertBody = Body;
        // The fire time is relative to the local clock: _fireAfterSec 3600 schedules it one hour
        // after now, and 0 schedules it at now.
        _notification.FireDate = System.DateTime.Now.AddSeconds(_fireAfterSec);
        _notification.RepeatInterval = _repeatInterval;
        _notification.UserInfo = _userInfo;
        _notification.iOSProperties = iOSProperties;
        _notification.AndroidProperties = AndroidProperties;
        NPBinding.NotificationService.ScheduleLocalNotification(_notification);
    }

    public void ClearAllLocalNotifications()
    {
        // Cancels all scheduled local notifications at once; this class has no per-tag cancel.
        NPBinding.NotificationService.CancelAllLocalNotification();
    }
}
