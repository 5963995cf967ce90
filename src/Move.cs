/*
 * Moves the object along its facing at spd units per second.
 */
using UnityEngine;
public class Move: MonoBehaviour {
	public float spd = 10;

		void Update()
	{
		transform.position+=transform.forward*Time.deltaTime*spd;
	} 
}
