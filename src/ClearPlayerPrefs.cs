/*
 * Deletes every saved PlayerPrefs key when ResetPlayerPrefs is called.
 */
using UnityEngine;

public class ClearPlayerPrefs : MonoBehaviour
{
    public void ResetPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
