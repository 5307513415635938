using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Clicker
{
    /// <summary>
    /// The in-app store over Unity IAP: registers the products of Data/AppStore, gives their
    /// localized prices, buys and restores them. A processed purchase takes the product's rewards;
    /// VIP is active while the VIP subscription has a receipt.
    /// </summary>
    public class AppStore : MonoBehaviour, IStoreListener
    {
        public event Action<AppStoreProduct> onPurchased;

        private IStoreController controller;
        private IExtensionProvider extensions;
        private Product vipProduct;

        public bool IsInitialized
        {
            get { return controller != null; }
        }

        public bool VipActive
        {
            get { return vipProduct != null && vipProduct.hasReceipt; }
        }

        public void Init()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (AppStoreProduct product in Core.GameData.AppStore.inAppProducts)
            {
                builder.AddProduct(product.PlatformStoreId, product.productType);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
            this.extensions = extensions;
            vipProduct = controller.products.WithID(Core.GameData.GetAppStoreProductById("vip").PlatformStoreId);
            Debug.Log("Store initialized");
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogWarning("Store initialization failed: " + error);
        }

        public void BuyProductID(string platformId)
        {
            if (!IsInitialized)
            {
                Debug.LogWarning("Store is not initialized");
                return;
            }

            Product product = controller.products.WithID(platformId);
            if (product != null && product.availableToPurchase)
            {
                controller.InitiatePurchase(product);
            }
            else
            {
                Debug.LogWarning("Product is not available: " + platformId);
            }
        }

        private ProductMetadata metadata(string platformId)
        {
            Product product = IsInitialized ? controller.products.WithID(platformId) : null;
            return product != null ? product.metadata : null;
        }

        public string GetPrice(string platformId)
        {
            return metadata(platformId) != null ? metadata(platformId).localizedPriceString : string.Empty;
        }

        public decimal GetPriceNumber(string platformId)
        {
            return metadata(platformId) != null ? metadata(platformId).localizedPrice : 0;
        }

        public void RestorePurchases()
        {
            if (!IsInitialized)
                return;

            extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => {
                Debug.Log("Restore purchases: " + result);
            });
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            AppStoreProduct product = Core.GameData.GetAppStoreProductByPlatformId(e.purchasedProduct.definition.id);
            if (product == null)
            {
                Debug.LogError("Unknown product " + e.purchasedProduct.definition.id);
                return PurchaseProcessingResult.Complete;
            }

            if (product.id == "vip")
            {
                vipProduct = e.purchasedProduct;
            }

            foreach (Reward reward in product.rewards)
            {
                reward.Take(product.id, true);
            }

            if (product.id == "starter_pack")
            {
                Core.Player.StarterPack = 1;
                Core.Player.CallOnChanged();
            }

            if (onPurchased != null)
                onPurchased(product);

            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.LogWarning("Purchase of " + (product != null ? product.definition.id : "?") + " failed: " + reason);
        }
    }
}
