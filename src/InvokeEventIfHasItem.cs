using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Should be part of the player object.
/// Checks the player"s inventory and invokes some events based on its content.
/// </summary>
public class InvokeEventIfHasItem : MonoBehaviour
{
    [SerializeField] private UnityEvent onHasItemUnityEvent = default;
    [SerializeField] private UnityEvent onMissingItemUnityEvent = default;

    public void CheckForItem(string itemName)
    {
        foreach(var item in InventoryManager.Instance.Inventory.Items)
        {
            if (item.itemName == itemName)
            {
                onHasItemUnityEvent.Invoke();
                return;
            }
        }

        onMissingItemUnityEvent.Invoke();
    }
}
