// Stand-in for Unity IAP (an app store's billing): the builder's products with prices from Resources/prices.txt; nothing is ever paid, so no receipt and no purchase by itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ProductUnavailable,
        UserCancelled,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class IDs : Dictionary<string, string>
    {
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition = new ProductDefinition();
        public ProductMetadata metadata = new ProductMetadata();
        public string receipt;
    }

    public class ProductCollection
    {
        public List<Product> all = new List<Product>();

        public Product WithID(string p_id)
        {
            return all.Find(p => p.definition.id == p_id);
        }
    }

    public class ConfigurationBuilder
    {
        public ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule p_module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string p_id, ProductType p_type, IDs p_storeIDs = null)
        {
            Product product = new Product();
            product.definition.id = p_id;
            // The first id added is used whatever store it is listed for, where Unity IAP uses the
            // id listed for the store the app is running on.
            product.definition.storeSpecificId = (p_storeIDs != null && p_storeIDs.Count > 0) ? p_storeIDs.Keys.First() : p_id;
            products.all.Add(product);
            return this;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;

        public PurchaseEventArgs(Product p_product)
        {
            purchasedProduct = p_product;
        }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> p_callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController p_controller, IExtensionProvider p_extensions);
        void OnInitializeFailed(InitializationFailureReason p_error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs p_args);
        void OnPurchaseFailed(Product p_product, PurchaseFailureReason p_reason);
    }

    public static class UnityPurchasing
    {
        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public ProductCollection products { get; set; }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(object)this;
            }

            public void RestoreTransactions(Action<bool> p_callback)
            {
                // The callback gets true only when some product already holds a receipt, where
                // Unity IAP passes whether the restore request itself succeeded.
                p_callback(products.all.Any(p => p.receipt != null));
            }
        }

        public static void Initialize(IStoreListener p_listener, ConfigurationBuilder p_builder)
        {
            TextAsset list = Resources.Load<TextAsset>("prices");
            Dictionary<string, string> prices = new Dictionary<string, string>();
            foreach (string line in (list != null ? list.text : string.Empty).Split('\n'))
            {
                string[] parts = line.Trim().Split(' ', 2);
                if (parts.Length == 2)
                {
                    prices[parts[0]] = parts[1];
                }
            }
            foreach (Product product in p_builder.products.all)
            {
                product.metadata.localizedPriceString = prices.TryGetValue(product.definition.id, out string price) ? price : string.Empty;
            }
            Store store = new Store { products = p_builder.products };
            // OnInitialized is called at once, inside Initialize, and OnInitializeFailed is never
            // called, where Unity IAP answers later, once the store has replied.
            p_listener.OnInitialized(store, store);
        }
    }
}
