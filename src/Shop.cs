/*
 * Serializable container holding the list of shop Item entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Shop {
    public List<Item> items;
}
