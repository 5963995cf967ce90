/*
 * Serializable data for one shop item: cost, state integers, tier and names.
 */
using UnityEngine;

[System.Serializable]
public class Item {
	public int cost;
	public int equipped;
	public int buyed;
	public int tier;
	public string prefName;
	public string itemName;
}
