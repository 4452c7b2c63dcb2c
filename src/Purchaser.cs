/*
 * Links store buttons to billing: each Buy method calls Billing.Purchase with one product id and,
 * only on true, has the scene's IAP grant it; coin packs build the id from the amount, so 50000
 * gives "coins50000".
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour
{
    public static Purchaser instance;

    private void Awake()
    {
        instance = this;
    }

    public void BuyRemoveAds()
    {
        if (Billing.Purchase("removeads"))
            FindObjectOfType<IAP>().OnPurchaseRemoveAds();
    }

    public void BuyLevels()
    {
        if (Billing.Purchase("unlockalllevels"))
            FindObjectOfType<IAP>().OnPurchaseLevels();
    }

    public void BuyVehicles()
    {
        if (Billing.Purchase("unlockallvehicles"))
            FindObjectOfType<IAP>().OnPurchaseVehicles();
    }

    public void BuyCoins20000()
    {
        BuyCoins(20000);
    }

    public void BuyCoins50000()
    {
        BuyCoins(50000);
    }

    public void BuyCoins100000()
    {
        BuyCoins(100000);
    }

    void BuyCoins(int coins)
    {
        if (Billing.Purchase("coins" + coins))
            FindObjectOfType<IAP>().OnPurchaseCoins(coins);
    }
}
