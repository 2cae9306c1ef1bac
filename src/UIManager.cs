/*
 * Runs the gameplay HUD and end-of-level flow: Update counts down the level's time limit, maps the
 * time left to an earning band, and calls GameOverController, which shows one of three end panels.
 * A win comes from isGameCompleted, set by RayCastController, and pays earnings and unlocks the
 * next level through PlayerPrefs. Pause, restart, next and home buttons also set the global time
 * scale and volume.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class UIManager : MonoBehaviour 
{
	public static UIManager instance;
	public GameObject pauseMenu;
	public GameObject parkingImage;
	public GameObject gameOverPanel;
	public GameObject loading;
	public GameObject nextbtn;
	public GameObject[] gameOverObjects;

	TimeSpan remainingTime;
	public Text timeText;
	public Text gameOverEarning;
	public Text gameOverTime;

	[HideInInspector]
	public bool isPause;
	[HideInInspector]
	public bool isGameCompleted;
	[HideInInspector]
	public bool gameOver;

	[HideInInspector]
	int levelNum;
	[HideInInspector]
	int earning;
	float mytime;
	/// <summary>
	/// Latch separate from isGameCompleted: once set, later passes through GameOverController pay
	/// no earnings and show no further ad.
	/// </summary>
	bool isGameComplete;

	void Awake()
	{
		levelNum = PlayerPrefs.GetInt ("Level");
	}


	void Start () 
	{
		Time.timeScale = 1;
		instance = this;
		SetLevelValues ();
	}

	void Update ()
	{
		if (!isPause) {
			mytime -= Time.deltaTime;
			// Clamping at 0 keeps the TimeSpan non-negative, so its "hh:mm:ss" text keeps fixed
			// positions for the Substring calls.
			remainingTime = TimeSpan.FromSeconds (Math.Max (mytime, 0));
			if (remainingTime > TimeSpan.FromSeconds (60)) {
				// Example: 330 s gives "00:05:30", whose characters 4 to 7 are "5:30"; below 60 s
				// characters 6 and 7 give the seconds, so 45 s shows "45 Sec".
				timeText.text = " " + remainingTime.ToString ().Substring (4, 4);
			} else {
				timeText.text = " " + remainingTime.ToString ().Substring (6, 2) + " Sec";
			}
		}

		// Example: 250 s left falls in the 200 to under 300 band and earns 100; under 10 s earns
		// nothing.
		if (mytime <= 450 && mytime >= 300) {
			earning = 150;
		} else if (mytime < 300 && mytime >= 200) {
			earning = 100;
		} else if (mytime < 200 && mytime >= 100) {
			earning = 50;
		} else if (mytime < 100 && mytime >= 10) {
			earning = 20;
		} else {
			earning = 0;
		}

		GameOverController ();

	}

	void SetLevelValues()
	{
		// Levels outside 1 to 10 leave mytime at 0, so the first Update already shows the time-out
		// panel.
		switch (levelNum) {
		case 1:
			mytime = 300;
			break;
		case 2:
			mytime = 350;
			break;
		case 3:
			mytime = 350;
			break;
		case 4:
			mytime = 400;
			break;
		case 5:
			mytime = 400;
			break;
		case 6:
			mytime = 400;
			break;
		case 7:
			mytime = 450;
			break;
		case 8:
			mytime = 450;
			break;
		case 9:
			mytime = 450;
			break;
		case 10:
			mytime = 450;
			break;
		}
	}

	public void Home()
	{
		SceneManager.LoadSceneAsync ("Vehicle Selection");
	}

	public void PauseBtnFun()
	{
		pauseMenu.SetActive (true);
		isPause = true;
		AudioListener.volume = 0f;
		// The countdown stops through isPause, not the time scale.
		Time.timeScale = 0.001f;
		ADController.instance.ShowUnityAd();
	}

	public void Resume()
	{
		pauseMenu.SetActive (false);
		isPause = false;
		Time.timeScale = 1;
		AudioListener.volume = 1;
	}

	public void Restart()
	{
		loading.SetActive (true);
		// Time scale and volume persist across scene loads, so they are restored for the reloaded
		// scene.
		SceneManager.LoadSceneAsync (SceneManager.GetActiveScene().buildIndex);
		Time.timeScale = 1;                                                     
		AudioListener.volume = 1;
	}



	void GameOverController()
	{
		if (!isPause) {
			// Checked in order: time-out, then a completed level, then gameOver; gameOverObjects 1
			// marks time-out, 0 a win, 2 a failure.
			if (mytime <= 0) {
				gameOverPanel.SetActive (true);
				gameOverEarning.text = "$ 0";
				gameOverTime.text = "00:00 sec";
				gameOverObjects [1].SetActive (true);
				Time.timeScale = 0.001f;
				AudioListener.volume = 0f;
				if (!isGameComplete) {
					isGameComplete = true;
					ADController.instance.ShowUnityAd ();
				}
			} else if (isGameCompleted) {
				if (levelNum < 10) {
					nextbtn.gameObject.SetActive (true);
				} else {
					nextbtn.gameObject.SetActive (false);
				}
				Time.timeScale = 0.001f;
				if (!isGameComplete) {
					PlayerPrefs.SetInt ("TotalEarning", PlayerPrefs.GetInt ("TotalEarning") + earning);
				}
				// Only winning the highest unlocked level raises it, so replays of earlier levels
				// unlock nothing and later passes no longer match.
				if (PlayerPrefs.GetInt ("UnlockedLevel") == levelNum) {
					PlayerPrefs.SetInt ("UnlockedLevel", PlayerPrefs.GetInt ("UnlockedLevel") + 1);
				}
				gameOverEarning.text = "$ " + earning;
				gameOverTime.text = (int)mytime + " sec";
				gameOverPanel.SetActive (true);
				gameOverObjects [0].SetActive (true);
				// RayCastController sets this again each frame while still over the EndPoint,
				// which is why isGameComplete guards the payout.
				isGameCompleted = false;
				AudioListener.volume = 0f;
				if (!isGameComplete) {
					isGameComplete = true;
					ADController.instance.ShowUnityAd ();
				}
			} else if (gameOver) {
				gameOverPanel.SetActive (true);
				gameOverEarning.text = "$ 0";
				gameOverTime.text = "00:00 sec";
				gameOverObjects [2].SetActive (true);
				Time.timeScale = 0.001f;
				AudioListener.volume = 0f;
				if (!isGameComplete) {
					isGameComplete = true;
					ADController.instance.ShowUnityAd ();
				}
			}
		}
	}

	public void Next()
	{
		loading.SetActive (true);
		// Level advances by one; nextbtn is hidden from level 10, the last with a time limit.
		PlayerPrefs.SetInt ("Level", PlayerPrefs.GetInt ("Level") + 1);
		SceneManager.LoadScene ("Game Play");
	}

	public void MoreApps()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Storm+Misavex");
	}


	public void RateUS()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.brisarex.garbage.truck.driving.simulator.trash.cleaner");
	}
}
