/*
 * Backs the store panel: the Buy methods pass each purchase to the Purchaser singleton, and the
 * OnPurchase methods write the result to PlayerPrefs. After a purchase, the panel switches from
 * its first child to its second.
 */
using UnityEngine;

public class IAP : MonoBehaviour
{
    public GameObject iapPanel;
    public void OpenIAPPAnel()
    {
        iapPanel.SetActive(true);
        // Opening always resets the panel to its first child.
        iapPanel.transform.GetChild(0).gameObject.SetActive(true);
        iapPanel.transform.GetChild(1).gameObject.SetActive(false);
    }

    public void CloseIAPPAnel()
    {
        iapPanel.SetActive(false);
    }

    public void OnPurchaseRemoveAds()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        // With the AdsManager object destroyed, the ad checks in GameManager no longer show ads.
        Destroy(AdsManager.instance.gameObject);
        iapPanel.transform.GetChild(0).gameObject.SetActive(false);
        iapPanel.transform.GetChild(1).gameObject.SetActive(true);
    }

    public void OnPurchaseLevels()
    {
        // Sets both level keys to 14, the same cap MissionComplete uses for unlocking.
        PlayerPrefs.SetInt("LevelsUnlocked" + 0, 14);
        PlayerPrefs.SetInt("LevelsUnlocked" + 1, 14);
        iapPanel.transform.GetChild(0).gameObject.SetActive(false);
        iapPanel.transform.GetChild(1).gameObject.SetActive(true);
    }

    public void OnPurchaseVehicles()
    {
        for (int i = 0; i < 6; i++)
        {
            // Marks vehicles 0 to 5 as unlocked using keys of the form V<index>L.
            PlayerPrefs.SetInt("V" + i + "L", 1);
        }
        iapPanel.transform.GetChild(0).gameObject.SetActive(false);
        iapPanel.transform.GetChild(1).gameObject.SetActive(true);
        print("OnPurchaseVehicles");
    }

    /// <param name="coins">Coins gained on purchase</param>
    public void OnPurchaseCoins(int coins)
    {
        int playerCoins = PlayerPrefs.GetInt("PlayerCoins");
        playerCoins += coins;
        PlayerPrefs.SetInt("PlayerCoins", playerCoins);
        iapPanel.transform.GetChild(0).gameObject.SetActive(false);
        iapPanel.transform.GetChild(1).gameObject.SetActive(true);
        // Refreshes the coin display on the MainMenu object found in the scene.
        FindObjectOfType<MainMenu>().UpdateText();
        print("OnPurchaseCoins");
    }

    #region Purchase Calls
    public void BuyRemoveAds()
    {
        Purchaser.instance.BuyRemoveAds();
    }

    public void BuyLevels()
    {
        Purchaser.instance.BuyLevels();
    }

    public void BuyVehicles()
    {
        Purchaser.instance.BuyVehicles();
    }

    public void BuyCoins20000()
    {
        Purchaser.instance.BuyCoins20000();
    }

    public void BuyCoins50000()
    {
        Purchaser.instance.BuyCoins50000();
    }

    public void BuyCoins100000()
    {
        Purchaser.instance.BuyCoins100000();
    }
    #endregion
}
