/*
 * Sets up the gameplay scene from PlayerPrefs: it enables only the chosen vehicle, places it at
 * the current level's spawn point, shows that level's parking point, and hides every child of the
 * object tagged "Parking". Those children are then revealed one at a time, the first in Start and
 * each next one when RayCastController reports a finished point.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Game_Manager : MonoBehaviour 
{
	public static Game_Manager instance;					//instance of Game_Manager
	int levelNum;

	public GameObject spawn_Points_Holder;
	public GameObject parking_Points_Holder;
	public GameObject pauseMenu;
	public GameObject parkingImage;
	public Transform [] vehicleList;

	List<GameObject>spawn_Points;
	List<GameObject>parking_Points;
	List<GameObject> garbagePoints_ContainerList;

	Transform active_Vehicle;

	TimeSpan remainingTime;

	public Text timeText;

	bool isPause;

	GameObject garbagePoints_Holder;

	void Awake()
	{
		levelNum = PlayerPrefs.GetInt ("Level");
		for (int i = 0; i < vehicleList.Length; i++) {
			vehicleList [i].gameObject.SetActive (false);
		}
		spawn_Points = new List<GameObject>();
		parking_Points = new List<GameObject>();
		garbagePoints_ContainerList = new List<GameObject> ();

		// CarChange stores the vehicle one-based, so a saved 1 selects vehicleList[0].
		active_Vehicle = vehicleList [PlayerPrefs.GetInt ("Vehicle")-1];
		active_Vehicle.gameObject.SetActive (true);
		active_Vehicle.GetComponent<RCC_CarControllerV3> ().canControl = true;

		// Spawn and parking children are paired by index, so the parking holder needs at least as
		// many children as the spawn holder; level n uses child n - 1.
		for (int i = 0; i < spawn_Points_Holder.transform.childCount; i++) 
		{
			spawn_Points.Add (spawn_Points_Holder.transform.GetChild (i).gameObject);
			parking_Points.Add (parking_Points_Holder.transform.GetChild (i).gameObject);
			spawn_Points [i].SetActive (false);
			parking_Points [i].SetActive (false);
		}
		spawn_Points [levelNum - 1].SetActive (true);
		parking_Points [levelNum - 1].SetActive (true);
		active_Vehicle.position = spawn_Points [levelNum - 1].transform.position;
		active_Vehicle.rotation = spawn_Points [levelNum - 1].transform.rotation;
		garbagePoints_Holder = GameObject.FindGameObjectWithTag ("Parking");
		for (int i = 0; i < garbagePoints_Holder.transform.childCount; i++) 
		{
			garbagePoints_ContainerList.Add (garbagePoints_Holder.transform.GetChild (i).gameObject);
			garbagePoints_ContainerList [i].SetActive (false);
		}

	}

	void Start () 
	{
		ParkingChildsContainer (0);
		// Assigned in Start rather than Awake, so other scripts can use instance only after this
		// Start has run.
		instance = this;
		ADController.instance.ShowAdMob ();
	}

	public void ParkingChildsContainer(int number)
	{
		// Indexes past the last child are ignored, so finishing the final point reveals nothing
		// more.
		if (number < garbagePoints_ContainerList.Count)
			garbagePoints_ContainerList [number].gameObject.SetActive (true);
	}

}
