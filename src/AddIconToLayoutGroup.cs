/*
 * Adds a copy of an icon prefab under a layout group showing the item's sprite, or destroys it,
 * then asks the layout to rebuild so siblings reposition.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddIconToLayoutGroup : MonoBehaviour {
  [SerializeField] private GameObject icon;
  [SerializeField] private LayoutGroup layoutGroup;
  [SerializeField] private Item item;

  /// <summary>
  /// Holds only the most recent copy, so RemoveFromGroup destroys that one alone.
  /// </summary>
  GameObject currentIcon;
  public void AddToGroup() {
    currentIcon = Instantiate(icon, layoutGroup.transform);
    // Set Icon
    InventoryIcon inventoryIcon = currentIcon.GetComponent<InventoryIcon>();
    inventoryIcon.SetIconImage(item.itemSprite);
    LayoutRebuilder.MarkLayoutForRebuild(layoutGroup.transform as RectTransform);
  }

  public void RemoveFromGroup() {
    Destroy(currentIcon);
    LayoutRebuilder.MarkLayoutForRebuild(layoutGroup.transform as RectTransform);
  }
}
