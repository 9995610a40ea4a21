// Stand-in for Unity IAP's UnityEngine.Purchasing.Product: a product the started store knows.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        internal Product(ProductDefinition definition, bool availableToPurchase)
        {
            this.definition = definition;
            this.availableToPurchase = availableToPurchase;
        }

        public ProductDefinition definition { get; private set; }

        public bool availableToPurchase { get; private set; }
    }
}
