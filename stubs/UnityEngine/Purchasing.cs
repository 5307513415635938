// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service: initializes on a later frame
// with the configured products, priced from stubs/Purchasing/catalog.json; every purchase fails as
// declined (unpaid), there are no receipts, and a restore restores nothing. Products and purchase
// events can be built by hand, so a test can hand a purchase to the game's listener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }
        public decimal localizedPrice { get; }
        public ProductMetadata(string priceString, decimal price) { localizedPriceString = priceString; localizedPrice = price; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public string receipt { get; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
        public bool availableToPurchase => metadata != null;
        public Product(ProductDefinition definition, ProductMetadata metadata, string receipt = null) { this.definition = definition; this.metadata = metadata; this.receipt = receipt; }
    }

    public class ProductCollection
    {
        public Product[] all { get; }
        public ProductCollection(Product[] all) { this.all = all; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id, type)); return this; }
    }

    public static class UnityPurchasing
    {
        private class Catalog : Dictionary<string, decimal> { }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("Store: purchase of " + product?.definition.id + " declined (the stand-in store takes no payment)");
                Engine.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("Store: restore found no purchases");
                Engine.Post(() => callback(true));
            }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Purchasing", "catalog.json");
            var catalog = JsonConvert.DeserializeObject<Catalog>(File.ReadAllText(file));
            var products = builder.products.Select(d => new Product(d,
                catalog.TryGetValue(d.id, out var price) ? new ProductMetadata("$" + price.ToString(System.Globalization.CultureInfo.InvariantCulture), price) : null)).ToArray();
            var store = new Store { listener = listener, products = new ProductCollection(products) };
            Engine.Post(() => listener.OnInitialized(store, store));
        }
    }
}
