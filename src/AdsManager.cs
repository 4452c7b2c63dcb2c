using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    private void Awake()
    {
        // Ads bought away stay away: the manager removes itself, so AdsManager.instance tests false.
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    public void ShowBanner()
    {
        Advertisement.Show("banner");
    }

    public void ShowInterstitial(int placement)
    {
        Advertisement.Show("interstitial" + placement);
    }
}
