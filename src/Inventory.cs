/*
 * Serializable container for inventory entries; it holds no logic.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Inventory {
	public List<InventoryItemInfo> Items = new List<InventoryItemInfo>();
}
