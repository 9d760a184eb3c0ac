// Stand-in for the Unity IAP store (not its code): there is no store here, so every purchase
// answers unpaid. Only a test's own call (PaidByTest) makes the store answer paid.
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public class Product
    {
        public string id;
    }

    public enum PurchaseFailureReason { PaymentDeclined }

    public class IAPButton : MonoBehaviour
    {
        public static bool PaidByTest;
        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();

        public void Purchase()
        {
            var product = new Product { id = productId };
            if (PaidByTest)
            {
                Debug.Log("Store: " + productId + " purchased");
                onPurchaseComplete.Invoke(product);
                return;
            }
            Debug.Log("Store: " + productId + " not paid");
            onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
