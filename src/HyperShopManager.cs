/*
 * Runs in-app purchases for a shop page. At start it asks CrossPlatformNativesManager for the
 * store product list and polls every frame until that request is ready, then keeps the returned
 * BillingProduct array. The buy and restore handlers act at once when the list is loaded;
 * otherwise they fire a new list request and set a pending flag (waitingForProductListToBeLoaded
 * with ProductThatHasBeenRequested, or AskedRestoringPurchases) that CheckForProductRequest
 * consumes when the list arrives. Store results come back through Billing events subscribed in
 * OnEnable, and items are granted through GiveProductToPlayer, which saves player data, marks
 * non-consumables as owned, sends analytics for live purchases and returns to the previous app
 * state. Shop items are matched to store products by each ShopItemScriptableObject's
 * Android_StoreCode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using CodeStage.AntiCheat.ObscuredTypes;

//============= BILLING MODULE ADDED ============================================
using VoxelBusters.NativePlugins;
//===============================================================================

public class HyperShopManager : MonoBehaviour
{
#region VARS
    /// <summary>
    /// Set to the last instance whose Awake ran, so other scripts reach the shop without holding a
    /// reference.
    /// </summary>
    public static HyperShopManager current;

    /// <summary>
    /// Taken from the m_AppController singleton's GameObject in Awake. It is used to block back
    /// navigation while a purchase runs and to return to the previous state after a grant.
    /// </summary>
    AppStatesManager mAppStatesManager;

    /// <summary>
    /// Becomes true only when CheckForProductRequest finds the native request finished without
    /// error. It goes back to false when a list or purchase request reports an error, so the next
    /// buy or restore fetches the list again.
    /// </summary>
    bool  isProductListLoaded = false;

    /// <summary>
    /// Blocking loader overlay, shown by the buy and restore handlers and hidden when a result, an
    /// error or a grant comes back.
    /// </summary>
    [SerializeField] GameObject LoaderGO;

    /// <summary>
    /// Store products copied from CrossPlatformNativesManager when the request succeeds and null
    /// until then. Lookups that walk this array need isProductListLoaded to be true first.
    /// </summary>
    BillingProduct[] remoteProductsList;

    /// <summary>
    /// Shop items set in the inspector. They are matched against callers by StringID and against
    /// store products by their Android store code.
    /// </summary>
    [SerializeField] 
    List<ShopItemScriptableObject> Product_SO_List;

    /// <summary>
    /// The transaction whose receipt and identifier GiveProductToPlayer sends to analytics as
    /// purchase token and order id. It is reset to null before each new buy so an older receipt is
    /// not sent with a new purchase.
    /// </summary>
    BillingTransaction LastTransactionDone = null;
    /// <summary>
    /// Prefix of the ObscuredPrefs keys that mark owned non-consumables; for example StringID
    /// "noads" is stored under "ShopPrefsPrefix_noads".
    /// </summary>
    string ShopPrefsPrefix = "ShopPrefsPrefix_";
    /// <summary>
    /// Pending-restore flag. It is set when a restore is asked before the product list has loaded
    /// and is consumed by CheckForProductRequest. While it is set, RestorePurchases returns early,
    /// so repeated taps queue only one restore.
    /// </summary>
    bool AskedRestoringPurchases =false;
#endregion

    /// <summary>
    /// Needs m_AppController.current to be assigned already, because the AppStatesManager is
    /// fetched from it here.
    /// </summary>
    private void Awake()
    {
        current = this;

        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
    }

    /// <summary>
    /// Starts the first product-list load once, after every Awake has run.
    /// </summary>
    private void Start()
    {
        InitPage();
    }

    /// <summary>
    /// Billing's purchase and restore events are static. Pairing these subscriptions with the
    /// removals in OnDisable keeps a disabled or destroyed manager from still receiving store
    /// callbacks.
    /// </summary>
    private void OnEnable()
    {
        //================ CALLBACK REGISTRATION ==========================
        CrossPlatformNativesManager.current.RegisterBillingCallBacks();
        //
        Billing.DidFinishProductPurchaseEvent += OnDidFinishTransactionCALLBACK;
        Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
        //=================================================================
    }

    /// <summary>
    /// Mirrors OnEnable step for step, so enabling and disabling the page repeatedly never leaves
    /// handlers attached twice.
    /// </summary>
    private void OnDisable()
    {
        //======= CALLBACK REMOVING ==================
        CrossPlatformNativesManager.current.UnRegisterBillingCallBacks();
        //
        Billing.DidFinishProductPurchaseEvent -= OnDidFinishTransactionCALLBACK;
        Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
        //============================================       
    }

    //================ SHOP PAGE STATES =================================
    void InitPage()
    {
        // The first load runs without the overlay; the loader appears only when the player taps
        // buy or restore.
        LoaderGO.SetActive(false);

    //============= BILLING MODULE ADDED ==================
    //===============================================================
        CrossPlatformNativesManager.current.RequestBillingProducts();
        // The polling coroutine is started after the request so it waits on that request's ready
        // flag.
        StartCoroutine(CheckForProductRequest());
    //===============================================================
    }
    //===================================================================

    //================ CHECK FOR PRODUCT REQUEST READY ==================
    IEnumerator CheckForProductRequest()
    {
        // Checks once per frame at end of frame, with no timeout, so the coroutine waits for as
        // long as the flag stays false.
        while (CrossPlatformNativesManager.current.isProductRequestReady == false)
        {
            yield return new WaitForEndOfFrame();
        }

        // On error every pending request is dropped: a queued buy or restore is forgotten, and the
        // list stays unloaded so a later tap fetches it again.
        if (CrossPlatformNativesManager.current.hasProductRequestError == true)
        {
            if (m_AppController.current.isReleaseVersion == false)
            {
                Debug.Log("CheckForProductRequest ERROR!");
            }

            isProductListLoaded = false;
            waitingForProductListToBeLoaded = false;
            ProductThatHasBeenRequested = null;
            AskedRestoringPurchases = false;
        }
        else
        {
            // Keeps the same array the native manager holds; every later lookup between shop items
            // and store products walks it.
            remoteProductsList = CrossPlatformNativesManager.current.remoteProductsList;
            isProductListLoaded = true;

            if (m_AppController.current.isReleaseVersion == false)
            {
                // Per-product logging runs only in non-release builds.
                foreach (BillingProduct bprod in remoteProductsList)
                {
                    Debug.Log( "PRODUCT  name:" + bprod.Name + " price:" + bprod.Price.ToString() +
                               " localizedPrice:" + bprod.LocalizedPrice + " productIdentifier:" + 
                               bprod.ProductIdentifier.ToString() + " bprod.DeveloperPayload:" + bprod.DeveloperPayload );
                }
            }
            //====================================================================================
            ShowProductsList();
            //===================
            if (waitingForProductListToBeLoaded == true)
            {
                // Resumes the buy that BuyRequestBTN queued while the list was missing, now that
                // its store product can be found.
                StartCoroutine(RealTransactionActions(ProductThatHasBeenRequested));
                waitingForProductListToBeLoaded = false;
            }
            //===================
            if (AskedRestoringPurchases == true)
            {
                // The flag is cleared before the call because RestorePurchases returns early while
                // it is set. With the list now loaded, the call goes straight to the native
                // restore.
                AskedRestoringPurchases = false;
                RestorePurchases();
            }
        }

        // Hides the overlay on both the error branch and the success branch.
        LoaderGO.SetActive(false);


        yield return null;
    }
        /// <summary>
        /// Pending-buy state. It is set when a live buy is tapped before the product list exists,
        /// and CheckForProductRequest reads it together with ProductThatHasBeenRequested once the
        /// list loads.
        /// </summary>
        bool waitingForProductListToBeLoaded = false;
        ShopItemScriptableObject ProductThatHasBeenRequested = null;

    void ShowProductsList()
    {
    }

    //--------------------------------------------------------

    string GetLocalizedPriceOfProduct(ShopItemScriptableObject productSO)
    {
        string receivedIdentifier = string.Empty;

        receivedIdentifier = GetOSStringIdentifierFromShopItemSO(productSO);


        // Matches the item's store code against each store product and returns the store's
        // localized price text. It returns an empty string when no product matches.
        foreach (BillingProduct _prod in remoteProductsList)
        {
            if (_prod.ProductIdentifier == receivedIdentifier) 
            {
                return _prod.LocalizedPrice;
            }
        }
    
        return string.Empty;        
    }
    //--------------------------------------------------------
    //========= CHEKING PRODUCT WITH PREV. BOUGHT ==============
    bool isProductAlreadyBought(string ProductStringID)
    {
        bool isBought = false;

        // A missing key reads as false, so an item counts as bought only after SaveProductStringID
        // has written true under the same prefixed key.
        isBought = ObscuredPrefs.GetBool(ShopPrefsPrefix + ProductStringID, false);

        return isBought;
    }


    void SaveProductStringID(string ProductStringID)
    {
        // Called from GiveProductToPlayer for non-consumable items only; repeated calls just
        // rewrite true.
        ObscuredPrefs.SetBool(ShopPrefsPrefix +  ProductStringID, true);
    }

    /// <summary>
    /// Handles three cases. If the list is loaded, it buys through the store or grants at once,
    /// depending on MakeRealShopTransactions. If the list is missing in test mode, it grants at
    /// once. If the list is missing in live mode, it refetches the list and queues this item for
    /// CheckForProductRequest.
    /// </summary>
    public void BuyRequestBTN(ShopItemScriptableObject productToBuy)
    {
        mSoundsManager.current.PlayAppSound("ElectricClick");
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
        // The overlay stays up until a grant, an error or a store callback hides it.
        LoaderGO.SetActive(true);

        if (isProductListLoaded == true)
        {
            LastTransactionDone = null;

            Debug.Log("HyperShopPageController BuyRequestBTN Called ProductToBUY:" + productToBuy.StringID);

            // With MakeRealShopTransactions off the store is skipped entirely and the item is
            // granted without any payment.
            if (m_AppController.current.MakeRealShopTransactions == true)
            {
                Debug.Log("HyperShopPageController BuyRequestBTN REAL TRANSACTION REQUEST STARTED for ProductToBUY:" + productToBuy.StringID);

                // The item passed on is this manager's own list entry with the same StringID, not
                // the caller's object.
                StartCoroutine(RealTransactionActions(GetProductSOInHyperShopList(productToBuy)));
            }
            else
            {
                GiveProductToPlayer(GetProductSOInHyperShopList(productToBuy));
            }
        }
        else
        {
            if (m_AppController.current.MakeRealShopTransactions == false)
            {
                GiveProductToPlayer(GetProductSOInHyperShopList(productToBuy));
                return;
            }

            // Only one buy can be queued; further taps while the list loads return without
            // replacing the queued item.
            if (waitingForProductListToBeLoaded == true)
            {
                return;
            }
            //============================================
            LastTransactionDone = null;
            // Same request-then-poll pair as InitPage; the flags set below are what
            // CheckForProductRequest reads once the list is ready.
            CrossPlatformNativesManager.current.RequestBillingProducts();
            StartCoroutine(CheckForProductRequest());

            waitingForProductListToBeLoaded = true;
            ProductThatHasBeenRequested = GetProductSOInHyperShopList(productToBuy);
        }
    }

    /// <summary>
    /// Returns the first list entry whose StringID equals the required item's StringID, or logs an
    /// error and returns null when none matches.
    /// </summary>
    ShopItemScriptableObject GetProductSOInHyperShopList(ShopItemScriptableObject requiredProduct)
    {                                       
        foreach (ShopItemScriptableObject itemSO in Product_SO_List)
        {
            if (itemSO.StringID == requiredProduct.StringID) 
            {
                return itemSO;
            }
        }
        Debug.LogError("HyperShopManager - GetProductSOInHyperShopList required product is not in List:" + requiredProduct.name );
        return null;
    }
        /// <summary>
        /// Store product of the latest buy, set in RealTransactionActions, or of the latest
        /// restored item. GiveProductToPlayer reads its Price and CurrencyCode for analytics, and
        /// the purchase callbacks map it back to a shop item.
        /// </summary>
        BillingProduct RequestedProductToBuy = null;
   
    /// <summary>
    /// Locks back navigation and starts the native purchase. It then waits on the same ready flag
    /// the list request uses, and on error marks the list unloaded. Items are granted in
    /// OnDidFinishTransactionCALLBACK, not here.
    /// </summary>
    IEnumerator RealTransactionActions(ShopItemScriptableObject productToBuy)
    {
        // GAME STATE UPDATE
        mAppStatesManager.cannotGoToBackState = true;
        LoaderGO.SetActive(true);

        RequestedProductToBuy = GetBillingProductFromShopItemSO(productToBuy);  
        // The store product comes from remoteProductsList, so the list must already be loaded;
        // BuyRequestBTN and CheckForProductRequest call this only after it is.
        CrossPlatformNativesManager.current.BuyItem(RequestedProductToBuy);

        //============================
        while (CrossPlatformNativesManager.current.isProductRequestReady == false)
        {
            yield return new WaitForEndOfFrame();
        }

        if (CrossPlatformNativesManager.current.hasProductRequestError == false)
        {
        }
        else
        {
            Debug.LogError("HyperShopPageController RealTransactionActions ERROR IN PURCHASING REQUEST!!!:" + productToBuy.StringID);

            // Clearing these forces the next buy to reload the product list and drops any queued
            // buy.
            isProductListLoaded = false;
            waitingForProductListToBeLoaded = false;
            ProductThatHasBeenRequested = null;
        }
            
        // Overlay and back-navigation lock are released whether the request failed or succeeded.
        LoaderGO.SetActive(false);

        // GAME STATE UPDATE
        mAppStatesManager.cannotGoToBackState = false;

        yield return null;
    }


    
    //------------------------------------------------------
    public void GiveExternalPurchaseToPlayer()
    {
        // Processes transactions queued in shopPageState.ExternalTransactionsList. With an empty
        // queue it returns before touching the overlay.
        if (mAppStatesManager.shopPageState.ExternalTransactionsList.Count == 0)
        {
            return;
        }

        LoaderGO.SetActive(true);

        foreach (BillingTransaction externalTransaction in mAppStatesManager.shopPageState.ExternalTransactionsList)
        {
            Debug.Log("GiveExternalPurchaseToPlayer CALLED!");
            
            if (externalTransaction != null)
            {
                Debug.LogWarning("GiveExternalPurchaseToPlayer EXTERNAL PRODUCT PURCHASED!!!:" + externalTransaction.TransactionState.ToString() );

                // PURCHASE VERIFICATION RESULT
                if (externalTransaction.VerificationState == eBillingTransactionVerificationState.SUCCESS)
                {
                    // PURCHASE COMPLETED SUCCESSFULLY - START SENDING PRODUCT TO THE PLAYER
                    if ((externalTransaction.TransactionState == eBillingTransactionState.PURCHASED)||
                        (externalTransaction.TransactionState == eBillingTransactionState.RESTORED))
                    {
                        // Only transactions verified as SUCCESS and in state PURCHASED or RESTORED
                        // are granted. They are granted with restoringPurchase true, so
                        // GiveProductToPlayer sends no analytics event for them.
                        LastTransactionDone = externalTransaction;
                        GiveProductToPlayer(GetShopItemSOFromBillingProduct(RequestedProductToBuy), true);
                    }

                    Debug.LogWarning("GiveExternalPurchaseToPlayer eBillingTransactionVerificationState.SUCCESS!!!:" + externalTransaction.ProductIdentifier.ToString() );
                }

                Debug.LogWarning("GiveExternalPurchaseToPlayer  _transaction != null!!!:" + externalTransaction.ProductIdentifier.ToString() );

                Debug.Log("Product Identifier = " + externalTransaction.ProductIdentifier);
                Debug.Log("Transaction State = " + externalTransaction.TransactionState);
                Debug.Log("Verification State = " + externalTransaction.VerificationState);
                Debug.Log("Transaction Date[UTC] = " + externalTransaction.TransactionDateUTC);
                Debug.Log("Transaction Date[Local] = " + externalTransaction.TransactionDateLocal);
                Debug.Log("Transaction Identifier = " + externalTransaction.TransactionIdentifier);
                Debug.Log("Transaction Receipt = " + externalTransaction.TransactionReceipt);

                if (externalTransaction.Error != null)
                {
                    Debug.Log("Error = " + externalTransaction.Error.ToString());
                }
            }
            else
            {
                Debug.LogWarning("GiveExternalPurchaseToPlayer OnDidFinishTransaction _transaction == null!!!:");
            }
        }

        // The queue is cleared after one pass so each stored transaction is handled once.
        mAppStatesManager.shopPageState.ExternalTransactionsList.Clear();
        LoaderGO.SetActive(false);
    }
    //------------------------------------------------------
    public void OnDidFinishTransactionCALLBACK(BillingTransaction _transaction)
    {
        // Store callback for a finished purchase. A null or unverified transaction only hides the
        // overlay.
        Debug.Log("OnDidFinishTransactionCALLBACK CHECK: mAppStatesManager.shopPageState.ExternalTransactionsList.Count:" + 
                    mAppStatesManager.shopPageState.ExternalTransactionsList.Count.ToString() );
        
        Debug.Log("OnDidFinishTransactionCALLBACK CALLED!");
        if (_transaction != null)
        {
            // PURCHASE VERIFICATION RESULT
            if (_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS)
            {
                // PURCHASE COMPLETED SUCCESSFULLY - START SENDING PRODUCT TO THE PLAYER
                if ((_transaction.TransactionState != eBillingTransactionState.FAILED)&&
                    (_transaction.TransactionState != eBillingTransactionState.RESTORED))
                {
                    // Only verified transactions that are neither FAILED nor RESTORED reach here
                    // and are granted; those two states just hide the overlay in the else branch
                    // below.
                    Debug.LogWarning("CrossPlatformNativesManager OnDidFinishTransaction PRODUCT PURCHASED!!!:" + _transaction.ProductIdentifier.ToString() );
                    
                    // Stored so GiveProductToPlayer can forward this receipt and identifier with
                    // the analytics event.
                    LastTransactionDone = _transaction;

                    GiveProductToPlayer(GetShopItemSOFromBillingProduct(RequestedProductToBuy));

                }
                else
                {
                    LoaderGO.SetActive(false);
                }

                Debug.LogWarning("CrossPlatformNativesManager OnDidFinishTransaction eBillingTransactionVerificationState.SUCCESS!!!:" + _transaction.ProductIdentifier.ToString() );
            }
            else
            {
                LoaderGO.SetActive(false);
            }
        
            // Full transaction details are logged only outside release builds; a transaction error
            // is logged in every build.
            if (m_AppController.current.isReleaseVersion == false)
            {
                Debug.LogWarning("CrossPlatformNativesManager OnDidFinishTransaction _transaction != null!!!:" + _transaction.ProductIdentifier.ToString() );

                Debug.Log("Product Identifier = " + _transaction.ProductIdentifier);
                Debug.Log("Transaction State = " + _transaction.TransactionState);
                Debug.Log("Verification State = " + _transaction.VerificationState);
                Debug.Log("Transaction Date[UTC] = " + _transaction.TransactionDateUTC);
                Debug.Log("Transaction Date[Local] = " + _transaction.TransactionDateLocal);
                Debug.Log("Transaction Identifier = " + _transaction.TransactionIdentifier);
                Debug.Log("Transaction Receipt = " + _transaction.TransactionReceipt);
            } 

            if (_transaction.Error != null)
            {
                Debug.Log("Error = " + _transaction.Error.ToString());
            }  
        }
        else
        {
            Debug.LogWarning("CrossPlatformNativesManager OnDidFinishTransaction _transaction == NULL!!!:");
            LoaderGO.SetActive(false);
        }
    }

    /// <summary>
    /// Applies the item's effect, marks non-consumables as owned, sends analytics for live
    /// non-restore grants, then unlocks back navigation and leaves the page.
    /// </summary>
    void GiveProductToPlayer(ShopItemScriptableObject productToGive, bool restoringPurchase = false)
    {   
        // The overlay is hidden first because every caller showed it before reaching here.
        LoaderGO.SetActive(false);

        // An item flagged isNoAds takes this branch only, even if it is also flagged consumable,
        // so its gem and revive amounts are not applied.
        if (productToGive.isNoAds == true)
        {
            MyDataManager.playerData.isProVersion = true;
            MyDataManager.current.SavePlayerData();
            mSoundsManager.current.PlayAppSound("SuccessBeep1");
            
            Debug.LogWarning("HyperShopPageController GiveProductToPlayer Called_ NOADS setted up correctly!!");
        }
        else
        if (productToGive.isConsumable == true)
        {
            // Each positive amount adds and saves separately. For example, GiveGems 100 with
            // GiveRevive 0 adds 100 gems with one save and one sound, and if both are positive
            // there are two saves and two sounds.
            if (productToGive.GiveGems > 0) 
            {
                MyDataManager.playerResources.gems += productToGive.GiveGems;
                Debug.LogWarning("HyperShopPageController GiveProductToPlayer Called_ gemsAdded:"+ productToGive.GiveGems.ToString());
                MyDataManager.current.SavePlayerResources();
                mSoundsManager.current.PlayAppSound("SuccessBeep1");
            }

            if (productToGive.GiveRevive > 0) 
            {
                MyDataManager.playerResources.Revive += productToGive.GiveRevive;
                Debug.LogWarning("HyperShopPageController GiveProductToPlayer Called_ RevivesAdded:"+ productToGive.GiveRevive.ToString());
                MyDataManager.current.SavePlayerResources();
                mSoundsManager.current.PlayAppSound("SuccessBeep1");
            }
        }

        //----------------------------
        if (productToGive.isConsumable == false)
        {
            // Any non-consumable, including a no-ads item marked non-consumable, is recorded as
            // owned; consumables are not recorded, so they can be bought again.
            SaveProductStringID(productToGive.StringID);
        }
        //=========================

        if (m_AppController.current.MakeRealShopTransactions == true && restoringPurchase == false)
        {
            // Price and currency are read from RequestedProductToBuy, so that field must hold this
            // purchase's store product when this branch runs. Token and order id stay null when no
            // transaction was recorded.
            string purchaseToken = null;
            string orderId = null;

            if (LastTransactionDone != null)
            {
                purchaseToken = LastTransactionDone.TransactionReceipt;
                orderId = LastTransactionDone.TransactionIdentifier;   
            }

            // SENDING IN-APP PURCHSE EVENT
            InternalAnalyticsManager.current.SendTransactionEvent(productToGive.StringID, 
                                                                  (decimal)RequestedProductToBuy.Price, 
                                                                  RequestedProductToBuy.CurrencyCode ,
                                                                  purchaseToken, orderId);
        }

        if (m_AppController.current.isReleaseVersion == false)
        {
            Debug.LogError("HyperShop Go Back");            
        }

        // CANNOT USE STANDARD BACK FUNCTION AS THIS PAGE CAN BE CALLED BY ANOTHER PAGE
        mAppStatesManager.cannotGoToBackState = false;
        // The lock that RealTransactionActions may have set is cleared first so GoToBackState is
        // allowed to move.
        mAppStatesManager.GoToBackState();
    }


    /// <summary>
    /// Reverse lookup from store product to shop item by comparing store codes; it logs an error
    /// and returns null when no item matches.
    /// </summary>
    ShopItemScriptableObject GetShopItemSOFromBillingProduct(BillingProduct bProd)
    {
        string receivedIdentifier;

        foreach (ShopItemScriptableObject itemSO in Product_SO_List)
        {
            receivedIdentifier = GetOSStringIdentifierFromShopItemSO(itemSO);

            if (receivedIdentifier == bProd.ProductIdentifier)
            {
                return itemSO;
            }
        }

        Debug.LogError("GetShopItemSOFromBillingProduct ERROR: CORRISPONDENTE SCRPT-OBJ NON TROVATO PER BillingProduct:" + bProd.ProductIdentifier.ToString() );
        
        return null;
    }

    /// <summary>
    /// Finds the store product whose identifier equals the item's store code, walking
    /// remoteProductsList, which must already be loaded. It logs an error and returns null when
    /// none matches.
    /// </summary>
    BillingProduct GetBillingProductFromShopItemSO(ShopItemScriptableObject ShopItemSO)
    {
        string receivedIdentifier = GetOSStringIdentifierFromShopItemSO(ShopItemSO);

        foreach (BillingProduct bprod in remoteProductsList)
        {
            if (bprod.ProductIdentifier == receivedIdentifier) 
            {
                return bprod;
            }
        }

        Debug.LogError("GetBillingProductFromShopItemSO ERROR: CORRISPONDENTE BILLING PRODUCT NON TROVATO PER SCRPT-OBJ:" + ShopItemSO.StringID.ToString() );

        return null;
    }

    //-----------------------------------------
    private string GetOSStringIdentifierFromShopItemSO(ShopItemScriptableObject ShopItemSO)
    {
        // The identifier is always taken from Android_StoreCode. Every match between shop items
        // and store products goes through here.
        string storeCode = string.Empty;
            storeCode = ShopItemSO.Android_StoreCode;

        return storeCode;
    }
    //====================================================================================

    void OpenMessageWindow(string message)
    {
        // Builds the window content for one message key. Each button is a two-entry array of
        // localized label and command string, and a key that matches no case sends content with no
        // buttons added.
        MessageWindowContent MsgContent = new MessageWindowContent();
            string[] firstButtonData = new string[2];
            string[] secondButtonData = new string[2];            
        Debug.Log("HyperShopManager OpenMessageWindow called Action: " + message);

        switch (message)
        {
            case "GenericError":

                MsgContent.MessageTitle = MyLocalizedStrings.current.GetLocalizedString("menuShop");
                MsgContent.MessageText = MyLocalizedStrings.current.GetLocalizedString("ShopMsg_GenericError");

                firstButtonData[0]= MyLocalizedStrings.current.GetLocalizedString("inGameBTNRetry"); 
                // The second entry is the command string the message window receives when this
                // button is pressed.
                firstButtonData[1]= "BTN_RETRY";
                MsgContent.ButtonsList.Add(firstButtonData);

                secondButtonData[0]=  MyLocalizedStrings.current.GetLocalizedString("labelAcknowledged"); 
                secondButtonData[1]=  "BTN_OK";
                MsgContent.ButtonsList.Add(secondButtonData);

            break;

            case "TransactionOK":

                MsgContent.MessageTitle = MyLocalizedStrings.current.GetLocalizedString("menuShop");
                MsgContent.MessageText = MyLocalizedStrings.current.GetLocalizedString("ShopMsg_OK");

                firstButtonData[0]= MyLocalizedStrings.current.GetLocalizedString("labelAcknowledged"); 
                firstButtonData[1]= "BTN_OK";
                MsgContent.ButtonsList.Add(firstButtonData);

            break;

            case "RestorePurchaseOK":

                MsgContent.MessageTitle = MyLocalizedStrings.current.GetLocalizedString("menuShop");
                MsgContent.MessageText = MyLocalizedStrings.current.GetLocalizedString("ShopMsg_PurchaseRecover_OK");

                firstButtonData[0]= MyLocalizedStrings.current.GetLocalizedString("labelAcknowledged"); 
                firstButtonData[1]= "BTN_OK";
                MsgContent.ButtonsList.Add(firstButtonData);

            break;
        }

        m_AppController.current.OpenMessageWindow(MsgContent);
    }
    //------------------------------------------
    
    public void RestorePurchases()
    {
        // Feedback and overlay come before the early return, so a repeated tap while a restore is
        // queued still shows the loader.
        mSoundsManager.current.PlayAppSound("ElectricClick");
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
        LoaderGO.SetActive(true);

        if (AskedRestoringPurchases == true) 
        {
            return;
        }

        Debug.Log("HyperPageController RestorePurchases BTN Called");

        // Without a product list the restore is queued. CheckForProductRequest calls
        // RestorePurchases again once the list has loaded.
        if (isProductListLoaded == false) 
        {
            CrossPlatformNativesManager.current.RequestBillingProducts();
            StartCoroutine(CheckForProductRequest());

            AskedRestoringPurchases = true;
        }
        else
        {
            // The result arrives in OnDidFinishRestoringPurchases through the event subscribed in
            // OnEnable.
            NPBinding.Billing.RestorePurchases();
        }
    }

    //------------------------------------------
    void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
    {
        // A non-null error string ends the restore with only the overlay hidden and nothing
        // granted.
        if (_error != null)
        {
            Debug.Log(string.Format("Received restore purchases response. Error = {0}.", _error.ToString()));

            LoaderGO.SetActive(false);

            return;
        }

        if (_transactions != null)
        {
            Debug.Log(string.Format("Count of transaction information received = {0}.", _transactions.Length)); 
            foreach (BillingTransaction _transaction in _transactions)
            {
                Debug.Log("Product Identifier = " + _transaction.ProductIdentifier);
                Debug.Log("Transaction State = " + _transaction.TransactionState);
                Debug.Log("Verification State = " + _transaction.VerificationState);
                Debug.Log("Transaction Date[UTC] = " + _transaction.TransactionDateUTC);
                Debug.Log("Transaction Date[Local] = " + _transaction.TransactionDateLocal);
                Debug.Log("Transaction Identifier = " + _transaction.TransactionIdentifier);
                Debug.Log("Transaction Receipt = " + _transaction.TransactionReceipt);

                if (_transaction.Error != null)
                {
                    Debug.Log("Error = " + _transaction.Error.ToString());
                }

                // Only transactions verified as SUCCESS and in state PURCHASED or RESTORED are
                // granted; every transaction is logged either way.
                if ((_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS) &&
                    ((_transaction.TransactionState == eBillingTransactionState.PURCHASED)||
                     (_transaction.TransactionState == eBillingTransactionState.RESTORED)))
                {
                    // Grants the first shop item whose store code matches; the break keeps one
                    // transaction from granting two items with the same code.
                    foreach (ShopItemScriptableObject itemSO in Product_SO_List)
                    {
                        if (GetOSStringIdentifierFromShopItemSO(itemSO) == _transaction.ProductIdentifier) 
                        {
                            // RequestedProductToBuy and LastTransactionDone are updated to this
                            // transaction before the grant.
                            RequestedProductToBuy = GetBillingProductFromShopItemSO(itemSO);

                            LastTransactionDone = _transaction;
                            GiveProductToPlayer(itemSO, true);
                            break;
                        }
                    }
                }
            }
        }

        // Hidden once after all transactions, including when the array is null.
        LoaderGO.SetActive(false);
    }

    //==============================================================================
    

    public void Close_Loader_BTN()
    {
        // Lets the player dismiss the overlay by hand.
        LoaderGO.SetActive(false);
    }
}
