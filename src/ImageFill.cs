/*
 * Drives build-progress images, filling them as the remaining build time counts down to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageFill : MonoBehaviour {
  public Image buildIconImage;
  public Image buildIconBackground;
  public Image lockedIcon;
  public float buildTime = 1f;

  public void SetImage(Sprite newSprite) {
    buildIconImage.sprite = newSprite;
    lockedIcon.sprite = newSprite;
  }
  public void SetCurrentFill(float timeLeft) {
    // reversed
    float fill = (buildTime - timeLeft)/buildTime;
    buildIconImage.fillAmount = fill;
    buildIconBackground.fillAmount = fill;
  }
}
