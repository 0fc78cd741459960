/*
 * Sets an inventory slot's background, image, name and count text, one setter for each UI element.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class InventoryIcon : MonoBehaviour {

	[SerializeField] private Image iconBackground;
	[SerializeField] private Image iconImage;
	[SerializeField] private Text itemNameText;
	[SerializeField] private Text itemAmountText;

	public void SetIconBackground(Sprite newSprite)
	{
		iconBackground.sprite = newSprite;
	}

	public void SetIconImage(Sprite newSprite)
	{
		iconImage.sprite = newSprite;
	}

	public void SetIconName(string name)
	{
		itemNameText.text = name;
	}

	public void SetIconAmount(int num)
	{
		// The count shows as plain decimal text, so negative values show with a minus sign.
		itemAmountText.text = num.ToString();
	}
}
