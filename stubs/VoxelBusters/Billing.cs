// Stand-in for VoxelBusters Native Plugins' Billing (plug-in; not rebuilt): an unpaid store. A purchase ends FAILED and a restore finds nothing, unless a test's own call marked the product paid.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
    public class Billing
    {
        public delegate void RequestForBillingProductsCompletion(BillingProduct[] _products, string _error);
        public delegate void ProductPurchaseCompletion(BillingTransaction _transaction);
        public delegate void RestorePurchasesCompletion(BillingTransaction[] _transactions, string _error);

        public static event RequestForBillingProductsCompletion DidFinishRequestForBillingProductsEvent;
        public static event ProductPurchaseCompletion DidFinishProductPurchaseEvent;
        public static event RestorePurchasesCompletion DidFinishRestoringPurchasesEvent;

        static readonly HashSet<string> paidForTest = new HashSet<string>();   // solo chiamate dei test
        static readonly HashSet<string> owned = new HashSet<string>();         // non consumabili comprati
        static int transactionCount;

        /// <summary>Stand-in only, for tests: the next purchases of this product are paid (PURCHASED, verified) and a restore returns it if it is not consumable.</summary>
        public static void MarkProductPaidForTest(string productIdentifier)
        {
            if (!string.IsNullOrEmpty(productIdentifier))
                paidForTest.Add(productIdentifier);
        }

        internal void ResetStandIn()
        {
            paidForTest.Clear();
            owned.Clear();
        }

        // Events are raised at once, on the caller's stack: the shops poll flags set by the handlers.
        public void RequestForBillingProducts(BillingProduct[] _products)
        {
            if (_products == null)
            {
                DidFinishRequestForBillingProductsEvent?.Invoke(null, "No products requested.");
                return;
            }
            List<BillingProduct> found = new List<BillingProduct>();
            foreach (BillingProduct p in _products)
            {
                // Products are matched by identifier against the fixed NPSettings list, and that
                // list's own objects come back, with prices set there rather than fetched from a
                // store.
                BillingProduct storeProduct = Find(p?.ProductIdentifier);
                if (storeProduct != null) found.Add(storeProduct);
                else UnityEngine.Debug.LogWarning("[NativePlugins] Billing: unknown product " + p?.ProductIdentifier);
            }
            UnityEngine.Debug.Log("[NativePlugins] Billing: " + found.Count + " products available.");
            DidFinishRequestForBillingProductsEvent?.Invoke(found.ToArray(), null);
        }

        /// <summary>
        /// Only non-consumables bought or restored in this process count; the set is emptied by
        /// ResetStandIn and is not kept between runs.
        /// </summary>
        public bool IsProductPurchased(BillingProduct _product)
        {
            return _product != null && owned.Contains(_product.ProductIdentifier);
        }

        public void BuyProduct(BillingProduct _product)
        {
            if (_product == null)
            {
                UnityEngine.Debug.LogError("[NativePlugins] Billing: BuyProduct called with a null product.");
                return;
            }
            BillingTransaction t;
            // Only products marked through MarkProductPaidForTest succeed. The transaction gets
            // SUCCESS verification and a made-up order id and receipt, where the real plugin
            // receives these from the platform store. Consumables are never added to owned.
            if (paidForTest.Contains(_product.ProductIdentifier))
            {
                t = NewTransaction(_product.ProductIdentifier, eBillingTransactionState.PURCHASED, null);
                if (!_product.IsConsumable) owned.Add(_product.ProductIdentifier);
            }
            else
            {
                t = NewTransaction(_product.ProductIdentifier, eBillingTransactionState.FAILED,
                                   "Payment not completed: no store is reachable on this machine.");
            }
            UnityEngine.Debug.Log("[NativePlugins] Billing: purchase of " + _product.ProductIdentifier + " ended " + t.TransactionState);
            DidFinishProductPurchaseEvent?.Invoke(t);
        }

        public void RestorePurchases()
        {
            List<BillingTransaction> restored = new List<BillingTransaction>();
            // Restore draws only on test marks made in this process and skips consumables.
            foreach (BillingProduct p in NPSettings.Billing.Products)
            {
                if (!p.IsConsumable && paidForTest.Contains(p.ProductIdentifier))
                {
                    owned.Add(p.ProductIdentifier);
                    restored.Add(NewTransaction(p.ProductIdentifier, eBillingTransactionState.RESTORED, null));
                }
            }
            UnityEngine.Debug.Log("[NativePlugins] Billing: restore found " + restored.Count + " purchases.");
            DidFinishRestoringPurchasesEvent?.Invoke(restored.ToArray(), null);
        }

        static BillingProduct Find(string id)
        {
            foreach (BillingProduct p in NPSettings.Billing.Products)
                if (p.ProductIdentifier == id) return p;
            return null;
        }

        static BillingTransaction NewTransaction(string id, eBillingTransactionState state, string error)
        {
            transactionCount++;
            DateTime now = DateTime.Now;
            bool ok = state != eBillingTransactionState.FAILED;
            return new BillingTransaction
            {
                ProductIdentifier = id,
                TransactionState = state,
                VerificationState = ok ? eBillingTransactionVerificationState.SUCCESS : eBillingTransactionVerificationState.FAILED,
                TransactionDateUTC = now.ToUniversalTime(),
                TransactionDateLocal = now,
                TransactionIdentifier = ok ? "standin-order-" + transactionCount : null,
                TransactionReceipt = ok ? "standin-receipt-" + transactionCount + "-" + id : null,
                Error = error,
            };
        }
    }

    public class BillingProduct
    {
        public string Name { get; private set; }
        public string ProductIdentifier { get; private set; }
        public float Price { get; private set; }
        public string LocalizedPrice { get; private set; }
        public string CurrencyCode { get; private set; }
        public string DeveloperPayload { get; private set; }
        internal bool IsConsumable { get; private set; }

        internal BillingProduct(string name, string id, float price, bool consumable)
        {
            Name = name;
            ProductIdentifier = id;
            Price = price;
            CurrencyCode = "USD";
            LocalizedPrice = "$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            DeveloperPayload = string.Empty;
            IsConsumable = consumable;
        }
    }

    public class BillingTransaction
    {
        public string ProductIdentifier { get; internal set; }
        public eBillingTransactionState TransactionState { get; internal set; }
        public eBillingTransactionVerificationState VerificationState { get; internal set; }
        public DateTime TransactionDateUTC { get; internal set; }
        public DateTime TransactionDateLocal { get; internal set; }
        public string TransactionIdentifier { get; internal set; }
        public string TransactionReceipt { get; internal set; }
        public string Error { get; internal set; }
    }

    public enum eBillingTransactionState { PURCHASED, RESTORED, FAILED }

    public enum eBillingTransactionVerificationState { SUCCESS, FAILED }
}
