/*
 * Drives a vehicle-selection screen that shows one spinning vehicle at a time and eases four stat
 * bars toward that vehicle's values. The player can buy a locked vehicle with coins saved in
 * PlayerPrefs, then go on to a scene or to level selection. BusNumber is the shared index into
 * Busues, VehicalPrices and the four stat arrays. Lock state is saved per index as V{n}L keys,
 * where a non-zero value means unlocked. Awake sizes isLocked, OnEnable fills it from those keys
 * and shows the selected vehicle, and OnDisable hides that vehicle again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VehicalSelection : MonoBehaviour {



    public GameObject insufficent;
    public GameObject levelSelection;
    public GameObject gameplaySelection;
    public GameObject loadingPanel;
    public GameObject iapPanel;
    /// <summary>
    /// One display object per vehicle, indexed by BusNumber, and only the selected one is kept
    /// active. Its length sets the size of isLocked in Awake.
    /// </summary>
    public GameObject[] Busues = new GameObject[] { };

    public Text userCoinsText;
    /// <summary>
    /// Coin cost per vehicle index. It is shown in priceTxt and compared with the saved coin total
    /// in OnclickBuy.
    /// </summary>
    public int[] VehicalPrices = new int[] { };
    /// <summary>
    /// Its parent object acts as the price display: it is shown while the selected vehicle is
    /// locked and hidden once that vehicle is unlocked.
    /// </summary>
    public Text priceTxt;
    string lockKey = string.Empty;

    public Button rainButton;
    public Button snowButton;
    public Button nightButton;

    public Image speedImage;
    public Image brakeImage;
    public Image handlingImage;
    public Image powerImage;
    /// <summary>
    /// Target fill amounts per vehicle index for the four stat bars. Update eases each bar toward
    /// its entry, so each array needs an entry for every reachable BusNumber.
    /// </summary>
    public float[] speedArr;
    public float[] brakeArr;
    public float[] handlingArr;
    public float[] powerArr;

    public GameObject Lock, UnlockBtn, playbtn, gerage;

    /// <summary>
    /// Cached coin total, loaded in Awake and reloaded from PlayerPrefs at each purchase.
    /// </summary>
    private int playercoins;
    bool Greater, lesser, Inc, Dec;
    public int BusNumber;

    /// <summary>
    /// Lock flag per vehicle index, rebuilt from the V{n}L keys each time the panel is enabled.
    /// Left and Right read these flags, while OnClickLeft and OnClickRight read the keys directly.
    /// </summary>
    public bool[] isLocked;

    void Awake()
    {
        // A missing PlayerCoins key reads as 0.
        playercoins = PlayerPrefs.GetInt("PlayerCoins");
        userCoinsText.text = playercoins.ToString();
        isLocked = new bool[Busues.Length];
        isLocked[0] = false;
    }
    void OnEnable()
    {
        // Starts at 1 because bus 0 is always unlocked. A missing "V{n}L" key reads as 0, so a bus
        // counts as locked until its key holds a non-zero value.
        for(int i = 1;i<isLocked.Length;i++)
        {
            if (PlayerPrefs.GetInt("V" + i + "L") == 0)
            {
                isLocked[i] = true;
            }
            else
            {
                isLocked[i] = false;
            }
        }
        // Only the lock icon and unlock button are set here. The play button and price display
        // keep whatever state they already had.
        if (isLocked[BusNumber])
        {
            Lock.SetActive(true);
            UnlockBtn.SetActive(true);
        }
        else
        {
            Lock.SetActive(false);
            UnlockBtn.SetActive(false);
        }
        gerage.SetActive(true);
        Busues[BusNumber].SetActive(true);
    }
    void OnDisable()
    {
        gerage.SetActive(true);
        // Hides the selected vehicle while the panel is off, and OnEnable shows it again.
        Busues[BusNumber].SetActive(false);
    }



    void Update()
    {

        // Spins the selected vehicle around its vertical axis at 50 degrees per second.
        Busues[BusNumber].transform.Rotate(0, 50 * Time.deltaTime, 0);

        // The two tests together reduce to "fill above target + 0.015". A bar therefore moves down
        // 0.01 per frame until it is within 0.015 above its target; for example, going from 0.8
        // toward 0.5 it stops at about 0.51.
        if (speedImage.fillAmount > speedArr[BusNumber] && speedImage.fillAmount > speedArr[BusNumber] + 0.015f)
        {
            speedImage.fillAmount -= 0.01f;
        }
        else if (speedImage.fillAmount < speedArr[BusNumber] && speedImage.fillAmount < speedArr[BusNumber] + 0.015f)
        {
            speedImage.fillAmount += 0.01f;       
        }
        // The brake, handling and power bars below follow the same rule, each with its own array.
        if (brakeImage.fillAmount > brakeArr[BusNumber] && brakeImage.fillAmount > brakeArr[BusNumber] + 0.015f)
        {
            brakeImage.fillAmount -= 0.01f;
        }

        else if (brakeImage.fillAmount < brakeArr[BusNumber] && brakeImage.fillAmount < brakeArr[BusNumber] + 0.015f)
        {
            brakeImage.fillAmount += 0.01f;

        }

        if (handlingImage.fillAmount > handlingArr[BusNumber] && handlingImage.fillAmount > handlingArr[BusNumber] + 0.015f)
        {
            handlingImage.fillAmount -= 0.01f;
        }

        else if (handlingImage.fillAmount < handlingArr[BusNumber] && handlingImage.fillAmount < handlingArr[BusNumber] + 0.015f)
        {
            handlingImage.fillAmount += 0.01f;

        }

        if (powerImage.fillAmount > powerArr[BusNumber] && powerImage.fillAmount > powerArr[BusNumber] + 0.015f)
        {
            powerImage.fillAmount -= 0.01f;
        }

        else if (powerImage.fillAmount < powerArr[BusNumber] && powerImage.fillAmount < powerArr[BusNumber] + 0.015f)
        {
            powerImage.fillAmount += 0.01f;

        }

    }

    public void OnClickNext()
    {
        // Saved before either branch, so CurrentBus holds the selection whichever path is taken.
        PlayerPrefs.SetInt("CurrentBus", BusNumber);
        // Mode 0 loads a gameplay scene straight away, chosen by Env: 0 gives WilsonHills and any
        // other value gives WhiteMountain. Any other Mode hides this panel and opens level
        // selection instead. Missing keys read as 0.
        if (PlayerPrefs.GetInt("Mode") == 0)
        {
            // The loading panel is shown before the asynchronous load starts, so it is visible
            // while the scene loads.
            loadingPanel.SetActive(true);
            if(PlayerPrefs.GetInt("Env") == 0)
            {
                SceneManager.LoadSceneAsync("WilsonHills");
            }
            else
            {
                SceneManager.LoadSceneAsync("WhiteMountain");
            }
            
        }
        else
        {
            this.gameObject.SetActive(false);
            levelSelection.SetActive(true);
        }
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
    }
    public void OnClickBack()
    {
        gameObject.SetActive(false);
        gameplaySelection.SetActive(true);
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);

    }

    public void Left()
    {
        // Left and Right step through vehicles using the cached isLocked flags and, unlike
        // OnClickLeft and OnClickRight, play no click sound. Index 0 is the lower bound.
        if (BusNumber == 0)
            return;
        Busues[BusNumber].SetActive(false);
        BusNumber = BusNumber - 1;
        Busues[BusNumber].SetActive(true);
        priceTxt.text = VehicalPrices[BusNumber].ToString();
        if (isLocked[BusNumber])
        {
            priceTxt.transform.parent.gameObject.SetActive(true);
            Lock.SetActive(true);
            UnlockBtn.SetActive(true);
            playbtn.SetActive(false);
        }
        else
        {
            priceTxt.transform.parent.gameObject.SetActive(false);
            Lock.SetActive(false);
            UnlockBtn.SetActive(false);
            playbtn.SetActive(true);
        }
    }
    public void Right()
    {
        // The upper bound is the fixed index 5, not Busues.Length - 1, so the vehicle arrays need
        // at least six entries.
        if (BusNumber == 5)
            return;
        Busues[BusNumber].SetActive(false);
        BusNumber = BusNumber + 1;
        Busues[BusNumber].SetActive(true);
        priceTxt.text = VehicalPrices[BusNumber].ToString();
        if (isLocked[BusNumber])
        {
            priceTxt.transform.parent.gameObject.SetActive(true);
            Lock.SetActive(true);
            UnlockBtn.SetActive(true);
            playbtn.SetActive(false);
        }
        else
        {
            Lock.SetActive(false);
            UnlockBtn.SetActive(false);
            priceTxt.transform.parent.gameObject.SetActive(false);
            playbtn.SetActive(true);
        }
    }
    public void OnClickLeft()
    {

        // The click sound plays even when the index is already 0 and nothing moves.
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);

        // At index 0 nothing moves: only the lock icon is hidden and the price refreshed.
        if (BusNumber == 0)
        {
            Lock.SetActive(false);
            priceTxt.text = VehicalPrices[BusNumber].ToString();
        }
        else if (BusNumber == 1)
        {
            Busues[BusNumber].SetActive(false);
            BusNumber = BusNumber - 1;
            Busues[BusNumber].SetActive(true);
            lockKey = "V" + BusNumber + "L";
            Lock.SetActive(false);
            UnlockBtn.SetActive(false);
            priceTxt.transform.parent.gameObject.SetActive(false);
            playbtn.SetActive(true);
            priceTxt.text = VehicalPrices[BusNumber].ToString();
        }
        else if (BusNumber == 2)
        {
            Busues[BusNumber].SetActive(false);
            BusNumber = BusNumber - 1;
            Busues[BusNumber].SetActive(true);
            lockKey = "V" + BusNumber + "L";
            if (PlayerPrefs.GetInt(lockKey) == 0)
            {
                priceTxt.transform.parent.gameObject.SetActive(true);
                Lock.SetActive(true);
                UnlockBtn.SetActive(true);
                playbtn.SetActive(false);
            }
            else
            {
                Lock.SetActive(false);
                UnlockBtn.SetActive(false);
                priceTxt.transform.parent.gameObject.SetActive(false);
                playbtn.SetActive(true);
            }
            priceTxt.text = VehicalPrices[BusNumber].ToString();
        }
        else if (BusNumber == 3)
        {
            Busues[BusNumber].SetActive(false);
            BusNumber = BusNumber - 1;
            Busues[BusNumber].SetActive(true);
            lockKey = "V" + BusNumber + "L";
            if (PlayerPrefs.GetInt(lockKey) == 0)
            {
                priceTxt.transform.parent.gameObject.SetActive(true);
                Lock.SetActive(true);
                UnlockBtn.SetActive(true);
                playbtn.SetActive(false);
            }
            else
            {
                Lock.SetActive(false);
                UnlockBtn.SetActive(false);
                priceTxt.transform.parent.gameObject.SetActive(false);
                playbtn.SetActive(true);
            }
            priceTxt.text = VehicalPrices[BusNumber].ToString();
        }
        else if (BusNumber == 4)
        {
            Busues[BusNumber].SetActive(false);
            BusNumber = BusNumber - 1;
            Busues[BusNumber].SetActive(true);
            lockKey = "V" + BusNumber + "L";
            if (PlayerPrefs.GetInt(lockKey) == 0)
            {
                priceTxt.transform.parent.gameObject.SetActive(true);
                Lock.SetActive(true);
                UnlockBtn.SetActive(true);
                playbtn.SetActive(false);
            }
            else
            {
                Lock.SetActive(false);
                UnlockBtn.SetActive(false);
                priceTxt.transform.parent.gameObject.SetActive(false);
                playbtn.SetActive(true);
            }
            priceTxt.text = VehicalPrices[BusNumber].ToString();
        }
        else if (BusNumber == 5)
        {
            Busues[BusNumber].SetActive(false);
            BusNumber = BusNumber - 1;
            Busues[BusNumber].SetActive(true);
            lockKey = "V" + BusNumber + "L";
            if (PlayerPrefs.GetInt(lockKey) == 0)
            {
                priceTxt.transform.parent.gameObject.SetActive(true);
                Lock.SetActive(true);
                UnlockBtn.SetActive(true);
                playbtn.SetActive(false);
            }
            else
            {
                Lock.SetActive(false);
                UnlockBtn.SetActive(false);
                priceTxt.transform.parent.gameObject.SetActive(false);
                playbtn.SetActive(true);
            }
            priceTxt.text = VehicalPrices[BusNumber].ToString();
        }

    }
    public void OnClickRight()
    {
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
        // Indexes 0 to 4 each step up by one and read the new index's V{n}L key, as OnClickLeft
        // does. At 5 only the price text is refreshed, so 5 is the last reachable vehicle.
        if (BusNumber == 0)
        {
            Busues[BusNumber].SetActive(false);
            BusNumber = BusNumber + 1;
            Busues[BusNumber].SetActive(true);
            lockKey = "V" + BusNumber + "L";
            if (PlayerPrefs.GetInt(lockKey) == 0)
            {
                priceTxt.transform.parent.gameObject.SetActive(true);
                Lock.SetActive(true);
                UnlockBtn.SetActive(true);
                playbtn.SetActive(false);
            }
            else
            {
                Lock.SetActive(false);
                UnlockBtn.SetActive(false);
                priceTxt.transform.parent.gameObject.SetActive(false);
                playbtn.SetActive(true);
            }
            priceTxt.text = VehicalPrices[BusNumber].ToString();
        }
        else if (BusNumber == 1)
        {
            Busues[BusNumber].SetActive(false);
            BusNumber = BusNumber + 1;
            Busues[BusNumber].SetActive(true);
            lockKey = "V" + BusNumber + "L";
            if (PlayerPrefs.GetInt(lockKey) == 0)
            {
                priceTxt.transform.parent.gameObject.SetActive(true);
                Lock.SetActive(true);
                UnlockBtn.SetActive(true);
                playbtn.SetActive(false);
            }
            else
            {
                Lock.SetActive(false);
                UnlockBtn.SetActive(false);
                priceTxt.transform.parent.gameObject.SetActive(false);
                playbtn.SetActive(true);
            }
            priceTxt.text = VehicalPrices[BusNumber].ToString();
        }
        else if (BusNumber == 2)
        {
            Busues[BusNumber].SetActive(false);
            BusNumber = BusNumber + 1;
            Busues[BusNumber].SetActive(true);
            lockKey = "V" + BusNumber + "L";
            if (PlayerPrefs.GetInt(lockKey) == 0)
            {
                priceTxt.transform.parent.gameObject.SetActive(true);
                Lock.SetActive(true);
                UnlockBtn.SetActive(true);
                playbtn.SetActive(false);
            }
            else
            {
                Lock.SetActive(false);
                UnlockBtn.SetActive(false);
                priceTxt.transform.parent.gameObject.SetActive(false);
                playbtn.SetActive(true);
            }
            priceTxt.text = VehicalPrices[BusNumber].ToString();
        }
        else if (BusNumber == 3)
        {
            Busues[BusNumber].SetActive(false);
            BusNumber = BusNumber + 1;
            Busues[BusNumber].SetActive(true);
            lockKey = "V" + BusNumber + "L";
            if (PlayerPrefs.GetInt(lockKey) == 0)
            {
                priceTxt.transform.parent.gameObject.SetActive(true);
                Lock.SetActive(true);
                UnlockBtn.SetActive(true);
                playbtn.SetActive(false);
            }
            else
            {
                Lock.SetActive(false);
                UnlockBtn.SetActive(false);
                priceTxt.transform.parent.gameObject.SetActive(false);
                playbtn.SetActive(true);
            }
            priceTxt.text = VehicalPrices[BusNumber].ToString();
        }
        else if (BusNumber == 4)
        {
            Busues[BusNumber].SetActive(false);
            BusNumber = BusNumber + 1;
            Busues[BusNumber].SetActive(true);
            lockKey = "V" + BusNumber + "L";
            if (PlayerPrefs.GetInt(lockKey) == 0)
            {
                priceTxt.transform.parent.gameObject.SetActive(true);
                Lock.SetActive(true);
                UnlockBtn.SetActive(true);
                playbtn.SetActive(false);
            }
            else
            {
                Lock.SetActive(false);
                UnlockBtn.SetActive(false);
                priceTxt.transform.parent.gameObject.SetActive(false);
                playbtn.SetActive(true);
            }
            priceTxt.text = VehicalPrices[BusNumber].ToString();
        }
        else if (BusNumber == 5)
        {
            priceTxt.text = VehicalPrices[BusNumber].ToString();
        }

    }

    public void OnclickBuy()
    {
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
        // The balance is reread from PlayerPrefs instead of taken from the cached field, so coins
        // saved elsewhere since Awake are counted.
        playercoins = PlayerPrefs.GetInt("PlayerCoins");
        // An exact balance is enough: with 750 coins and a price of 750 the purchase goes through
        // and leaves 0.
        if (playercoins >= VehicalPrices[BusNumber])
        {
            playercoins = playercoins - VehicalPrices[BusNumber];
            PlayerPrefs.SetInt("PlayerCoins", playercoins);
            // Writing 1 marks this vehicle unlocked for later key reads. isLocked is not changed
            // here and only picks this up when OnEnable runs again, so until then Left and Right
            // still see the old flag.
            PlayerPrefs.SetInt("V" + BusNumber + "L", 1);
            userCoinsText.text = playercoins.ToString();
            Lock.SetActive(false);
            UnlockBtn.SetActive(false);
            priceTxt.transform.parent.gameObject.SetActive(false);
            playbtn.SetActive(true);
        }
        else
        {
            // When the balance is short, nothing is deducted or saved; only the insufficent panel
            // is shown.
            insufficent.SetActive(true);
        }

    }

    
    public void OnClickStore()
    {
        // Only activates iapPanel, and userCoinsText is not refreshed here. OnclickBuy rereads the
        // saved balance at purchase time.
        iapPanel.SetActive(true);
    }
}
