// Stand-in for Unity IAP's product records (UnityEngine.Purchasing, not rebuilt): Product, ProductDefinition, PurchaseEventArgs.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        private string m_id;

        internal ProductDefinition(string id)
        {
            m_id = id;
        }

        public string id
        {
            get { return m_id; }
        }

        public string storeSpecificId
        {
            get { return m_id; }
        }
    }

    public class Product
    {
        private ProductDefinition m_definition;

        internal Product(ProductDefinition definition)
        {
            m_definition = definition;
        }

        public ProductDefinition definition
        {
            get { return m_definition; }
        }
    }

    public class PurchaseEventArgs
    {
        private Product m_purchasedProduct;

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            m_purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct
        {
            get { return m_purchasedProduct; }
        }
    }
}
