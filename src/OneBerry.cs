/*
 * On pickup, spawns the optional particle, plays the berry sound through the shared controllers
 * and destroys the berry.
 */
using UnityEngine;
using UnityEngine.UI;
public class OneBerry : MonoBehaviour {
	public float filo = 0;

	public GameObject particle;
 public void Pickup()
 {
 	if (particle != null)
 	Instantiate(particle, transform.position, Quaternion.identity);
 	SoundControl.instance.PlaySound(GControl.instance.pickBerry);
 	Destroy(gameObject);
 }
	
}
