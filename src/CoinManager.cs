using UnityEngine;

public class CoinManager : MonoBehaviour
{
    //Add coins to our total in PlayerPrefs
    public static void AddCoins(int amount)
    {
        // With no saved value the count starts at 0; a negative amount takes coins away.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) + amount);
    }
}
