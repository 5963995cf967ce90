/*
 * Stand-in for the ad service's banner script: no ads are served here. It keeps and prints whether
 * its banner is shown.
 */
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public static GoogleMobileAdsDemoScript instance;
	public bool bannerShown = true;

	void Awake()
	{
		instance = this;
	}

	public void ShowBanner()
	{
		bannerShown = true;
		Debug.Log("ad banner shown");
	}

	public void HideBanner()
	{
		bannerShown = false;
		Debug.Log("ad banner hidden");
	}
}
