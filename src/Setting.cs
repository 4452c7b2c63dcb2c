/*
 * Restores the saved steering-control and sound choices from PlayerPrefs when the scene starts,
 * and lets UI buttons change them. Start replays each saved choice by calling the same public
 * handlers the buttons use, so every handler updates the on-screen objects and also writes its
 * value back. The three control handlers keep exactly one tick active and set the two RCC_Settings
 * steering flags to match. The two sound handlers set the global AudioListener volume to 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class setting : MonoBehaviour
{

    public GameObject SoundOn, SoundOf, OnClickUI, OnClickSteering, OnClickTilt;
    public GameObject UITick, SteeringTick, TiltTick;

    void Start()
    {
        // A missing Control key reads as 0, so the first run selects the first mode. A stored
        // value outside 0–2 leaves the ticks and flags as they were set in the scene.
        if (PlayerPrefs.GetInt("Control") == 0)
        {
            OnClickUiButton();
        }
        else if (PlayerPrefs.GetInt("Control") == 1)
        {
            OnClickSteeringButton();
        }
        else if (PlayerPrefs.GetInt("Control") == 2)
        {
            OnClickTiltButton();
        }

        // Sound value 0 means full volume, and a missing key also reads as 0. Any other value
        // leaves the volume untouched.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            OnClickSoundon();
        }
        else if (PlayerPrefs.GetInt("Sound") == 1)
        {
            OnClickSoundof();
        }
    }


    void Update()
    {

    }

    public void OnClickUiButton()
    {
        UITick.SetActive(true);
        SteeringTick.SetActive(false);
        TiltTick.SetActive(false);
        PlayerPrefs.SetInt("Control", 0);
        RCC_Settings.Instance.useAccelerometerForSteering = false;
        RCC_Settings.Instance.useSteeringWheelForSteering = false;
    }

    public void OnClickSteeringButton()
    {
        UITick.SetActive(false);
        SteeringTick.SetActive(true);
        TiltTick.SetActive(false);
        PlayerPrefs.SetInt("Control", 1);
        RCC_Settings.Instance.useAccelerometerForSteering = false;
        RCC_Settings.Instance.useSteeringWheelForSteering = true;
    }

    public void OnClickTiltButton()
    {
        UITick.SetActive(false);
        SteeringTick.SetActive(false);
        TiltTick.SetActive(true);
        PlayerPrefs.SetInt("Control", 2);
        RCC_Settings.Instance.useAccelerometerForSteering = true;
        RCC_Settings.Instance.useSteeringWheelForSteering = false;
    }

    public void OnClickSoundon()
    {
        SoundOf.SetActive(true);
        SoundOn.SetActive(false);
        AudioListener.volume = 1f;
        PlayerPrefs.SetInt("Sound", 0);

    }
    public void OnClickSoundof()
    {
        SoundOf.SetActive(false);
        SoundOn.SetActive(true);
        AudioListener.volume = 0f;
        PlayerPrefs.SetInt("Sound", 1);
    }
}
