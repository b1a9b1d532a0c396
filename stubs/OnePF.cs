// Stand-in for the OpenIAB billing plug-in (OnePF): no store is reached. Billing is supported,
// the inventory holds what is owned (nothing at first) and every purchase answers purchaseFailed,
// not paid. Only a test's own call (OpenIAB.paid) lets the next purchase go through: then the item
// is owned and purchaseSucceeded fires. Written from how src/ uses it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace OnePF
{
    /// <summary>
    /// Owned purchases sit in one static dictionary in OpenIAB: purchaseProduct adds to it,
    /// consumeProduct removes from it, queryInventory reports the owned ones among the asked skus,
    /// and Reset empties it and clears paid.
    /// </summary>
    public class Options
    {
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
    }

    public class Purchase
    {
        public string Sku;

        public override string ToString() { return "Purchase " + Sku; }
    }

    public class Inventory
    {
        Dictionary<string, Purchase> purchases;

        internal Inventory(IEnumerable<Purchase> owned) { purchases = owned.ToDictionary(p => p.Sku); }

        public bool HasPurchase(string sku) { return purchases.ContainsKey(sku); }

        public Purchase GetPurchase(string sku)
        {
            Purchase p;
            return purchases.TryGetValue(sku, out p) ? p : null;
        }

        public override string ToString() { return "Inventory [" + string.Join(", ", purchases.Keys) + "]"; }
    }

    public static class OpenIAB_iOS
    {
        public const string STORE = "appstore";
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public static class OpenIABEventManager
    {
        public static Action billingSupportedEvent;
        public static Action<string> billingNotSupportedEvent;
        public static Action<Inventory> queryInventorySucceededEvent;
        public static Action<string> queryInventoryFailedEvent;
        public static Action<Purchase> purchaseSucceededEvent;
        public static Action<int, string> purchaseFailedEvent;
        public static Action<Purchase> consumePurchaseSucceededEvent;
        public static Action<string> consumePurchaseFailedEvent;
    }

    public static class OpenIAB
    {
        static Dictionary<string, Purchase> owned = new Dictionary<string, Purchase>();

        /// <summary>Set by a test's own call only: the next purchase is paid.</summary>
        public static bool paid;

        /// <summary>
        /// The arguments are ignored and no mapping is kept, unlike OpenIAB, where mapSku ties a
        /// sku to a store's own sku.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku) { }

        public static void init(Options options)
        {
            Console.WriteLine("billing: supported");
            if (OpenIABEventManager.billingSupportedEvent != null)
                OpenIABEventManager.billingSupportedEvent();
        }

        public static void queryInventory(string[] skus)
        {
            if (OpenIABEventManager.queryInventorySucceededEvent != null)
                OpenIABEventManager.queryInventorySucceededEvent(new Inventory(owned.Values.Where(p => skus.Contains(p.Sku))));
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            if (!paid)
            {
                Console.WriteLine("billing: " + sku + " not paid");
                if (OpenIABEventManager.purchaseFailedEvent != null)
                    OpenIABEventManager.purchaseFailedEvent(1, "not paid");
                return;
            }
            paid = false;
            owned[sku] = new Purchase { Sku = sku };
            Console.WriteLine("billing: " + sku + " paid");
            if (OpenIABEventManager.purchaseSucceededEvent != null)
                OpenIABEventManager.purchaseSucceededEvent(owned[sku]);
        }

        public static void consumeProduct(Purchase purchase)
        {
            if (owned.Remove(purchase.Sku))
            {
                if (OpenIABEventManager.consumePurchaseSucceededEvent != null)
                    OpenIABEventManager.consumePurchaseSucceededEvent(purchase);
            }
            else if (OpenIABEventManager.consumePurchaseFailedEvent != null)
                OpenIABEventManager.consumePurchaseFailedEvent("not owned");
        }

        /// <summary>
        /// Nothing happens and no event fires here, unlike OpenIAB, where the store is asked to
        /// restore earlier purchases.
        /// </summary>
        public static void restoreTransactions() { }

        internal static void Reset()
        {
            owned.Clear();
            paid = false;
        }
    }
}
