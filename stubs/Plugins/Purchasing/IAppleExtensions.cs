// Stand-in for Unity IAP's UnityEngine.Purchasing.IAppleExtensions: the App Store's extension (restore).
using System;

namespace UnityEngine.Purchasing
{
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }
}
