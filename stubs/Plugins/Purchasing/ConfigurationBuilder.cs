// Stand-in for Unity IAP's UnityEngine.Purchasing.ConfigurationBuilder: takes the store modules and collects the
// product definitions that UnityPurchasing.Initialize registers with the store. Every module leads to the one
// billing stand-in, so the modules are not kept.
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> _products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        internal IList<ProductDefinition> Products
        {
            get { return _products; }
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// A product id added twice keeps its first definition, as the store knows each id once.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (_products.Exists(p => p.id == id))
            {
                return this;
            }

            _products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }
}
