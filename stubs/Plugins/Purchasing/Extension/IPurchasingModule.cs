// Stand-in for Unity IAP's UnityEngine.Purchasing.Extension.IPurchasingModule: a store module handed to
// ConfigurationBuilder.Instance. Here every module leads to the one billing stand-in (BillingStore), so the
// interface carries no members.
namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}
