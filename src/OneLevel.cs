/*
 * Shows one state of a level icon, hiding states 1 and 2 first.
 */
using UnityEngine;
using UnityEngine.UI;


public class OneLevel : MonoBehaviour {
	public GameObject[] states;

	public void Fill(int state)
	{
		states[1].SetActive(false);
		states[2].SetActive(false);
		states[state].SetActive(true);
	}

}
