/*
 * Saves a player name and counts of good, neutral and bad choices in PlayerPrefs, using the enum
 * names as keys. Each increment reads the stored count, adds one, logs the new total and then
 * calls UpdateMostUsed. UpdateMostUsed recomputes the leading category and stores it, so
 * GetMostUsed only has to read one key.
 */
using UnityEngine;

public class DecisionChoiceSaver : MonoBehaviour
{
    string decisionOutcomeString = "DecisionOutcome";
    string nameString = "Name";

    /// <summary>
    /// Save the player's name
    /// </summary>
    /// <param name="newName">Player name as text</param>
    public void SetName(string newName)
    {
        PlayerPrefs.SetString(nameString, newName);
    }

    public string GetName()
    {
        return PlayerPrefs.GetString(nameString, string.Empty);
    }

    public void IncrementGood()
    {
        // A missing key reads as 0, so the first call stores 1.
        PlayerPrefs.SetInt(DecisionType.Good.ToString(), PlayerPrefs.GetInt(DecisionType.Good.ToString(), 0) + 1);
        print("Good Points: " + PlayerPrefs.GetInt(DecisionType.Good.ToString(), 0));
        UpdateMostUsed();
    }
    public void IncrementBad()
    {
        PlayerPrefs.SetInt(DecisionType.Bad.ToString(), PlayerPrefs.GetInt(DecisionType.Bad.ToString(), 0) + 1);
        print("Bad Points: " + PlayerPrefs.GetInt(DecisionType.Bad.ToString(), 0));
        UpdateMostUsed();
    }

    public void IncrementNeutral()
    {
        PlayerPrefs.SetInt(DecisionType.Neutral.ToString(), PlayerPrefs.GetInt(DecisionType.Neutral.ToString(), 0) + 1);
        print("Neutral Points: " + PlayerPrefs.GetInt(DecisionType.Neutral.ToString(), 0));
        UpdateMostUsed();
    }

    public void UpdateMostUsed()
    {
        int mostUsed = PlayerPrefs.GetInt(DecisionType.Good.ToString(), 0);
        // Good is written first as the default, so the outcome key holds a value whenever this has
        // run.
        PlayerPrefs.SetString(decisionOutcomeString, DecisionType.Good.ToString());


        // Only a strictly greater count replaces the leader, so ties keep the earlier category.
        // Good 2, Neutral 2, Bad 1 stays Good, and all zeros also gives Good.
        if (PlayerPrefs.GetInt(DecisionType.Neutral.ToString(), 0) > mostUsed)
        {
            mostUsed = PlayerPrefs.GetInt(DecisionType.Neutral.ToString(), 0);
            PlayerPrefs.SetString(decisionOutcomeString, DecisionType.Neutral.ToString());
        }
        if (PlayerPrefs.GetInt(DecisionType.Bad.ToString(), 0) > mostUsed)
        {
            mostUsed = PlayerPrefs.GetInt(DecisionType.Bad.ToString(), 0);
            PlayerPrefs.SetString(decisionOutcomeString, DecisionType.Bad.ToString());
        }
    }

    public string GetMostUsed()
    {
        // Returns empty if no increment or UpdateMostUsed call has written the key yet.
        return PlayerPrefs.GetString(decisionOutcomeString, string.Empty);
    }

    private enum DecisionType
    {
        Good,
        Neutral,
        Bad
    }


}
