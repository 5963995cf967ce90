/*
 * Spins the object about its local y axis at spd degrees per second.
 */
using UnityEngine;

public class Rotato : MonoBehaviour {

	public float spd=20;
	void Update () {
		transform.Rotate(0f,spd*Time.deltaTime,0f);
	}
}
