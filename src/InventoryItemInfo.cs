/*
 * Serializable record of an item's name, sprite name, count and icon.
 */
using UnityEngine;

[System.Serializable]
public class InventoryItemInfo
{
	public string itemName;
	public string itemSpriteName;
	public int itemAmount;
	public InventoryIcon icon;
	public InventoryItemInfo(string name, string sprite, int amount)
	{
		itemName = name;
		itemSpriteName = sprite;
		itemAmount = amount;
	}

	/// <summary>
	/// Counts change by one with no bounds, so decrementing zero gives -1.
	/// </summary>
	public void IncrementAmount()
	{
		itemAmount++;
	}

	public void DecrementAmount()
	{
		itemAmount--;
	}
}
