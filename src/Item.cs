/*
 * Each time it is enabled, hides itself if it is marked once-only and the inventory already holds
 * an item with the same name; it needs InventoryManager.Instance to be set.
 */
using UnityEngine;

[System.Serializable]
public class Item : MonoBehaviour
{
    public string itemName; //The items name
    public Sprite itemSprite; //The sprite of that item

    [Tooltip("If true and the inventory manager already has this item, it will disable itself")]
    public bool PickUpOnlyOnce = true;

    void OnEnable()
    {
        if (PickUpOnlyOnce && InventoryManager.Instance.HasItemInInventory(this))
        {
            gameObject.SetActive(false);
        }
    }
}
