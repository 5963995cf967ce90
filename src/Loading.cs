/*
 * Fills the loading bar from Start over about 1/spd seconds. It then deactivates every object in
 * hides and, if disable is set, hides this screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class Loading : MonoBehaviour {
	public Image filo;
	public float spd = 1;
	public GameObject[] hides;
	public bool disable = true;

	public void DoLoad()
	{
		
		StartCoroutine(Filling());
	}

	public IEnumerator Filling()
	{
		float t = 0;
		while (t<1)
		{
			yield return null;
			filo.fillAmount = t;
			t+= Time.deltaTime*spd;
		}
		for (int i = 0; i < hides.Length; i++)
		{
			hides[i].SetActive(false);
		}
		if (disable)
		{	
			GetComponent<Image>().enabled = false;
			gameObject.SetActive(false);
		}
	}


	// Use this for initialization
	void Start () {
		
			DoLoad();
	}

	
}
