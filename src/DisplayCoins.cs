/*
 * Shows the saved coin total as currency text, re-read from PlayerPrefs every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayCoins : MonoBehaviour
{
    private Text coinText;

    private void Awake()
    {
        coinText = GetComponent<Text>();
    }

    private void Update()
    {
        // A missing key reads as 0; C0 drops decimals.
        coinText.text = PlayerPrefs.GetInt("Coins", 0).ToString("C0");
    }
}
