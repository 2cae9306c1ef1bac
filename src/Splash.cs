/*
 * Waits 3.5 seconds, then loads the vehicle selection scene.
 */
using UnityEngine;

public class Splash : MonoBehaviour 
{
	void Start () 
	{
		Invoke("wait",3.5f);
	}
	
	void wait()
	{
		Application.LoadLevel("Vehicle Selection");
	}

}
