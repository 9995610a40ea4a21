// Stand-in for Unity IAP's UnityEngine.Purchasing.UnityPurchasing: starts the store. Here the store is the
// billing stand-in (BillingStore); the listener hears the outcome at once.
namespace UnityEngine.Purchasing
{
    public abstract class UnityPurchasing
    {
        /// <summary>
        /// With no products the store can't start (NoProductsAvailable); otherwise the listener gets the
        /// controller and the extensions, every product available to purchase.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.Products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            var store = new BillingStore(listener, builder.Products);
            listener.OnInitialized(store, store);
        }
    }
}
