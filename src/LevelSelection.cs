/*
 * Drives a level-select panel: each time it is enabled it reads the current environment and its
 * unlock count from PlayerPrefs, locks or unlocks the level buttons, then grows them from zero
 * scale. Clicking a level saves its index and loads the environment's scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {
	public GameObject vehicalSelection;
	public GameObject loadingPanel;
	public GameObject BlackScreen;
	public GameObject iapPanel;
	public UnityEngine.UI.Button[] levelButtons;
	int VehicalSelected;
	public int levelsUnlocked = 0;

	void OnEnable()
	{
		int env = PlayerPrefs.GetInt ("Env");
		// The unlock count is kept separately for each environment by appending the environment
		// number to the key.
		levelsUnlocked = PlayerPrefs.GetInt ("LevelsUnlocked"+env);
		for (int i = 0; i < levelButtons.Length; i++) {
			// The count is an inclusive index: with 2 stored, buttons 0, 1 and 2 are playable and
			// the rest show their second child.
			if (i > levelsUnlocked) {
				levelButtons [i].transform.GetChild (0).gameObject.SetActive (false);
				levelButtons [i].transform.GetChild (1).gameObject.SetActive (true);
				levelButtons [i].interactable = false;
			} else {
				levelButtons [i].transform.GetChild (0).gameObject.SetActive (true);
				levelButtons [i].transform.GetChild (1).gameObject.SetActive (false);
				levelButtons [i].interactable = true;
			}
		}
		StartCoroutine (Scale ());
	}

	IEnumerator Scale()
	{
		WaitForEndOfFrame wait = new WaitForEndOfFrame ();
		for(int i=0;i<levelButtons.Length;i++)
		{
			levelButtons [i].transform.localScale = Vector3.zero; 
		}


		Vector3 scale;
		scale = Vector3.zero;
		Vector3 increment = new Vector3 (0.05f, 0.05f, 0.05f);
		// Twenty steps of 0.05 end at full scale 1 after twenty frames.
		for (int i = 0; i < 20; i++) 
		{
			scale+=increment;

			for(int j=0;j<levelButtons.Length;j++)
			{
				levelButtons [j].transform.localScale =scale; 
			}
			yield return wait;
		}
	}

	void disableblackScreen()
	{
		BlackScreen.SetActive (false);
	}


	public void OnClickBack()
	{
		gameObject.SetActive (false);
		vehicalSelection.SetActive (true);
		SoundManager.instance.PlayOneShotClip (SoundManager.instance.buttonClickClip);
	}


	public void OnClickLevel(int i)
	{
		PlayerPrefs.SetInt("CurrentLevel",i);
		loadingPanel.SetActive (true);
		// Env 0 loads one scene, and any other value loads the other.
		if (PlayerPrefs.GetInt ("Env") == 0) {
			SceneManager.LoadSceneAsync ("WilsonHills");
		} else {
			SceneManager.LoadSceneAsync ("WhiteMountain");
		}
		SoundManager.instance.PlayOneShotClip (SoundManager.instance.buttonClickClip);
	}


	public void OnClickStore()
	{
		iapPanel.SetActive (true);
	}
}
