// Stand-in for Unity IAP's UnityEngine.Purchasing.IStoreExtension: the base of store-specific extensions.
namespace UnityEngine.Purchasing
{
    public interface IStoreExtension
    {
    }
}
