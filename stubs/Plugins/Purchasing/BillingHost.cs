// Test hook of the billing stand-in (UnityEngine.Purchasing's BillingStore). Only example/ and tests/ use it;
// nothing in src/ or the stand-in sets Pays: billing answers unpaid unless a test's own call makes it pay.
using System.Collections.Generic;

namespace StandIn
{
    public static class BillingHost
    {
        /// <summary>
        /// False: every purchase fails with PaymentDeclined. True: purchases are paid and reach ProcessPurchase.
        /// </summary>
        public static bool Pays;

        /// <summary>
        /// The product id of every purchase started, in order.
        /// </summary>
        public static readonly List<string> PurchasesStarted = new List<string>();

        public static void Reset()
        {
            Pays = false;
            PurchasesStarted.Clear();
        }
    }
}
