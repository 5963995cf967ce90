/*
 * The cakes panel. PControl takes no shot while opened is set.
 */
using UnityEngine;

public class CakesCont : MonoBehaviour {
	public static CakesCont instance;
	public bool opened;

	void Awake()
	{
		instance = this;
	}
}
