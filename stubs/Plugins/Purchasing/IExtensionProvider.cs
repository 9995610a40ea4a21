// Stand-in for Unity IAP's UnityEngine.Purchasing.IExtensionProvider: hands out store-specific extensions.
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }
}
