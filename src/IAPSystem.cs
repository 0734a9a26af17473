/*
 * Sets up Unity IAP with skin products plus fixed ad-removal, pack and bundle products, and keeps
 * the controller and extension provider in static fields once the store reports success. Both
 * completed purchases and BuyProduct calls are turned into a PurchaseEvent on the notification
 * system. Price and RestorePurchases check IsInitialized first, so they only act after
 * OnInitialized.
 */
using Obdevel;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Published with the store id and the Product, which BuyProduct may pass as null when the id is
/// unknown.
/// </summary>
public class PurchaseEvent
{
    public string m_id;
    public Product m_product;
    public PurchaseEvent(string p_id, Product p_product)
    {
        m_id = p_id;
        m_product = p_product;
    }
}
/// <summary>
/// Holds a product id and a source label.
/// </summary>
public class PurchaseCurrencyEvent
{
    public string m_id;
    public string m_source;
    public PurchaseCurrencyEvent(string p_id, string p_source)
    {
        m_id = p_id;
        m_source = p_source;
    }
}

public class IAPSystem : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static so every instance and the static helpers share the one store connection.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    private static IAPSystem _instance;
    void Start()
    {
        if (_instance == null)
        {
            _instance = this;
            if (m_StoreController == null && !IsInitialized())
            {
                Initialize();
            }
        }
    }

    /// <summary>
    /// On every resume the store is initialized again, even when it is already initialized.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            Initialize();
        }
    }

    public void Initialize()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for (int y = 0; y < Game.Data.m_skins.Count; y++)
        {
            SkinSetting setting = Game.Data.m_skins[y];
            // Skins that are paid, bought with currency or of availability None become
            // non-consumable products named by their id, except skin 1.
            if (setting.m_availability == Availability.Pay || setting.m_availability == Availability.PayCurrency || setting.m_availability == Availability.None)
            {
                if (setting.m_id != 1)
                {
                    // Skin 45 uses a separate id on Google Play instead of its own number.
                    if (setting.m_id == 45)
                    {
                        builder.AddProduct(setting.m_id.ToString(), ProductType.NonConsumable, new IDs
                            {
                                { "45b", "GooglePlay" },
                            });
                    }
                    else
                    {
                        builder.AddProduct(setting.m_id.ToString(), ProductType.NonConsumable);
                    }
                }
            }
        }

        // noads and the bundles are bought once; packs are consumable and can be bought
        // repeatedly.
        builder.AddProduct("noads", ProductType.NonConsumable);

        builder.AddProduct("pack1", ProductType.Consumable);
        builder.AddProduct("pack2", ProductType.Consumable);
        builder.AddProduct("pack3", ProductType.Consumable);
        builder.AddProduct("pack4", ProductType.Consumable);

        builder.AddProduct("bundle1", ProductType.NonConsumable);
        builder.AddProduct("bundle2", ProductType.NonConsumable);
        builder.AddProduct("bundle3", ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }
    #region Callback IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// True only after OnInitialized has set both store fields on a live instance.
    /// </summary>
    public static bool IsInitialized()
    {
        return _instance != null && m_StoreController != null && m_StoreExtensionProvider != null;
    }

    #endregion //Callback IStoreListener
    public static string Price(string productId)
    {
        string result = string.Empty;
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            if (product != null)
            {
                // Empty string when the store is not ready or the id is unknown.
                result = product.metadata.localizedPriceString;
            }
        }
        return result;
    }
    public static void BuyProduct(string productId)
    {
        // m_StoreController must already be set when this is called.
        Product product = m_StoreController.products.WithID(productId);
        NotificationSystem.Publish(new PurchaseEvent(productId, product));
    }

    public static void RestorePurchases()
    {
        if (IsInitialized())
        {
            // Restoring is only attempted on iOS and macOS; restored items come back through
            // ProcessPurchase.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions((result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        NotificationSystem.Publish(new PurchaseEvent(args.purchasedProduct.definition.id, args.purchasedProduct));
        // Complete finishes the transaction at once, so the store will not deliver it again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific id, which can differ from the product id, as for skin 45.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
