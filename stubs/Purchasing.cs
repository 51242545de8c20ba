// Stand-in for Unity IAP (UnityEngine.Purchasing), not a store: initialising always succeeds, a
// frame later (the real store answers asynchronously too), and the store answers unpaid: a
// purchase fails (OnPurchaseFailed) unless a test's own call to
// UnityPurchasing.ApproveNextPurchase approves it, and only then is ProcessPurchase called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) ids[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => ids.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
        public string receipt;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Only the GooglePlay entry of storeIDs is read, falling back to id, whereas Unity IAP
            // takes the entry for the store actually in use.
            string storeId = storeIDs.FirstOrDefault(s => s.Key == GooglePlay.Name).Value ?? id;
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static bool approveNext;

        /// <summary>For tests only: the store approves the next purchase.</summary>
        public static void ApproveNextPurchase() => approveNext = true;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("Store: initialised with " + builder.products.all.Count + " products");
            // The listener must be a MonoBehaviour here, because the coroutine runs on it; Unity
            // IAP accepts any IStoreListener.
            var store = new Store { listener = listener, products = builder.products };
            ((MonoBehaviour)listener).StartCoroutine(Answer());
            IEnumerator Answer()
            {
                yield return null;
                listener.OnInitialized(store, store);
            }
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            /// <summary>
            /// The value ProcessPurchase returns is ignored here, whereas in Unity IAP a Pending
            /// answer leaves the purchase open until it is confirmed.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                bool paid = approveNext;
                approveNext = false;
                Debug.Log("Store: purchase of " + product.definition.id + (paid ? " approved" : " not paid"));
                if (!paid) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                product.receipt = "{\"Store\":\"" + GooglePlay.Name + "\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\"}";
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }

            public T GetExtension<T>() => (T)(object)this;

            // Nothing was ever paid, so there is nothing to restore.
            public void RestoreTransactions(Action<bool> callback) => callback(true);
        }
    }
}
