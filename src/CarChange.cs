/*
 * Drives the vehicle selection screen: Left and Right step one index through parallel arrays of
 * vehicles, detail images, prices and camera targets, and Update eases the camera toward the
 * chosen target while recomputing the arrows and the lock flag. NextBtnFun then stores the pick
 * and opens the level panel, buys the second vehicle from saved earnings, or shows a
 * not-enough-cash notice. Ownership and earnings live in PlayerPrefs, shared with the gameplay
 * scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarChange : MonoBehaviour {

    [Header("Vehicle Selection Menu")]
	public Text totalEarningTxt;
	public GameObject rightButton;
	public GameObject leftButton;
	public GameObject insuficientCash;
	public GameObject loading;
	public GameObject vehicleSelection;
	public GameObject levelSelection;

	public Transform [] vehicleList;
	public Transform [] cameraTargets;
	public Transform [] prices;
	public Image [] details;

    [Header("Sounds Effects")]
	private Camera mainCamera;
	private bool isLocked;
    private AudioSource source;
    private int activeObjectIdx;
    public Vector3 cameraOffset;

    // Use this for initialization
    void Awake ()
	{
		for(int i=0; i<2; i++)
		{
		vehicleList[i].gameObject.SetActive(true);
		}
		// Writing Vehicle1 = 1 on every load keeps index 0 owned, so it never shows as locked.
		PlayerPrefs.SetInt ("Vehicle1",1);
	}

	void Start ()
	{
		totalEarningTxt.text = "$ "+ PlayerPrefs.GetInt("TotalEarning");
		// Volume and time scale are global and survive scene loads, so this undoes the muted,
		// slowed state UIManager leaves on pause or game over.
		AudioListener.volume = 1;
		Time.timeScale = 1;
		mainCamera = Camera.main;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		source = Camera.main.GetComponent<AudioSource>();
		isLocked = false;
	}

	// Update is called once per frame
	void Update ()
	{
		// Each frame covers 5 × deltaTime of the remaining distance to a point 15 units behind the
		// target plus cameraOffset; at 60 fps that is about 8% per frame, so switches glide
		// instead of jumping.
		mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, cameraTargets[activeObjectIdx].transform.position + (-mainCamera.transform.forward * 15f) + cameraOffset, Time.deltaTime * 5f);
		mainCamera.transform.rotation = cameraTargets [activeObjectIdx].transform.rotation;

		// The arrows keep the index in range: at 0 only Right shows, at cameraTargets.Length - 1
		// only Left, so LeftFun and RightFun cannot step outside the arrays.
		setLeftRightButtons (activeObjectIdx, 0, cameraTargets.Length - 1);
		setLocks ();
		// LockFree runs last and overwrites setLocks: index 0 or 1 is unlocked only when its key
		// equals 1, and any other index counts as locked.
		LockFree ();
	}

	public void LeftFun(){					//Left button on click function
	    ClickFun ();
		activeObjectIdx--;
		// details and prices must be at least as long as vehicleList, since all three share index
		// i.
		for (int i = 0; i < vehicleList.Length; i++) {
			vehicleList [i].gameObject.SetActive (false);
			details[i].gameObject.SetActive(false);
			prices[i].gameObject.SetActive(false);
		}
		vehicleList[activeObjectIdx].gameObject.SetActive(true);
		details[activeObjectIdx].gameObject.SetActive(true);
		prices[activeObjectIdx].gameObject.SetActive (true);				
		
	}

	public void RightFun(){					//right button on click function
        ClickFun();
		activeObjectIdx++;
		for (int i = 0; i < vehicleList.Length; i++) {
			vehicleList [i].gameObject.SetActive (false);
			details[i].gameObject.SetActive(false);
			prices[i].gameObject.SetActive(false);
		}
		vehicleList[activeObjectIdx].gameObject.SetActive(true);
		details[activeObjectIdx].gameObject.SetActive(true);
		prices[activeObjectIdx].gameObject.SetActive (true);
	}

	private void setLeftRightButtons(int number, int min, int max)	//set right and left buttons
	{
		if (number != min && number != max) 
		{
			rightButton.SetActive (true);
			leftButton.SetActive (true);
		}
		if (number == min) 
		{
			leftButton.SetActive (false);
			rightButton.SetActive (true);
		}
		if (number == max) 
		{
			rightButton.SetActive (false);
			leftButton.SetActive (true);				
		}
	}

	private void setLocks()						// set the locks activate
	{
		if (activeObjectIdx == 0 && PlayerPrefs.GetInt ("Vehicle1") == 0) {
			isLocked = true;
		} else if (activeObjectIdx == 1 && PlayerPrefs.GetInt("Vehicle2") == 0) {
			isLocked = true;
		} else {
			isLocked = false;
		}
	}

	private void LockFree()						//set locks deactivate
	{
		if (activeObjectIdx == 0 && PlayerPrefs.GetInt("Vehicle1")==1) {
			isLocked = false;
		} else if (activeObjectIdx == 1 && PlayerPrefs.GetInt("Vehicle2")==1) {
			isLocked = false;
		} else {
			isLocked = true;
		}
	}

	public void NextBtnFun()					// next button on click fun
	{
        ClickFun();
        if (!isLocked) {
			loading.SetActive (true);
			// Stored one-based; Game_Manager subtracts 1 to pick the same vehicle.
			PlayerPrefs.SetInt ("Vehicle", activeObjectIdx+1);
			// Invoke finds the method by its name string, so renaming WaitforLevelSelection
			// silently stops the panel switch.
			Invoke ("WaitforLevelSelection", 2);
		} else if (activeObjectIdx == 1 && PlayerPrefs.GetInt ("TotalEarning") >= 1000) {
			// Example: with 1500 saved the balance drops to 500 and Vehicle2 becomes 1; the next
			// Update's LockFree clears isLocked, so a second press selects it.
			PlayerPrefs.SetInt ("TotalEarning", PlayerPrefs.GetInt ("TotalEarning") - 1000);
			totalEarningTxt.text = "$ "+ PlayerPrefs.GetInt("TotalEarning");
			PlayerPrefs.SetInt ("Vehicle2", 1);
			isLocked = true;
		} else {
			// Bounces the notice to local x 0, then after 3 seconds slides it to x -10000, off
			// screen.
			iTween.MoveTo (insuficientCash, iTween.Hash ("x", 0f, "easetype", iTween.EaseType.easeInOutBounce, "looptype", iTween.LoopType.none, "islocal", true));
			iTween.MoveTo (insuficientCash, iTween.Hash ("x", -10000f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "islocal", true, "delay", 3f));
		}
	}

	private void ClickFun()
	{
	}

	void WaitforLevelSelection()
	{
        loading.SetActive (false);
		vehicleSelection.SetActive (false);
		levelSelection.SetActive (true);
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
