// The billing stand-in behind Unity IAP's IStoreController, IExtensionProvider and IAppleExtensions: a plain
// store with no payment behind it. Every purchase fails as unpaid (PaymentDeclined) unless a test's own call
// sets StandIn.BillingHost.Pays; each purchase started is recorded in StandIn.BillingHost.PurchasesStarted.
// Paid non-consumables and subscriptions are owned for the life of the store and restored on request.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine.Purchasing
{
    internal sealed class BillingStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener _listener;
        private readonly ProductCollection _products;
        private readonly List<Product> _owned = new List<Product>();

        public BillingStore(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
        {
            _listener = listener;

            var products = new List<Product>();
            foreach (var definition in definitions)
            {
                products.Add(new Product(definition, true));
            }

            _products = new ProductCollection(products);
        }

        public ProductCollection products
        {
            get { return _products; }
        }

        public void InitiatePurchase(Product product)
        {
            BillingHost.PurchasesStarted.Add(product.definition.id);

            if (!product.availableToPurchase)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }

            if (!BillingHost.Pays)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }

            if (product.definition.type != ProductType.Consumable && !_owned.Contains(product))
            {
                _owned.Add(product);
            }

            _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T extension)
            {
                return extension;
            }

            return default(T);
        }

        /// <summary>
        /// Hands every owned product to ProcessPurchase again, then reports success.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (var product in _owned.ToArray())
            {
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            callback(true);
        }
    }
}
