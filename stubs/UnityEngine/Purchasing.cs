// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that knows the products added, reports them at the next frame, and declines every payment unless a test approves.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum InitializationFailureReason { }

    public interface IPurchasingModule { }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }

        public ProductType type { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }

        public ProductDefinition definition { get; }

        /// <summary>
        /// Every product counts as purchasable here, while Unity's answer depends on what the store
        /// reports for that product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        readonly List<Product> m_products;

        internal ProductCollection(List<Product> products) { m_products = products; }

        public Product WithID(string id) { return m_products.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>The store reports itself ready, with the products added, at the next frame.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.m_products.Select(d => new Product(d)).ToList());
            // This stub always reports success, with no check on the products, while Unity can
            // call OnInitializeFailed instead.
            World.AtNextFrame(() => listener.OnInitialized(store, store));
        }
    }

    /// <summary>The billing stand-in: every payment is declined unless a test has set ApprovePurchases.</summary>
    internal sealed class Store : IStoreController, IExtensionProvider
    {
        internal static bool ApprovePurchases;

        readonly IStoreListener m_listener;

        internal Store(IStoreListener listener, List<Product> products)
        {
            m_listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        /// <summary>Answered a second later, as the store's payment sheet is by a player.</summary>
        public void InitiatePurchase(Product product)
        {
            bool approved = ApprovePurchases;
            float answerAt = Time.unscaledTime + 1f;
            Action answer = null;
            answer = () =>
            {
                if (Time.unscaledTime < answerAt) World.AtNextFrame(answer);
                else if (approved) m_listener.ProcessPurchase(new PurchaseEventArgs(product));
                else m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            };
            World.AtNextFrame(answer);
        }

        public T GetExtension<T>() where T : IStoreExtension { return this is T extension ? extension : default(T); }
    }
}
