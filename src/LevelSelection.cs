/*
 * Runs the level selection panel: it makes buttons up to the saved UnlockedLevel interactable,
 * marks the chosen level by showing its button's first child, and on Play writes Level and loads
 * the gameplay scene after a 2 second loading screen. Back returns to the vehicle panel the same
 * way.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour {

	public GameObject leftButton;
	public GameObject rightButton;
	public GameObject page1;
	public GameObject page2;
	public GameObject loading;
	public GameObject vehicleSelection;
	public GameObject levelSelection;

	public Button[] levelButton;
	int unlockLevelNum;
	int levelNumber;
	// Use this for initialization

	void Awake () 
	{
		// GetInt returns 0 for a missing key, so a first run is seeded with level 1 unlocked.
		if (PlayerPrefs.GetInt ("UnlockedLevel") == 0) {
			PlayerPrefs.SetInt ("UnlockedLevel", 1);
			unlockLevelNum = PlayerPrefs.GetInt ("UnlockedLevel");
		} else {
			unlockLevelNum = PlayerPrefs.GetInt ("UnlockedLevel");
		}
		unlockLevels (unlockLevelNum);
		levelNumber = unlockLevelNum;
	}

	void Start()
	{
		levelButton [unlockLevelNum-1].transform.GetChild (0).gameObject.SetActive (true);
		ADController.instance.ShowAdMob();
	}

	void unlockLevels(int num)
	{
		// Example: UnlockedLevel 3 makes buttons 0 to 2 interactable and leaves the rest as set in
		// the scene.
		for (int i = 0; i < num; i++) 
		{
			levelButton[i].GetComponent<Button>().interactable = true;
		}
	}

	public void LoadLevel(int levelNum)
	{
		levelNumber = levelNum;
		for (int k = 0; k < levelButton.Length; k++) {
			levelButton [k].transform.GetChild (0).gameObject.SetActive (false);
		}
		// levelNum is one-based, matching the value Play saves as Level.
		levelButton [levelNum-1].transform.GetChild (0).gameObject.SetActive (true);
	}

	public void Play()
	{
		// Blocks levels beyond the unlocked count; UIManager raises UnlockedLevel when the highest
		// unlocked level is won.
		if (unlockLevelNum >= levelNumber) {
			loading.SetActive (true);
			PlayerPrefs.SetInt ("Level", levelNumber);
			Invoke ("WaitForGamePlay", 2);
		}

	}
		

	public void LeftFun()
	{
		page1.SetActive (true);
		page2.SetActive (false);
		leftButton.SetActive (false);
		rightButton.SetActive (true);
	}

	public void RightFun()
	{
		page1.SetActive (false);
		page2.SetActive (true);
		leftButton.SetActive (true);
		rightButton.SetActive (false);
	}

	public void BackButton()
	{
		loading.SetActive (true);
		Invoke ("WaitForTruckSelection", 2);
	}

	void WaitForTruckSelection()
	{
		loading.SetActive (false);
		vehicleSelection.SetActive (true);
		levelSelection.SetActive (false);

	}

	void WaitForGamePlay()
	{
		SceneManager.LoadScene ("Game Play");
	}
}
