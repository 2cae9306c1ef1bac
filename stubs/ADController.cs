// Stand-in for the game's ad services (AdMob and Unity Ads): it shows no ad and prints which ad
// each call would show.
using System;
using UnityEngine;

public class ADController : MonoBehaviour {
	public static ADController instance;

	void Awake ()
	{
		instance = this;
	}

	public void ShowAdMob ()
	{
		Console.WriteLine ("Ad: AdMob");
	}

	public void ShowUnityAd ()
	{
		Console.WriteLine ("Ad: Unity Ads");
	}
}
