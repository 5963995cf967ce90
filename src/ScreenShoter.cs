/*
 * Saves a screenshot, named by elapsed seconds, whenever the 5 key is pressed.
 */
using UnityEngine;

public class ScreenShoter : MonoBehaviour {
	float t;
	void Update () {
		t+=Time.deltaTime;
		if(Input.GetKeyDown("5")) {
			ScreenCapture.CaptureScreenshot("test"+System.Math.Round(t,2)+".png");
		}
	}
}
