/*
 * Reports each trigger entry to GControl with the parent object and the other collider's tag.
 */
using UnityEngine;

public class Trigo : MonoBehaviour {

	private void OnTriggerEnter(Collider other) {
		GControl.instance.WeHit(transform.parent.gameObject,other.tag);
	}
}
