// Stand-in for Unity IAP's UnityEngine.Purchasing.ProductCollection: the started store's products by id.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly Dictionary<string, Product> _byId = new Dictionary<string, Product>();

        internal ProductCollection(IEnumerable<Product> products)
        {
            foreach (var product in products)
            {
                _byId[product.definition.id] = product;
            }
        }

        /// <summary>
        /// Null for an id the store was not given.
        /// </summary>
        public Product WithID(string id)
        {
            Product product;
            _byId.TryGetValue(id, out product);
            return product;
        }
    }
}
