// Stand-in for the in-app billing service (not on this machine): the built-in store always answers
// unpaid; a test may put its own store into Billing.Store.
using UnityEngine;

public interface IBillingStore
{
    bool Purchase(string productId);
}

public static class Billing
{
    public static IBillingStore Store = new UnpaidStore();

    public static bool Buy(string productId)
    {
        bool paid = Store.Purchase(productId);
        Debug.Log("Billing: " + productId + (paid ? " paid" : " unpaid"));
        return paid;
    }

    private sealed class UnpaidStore : IBillingStore
    {
        public bool Purchase(string productId)
        {
            return false;
        }
    }
}
