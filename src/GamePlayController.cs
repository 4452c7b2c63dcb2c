/*
 * Runs a timed sequence of missions for a spawned bus. Start reads the mission and vehicle indexes
 * from PlayerPrefs. Update counts the clock down and polls public static flags that any script can
 * raise to move to the next stop or finish the mission. Failing or completing freezes play with a
 * tiny timeScale and shows a panel, and the button handlers continue, pause or reload.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GamePlayController : MonoBehaviour 
{
	public GameObject[] Missions = new GameObject[0];
	public GameObject[] BusStops = new GameObject[0];
	public RCC_Camera MainCamera;
	public GameObject[] Bus = new GameObject[0];
	public GameObject[] StartP = new GameObject[0];

	public GameObject CurrentBus;
	public GameObject next;

	public GameObject ITSSpawner;

	public Text TimeTxt;
	public Text Earning;
	public Text timecost;

	public GameObject Pause;
	public GameObject LevelFailed;
	public GameObject Levelcomplete;
	public GameObject gameplay;

	/// <summary>
	/// Counts down in Update and is reset to 70 by OnClickNext.
	/// </summary>
	private float MissionTime = 65;
	private int CurrentMission = 1;
	private int CurrentVehical = 1;


	/// <summary>
	/// Static flags outlive scene reloads; Start resets only MissionFailed.
	/// </summary>
	public static  bool MissionComplete;
	public static bool ShowNextStop=false;
	public static bool MissionFailed;

	void OnEnable()
	{
		MainCamera = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<RCC_Camera>();
	}//End of the enable function

	void Start () 
	{
		// A Sound value of 0 unmutes and 1 mutes; any other value leaves the volume as it was.
		if (PlayerPrefs.GetInt ("Sound") == 0) {
			AudioListener.volume = 1;
		} else if (PlayerPrefs.GetInt ("Sound") == 1) {
			AudioListener.volume = 0;
		}
		MissionFailed = false;
		CurrentMission = PlayerPrefs.GetInt ("SM");
		CurrentVehical = PlayerPrefs.GetInt ("SV");

		Time.timeScale = 1;

		// The saved mission and vehicle values index Bus, StartP and Missions directly, so they
		// must be in range.
		if (CurrentMission == 0) {
			CurrentBus = Instantiate (Bus[CurrentVehical],StartP[CurrentMission].transform.position,StartP[CurrentMission].transform.rotation);
		}else{
			CurrentBus = Instantiate (Bus[CurrentVehical],StartP[CurrentMission].transform.position,StartP[CurrentMission].transform.rotation);
		}

		Missions [CurrentMission].SetActive (true);

		MainCamera.playerCar = CurrentBus.transform;
	}//End of the start function
	

	void Update () 
	{
		if (MissionTime > 0) 
		{
			MissionTime = MissionTime - Time.deltaTime;
			// Shown with two digits, so 9.4 seconds left displays as 09.
			TimeTxt.text = MissionTime.ToString ("00");
		} 
		else if (MissionFailed != true) 
		{
			// The MissionFailed check makes the failure panel open only once after time runs out.
			MissionFailedfun ();
			TimeTxt.text=("0");
			MissionFailed = true;
		}

		if (ShowNextStop) 
		{
			ShowNextStop=false;
			// Mission 10 is the last one advanced to; at 10 the flag is just cleared.
			if (CurrentMission != 10) 
			{
				Missions [CurrentMission].SetActive (false);
				CurrentMission = CurrentMission + 1;
				Missions [CurrentMission].SetActive (true);

			}
		}

		if (MissionComplete) 
		{
			MissionComplete=false;
			MissionCompleteFun ();
		}
	}//End of the update function

	public void MissionFailedfun()
	{
		LevelFailed.SetActive (true);
		Time.timeScale = 0.0001f;
	}//End of MissionFailed function

	public void MissionCompleteFun()
	{
		if (CurrentMission == 10) 
		{
			next.SetActive (false);
		}
		Earning.text = 5000.ToString ();
		int coin = PlayerPrefs.GetInt ("PlayerCoins");
		coin = coin + 5000;
		PlayerPrefs.SetInt ("PlayerCoins",coin);
		timecost.text = MissionTime.ToString ("00");
		Levelcomplete.SetActive (true);
		Time.timeScale = 0.0001f;
		// Raises the saved unlock only upward; for example, finishing mission 3 with lock 2 stores
		// 4, while a lock of 6 is kept.
		if (PlayerPrefs.GetInt ("lock") < CurrentMission + 1) 
		{
			PlayerPrefs.SetInt ("lock", CurrentMission + 1);
		}
	}//End of the MissionComplete function

	//OnClickNext
	public void OnClickNext()
	{
		// The next mission gets 70 seconds, and its index is saved so a reload starts there.
		MissionTime = 70;
        PlayerPrefs.SetInt ("SM", CurrentMission + 1);
        Levelcomplete.SetActive(false);
        Missions[CurrentMission].SetActive(false);
        CurrentMission = CurrentMission + 1;
        Missions[CurrentMission].SetActive(true);
        Time.timeScale = 1;
    }
	//End of the function

	//On Click Pause
	public void OnclickPause()
	{
		Pause.SetActive (true);
		Time.timeScale = 0.0001f;
	}
	//End of the function on click pause

	//OnClick Resume
	public void OnClickResume()
	{
		Pause.SetActive (false);
		Time.timeScale = 1;
	}
	//End of the function

	//OnClick Restart
	public void OnClickRestart()
	{
        MainCamera.gameObject.SetActive(false);
        Destroy (MainCamera.gameObject);
		Application.LoadLevel (Application.loadedLevel);
	}
	//End of the function

	//On Click Mainmenu
	public void OnClickMainMenu()
	{
        Application.LoadLevel ("mainmenu");
	}
	//End of the function
}//End of the class
