// Stand-in for the store (UnityEngine.Purchasing). A billing service is not rebuilt: every purchase
// answers unpaid (the purchase fails); only a test's own call setting answerPaid makes it paid.
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete }

    public class Product
    {
        public string id;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreListener
    {
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public static class Store
    {
        public static bool answerPaid;
        public static void InitiatePurchase(string productId, IStoreListener listener)
        {
            var product = new Product { id = productId };
            if (answerPaid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
