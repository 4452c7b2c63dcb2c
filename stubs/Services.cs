// Stand-ins for the ad service (UnityEngine.Advertisements) and the store's billing service, which
// can't be reached here: each prints what it was asked. Billing answers every purchase unpaid;
// only a test's own call sets Billing.pays.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show(string placementId) => Debug.Log("Ad shown: " + placementId);
    }
}

namespace UnityEngine.Purchasing
{
    public static class Billing
    {
        internal static bool pays;

        /// <summary>True when the product was paid for.</summary>
        public static bool Purchase(string productId)
        {
            Debug.Log("Billing: " + productId + (pays ? " paid" : " not paid"));
            return pays;
        }
    }
}
