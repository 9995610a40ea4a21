// Stand-in for Unity IAP's UnityEngine.Purchasing.StandardPurchasingModule: the platform's store module.
// Here it selects the billing stand-in (BillingStore).
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule _instance;

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            if (_instance == null)
            {
                _instance = new StandardPurchasingModule();
            }

            return _instance;
        }
    }
}
