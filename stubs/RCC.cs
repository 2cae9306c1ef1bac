// Stand-ins for the Realistic Car Controller package: the truck's controller, of which the scripts
// set only canControl, and the camera that follows the controlled truck.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour {
	public bool canControl;
}

public class RCC_Camera : MonoBehaviour {
	public float distance = 10, height = 5;
	RCC_CarControllerV3 truck;

	void Update ()
	{
		var car = FindObjectOfType<RCC_CarControllerV3> ();
		if (!car || !car.canControl)
			return;
		// The package hands its camera the framing of each truck that it takes.
		if (car != truck) {
			truck = car;
			car.GetComponent<RCC_CameraConfig> ().SetCameraSettings ();
		}
		transform.position = car.transform.position - car.transform.forward * distance + Vector3.up * height;
	}
}
