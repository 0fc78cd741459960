/*
 * Stores named flags in PlayerPrefs as 1 or 0 and, when a flag is checked, fires the true event or
 * the false event.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerPrefBoolManager : MonoBehaviour
{
    [SerializeField] private UnityEvent onBoolTrueWhenChecked = default;
    [SerializeField] private UnityEvent onBoolFalseWhenChecked = default;

    public void SetPlayerPrefToTrue(string prefName) // true -> 1
    {
        PlayerPrefs.SetInt(prefName, 1);
    }

    public void SetPlayerPrefToFalse(string prefName) // false -> 0
    {
        PlayerPrefs.SetInt(prefName, 0);
    }

    public void CheckPlayerPref(string prefName)
    {
        // A missing key reads as 0 and fires the false event. Any stored value other than 0 or 1
        // fires neither event.
        if (PlayerPrefs.GetInt(prefName) == 1)
        {
            onBoolTrueWhenChecked.Invoke();
        }
        else if (PlayerPrefs.GetInt(prefName) == 0)
        {
            onBoolFalseWhenChecked.Invoke();
        }
    }
}
