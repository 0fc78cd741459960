using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Keeps one list of item records, saves it as JSON under the PlayerPrefs key "Inventory", and
/// shows one icon per record.
/// </summary>
[System.Serializable]
public class InventoryManager : MonoBehaviour
{
    #region Properties
    /// <summary>
    /// Set by the first instance to wake; later instances load their own data but never replace it.
    /// </summary>
    public static InventoryManager Instance;

    [SerializeField]
    private LayoutGroup iconLayoutGroup; //The layout group for icons

    private GameObject iconPrefab; //Prefab for creating icons
    #endregion

    #region Fields
    public Inventory Inventory = new Inventory();
    string inventoryString = "Inventory";
    #endregion

    #region Instance Methods
    /// <summary>
    /// Adds an item to the inventory, and get's its info. If it already exists, it just increments how many of that item you have.
    /// </summary>
    public void AddToInventory(Item newItem)
    {
        // Items are matched by itemName only, so two Item objects with the same name share one
        // record and one icon.
        if (GetItemInfo(newItem) == null) //If item is not in the invetory
        {
            // Only the sprite's asset name is stored, so a sprite of that name must exist under
            // Resources/Inventory for the icon to load.
            InventoryItemInfo newInfo = new InventoryItemInfo(newItem.itemName, newItem.itemSprite.name, 1); //Create item info
            Inventory.Items.Add(newInfo); //Add this new item
            AddToGroup(newInfo);
        }
        else //If the item is already in the inventory
        {
            GetItemInfo(newItem).IncrementAmount(); //Increment the amount the player has
            GetItemInfo(newItem).icon.SetIconAmount(GetItemInfo(newItem).itemAmount); //Show the new amount
        }

        // Every change is written back at once, so the stored JSON follows the list.
        UpdateJson();
    }

    /// <summary>
    /// Adds an item to the UI, instantiates it from a prefab.
    /// </summary>
    public void AddToGroup(InventoryItemInfo newItem)
    {
        // Needs the icon prefab, which is only loaded in RetrieveInventory during Awake.
        GameObject newIcon = Instantiate(iconPrefab, iconLayoutGroup.transform); //Instantiate a new icon
        InventoryIcon inventoryIconScript = newIcon.GetComponent<InventoryIcon>(); //Get that icons script
        newItem.icon = inventoryIconScript; //Give item a reference to that script
        inventoryIconScript.SetIconImage(Resources.Load<Sprite>("Inventory/" + newItem.itemSpriteName)); //Get and set the sprite
        inventoryIconScript.SetIconName(newItem.itemName); //Show the name
        inventoryIconScript.SetIconAmount(newItem.itemAmount); //Show the amount
        LayoutRebuilder.MarkLayoutForRebuild(iconLayoutGroup.transform as RectTransform);
    }

    /// <summary>
    /// Removes item from UI.
    /// </summary>
    public void RemoveFromGroup(InventoryItemInfo info)
    {
        // Every record with the matching name loses its icon, not just the first.
        foreach (InventoryItemInfo item in Inventory.Items) //Loop through all inventory items
        {
            if (item.itemName == info.itemName)
            {
                Destroy(item.icon.gameObject);
                item.icon = null;
            }
        }
        LayoutRebuilder.MarkLayoutForRebuild(iconLayoutGroup.transform as RectTransform);
    }

    /// <summary>
    /// Get a reference to an items info.
    /// </summary>
    public InventoryItemInfo GetItemInfo(Item item)
    {
        foreach (InventoryItemInfo info in Inventory.Items) //Loop through all inventory items
        {
            if (info.itemName == item.itemName) //If it is the same item
            {
                return info; //return it
            }
        }
        return null; //Return null if item is not in the inventory
    }

    /// <summary>
    /// Check the inventory for a passed in item.
    /// </summary>
    public bool HasItemInInventory(Item item)
    {
        foreach (InventoryItemInfo info in Inventory.Items) //Loop through all inventory items
        {
            if (info.itemName == item.itemName) //If it is the same item
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Removes item from inventory
    /// </summary>
    public void RemoveFromInventory(Item item)
    {
        foreach (InventoryItemInfo info in Inventory.Items) //Loop through all inventory items
        {
            if (info.itemName == item.itemName) //If it is the same item
            {
                info.DecrementAmount(); //Decrement the item amount
                info.icon.SetIconAmount(info.itemAmount); //Show the new amount
                // A record is removed only when its count reaches exactly 0.
                if (info.itemAmount == 0) //When the amount reached a value of 0
                {
                    RemoveFromGroup(info); //Remove from the visuals
                    Inventory.Items.Remove(info); //Remove from the data
                    // The break is required: removing from the list being iterated would make the
                    // next foreach step throw.
                    break; //Break out of loop if item is found
                }
            }
        }
        UpdateJson();
    }
    #endregion

    #region Internal Methods
    void Awake()
    {
        //Set instance, do some deserialization here
        if (Instance == null)
        {
            Instance = this;
        }
        RetrieveInventory();
    }

    /// <summary>
    /// If we have an inventory in PlayerPrefs, load it in
    /// </summary>
    void RetrieveInventory()
    {
        // Loaded before the stored records are turned into icons, since AddToGroup instantiates
        // this prefab.
        iconPrefab = Resources.Load<GameObject>("Inventory/Icon");
        string storedInventory = PlayerPrefs.GetString(inventoryString, string.Empty);
        if (!string.IsNullOrEmpty(storedInventory))
        {
            // The loaded list replaces the default empty one; with nothing stored, the empty list
            // stays.
            Inventory = JsonUtility.FromJson<Inventory>(storedInventory);
            foreach (InventoryItemInfo info in Inventory.Items)
            {
                AddToGroup(info);
            }
        }
    }

    /// <summary>
    /// Updates the inventory in playerprefs
    /// </summary>
    private void UpdateJson()
    {
        string thisInventory = JsonUtility.ToJson(Inventory);
        PlayerPrefs.SetString(inventoryString, thisInventory);
    }
    #endregion
}
