// Stand-in for Unity IAP (UnityEngine.Purchasing, not rebuilt): Initialize reports a store that never completes a purchase.

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule s_instance;

        internal StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            if (s_instance == null)
            {
                s_instance = new StandardPurchasingModule();
            }
            return s_instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // The store answers at once that it is ready; its controller is never asked to buy, and
        // ProcessPurchase is never called, so nothing is ever paid.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new StoreController(), new ExtensionProvider());
        }

        private class StoreController : IStoreController
        {
        }

        private class ExtensionProvider : IExtensionProvider
        {
        }
    }
}
