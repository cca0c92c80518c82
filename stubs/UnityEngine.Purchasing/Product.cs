// Stand-in for Unity IAP's product records (UnityEngine.Purchasing, not rebuilt): Product, ProductDefinition,
// PurchaseEventArgs. No purchase completes, so the stand-in never fills one in.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id
        {
            get { return null; }
        }

        public string storeSpecificId
        {
            get { return null; }
        }
    }

    public class Product
    {
        public ProductDefinition definition
        {
            get { return null; }
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct
        {
            get { return null; }
        }
    }
}
