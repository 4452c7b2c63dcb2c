/*
 * Sets up one bus-driving level from saved PlayerPrefs and handles its buttons and end-of-game
 * states. Awake reads the chosen bus, level and mode and spawns the bus. It then sets up either a
 * parking run (mode 1, with passengers, health and traffic amount by level) or a free drive. Last
 * it applies the saved control scheme and the lighting or weather. MissionComplete and MissionFail
 * share the isGameOver flag, so only the first of them to be called has any effect. Door moves the
 * run through its two stops using the count field, and the second stop ends the mission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public GameObject gameplay, pausePanel, missionCompletePanel, missionFailPanel, controlsPanel, instructionsPanel, iapPanel;
    public GameObject tiltTick, steeringTick, buttonsTick;
    public GameObject[] buses;
    public GameObject doorButton;
    public GameObject soldiers;
    [HideInInspector]
    public GameObject busInstance;
    public GameObject rain, snow;

    public Transform mapCam;
    public Transform trafficSpawner;
    public Transform startParkingPoint;
    [HideInInspector]
    public Transform endParkingPoint;
    public Transform[] endPoints;
    public Transform startPoint;

    public Light directionalLight;
    public Material daySkybox, nightSkybox;  
    private AudioSource hornAS;

    public Image healthBar, buttonsImage, steeringImage, tiltImage;
    public Text instructionsText;
    public RCC_Camera rccCam;

    /// <summary>
    /// Read once in Awake from PlayerPrefs; currentLevel indexes endPoints and also picks the
    /// difficulty band and the coin reward.
    /// </summary>
    int currentBus, currentLevel;
    /// <summary>
    /// Set by whichever end-game method runs first, so that the other one returns at once.
    /// </summary>
    bool isGameOver;
    /// <summary>
    /// Set only in mode 1, by level band: 5, 4 or 3.
    /// </summary>
    public int vehicleTotalHealth;
    public TSTrafficSpawner ts;

    /// <summary>
    /// Assigned in Awake, so each scene load points it at that scene's manager.
    /// </summary>
    public static GameManager instance;

    private void Awake()
    {
        // timeScale is global and survives scene loads, so without this, a restart or Home from
        // the pause panel (which set it to 0) would start the new scene frozen.
        Time.timeScale = 1;
        instance = this;
        isGameOver = false;
        currentBus = PlayerPrefs.GetInt("CurrentBus");
        currentLevel = PlayerPrefs.GetInt("CurrentLevel");
        int mode = PlayerPrefs.GetInt("Mode");
        // The saved bus index is used directly, so it must be within the buses array.
        busInstance = Instantiate(buses[currentBus], startPoint.position, startPoint.rotation);

        // In mode 1, levels 0-4 give 5 health and traffic amount 10, levels 5-9 give 4 and 15, and
        // levels 10-14 give 3 and 20; for example, level 7 gets 4 health and 15.
        if (mode == 1)
        {
            InstantiateParkingArea();
            instructionsPanel.SetActive(true);
            if (currentLevel >= 0 && currentLevel < 5)
            {
                vehicleTotalHealth = 5;
                ts.Amount = 10;
            }
            else if (currentLevel >= 5 && currentLevel < 10)
            {
                vehicleTotalHealth = 4;
                ts.Amount = 15;
            }
            else if (currentLevel >= 10 && currentLevel < 15)
            {
                vehicleTotalHealth = 3;
                ts.Amount = 20;
            }
        }
        else
        {
            // Any other mode removes the soldiers, the bus's BusController and the health bar,
            // hides the start stop, and opens the control picker straight away instead of the
            // instructions.
            Destroy(soldiers);
            Destroy(busInstance.GetComponent<BusController>());
            healthBar.transform.parent.gameObject.SetActive(false);
            startParkingPoint.gameObject.SetActive(false);
            controlsPanel.SetActive(true);
        }

        // Parenting the traffic spawner to the bus at its origin makes it move with the player.
        trafficSpawner.parent = busInstance.transform;
        trafficSpawner.localPosition = Vector3.zero;
        rccCam.playerCar = busInstance.transform;
        // Horn plays through the camera's AudioSource, not one on the bus.
        hornAS = rccCam.GetComponent<AudioSource>();
        healthBar.fillAmount = 1;
        // These run after the bus exists because the controls handlers schedule CloseControls,
        // which hands busInstance to the map.
        SetVehicleControls();
        SetGamePlay();
    }

    /// <summary>
    /// Stays 0 until Door is pressed at the start stop; every later press is treated as the end
    /// stop.
    /// </summary>
    [HideInInspector]
    public int count;

    void InstantiateParkingArea()
    {
        // endPoints needs an entry for each playable level index; the end stop is spawned hidden.
        endParkingPoint = Instantiate(endPoints[currentLevel]);
        endParkingPoint.gameObject.SetActive(false);
        ParkingPoint endPoint = endParkingPoint.GetComponent<ParkingPoint>();
        ParkingPoint startPointParking = startParkingPoint.GetComponent<ParkingPoint>();
        endPoint.passengers = new GameObject[startPointParking.passengers.Length];
        BusController bus = busInstance.GetComponent<BusController>();
        // Copies the bus's seat positions into the start stop, so the bus must have at least as
        // many passengersPos entries as the stop.
        for (int i = 0; i < startPointParking.passengersPos.Length; i++)
        {
            startPointParking.passengersPos[i] = bus.passengersPos[i];
        }
        // The end stop gets the same passenger object references, so both stops act on one group
        // of passengers.
        for (int i = 0; i < startPointParking.passengers.Length; i++)
        {
            endPoint.passengers[i] = startPointParking.passengers[i];
        }
    }

    void SetVehicleControls()
    {
        // A value of 0 selects buttons, 1 selects the steering wheel, and any other value selects
        // tilt.
        int control = PlayerPrefs.GetInt("Control");
        if (control == 0)
            Buttons();
        else if (control == 1)
            Steering();
        else
            Tilt();
    }
    void SetGamePlay()
    {
        // Type 0 gives the day skybox with white ambient light, 1 gives the night skybox with grey
        // ambient and no directional light, 2 adds rain and 3 adds snow; other values change
        // nothing.
        int type = PlayerPrefs.GetInt("Type");
        if (type == 0)
        {
            RenderSettings.ambientLight = Color.white;
            RenderSettings.skybox = daySkybox;
            directionalLight.intensity = 0.5f;
        }
        else if (type == 1)
        {
            RenderSettings.ambientLight = Color.grey;
            directionalLight.intensity = 0f;
            RenderSettings.skybox = nightSkybox;
        }
        else if (type == 2)
        {
            GameObject rainEffect = Instantiate(rain);
            // Weather effects are placed at the map camera and parented to it, so they follow it.
            rainEffect.transform.position = mapCam.position;
            rainEffect.transform.parent = mapCam;
        }
        else if (type == 3)
        {
            GameObject snowEffect = Instantiate(snow);
            snowEffect.transform.position = mapCam.position;
            snowEffect.transform.parent = mapCam;
        }

    }

    #region End Game Situations
    public void MissionComplete()
    {
        if (isGameOver)
            return;

        isGameOver = true;
        gameplay.SetActive(false);

        // Unlock next level
        int currentEnv = PlayerPrefs.GetInt("Env");
        int unlockedLevels = PlayerPrefs.GetInt("LevelsUnlocked" + currentEnv);
        // Unlocks only when this level is the newest one and the cap of 14 has not been reached;
        // for example, with 3 unlocked, finishing level 3 gives 4, while replaying level 1 leaves
        // it at 3.
        if (unlockedLevels < 14 && currentLevel >= unlockedLevels)
        {
            unlockedLevels++;
            PlayerPrefs.SetInt("LevelsUnlocked" + currentEnv, unlockedLevels);
        }

        //Add player coins 
        int coins = PlayerPrefs.GetInt("PlayerCoins");
        // The reward grows with the level; for example, level 0 pays 500 and level 4 pays 2500.
        coins = coins + (currentLevel + 1) * 500;
        PlayerPrefs.SetInt("PlayerCoins", coins);

        StartCoroutine(MissionCompleteCoroutine());
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so a pause stretches these delays.
    /// </summary>
    IEnumerator MissionCompleteCoroutine()
    {
        yield return new WaitForSeconds(5);
        rccCam.enabled = false;
        rccCam.GetComponent<RotateAroundCam>().enabled = true;
        yield return new WaitForSeconds(2);
        missionCompletePanel.SetActive(true);
        // Unity's object test is false once the AdsManager object has been destroyed, as IAP does
        // when ads are removed.
        if (AdsManager.instance)
        {
            AdsManager.instance.ShowBanner();
            AdsManager.instance.ShowInterstitial(0);
        }
    }

    public void MissionFail()
    {
        if (isGameOver)
            return;

        isGameOver = true;
        gameplay.SetActive(false);
        StartCoroutine(MissionFailCoroutine());
    }

    IEnumerator MissionFailCoroutine()
    {
        yield return new WaitForSeconds(3);
        missionFailPanel.SetActive(true);
        if (AdsManager.instance)
        {
            AdsManager.instance.ShowBanner();
            AdsManager.instance.ShowInterstitial(0);
        }
    }
    #endregion

    #region Buttons
    public void Pause()
    {
        Time.timeScale = 0;
        pausePanel.SetActive(true);
        gameplay.SetActive(false);
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
        if (AdsManager.instance)
            AdsManager.instance.ShowInterstitial(1);
    }
    public void Resume()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        gameplay.SetActive(true);
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
    }
    public void Home()
    {
        SceneManager.LoadScene("home");
        // LoadScene takes effect after the current frame, so the click sound and ad call below
        // still run.
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
        if (AdsManager.instance)
            AdsManager.instance.ShowInterstitial(2);
    }
    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
    }
    public void Next()
    {
        // At level 14 the level number is not raised, so Next reloads the same level.
        if (currentLevel < 14)
            PlayerPrefs.SetInt("CurrentLevel", currentLevel + 1);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
    }
    public void Door()
    {
        // The first press drops passengers at the start stop and hides its map marker; any later
        // press handles the end stop and completes the mission.
        if (count == 0)
        {
            startParkingPoint.gameObject.SetActive(false);
            startParkingPoint.GetComponent<ParkingPoint>().EnablePassengers();
            startParkingPoint.GetComponent<MapMarker>().hide();
            count++;
        }
        else
        {
            endParkingPoint.gameObject.SetActive(false);
            endParkingPoint.GetComponent<ParkingPoint>().EnablePassengers();
            MissionComplete();
        }
        // Both branches open the door, hide the button and start the bus's ResumeBus coroutine.
        busInstance.GetComponent<BusController>().doorAnimator.SetBool("OpenDoor", true);
        doorButton.SetActive(false);
        StartCoroutine(busInstance.GetComponent<BusController>().ResumeBus());
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
    }   
    public void Horn()
    {
        hornAS.Play();
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
    }
    
    /// <summary>
    /// Also called from Awake through SetVehicleControls, which saves the same value back and plays
    /// a click at scene start.
    /// </summary>
    public void Buttons()
    {
        PlayerPrefs.SetInt("Control", 0);
        RCC_Settings.Instance.useAccelerometerForSteering = false;
        RCC_Settings.Instance.useSteeringWheelForSteering = false;
        buttonsTick.SetActive(true);
        tiltTick.SetActive(false);
        steeringTick.SetActive(false);
        // Invoke runs on scaled time, so the control panel closes one second after the choice
        // unless the game is paused.
        Invoke("CloseControls", 1);
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
    }
    public void Steering()
    {
        PlayerPrefs.SetInt("Control", 1);
        RCC_Settings.Instance.useAccelerometerForSteering = false;
        RCC_Settings.Instance.useSteeringWheelForSteering = true;
        steeringTick.SetActive(true);
        buttonsTick.SetActive(false);
        tiltTick.SetActive(false);
        Invoke("CloseControls", 1);
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
    }
    public void Tilt()
    {
        PlayerPrefs.SetInt("Control", 2);
        RCC_Settings.Instance.useAccelerometerForSteering = true;
        RCC_Settings.Instance.useSteeringWheelForSteering = false;
        tiltTick.SetActive(true);
        steeringTick.SetActive(false);
        buttonsTick.SetActive(false);
        Invoke("CloseControls", 1);
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
    }
    public void CloseControls()
    {
        controlsPanel.SetActive(false);
        // The map starts following the bus only after a control scheme is chosen.
        MapCanvasController.Instance.playerTransform = busInstance.transform;
    }
    public void CloseInstructions()
    {
        instructionsPanel.SetActive(false);
        // In parking mode the instructions lead into the control picker.
        controlsPanel.SetActive(true);
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
    }
    public void OpenStore()
    {
        iapPanel.SetActive(true);
    }
    #endregion

}
