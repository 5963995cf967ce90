/*
 * Spins the object about its local z axis at spd degrees per second.
 */
using UnityEngine;

public class Rotatom : MonoBehaviour {

	public float spd=20;
	void Update () {
		transform.Rotate(0f,0f,spd*Time.deltaTime,Space.Self);
	}
}
