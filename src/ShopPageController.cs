/*
 * Drives the in-app shop page. It asks the native billing layer for the store's product list and
 * builds one UI row per configured shop item, following each item's Order. It then turns buy,
 * restore and externally queued transactions into player rewards. A real purchase starts in
 * BuyRequestBTN, and the store answers later through OnDidFinishTransactionCALLBACK, which grants
 * the item cached in RequestedProductToBuy. Every grant goes through GiveProductToPlayer, which
 * saves player data, marks non-consumables as owned in ObscuredPrefs and sends analytics for real,
 * non-restore purchases. The loader object covers the page while a request is pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShopPageController : MonoBehaviour {
  
    /// <summary>
    /// Taken from the app controller in Awake. It supplies the back-navigation lock, the queue of
    /// external transactions and the current state used to re-enter the shop page.
    /// </summary>
    private AppStatesManager mAppStatesManager;

    /// <summary>
    /// Loading overlay: shown while the product list or a purchase is pending, and hidden when a
    /// response is handled or a reward is granted.
    /// </summary>
    [SerializeField]
    private GameObject LoaderGO;

    //Billing Product List 
    private BillingProduct[] remoteProductsList;

    // container delle istanze prodotto mostrate
    [SerializeField]
    private GameObject ProductListContainer;

    // container delle istanze prodotto mostrate
    [SerializeField]
    private UnityEngine.UI.ContentSizeFitter mProductsContainerContentSizeFitter;

    // Lista prodotti shop .SO  impostati nell'inspector
    [SerializeField]
    List<ShopItemScriptableObject> Product_SO_List;

    // prefab come moel di Product container
    [SerializeField]
    private GameObject ProductItemPrefab_default;

    // highlight prefab come moel di Product container
    [SerializeField]
    private GameObject ProductItemPrefab_highlight;

    

    // the Unique Restore button
    [SerializeField]
    private GameObject RestorePurchaseButtonPrefab;

     

    // customer requested product to buy cached for analytics
    private BillingProduct RequestedProductToBuy; 
    
    //last  transaction done  and succeded
    private BillingTransaction LastTransactionDone;

    // ID For cached Acquired purchases
    private string ShopPrefsPrefix = "ShopPrefsPrefix_";
  
    void Awake()
    {
         // Fetched in Awake so it is set before OnEnable subscribes the billing callbacks and
         // before Start requests products.
         mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Product loading starts here rather than in OnEnable, so it runs once per component
        // lifetime and not each time the page is re-enabled.
        InitPage();
    }


    void OnEnable(){
        // The native registration and both event subscriptions below are undone one for one in
        // OnDisable. This keeps re-enabling the page from adding a second handler that would grant
        // one purchase twice.
        CrossPlatformNativesManager.current.RegisterBillingCallBacks();
        // Register for billing events.
        Billing.DidFinishProductPurchaseEvent    += OnDidFinishTransactionCALLBACK;
        Billing.DidFinishRestoringPurchasesEvent  += OnDidFinishRestoringPurchases;
    }

    void OnDisable(){
        CrossPlatformNativesManager.current.UnRegisterBillingCallBacks();
        // Unregister billing events.
         Billing.DidFinishProductPurchaseEvent    -= OnDidFinishTransactionCALLBACK;
         Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
    }

    /// <summary>
    /// Shows the loader, empties the container and asks the native manager for store products. Rows
    /// are built later, in CheckForProductRequest, once the answer is ready.
    /// </summary>
    private void InitPage(){
        LoaderGO.SetActive(true);

        // elemina per precauzione eventuali items dal container
        ClearProductListContainer();
        // richiede la lista prodotti a NPAlyGAME
        CrossPlatformNativesManager.current.RequestBillingProducts();
        // avadmi a controllo risposta costante
        StartCoroutine(CheckForProductRequest());

    }
  
    private IEnumerator CheckForProductRequest(){
        // Polls the native manager once per frame until isProductRequestReady is set. There is no
        // timeout, so the loader stays on for as long as the flag stays false.
        while (!CrossPlatformNativesManager.current.isProductRequestReady){
            yield return new WaitForEndOfFrame();
        }
        
        // On a failed request no rows are built, not even the restore button; only the generic
        // error window is opened.
        if (CrossPlatformNativesManager.current.hasProductRequestError){
            Debug.Log("CheckForProductRequest ERROR!");
            OpenMessageWindow("GenericError");
        } else {
            // Kept so prices and billing products can later be looked up by store identifier.
            remoteProductsList =CrossPlatformNativesManager.current.remoteProductsList;
            foreach (BillingProduct bprod in remoteProductsList){
                Debug.Log("PRODUCT  name:" + bprod.Name + " price:" + bprod.Price.ToString()+ " localizedPrice:"+ bprod.LocalizedPrice + " productIdentifier:"+ bprod.ProductIdentifier.ToString() +" bprod.DeveloperPayload:" + bprod.DeveloperPayload);
            }
            // Waits one second before building rows, with the loader still visible.
            yield return new WaitForSeconds (1.0f);
            ShowProductsList();  
        }

        LoaderGO.SetActive(false);
        
      
          // Transactions queued in the app state are granted only after the page has finished
          // loading.
          if(mAppStatesManager.shopPageState.ExternalTransactionsList.Count != 0){
            GiveExternalPurchaseToPlayer();
        }

        yield return null;
    }

    // mostra la lista dei prodotti a schermo in lista 
    private void ShowProductsList(){
      
      
        // per ogni item stampiamo in ord

        
        int ordI;

        // Walks order slots 0 to Count-1 and, for each slot, builds a row for the first listed
        // item whose Order equals it. Items with an Order outside that range, or sharing a slot
        // with an earlier item, get no row. For example, with three items ordered 0, 2 and 5,
        // slots 0 and 2 are shown and the item ordered 5 is not.
        for (int i = 0; i < Product_SO_List.Count; i++){
            ordI = i; 
             foreach (ShopItemScriptableObject mProduct in Product_SO_List){
                 if(mProduct.Order == ordI)
                {
                 // creiamo item in lista prodotti
                 if(!mProduct.isConsumable){
                      // A non-consumable already recorded as owned leaves its slot empty; the
                      // break moves on to the next slot.
                      if(isProductAlreadyBought(mProduct.StringID)){
                          break;
                      }
                 }
 
                 GameObject mItem;
                 if(mProduct.Highlight){
                      mItem = Instantiate(ProductItemPrefab_highlight, ProductListContainer.transform);
                   } else {
                      mItem = Instantiate(ProductItemPrefab_default, ProductListContainer.transform);
                  } 
                  // il managher gestisce le azioni pulsante utente
                  ShopItemPrefabManager mItemPrefab = mItem.GetComponent<ShopItemPrefabManager>();
                  // The row receives this controller, its item and the localized price before
                  // InitMe runs.
                  mItemPrefab.mShopPageController = this;
                  mItemPrefab.ItemSO = mProduct;
                  // Empty string when the store list has no product with this item's store code.
                  mItemPrefab.Price = GetLocalizedPriceOfProduct(mProduct);
                  mItemPrefab.InitMe();
                  break;
                }   
             }
        }
      
        // Instantiated after all product rows, so the restore button is the container's last
        // child.
        GameObject mResetBtn =  Instantiate(RestorePurchaseButtonPrefab, ProductListContainer.transform);
        
        mResetBtn.GetComponent<RestorePurchasesPrefabManager>().InitMe(this);
        

        StartCoroutine(CanvasRefresh());

    }

    /// <summary>
    /// Enables the ContentSizeFitter for one frame so the container resizes to the new rows. It
    /// then turns the fitter off and forces a canvas update so the layout reflects the final size.
    /// </summary>
    private IEnumerator CanvasRefresh()
    {
        mProductsContainerContentSizeFitter.enabled = true;
        yield return new WaitForEndOfFrame();
        mProductsContainerContentSizeFitter.enabled = false;
        Canvas.ForceUpdateCanvases();
        yield return null;
    }

    /// <summary>
    /// Matches the item's store code against each ProductIdentifier in remoteProductsList. Its
    /// caller, ShowProductsList, runs only after that list has been assigned.
    /// </summary>
    string GetLocalizedPriceOfProduct(ShopItemScriptableObject productSO){
        // trova la stringa id NP nel productSO os 
        string productStringID = string.Empty;
        productStringID =  GetOSStringIdentifierFromShopItemSO(productSO);
        
        foreach (BillingProduct bprod in remoteProductsList){
            if(bprod.ProductIdentifier == productStringID){
                return bprod.LocalizedPrice;
            }
        }
        return string.Empty;
    }
  
    /// <summary>
    /// Ownership is keyed by ShopPrefsPrefix plus the item's StringID, not its store code; a
    /// missing key reads as not bought.
    /// </summary>
    private bool isProductAlreadyBought(string ProductStringID){
        return ObscuredPrefs.GetBool(ShopPrefsPrefix + ProductStringID, false);
    }
    /// <summary>
    /// Writes true under the key that isProductAlreadyBought reads; nothing in this class sets it
    /// back to false.
    /// </summary>
    private void SaveProductStringID(string ProductStringID){
        ObscuredPrefs.SetBool(ShopPrefsPrefix + ProductStringID, true);
    }

    private void ClearProductListContainer(){
        // Destroy takes effect at the end of the frame, so the old rows still exist for the rest
        // of this frame.
        foreach (Transform child in ProductListContainer.transform) {
           Destroy(child.gameObject);
        }
    }

    // richiesta comnpra produto
    public void BuyRequestBTN(ShopItemScriptableObject productToBuy){
        // Cleared so a receipt from an earlier purchase is not sent with this purchase's
        // analytics.
        LastTransactionDone = null; 
        LoaderGO.SetActive(true);
        Debug.Log("ShopPageController BuyRequestBTN Called ProductToBUY:"+ productToBuy.StringID);
        // With MakeRealShopTransactions off, the item is granted at once without contacting the
        // store. GiveProductToPlayer checks the same flag and skips analytics in that case.
        if(m_AppController.current.MakeRealShopTransactions){
            Debug.Log("ShopPageController BuyRequestBTN REAL TRANSACTION REQUEST STARTED for ProductToBUY:"+ productToBuy.StringID);
            StartCoroutine(RealTransactionActions(productToBuy)); // HERE WE START THE REQUEST OF PURCHASE -> RESPONSE COMES TO CallBacks
        } else {
            GiveProductToPlayer(productToBuy);
        }
    }

    // action of buying
    private IEnumerator RealTransactionActions(ShopItemScriptableObject productToBuy){
        // Blocks back navigation while the store request is pending. The lock is released below
        // whether or not the request failed.
        mAppStatesManager.cannotGoToBackState = true;
        LoaderGO.SetActive(true);
        // Cached because the purchase callback grants whatever item this field points to. It is
        // null if the item's store code is not in remoteProductsList.
        RequestedProductToBuy = GetBillingProductFromShopItemSO(productToBuy);
        CrossPlatformNativesManager.current.BuyItem(RequestedProductToBuy);
        // Waits on the same ready flag as the product list request. The reward is not given here
        // but in OnDidFinishTransactionCALLBACK.
        while (!CrossPlatformNativesManager.current.isProductRequestReady) {
                yield return new WaitForEndOfFrame();     
        }

        // A failed request is only logged; the loader is hidden and no message window is opened.
        if(CrossPlatformNativesManager.current.hasProductRequestError){
             Debug.LogError("ShopPageController RealTransactionActions ERROR IN PURCHASING REQUEST!!!:"+ productToBuy.StringID);
        }

        LoaderGO.SetActive(false);
        mAppStatesManager.cannotGoToBackState = false;
        yield return null;
    }



    /// <summary>
    /// Grants transactions queued in the app state's ExternalTransactionsList, then empties the
    /// list. Each verified, purchased transaction sets LastTransactionDone and grants the item
    /// matched from RequestedProductToBuy. restoringPurchase is true, so no analytics are sent and
    /// the page state is not re-entered per transaction.
    /// </summary>
    public void GiveExternalPurchaseToPlayer(){
         if(mAppStatesManager.shopPageState.ExternalTransactionsList.Count == 0 ){
            return;
        }
        
        LoaderGO.SetActive(true);

 
        foreach (BillingTransaction _transactions in mAppStatesManager.shopPageState.ExternalTransactionsList){
            
            Debug.Log("GiveExternalPurchaseToPlayer CALLED!");
            if(_transactions != null){
                Debug.LogWarning("GiveExternalPurchaseToPlayer EXTERNAL PRODUCT PURCHASED!!!:"+ _transactions.TransactionState.ToString());
                if(_transactions.VerificationState == eBillingTransactionVerificationState.SUCCESS){
                    if(_transactions.TransactionState == eBillingTransactionState.PURCHASED){
                        LastTransactionDone = _transactions;
                        GiveProductToPlayer(GetShopItemSOFromBillingProduct(RequestedProductToBuy),true);
                    }
                    Debug.LogWarning("GiveExternalPurchaseToPlayer eBillingTransactionVerificationState.SUCCESS!!!:"+ _transactions.ProductIdentifier.ToString());
                }
                Debug.LogWarning("GiveExternalPurchaseToPlayer  _transaction != null!!!:"  + _transactions.ProductIdentifier.ToString());
                Debug.Log("Product Identifier = " + _transactions.ProductIdentifier);
                Debug.Log("Transaction State = " + _transactions.TransactionState);
                Debug.Log("Verification State = " + _transactions.VerificationState);
                Debug.Log("Transaction Date[UTC] = " + _transactions.TransactionDateUTC);
                Debug.Log("Transaction Date[Local] = " + _transactions.TransactionDateLocal);
                Debug.Log("Transaction Identifier = " + _transactions.TransactionIdentifier);
                Debug.Log("Transaction Receipt = " + _transactions.TransactionReceipt);
                if (_transactions.Error != null){
                    Debug.Log("Error = " + _transactions.Error);
                }
            } else {
                Debug.LogWarning("GiveExternalPurchaseToPlayer OnDidFinishTransaction _transaction == null!!!:");
            }
        }
        
        // Cleared after the loop, so OnDidFinishTransactionCALLBACK, which returns early while the
        // list is non-empty, handles later purchases again.
        mAppStatesManager.shopPageState.ExternalTransactionsList.Clear();
        

        LoaderGO.SetActive(false);
    }
  
    // call back transazione con successo
    public void OnDidFinishTransactionCALLBACK(BillingTransaction _transaction){
        
        // While external transactions are still queued, direct purchase callbacks are ignored;
        // GiveExternalPurchaseToPlayer grants the queued ones instead.
        if(mAppStatesManager.shopPageState.ExternalTransactionsList.Count != 0 ){
            return;
        }

         Debug.Log("OnDidFinishTransactionCALLBACK CALLED!");
         if(_transaction != null){
             // Only a transaction that is both verified and in the PURCHASED state grants the
             // item. Any other state, or a failed verification, opens the generic error window.
             if(_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS){
                  if(_transaction.TransactionState == eBillingTransactionState.PURCHASED){
                       Debug.LogWarning("CrossPlatformNativesManager OnDidFinishTransaction PRODUCT PURCHASED!!!:"+ _transaction.ProductIdentifier.ToString());
                       LastTransactionDone = _transaction;
                       // The item comes from RequestedProductToBuy, cached in
                       // RealTransactionActions, not from the transaction's own ProductIdentifier.
                       GiveProductToPlayer(GetShopItemSOFromBillingProduct(RequestedProductToBuy));
                  } else {
                      OpenMessageWindow("GenericError");
                  }
                 Debug.LogWarning("CrossPlatformNativesManager OnDidFinishTransaction eBillingTransactionVerificationState.SUCCESS!!!:"+ _transaction.ProductIdentifier.ToString());
             } else {
                 OpenMessageWindow("GenericError");
             }
             Debug.LogWarning("CrossPlatformNativesManager OnDidFinishTransaction _transaction != null!!!:" + _transaction.ProductIdentifier.ToString());

             Debug.Log("Product Identifier = " + _transaction.ProductIdentifier);
             Debug.Log("Transaction State = " + _transaction.TransactionState);
             Debug.Log("Verification State = " + _transaction.VerificationState);
             Debug.Log("Transaction Date[UTC] = " + _transaction.TransactionDateUTC);
             Debug.Log("Transaction Date[Local] = " + _transaction.TransactionDateLocal);
             Debug.Log("Transaction Identifier = " + _transaction.TransactionIdentifier);
             Debug.Log("Transaction Receipt = " + _transaction.TransactionReceipt);
             if (_transaction.Error != null){
                 Debug.Log("Error = " + _transaction.Error);
             }
         } else {
             Debug.LogWarning("CrossPlatformNativesManager OnDidFinishTransaction _transaction == null!!!:");
         }

    }

    // dia il product ai player disabilitando eventualmente i buy buttons
    private void GiveProductToPlayer(ShopItemScriptableObject productToGive, bool restoringPurchase = false){
        // Hides the loader first, since the test, purchase, external and restore grant paths shown
        // all end here.
        LoaderGO.SetActive(false);
        

        // item no ads
        if(productToGive.isNoAds){
            // No-ads items switch the player to the pro version and save player data. This branch
            // comes first, so an item flagged both isNoAds and isConsumable receives no gems or
            // revives.
            MyDataManager.playerData.isProVersion = true;
            MyDataManager.current.SavePlayerData();
            mSoundsManager.current.PlayAppSound("SuccessBeep1");
            Debug.LogWarning("ShopPageController GiveProductToPlayer Called_ NOADS setted up correctly!!");
        }
        // item da consumarsi
        else if(productToGive.isConsumable){
            // Gems and revives are added and saved separately, so an item giving both saves
            // resources twice and plays the sound twice.
            if(productToGive.GiveGems>0){
                MyDataManager.playerResources.gems += productToGive.GiveGems;
                Debug.LogWarning("ShopPageController GiveProductToPlayer Called_ gemsAdded:"+ productToGive.GiveGems.ToString());
                MyDataManager.current.SavePlayerResources();
                mSoundsManager.current.PlayAppSound("SuccessBeep1");
            }
            if(productToGive.GiveRevive>0){
                MyDataManager.playerResources.Revive += productToGive.GiveRevive;
                Debug.LogWarning("ShopPageController GiveProductToPlayer Called_ RevivesAdded:"+ productToGive.GiveRevive.ToString());
                MyDataManager.current.SavePlayerResources();
                mSoundsManager.current.PlayAppSound("SuccessBeep1");
            }
            

        }
         
        // utente ricompensato con item acquistato salviamo in cache
        if(!productToGive.isConsumable){
             // Non-consumables, including no-ads, are recorded as owned so ShowProductsList leaves
             // them out on the next load.
             SaveProductStringID(productToGive.StringID);
        }
        
        // Analytics go out only for real, non-restore grants. Price and currency come from
        // RequestedProductToBuy; receipt and identifier stay null if no transaction was stored.
        if (m_AppController.current.MakeRealShopTransactions && !restoringPurchase){
            
            string receipt = null;
            string identifier = null;
            if(LastTransactionDone != null){
                // Get transaction receipt from "_transaction" object..
                receipt =  LastTransactionDone.TransactionReceipt;              
                // Get transaction Identifier from "_transaction" object..
                identifier =  LastTransactionDone.TransactionIdentifier;

              }
              InternalAnalyticsManager.current.SendTransactionEvent(productToGive.StringID, (decimal) RequestedProductToBuy.Price, 
                                                                  RequestedProductToBuy.CurrencyCode, receipt, identifier);

        }
        // Restore and external grants skip this step; the restore handler calls ToShopPage once
        // after its loop instead.
        if(!restoringPurchase){
            mAppStatesManager.currentState.ToShopPage();
        }
        
    }

    // restituisce lo script object relativo al prodotto richiesto
    private ShopItemScriptableObject GetShopItemSOFromBillingProduct(BillingProduct bProd){
         // Linear search by store code; returns null and logs an error when no configured item
         // matches.
         string bProdCorrisOStoreCode;
         foreach (ShopItemScriptableObject productSo in Product_SO_List){
              bProdCorrisOStoreCode = GetOSStringIdentifierFromShopItemSO(productSo);
              if(bProdCorrisOStoreCode == bProd.ProductIdentifier){
                return productSo;
              }    
         }
         Debug.LogError("GetShopItemSOFromBillingProduct ERROR: CORRISPONDENTE SCRPT-OBJ NON TROVATO PER BillingProduct:"+ bProd.ProductIdentifier.ToString());
         return null;
    }

    // restituisco il BillingProduct corrisp al ShopitemSo dato
    private BillingProduct GetBillingProductFromShopItemSO(ShopItemScriptableObject ShopItemSO){
        // Looks up the store product by this item's store code; returns null with an error log if
        // none matches.
        string ShopItemSO_StoreCode  = GetOSStringIdentifierFromShopItemSO(ShopItemSO);
        foreach (BillingProduct bprod in remoteProductsList){
            if(bprod.ProductIdentifier == ShopItemSO_StoreCode){
                return bprod;
            }
        }
        Debug.LogError("GetBillingProductFromShopItemSO ERROR: CORRISPONDENTE BILLING PRODUCT NON TROVATO PER SCRPT-OBJ:" + ShopItemSO.StringID.ToString());
        return null;
    }

    // restituisce lo string id del prodotto(in base al OS corrente) riportato nel ScriptableObject ShopItem fornito 
    private string GetOSStringIdentifierFromShopItemSO(ShopItemScriptableObject ShopItemSO){
        // Always returns the Android store code; no other platform's code is read.
        string storeCode = string.Empty;
          storeCode = ShopItemSO.Android_StoreCode;
        return storeCode;
    }

    // Apre finestra di messaggi da mostrare all'utente
    private void OpenMessageWindow(string message){

        // Each button is a two-string array: the localized label first, then the action id. A
        // message key the switch does not handle still opens a window, with nothing set by this
        // method.
        MessageWindowContent messageContent = new MessageWindowContent();
        string [] _okBTN = new  string[2];
        string [] _RetryBtn = new  string[2];

        print("SHOPSceneController OpenMessageWindow called Action: " + message);
        switch(message){
            // si mostra quando non ci sono prodotti
            case "GenericError":
              messageContent.MessageTitle =  MyLocalizedStrings.current.GetLocalizedString("menuShop");
              messageContent.MessageText =  MyLocalizedStrings.current.GetLocalizedString("ShopMsg_GenericError");
              
              // In the error window, the retry button is added before the OK button.
              _RetryBtn[0] = MyLocalizedStrings.current.GetLocalizedString("inGameBTNRetry");
              _RetryBtn[1] = "BTN_RETRY";
              messageContent.ButtonsList.Add(_RetryBtn);

              _okBTN[0] =  MyLocalizedStrings.current.GetLocalizedString("labelAcknowledged");
              _okBTN[1] = "BTN_OK";
              messageContent.ButtonsList.Add(_okBTN);

            break;

            // si mostra quando l'acquisizione del prodotto va a buon fine
            case "TransactionOK":
            messageContent.MessageTitle =  MyLocalizedStrings.current.GetLocalizedString("menuShop");
            messageContent.MessageText =  MyLocalizedStrings.current.GetLocalizedString("ShopMsg_OK");
            
            _okBTN[0] =  MyLocalizedStrings.current.GetLocalizedString("labelAcknowledged");
            _okBTN[1] = "BTN_OK";
            messageContent.ButtonsList.Add(_okBTN);
            break;

            // si mostra quando l'acquisizione del prodotto va a buon fine
            case "RestorePurchaseOK":
            messageContent.MessageTitle =  MyLocalizedStrings.current.GetLocalizedString("menuShop");
            messageContent.MessageText =  MyLocalizedStrings.current.GetLocalizedString("ShopMsg_PurchaseRecover_OK");
          
            _okBTN[0] =  MyLocalizedStrings.current.GetLocalizedString("labelAcknowledged");
            _okBTN[1] = "BTN_OK";
            messageContent.ButtonsList.Add(_okBTN);
            break;
            
        }

        m_AppController.current.OpenMessageWindow(messageContent);

    }

    // restore purchase
    public void RestorePurchases(){
        Debug.Log("ShopPageController RestorePurchases BTN Called");
        // The result arrives later in OnDidFinishRestoringPurchases, which OnEnable subscribes.
        NPBinding.Billing.RestorePurchases();
    }
    private void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error){
         // A non-null error aborts the restore before any transaction is examined.
         if (_error != null){
            OpenMessageWindow("GenericError");
            Debug.Log(string.Format("Received restore purchases response. Error = {0}.", _error));
            return;
        }
        
        // A null transaction array with no error does nothing, not even ToShopPage.
        if (_transactions != null){
            Debug.Log(string.Format("Count of transaction information received = {0}.", _transactions.Length));
            foreach (BillingTransaction _transaction in _transactions){
                Debug.Log("Product Identifier = " + _transaction.ProductIdentifier);
                Debug.Log("Transaction State = " + _transaction.TransactionState);
                Debug.Log("Verification State = " + _transaction.VerificationState);
                Debug.Log("Transaction Date[UTC] = " + _transaction.TransactionDateUTC);
                Debug.Log("Transaction Date[Local] = " + _transaction.TransactionDateLocal);
                Debug.Log("Transaction Identifier = " + _transaction.TransactionIdentifier);
                Debug.Log("Transaction Receipt = " + _transaction.TransactionReceipt);
                if (_transaction.Error != null){
                    Debug.Log("Error = " + _transaction.Error);
                }

               // fornisce al player  il prodotto connsumabie se non è stato  donato
               if(_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS && _transaction.TransactionState == eBillingTransactionState.PURCHASED){
                    // Each verified, purchased transaction is matched to a configured item by
                    // store code. The first match gets RequestedProductToBuy and
                    // LastTransactionDone set and is granted with restoringPurchase true.
                    // Transactions with no matching item are skipped.
                    foreach (ShopItemScriptableObject productSo in Product_SO_List){
                         if(GetOSStringIdentifierFromShopItemSO(productSo) == _transaction.ProductIdentifier){
                                RequestedProductToBuy = GetBillingProductFromShopItemSO(productSo);
                                LastTransactionDone = _transaction;
                                GiveProductToPlayer(productSo, true);
                                break;
                         }
                    }
                 }
            }
            // Called once after all transactions are processed, since the restore grants
            // themselves skip it.
            mAppStatesManager.currentState.ToShopPage();
        }
    }

    public void BackButton_BTN(){
        mAppStatesManager.GoToBackState();
    }
}
