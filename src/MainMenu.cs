using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game setup: shows the coins and saves the choices that the garage, level selection and map read:
/// Mode (0 free drive, 1 career), Env (0 WilsonHills, 1 WhiteMountain) and Type (0 day, 1 night,
/// 2 rain, 3 snow).
/// </summary>
public class MainMenu : MonoBehaviour
{
    public GameObject gameplaySelection, vehicalSelection;
    public Text coinsText;

    void Start()
    {
        UpdateText();
    }

    public void UpdateText()
    {
        coinsText.text = PlayerPrefs.GetInt("PlayerCoins").ToString();
    }

    public void OnClickMode(int mode)
    {
        PlayerPrefs.SetInt("Mode", mode);
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
    }

    public void OnClickEnv(int env)
    {
        PlayerPrefs.SetInt("Env", env);
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
    }

    public void OnClickType(int type)
    {
        PlayerPrefs.SetInt("Type", type);
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
    }

    public void OnClickNext()
    {
        gameplaySelection.SetActive(false);
        vehicalSelection.SetActive(true);
        SoundManager.instance.PlayOneShotClip(SoundManager.instance.buttonClickClip);
    }
}
