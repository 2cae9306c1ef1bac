/*
 * Casts a ray straight down from this object every frame and reacts to the tag it hits: over a
 * "Point" it fills the parking progress ring and, when full, clears that point and asks
 * Game_Manager for the next; over an "EndPoint" it flags the level complete for UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class RayCastController : MonoBehaviour 
{
	int count;

	void Start () 
	{
	
	}
	
	void Update () 
	{
		RaycastHit hit;
		if (Physics.Raycast (transform.position, -Vector3.up, out hit)) 
		{
			Debug.DrawLine (transform.position, hit.point, Color.red);  
			if (hit.collider.tag == "Point") 
			{
				UIManager.instance.parkingImage.SetActive (true);
				// Image clamps fillAmount to 1, so after about 112 frames of 0.009 it equals
				// exactly 1 and the check below passes; the speed depends on frame rate.
				UIManager.instance.parkingImage.GetComponent<Image> ().fillAmount += 0.009f;
				UIManager.instance.parkingImage.transform.GetChild(0).GetComponent<Text> ().text = (int)(UIManager.instance.parkingImage.GetComponent<Image> ().fillAmount * 100) + " %";
				if (UIManager.instance.parkingImage.GetComponent<Image> ().fillAmount == 1) 
				{
					UIManager.instance.parkingImage.GetComponent<Image> ().fillAmount = 0;
					UIManager.instance.parkingImage.SetActive (false);
					hit.collider.gameObject.SetActive (false);
					// count is the number of finished points, which is also the child index of the
					// next garbage point to reveal.
					count++;
					Game_Manager.instance.ParkingChildsContainer (count);
				}
			}
			else
			{
				UIManager.instance.parkingImage.SetActive (false);
			}
			if (hit.collider.tag == "EndPoint") 
			{
				UIManager.instance.isGameCompleted = true;
			}
		}
	}

	void OnCollisionEnter(Collision other)
	{ 
		if (other.collider.tag == "Hurdle") 
		{

		}

	}

}
