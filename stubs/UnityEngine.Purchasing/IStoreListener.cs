// Stand-in for Unity IAP's listener side (UnityEngine.Purchasing, not rebuilt): the interfaces and enums the store and its listener exchange.
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public interface IStoreController
    {
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }
}
